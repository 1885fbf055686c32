using System;
using System.Security.Cryptography.X509Certificates;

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
    }
}
