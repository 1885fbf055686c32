using System.Xml.Schema;
using System.Xml.Serialization;

namespace SylaVex.DatabaseObjects
{
    /// <summary>
    /// Base for key-pair data read from input files; subclasses fill the fields they know and leave
    /// the rest null.
    /// </summary>
    public abstract class SecurityKey
    {
        /// <summary>
        /// Stores the unique GUID of the security key system
        /// </summary>
        public string GUID
        {
            get;
            set;
        }

        /// <summary>
        /// Stores the public key (PPS)
        /// </summary>
        public string PPS
        {
            get;
            set;
        }

        /// <summary>
        /// Stores the PID (Private identity key)
        /// </summary>
        public string PID
        {
            get;
            set;
        }

        /// <summary>
        /// Stores a password to use and place inside the system (if retrieved from an input file, otherwise this field falls back to a default 'admin' password)
        /// </summary>
        public System.Security.SecureString CurrentPassword
        {
            get;
            set;
        }
       
        /// <summary>
        /// Stores a password to use upon request
        /// </summary>
        public System.Security.SecureString NewPassword
        {
            get;
            set;
        }
    }
}
