/*
 * Backs the last wizard page, shown after a failed install, upgrade or removal. Every flag and
 * text is computed on read from the shared installer product and its Service feature, and none has
 * a setter. InitilizeInfo therefore renames the page and raises change notifications for all of
 * them at once, so the view reflects the state reached after the run. ValidateInfo never fails.
 */
using Intel.SCS.WizardUX.Model;
using Intel.SCS.WizardUX.ViewModel;
using SCSInstallerWizard.Model;
using SCSInstallerWizard.Model.DAL;
using SCSInstallerWizard.View;
using SCSInstallerWizard.View.Infrastructure;
using RalleNix.Utils;
using System.Linq;
using System.Runtime.InteropServices;

namespace SCSInstallerWizard.ViewModel
{
    public class FinishFailureViewModel : StepViewModel
    {
        [DllImport("User32.dll")]
        private static extern bool SetForegroundWindow(System.IntPtr hWnd);

        #region Private Members
        /// <summary>
        /// A new helper is built on every read to query SCS8IsInstalled for the current product
        /// code; only DBAlteredButUpgradeFailed uses it.
        /// </summary>
        private bool isSCS8xinstalled { get { return new InstallationCommons() { ProductCode = SCSInstaller.ProductFactory.Installer.Product.ProductCode }.SCS8IsInstalled; } }
        #endregion

        #region public members
        /// <summary>
        /// These three flags split the case where the database was changed but the product did not
        /// install successfully: Upgrade flow, any other flow, and either. E.g. DBAltered true, not
        /// installed, Install flow gives false, true, true.
        /// </summary>
        public bool ShowDBAlteredButUpgradeFailed
        {
            get
            {
                return ((ServiceFeature)SCSInstaller.ProductFactory.Installer.Product.Features["Service"]).DBAltered
                        &&
                        !SCSInstaller.ProductFactory.Installer.Product.SuccessfullyInstalled
                        && Program.Cmd == InstallerFlow.Upgrade;
            }
        }
        public bool ShowDBAlteredButInstallFailed
        {
            get
            {
                return ((ServiceFeature)SCSInstaller.ProductFactory.Installer.Product.Features["Service"]).DBAltered
                        &&
                        !SCSInstaller.ProductFactory.Installer.Product.SuccessfullyInstalled
                        && Program.Cmd != InstallerFlow.Upgrade;
            }
        }
        public bool ShowDBAlteredButUpgradeOrInstallFailed
        {
            get
            {
                return ((ServiceFeature)SCSInstaller.ProductFactory.Installer.Product.Features["Service"]).DBAltered && !SCSInstaller.ProductFactory.Installer.Product.SuccessfullyInstalled;
            }
        }
        /// <summary>
        /// Chooses between two messages for a run that changed the database but failed, depending
        /// on the SCS8IsInstalled check.
        /// </summary>
        public string DBAlteredButUpgradeFailed { get { return (isSCS8xinstalled) ? Properties.Resources.DBUpgradedButSCS8xIsInstalled : Properties.Resources.UpgradeFailed8xUninstallationSuccedded; } }
        #region Storage key paths shown in error messages after upgrade/install
        public string StorageKeyFilePath
        {
            get
            {
                ServiceFeature service = (ServiceFeature)SCSInstaller.ProductFactory.Installer.Product.Features["Service"];
                // The key file path is built from the original execution folder and the database
                // name, e.g. DBName "Db1" gives <folder>\StorageKey_Db1.key.
                // FinishSuccessViewModel deletes the file at this same path after a successful run
                // that changed the database.
                return Properties.Resources.storage_key_path + System.IO.Path.Combine(InstallationCommons.OriginalExecutionPath, "StorageKey_" + service.DBName + ".key");
            }
        }
        public string StorageKeyFilePassword
        {
            get
            {
                ServiceFeature service = (ServiceFeature)SCSInstaller.ProductFactory.Installer.Product.Features["Service"];
                // The storage key password is converted back to plain text so it can be shown in
                // the message.
                return Properties.Resources.storage_key_password + SecureStringUtilities.ConvertToUnsecureString(service.StorageKeyPassword);
            }
        }
        #endregion
        public string FinishText
        {
            get
            {
                bool doesInstallationContainInstall = SCSInstaller.ProductFactory.Installer.Product.Features.Any((x) => { return x.Value.Task == InstallerTask.Install; });
                bool doesInstallationContainRemove = SCSInstaller.ProductFactory.Installer.Product.Features.Any((x) => { return x.Value.Task == InstallerTask.Remove; });
                bool doesInstallationContainPreserve = SCSInstaller.ProductFactory.Installer.Product.Features.Any((x) => { return x.Value.Task == InstallerTask.Preserve; });
                bool isSuccefullyInstalled = SCSInstaller.ProductFactory.Installer.Product.SuccessfullyInstalled;

                // Any two different task kinds among the features count as a modification and are
                // checked before the single-task cases; e.g. one feature on Install and another on
                // Remove gives the modification text.
                if ((doesInstallationContainInstall && doesInstallationContainRemove) || (doesInstallationContainInstall && doesInstallationContainPreserve) || (doesInstallationContainRemove && doesInstallationContainPreserve))
                    return Properties.Resources.FinishModificationWithErrors;

                if (doesInstallationContainInstall)
                {
                    return Properties.Resources.FinishInstallationFailed;
                }
                else if (Program.Cmd == InstallerFlow.Upgrade || Program.Cmd == InstallerFlow.UpgradeNotSupported)
                {
                    return ""; //leaving the possibility of upgradeFailed command, in case it needs to be different than installError.
                }
                else
                {
                    // Reached when no feature is being installed and the flow is not an upgrade.
                    return Properties.Resources.ProgressNoteUninstallationFailure;
                }
            }
        }
        #endregion

        #region ctor/ Validation
        public FinishFailureViewModel()
            : base(Properties.Resources.FinishTitle)
        {
            Logger.Log("FinishViewModel start");
            ExecutionDone = true;
            ShowBack = false;
            ShowCancel = false;

            StepUserControl = new FinishFailure() { DataContext = this };
            Logger.Log("FinishViewModel end");
        }

        public override bool InitilizeInfo(out string err)
        {
            bool res = base.InitilizeInfo(out err);
            // Name is set after base initialization, replacing the title set in the constructor.
            // The computed properties are announced here because they have no setters that would
            // raise changes for them.
            this.Name = Properties.Resources.FinishTitleFailed;
            OnPropertyChanged("FinishText", "Name", "ShowDBAlteredButInstallFailed"
                , "ShowDBAlteredButUpgradeOrInstallFailed", "ShowDBAlteredButUpgradeFailed", "DBAlteredButUpgradeFailed"
                , "StorageKeyFilePath", "StorageKeyFilePassword");
            return res;
        }

        public override string NextButtonText
        {
            get { return Properties.Resources.ButtonFinish; }
        }

        public override void ValidateInfo(object param)
        {
            // Always reports success with an empty message.
            OnPostActionDone(true, string.Empty);
        }
        #endregion
    }
}
