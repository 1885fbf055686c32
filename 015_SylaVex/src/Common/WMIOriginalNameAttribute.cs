using System;

namespace SylaVex.common {
    /// <summary>
    /// Originalname of a WMI Property
    /// </summary>
    class WMIOriginalNameAttribute:Attribute {
        public string Name {
            get;
            set;
        }

        /// <summary>
        /// The name is stored unchanged; null or empty names are not rejected here.
        /// </summary>
        public WMIOriginalNameAttribute(string pName) {
            Name = pName;
        }
    }
}
