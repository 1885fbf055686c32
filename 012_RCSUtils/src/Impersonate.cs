using System;
using System.Security;
using System.Security.Principal;

namespace RCSUtils
{
    /// <summary>
    /// Runs the tool's work as another Windows account (a given user, or the service's Network
    /// Service account) until RevertToSelf.
    /// </summary>
    public class Impersonate
    {
        public class Credentials
        {
            public string UserName { get; set; }
            public SecureString UserNamePassword { get; set; }
            public string Sid { get; set; }
        }

        private readonly Credentials credentials;
        private WindowsImpersonationContext context;

        public Impersonate(Credentials credentials)
        {
            this.credentials = credentials;
        }

        /// <summary>
        /// Logs on as the service's Network Service account (a service logon, no password).
        /// </summary>
        public CmdLineParams.ReturnStatus ToNetworkService(out string message)
        {
            return SylaVex.Utils.Utils.ImpersonateUser(@"NT AUTHORITY\NETWORK SERVICE", null, out context, out message, true)
                ? CmdLineParams.ReturnStatus.Success
                : CmdLineParams.ReturnStatus.FailedImpersonation;
        }

        public CmdLineParams.ReturnStatus ToDifferentUser(out string message)
        {
            return SylaVex.Utils.Utils.ImpersonateUser(credentials.UserName, credentials.UserNamePassword, out context, out message)
                ? CmdLineParams.ReturnStatus.Success
                : CmdLineParams.ReturnStatus.FailedImpersonation;
        }

        public void RevertToSelf()
        {
            if (context != null)
            {
                context.Undo();
                context = null;
            }
        }

        public static string GetCurrentUser()
        {
            return WindowsIdentity.GetCurrent().Name;
        }

        public static bool CheckNetworkServiceAccount(Credentials credentials)
        {
            return credentials != null && CheckNetworkServiceAccount(credentials.UserName);
        }

        /// <summary>
        /// "NetworkService", "Network Service" or "NT AUTHORITY\NETWORK SERVICE", in any case.
        /// </summary>
        public static bool CheckNetworkServiceAccount(string userName)
        {
            string name = Account(userName);
            return name == "networkservice" || name == "network service";
        }

        public static bool CheckSystemAccount(Credentials credentials)
        {
            return credentials != null && CheckSystemAccount(credentials.UserName);
        }

        /// <summary>
        /// "SYSTEM", "LocalSystem" or "NT AUTHORITY\SYSTEM", in any case.
        /// </summary>
        public static bool CheckSystemAccount(string userName)
        {
            string name = Account(userName);
            return name == "system" || name == "localsystem";
        }

        private static string Account(string userName)
        {
            if (string.IsNullOrEmpty(userName))
                return string.Empty;
            string name = userName.Trim().ToLowerInvariant();
            return name.StartsWith(@"nt authority\") ? name.Substring(@"nt authority\".Length) : name;
        }
    }
}
