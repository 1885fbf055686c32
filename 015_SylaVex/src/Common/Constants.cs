/*
 * Gathers constants shared across the program: prefixes and separators for WinNT, LDAP and GC
 * directory paths, character sets and length limits for checking file, profile, computer and CA
 * names, time and size units, Active Directory filters and attribute names for finding certificate
 * authorities and templates, and a few string keys. Its one method, getDLLVersion, reads the
 * running assembly's version into a DatabaseObjects Version.
 */
using System.IO;
using System.Reflection;
using SylaVex.DatabaseObjects;

namespace SylaVex.Common
{
    public static class Constants
    {
        /// <summary>
        /// Gets the dll version.
        /// </summary>
        /// <returns>Version of the assembly</returns>
        public static Version getDLLVersion()
        {
            // Assembly full names have the form "Name, Version=a.b.c.d, Culture=...,
            // PublicKeyToken=...", so each segment after the first begins with a space, which is
            // why the test below includes the leading space.
            foreach (string tmp in Assembly.GetExecutingAssembly().FullName.Split(','))
            {
                if (tmp.StartsWith(" Version="))
                {
                    return new Version(tmp.Substring(9));
                }
            }
            // Reached only when no segment matches; the result is then a Version built from an
            // empty string.
            return new Version(string.Empty);
        }

        /// <summary>
        /// DEFAULT_TLSPSK_FILE_NAME is a const, so its value is usable here even though it is
        /// declared further down; GetTempPath ends with a directory separator, so plain
        /// concatenation gives a file inside the temp folder.
        /// </summary>
        public readonly static string DEFAULT_TLSPSK_FILE_NAME_WITH_TEMP_PATH = Path.GetTempPath() + DEFAULT_TLSPSK_FILE_NAME;
        public const string FILE_SEPERATOR = "\\";
        public const string DOMAIN_SEPERATOR = "\\";
        public const string WIN_NT_PREFFIX = "WinNT://";

        public const string LDAP_LOCAL_UPN_PREFFIX = "LDAP://";
        public const string LDAP_ENTIRE_DIR_UPN_PREFFIX = "GC://";
        public const string LDAP_UPN_CN_PREFFIX = "CN=";

        public const string LDAP_LOCAL_UPN_SEPERATOR = "/";
        public const string LDAP_ENTIRE_DIR_UPN_SEPERATOR = ":";
        public const string LDAP_UPN_PARAM_SEPERATOR = ",";

        public const string NEW_LINE = "\n";
        public const string EMPTY_STRING = "";
        public const string SPACE = " ";
        public const int NULL_INT = -1;
        public const uint NULL_UINT = 0;
        public const int CERTIFICATE_EXPIRED_IN_MONTHS = 12;
        public const int TABLE_CURSOR_SIZE_EXP = 1000;
        public const string DEFAULT_TLSPSK_FILE_NAME = "Setup.bin";
        /// <summary>
        /// Decimal megabytes, so 2,000,000 bytes, unlike GB below, which is binary: 1024 * 1024 *
        /// 1024 = 1,073,741,824 bytes.
        /// </summary>
        public const long MIN_FLOPY_SIZE = 2 * 1000 * 1000; // 2MB
        public const long GB = 1024 * 1024 * 1024; // 1GB

        public const string FILE_NAME_UNALLOWED_CHARACTERS = ":*?<>|/";
        public const string PROFILE_NAME_UNALLOWED_CHARACTERS = ":,<>&\"'\\/*?.|";
        public readonly static char[] FILE_NAME_COLON = { ':' };
        public const int FILE_NAME_ALLOWED_COLOMS_PARTS = 2;
        public const int MIN_FILE_NAME_LENGTH = 3;
        public const int NUMBER_OF_ALLOWED_PARTS = 1;

        public const string COMPUTER_NAME_UNALLOWED_CHARACTERS = ":*?<>|/";
        public const int MIN_COMPUTER_NAME_LENGTH = 1;

        public const int MAX_CA_COMMON_NAME_LENGTH = 64;
        public const int MIN_CA_COMMON_NAME_LENGTH = 1;

        public const short MILISECONDS_IN_SECOND = 1000;
        public const short SECONDS_IN_MINUTES = 60;
        public const uint MINUTES_IN_HOUR = 60;
        public const uint HOURS_IN_A_DAY = 24;
        /// <summary>
        /// A fixed 30-day month, so any conversion built on it is approximate.
        /// </summary>
        public const uint DAYS_IN_A_MONTH = 30;

        //AD   
        public const char PARAM_SPLITTER = '=';
        public const char SERVER_SPLITTER = '/';
        public const char FQDN_SPLITTER = '.';
        /// <summary>
        /// Starts with '/' and ends with a comma, so it follows a server name and leaves room for
        /// more components after it.
        /// </summary>
        public readonly static string AD_CA_PATH = SERVER_SPLITTER + "CN=Enrollment Services,CN=Public Key Services,CN=Services,CN=Configuration,";
        public readonly static string AD_CA_CERTS_PATH = SERVER_SPLITTER + "CN=Certificate Templates,CN=Public Key Services,CN=Services,CN=Configuration,";
        public const string GENERAL_AD_SEARCH = "(objectClass=*)";
        public const string CA_AD_SEARCH = "(objectClass=pKIEnrollmentService)";
        public const string CA_AD_TEMPLATE_SEARCH = "(objectClass=pKICertificateTemplate)";
        public const string CA_AD_GET_NAME = "Name";
        public const string CA_AD_GET_SERVER_NAME = "dNSHostName";
        public const string CA_AD_GET_TEMPLATES = "certificateTemplates";
        public const string CA_AD_GET_TEMPLATES_USAGE = "pKIExtendedKeyUsage";
        public const string CA_AD_GET_TEMPLATE_VERSION = "msPKI-Template-Schema-Version";
        public const string CA_AD_GET_TEMPLATES_NAME_USAGE = "msPKI-Certificate-Name-Flag";
        public const string CA_AD_GET_CERTIFICATE = "cACertificate";
        public const string CA_AD_SERVER_USAGE = "1.3.6.1.5.5.7.3.1";
        public const string CA_AD_CLIENT_USAGE = "1.3.6.1.5.5.7.3.2";

        public const uint NULL_PROFILE = 0;

        public const string PROFILES_FOLDER = "LastProfilesFolder";
        public const string DESIGNER = "IsDesigner";
        public const string RCS = "IsRCS";
        public const string SYSTEMS = "Systems";
        public const string PROFILES = "Profiles";
        public const string JOBS = "Jobs";            
    }

}
