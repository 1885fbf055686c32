/*
 * Describes a certificate authority: its name, its location, its type, its root certificate and a
 * list of templates. NameForDB is the key the class works around. It is built from Location and
 * Ca_name, or from FullLocation for a mediation CA, and it drives ToString, ordering, equality and
 * hashing. Clone makes an independent copy, including the templates and the root certificate.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;

namespace SylaVex.DatabaseObjects
{
    public class CertificateAuthority : IComparable
    {
        public CertificateAuthority()
        {
            Templates = new List<Template>();
            RootCertificate = new DisplayCertificate();
        }

        /// <summary>
        /// Compare names of two CertificateAuthority to see if they are the same certificate authority
        /// </summary>
        /// <param name="x">A reference to CertificateAuthority object</param>
        /// <param name="y">A reference to CertificateAuthority object</param>
        /// <returns>true if the names are equal and not empty; false otherwise</returns>
        public static bool NamesEqual(CertificateAuthority x, CertificateAuthority y)
        {
            if (x == null && y == null)
            {
                return true;
            }
            if (x == null || y == null)
            {
                return false;
            }
            // Either key is enough. Two non-null authorities whose NameForDB and FullLocation are
            // both empty are never equal here.
            if ((x.NameForDB == y.NameForDB && !string.IsNullOrEmpty(x.NameForDB)) || 
                (x.FullLocation == y.FullLocation && !string.IsNullOrEmpty(x.FullLocation)))
            {
                return true;
            }
            return false;
        }

        public string Ca_name { get; set; }

        public string Location { get; set; }

        public string FullLocation { get; set; }

        public string NameForDB
        {
            get
            {
                // With no Location, FullLocation is the name. Otherwise Location "srv" and Ca_name
                // "CA1" give "srv\CA1".
                if (Location == null)
                {
                    return FullLocation;
                }
                return Location + "\\" + Ca_name;
            }
            set
            {
                // The result depends on Ca_type, so Ca_type must be set before this property.
                // Otherwise a value is split as if the authority were not a mediation CA.
                if (Ca_type != CAType.MediationCA)
                {
                    string str = value;
                    // The value splits at the first backslash: "srv\CA1" gives Location "srv" and
                    // Ca_name "CA1". A value with no backslash changes nothing, and a null value
                    // throws from IndexOf.
                    int index = str.IndexOf("\\");
                    if (index < 0)
                    {
                        return;
                    }
                    Location = str.Substring(0, index);
                    Ca_name = str.Substring(index + 1); 
                }
                else
                {
                    // Location is cleared so that the getter returns FullLocation, which holds the
                    // whole value.
                    Location = null;
                    Ca_name = FullLocation = value; 
                }

            }
        }
        
        /// <summary>
        /// A value type, so copying the struct already copies every field; Clone rebuilds the same
        /// values.
        /// </summary>
        public struct Template
        {
            public string name;
            public bool serverUsage;
            public bool clientUsage;
            public int version;
            public bool canContainName;

            public Template(string str)
            {
                name = str;
                serverUsage = false;
                clientUsage = false;
                version = 0;
                // A new template may contain a name by default and has no server or client usage.
                canContainName = true;
            }

            public override string ToString()
            {
                return name;
            }

            public Template Clone()
            {
                return new Template
                           {
                               name = name,
                               canContainName = canContainName,
                               serverUsage = serverUsage,
                               clientUsage = clientUsage,
                               version = version
                           };
            }
        }

        public List<Template> Templates { get; private set; }

        public enum CAType
        {
            Enterprise,
            Standalone,
            MediationCA
        }

        public CAType Ca_type { get; set; }

        public DisplayCertificate RootCertificate { get; set; }

        public override string ToString()
        {
            return NameForDB;
        }

        public int CompareTo(object obj)
        {
            var other = obj as CertificateAuthority;
            if (other == null)
            {
                // Any object that is not a CertificateAuthority, null included, sorts before this
                // one.
                return 1;
            }
            // A null NameForDB sorts first. The comparison ignores case, matching Equals.
            return string.Compare(NameForDB, other.NameForDB, StringComparison.OrdinalIgnoreCase); 
        }

        public override bool Equals(object obj)
        {
            var CA = obj as CertificateAuthority;
            if (CA == null)
            {
                return false;
            }

            // Equality is case-insensitive on NameForDB, and GetHashCode follows the same rule.
            if (NameForDB == null || CA.NameForDB == null)
            {
                return ReferenceEquals(this, CA);
            }
            if (string.Equals(NameForDB, CA.NameForDB, StringComparison.OrdinalIgnoreCase))
            {
                return true;
            }
            return false;
        }

        public override int GetHashCode()
        {
            return NameForDB == null ? 0 : StringComparer.OrdinalIgnoreCase.GetHashCode(NameForDB);
        }

        public CertificateAuthority Clone()
        {
            // Fields are assigned directly rather than through NameForDB, so the copy keeps
            // Location, Ca_name and FullLocation exactly as they are. A root certificate with a
            // zero handle is replaced by an empty one instead of being copied, and each template
            // is cloned into a new list.
            return new CertificateAuthority
                       {
                           Ca_name = Ca_name,
                           Ca_type = Ca_type,
                           FullLocation = FullLocation,
                           Location = Location,
                           RootCertificate =
                               RootCertificate.Handle == IntPtr.Zero
                                   ? new DisplayCertificate()
                                   : new DisplayCertificate(RootCertificate),
                           Templates = (from t in Templates select t.Clone()).ToList()
                       };
        }
    }
}
