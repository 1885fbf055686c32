using System;
using System.Collections.Generic;

namespace ProfileEditorDLL
{
    /// <summary>
    /// Maps each known plugin Guid to its title. Keys must be unique, since a duplicate key throws
    /// during type initialization.
    /// </summary>
    public class KnownSolutions
    {
        /// <summary>
        /// /// A dictionary used to enumerate the title string and unique id known plugins
        /// such as Intel SSD Pro, Intel Digital Fence.
        /// </summary>
        public static Dictionary<Guid, string> Solutions = new Dictionary<Guid, string>
        {
           {new Guid("0b93a9cb-64b1-43ed-bc33-e5b0b8692694"), "Intel® SSD Pro Series"},
           {new Guid("e8c6bb4d-eda0-4859-bc7a-197cf252cf88"), "Intel® Digital Fence"}
        };
    }
}
