using System.Security;

namespace SCSInstallerWizard.Model.DAL
{
    /// <summary>
    /// Supplies the encryption key as a SecureString and reports connection status.
    /// Lets ExtractStorageKey take another client; passing null there creates a WMIClient.
    /// </summary>
    public interface IWMIClient
    {
        /// <summary>
        /// Get the encrption key by WMI class
        /// </summary>
        /// <returns>The encryption key</returns>
        SecureString GetEncryptionKey();

        /// <summary>
        /// Checks that the connection to RCS service is up.
        /// </summary>
        /// <returns></returns>
        bool CheckConnection();
    }
}
