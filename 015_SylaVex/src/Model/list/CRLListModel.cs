using System;
using System.Collections.Generic;
using System.IO;
using Org.BouncyCastle.X509;
using SylaVex.DatabaseObjects;

namespace SylaVex.Model.list
{
    /// <summary>
    /// A certificate revocation list file (DER or PEM) read as the profile keeps it: one CRL named
    /// by the file's path with the serial numbers of the revoked certificates. CRL is null when the
    /// file can't be read as a CRL.
    /// </summary>
    public class CRLListModel
    {
        public CRLListModel(string path)
        {
            try
            {
                X509Crl crl = new X509CrlParser().ReadCrl(File.ReadAllBytes(path));
                if (crl == null)
                    return;
                var entry = new TLS.CRL { Name = path };
                var revoked = crl.GetRevokedCertificates();
                if (revoked != null)
                {
                    foreach (X509CrlEntry certificate in revoked)
                        entry.SerialNumbers.Add(certificate.SerialNumber.ToString(16).ToUpperInvariant());
                }
                CertificatesCount = entry.SerialNumbers.Count;
                CRL = new List<TLS.CRL> { entry };
            }
            catch (Exception)
            {
                CRL = null;
            }
        }

        public List<TLS.CRL> CRL { get; private set; }

        /// <summary>
        /// How many revoked certificates the file lists.
        /// </summary>
        public int CertificatesCount { get; private set; }
    }
}
