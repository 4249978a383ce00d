using System;
using System.Collections.Generic;

namespace Lormenex.Mobile.DataSource.Parameters
{
    /// <summary>
    /// Body of POST spectator: {"data":{"type":"spectator","attributes":{"note","validTo","carIds":[1,2]}}}.
    /// </summary>
    public class SharedLinkParameters
    {
        public SharedLinkParametersData Data { get; set; }
    }

    public class SharedLinkParametersData
    {
        public string Type { get; set; }

        public SharedLinkParametersAttributes Attributes { get; set; }
    }

    public class SharedLinkParametersAttributes
    {
        public string Note { get; set; }

        /// <summary>
        /// End of the link's life, in UTC.
        /// </summary>
        public DateTime ValidTo { get; set; }

        public List<int> CarIds { get; set; }
    }
}
