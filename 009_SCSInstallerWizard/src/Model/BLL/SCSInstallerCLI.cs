/*
 * Declares an empty class that has only a parameterless constructor.
 */
namespace SCSInstallerWizard.Model.BLL
{
    class SCSInstallerCLI
    {
        public SCSInstallerCLI() {}
    }
}
