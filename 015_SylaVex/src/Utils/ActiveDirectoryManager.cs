using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.DirectoryServices;
using System.Security.Principal;
using System.Windows.Forms;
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

        private static DirectoryEntry RootDSE()
        {
            return new DirectoryEntry("LDAP://RootDSE");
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
                TreeNode node = new TreeNode(domain.Value) { Tag = new DirectoryEntry("LDAP://" + domain.Key) };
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
            using (DirectoryEntry partitions = new DirectoryEntry("LDAP://CN=Partitions," + configuration))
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
            using (DirectoryEntry root = new DirectoryEntry("LDAP://" + path))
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

            using (DirectoryEntry enrollment = new DirectoryEntry("LDAP://CN=Enrollment Services," + pkiServices))
            using (DirectorySearcher searcher = new DirectorySearcher(enrollment, "(objectClass=pKIEnrollmentService)",
                new[] { "cn", "dNSHostName", "certificateTemplates", "cACertificate" }))
            {
                foreach (SearchResult result in searcher.FindAll())
                {
                    CertificateAuthority ca = new CertificateAuthority
                    {
                        Ca_name = (string)result.Properties["cn"][0],
                        Location = result.Properties["dNSHostName"].Count > 0 ? (string)result.Properties["dNSHostName"][0] : string.Empty
                    };
                    ca.FullLocation = ca.Location + "\\" + ca.Ca_name;
                    foreach (object template in result.Properties["certificateTemplates"])
                        ca.Templates.Add(new CertificateAuthority.Template((string)template));
                    if (result.Properties["cACertificate"].Count > 0)
                        ca.RootCertificate = new DisplayCertificate((byte[])result.Properties["cACertificate"][0]);
                    cas.Add(ca);
                }
            }

            using (DirectoryEntry authorities = new DirectoryEntry("LDAP://CN=Certification Authorities," + pkiServices))
            using (DirectorySearcher searcher = new DirectorySearcher(authorities, "(objectClass=certificationAuthority)", new[] { "cACertificate" }))
            {
                foreach (SearchResult result in searcher.FindAll())
                {
                    foreach (object certificate in result.Properties["cACertificate"])
                        roots.Add(new DisplayCertificate((byte[])certificate));
                }
            }
            return cas.ToArray();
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
