/*
 * Final confirmation step of the installer wizard. It reads the Install, Remove, Upgrade or
 * Preserve task already set on each product feature, lists those tasks for the user, picks the
 * Next button label and lets the user edit the installation folder. InitilizeInfo rebuilds the
 * task list and visibility flags, and it must run before the view shows them. ValidateInfo runs a
 * chain of checks in order: the TLS upgrade prompt, the remove-everything confirmation, the folder
 * probe and the RCS connection. Failures are reported through OnPostActionDone(false, ...), and
 * success sets Product.Installing before reporting true. All state lives on the shared
 * ProductFactory.Installer.Product rather than in this class.
 */
using Intel.SCS.WizardUX.Model;
using Intel.SCS.WizardUX.View;
using Intel.SCS.WizardUX.ViewModel;
using Intel.SCSUICommons.Controls;
using Microsoft.Win32;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.IO;
using System.Linq;
using System.Security.AccessControl;
using System.Security.Cryptography.X509Certificates;
using System.Threading;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using SCSInstaller;
using SCSInstallerWizard.Model;
using SCSInstallerWizard.Properties;
using Intel.SCSUICommons.Commands;

namespace SCSInstallerWizard.ViewModel
{
    public class ConfirmationViewModel : StepViewModel
    {
        /// <summary>
        /// Holds one readable line per feature, a task prefix followed by the feature name.
        /// InitilizeInfo clears and refills it, so revisiting the step does not duplicate entries.
        /// </summary>
        public ObservableCollection<String> Tasks { get; set; }

        public string InstallationFolder
        {
            get { return ProductFactory.Installer.Product.ProductInstallationFolder; }
            // Forward slashes become backslashes, so "C:/Program Files/X" is stored as "C:\Program
            // Files\X". No change notification is raised here.
            set { ProductFactory.Installer.Product.ProductInstallationFolder = value.Replace("/", "\\"); }
        }

        public bool ShowInstallationFolder { get; set; }
        public bool ShowCheckBoxRemoveLogsWhenFinish { get; set; }

        public bool RemoveLogsWhenFinish
        {
            // Reads through the feature keyed "Service", cast to ServiceFeature. The value is kept
            // on that feature, not in this view model.
            get { return (ProductFactory.Installer.Product.Features["Service"] as ServiceFeature).RemoveLogsWhenFinished; }
            set
            {
                (ProductFactory.Installer.Product.Features["Service"] as ServiceFeature).RemoveLogsWhenFinished = value;
                OnPropertyChanged("RemoveLogsWhenFinish");
            }
        }

        /// <summary>
        /// True when at least one feature is scheduled for Upgrade. ValidateInfo uses it to decide
        /// whether to show the TLS warning.
        /// </summary>
        public bool IsUpgradeFlow { get { return ProductFactory.Installer.Product.Features.Any(x => x.Value.Task == InstallerTask.Upgrade); } }
        /// <summary>
        /// True only when no feature is installed yet. With an empty feature set, All also yields
        /// true.
        /// </summary>
        public bool ChangeInstallationFolder => ProductFactory.Installer.Product.Features.Values.All(f => !f.IsInstalled);

        public ConfirmationViewModel()
          : base(Resources.ConfirmTitle)
        {
            Model.DAL.Logger.Log("ConfirmationViewModel start");
            Tasks = new ObservableCollection<string>();
            // Marked done from the start, because this step needs no input before moving on.
            ExecutionDone = true;
            StepUserControl = new View.Confirmation { DataContext = this };
            Model.DAL.Logger.Log("ConfirmationViewModel end");
        }

        public override string NextButtonText
        {
            get
            {
                // Upgrade takes precedence. Otherwise Install with no Remove and nothing installed
                // gives Install, and Remove with no Install gives Remove. Any other mix gives
                // Modify: one feature on Install and another on Remove yields Modify, and so does
                // a lone Install when some other feature is already installed.
                var hasInstall = ProductFactory.Installer.Product.Features.Any(x => x.Value.Task == InstallerTask.Install);
                var hasRemove = ProductFactory.Installer.Product.Features.Any(x => x.Value.Task == InstallerTask.Remove);
                var hasUpgrade = ProductFactory.Installer.Product.Features.Any(x => x.Value.Task == InstallerTask.Upgrade);
                // Any installed feature counts here, whatever task it now has.
                var oldVersionInstallRunning = ProductFactory.Installer.Product.Features.Any(x => x.Value.IsInstalled);
                if (hasUpgrade)
                {
                    return Resources.ButtonUpgradeSCS;
                }

                if (hasInstall && !hasRemove && !oldVersionInstallRunning)
                {
                    return Resources.ButtonInstall;
                }

                if (!hasInstall && hasRemove)
                {
                    return Resources.ButtonRemove;
                }

                return Resources.ButtonModify;
            }
        }

        public override bool InitilizeInfo(out string err)
        {
            var res = base.InitilizeInfo(out err);
            // The folder is shown only when some feature will be written, meaning it is on Install
            // or Upgrade.
            ShowInstallationFolder = ProductFactory.Installer.Product.Features.Values.Any(f => ((f.Task == InstallerTask.Install) || (f.Task == InstallerTask.Upgrade)));
            // The log-removal checkbox applies only when the Service feature itself is being
            // removed.
            ShowCheckBoxRemoveLogsWhenFinish = ProductFactory.Installer.Product.Features["Service"].Task == InstallerTask.Remove;
            Tasks.Clear();
            foreach (var feature in ProductFactory.Installer.Product.Features)
            {
                switch (feature.Value.Task)
                {
                    case InstallerTask.Install:
                        Tasks.Add(Resources.InstallTask + feature.Value.FeatureName);
                        break;
                    case InstallerTask.Remove:
                        Tasks.Add(Resources.RemoveTask + feature.Value.FeatureName);
                        break;
                    case InstallerTask.Upgrade:
                        Tasks.Add(Resources.UpgradeTask + feature.Value.FeatureName);
                        break;
                    // Preserved features produce no line. Any task value outside these four throws
                    // ArgumentOutOfRangeException.
                    case InstallerTask.Preserve:
                        break;
                    default:
                        throw new ArgumentOutOfRangeException();
                }
            }

            // Raises the change notifications in one batch so the bound view re-reads the values
            // set above.
            OnPropertyChanged(new string[] { "ShowCheckBoxRemoveLogsWhenFinish",
                                            "ShowInstallationFolder",
                                            "Tasks",
                                            "ChangeInstallationFolder" });

            return res;
        }


        public override void ValidateInfo(object param)
        {
            if (IsUpgradeFlow)
            {
                // This flag becomes false only when the callback sees an explicit No. A null
                // answer leaves it true, and the upgrade goes on. The test below reads the flag
                // after Ask returns.
                var removeTls10 = true;
                MessageBoxView.Ask(Resources.TlsOptInFeature_UpgradeWarning,
                    (v) =>
                    {
                        if (v != null && v == false)
                        {
                            removeTls10 = false;

                            var tls10Feature = ProductFactory.Installer.Product.Features["TlsOptIn"] as Model.TlsOptInFeature;
                            if (tls10Feature != null)
                            {
                                // Declining keeps the TlsOptIn feature: it is upgraded if
                                // installed, otherwise left as Preserve.
                                tls10Feature.Task = tls10Feature.IsInstalled ? InstallerTask.Upgrade : InstallerTask.Preserve;
                            }
                        }
                    }, showCancelButton: true);
                if (!removeTls10)
                {
                    // Validation ends here with no message, after the TlsOptIn task has already
                    // been changed.
                    OnPostActionDone(false, string.Empty);
                    return;
                }
            }

            // True when nothing will be installed or kept, meaning every feature is on Remove or
            // on Preserve while not installed. For example, Service on Remove with TlsOptIn on
            // Preserve and not installed gives true, while any Install or Upgrade gives false. An
            // empty feature set also gives true.
            var doValidationActions = ProductFactory.Installer.Product.Features
                .All(f => (f.Value.Task == InstallerTask.Remove) || ((f.Value.Task == InstallerTask.Preserve) && !f.Value.IsInstalled));

            if (doValidationActions)
            {
                var res = true;

                MessageBoxView.Ask(Resources.ConfirmRemove,
                    (v) =>
                    {
                        // Unlike the TLS prompt, here both null and false count as refusal.
                        if ((v == null) || (v == false)) { res = false; }
                    }, showCancelButton: false);
                if (!res)
                {
                    // A refused removal also clears the log-removal choice on the Service feature.
                    RemoveLogsWhenFinish = false;

                    OnPostActionDone(false, string.Empty);
                    return;
                }
            }

            var err = string.Empty;
            // Every path that reaches here probes the folder, including a pure removal.
            if (!CheckDirectory(ProductFactory.Installer.Product.ProductInstallationFolder, out err))
            {
                OnPostActionDone(false, err);
                return;
            }

            var feature = (ProductFactory.Installer.Product.Features["Service"]) as ServiceFeature;
            // Removing the Service while it is not marked connected needs an RCS check first. The
            // check runs on a new thread behind a modal indicator, so this method returns before
            // validation finishes.
            if (feature.Task == InstallerTask.Remove && !feature.Connected)
            {
                //keep scs data - need to connect to RCS
                this.ShowModal(true, "Connecting to RCS...");

                new Thread(() =>
                {
                    try
                    {
                        TryToConnectToRCS();
                    }
                    catch
                    {
                        // Retries once. If the second attempt also throws, the user is asked on
                        // the UI thread whether to continue anyway.
                        try
                        {
                            TryToConnectToRCS();
                        }
                        catch
                        {
                            Application.Current.Dispatcher.Invoke(new Action(() =>
                            {
                                var res = true;

                                MessageBoxView.Ask(Resources.ConfirmRCSNotRunning,
                                    (v) =>
                                    {
                                        if ((v == null) || (v == false)) { res = false; }
                                    }, showCancelButton: false);

                                this.ShowModal(false, "");
                                // Only a positive answer sets Installing, and either way that
                                // answer becomes the validation result.
                                if (res)
                                {
                                    ProductFactory.Installer.Product.Installing = true;
                                }
                                OnPostActionDone(res, string.Empty);
                            }));
                        }
                    }
                }).Start();

                // Completion is reported later from the background thread, not from this method.
                return;
            }

            ProductFactory.Installer.Product.Installing = true;
            OnPostActionDone(true, string.Empty);
        }

        /// <summary>
        /// Stores on the Service feature whether RCS is running, closes the modal through the
        /// dispatcher and reports success. Success is reported whatever IsRCSRunnig returns; only
        /// an exception leads to the retry and prompt in ValidateInfo. It runs off the UI thread,
        /// so UI work goes through Application.Current.Dispatcher.
        /// </summary>
        private void TryToConnectToRCS()
        {
            var feature = (ProductFactory.Installer.Product.Features["Service"]) as ServiceFeature;
            var installationCommons = new Model.DAL.InstallationCommons();
            feature.Connected = installationCommons.IsRCSRunnig(null);

            Application.Current.Dispatcher.Invoke(new Action(() =>
            {
                this.ShowModal(false, "");
            }));

            ProductFactory.Installer.Product.Installing = true;
            OnPostActionDone(true, string.Empty);
        }

        private bool CheckDirectory(string path, out string error)
        {
            error = string.Empty;
            try
            {
                // Called only for its exceptions: a malformed path is rejected with the
                // framework's message.
                Path.GetFullPath(path);
            }
            catch (Exception e)
            {
                error = e.Message;
                return false;
            }

            //IsValidDrive
            var root = Path.GetPathRoot(path).ToUpper();
            if (DriveInfo.GetDrives().All(drive => drive.Name != root))
            {
                error = string.Format("Invalid Drive {0}", root);
                return false;
            }

            try
            {
                // Creates the folder if it is missing. Any failure here is reported with the
                // unauthorized message.
                if (!Directory.Exists(path))
                {
                    Directory.CreateDirectory(path);
                }
            }
            catch (Exception)
            {
                error = string.Format(Resources.UnauthorizedMessage, path);
                return false;
            }


            try
            {
                // Checks the code access permission for writing to the path. An ArgumentException
                // from building the request is mapped to the illegal-characters message.
                var permission = new System.Security.Permissions.FileIOPermission(System.Security.Permissions.FileIOPermissionAccess.Write, path);
                if (!System.Security.SecurityManager.IsGranted(permission))
                {
                    error = string.Format(Resources.UnauthorizedMessage, path);
                    return false;
                }
            }
            catch (ArgumentException)
            {
                error = Resources.IllegalCharactersInPath;
                return false;
            }

            try
            {
                // Writes a small temp.txt into the folder to confirm that a real write succeeds,
                // and maps each exception type to its own message.
                using (var fs = new FileStream(Path.Combine(path, "temp.txt"), FileMode.Create))
                {
                    using (TextWriter tw = new StreamWriter(fs))
                    {
                        tw.WriteLine("sometext");
                    }
                }
            }
            catch (UnauthorizedAccessException)
            {
                error = string.Format(Resources.UnauthorizedMessage, path);
                return false;
            }
            catch (DirectoryNotFoundException)
            {
                error = string.Format(Resources.CannotFindPath, path);
                return false;
            }
            catch (Exception e)
            {
                error = e.Message;
                return false;
            }

            try
            {
                // Removes the probe file and then the folder. Directory.Delete only removes an
                // empty folder, and any error here is ignored, so the check still returns true.
                File.Delete(Path.Combine(path, "temp.txt"));
                Directory.Delete(path);
            }
            catch { }

            return true;
        }

        public System.Windows.Input.ICommand Browse
        {
            get
            {
                // Builds a new RelayCommand on each get. The chosen path is assigned to the
                // product directly, skipping the slash replacement in the InstallationFolder
                // setter; the notification then refreshes the binding.
                return new RelayCommand(o =>
                {
                    using (var fileDialog = new System.Windows.Forms.FolderBrowserDialog())
                    {
                        if (fileDialog.ShowDialog() == System.Windows.Forms.DialogResult.OK)
                        {
                            ProductFactory.Installer.Product.ProductInstallationFolder = fileDialog.SelectedPath;
                            OnPropertyChanged("InstallationFolder");
                        }
                    }
                });
            }
        }
    }
}
