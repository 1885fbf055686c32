/*
 * Wraps X509Certificate2 to give a certificate readable labels cut from its Subject and Issuer
 * strings, ordering by DisplayName, equality and hashing by DisplayName plus NotAfter, and a
 * numeric ID derived from the certificate hash.
 */
using System;
using System.Windows.Forms;
using System.Net.Sockets;
using ScsStrings.Properties;

using System.Security.Cryptography.X509Certificates;
using System.Security.Cryptography;
using System.IO.Compression;
using SylaVex.Common.XMLConstants;
using System.Text.RegularExpressions;

namespace SylaVex.DatabaseObjects
{
    //Small wrapper for X509Certificate2 to create ToString and a DisplayName that is more intuitive

    public class DisplayCertificate : X509Certificate2, IComparable
    {
        #region Fields

        /// <summary>
        /// Cached ID; uint.MaxValue or 0 means not yet computed.
        /// </summary>
        private uint id;

        // Numeric fields to be used as a temp storage vars when reading an xml.
        public uint tempID { get; set; }
        #endregion

        #region Constructor / Properties / Methods / Operator

        public DisplayCertificate()
        {
            id = uint.MaxValue;
        }

        public DisplayCertificate(byte[] blob)
            : base(blob)
        {
            id = uint.MaxValue;
        }

        public DisplayCertificate(byte[] blob, uint CerId)
            : base(blob)
        {
            // id keeps its default of 0 here, which ID also treats as not computed.
            tempID = CerId;
        }

        public DisplayCertificate(DisplayCertificate other)
            : base(other.RawData)
        {
            // Built from the other certificate's raw bytes, so it is a separate instance.
            id = uint.MaxValue;
        }

        public DisplayCertificate(string filename)
            : base(filename)
        {
            id = uint.MaxValue;
        }

        public string DisplayName
        {
            get
            {
                try
                {
                    // Removes every run of capital letters followed by "=", for example "CN=host,
                    // O=Org" gives "host, Org"; any failure gives an empty string.
                    return Regex.Replace(Subject, "[A-Z]*=", "");
                }
                catch
                {
                    return "";
                }
            }
        }

        public string IssuedTo
        {
            get
            {
                // Cuts from the first comma and then up to the last "=", for example "CN=host,
                // O=Org" gives "CN=host" and then "host".
                string subject = Regex.Replace(Subject, ",.*", "");
                return Regex.Replace(subject, ".*=", "");
            }
        }

        public string IssuedBy
        {
            get
            {
                // The same two steps as IssuedTo, applied to the issuer.
                string issuer = Regex.Replace(Issuer, ",.*", "");
                return Regex.Replace(issuer, ".*=", "");
               
            }
        }

        public int CompareTo(object obj)
        {
            // A null or non-DisplayCertificate argument returns 1, otherwise a culture-sensitive
            // comparison of DisplayName.
            DisplayCertificate t = obj as DisplayCertificate;
            if (t == (DisplayCertificate)null)
                return 1;
            else
                return DisplayName.CompareTo(t.DisplayName);

        }

        public override string ToString()
        {
            return DisplayName;
        }

        public override int GetHashCode()
        {
            // Built from the same values that Equals compares.
            return DisplayName.GetHashCode() ^ NotAfter.GetHashCode();
        }

        /// <summary>
        /// Adds the bytes of the certificate hash; for a 20-byte hash the sum lies between 0 and
        /// 5100.
        /// </summary>
        private int ThumbprintSum()
        {
            int retVal = 0;
            foreach (byte part in GetCertHash())
                retVal += part;
            return retVal;
        }

        public uint ID
        {
            get
            {
                // A sum of 0 leaves id at 0, so it is recomputed on each read.
                if (id == uint.MaxValue || id == 0)
                {
                    id = (uint)ThumbprintSum();
                }
                return id;
            }
        }

        public override bool Equals(object obj)
        {
            // Identity is the display name plus expiry. Any value that is not a
            // DisplayCertificate is not equal.
            DisplayCertificate other = obj as DisplayCertificate;
            return (object)other != null && other.DisplayName == DisplayName && other.NotAfter == NotAfter;
        }

        public static bool operator !=(DisplayCertificate x, DisplayCertificate y)
        {
            return !(x == y);
        }

        public static bool operator ==(DisplayCertificate x, DisplayCertificate y)
        {
            // Two nulls are equal; otherwise both must be non-null with equal DisplayName and
            // NotAfter.
            return ((object)x == null && (object)y == null) || (((object)x != null && (object)y != null) && (x.DisplayName == y.DisplayName && x.NotAfter == y.NotAfter));
        }
        #endregion
    }
}
