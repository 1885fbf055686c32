using System;
using System.Security;
using System.IO;
using System.Security.Cryptography.X509Certificates;
using SCSInstallerWizard.Properties;
using RalleNix.Utils;

namespace SCSInstallerWizard.Model.DAL
{
    /// <summary>
    /// This class supports the generation and the extraction of the SCS storage key.
    /// </summary>
    public class StorageKeyAccessor
    {
        /// <summary>
        /// Generates a storage key file (PKCS#12) in the specified path, loads it as a certificate
        /// and deletes the file.
        /// </summary>
        /// <remarks>
        /// In case the file already exists, an exception is given.
        /// </remarks>
        /// <returns>
        /// The storage key certificate, or null if it could not be loaded
        /// </returns>
        public static X509Certificate2 GenerateStorageKey(string filePath)
        {
            // An existing file is never overwritten; error 113 is raised instead.
            if (File.Exists(filePath))
            {
                throw new DatabaseToolException(113,
                                                DBToolErrors.ReturnCodes.
                                                    GetErrorMessage(113));
            }
            DBToolAccessor td = new DBToolAccessor();
            // The returned password is the one used to open the generated file below.
            SecureString pass = td.GenerateStorageKey(filePath);
            // A failed import yields null, and the file is still deleted.
            X509Certificate2 cert = GetDecryptedStorageKeyFromFile(
                                    filePath,
                                    SecureStringUtilities.ConvertToUnsecureString(pass));

            // After this the key exists only in the certificate object and the user key store.
            DeleteStorageKeyFile(filePath);
            return cert;
        }

        /// <summary>
        /// Delete the Intel(R) SCS storage key file if exists
        /// </summary>
        /// <param name="filePath">Intel(R) SCS Storage key file path</param>
        public static void DeleteStorageKeyFile(string filePath)
        {
            if (File.Exists(filePath))
            {
                File.Delete(filePath);
            }
        }

        /// <summary>
        /// Load the encrypted Intel(R) SCS storage key file into a certificate
        /// </summary>
        /// <param name="filePath">Intel(R) SCS Storage key file path</param>
        /// <param name="pass">Intel(R) SCS Database storage encryption key</param>
        /// <returns>The decrypted storage key, or null on failure</returns>
        public static X509Certificate2 GetDecryptedStorageKeyFromFile(string filePath, string pass)
        {
            var cert = new X509Certificate2();
            try
            {
                // UserKeySet stores the private key for the current user, Exportable allows a
                // later Export, and PersistKeySet keeps the key container after the certificate is
                // disposed.
                cert.Import(filePath, pass, X509KeyStorageFlags.UserKeySet |
                                                X509KeyStorageFlags.Exportable |
                                                X509KeyStorageFlags.PersistKeySet);
            }
            catch (Exception)
            {
                // Any failure, such as a wrong password, a missing file or a bad format, is
                // reported as null.
                return null;
            }

            return cert;
        }

        /// <summary>
        /// Save a key file into the specified path localy with securring password.
        /// </summary>
        /// <param name="path">File storage path</param>
        /// <param name="securepass">Storage password</param>
        /// <param name="client">The WMI client to read the key with</param>
        public static void ExtractStorageKey(string path, SecureString securepass, IWMIClient client = null)
        {
            if (client == null)
            {
                client = new WMIClient();
            }
            SecureString key = client.GetEncryptionKey();
            var cert = new X509Certificate2();
            // The service returns the key as base64 PKCS#12 with no password, hence the null
            // password on import.
            byte[] certBytes = Convert.FromBase64String(SecureStringUtilities.ConvertToUnsecureString(key));
            cert.Import(certBytes, (string)null, X509KeyStorageFlags.UserKeySet |
                                               X509KeyStorageFlags.Exportable |
                                               X509KeyStorageFlags.PersistKeySet);
            // Re-exporting as PFX under securepass works only because the key was imported as
            // Exportable.
            byte[] exportbytes = cert.Export(X509ContentType.Pfx, securepass);
            FileAttributes fileAttributeflags = 0;
            fileAttributeflags = FileAttributes.Normal;
            // The new file takes over the attributes of the file it replaces. File.Delete throws
            // on a read-only file.
            if (File.Exists(path))
            {
                fileAttributeflags = File.GetAttributes(path);
                File.Delete(path);
            }
            FileStream file1 = File.Create(path);
            // Attributes are set after the handle is open, so a read-only attribute does not block
            // the write below.
            File.SetAttributes(path, fileAttributeflags);
            file1.Write(exportbytes, 0, exportbytes.Length);
            file1.Close();
        }
    }
}
