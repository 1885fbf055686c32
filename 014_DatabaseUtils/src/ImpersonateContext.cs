/*
 * Runs code under another Windows account for the lifetime of a using block. The constructor
 * impersonates only when both a user name and a password are supplied. It then checks the new
 * identity by probing the first drive, and reports any failure through Succeeded and a localized
 * message in err. Dispose undoes the impersonation.
 */
using System;
using System.IO;
using System.Runtime.InteropServices;
using System.Security.Principal;
using System.Security;
using DatabaseUtils.Properties;

namespace DatabaseUtils
{
    public sealed class ImpersonateContext : IDisposable
    {
        [ DllImport("advapi32.dll", SetLastError = true) ]
        static extern bool RevertToSelf();

        public bool Succeeded { get; private set; }
        readonly WindowsImpersonationContext _windowsIdentity;

        public ImpersonateContext(string userName, SecureString password, out string err)
        {
            err = "";
            // Starts true so that empty credentials mean running as the current identity with no
            // error.
            Succeeded = true;

            if (!String.IsNullOrEmpty(userName) &&  !String.IsNullOrEmpty(SylaVex.Utils.SecureStringUtil.SecureStr2String(password)))
            {
                if (!SylaVex.Utils.Utils.ImpersonateUser(userName, password, out _windowsIdentity, out err))
                {
                    Succeeded = false;
                    err = Resources.Failed_impersonating_to_the_user_;
                    if (!String.IsNullOrEmpty(userName))
                        err += userName;
                    err += ".\n" + Resources.Verify_the_supplied_user_name_and_password_;
                    return;
                }

                // Impersonation can succeed yet leave the identity unable to reach the file
                // system, so access is probed before success is reported.
                Succeeded = ImpersonateSucceeded(userName);
                if (!Succeeded)
                {
                    err = Resources.Failed_impersonating_to_the_user_;
                    if (!String.IsNullOrEmpty(userName))
                        err += userName;
                    err += ".\n" + Resources.You_must_run_the_migration_utility_as_local_administrator_with_elevated_privileges_;
                }
            }
        }

        private bool ImpersonateSucceeded(string userName)
        {
            DriveInfo[] drives =  System.IO.DriveInfo.GetDrives();
            // True only when the drive list is non-empty and the first drive's root directory
            // exists under the impersonated identity.
            if (drives != null && drives.Length > 0 && Directory.Exists(drives[0].Name))
                return true;

            return false;
        }

        public void Dispose()
        {
            // Null when no impersonation took place. If the drive probe failed, the context is
            // still set, so disposing reverts it.
            if (_windowsIdentity != null)
                _windowsIdentity.Undo();

        }
    }
}
