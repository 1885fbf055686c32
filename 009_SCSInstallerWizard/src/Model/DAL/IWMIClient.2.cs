using System.Security;

namespace SCSInstallerWizard.Model.DAL
{
    /// <summary>
    /// Supplies the encryption key as a SecureString and reports connection status.
    /// </summary>
    public interface IWMIClient
    {
        SecureString GetEncryptionKey();

        bool CheckConnection();
    }
}
