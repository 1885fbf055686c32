/*
 * Installer modes; Program.Cmd is compared with Upgrade to choose the upgrade paths.
 */
namespace SCSInstallerWizard.View.Infrastructure
{
    public enum InstallerFlow { None, Modify, Remove, Upgrade, UpgradeNotSupported, NotSupported };

}
