using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.DirectoryServices;
using System.Linq;
using System.Security.Principal;
using System.Windows.Forms;
using ActiveDirectory.ObjectBrowser;
using SylaVex.DatabaseObjects;

namespace SylaVex.Utils
{
    /// <summary>
    /// Reads the Active Directory of the logged-on domain over LDAP: its domains, security groups,
    /// certificate authorities with their templates, and trusted roots.
    /// </summary>
    public static class ActiveDirectoryManager
    {
        /// <summary>
        /// Cleared when a directory query fails, so the console stops offering directory choices.
        /// </summary>
        public static bool ADConnected { get; set; }

        static ActiveDirectoryManager()
        {
            ADConnected = true;
        }

        /// <summary>
        /// The directory server that SCS_AD_SERVER names (host:port); without it the paths name no
        /// server, and Windows binds to the domain of the logon.
        /// </summary>
        private static string Server { get { return Environment.GetEnvironmentVariable("SCS_AD_SERVER"); } }

        private static string LdapPath(string distinguishedName)
        {
            return "LDAP://" + (string.IsNullOrEmpty(Server) ? string.Empty : Server + "/") + distinguishedName;
        }

        /// <summary>
        /// A search result's values of a property, none where it has none (Mono answers null where
        /// Windows answers an empty collection).
        /// </summary>
        private static object[] Values(SearchResult result, string name)
        {
            ResultPropertyValueCollection values = result.Properties[name];
            return values == null ? new object[0] : values.Cast<object>().ToArray();
        }

        private static DirectoryEntry RootDSE()
        {
            // a named server's root DSE is its entry of no name
            return new DirectoryEntry(LdapPath(string.IsNullOrEmpty(Server) ? "RootDSE" : string.Empty));
        }

        private static string ToDomainPath(string domain)
        {
            // "corp.example.com" -> "DC=corp,DC=example,DC=com"; a distinguished name is kept as it is.
            if (string.IsNullOrEmpty(domain) || domain.Contains("="))
                return domain;
            return "DC=" + string.Join(",DC=", domain.Split('.'));
        }

        /// <summary>
        /// Adds one node a domain of the forest (Tag: its DirectoryEntry) with a "Dummy" child, which the
        /// OU picker replaces by the children when the node is expanded.
        /// </summary>
        public static void GetDomains(ref BindingList<TreeNode> domainsNodes)
        {
            foreach (KeyValuePair<string, string> domain in GetDomains(string.Empty))
            {
                TreeNode node = new TreeNode(domain.Value) { Tag = new DirectoryEntry(LdapPath(domain.Key)) };
                node.Nodes.Add("Dummy");
                domainsNodes.Add(node);
            }
        }

        /// <summary>
        /// The domains of the forest (or of the given domain's forest): distinguished name, lower case,
        /// mapped to the NetBIOS name.
        /// </summary>
        public static Dictionary<string, string> GetDomains(string domain)
        {
            Dictionary<string, string> domains = new Dictionary<string, string>();
            string configuration = (string)RootDSE().Properties["configurationNamingContext"].Value;
            using (DirectoryEntry partitions = new DirectoryEntry(LdapPath("CN=Partitions," + configuration)))
            using (DirectorySearcher searcher = new DirectorySearcher(partitions, "(&(objectClass=crossRef)(netBIOSName=*))", new[] { "nCName", "netBIOSName" }))
            {
                foreach (SearchResult result in searcher.FindAll())
                {
                    string dn = ((string)result.Properties["nCName"][0]).ToLowerInvariant();
                    if (string.IsNullOrEmpty(domain) || dn.EndsWith(ToDomainPath(domain).ToLowerInvariant()))
                        domains[dn] = (string)result.Properties["netBIOSName"][0];
                }
            }
            return domains;
        }

        /// <summary>
        /// The security groups of a domain: distinguished name mapped to the account (SAM) name.
        /// </summary>
        public static Dictionary<string, string> GetSecurityGroups(string domain)
        {
            Dictionary<string, string> groups = new Dictionary<string, string>();
            string path = string.IsNullOrEmpty(domain) ? (string)RootDSE().Properties["defaultNamingContext"].Value : ToDomainPath(domain);
            using (DirectoryEntry root = new DirectoryEntry(LdapPath(path)))
            using (DirectorySearcher searcher = new DirectorySearcher(root, "(&(objectCategory=group)(groupType:1.2.840.113556.1.4.803:=2147483648))",
                new[] { "distinguishedName", "sAMAccountName" }) { PageSize = 500 })
            {
                foreach (SearchResult result in searcher.FindAll())
                {
                    groups[(string)result.Properties["distinguishedName"][0]] = (string)result.Properties["sAMAccountName"][0];
                }
            }
            return groups;
        }

        /// <summary>
        /// The enterprise certificate authorities with their templates; the trusted roots of the forest
        /// are added to roots.
        /// </summary>
        public static CertificateAuthority[] GetCertificateAuthoritiesTemplatesAndTrustedRoots(ref BindingList<DisplayCertificate> roots)
        {
            string configuration = (string)RootDSE().Properties["configurationNamingContext"].Value;
            string pkiServices = "CN=Public Key Services,CN=Services," + configuration;
            List<CertificateAuthority> cas = new List<CertificateAuthority>();

            using (DirectoryEntry enrollment = new DirectoryEntry(LdapPath("CN=Enrollment Services," + pkiServices)))
            using (DirectorySearcher searcher = new DirectorySearcher(enrollment, "(objectClass=pKIEnrollmentService)",
                new[] { "cn", "dNSHostName", "certificateTemplates", "cACertificate" }))
            {
                foreach (SearchResult result in searcher.FindAll())
                {
                    CertificateAuthority ca = new CertificateAuthority
                    {
                        Ca_name = (string)result.Properties["cn"][0],
                        Location = (string)Values(result, "dNSHostName").FirstOrDefault() ?? string.Empty
                    };
                    ca.FullLocation = ca.Location + "\\" + ca.Ca_name;
                    foreach (object template in Values(result, "certificateTemplates"))
                        ca.Templates.Add(new CertificateAuthority.Template((string)template));
                    byte[] certificate = (byte[])Values(result, "cACertificate").FirstOrDefault();
                    if (certificate != null)
                        ca.RootCertificate = new DisplayCertificate(certificate);
                    cas.Add(ca);
                }
            }

            using (DirectoryEntry authorities = new DirectoryEntry(LdapPath("CN=Certification Authorities," + pkiServices)))
            using (DirectorySearcher searcher = new DirectorySearcher(authorities, "(objectClass=certificationAuthority)", new[] { "cACertificate" }))
            {
                foreach (SearchResult result in searcher.FindAll())
                {
                    foreach (object certificate in Values(result, "cACertificate"))
                        roots.Add(new DisplayCertificate((byte[])certificate));
                }
            }
            return cas.ToArray();
        }

        /// <summary>
        /// Whether the text is a distinguished name of an organizational unit: comma-separated
        /// "OU=", "CN=" or "DC=" parts, ending with the domain's DC parts.
        /// </summary>
        public static bool ValidateADOUString(string adou)
        {
            if (string.IsNullOrEmpty(adou))
                return false;
            string[] parts = adou.Split(',');
            bool dc = false;
            foreach (string part in parts)
            {
                int equals = part.IndexOf('=');
                if (equals <= 0 || equals == part.Length - 1)
                    return false;
                string type = part.Substring(0, equals).Trim().ToUpperInvariant();
                if (type == "DC")
                    dc = true;
                else if (dc || (type != "OU" && type != "CN"))
                    return false;
            }
            return dc;
        }

        /// <summary>
        /// The domain of a distinguished name: "OU=Lab,DC=corp,DC=example,DC=com" -> "corp.example.com".
        /// </summary>
        public static string GetDomainFromDistinguishedName(string dn)
        {
            var labels = new List<string>();
            foreach (string part in (dn ?? string.Empty).Split(','))
            {
                string trimmed = part.Trim();
                if (trimmed.StartsWith("DC=", StringComparison.OrdinalIgnoreCase))
                    labels.Add(trimmed.Substring(3));
            }
            return string.Join(".", labels);
        }

        /// <summary>
        /// The SDDL form ("S-1-5-...") of a SID given in binary form; null for none.
        /// </summary>
        public static string convertSidToSDDL(byte[] sid)
        {
            return sid == null ? null : new SecurityIdentifier(sid, 0).Value;
        }

        /// <summary>
        /// The account name ("DOMAIN\\user") of a SID in SDDL form, or the SDDL when it can't be resolved.
        /// </summary>
        public static string ConvertSidToUsernameIfFound(string sddl)
        {
            try
            {
                return new SecurityIdentifier(sddl).Translate(typeof(NTAccount)).Value;
            }
            catch (Exception)
            {
                return sddl;
            }
        }

        /// <summary>
        /// Lets the user pick a user or group of the directory; returns its SID in binary form and its
        /// name, or null (cancelled is set when the user closed the picker).
        /// </summary>
        public static byte[] SelectSidAndUser(IntPtr parent, out string name, out bool cancelled)
        {
            name = null;
            ADObject[] picked = new ADPicker().DisplayPicker(parent, out cancelled);
            if (cancelled || picked == null || picked.Length == 0)
                return null;
            name = string.IsNullOrEmpty(picked[0].UPN) ? picked[0].Name : picked[0].UPN;
            try
            {
                SecurityIdentifier sid = (SecurityIdentifier)new NTAccount(name).Translate(typeof(SecurityIdentifier));
                return convertSDDLToSid(sid.Value);
            }
            catch (Exception)
            {
                return null;
            }
        }

        /// <summary>
        /// The certificate (DER) of the enterprise certificate authority of that name on that host.
        /// </summary>
        public static byte[] GetCertificateFromCa(string name, string location)
        {
            string configuration = (string)RootDSE().Properties["configurationNamingContext"].Value;
            using (DirectoryEntry enrollment = new DirectoryEntry(LdapPath("CN=Enrollment Services,CN=Public Key Services,CN=Services," + configuration)))
            using (DirectorySearcher searcher = new DirectorySearcher(enrollment, "(objectClass=pKIEnrollmentService)", new[] { "cn", "dNSHostName", "cACertificate" }))
            {
                foreach (SearchResult result in searcher.FindAll())
                {
                    bool sameHost = result.Properties["dNSHostName"].Count > 0 && string.Equals((string)result.Properties["dNSHostName"][0], location, StringComparison.OrdinalIgnoreCase);
                    if (string.Equals((string)result.Properties["cn"][0], name, StringComparison.OrdinalIgnoreCase) && sameHost && result.Properties["cACertificate"].Count > 0)
                        return (byte[])result.Properties["cACertificate"][0];
                }
            }
            return null;
        }

        /// <summary>
        /// The binary form of a SID given in SDDL form ("S-1-5-...").
        /// </summary>
        public static byte[] convertSDDLToSid(string sddl)
        {
            SecurityIdentifier sid = new SecurityIdentifier(sddl);
            byte[] binary = new byte[sid.BinaryLength];
            sid.GetBinaryForm(binary, 0);
            return binary;
        }

        /// <summary>
        /// Splits "host.corp.example.com" into the host name and its domain.
        /// </summary>
        public static void getDomainFromFQDN(string fqdn, out string hostname, out string domain)
        {
            int dot = string.IsNullOrEmpty(fqdn) ? -1 : fqdn.IndexOf('.');
            hostname = dot < 0 ? fqdn : fqdn.Substring(0, dot);
            domain = dot < 0 ? string.Empty : fqdn.Substring(dot + 1);
        }
    }
}
