/*
 * Driver record holding name parts, tax and insurance identifiers, and licence data. The
 * constructor takes the licence fields flat and packs them into a nested DriverLicenceInfo,
 * splitting the category string into an array. FullName joins the name parts and is also what
 * ToString returns, so lists and pickers show the full name.
 */
using HtmlAgilityPack;

namespace Lormenex.Mobile.Models.Entitys
{
    /// <summary>
    /// Водитель
    /// </summary>
    public class Driver : BaseEntity
    {
        /// <summary>
        /// Фамилия
        /// </summary>
        public string LastName { get; set; }

        /// <summary>
        /// Имя
        /// </summary>
        public string FirstName { get; set; }

        /// <summary>
        /// Отчество
        /// </summary>
        public string Patronymic { get; set;}

        /// <summary>
        /// СНИЛС
        /// </summary>
        public string SNILS { get; set; }

        /// <summary>
        /// ИНН
        /// </summary>
        public string INN { get; set; }

        /// <summary>
        /// Данные о водительском удостоверении
        /// </summary>
        public DriverLicenceInfo DriverLicenceInfos { get; private set; }



        /// <summary>
        /// Licence data grouped so callers get it as one object; it is created only by the Driver
        /// constructor.
        /// </summary>
        public class DriverLicenceInfo
        {
            /// <summary>
            /// Номер водительского удостоверения
            /// </summary>
            public string? DrivingLicence { get; set; }

            /// <summary>
            /// Категория водительских прав
            /// </summary>
            public string[]? DrivingLicenceCategory { get; set; }

            /// <summary>
            /// Дата выдачи водительского удостоверения
            /// </summary>
            public DateTime? DrivingLicenceIssueDate { get; set; }

            /// <summary>
            /// Дата окончания срока действия водительского удостоверения
            /// </summary>
            public DateTime? DrivingLicenceExpireDate { get; set; }
        }

        /// <summary>
        /// Order is first name, last name, patronymic. Trim removes only the outer spaces, e.g.
        /// first "A", last "B", empty patronymic gives "A B".
        /// </summary>
        public string FullName => $"{FirstName}{' '}{LastName}{' '}{Patronymic}".Trim();
        
        public Driver(int id, string lastName, string firstName, string patronymic, string snils, string inn, string drivingLicence, string drivingLicenceCategorys, DateTime? drivingLicenceIssueDate, DateTime? drivingLicenceExpireDate) : base(id)
        {
            LastName = lastName;
            FirstName = firstName;
            Patronymic = patronymic;
            SNILS = snils;
            INN = inn;
            // Null or empty input leaves an empty array rather than null.
            string [] categorys = new string[0];
            if(!string.IsNullOrEmpty(drivingLicenceCategorys))
            {
                // Splits on commas and trims each part, e.g. "B, C ,CE" becomes "B", "C", "CE";
                // empty parts are kept.
                categorys = drivingLicenceCategorys.Split(',').Select(val => val.Trim()).ToArray();
            }
            // The property has a private setter, so this object is fixed to the instance, though
            // its own fields stay writable.
            DriverLicenceInfos = new DriverLicenceInfo()
            {
                DrivingLicence = drivingLicence,
                DrivingLicenceCategory = categorys,
                DrivingLicenceIssueDate = drivingLicenceIssueDate,
                DrivingLicenceExpireDate = drivingLicenceExpireDate
            };
        }

        public override string ToString()
        {
            return FullName;
        }
    }
}
