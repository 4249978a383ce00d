/*
 * Lists view display states and background task run statuses.
 */
namespace Lormenex.Mobile.MAUIVM.Core.BaseObjects.Enums
{
    public enum StateOfView
    {
        Clean,

        Loading,

        Normal,

        NoData,

        Error,

        NoInternet,
        
        /// <summary>
        /// Offline shares NoInternet's value, so both compare equal.
        /// </summary>
        Offline = NoInternet,
    }
    
    public enum BackgroundTaskStatus
    {
        None,
        Running,
        Completed,
        Failed
    }
}
