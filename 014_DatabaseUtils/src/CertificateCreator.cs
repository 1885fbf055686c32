using System;
using System.IO;
using System.Security;
using DBToolErrors;
using DatabaseUtils.Properties;
using Org.BouncyCastle.Asn1.X509;
using Org.BouncyCastle.Crypto;
using Org.BouncyCastle.Crypto.Generators;
using Org.BouncyCastle.Crypto.Operators;
using Org.BouncyCastle.Math;
using Org.BouncyCastle.Pkcs;
using Org.BouncyCastle.Security;
using Org.BouncyCastle.X509;
using RalleNix.Utils;
using SylaVex.Utils;

namespace DatabaseUtils
{
    /// <summary>
    /// Makes the storage encryption key of the service's database: an RSA key pair with a
    /// self-signed certificate, saved as a PKCS#12 file protected by a random passphrase, which the
    /// installer imports with that passphrase.
    /// </summary>
    public sealed class CertificateCreator
    {
        private const int KeySize = 2048;
        private const int PassphraseLength = 16;
        private const string Subject = "CN=RCS Storage Key";

        private static readonly CertificateCreator instance = new CertificateCreator();

        public static CertificateCreator Instance
        {
            get { return instance; }
        }

        /// <summary>
        /// The key file; by default RCSStorageKey.pfx in the working folder.
        /// </summary>
        public string RCSStorageFileName { get; set; }

        private CertificateCreator()
        {
            RCSStorageFileName = "RCSStorageKey.pfx";
        }

        /// <summary>
        /// Writes the key file and returns its passphrase; null when the key was not made. An existing
        /// file is not overwritten (SCSException ERR_STORAGE_KEY_FILE_ALREADY_EXIST).
        /// </summary>
        public SecureString MakeCertAction()
        {
            if (File.Exists(RCSStorageFileName))
            {
                Logging.LogError(string.Format(Resources.Key_file_already_exists__0__Use_a_different_file_name_, RCSStorageFileName));
                throw new SCSException(ReturnCodes.ERR_STORAGE_KEY_FILE_ALREADY_EXIST);
            }

            try
            {
                SecureRandom random = new SecureRandom();
                RsaKeyPairGenerator generator = new RsaKeyPairGenerator();
                generator.Init(new KeyGenerationParameters(random, KeySize));
                AsymmetricCipherKeyPair keyPair = generator.GenerateKeyPair();

                X509V3CertificateGenerator certificateGenerator = new X509V3CertificateGenerator();
                certificateGenerator.SetSerialNumber(BigInteger.ProbablePrime(120, random));
                certificateGenerator.SetIssuerDN(new X509Name(Subject));
                certificateGenerator.SetSubjectDN(new X509Name(Subject));
                certificateGenerator.SetNotBefore(DateTime.UtcNow.AddDays(-1));
                certificateGenerator.SetNotAfter(DateTime.UtcNow.AddYears(30));
                certificateGenerator.SetPublicKey(keyPair.Public);
                certificateGenerator.AddExtension(X509Extensions.KeyUsage, true,
                    new KeyUsage(KeyUsage.KeyEncipherment | KeyUsage.DataEncipherment | KeyUsage.DigitalSignature));
                X509Certificate certificate = certificateGenerator.Generate(new Asn1SignatureFactory("SHA256WITHRSA", keyPair.Private, random));

                SecureString passphrase = SecurityUtilsUnsafe.GenerateRandomStrongPassword(PassphraseLength);
                Pkcs12Store store = new Pkcs12StoreBuilder().Build();
                X509CertificateEntry certificateEntry = new X509CertificateEntry(certificate);
                store.SetKeyEntry("RCSStorageKey", new AsymmetricKeyEntry(keyPair.Private), new[] { certificateEntry });
                using (FileStream file = new FileStream(RCSStorageFileName, FileMode.CreateNew, FileAccess.Write))
                {
                    store.Save(file, SecureStringUtil.SecureStr2String(passphrase).ToCharArray(), random);
                }
                return passphrase;
            }
            catch (Exception ex)
            {
                Logging.LogError(string.Format(Resources.Failed_to_generate_certificate__0__, ex.Message));
                return null;
            }
        }

        /// <summary>
        /// Prints the passphrase on the line that the installer reads.
        /// </summary>
        public static void DisplayCertPassword(SecureString passphrase)
        {
            Console.WriteLine(Resources.Encryption_Key_Passphrase___0_, SecureStringUtil.SecureStr2String(passphrase));
            Logging.LogFileOnly(Resources.Password_was_printed_to_console_output);
        }
    }
}
