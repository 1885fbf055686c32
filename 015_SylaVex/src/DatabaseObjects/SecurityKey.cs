using System;
using System.Security;
using SylaVex.Utils;
using System.Xml.Schema;
using System.Xml.Serialization;

namespace SylaVex.DatabaseObjects
{
    /// <summary>
    /// Key-pair data read from input files; subclasses fill the fields they know and leave
    /// the rest null. Stored as one tab-separated line for one machine.
    /// </summary>
    public class SecurityKey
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

        /// <summary>
        /// Produces "PID\tPPS\tcurrent\tnew\t\n", with both passwords converted to plain text.
        /// </summary>
        public override string ToString()
        {
            return PID + "\t" + PPS + "\t" + SecureStringUtil.SecureStr2String(CurrentPassword)
                + "\t" + SecureStringUtil.SecureStr2String(NewPassword) + "\t\n";
        }

        /// <summary>
        /// Lines with fewer than four fields are ignored and leave the record unchanged; a trailing
        /// tab or newline yields extra fields that are not used.
        /// </summary>
        public void FromString(string line)
        {
            var fields = line.Split('\t');

            if (fields.Length < 4)
                return;

            PID = fields[0];
            PPS = fields[1];
            CurrentPassword = SecureStringUtil.String2SecureStr(fields[2]);
            NewPassword = SecureStringUtil.String2SecureStr(fields[3]);
        }
    }
}
