/*
 * Drives the progress step of the installer wizard. InitilizeInfo builds an InstallationManager
 * from the product's MSI path and command-line parameters, picks either a plain progress view or a
 * per-step upgrade view, and starts Install on a separate thread. Install runs the package and
 * then updates the finish text and log. Depending on whether a removal succeeded, it re-copies or
 * deletes installer files, and it records the result on the shared product object. While the
 * package runs, Installer_InstallationMessageEvent handles each message: it logs the message,
 * advances the upgrade step list, asks the user about disk space or files in use, and writes back
 * a return code.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Text;
using System.Windows;
using System.Windows.Forms;
using System.Windows.Input;
using System.Windows.Threading;
using Intel.SCS.WizardUX.Model;
using Intel.SCS.WizardUX.ViewModel;
using Intel.SCSUICommons.Controls;
using SCSInstallerWizard.Model;
using SCSInstallerWizard.Model.BLL;
using SCSInstallerWizard.Model.DAL;
using SCSInstallerWizard.Properties;
using SCSInstallerWizard.View;
using SCSInstallerWizard.View.Infrastructure;
using System.Threading;

namespace SCSInstallerWizard.ViewModel
{
    public class ProgressViewModel : StepViewModel
    {
        /// <summary>
        /// Key into mUpgradeSteps of the step now running; it starts as the Initialize step and
        /// moves whenever a start message names another step.
        /// </summary>
        string _currentUpgradeStep;
        string _ProgressNote = null;

        /// <summary>
        /// Holds the same UpgradeStep objects as UpgradeSteps, keyed by step name so installer
        /// messages can be matched by name; it stays null unless the major-version-8 upgrade path
        /// runs, and the message handler checks for that.
        /// </summary>
        Dictionary<string, UpgradeStep> mUpgradeSteps;

        /// <summary>
        /// Set when an INFO message mentions a required reboot; it changes both the finish text and
        /// the note image.
        /// </summary>
        bool MustReboot;

        public bool ShowProgress { get; set; }
        
        public List<string> PossibleNames { get; set; }

        /// <summary>
        /// Collects every message the handler receives plus the final summary; Log exposes it and
        /// is refreshed through property-change notifications.
        /// </summary>
        readonly StringBuilder _Log = new StringBuilder();
        public string Log
        {
            get { return _Log.ToString(); }
        }
        /// <summary>
        /// Created in InitilizeInfo and used by Install, so Install must not start before it
        /// exists.
        /// </summary>
        InstallationManager Installer;

        /// <summary>
        /// Starts true in the constructor and can afterwards only become false, because Install
        /// ANDs it with the exit-code check.
        /// </summary>
        public bool InstallationSucceeded { get; private set; }

        /// <summary>
        /// Set by ERROR, FATALEXIT or a cancelled out-of-disk-space prompt; it selects the error
        /// image even when the exit code was zero.
        /// </summary>
        public bool errorOccured { get; private set; }

        public string ProgressNoteImageSource { get; set; }

        public string ProgressNote
        {
            get { return _ProgressNote; }
            // Picks the image: success without error gives the check image and anything else the
            // error image, while MustReboot overrides both with the info image. Example: exit code
            // 0, no error and a reboot needed gives the info image. The note text itself raises no
            // notification here, so callers raise ProgressNote themselves.
            set
            {
                _ProgressNote = value;

                ProgressNoteImageSource = InstallationSucceeded && !errorOccured ? "../../Images/vi.png" : "../../Images/scs_32px_error.png";

                ProgressNoteImageSource = MustReboot ? "../../Images/scs_32px_info.png" : ProgressNoteImageSource;

                OnPropertyChanged("ProgressNoteImageSource");
            }
        }

        public ObservableCollection<UpgradeStep> UpgradeSteps { get; set; }

        string mUpgradeProgressLog;
        public string UpgradeProgressLog
        {
            get
            {
                return mUpgradeProgressLog;
            }
            private set
            {
                mUpgradeProgressLog = value;
                OnPropertyChanged("UpgradeProgressLog");
            }
        }

        /// <summary>
        /// Used when a close is attempted while CanClose is false, which Install keeps for the
        /// whole run.
        /// </summary>
        public override Action OnIllegalClose
        {
            get
            {
                return () =>
                {
                    MessageBoxView.Error(Resources.ErrorExitWhileExecutingMSI);
                };
            }
        }

        /// <summary>
        /// Evaluated live from the shared product's feature tasks on each read; together with
        /// Removal it chooses titles and finish texts.
        /// </summary>
        public bool Installation
        {
            get
            {
                return SCSInstaller.ProductFactory.Installer.Product.Features.Any(x => x.Value.Task == InstallerTask.Install);
            }
        }
        public bool Removal
        {
            get
            {
                return SCSInstaller.ProductFactory.Installer.Product.Features.Any(x => x.Value.Task == InstallerTask.Remove);
            }
        }
        /// <summary>
        /// Based only on the flow command, not on the installed version.
        /// </summary>
        public bool Upgraded
        {
            get
            {
                return Program.Cmd == InstallerFlow.Upgrade;
            }
        }


        
        /// <summary>
        /// Assigning ProgressNote runs its setter while InstallationSucceeded still has its default
        /// false, so the setter computes the error image; the image is then cleared to null so
        /// nothing shows until the run ends.
        /// </summary>
        public ProgressViewModel() : base("")
        {
            Logger.Log("ProgressViewModel start");
            ProgressNote = Resources.ProgressNote;
            InstallationSucceeded = true;
            errorOccured = false;
            ProgressNoteImageSource = null;

            ShowBack = false;
            ShowCancel = false;
            OnPropertyChanged(new string[] { "ProgressNoteImageSource", "ShowBack", "ShowCancel" });
            Logger.Log("ProgressViewModel end");
        }

        public override string NextButtonText
        {
            get
            {
                return Resources.ButtonNext;
            }
        }

        /// <summary>
        /// Called when the step opens. It returns the base result at once, while the installation
        /// itself goes on in the thread started at the end.
        /// </summary>
        public override bool InitilizeInfo(out string err)
        {
            Logger.Log("ProgressViewModel InitilizeInfo start");
            bool res = base.InitilizeInfo(out err);
            // The verbose MSI log is written next to the executable's original location.
            string verboseLogPath = Path.Combine(InstallationCommons.OriginalExecutionPath, "NorlaZaMSI.log");
            Installer = new InstallationManager(SCSInstaller.ProductFactory.Installer.Product.FullPathToMSI, SCSInstaller.ProductFactory.Installer.Product.GetCMDParameters(), false, verboseLogPath);
            // Handlers are attached before the worker thread starts, so no message from the run is
            // missed.
            Installer.InstallationMessageEvent += new InstallationMessageEventHandler(Installer_InstallationMessageEvent);
            Installer.InstallationActionEvent += new InstallationActionEventHandler(Installer_InstallationActionEvent);

            // An install together with a removal is titled as a modification; otherwise the title
            // is install or uninstall.
            Name = (Installation && Removal) ?
                Resources.ProgressTitleModifications :
                (Installation ?
                    Resources.ProgressTitleInstallation :
                    Resources.ProgressTitleUninstallation);

            // Only an upgrade whose installed version has major number 8 gets the per-step upgrade
            // view; every other run gets the plain progress view.
            bool isUpgradeFromSCS8 = Program.Cmd == InstallerFlow.Upgrade && SCSInstaller.ProductFactory.Installer.Product.InstalledVersion.Major == 8 ;
            StepUserControl = !isUpgradeFromSCS8 ? new Progress() { DataContext = this } as Intel.SCS.WizardUX.View.BaseStepView : new UpgradeProgress() { DataContext = this };
            // Name gets the upgrade title for every run here; the branch below replaces it with a
            // modify, install or uninstall title when the flow is not an upgrade.
            Name = Resources.ProgressTitleUpgrade;

            if (isUpgradeFromSCS8)
            {
                mUpgradeSteps = Installer.GetUpgradeSteps();
                // Without an installed Service feature those steps would never be reported, so
                // they are dropped from the list.
                if (!SCSInstaller.ProductFactory.Installer.Product.Features["Service"].IsInstalled)
                {
                    // remove service related steps                    
                    foreach (var serviceStep in mUpgradeSteps.Where(s => s.Value.IsServiceStep).ToList())
                    {
                        // The ToList above snapshots the matches, since removing from a Dictionary
                        // while enumerating it throws.
                        mUpgradeSteps.Remove(serviceStep.Key);
                    }
                }

                // The collection and the dictionary share the same UpgradeStep instances, so Start
                // and Finish called through either one show in the view.
                UpgradeSteps = new ObservableCollection<UpgradeStep>(mUpgradeSteps.Values);

                // Initialize goes first and Finalize last, and both are also added to the
                // dictionary; Dictionary.Add throws if a step with the same name is already
                // present. Resulting order, for example: [Initialize, A, B, Finalize].
                UpgradeSteps.Insert(0, new UpgradeStep(false, Resources.Initialize_Upgrade));
                mUpgradeSteps.Add(UpgradeSteps[0].StepName, UpgradeSteps[0]);

                UpgradeSteps.Add(new UpgradeStep(false, Resources.Finalize_Upgrade));
                mUpgradeSteps.Add(UpgradeSteps.Last().StepName, UpgradeSteps.Last());

                // Initialize is marked running so that the first start message naming a real step
                // finishes it.
                _currentUpgradeStep = Resources.Initialize_Upgrade;
                mUpgradeSteps[_currentUpgradeStep].Start();
            }
            else if (Program.Cmd != InstallerFlow.Upgrade)
            {
                Name = (Installation && Removal) ?
                        Resources.ProgressTitleModifications :
                        (Installation ?
                            Resources.ProgressTitleInstallation :
                            Resources.ProgressTitleUninstallation);
            }

            OnPropertyChanged(new string[] { "UpgradeSteps", "StepUserControl" });

            // Install blocks for the whole MSI run, so it runs off the calling thread and this
            // method returns while it works.
            new Thread(Install).Start();

            Logger.Log("ProgressViewModel InitilizeInfo end");
            return res;
        }

        void Installer_InstallationActionEvent(InstallationActionEventArgs e)
        {
        }

        /// <summary>
        /// Runs on the worker thread started by InitilizeInfo. Order: UI flags, then registry
        /// preparation, the MSI run and the finish text, then file cleanup and uninstall
        /// registration chosen by the outcome.
        /// </summary>
        private void Install()
        {
            // Blocks closing until the last line; a close attempt before then triggers
            // OnIllegalClose.
            CanClose = false;

            Logger.Log("ProgressViewModel Start Installation");
            // Dispatcher.CurrentDispatcher here belongs to the worker thread, so this lambda runs
            // synchronously on it.
            Dispatcher.CurrentDispatcher.Invoke(new Action(() =>
            {
                ExecutionDone = false;
                ShowProgress = true;
                OnPropertyChanged(new string[] { "ExecutionDone", "ShowProgress" });
            }));

            Model.DAL.InstallationCommons commons = new InstallationCommons() { ProductCode = SCSInstaller.ProductFactory.Installer.Product.ProductCode };
            // The same commons object and ShouldRemoveItself check are used again after the run to
            // decide on re-copy and cleanup.
            if (commons.ShouldRemoveItself())
            {
                // Cleanup previous installations
                commons.CleanAfterYourself();
            }

            //Alter the User\Installer\Products key so repairman will not remove the installation key registry key of SCS
            commons.AlterWindowsInstallerRegKey(true);

            // Blocks until the package finishes, and the message handler is called for each
            // message in the meantime; a result of zero counts as success.
            int Ans = Installer.StartInstallation();

            // The AND keeps any false value set earlier.
            InstallationSucceeded = InstallationSucceeded && Ans == 0;

            (System.Windows.Application.Current == null ? Dispatcher.CurrentDispatcher : System.Windows.Application.Current.Dispatcher).Invoke(new Action(() =>
            {
                // Runs on the application dispatcher when one exists, otherwise on the worker
                // thread's own dispatcher.
                if (InstallationSucceeded)
                {
                    if (Program.Cmd == InstallerFlow.Upgrade && UpgradeSteps != null)
                    {
                        // in some cases the last steps might be removed (such as service related steps in client upgrade + silent)
                        // so make sure they are all closed in the UI
                        foreach (UpgradeStep step in UpgradeSteps)
                        {
                            // Finishing every step also closes the steps whose finish message
                            // never arrived.
                            step.Finish();
                        }
                    }
                }

                ExecutionDone = true;
                ShowProgress = false;

                // The finish text depends on InstallationSucceeded and MustReboot, which are final
                // by now; assigning it also recomputes the note image.
                var progressNote = GetFinishText();
                ProgressNote = progressNote;
                SCSInstaller.ProductFactory.Installer.Product.Installing = false;

                // Two blank lines separate the message log from the summary.
                _Log.AppendLine();
                _Log.AppendLine();

                _Log.AppendLine(progressNote);

                OnPropertyChanged( 
                    new string[] { "ExecutionDone", "ProgressNote", "Log", "ShowProgress"});
            }));


            // If DBTool was executed as a part of removal, and didn't succeed, we re-copy ourself back to the installation folder,
            // so that the user will be able to try again later. The left-over files will be removed by the successful uninstall,
            // or eventually by Windows TEMP directory cleanup.
            Logger.Log("Detecting if re-copy of the installer is required...");

            // Re-copy happens only for a removal where the installer removes itself, the run
            // failed and the installation folder still exists. The executable and its .config are
            // overwritten in place, and any copy error is logged and otherwise ignored.
            if( Removal && commons.ShouldRemoveItself() && !InstallationSucceeded && Directory.Exists( SCSInstaller.ProductFactory.Installer.Product.ProductInstallationFolder) )
            {
                try
                {
                    Logger.Log("Re-copy is required. Attempting to copy executable...");
                    File.Copy(InstallationCommons.GetEXEFullPath(), 
                                Path.Combine(SCSInstaller.ProductFactory.Installer.Product.ProductInstallationFolder, InstallationCommons.GetEXEnoPath()), true);
                    Logger.Log("Copy of executable succeeded.");

                    Logger.Log("Attempting to copy config file...");
                    File.Copy(InstallationCommons.GetEXEFullPath() + ".config", 
                                Path.Combine(SCSInstaller.ProductFactory.Installer.Product.ProductInstallationFolder, InstallationCommons.GetEXEnoPath() + ".config"), true);
                    Logger.Log("Copy of config file succeeded.");
                }
                
                catch( Exception exc )
                {
                    Logger.Log("Could not re-copy installer after fail: ", exc);
                }
            }

            Logger.Log("ProgressViewModel Installation Completed");

            // remove any left-over data
            if (Removal && commons.ShouldRemoveItself() && InstallationSucceeded)
            {
                // on full removal, if DBtools succeeded: cleanup stuff in 'C:\Program Files ( x86 )\Intel\SCS' */
                try
                {
                    // A failure here becomes a warning dialog and does not change
                    // InstallationSucceeded.
                    InstallationCommons.DeleteFilesFromInstallationFolder();
                }
                catch (Exception exc)
                {
                    MessageBoxView.Warn(Resources.ProgressViewModel_Install_RCS_Root_files_couldn_t_be_deleted + " " + exc.Message);
                }

                // on full removal, if DBtools succeeded: cleanup stuff in 'C:\ProgramData\Intel_Corporation\RCSConfServer'
                if ((SCSInstaller.ProductFactory.Installer.Product.Features["Service"] as ServiceFeature).RemoveLogsWhenFinished)
                {
                    try
                    {
                        InstallationCommons.DeleteRCSLogFiles(Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData), "Intel_Corporation\\RCSConfServer"));
                    }
                    catch (Exception exc)
                    {
                        MessageBoxView.Warn(Resources.ProgressViewModel_Install_RCS_Log_files_couldn_t_be_deleted + ": " + exc.Message);
                    }
                }
            }

            // Set the installer's status flag according to the success of the installation
            SCSInstaller.ProductFactory.Installer.Product.SuccessfullyInstalled = InstallationSucceeded; 
            if (InstallationSucceeded)
            {
                // This is skipped when every feature is either being removed or was never
                // installed and is kept that way, so nothing remains installed; otherwise the
                // installer is copied into the installation folder for a later uninstall.
                if (!SCSInstaller.ProductFactory.Installer.Product.Features.Values.All(f => f.Task == InstallerTask.Remove || (!f.IsInstalled && f.Task == InstallerTask.Preserve)))
                {
                    InstallationCommons.CopyInstallerToUninstallPath(SCSInstaller.ProductFactory.Installer.Product.ProductInstallationFolder);

                    // After an upgrade into a different folder, the old folder is removed. Both
                    // paths are normalized first, so a difference only in form does not count as a
                    // move, and errors are only logged.
                    if (Program.Cmd == InstallerFlow.Upgrade &&
                        !InstallationCommons.NormalizePath(SCSProduct.OldPath).Equals(InstallationCommons.NormalizePath(SCSInstaller.ProductFactory.Installer.Product.ProductInstallationFolder)))
                    {
                        try
                        {
                            InstallationCommons.CleanFilesAfterRemove(SCSProduct.OldPath);
                        }
                        catch (Exception exc)
                        {
                            Logger.Log(string.Format("Cannot delete folder: '{0}'", SCSProduct.OldPath), exc);
                        }
                    }

                    InstallationCommons commons1 = new InstallationCommons() { ProductCode = SCSInstaller.ProductFactory.Installer.Product.ProductCode };
                    // SuccessfullyInstalled drops to false if updating the uninstall path fails,
                    // even when the MSI succeeded; the registry key altered before the run is then
                    // set back.
                    SCSInstaller.ProductFactory.Installer.Product.SuccessfullyInstalled = InstallationSucceeded && commons1.ChangeUninstallPath(SCSInstaller.ProductFactory.Installer.Product.ProductInstallationFolder);
                    commons1.AlterWindowsInstallerRegKey(false);
                }
            }

            // Reached after both the success and the failure paths, so closing is enabled again in
            // either case.
            CanClose = true;

        }


        /// <summary>
        /// Called by the InstallationManager for each MSI message during StartInstallation. Each
        /// handled case appends to the log and sets e.ReturnCode before e.Mre.Set() at the end;
        /// message types not listed here get no code.
        /// </summary>
        void Installer_InstallationMessageEvent(InstallationMessageEventArgs e)
        {
            Logger.Log("ProgressViewModel Installer_InstallationMessageEvent start: ");
            Logger.Log(e.Message);
            // Matching below uses the lowercased text, and the first matching branch wins, so
            // order matters: a "logging stopped" message never reaches step tracking.
            string lowerMessage = e.Message.ToLower();

            switch (e.MessageType)
            {
                case MESSAGETYPE.INFO:
                    _Log.AppendLine(e.Message);
                    Logger.Log(e.Message);
                    if (lowerMessage.Contains("logging stopped"))
                    {
                        // Installation has finished ( succesfully or not )
                        ExecutionDone = true;
                        OnPropertyChanged("ExecutionDone");
                    }
                    else if (lowerMessage.Contains("invalid command line argument"))
                    {
                        // Do not block the UI. Just leave it as is.
                        string paramString = "Command Line Parameters: " + SCSInstaller.ProductFactory.Installer.Product.GetCMDParameters();
                        // Redaction cuts off everything after the password key. Example: "Command
                        // Line Parameters: A=1 LOGON_PASSWORD=x B=2" is logged as "Command Line
                        // Parameters: A=1 LOGON_PASSWORD=".
                        int indx = paramString.IndexOf("LOGON_PASSWORD=");
                        if (indx == -1)
                        {
                            Logger.Log(paramString);
                        }
                        else
                        {
                            Logger.Log(paramString.Remove(indx + "LOGON_PASSWORD=".Length));
                        }
                        OnPropertyChanged("ExecutionDone");
                    }
                    else if (lowerMessage.Contains("must reboot"))
                    {
                        MustReboot = true;
                    }
                    // For now this handles only uprades. If we need somtehing more generic we will implement it...
                    else if (lowerMessage.Contains("start"))
                    {
                        // A start message containing "action" updates the progress line even when
                        // it names no known step.
                        if (lowerMessage.Contains("action"))
                        {
                            UpgradeProgressLog = e.Message;
                            OnPropertyChanged("UpgradeSteps");
                        }

                        // Only the first step name found in the message is used: the current step
                        // is finished and the named one started.
                        if (mUpgradeSteps != null)
                        foreach (string key in mUpgradeSteps.Keys.Where((key) => { return lowerMessage.Contains(key); }))
                        {
                            UpgradeProgressLog = e.Message;
                            // current step is done
                            mUpgradeSteps[_currentUpgradeStep].Finish();
                            
                            // start new step
                            _currentUpgradeStep = key;
                            mUpgradeSteps[key].Start();
                            
                            OnPropertyChanged("UpgradeSteps");
                            break;
                        }
                    }
                    else if (lowerMessage.StartsWith("finish"))
                    {
                        if (mUpgradeSteps != null)
                        foreach (var key in mUpgradeSteps.Keys.Where((key) => { return lowerMessage.Contains(key); }))
                        {
                            // we are done
                            mUpgradeSteps[key].Finish();
                            // UpgradeSteps ends with the Finalize step, so index Count-2 is the
                            // last real step. Example: [Initialize, A, B, Finalize] has Count 4,
                            // and finishing B at index 2 starts Finalize.
                            if (UpgradeSteps[UpgradeSteps.Count - 2].StepName.Equals(key, StringComparison.InvariantCultureIgnoreCase))
                            {
                                // the last item is the finalize action, its not connected to the property so we need to manually mark it as current
                                UpgradeSteps.Last().Start();
                            }

                            OnPropertyChanged("UpgradeSteps");
                            break;
                        }
                    }
                    else if (lowerMessage.Contains("re-encrypting database status-"))    // e.g: Re-encrypting Database status-0%
                    {
                        UpgradeProgressLog = e.Message;
                    }
                    // Every INFO message is acknowledged with OK, whichever branch above ran.
                    e.ReturnCode = (int)System.Windows.Forms.DialogResult.OK;
                    break;

                case MESSAGETYPE.WARNING:
                    _Log.AppendLine(e.Message);
                    Logger.Log(e.Message, LogSeverity.Warning);
                    MessageBoxView.Warn(e.Message);
                    e.ReturnCode = (int)DialogResult.OK;
                    break;

                case MESSAGETYPE.FATALEXIT:
                    _Log.AppendLine(e.Message);
                    Logger.Log(e.Message, LogSeverity.Error);
                    // Records the error for the note image and appends the text to the product's
                    // accumulated error message.
                    errorOccured = true;
                    SCSInstaller.ProductFactory.Installer.Product.ErrorOccuredMsg += e.Message + " ";
                    MessageBoxView.FatalError(e.Message);
                    e.ReturnCode = (int)DialogResult.OK;
                    break;

                case MESSAGETYPE.ERROR:
                    _Log.AppendLine(e.Message);
                    Logger.Log(e.Message, LogSeverity.Error);
                    errorOccured = true;
                    SCSInstaller.ProductFactory.Installer.Product.ErrorOccuredMsg += e.Message + " ";
                    MessageBoxView.Error(e.Message);
                    e.ReturnCode = (int)DialogResult.OK;
                    break;

                case MESSAGETYPE.OUTOFDISKSPACE:
                    _Log.AppendLine(e.Message);
                    Logger.Log(e.Message, LogSeverity.Error);
                    // The prompt reports true for Retry; any other outcome, including closing it,
                    // maps to Cancel, which also counts as an error. The chosen result goes back
                    // as the message's code.
                    bool? answer = false;
                    MessageBoxView.ShowMsg(Resources.Title, e.Message, MessageBoxView.MessageBoxType.Warning, true, null, this, (b) => answer = b, false, new[] { new MessageBoxButtonDefinition(Resources.Retry, MessageBoxView.CloseConfirmCommand, true),
                                                                                                                                                                    new MessageBoxButtonDefinition("Cancel", MessageBoxView.CancelCommand, false) });
                    var retVal = answer.HasValue && answer.Value ? DialogResult.Retry : DialogResult.Cancel;

                    if (retVal == System.Windows.Forms.DialogResult.Cancel)
                    {
                        errorOccured = true;
                        SCSInstaller.ProductFactory.Installer.Product.ErrorOccuredMsg += e.Message + " ";
                    }

                    e.ReturnCode = (int)retVal;

                    break;


                case MESSAGETYPE.FILEINUSE:
                    _Log.AppendLine(e.Message);
                    Logger.Log(e.Message, LogSeverity.Info);
                    bool? answer1 = null;
                    MessageBoxView.ShowMsg(Resources.Title, Resources.SomeProgramsShouldBeClosed, MessageBoxView.MessageBoxType.AbortRetryIgnore, true, null, this, b => answer1 = b, false, new[] 
                        { new MessageBoxButtonDefinition(Resources.Abort, MessageBoxView.AbortCommand, true), 
                          new MessageBoxButtonDefinition(Resources.Retry, MessageBoxView.RetryCommand, false), 
                          new MessageBoxButtonDefinition(Resources.Ignore, MessageBoxView.IgnoreCommand, false) });

                    // Mapping: no answer gives Cancel, true gives Retry and false gives Ignore.
                    DialogResult rslt = !answer1.HasValue ? DialogResult.Cancel : (answer1.HasValue && answer1.Value ? DialogResult.Retry : DialogResult.Ignore);

                    // Retry becomes Ignore when no process with the checked name is running.
                    if (rslt == DialogResult.Retry && Process.GetProcessesByName("SCSConsole").Length == 0)
                    {
                        // Kill process (msiexec.exe) and Ignore message
                        rslt = DialogResult.Ignore;
                    }

                    e.ReturnCode = (int)rslt;
                    break;
            }
            // Log and ExecutionDone are refreshed after every message, whatever its type.
            OnPropertyChanged(new string[] { "Log", "ExecutionDone" });
            e.Mre.Set();

            
           
            Logger.Log("ProgressViewModel Installer_InstallationMessageEvent end");
        }

        /// <summary>
        /// Failure checks run in this order: modification, installation, upgrade, then uninstall.
        /// On success, Upgraded is checked before Installation, so an upgrade without removals gets
        /// the upgrade text. The reboot note is appended only on success.
        /// </summary>
        string GetFinishText()
        {
            if (!InstallationSucceeded)
            {
                if (Installation && Removal)
                    return Resources.ProgressNoteModificationFailure;
                if (Installation)
                    return Resources.ProgressNoteInstallationFaliure;
                if (Program.Cmd == InstallerFlow.Upgrade)
                    return Resources.ProgressNoteUpgradeFailure;
                return Resources.ProgressNoteUninstallationFailure;
            }

            string finishText = String.Empty;
            if (Installation && Removal)
                finishText = Resources.ProgressNoteModificationSucceeded;
            else
                if (Upgraded)
                    finishText = Resources.ProgressNoteUpgradeSucceeded;
                else if (Installation)
                    finishText = Resources.ProgressNoteInstallationSucceeded;             
                else
                    finishText = Resources.ProgressNoteUninstallationSucceeded;

            if (MustReboot)
                return finishText + " " + Resources.ProgressNoteMustReboot;

            return finishText;
        }
    }
}
