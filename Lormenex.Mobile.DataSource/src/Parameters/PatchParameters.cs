/*
 * Request bodies for PATCH calls that change the status of a news item or a notification. Each
 * body wraps an id, a type and attributes under data.
 */
namespace Lormenex.Mobile.DataSource.Parameters
{
    /// <summary>
    /// Body of PATCH infoMessages/{id}: {"data":{"id":7,"type":"infoMessage","attributes":{"status":"viewed"}}}.
    /// </summary>
    public class PatchNewsDataParameters
    {
        public PatchNewsDataParametersData Data { get; set; }
    }

    public class PatchNewsDataParametersData
    {
        /// <summary>
        /// An int here but a long for notifications.
        /// </summary>
        public int Id { get; set; }

        public string Type { get; set; }

        /// <summary>
        /// Only Status is sent, for example "viewed" to mark a news item as seen.
        /// </summary>
        public PatchNewsDataParametersAttrebutes Attributes { get; set; }
    }

    public class PatchNewsDataParametersAttrebutes
    {
        public string Status { get; set; }
    }

    /// <summary>
    /// Body of PATCH notifications/{id}: {"data":{"id":15,"type":"notification","attributes":{"status":"read","comment":"..."}}}.
    /// </summary>
    public class PatchNotificationParameters
    {
        public PatchNotificationParametersData Data { get; set; }
    }

    public class PatchNotificationParametersData
    {
        /// <summary>
        /// A long, so a notification's text id such as "15" must be parsed into it.
        /// </summary>
        public long Id { get; set; }

        public string Type { get; set; }

        public PatchNotificationParametersAttributes Attributes { get; set; }
    }

    public class PatchNotificationParametersAttributes
    {
        public string Status { get; set; }

        public string Comment { get; set; }
    }
}
