/*
 * Backs the last wizard page after a successful run, with flags and texts read from the shared
 * installer product on each access. InitilizeInfo deletes the storage key file when the database
 * was changed, preselects launching the console when the Console feature was installed, and
 * announces every value. ValidateInfo then, in Remove flow, cleans leftover files in the
 * installation folder. In any other flow it starts the console if LaunchConsole is still set, and
 * finally it reports the step done.
 */
using Intel.SCS.WizardUX.Model;
using Intel.SCS.WizardUX.ViewModel;
using SCSInstallerWizard.Model;
using SCSInstallerWizard.Model.DAL;
using SCSInstallerWizard.View;
using SCSInstallerWizard.View.Infrastructure;
using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Runtime.InteropServices;

namespace SCSInstallerWizard.ViewModel
{
    public class FinishSuccessViewModel : StepViewModel
    {
        [DllImport("User32.dll")]
        private static extern bool SetForegroundWindow(System.IntPtr hWnd);

        #region public Members
        /// <summary>
        /// Set from ShowLaunch in InitilizeInfo; its public setter lets the view change it, and
        /// ValidateInfo reads it to decide whether to start the console.
        /// </summary>
        public bool LaunchConsole { get; set; }
        public bool ShowLaunch
        {
            get
            {
                return SCSInstaller.ProductFactory.Installer.Product.Features["Console"].Task == InstallerTask.Install
                         && SCSInstaller.ProductFactory.Installer.Product.SuccessfullyInstalled;
            }
        }
        private bool isSCS8xinstalled { get { return new InstallationCommons() { ProductCode = SCSInstaller.ProductFactory.Installer.Product.ProductCode }.SCS8IsInstalled; } }
        public bool ShowDBAltered { get { return ((ServiceFeature)SCSInstaller.ProductFactory.Installer.Product.Features["Service"]).DBAltered; } }
        public bool ShowDBCreatedInstallSuccedded
        {
            get
            {
                ServiceFeature service = (ServiceFeature)SCSInstaller.ProductFactory.Installer.Product.Features["Service"];
                // The created-database message also shows in the service's non-database mode,
                // matched by comparing the current mode's name with a resource string. E.g.
                // Install task, DBAltered false, non-database mode and a successful install give
                // true.
                return service.Task == InstallerTask.Install && (service.DBAltered || service.CurrentMode.Name == Properties.Resources.FeatureSelectServiceNonDBMode) && SCSInstaller.ProductFactory.Installer.Product.SuccessfullyInstalled;
            }
        }

        public string FinishText
        {
            get
            {
                bool doesInstallationContainInstall = SCSInstaller.ProductFactory.Installer.Product.Features.Any((x) => { return x.Value.Task == InstallerTask.Install; });
                bool doesInstallationContainRemove = SCSInstaller.ProductFactory.Installer.Product.Features.Any((x) => { return x.Value.Task == InstallerTask.Remove; });
                bool doesInstallationContainPreserve = SCSInstaller.ProductFactory.Installer.Product.Features.Any((x) => { return x.Value.Task == InstallerTask.Preserve; });
                bool isSuccefullyInstalled = SCSInstaller.ProductFactory.Installer.Product.SuccessfullyInstalled;

                // Mixed task kinds take precedence over the single-task texts, as in
                // FinishFailureViewModel.FinishText, but with success messages.
                if ((doesInstallationContainInstall && doesInstallationContainRemove) || (doesInstallationContainInstall && doesInstallationContainPreserve) || (doesInstallationContainRemove && doesInstallationContainPreserve))
                    return Properties.Resources.FinishModificationSuccessfully;

                if (doesInstallationContainInstall)
                {
                    return Properties.Resources.FinishInstallationSuccessful;
                }
                else if (Program.Cmd == InstallerFlow.Upgrade || Program.Cmd == InstallerFlow.UpgradeNotSupported)
                {
                    return Properties.Resources.FinishUpgradeSuccessful;
                }
                else
                {
                    return Properties.Resources.ProgressNoteUninstallationSucceeded;
                }
            }
        }

        public string ErrorOccuredMsg { get { return SCSInstaller.ProductFactory.Installer.Product.ErrorOccuredMsg; } }
    
        public bool ShowErrorOccured
            {
                get
                {
                    // Any non-empty message shows the error section even though this is the
                    // success page.
                    return string.IsNullOrEmpty(SCSInstaller.ProductFactory.Installer.Product.ErrorOccuredMsg) ? false : true;

                }
            }
        #endregion

        #region ctor/ Validation
        public FinishSuccessViewModel() : base(Properties.Resources.FinishTitle)
        {
            Logger.Log("FinishViewModel start");
            ExecutionDone = true;
            ShowBack = false;
            ShowCancel = false;

            StepUserControl = new FinishSuccess() { DataContext = this };
            Logger.Log("FinishViewModel end");
        }

        public override bool InitilizeInfo(out string err)
        {
            bool res = base.InitilizeInfo(out err);

            // After a successful run that changed the database, the key file for it is removed.
            // Its path is built the same way as FinishFailureViewModel.StorageKeyFilePath, which
            // shows that path when the run fails.
            if (((ServiceFeature)SCSInstaller.ProductFactory.Installer.Product.Features["Service"]).DBAltered)
            {
                string dbName = ((ServiceFeature)SCSInstaller.ProductFactory.Installer.Product.Features["Service"]).DBName;
                StorageKeyAccessor.DeleteStorageKeyFile(Path.Combine(InstallationCommons.OriginalExecutionPath, "StorageKey_" + dbName + ".key"));
            }
            // Launching is preselected whenever it is offered.
            LaunchConsole = ShowLaunch;
            this.Name = Properties.Resources.FinishTitleSucceeded;
            OnPropertyChanged("FinishText", "LaunchConsole", "Name", "ShowLaunch", "ShowDBAltered", "ShowDBCreatedInstallSuccedded", "ErrorOccuredMsg", "ShowErrorOccured");
            return res;
        }

        public override string NextButtonText
        {
            get { return Properties.Resources.ButtonFinish; }
        }

        public override void ValidateInfo(object param)
        {
            // Removal cleans leftover files and never launches the console; every other flow may
            // launch it.
            switch (Program.Cmd)
            {
                case InstallerFlow.Remove:
                    {
                        InstallationCommons.CleanFilesAfterRemove(SCSInstaller.ProductFactory.Installer.Product.ProductInstallationFolder);
                        break;
                    }
                default:
                    {
                        RunConsoleIfNeeded();
                        break;
                    }
            }
            OnPostActionDone(true, string.Empty);
        }
        private void RunConsoleIfNeeded()
        {
            if (LaunchConsole)
            {
                try
                {
                    Process proc = new Process();
                    proc.StartInfo = new ProcessStartInfo(SCSInstaller.ProductFactory.Installer.Product.ProductInstallationFolder + "\\Console\\SCSConsole.exe");
                    proc.Start();
                    try
                    {
                        SetForegroundWindow(proc.MainWindowHandle);
                    }
                    catch { }// Bring the window arround happens only after a few seconds of Main Window execution, therefore it may fail
                }
                catch (Exception e)
                {
                    // A failure to start the process is reported with the exception message.
                    OnPostActionDone(false, e.Message);
                }
            }
        }
        #endregion
    }
}
