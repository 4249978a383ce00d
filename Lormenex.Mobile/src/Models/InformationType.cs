namespace Lormenex.Mobile.Models
{
    /// <summary>
    /// Ids of the sensor values a track point carries.
    /// </summary>
    public enum InformationType
    {
        ОстаточныйЗарядАккумулятора = 79
    }
}
