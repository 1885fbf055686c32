using System.Security;

namespace DatabaseUtils
{
    /// <summary>
    /// A login to the SQL server: a SQL login with its password, or a Windows account.
    /// </summary>
    public class Credentials
    {
        public string Username { get; set; }
        public SecureString Password { get; set; }

        /// <summary>
        /// True for a SQL login, false for Windows (integrated) authentication.
        /// </summary>
        public bool IsSQLAuth { get; set; }
    }
}
