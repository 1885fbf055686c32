using System;
using SylaVex.Utils;
using System.Security;

namespace SylaVex.DatabaseObjects
{
    /// <summary>
    /// Key and password record for one machine, stored as one tab-separated line.
    /// </summary>
    public class SecurityKey
    {
        public string PID { get; set; }
        public string PPS { get; set; }
        public SecureString CurrentPassword { get; set; }
        public SecureString NewPassword { get; set; }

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
