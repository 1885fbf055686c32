using System;
using System.Security.Cryptography.X509Certificates;
using System.Security.Principal;
using ScsStrings.Properties;

namespace SylaVex.Utils
{
    /// <summary>
    /// Checks of certificates that the profiles use.
    /// </summary>
    public static class SecurityUtils
    {
        /// <summary>
        /// A trusted root is valid when it is within its validity period and issued by itself.
        /// </summary>
        public static bool ValidateCertificate(X509Certificate2 certificate)
        {
            if (certificate == null)
                return false;
            DateTime now = DateTime.Now;
            return now >= certificate.NotBefore && now <= certificate.NotAfter
                && certificate.Subject == certificate.Issuer;
        }

        /// <summary>
        /// True when the certificate raises no warning; a certificate that expires within 30 days
        /// throws, with the warning as its message.
        /// </summary>
        public static bool ValidateCertificateWarnings(X509Certificate2 certificate)
        {
            if (certificate == null)
                return false;
            if (certificate.NotAfter < DateTime.Now.AddDays(30))
                throw new Exception(string.Format(Localised.The_certificate_expires_on__0_, certificate.NotAfter));
            return true;
        }

        /// <summary>
        /// Whether the user who runs the console is an administrator of this machine.
        /// </summary>
        public static bool IsCurrentUserAdmin()
        {
            return new WindowsPrincipal(WindowsIdentity.GetCurrent()).IsInRole(WindowsBuiltInRole.Administrator);
        }
    }
}
