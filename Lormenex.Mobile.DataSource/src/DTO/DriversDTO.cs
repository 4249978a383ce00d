/*
 * Shapes of the JSON answers from the driver endpoints. Drivers and their phones each come either
 * as a list or as a single object, and the two forms share one data type. Car-driver history
 * entries link a car to a driver through two relationships and carry the binding dates.
 */
using System;

namespace Lormenex.Mobile.DataSource.DTO
{
    /// <summary>
    /// GET user/{account_id}/drivers.
    /// </summary>
    public class DriversDTO : ListDTO<DriverDataDTO>
    {
    }

    /// <summary>
    /// GET user/{account_id}/drivers/{driver_id}.
    /// </summary>
    public class DriverDTO : SingleDTO<DriverDataDTO>
    {
    }

    public class DriverDataDTO
    {
        public int Id { get; set; }

        public DriverAttributesDTO Attributes { get; set; }
    }

    /// <summary>
    /// On the wire: "fio", "snils", "inn", "licence".
    /// </summary>
    public class DriverAttributesDTO
    {
        /// <summary>
        /// A nested object, not text; it splits into first name, last name and patronymic.
        /// </summary>
        public DriverNameDTO FIO { get; set; }

        public string SNILS { get; set; }

        public string INN { get; set; }

        public DriverLicenceDTO Licence { get; set; }
    }

    public class DriverNameDTO
    {
        public string FirstName { get; set; }

        public string LastName { get; set; }

        public string Patronymic { get; set; }
    }

    public class DriverLicenceDTO
    {
        public string DrivingLicence { get; set; }

        public string DrivingLicenceCategory { get; set; }

        /// <summary>
        /// Licence dates are nullable, so a licence may arrive without an issue or expiry date.
        /// </summary>
        public DateTime? DrivingLicenceIssueDate { get; set; }

        public DateTime? DrivingLicenceExpireDate { get; set; }
    }

    /// <summary>
    /// GET user/{account_id}/carDriversHistory.
    /// </summary>
    public class CarDriverHisoryDTO : ListDTO<CarDriverHistoryDataDTO>
    {
    }

    public class CarDriverHistoryDataDTO
    {
        /// <summary>
        /// True only when both Attributes and Relationships arrived. An entry with attributes but
        /// no relationships gives false, so it cannot be tied to a car and a driver.
        /// </summary>
        public bool IsValid => Attributes != null && Relationships != null;

        public int Id { get; set; }

        public CarDriverHistoryAttributesDTO Attributes { get; set; }

        public CarDriverHistoryRelationshipsDTO Relationships { get; set; }
    }

    public class CarDriverHistoryAttributesDTO
    {
        public DateTime BindDate { get; set; }

        /// <summary>
        /// Null when the answer holds no unbind date; BindDate, by contrast, is not nullable.
        /// </summary>
        public DateTime? UnbindDate { get; set; }

        public bool BindByKey { get; set; }
    }

    public class CarDriverHistoryRelationshipsDTO
    {
        public RelationshipDTO Car { get; set; }

        public RelationshipDTO Driver { get; set; }
    }

    /// <summary>
    /// GET user/{account_id}/drivers/{driver_id}/phones.
    /// </summary>
    public class DriverPhonesInformationDTO : ListDTO<DriverPhonesDataDTO>
    {
    }

    /// <summary>
    /// GET user/{account_id}/drivers/{driver_id}/phones/{phone_id}.
    /// </summary>
    public class DriverPhoneInformationDTO : SingleDTO<DriverPhonesDataDTO>
    {
    }

    /// <summary>
    /// Shared by the phone list and single phone answers.
    /// </summary>
    public class DriverPhonesDataDTO
    {
        public int Id { get; set; }

        public DriverPhoneAttributesDTO Attributes { get; set; }
    }

    public class DriverPhoneAttributesDTO
    {
        public string Phone { get; set; }

        /// <summary>
        /// IsPrimary and Spamable are plain flags; absent ones read as false.
        /// </summary>
        public bool IsPrimary { get; set; }

        public bool Spamable { get; set; }
    }
}
