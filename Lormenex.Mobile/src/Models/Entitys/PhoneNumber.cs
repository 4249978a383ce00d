namespace Lormenex.Mobile.Models.Entitys
{
    /// <summary>
    /// Сущность номера телефона 
    /// (в нашем примере сделана для пользователя , но по-сути можно использовать для извещений и тд)
    /// </summary>
    public class PhoneNumber : BaseEntity
    {
        /// <summary>
        ///  Сам номер телефона
        /// </summary>
        public string Phone { get; set; }

        /// <summary>
        /// Является ли основным
        /// </summary>
        public bool IsPrimary { get; set; }

        /// <summary>
        /// Является ли номер спам-номером
        /// </summary>
        public bool Spamable { get; set; }

        /// <summary>
        /// Stores the values as given; the number is not validated or normalized.
        /// </summary>
        public PhoneNumber(int id , string phone , bool primary , bool spam) : base(id)
        {
            Phone = phone;
            IsPrimary = primary;
            Spamable = spam;
        }

        /// <summary>
        /// Shows the raw stored number.
        /// </summary>
        public override string ToString()
        {
            return Phone;
        }
    }
}
