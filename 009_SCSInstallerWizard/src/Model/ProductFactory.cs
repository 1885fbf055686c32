using Intel.SCS.WizardUX.Model;
using SCSInstallerWizard.Model;

namespace SCSInstaller
{
    /// <summary>
    /// The installer's product: the one SCSProduct that the wizard framework's factory holds.
    /// </summary>
    public static class ProductFactory
    {
        public static ProductFactory<SCSProduct> Installer
        {
            get { return ProductFactory<SCSProduct>.Installer; }
        }
    }
}
