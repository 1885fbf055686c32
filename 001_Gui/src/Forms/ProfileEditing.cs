/*
 * Hosts the main console window that lists configuration profiles, system collections and jobs,
 * and routes every button, menu, list and timer event to whichever nested Behavior strategy is
 * current. In the installed mode the constructor logs in to the service through a progress window
 * and then restores the view last saved under the user's config path; in the stand-alone mode it
 * lists XML profile files from a folder. Each view is a singleton bound to the first form passed
 * to its Me method; switching views disables the old one, swaps the strategy field, calls
 * LoadLayout and saves the mode. A five-minute timer clears the awake flag, user input sets it
 * again through restartTimer, and the one-minute refresh timer reloads items only while awake. The
 * static connected flag is shared with the RCS behaviours, whose own 20-second timers detect a
 * lost or restored service connection, and defining CONSOLE keeps the calls to LoadPlugins, which
 * is conditional on that symbol.
 */
#define CONSOLE

using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Windows.Forms;
using ProfileEditorDLL;
using AMT_SW_GUI;
using Gui.Utils;
using Gui.Utils.errors;
using Gui.Controls;
using SylaVex.Controls;
using Gui.ProfileWizard;
using SylaVex.DatabaseObjects;
using System.IO;
using System.ComponentModel;
using SylaVex.Common;
using ProfileEditorCommons;
using SylaVex.Model;
using System.Security;
using SylaVex.Utils;
using System.Diagnostics;
using Gui.Forms;
using System.Text;
using System.Xml;
using Gui.Program;
using ScsStrings.Properties;
using Cursors = System.Windows.Forms.Cursors;
using Microsoft.Win32;
using System.Diagnostics.Tracing;
using System.Diagnostics.CodeAnalysis;
using System.Security.Cryptography;
using System.Runtime.CompilerServices;
using Version = System.Version;

namespace Gui.Forms
{
    public class ProfileEditing : BaseForm
    {
        /// <summary>
        /// The current view strategy. Every button, list and timer handler forwards to it, so it
        /// has to be assigned before those events fire; in the installed mode it stays null until a
        /// view handler assigns one.
        /// </summary>
        private Behavior strategy;
        /// <summary>
        /// Profiles backing the list box. RefreshItems sorts it and then adds the items in that
        /// order, so a list box index maps directly onto an index of this list.
        /// </summary>
        private List<Profile> profilesList;
        /// <summary>
        /// True after user input (restartTimer) and false after each five-minute tick;
        /// refreshTimer_Tick and the RCS ping in timerTicked only do work while it is true.
        /// </summary>
        bool awake;
        /// <summary>
        /// Fires every 300000 ms, five minutes; its tick clears awake and lets the strategy drop
        /// cached state such as XML passwords.
        /// </summary>
        private System.Windows.Forms.Timer fiveMinuteTimer;
        /// <summary>
        /// Fires every 60000 ms, one minute, and asks the strategy to reload its items while the
        /// user is active.
        /// </summary>
        private System.Windows.Forms.Timer refreshTimer;
        /// <summary>
        /// Tools menu entries built once in the constructor; setFddTools adds them for the service
        /// views, while the XML layout shows only the USB entry.
        /// </summary>
        private DropDownItem manualUSB;
        private DropDownItem importer;
        private DropDownItem settings; 
        private DropDownItem refresh;
        private DropDownItem connectService;
        /// <summary>
        /// Temporary file that receives the CSV export on the worker thread; the completion handler
        /// copies it to the chosen destination and then deletes it.
        /// </summary>
        private string tmpCsvFilePath;
        /// <summary>
        /// Temporary file into which RCSSystemsBehavior writes the selected collection's systems as
        /// JSON before the IMC process is started with it as argument.
        /// </summary>
        private string tmpJsonFilePath;
        private AMT_MediumOuterButton btnExportToCSV;
        private AMT_MediumOuterButton btnStartImc;
        /// <summary>
        /// Runs the CSV export off the UI thread; EnableButtons keeps the export button disabled
        /// while the worker is busy.
        /// </summary>
        private BackgroundWorker exportCsvBackgroundWorker;
        /// <summary>
        /// Set by IsImcInstalled, which runs on each EnableButtons call.
        /// </summary>
        private bool _imcInstallationFound;
        /// <summary>
        /// Read from the registry by IsImcInstalled; btnStartImc_Click appends _imcAppName to it
        /// directly, so the stored directory must end with a path separator for the executable to
        /// be found.
        /// </summary>
        private string _imcInstallDir;
        /// <summary>
        /// "imc.exe" when the first registry location holds the directory and "nw.exe" when the
        /// second does; btnStartImc_Click also picks the argument syntax from it.
        /// </summary>
        private string _imcAppName;
        /// <summary>
        /// Original place of btnMonitoring, saved by setButtonsView while the button is moved into
        /// the Profiles slot; Point.Empty means nothing is saved.
        /// </summary>
        private System.Drawing.Point btnMonitoringLocation;
        protected PlatformDGV platformdgv;

        /// <summary>
        /// The XML folder path exactly as typed in txtFolder, with no check that it exists.
        /// </summary>
        public string folderName
        {
            get
            {
                return txtFolder.Text;
            }
        }
        /// <summary>
        /// Static, so it is shared by every form instance and by the nested RCS behaviours, which
        /// flip it when the service connection is lost or restored and read it in their Allow and
        /// Retrieve methods.
        /// </summary>
        private static bool connected = false;

        /// <summary>
        /// Set when the login is cancelled or the constructor throws, so whoever creates the form
        /// can tell that it is not usable.
        /// </summary>
        public bool hasProblem
        {
            get;
            private set;
        }
        // true if the operation succeded
        private bool opSucceeded = false;
        /// <summary>
        /// Created only in the installed mode; Connect2RCS calls its LoginUser, so it has to exist
        /// before ConnectToRcsAndShowProgressWindow runs.
        /// </summary>
        private AutoLogin autoLoginForm = null;
       
        // search criterias
        private string AmtIPSearchCriteria { get; set; }
        /// <summary>
        /// These three are copied from the search text boxes only when the search button is
        /// clicked, so later automatic refreshes of the search tab rerun the last submitted
        /// criteria rather than whatever is typed now.
        /// </summary>
        private string AmtUuidSearchCriteria { get; set; }
        private string AmtFqdnSearchCriteria { get; set; }
        #region timer tick functions
        /// <summary>
        /// Marks the user idle and lets the strategy react; from now on refreshTimer_Tick skips
        /// reloading until restartTimer sets awake again.
        /// </summary>
        void fiveMinuteTimer_Tick(object sender, EventArgs e)
        {
            awake = false;
            strategy.fiveMinuteTimer_Tick();
        }
        /// <summary>
        /// Reloads only while awake, so an idle window stops querying the service or the folder
        /// every minute.
        /// </summary>
        void refreshTimer_Tick(object sender, EventArgs e)
        {
            if (awake)
            {
                strategy.RetrieveItems();
            }
        }
        /// <summary>
        /// Called from most input handlers. Only XMLProfilesBehavior restarts the five-minute
        /// countdown here; the other behaviours leave it on its fixed period, so awake drops at
        /// every five-minute tick until the next input sets it again.
        /// </summary>
        private void restartTimer()
        {
            awake = true;
            strategy.restartTimer();
        }
        #endregion

        /// <summary>
        /// Calls to this method are kept only in builds where the ACU symbol is defined; it
        /// replaces the HelpID value set in the constructor.
        /// </summary>
        [Conditional("ACU")]
        private void ReplaceHelpIdForWizard()
        {
            HelpID = "4540";
        }

        /// <summary>
        /// Per-user application path used as the key for every ConfigManager read and write here:
        /// the saved view mode and the last profiles folder.
        /// </summary>
        private string userpath = "";

        /// <summary>
        /// Builds the form. In the installed mode it logs in and restores the last view; in the
        /// stand-alone mode it loads the XML folder view. Any exception is caught, shown and
        /// recorded in hasProblem instead of being thrown, and a cancelled login returns early,
        /// before the timers are created.
        /// </summary>
        [SuppressMessage("Microsoft.Reliability", "CA2000:DisposeObjectsBeforeLosingScope", Justification = "lblVer is disposed of by the Form")]
        public ProfileEditing()
        {
            try
            {
                InitializeComponent();

                #region Export to csv

                // The export and IMC buttons are built in code and parented to the collections
                // button strip; the background image is cloned from btnShowSystems so each button
                // owns a separate Image object.
                btnExportToCSV = new AMT_MediumOuterButton(components);
                btnExportToCSV.Parent = pnlGradientForButtons2;
                btnExportToCSV.Name = "btnExportToCSV";
                btnExportToCSV.BackgroundImage = btnShowSystems.BackgroundImage.Clone() as System.Drawing.Image;
                btnExportToCSV.Size = new System.Drawing.Size(37, 28);
                btnExportToCSV.BackgroundImageLayout = ImageLayout.Stretch;
                // X positions 185 and 229 put the two 37-pixel buttons side by side: 229 - 185 =
                // 44, leaving a 7-pixel gap.
                btnExportToCSV.Location = new System.Drawing.Point(185, 4);
                btnExportToCSV.Margin = new Padding(4);
                btnExportToCSV.FlatStyle = FlatStyle.Flat;
                btnExportToCSV.ImeMode = ImeMode.NoControl;
                btnExportToCSV.Font = new System.Drawing.Font("Tahoma", 8.25F);
                btnExportToCSV.BackColor = System.Drawing.Color.Transparent;
                btnExportToCSV.FlatAppearance.BorderSize = 0;
                btnExportToCSV.UseVisualStyleBackColor = true;
                btnExportToCSV.FlatAppearance.MouseDownBackColor = System.Drawing.Color.Transparent;
                btnExportToCSV.FlatAppearance.MouseOverBackColor = System.Drawing.Color.Transparent;
                btnExportToCSV.ForeColor = System.Drawing.Color.FromArgb(0, 59, 108);
                toolTip1.SetToolTip(this.btnExportToCSV, "Export Systems to CSV");
                btnExportToCSV.Click += new EventHandler(btnExportToCSV_Click);

                // DoWork writes the CSV and RunWorkerCompleted saves it; btnExportToCSV_Click
                // starts the pair.
                exportCsvBackgroundWorker = new BackgroundWorker();
                exportCsvBackgroundWorker.DoWork += exportCsvBackgroundWorker_DoWork;
                exportCsvBackgroundWorker.RunWorkerCompleted += exportCsvBackgroundWorker_RunWorkerCompleted;

                #endregion

                #region Start Imc

                btnStartImc = new AMT_MediumOuterButton(components);
                btnStartImc.Parent = pnlGradientForButtons2;
                btnStartImc.Name = "btnStartImc";
                btnStartImc.BackgroundImage = btnShowSystems.BackgroundImage.Clone() as System.Drawing.Image;
                btnStartImc.Size = new System.Drawing.Size(37, 28);
                btnStartImc.BackgroundImageLayout = ImageLayout.Stretch;
                btnStartImc.Location = new System.Drawing.Point(229, 4);
                btnStartImc.Margin = new Padding(4);
                btnStartImc.FlatStyle = FlatStyle.Flat;
                btnStartImc.ImeMode = ImeMode.NoControl;
                btnStartImc.Font = new System.Drawing.Font("Tahoma", 8.25F);
                btnStartImc.BackColor = System.Drawing.Color.Transparent;
                btnStartImc.FlatAppearance.BorderSize = 0;
                btnStartImc.UseVisualStyleBackColor = true;
                btnStartImc.FlatAppearance.MouseDownBackColor = System.Drawing.Color.Transparent;
                btnStartImc.FlatAppearance.MouseOverBackColor = System.Drawing.Color.Transparent;
                btnStartImc.ForeColor = System.Drawing.Color.FromArgb(0, 59, 108);
                toolTip1.SetToolTip(this.btnStartImc, "Manage system(s) using IMC (Intel(r) Manageability Commander)");
                btnStartImc.Click += new EventHandler(btnStartImc_Click);

                #endregion

                // Makes this form the owner of message boxes shown through MessageForm.
                AMT_SW_GUI.MessageForm.SetAppOwnerForm(this);
                HelpID = "4005";
                helpBtnUC1.HelpPath = HelpID;
                // ToString(3) keeps the first three parts of the four-part product version, so
                // a.b.c.d shows as a.b.c; the label is then moved to the right edge of panel4.
                lblVer.Text = string.Format(Localised.Version__0_, (new Version(ProductVersion)).ToString(3));
                lblVer.Location = new System.Drawing.Point(panel4.Width - lblVer.Size.Width, lblVer.Location.Y);
                hasProblem = false;
                // profilesList must exist before Connect2RCS runs, because LoadRCSProfileLists
                // fills it during login.
                profilesList = new List<Profile>();
                // Each drop-down item pairs a caption with its click handler; they are attached to
                // fddTools later by setFddTools or by the XML layout.
                manualUSB = new DropDownItem(Localised.Prepare_a_USB_Key_for_Manual_Configuration___, prepareAUSBKeyForManualConfigurationToolStripMenuItem_Click);
                importer = new DropDownItem(Localised.Import_PSK_Keys_from_File___, importKeysFromFileToolStripMenuItem_Click);
                settings = new DropDownItem(Localised.Settings___, settingsToolStripMenuItem_Click);
                refresh = new DropDownItem(Localised.REFRESH, Refresh);
                connectService = new DropDownItem(Localised.Connect_to_other_service___, connectToServiceToolStripMenuItem_Click);

                // userpath has to be read before any ConfigManager call below, since all of them
                // use it as their key.
                userpath = Database.GetLocalUserAppPath();
                if (WizardFlow.EXEType == Gui.WizardState.GUIType.INSTALLED)
                {
                    //MAIN SCSE ENTRY POINT //MAIN RCS ENTRY POINT
                    Text = Localised.Intel_R__Setup_and_Configuration_Console;
                    btnBack.Visible = false; //locations changed in preparation to row select button being removed.

                    // Shifts the Tools drop-down right by the width of the hidden Back button.
                    fddTools.Location = new System.Drawing.Point(fddTools.Location.X + btnBack.Size.Width, fddTools.Location.Y);

                    autoLoginForm = new AutoLogin();
                    
                    // must be declared as array to pass to the background worker
                    object[] outparams = new object[1];

                    // When the login form reports the current user, the connection is tried first
                    // without a dialog; if that fails, or is not tried, opSucceeded stays false
                    // and the dialog below is shown.
                    if (autoLoginForm.IsLoggingInAsCurrentUser)
                    {
                        ConnectToRcsAndShowProgressWindow(outparams);
                    }

                    // if the prev operation failed, we need to show the login form
                    if (!opSucceeded)
                    {
                        autoLoginForm.ShowInTaskbar = true;

                        // Anything but OK aborts start-up: hasProblem is set and the return skips
                        // the view setup and timers below.
                        if (autoLoginForm.ShowDialog() != DialogResult.OK)
                        {
                            hasProblem = true;
                            return;
                        }
                        else
                        {
                            // Second attempt with the credentials entered in the dialog; an error
                            // from either attempt ends up in outparams[0].
                            ConnectToRcsAndShowProgressWindow(outparams);
                            setButtonsView();

                            // Blocks the UI thread for 2000 ms, two seconds, before continuing.
                            Thread.Sleep(2000);
                        }
                    }

                    // Connect2RCS stores the text of the first failure here and stops; a non-null
                    // value means the login, the profile load or the plug-in load failed, yet
                    // start-up continues with whatever was loaded.
                    if (outparams[0] != null)
                        MessageManager.ShowMessage((string)outparams[0], Localised.EXCEPTION_CAP, this);

                    // Assumes a live connection at start; the RCS connection timers clear it later
                    // if the service stops answering.
                    connected = true;
                    // UpdateConfigFile writes "true" to exactly one of these three keys; a null or
                    // absent value just compares unequal to "true".
                    string sys = ConfigManager.Me.GetParam(userpath, "Systems");
                    string job = ConfigManager.Me.GetParam(userpath, "Jobs");
                    string prof = ConfigManager.Me.GetParam(userpath, "Profiles");
                    // Picks the monitoring tab. Example: Profiles "true", Systems and Jobs
                    // "false", editor logged in: neither branch matches, gbwbMachines keeps its
                    // designer default of selected, so the systems view loads first and the
                    // profiles block below then replaces it.
                    if (Database.Me.serviceSettings.storesAMT)
                    {
                        if ("true" == sys || ("true" != job && !WMIManager.EditorMeForStatus.LoggedIn))
                        {
                            gbwbMachines.IsSelected = true;
                            gbwbJobs.IsSelected = false;
                        }
                        else if ("true" == job)
                        {
                            gbwbMachines.IsSelected = false;
                            gbwbJobs.IsSelected = true;
                        }
                        //pretend monitoring button was clicked.
                        btnMonitoring.IsSelected = true;
                        // Null arguments are fine because btnMonitoring_Click only passes them on
                        // to the tab handlers, which ignore them.
                        btnMonitoring_Click(null, null);
                    }
                    // The profiles view wins when it was saved last or when the service does not
                    // store AMT data, but only for a logged-in editor.
                    if (prof == "true" || !Database.Me.serviceSettings.storesAMT)
                    {
                        //log in as editor
                        if (WMIManager.EditorMeForStatus.LoggedIn)
                        {
                            btnProfiles.IsSelected = true;
                            btnProfiles_Click(null, null);
                        }
                    }
                    // Rebuilds the Tools menu now that the login state is known, so the PSK import
                    // entry appears only for a logged-in editor.
                    setFddTools();
                }
                else if (WizardFlow.EXEType == Gui.WizardState.GUIType.STAND_ALONE)
                {
                    //MAIN XML ENTRY POINT
                    Plugins = new List<SolutionFramework>() { SylaVex.Common.KnownSolutions.AMT };
                    // The strategy must be assigned before LoadLayout, because LoadLayout sets
                    // txtFolder.Text and the TextChanged handler forwards straight to strategy.
                    strategy = XMLProfilesBehavior.Me(this);
                    strategy.LoadLayout();
                    enableBtnNew(Directory.Exists(txtFolder.Text)); // Can create new profile only if the user selected valid folder
                }

                // the five minutes timeout timer
                fiveMinuteTimer = new System.Windows.Forms.Timer();
                // Enabled from construction, so the first idle tick comes five minutes after the
                // form is built unless restartTimer resets the countdown.
                fiveMinuteTimer.Interval = 300000;
                fiveMinuteTimer.Tick += new EventHandler(fiveMinuteTimer_Tick);
                fiveMinuteTimer.Enabled = true;

                //the timer for refreshing of list boxes (empty profiles and lost updates)
                refreshTimer = new System.Windows.Forms.Timer();
                // One-minute period; the tick handler itself checks awake.
                refreshTimer.Interval = 60000;
                refreshTimer.Tick += new EventHandler(refreshTimer_Tick);
                refreshTimer.Enabled = true;
            }
            catch (Exception e)
            {
                // Any failure above, including one thrown by a behaviour's LoadLayout, ends
                // construction with a message and hasProblem set; fields assigned after the
                // failing step stay unset.
                MessageManager.ShowMessage(string.Format(Localised.Failed_to_edit_profile_detail__0__, e.Message), Localised.EXCEPTION_CAP, this);
                hasProblem = true;
            }
        }

        /// <summary>
        /// Starts the external IMC executable, handing it the systems of the selected collection as
        /// a JSON file when there are any. The file is written only when the systems behaviour is
        /// current; the process is started without the shell and the form does not wait for it.
        /// </summary>
        private void btnStartImc_Click(object sender, EventArgs e)
        {
            this.Cursor = Cursors.WaitCursor;
            string filePathName;

            // Each click writes a new temporary file, marked with the Temporary attribute, before
            // the JSON export fills it.
            if (strategy.GetType() == typeof(RCSSystemsBehavior))
            {
                tmpJsonFilePath = System.IO.Path.GetTempFileName();
                FileInfo fInfo = new FileInfo(tmpJsonFilePath);
                fInfo.Attributes = System.IO.FileAttributes.Temporary;
                ((RCSSystemsBehavior)strategy).StartImcOnCurrCollection(tmpJsonFilePath);
            }
            
            // Directory and executable name are joined with no separator added.
            filePathName = _imcInstallDir + _imcAppName;
            if (File.Exists(filePathName))
            {
                // An empty file, meaning no systems were written, starts the tool with no
                // arguments.
                var length = new FileInfo(tmpJsonFilePath).Length;
                string args;
                if (length > 0)
                {
                    // The two executables take the list differently. For a file C:\T\a.tmp, nw.exe
                    // gets -list:"C:\T\a.tmp" and the other gets -list "C:\T\a.tmp"; the quotes
                    // keep a path with spaces as one argument.
                    if (_imcAppName == "nw.exe")
                    {
                        args = @"-list:" + "\"" + tmpJsonFilePath + "\"";
                    }
                    else
                    {
                        args = @"-list" + " \"" + tmpJsonFilePath + "\"";
                    }
                }
                else
                {
                    args = "";                   
                }

                var processStartInfo = new System.Diagnostics.Process
                {
                    EnableRaisingEvents = true,
                    StartInfo =
                    {
                        FileName = filePathName,
                        Arguments = args,
                        UseShellExecute = false
                    }
                };

                processStartInfo.Start();
            }
            else
            {
                // A recorded install directory without the executable disables the button until
                // the next EnableButtons call reads the registry again.
                btnStartImc.Enabled = false;
            }

            this.Cursor = Cursors.Default;
        }

        /// <summary>
        /// Connects to the service and shows a Progress
        /// dialog box while the operation is in progress
        /// </summary>
        private void ConnectToRcsAndShowProgressWindow(object[] outparams)
        {
            // ProgressWindow runs Connect2RCS with outparams as its object array; the constructor
            // reads opSucceeded and outparams[0] after ShowDialog returns and the window is
            // disposed.
            using (ProgressWindow ProgressWin = new ProgressWindow(new ProgressFunc(Connect2RCS), outparams, Localised.CONNECT2SRV_DOTS, "", false, true))
                ProgressWin.ShowDialog();
        }

        // this will be used for testing, only available to those who compile in CONSOLE mode
        [Conditional("CONSOLE")]
        void LoadPlugins()
        {
            if (Database.Me.serviceSettings.storesAMT) //do not search for, or load, any plug-ins if logging into a Windows service.
            {
                // Valid solutions are appended to Plugins after the AMT entry that Connect2RCS put
                // first; each invalid one is only logged through EventLogger.
                var plugins = new ProfileEditor().EnumerateSolutions();

                Plugins.AddRange(plugins.Where(x => x.Valid).Select(x => x.SolutionInfo));

                // show error for every invalid plugin.
                plugins.Where(x => !x.Valid).ToList().ForEach(p =>
                {
                    EventLogger.Error(p.ValidationErrorMessage, true);
                });
            }
        }

        /// <summary>
        /// The plug-in editor (WPF) on a profile of a plug-in's solution; a method of its own, so
        /// that the methods that call it compile where WPF can't load.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private static XmlDocument EditPluginProfile(XmlDocument profileXml, IntPtr ownerHandle)
        {
            return new ProfileEditor().EditProfile(profileXml, ownerHandle);
        }

        /// <summary>
        /// The plug-in editor (WPF) on a new profile of a plug-in's solution.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private static XmlDocument NewPluginProfile(Guid solutionGuid, IntPtr ownerHandle)
        {
            return new ProfileEditor().EditProfile(solutionGuid, ownerHandle);
        }

        /// <summary>
        /// Filled by Connect2RCS with the AMT solution plus any valid plugins. In the stand-alone
        /// XML mode it holds the AMT solution only.
        /// </summary>
        public List<SolutionFramework> Plugins { get; private set; }

        /// <summary>
        /// Rebuilds the Tools drop-down for the service views: refresh, settings and connect
        /// entries, a separator, the USB entry, and the PSK import entry only for a logged-in
        /// editor.
        /// </summary>
        private void setFddTools()
        {
            fddTools.clearItems();
            fddTools.addItem(refresh);
            fddTools.addItem(settings);
            fddTools.addItem(connectService);
            fddTools.locateSeparator();
            fddTools.addItem(manualUSB);
            if (WMIManager.EditorMeForStatus.LoggedIn)
            {
                fddTools.addItem(importer);
            }
            fddTools.RefreshItems();
        }

        /// <summary>
        /// Work function of the login progress window. It reports 33, 66 and 100 percent and stops
        /// at the first failure, leaving its message in obj[0]; the login result is also kept in
        /// opSucceeded for the constructor.
        /// </summary>
        private void Connect2RCS(BackgroundWorker worker, DoWorkEventArgs e, object[] obj)
        {
            string error = "";
            // While InLogin is set, the RCS connection timers return from timerTicked without
            // checking anything.
            WMIManager.InLogin = true;
            // Assignment inside the condition: opSucceeded receives the login result, and the
            // button view is updated only on success.
            if (opSucceeded = autoLoginForm.LoginUser(ref error))
            {
                setButtonsView();
            }
            WMIManager.InLogin = false;
            // if the prev operation failed, we need to show the login form
            if (!opSucceeded)
            {
                obj[0] = error;
                return;
            }
            worker.ReportProgress(33);
            // RCSProfilesBehavior.Me is first called here, so that singleton binds to this form;
            // the failure text comes from the behaviour's stored lastError.
            if (!RCSProfilesBehavior.Me(this).LoadRCSProfileLists())
            {
                obj[0] = RCSProfilesBehavior.Me(this).GetRefreshError("On Load");
                return;
            }

            // load the plugins files.
            worker.ReportProgress(66);
            try
            {
                // Plugins is reset to just the AMT solution before plug-ins are enumerated, so a
                // second login cannot duplicate entries.
                Plugins = new List<SolutionFramework>() { SylaVex.Common.KnownSolutions.AMT };
                LoadPlugins();
            }
            catch (Exception ex)
            {
                obj[0] = string.Format(Localised.Failed_to_edit_profile_detail__0__, ex.Message);
                return;
            }

            worker.ReportProgress(100);
        }
        /// <summary>
        /// Signature shared by every work function run in a ProgressWindow: the worker for progress
        /// and cancellation, the event args, and an object array used for input and output.
        /// </summary>
        private delegate void ProgressFunc(BackgroundWorker worker, DoWorkEventArgs e, object[] obj);
        /// <summary>
        /// Sends the key pool to the service in chunks of 1000 keys for a remote domain or 250
        /// otherwise. Full chunks are collected in keyArray; the keys of the last chunk, full or
        /// partial, are collected in leftoverArray and sent when the final key is reached.
        /// Rejections raise MessageableException, which the caller reads from the progress window's
        /// ExceptionCaught.
        /// </summary>
        private void importKeysFromFile(BackgroundWorker worker, DoWorkEventArgs e, object[] obj)
        {
            int PSK_WRITE_CHUNK = WMIManager.RemoteDomain ? 1000 : 250;
            SecurityKey[] keyPool = (SecurityKey[])obj[0];
            SecurityKey[] keyArray = new SecurityKey[PSK_WRITE_CHUNK];

            SecurityKey[] leftoverArray = new SecurityKey[PSK_WRITE_CHUNK];
            // Share of the progress bar for one chunk. With 600 keys and chunks of 250 it is 250 /
            // 600 * 100 ≈ 41.7; with fewer keys than one chunk it is capped at 100. An empty pool
            // divides by zero into infinity, is capped at 100, and the loop never runs.
            float totalPercentage = Math.Min(((float)PSK_WRITE_CHUNK / keyPool.Length) * 100, 100);
            float currentPercentage = 0;
            int itemCount = 0;
            int keysLeft = 0;
            int chunk = 0;
            bool hasBadImportRes = false;
            bool hasGoodImportRes = false;

            foreach (var key in keyPool)
            {
                //check for abort:
                if (worker.CancellationPending)
                {
                    // Cancellation is checked before each key; the count shown is the number of
                    // whole chunks already sent times the chunk size.
                    AMT_SW_GUI.MessageManager.ShowMessage(string.Format(Localised._0__keys_sent_to_RCS_before_operation_was_aborted_, chunk * PSK_WRITE_CHUNK), Localised.Operation_Aborted, this);
                    return;
                }

                // True once fewer than a chunk's worth of keys remain from the start of the
                // current chunk. With 600 keys and chunk 250: chunk 0 gives 599 and chunk 1 gives
                // 349, both into keyArray; chunk 2 gives 99, so keys 501 to 600 go to
                // leftoverArray. With exactly 500 keys, chunk 1 gives 249, so the second full
                // chunk also goes to leftoverArray.
                if (keyPool.Length - ((chunk * PSK_WRITE_CHUNK) + 1) < PSK_WRITE_CHUNK)
                {
                    leftoverArray[keysLeft] = key;
                }
                else
                {
                    keyArray[keysLeft] = key;
                }
                keysLeft++;
                itemCount++;
                SecurityKeysTableModel.PSKStatus res;
                string error;
                // The last-key test comes before the full-chunk test, so a final chunk that is
                // exactly full is sent once, from leftoverArray, and never again as a full chunk.
                if (itemCount == keyPool.Length)
                {
                    // Progress is clamped to 99 until the final send returns, then jumps to 100.
                    currentPercentage += totalPercentage / 5f; //left out operation: file read.
                    worker.ReportProgress((int)Math.Min(currentPercentage, 99f)); //SHOW READ THAT IT FINISHED writing to RCS - this is a spot where there could be lag in the operations.
                    // keysLeft tells the service how many leading entries of the array are filled;
                    // the remaining slots of leftoverArray may be null.
                    res = SecurityKeysTableModel.ImportToServicePSKPairs(leftoverArray, (keysLeft), out error);
                    worker.ReportProgress(100);
                    checkImportPSKReturn(chunk, ref hasBadImportRes, ref hasGoodImportRes, res, error);
                    // After the last chunk: only rejections mean all data was refused, a mix means
                    // a warning; both end the work with an exception whose message the caller
                    // shows.
                    if (hasBadImportRes && !hasGoodImportRes)
                    {
                        throw new MessageableException(Localised.RCS_has_rejected_all_of_the_imported_data, Localised.OPERATION_STATE_FAILED);
                    }
                    else if (hasBadImportRes)
                    {
                        throw new MessageableException(Localised.RCS_has_rejected_some_of_the_imported_data, Localised.Operation_Succeeded_with_a_Warning);
                    }
                }
                else if (keysLeft == PSK_WRITE_CHUNK)
                {
                    // Each full chunk adds a fifth of its share before the send and four fifths
                    // after it; in the 600-key case that is about 8.3 and then 33.3 points.
                    currentPercentage += totalPercentage / 5f; //left out operation: file read.
                    worker.ReportProgress((int)currentPercentage); //SHOW READ THAT IT FINISHED 
                    res = SecurityKeysTableModel.ImportToServicePSKPairs(keyArray, keysLeft, out error);
                    checkImportPSKReturn(chunk, ref hasBadImportRes, ref hasGoodImportRes, res, error);
                    currentPercentage += totalPercentage / 5f * 4; //arbitrary number partly tested to fill in base on updating UI.
                    worker.ReportProgress((int)currentPercentage); //SHOW READ THAT IT FINISHED 
                    // Resetting keysLeft refills keyArray from index 0; entries of the previous
                    // chunk are overwritten, and only the first keysLeft entries are sent.
                    keysLeft = 0;
                    chunk++;
                }
            }
        }
        /// <summary>
        /// Folds one chunk's result into the running flags. ALL_BAD stops the import at once with
        /// an exception counting the keys already sent as the chunk index times the chunk size,
        /// recomputed here; SOME_GOOD sets both flags, ALL_GOOD only the good flag, and any other
        /// status only the bad flag.
        /// </summary>
        private static void checkImportPSKReturn(int sent, ref bool hasBad, ref bool hasGood, SecurityKeysTableModel.PSKStatus res, String error)
        {
            int PSK_WRITE_CHUNK = WMIManager.RemoteDomain ? 1000 : 250;
            if (res == SecurityKeysTableModel.PSKStatus.ALL_BAD)
            {
                if (!string.IsNullOrEmpty(error))
                {
                    throw new MessageableException(Localised.Failed_to_send_PSK_to_RCS_ + " " + error + Environment.NewLine + string.Format(Localised._0__keys_sent_to_RCS_before_operation_failed_, sent * PSK_WRITE_CHUNK), Localised.OPERATION_STATE_FAILED);
                }
                else
                {
                    throw new MessageableException(Localised.Failed_to_send_PSK_to_RCS_, Localised.OPERATION_STATE_FAILED);
                }
            }
            else
            {
                hasBad = hasBad || (res != SecurityKeysTableModel.PSKStatus.ALL_GOOD);
                hasGood = hasGood || (res == SecurityKeysTableModel.PSKStatus.ALL_GOOD || res == SecurityKeysTableModel.PSKStatus.SOME_GOOD);
            }
        }

        /// <summary>
        /// Reads a key file chosen by the user and imports it in a cancellable progress window. A
        /// parse failure stops before any key is sent. Afterwards an exception of exactly type
        /// MessageableException is shown with its own text while any other is wrapped in
        /// FAIL_PSK_IMPORT, and the success message appears only when the window was not cancelled
        /// and nothing was thrown.
        /// </summary>
        void importKeysFromFileToolStripMenuItem_Click(object sender, EventArgs e)
        {
            //Read File
            OpenFileDialog dialog = new OpenFileDialog();
            dialog.RestoreDirectory = true;
            // The filter joins a localised description with the non-localised pattern part.
            dialog.Filter = Localised.bin_files + NonLocalised.____bin____bin;
            if (dialog.ShowDialog() == DialogResult.OK)
            {
                string error;
                SecurityKey[] keyPool;
                //Formats list into SecurityKey[]
                if (!UsbImportFile.ImportFile(dialog.FileName, out keyPool, out error))
                {
                    AMT_SW_GUI.MessageManager.ShowErrorMessage(error, Localised.OPERATION_STATE_FAILED, this);
                    return;
                }
                //Writes to the database
                ProgressFunc actionOnRunWorker = new ProgressFunc(importKeysFromFile);
                // The key pool travels as obj[0], where importKeysFromFile casts it back to
                // SecurityKey[].
                using (ProgressWindow ProgressWin = new ProgressWindow(actionOnRunWorker, new object[] { keyPool }, Localised.Importing_PSK_keys, "", true, true))
                {
                    // Displays a progress bar while operation proceeds.
                    ProgressWin.ShowDialog();
                    if (ProgressWin.ExceptionCaught != null)
                    {
                        AMT_SW_GUI.MessageManager.ShowErrorMessage(((ProgressWin.ExceptionCaught.GetType() == typeof(MessageableException)) ? ProgressWin.ExceptionCaught.Message : string.Format(Localised.FAIL_PSK_IMPORT, ProgressWin.ExceptionCaught.Message)), Localised.FAIL_PSK_IMPORT_CAPTION, this);
                    }
                    //if cancel not pressed, wasn't caught by exception, and worker wasn't aborted: success.
                    if (ProgressWin.DialogResult != DialogResult.Cancel && ProgressWin.ExceptionCaught == null)
                    {
                        MessageManager.ShowMessage(string.Format(Localised.SUCCESSFULLY_IMPORTED_KEYS, keyPool.Length), Localised.MSG_OPERATION_SUCCEEDED, this);
                    }
                }
            }
        }
        #region Button actions
        /// <summary>
        /// The button and key handlers in this region only forward to the current strategy, so
        /// their effect depends on which Behavior is set.
        /// </summary>
        private void btnNew_Click(object sender, EventArgs e)
        {
            newProfile();
        }

        public void linkLabelDecrypt_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            this.strategy.linkLabelDecrypt_LinkClicked();
        }

        public void btnBrowse_Leave(object sender, EventArgs e)
        {
            strategy.btnBrowse_Leave();
        }

        public void txtFolder_KeyDown(object sender, KeyEventArgs e)
        {
           strategy.txtFolder_KeyDown(sender, e);
        }

        public void txtFolder_Leave(object sender, EventArgs e)
        {
           strategy.txtFolder_Leave();
        }

        public void btnBrowse_PreviewKeyDown(object sender, PreviewKeyDownEventArgs e)
        {
           strategy.btnBrowse_PreviewKeyDown(sender, e);
        }

        public void txtFolder_PreviewKeyDown(object sender, PreviewKeyDownEventArgs e)
        {
           strategy.txtFolder_PreviewKeyDown(sender, e);
        }

        protected void prepareAUSBKeyForManualConfigurationToolStripMenuItem_Click(Object sender, EventArgs e)
        {
            // Modal USB form, disposed as soon as it closes.
            using (MultipleSystemsUSBForm _MultipleSystemsUsbForm = new MultipleSystemsUSBForm())
            {
                _MultipleSystemsUsbForm.ShowDialog();
            }
        }

        private void newProfile()
        {
            strategy.Add();
        }

        private void btnDuplicate_Click(object sender, EventArgs e)
        {
            DuplicateProfile();
        }
        private void DuplicateProfile()
        {
            this.strategy.Duplicate();
        }

        private void btndelete_Click(object sender, EventArgs e)
        {
            Delete();
        }
        private void Delete()
        {
            strategy.Delete();
        }

        private void btnEdit_Click(object sender, EventArgs e)
        {
            EditProfile();
        }
        private void EditProfile()
        {
            this.strategy.Edit();
        }

        private void btnBack_Click(object sender, EventArgs e)
        {
            Back2IntroScreen();
        }
        /// <summary>
        /// Closes the form with DialogResult.Retry, a result distinct from OK and Cancel that the
        /// caller can test.
        /// </summary>
        private void Back2IntroScreen()
        {
            DialogResult = DialogResult.Retry;
            Close();
        }

        private void btnBrows_Click(object sender, EventArgs e)
        {
            this.strategy.btnBrows_Click();
        }

        private void txtFolder_TextChanged(object sender, EventArgs e)
        {
            this.strategy.txtFolder_TextChanged();
        }

        /// <summary>
        /// Shows the hovered item's file path for an XML profile or its name for a service profile
        /// as the list box tooltip, and clears it over blank space or any other item. The tooltip
        /// is set again only when the text differs, since this runs on every mouse move.
        /// </summary>
        private void listBoxProfiles_MouseMove(object sender, MouseEventArgs e)
        {
            System.Drawing.Point pt = new System.Drawing.Point(e.X, e.Y);
            int hoverIndex = listBoxProfiles.IndexFromPoint(pt);
            if (hoverIndex < listBoxProfiles.Items.Count && hoverIndex >= 0)
            {
                XMLFileProfile xmlProfile = listBoxProfiles.Items[hoverIndex] as XMLFileProfile;
                if (xmlProfile != null)
                {
                    if (toolTip1.GetToolTip(listBoxProfiles) != xmlProfile.Path)
                        toolTip1.SetToolTip(listBoxProfiles, xmlProfile.Path);
                }
                else
                {
                    WMIProfile wmiProfile = listBoxProfiles.Items[hoverIndex] as WMIProfile;
                    if (wmiProfile != null)
                    {
                        if (toolTip1.GetToolTip(listBoxProfiles) != wmiProfile.Name)
                            toolTip1.SetToolTip(listBoxProfiles, wmiProfile.Name);
                    }
                    else
                        toolTip1.SetToolTip(listBoxProfiles, "");
                }
            }
            else
                toolTip1.SetToolTip(listBoxProfiles, "");
            // Mouse movement over the list counts as user activity for the idle timer.
            restartTimer();
        }

        private void btnExport2XML_Click(object sender, EventArgs e)
        {
            ExportProfile2XML();
        }
        private void ExportProfile2XML()
        {
            strategy.ExportProfile2XML();
        }

        #endregion
        #region Connect to profiles
        /// <summary>
        /// Logs in to another service. Cancelling refocuses the browse button and changes nothing
        /// else; on success the layout, the New button, the Tools menu and the detail pane are
        /// rebuilt for the current strategy.
        /// </summary>
        private void Connect2OtherService()
        {
            using (AutoLogin alf = new AutoLogin())
            {
                alf.ShowInTaskbar = false;
                if (alf.ShowDialog() != DialogResult.OK)
                {
                    btnBrowse.Focus();
                    return;
                }
            }
            connected = true;
            setView();
            strategy.LoadLayout();
            enableBtnNew(true);
            setFddTools();
            // Passing null clears the detail pane and refreshes the button states through the
            // strategy.
            ListBoxProfilesSelectedIndexChanged(null);
        }

        private void setView()
        {
            // Without AMT storage only the profiles view exists, so it is opened directly.
            if (!Database.Me.serviceSettings.storesAMT)
            {
                btnProfiles_Click(null, null);
            }
            setButtonsView();
        }

        /// <summary>
        /// Shows the Profiles and Monitoring switches only when the service stores AMT data and the
        /// systems login succeeded, and Profiles also needs an editor login. Without the editor,
        /// Monitoring moves into the Profiles slot after its own place is saved once; when the
        /// editor is back the two are swapped back and the saved place cleared.
        /// </summary>
        private void setButtonsView()
        {
            bool showMonitoringControls = Database.Me.serviceSettings.storesAMT && (WMIManager.SystemsMeForStatus.LoggedIn);
            btnProfiles.Visible = showMonitoringControls && WMIManager.EditorMeForStatus.LoggedIn;
            btnMonitoring.Visible = showMonitoringControls;
            if (!WMIManager.EditorMeForStatus.LoggedIn)
            {
                if (btnMonitoringLocation.IsEmpty)
                {
                    btnMonitoringLocation = btnMonitoring.Location;
                }
                btnMonitoring.Location = btnProfiles.Location;
            }
            else if (!btnMonitoringLocation.IsEmpty)
            {
                // btnMonitoring currently sits in the Profiles slot, so that location goes back to
                // btnProfiles before btnMonitoring returns to its saved place.
                btnProfiles.Location = btnMonitoring.Location;
                btnMonitoring.Location = btnMonitoringLocation;
                btnMonitoringLocation = System.Drawing.Point.Empty;
            }
        }
        #endregion
         
        /// <summary>
        /// Maps the list box index onto profilesList, which relies on RefreshItems having added the
        /// items in profilesList order. With several items selected SelectedIndex is the lowest
        /// one; -1 means no selection and gives null.
        /// </summary>
        private void listBoxProfiles_SelectedIndexChanged(object sender, EventArgs e)
        {
            int selectedIdx = listBoxProfiles.SelectedIndex;
            Profile p = null;
            if (selectedIdx > -1)
            {
                p = profilesList[selectedIdx];
            }
            ListBoxProfilesSelectedIndexChanged(p);
        }

        /// <summary>
        /// Button states are updated before the strategy handles the selection, so the RCS profiles
        /// behaviour can still disable export afterwards for plug-in profiles.
        /// </summary>
        private void ListBoxProfilesSelectedIndexChanged(object obj)
        {
            EnableButtons();
            strategy.ListBoxSelectedIndexChanged(obj);
        }

        /// <summary>
        /// Looks for the IMC install directory at two registry locations in turn and records the
        /// directory and executable name of the first one found. A registry error is shown in a
        /// message box and the next location is tried; if neither yields a directory it returns
        /// false. Called from EnableButtons, so it runs on every selection change and refresh.
        /// </summary>
        private bool IsImcInstalled()
        {
            try
            {
                string regKeyLocation = @"HKEY_LOCAL_MACHINE\SOFTWARE\Wow6432Node\Intel\Intel Manageability Commander";
                string regKeyName = "installDir";
                // Registry.GetValue returns null when the key or value is absent, which is treated
                // as not installed rather than as an error.
                _imcInstallDir = (string)Registry.GetValue(regKeyLocation, regKeyName, null);

                _imcInstallationFound = !string.IsNullOrEmpty(_imcInstallDir);
                if (_imcInstallationFound)
                {
                    _imcAppName = "imc.exe";
                    return true;
                }
            }
            catch (Exception exception)
            {
                AMT_SW_GUI.MessageManager.ShowErrorMessage(exception.Message,
                        "Error occurred trying to verify installation of Intel(R) Manageability Commander V2.");
            }

            // Repeated due to different IMC locations depending on version.  First location's tried first.
            try
            {
                string regKeyLocation = @"HKEY_LOCAL_MACHINE\SOFTWARE\Wow6432Node\Intel\Intel Manageability Commander\Setup";
                string regKeyName = "installDir";
                _imcInstallDir = (string)Registry.GetValue(regKeyLocation, regKeyName, null);

                _imcInstallationFound = !string.IsNullOrEmpty(_imcInstallDir);
                if (_imcInstallationFound)
                {
                    _imcAppName = "nw.exe";
                    return true;
                }
            }
            catch (Exception exception)
            {
                AMT_SW_GUI.MessageManager.ShowErrorMessage(exception.Message, 
                    "Error occurred trying to verify installation of Intel(R) Manageability Commander V1.");
            }
            
            return false;
        }

        /// <summary>
        /// Recomputes every action button from the strategy's Allow methods and swaps each image
        /// between its enabled and disabled picture. The export button additionally needs the CSV
        /// worker to be idle, and the IMC button reads the registry each time.
        /// </summary>
        private void EnableButtons()
        {
            btnEdit.Enabled = btnDuplicate.Enabled = btnExport2XML.Enabled = strategy.AllowEdit();
            picPlay.Enabled = strategy.AllowStart();
            btnShowSystems.Enabled = strategy.AllowView();
            picStop.Enabled = strategy.AllowStop();
            btndelete.Enabled = strategy.AllowDelete();

            btnEdit.Image = strategy.AllowEdit() ? Gui.Properties.Resources.edit4 : Gui.Properties.Resources.edit3_disabled;
            btnDuplicate.Image = strategy.AllowEdit() ? Gui.Properties.Resources.duplicate4 : Gui.Properties.Resources.duplicate3_disabled;
            btndelete.Image = strategy.AllowDelete() ? Gui.Properties.Resources.delete4 : Gui.Properties.Resources.delete3_disabled;
            btnShowSystems.Image = strategy.AllowView() ? Gui.Properties.Resources.ShowSys : Gui.Properties.Resources.ShowSys_disabled;

            btnExportToCSV.Enabled = strategy.AllowView() && !exportCsvBackgroundWorker.IsBusy;
            btnExportToCSV.Image = btnExportToCSV.Enabled ? Gui.Properties.Resources.export_csv : Gui.Properties.Resources.export_csv_disabled;
            btnStartImc.Enabled = IsImcInstalled();
            btnStartImc.Image = btnStartImc.Enabled ? Gui.Properties.Resources.mc_logo_enabled : Gui.Properties.Resources.mc_logo_disabled;
        }

        /// <summary>
        /// Keeps the New button's image in step with its enabled state.
        /// </summary>
        private void enableBtnNew(bool enable)
        {
            btnNew.Enabled = enable;
            btnNew.Image = enable ? Gui.Properties.Resources.new4 : Gui.Properties.Resources.new3_disabled;
        }

        /// <summary>
        /// Stores the entered password as the work-in-progress encryption password and reports
        /// whether the user confirmed; the dialog is disposed on every path.
        /// </summary>
        public bool openPasswordForm(string path, bool overwrite)
        {
            using (EnterPassword ep = new EnterPassword(path, false))
            {
                if (ep.ShowDialog() == DialogResult.OK)
                {
                    Database.Me.WIPEncryptPassword = ep.Password;
                    return true;
                }
                return false;
            }
        }

        #region designer's events
        /// <summary>
        /// Double-click edits, and in the key handler below Delete deletes and Enter edits; each
        /// counts as user activity.
        /// </summary>
        private void listBoxProfiles_DoubleClick(object sender, EventArgs e)
        {
            EditProfile();
        }

        private void listBoxProfiles_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.KeyCode == Keys.Delete)
            {
                Delete();
            }
            else if (e.KeyCode == Keys.Return)
            {
                EditProfile();
            }
            restartTimer();
        }

        /// <summary>
        /// Shared handler for the form's Enter and mouse events and the list box's MouseEnter; it
        /// only marks the user active.
        /// </summary>
        private void ProfileEditing_General_Event(object sender, EventArgs e)
        {
            restartTimer();
        }
        private void richTxtProfile_MouseMove(object sender, MouseEventArgs e)
        {
            restartTimer();
        }
        private void richTxtProfile_MouseClick(object sender, MouseEventArgs e)
        {
            restartTimer();
        }
        #endregion

        /// <summary>
        /// Only the five-minute timer is paused while the settings dialog is open; the dialog is
        /// shown only if it initialised, and the timer restarts whatever the outcome.
        /// </summary>
        private void settingsToolStripMenuItem_Click(object sender, EventArgs e)
        {
            //the timers must be stopped during this function, since the system settings may become invalid.
            fiveMinuteTimer.Stop();
            
            using (ServiceSettingsForm settings = new ServiceSettingsForm())
            {
                if (settings.Initialized)
                {
                    settings.ShowDialog();
                }
            }

            fiveMinuteTimer.Start();
        }

        private void connectToServiceToolStripMenuItem_Click(object sender, EventArgs e)
        {
            Connect2OtherService();
        }

        /// <summary>
        /// The RCS profiles behaviour reloads from the service only when m_full_refresh is set and
        /// ignores force, so the flag is raised first; the other behaviours reload on force alone.
        /// </summary>
        private void Refresh(Object sender, EventArgs e)
        {
            if (strategy.GetType() == typeof(RCSProfilesBehavior))
            {
                ((RCSProfilesBehavior)strategy).m_full_refresh = true;
            }
            strategy.RefreshItems(true, true);
        }

        #region ROW SELECT BUTTONS
        /// <summary>
        /// Switches to the service profiles view: moves the split container and the New, Edit and
        /// Delete buttons into the profiles panel, puts the list box back in its table cell after
        /// btnMonitoring_Click removed it, disables the old strategy and makes RCSProfilesBehavior
        /// current.
        /// </summary>
        private void btnProfiles_Click(object sender, EventArgs e)
        {
            splcntProfileContent.Visible = pnlProfileAndJobs.Visible = true;
            pnlSystems.Visible = false;
            pnlJobs.Visible = false;
            pnlProfileAndJobs.Controls.Add(splcntProfileContent);
            // The split container fills the panel below its own top offset.
            splcntProfileContent.Size = new System.Drawing.Size(pnlProfileAndJobs.Width, pnlProfileAndJobs.Height - splcntProfileContent.Location.Y);
            pnlProfileAndJobs.Controls.Add(btnNew);
            pnlProfileAndJobs.Controls.Add(btnEdit);
            pnlProfileAndJobs.Controls.Add(btndelete);
            btnMonitoring.IsSelected = false;
            richTxtProfile.Visible = true;
            lblProfilesHeader.Text = Localised.Profiles;
            lblDetails.Text = Localised.Profile_Details;
            gbwbMachines.Visible = gbwbJobs.Visible = false;
            tableLayoutPanel1.Controls.Add(listBoxProfiles, 0, 1);
            if (this.strategy != null)
            {
                this.strategy.Enabled = false;
            }
            this.strategy = RCSProfilesBehavior.Me(this);
            // LoadLayout runs before Enabled is set; that is fine here because this behaviour's
            // refresh does not check Enabled.
            strategy.LoadLayout();
            this.strategy.Enabled = true;
            // Saves the profiles mode so the next start opens this view.
            UpdateConfigFile(mode.PROFILES);
        }

        private void UpdateConfigFile(mode m)
        {
            // All three keys are written each time so that exactly one reads "true" when the
            // constructor reads them back.
            ConfigManager.Me.SetParam(userpath, "Profiles", m == mode.PROFILES ? "true" : "false");
            ConfigManager.Me.SetParam(userpath, "Systems", m == mode.SYSTEMS ? "true" : "false");
            ConfigManager.Me.SetParam(userpath, "Jobs", m == mode.JOBS ? "true" : "false");
        }

        private enum mode
        {
            PROFILES,
            SYSTEMS,
            JOBS
        }

        /// <summary>
        /// Switches to the monitoring area: hides the profile text and list box, shows the Systems
        /// and Jobs tabs, disables the current strategy and opens whichever tab is selected. If
        /// neither tab is selected the old strategy simply stays disabled.
        /// </summary>
        private void btnMonitoring_Click(object sender, EventArgs e)
        {
            btnProfiles.IsSelected = false;
            richTxtProfile.Visible = false;
            gbwbMachines.Visible = gbwbJobs.Visible = true;
            tableLayoutPanel1.Controls.Remove(listBoxProfiles);
            if (this.strategy != null)
            {
                this.strategy.Enabled = false;
            }
            if (gbwbMachines.IsSelected)
            {
                gbwbMachines_Click(sender, e);
            }
            else if (gbwbJobs.IsSelected)
            {
                gbwbJobs_Click(sender, e);
            }
        }

        /// <summary>
        /// Opens the system collections view and moves the shared action buttons into the
        /// collection strip. Enabled is set before LoadLayout because RCSSystemsBehavior retrieves
        /// items only while enabled; in the other order the initial load inside LoadLayout would be
        /// skipped.
        /// </summary>
        private void gbwbMachines_Click(object sender, EventArgs e)
        {
            lblProfilesHeader.Text = Localised.System_Collections;
            lblDetails.Text = Localised.SYSTEMS;
            pnlProfileAndJobs.Visible = false;
            pnlSystemsCollections.Visible = pnlSystems.Visible = true;
            pnlGradientForButtons2.Controls.Add(btnNew);
            pnlGradientForButtons2.Controls.Add(btnEdit);
            pnlGradientForButtons2.Controls.Add(btndelete);
            pnlGradientForButtons2.Controls.Add(btnShowSystems);
            gbwbJobs.IsSelected = false;
            if (this.strategy != null)
            {
                this.strategy.Enabled = false;
            }
            // Me creates the behaviour on first use; its constructor builds the collections grid
            // and selects the collections tab.
            this.strategy = RCSSystemsBehavior.Me(this);
            this.strategy.Enabled = true;
            UpdateConfigFile(mode.SYSTEMS);
            strategy.LoadLayout();

        }
        /// <summary>
        /// Opens the jobs view: the jobs grid panel and the shared buttons go into the profiles
        /// panel and the profile split container is hidden. Enabled is set before LoadLayout for
        /// the same reason as in the systems view, since the jobs behaviour also loads only while
        /// enabled.
        /// </summary>
        private void gbwbJobs_Click(object sender, EventArgs e)
        {
            pnlProfileAndJobs.Visible = true;
            pnlSystemsCollections.Visible = pnlSystems.Visible = splcntProfileContent.Visible = false;
            pnlProfileAndJobs.Controls.Add(btnNew);
            pnlProfileAndJobs.Controls.Add(btnEdit);
            pnlProfileAndJobs.Controls.Add(btndelete);
            pnlProfileAndJobs.Controls.Add(btnShowSystems);
            pnlProfileAndJobs.Controls.Add(pnlJobs);
            pnlJobs.Visible = true;
            gbwbMachines.IsSelected = false;
            if (this.strategy != null)
            {
                this.strategy.Enabled = false;
            }
            this.strategy = RCSJobsBehavior.Me(this);
            this.strategy.Enabled = true;
            UpdateConfigFile(mode.JOBS);
            strategy.LoadLayout();
        }
        #endregion
        #region showsystems behavior functions
        private void btnSearch_Click(object sender, EventArgs e)
        {
            // Tab 1 is the search tab and tab 0 the collections tab of the systems behaviour; the
            // other behaviours ignore tab calls.
            strategy.tabChanged(1);
            restartTimer();
        }
        private void btnCollections_Click(object sender, EventArgs e)
        {
            strategy.tabChanged(0);
            restartTimer();
        }
        private void btnCollections_MouseEnter(object sender, EventArgs e)
        {
            // Hover calls only change tab images in the systems behaviour.
            strategy.tabHover(0, true);
            restartTimer();
        }
        private void btnCollections_MouseLeave(object sender, EventArgs e)
        {
            strategy.tabHover(0, false);
            restartTimer();
        }
        private void btnSearch_MouseEnter(object sender, EventArgs e)
        {
            strategy.tabHover(1, true);
            restartTimer();
        }
        private void btnSearch_MouseLeave(object sender, EventArgs e)
        {
            strategy.tabHover(1, false);
            restartTimer();
        }
        private void btnDoSearch_Click(object sender, EventArgs e)
        {
            // Captures the three text boxes into the search properties before searching; later
            // automatic refreshes reuse these captured values.
            AmtFqdnSearchCriteria = txbAMTFqdn.Text;
            AmtIPSearchCriteria = txbAMTIP.Text;
            AmtUuidSearchCriteria = txbUUID.Text;
            strategy.search();
            restartTimer();
        }
        private void picPlay_Click(object sender, EventArgs e)
        {
            // Play and stop act on the selected job in the jobs view; the other behaviours ignore
            // them.
            strategy.play();
            restartTimer();
        }
        private void picStop_Click(object sender, EventArgs e)
        {
            strategy.stop();
            restartTimer();
        }

        private void picStop_EnabledChanged(object sender, EventArgs e)
        {
            // EnabledChanged keeps the picture in step with the enabled state; the mouse handlers
            // below show hover and pressed pictures and fall back to the enabled or disabled one.
            picStop.Image = picStop.Enabled ? Gui.Properties.Resources.abort1 : Gui.Properties.Resources.abort1_dis;
        }

        private void picPlay_EnabledChanged(object sender, EventArgs e)
        {
            picPlay.Image = picPlay.Enabled ? Gui.Properties.Resources.play : Gui.Properties.Resources.play_dis;
        }

        private void picShowSystems_Click(object sender, EventArgs e)
        {
            // The disabled picture is shown while view runs and the normal one restored
            // afterwards, as feedback during the call.
            btnShowSystems.Image = Gui.Properties.Resources.ShowSys_disabled;
            strategy.view();
            btnShowSystems.Image = Gui.Properties.Resources.ShowSys;
            restartTimer();
        }
        private void picShowSystems_EnabledChanged(object sender, EventArgs e)
        {
            btnShowSystems.Image = btnShowSystems.Enabled ? Gui.Properties.Resources.ShowSys : Gui.Properties.Resources.ShowSys_disabled;
        }

        private void picPlay_MouseEnter(object sender, EventArgs e)
        {
            picPlay.Image = Gui.Properties.Resources.play_mouseover;
        }

        private void picPlay_MouseLeave(object sender, EventArgs e)
        {
            picPlay.Image = picPlay.Enabled ? Gui.Properties.Resources.play : Gui.Properties.Resources.play_dis;
        }

        private void picPlay_MouseDown(object sender, MouseEventArgs e)
        {
            picPlay.Image = Gui.Properties.Resources.play_pressed;
        }

        private void picPlay_MouseUp(object sender, MouseEventArgs e)
        {
            picPlay.Image = picPlay.Enabled ? Gui.Properties.Resources.play : Gui.Properties.Resources.play_dis;
        }
        private void picStop_MouseDown(object sender, MouseEventArgs e)
        {
            picStop.Image = Gui.Properties.Resources.abort1_pressed;
        }

        private void picStop_MouseEnter(object sender, EventArgs e)
        {
            picStop.Image = Gui.Properties.Resources.abort1_mouseover;
        }

        private void picStop_MouseLeave(object sender, EventArgs e)
        {
            picStop.Image = picStop.Enabled ? Gui.Properties.Resources.abort1 : Gui.Properties.Resources.abort1_dis;
        }

        private void picStop_MouseUp(object sender, MouseEventArgs e)
        {
            picStop.Image = picStop.Enabled ? Gui.Properties.Resources.abort1 : Gui.Properties.Resources.abort1_dis;
        }

        /// <summary>
        /// Runs on the worker thread: creates a temporary file marked Temporary and has the systems
        /// behaviour write the selected collection's systems into it. The cast needs the current
        /// strategy to be RCSSystemsBehavior; any exception reaches the completion handler as
        /// e.Error.
        /// </summary>
        private void exportCsvBackgroundWorker_DoWork(object sender, DoWorkEventArgs e)
        {
            tmpCsvFilePath = System.IO.Path.GetTempFileName();
            FileInfo fInfo = new FileInfo(tmpCsvFilePath);
            fInfo.Attributes = System.IO.FileAttributes.Temporary;
            ((RCSSystemsBehavior)strategy).ExportPlatformsToTempFile(tmpCsvFilePath);
        }

        /// <summary>
        /// Runs after the worker finishes. On error it shows the message and re-enables the button;
        /// otherwise it asks for a destination, copies the temporary file over any existing file,
        /// and the finally deletes the temporary file after the copy attempt. Only IOException from
        /// the copy is caught.
        /// </summary>
        private void exportCsvBackgroundWorker_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            this.Cursor = Cursors.Default;

            if (e.Error != null)
            {
                AMT_SW_GUI.MessageManager.ShowErrorMessage(e.Error.Message,
                    "Error occurred trying to export CSV file.");
                btnExportToCSV.Enabled = true;
                btnExportToCSV.Image = Gui.Properties.Resources.export_csv;
                return;
            }

            using (var browserDialog = new SaveFileDialog())
            {
                browserDialog.Filter = "CSV file (*.csv)|*.csv|All files (*.*)|*.*";
                browserDialog.FilterIndex = 1;
                browserDialog.RestoreDirectory = true;
                browserDialog.CheckPathExists = true;

                if (browserDialog.ShowDialog() == DialogResult.OK)
                {
                    try
                    {
                        System.IO.File.Copy(tmpCsvFilePath, browserDialog.FileName, true);
                    }
                    catch (IOException exception)
                    {
                        AMT_SW_GUI.MessageManager.ShowErrorMessage(exception.Message,
                            "Error occurred trying to save CSV file.");
                    }
                    finally
                    {
                        if (System.IO.File.Exists(tmpCsvFilePath))
                        {
                            System.IO.File.Delete(tmpCsvFilePath);
                        }
                    }
                }
            }

            btnExportToCSV.Enabled = true;
            btnExportToCSV.Image = Gui.Properties.Resources.export_csv;
        }

        private void btnExportToCSV_Click(object sender, EventArgs e)
        {
            // Disabling the button before starting also keeps RunWorkerAsync from being called
            // while the worker is still busy.
            btnExportToCSV.Enabled = false;
            btnExportToCSV.Image = Gui.Properties.Resources.export_csv_disabled;
            this.Cursor = Cursors.WaitCursor;
            exportCsvBackgroundWorker.RunWorkerAsync();
        }

        #endregion

        #region windows designer

        /// <summary>
        /// Disposes the designer component container and then the form itself.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Builds the designer layout from resources and wires the control events to the handlers
        /// above: the form's Enter and mouse events and the list box's MouseEnter all go to
        /// ProfileEditing_General_Event, and gbwbMachines and btnProfiles start selected.
        /// listBoxProfiles is owner-drawn with extended multi-selection, which is why the delete
        /// and selection code deals with several selected items.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ProfileEditing));
            this.toolTip1 = new System.Windows.Forms.ToolTip(this.components);
            this.btnShowSystems = new AMT_SW_GUI.AMT_MediumOuterButton(this.components);
            this.picStop = new System.Windows.Forms.PictureBox();
            this.picPlay = new System.Windows.Forms.PictureBox();
            this.btnEdit = new AMT_SW_GUI.AMT_MediumOuterButton(this.components);
            this.btndelete = new AMT_SW_GUI.AMT_MediumOuterButton(this.components);
            this.btnDuplicate = new AMT_SW_GUI.AMT_MediumOuterButton(this.components);
            this.btnNew = new AMT_SW_GUI.AMT_MediumOuterButton(this.components);
            this.label1 = new System.Windows.Forms.Label();
            this.pnlSearchContainer = new System.Windows.Forms.Panel();
            this.label4 = new System.Windows.Forms.Label();
            this.label3 = new System.Windows.Forms.Label();
            this.txbAMTIP = new System.Windows.Forms.TextBox();
            this.txbAMTFqdn = new System.Windows.Forms.TextBox();
            this.txbUUID = new System.Windows.Forms.TextBox();
            this.btnDoSearch = new AMT_SW_GUI.AMT_InnerButton(this.components);
            this.splcntProfileContent = new System.Windows.Forms.SplitContainer();
            this.tableLayoutPanel1 = new System.Windows.Forms.TableLayoutPanel();
            this.lblProfilesHeader = new System.Windows.Forms.Label();
            this.listBoxProfiles = new Gui.Controls.GroupListBox();
            this.tableLayoutPanel2 = new System.Windows.Forms.TableLayoutPanel();
            this.lblDetails = new System.Windows.Forms.Label();
            this.richTxtProfile = new System.Windows.Forms.RichTextBox();
            this.pnlJobs = new System.Windows.Forms.Panel();
            this.pnlGreenStripe = new System.Windows.Forms.Panel();
            this.gbwbJobs = new AMT_SW_GUI.AMT_GreenBlueWideOuterButton(this.components);
            this.gbwbMachines = new AMT_SW_GUI.AMT_GreenBlueWideOuterButton(this.components);
            this.picEncryptedFile = new System.Windows.Forms.PictureBox();
            this.lblEncryptedFile = new System.Windows.Forms.Label();
            this.GBEncrypted = new System.Windows.Forms.GroupBox();
            this.lblFileEncrypted = new System.Windows.Forms.Label();
            this.picEncrypte = new System.Windows.Forms.PictureBox();
            this.picDecrypt = new System.Windows.Forms.PictureBox();
            this.linkLabelDecrypt = new System.Windows.Forms.LinkLabel();
            this.btnMonitoring = new AMT_SW_GUI.AMT_GreenBlueWideOuterButton(this.components);
            this.btnProfiles = new AMT_SW_GUI.AMT_GreenBlueWideOuterButton(this.components);
            this.btnBack = new AMT_SW_GUI.AMT_OuterButton(this.components);
            this.pnlContent = new System.Windows.Forms.Panel();
            this.panel4 = new System.Windows.Forms.Panel();
            this.lblVer = new System.Windows.Forms.Label();
            this.lblMode1 = new System.Windows.Forms.Label();
            this.pnlProfileAndJobs = new System.Windows.Forms.Panel();
            this.pictureBox6 = new System.Windows.Forms.PictureBox();
            this.pictureBox3 = new System.Windows.Forms.PictureBox();
            this.btnExport2XML = new AMT_SW_GUI.AMT_WideOuterButton(this.components);
            this.pnlSystemsCollections = new System.Windows.Forms.Panel();
            this.btnSearch = new System.Windows.Forms.Button();
            this.pnlGradientForButtons2 = new System.Windows.Forms.Panel();
            this.pnlCollectionDGVContainer = new System.Windows.Forms.Panel();
            this.btnCollections = new System.Windows.Forms.Button();
            this.pnlSystems = new System.Windows.Forms.Panel();
            this.lblMachinesTitle = new System.Windows.Forms.Label();
            this.pnlGradientForButtons1 = new System.Windows.Forms.Panel();
            this.pnlPlatformDGVContainer = new System.Windows.Forms.Panel();
            this.splcntnrPlatforms = new System.Windows.Forms.SplitContainer();
            this.PicBServer = new System.Windows.Forms.PictureBox();
            this.btnBrowse = new AMT_SW_GUI.AMT_SmallOuterButton(this.components);
            this.txtFolder = new System.Windows.Forms.TextBox();
            this.lblProfileFolder = new System.Windows.Forms.Label();
            this.fddTools = new Gui.Utils.FancyDropDown();
            this.helpBtnUC1 = new Gui.Controls.HelpBtnUC();
            ((System.ComponentModel.ISupportInitialize)(this.picStop)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.picPlay)).BeginInit();
            this.pnlSearchContainer.SuspendLayout();
            this.splcntProfileContent.Panel1.SuspendLayout();
            this.splcntProfileContent.Panel2.SuspendLayout();
            this.splcntProfileContent.SuspendLayout();
            this.tableLayoutPanel1.SuspendLayout();
            this.tableLayoutPanel2.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.picEncryptedFile)).BeginInit();
            this.GBEncrypted.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.picEncrypte)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.picDecrypt)).BeginInit();
            this.pnlContent.SuspendLayout();
            this.panel4.SuspendLayout();
            this.pnlProfileAndJobs.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox6)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox3)).BeginInit();
            this.pnlSystemsCollections.SuspendLayout();
            this.pnlSystems.SuspendLayout();
            this.pnlPlatformDGVContainer.SuspendLayout();
            this.splcntnrPlatforms.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.PicBServer)).BeginInit();
            this.SuspendLayout();
            // 
            // btnShowSystems
            // 
            this.btnShowSystems.BackColor = System.Drawing.Color.Transparent;
            resources.ApplyResources(this.btnShowSystems, "btnShowSystems");
            this.btnShowSystems.FlatAppearance.BorderSize = 0;
            this.btnShowSystems.FlatAppearance.MouseDownBackColor = System.Drawing.Color.Transparent;
            this.btnShowSystems.FlatAppearance.MouseOverBackColor = System.Drawing.Color.Transparent;
            this.btnShowSystems.ForeColor = System.Drawing.Color.FromArgb(0, 59, 108);
            this.btnShowSystems.Image = global::Gui.Properties.Resources.ShowSys;
            this.btnShowSystems.Name = "btnShowSystems";
            this.toolTip1.SetToolTip(this.btnShowSystems, resources.GetString("btnShowSystems.ToolTip"));
            this.btnShowSystems.UseVisualStyleBackColor = true;
            this.btnShowSystems.EnabledChanged += new System.EventHandler(this.picShowSystems_EnabledChanged);
            this.btnShowSystems.Click += new System.EventHandler(this.picShowSystems_Click);
            // 
            // picStop
            // 
            this.picStop.Image = global::Gui.Properties.Resources.abort1;
            resources.ApplyResources(this.picStop, "picStop");
            this.picStop.Name = "picStop";
            this.picStop.TabStop = false;
            this.toolTip1.SetToolTip(this.picStop, resources.GetString("picStop.ToolTip"));
            this.picStop.EnabledChanged += new System.EventHandler(this.picStop_EnabledChanged);
            this.picStop.Click += new System.EventHandler(this.picStop_Click);
            this.picStop.MouseDown += new System.Windows.Forms.MouseEventHandler(this.picStop_MouseDown);
            this.picStop.MouseEnter += new System.EventHandler(this.picStop_MouseEnter);
            this.picStop.MouseLeave += new System.EventHandler(this.picStop_MouseLeave);
            this.picStop.MouseUp += new System.Windows.Forms.MouseEventHandler(this.picStop_MouseUp);
            // 
            // picPlay
            // 
            this.picPlay.Image = global::Gui.Properties.Resources.play;
            resources.ApplyResources(this.picPlay, "picPlay");
            this.picPlay.Name = "picPlay";
            this.picPlay.TabStop = false;
            this.toolTip1.SetToolTip(this.picPlay, resources.GetString("picPlay.ToolTip"));
            this.picPlay.EnabledChanged += new System.EventHandler(this.picPlay_EnabledChanged);
            this.picPlay.Click += new System.EventHandler(this.picPlay_Click);
            this.picPlay.MouseDown += new System.Windows.Forms.MouseEventHandler(this.picPlay_MouseDown);
            this.picPlay.MouseEnter += new System.EventHandler(this.picPlay_MouseEnter);
            this.picPlay.MouseLeave += new System.EventHandler(this.picPlay_MouseLeave);
            this.picPlay.MouseUp += new System.Windows.Forms.MouseEventHandler(this.picPlay_MouseUp);
            // 
            // btnEdit
            // 
            this.btnEdit.BackColor = System.Drawing.Color.Transparent;
            resources.ApplyResources(this.btnEdit, "btnEdit");
            this.btnEdit.FlatAppearance.BorderSize = 0;
            this.btnEdit.FlatAppearance.MouseDownBackColor = System.Drawing.Color.Transparent;
            this.btnEdit.FlatAppearance.MouseOverBackColor = System.Drawing.Color.Transparent;
            this.btnEdit.ForeColor = System.Drawing.Color.FromArgb(0, 59, 108);
            this.btnEdit.Image = global::Gui.Properties.Resources.edit4;
            this.btnEdit.Name = "btnEdit";
            this.toolTip1.SetToolTip(this.btnEdit, resources.GetString("btnEdit.ToolTip"));
            this.btnEdit.UseVisualStyleBackColor = true;
            this.btnEdit.Click += new System.EventHandler(this.btnEdit_Click);
            // 
            // btndelete
            // 
            this.btndelete.BackColor = System.Drawing.Color.Transparent;
            resources.ApplyResources(this.btndelete, "btndelete");
            this.btndelete.FlatAppearance.BorderSize = 0;
            this.btndelete.FlatAppearance.MouseDownBackColor = System.Drawing.Color.Transparent;
            this.btndelete.FlatAppearance.MouseOverBackColor = System.Drawing.Color.Transparent;
            this.btndelete.ForeColor = System.Drawing.Color.FromArgb(0, 59, 108);
            this.btndelete.Image = global::Gui.Properties.Resources.delete4;
            this.btndelete.Name = "btndelete";
            this.toolTip1.SetToolTip(this.btndelete, resources.GetString("btndelete.ToolTip"));
            this.btndelete.UseVisualStyleBackColor = true;
            this.btndelete.Click += new System.EventHandler(this.btndelete_Click);
            // 
            // btnDuplicate
            // 
            this.btnDuplicate.BackColor = System.Drawing.Color.Transparent;
            resources.ApplyResources(this.btnDuplicate, "btnDuplicate");
            this.btnDuplicate.FlatAppearance.BorderSize = 0;
            this.btnDuplicate.FlatAppearance.MouseDownBackColor = System.Drawing.Color.Transparent;
            this.btnDuplicate.FlatAppearance.MouseOverBackColor = System.Drawing.Color.Transparent;
            this.btnDuplicate.ForeColor = System.Drawing.Color.FromArgb(0, 59, 108);
            this.btnDuplicate.Image = global::Gui.Properties.Resources.duplicate4;
            this.btnDuplicate.Name = "btnDuplicate";
            this.toolTip1.SetToolTip(this.btnDuplicate, resources.GetString("btnDuplicate.ToolTip"));
            this.btnDuplicate.UseVisualStyleBackColor = true;
            this.btnDuplicate.Click += new System.EventHandler(this.btnDuplicate_Click);
            // 
            // btnNew
            // 
            this.btnNew.BackColor = System.Drawing.Color.Transparent;
            resources.ApplyResources(this.btnNew, "btnNew");
            this.btnNew.FlatAppearance.BorderSize = 0;
            this.btnNew.FlatAppearance.MouseDownBackColor = System.Drawing.Color.Transparent;
            this.btnNew.FlatAppearance.MouseOverBackColor = System.Drawing.Color.Transparent;
            this.btnNew.ForeColor = System.Drawing.Color.FromArgb(0, 59, 108);
            this.btnNew.Image = global::Gui.Properties.Resources.new4;
            this.btnNew.Name = "btnNew";
            this.toolTip1.SetToolTip(this.btnNew, resources.GetString("btnNew.ToolTip"));
            this.btnNew.UseVisualStyleBackColor = true;
            this.btnNew.Click += new System.EventHandler(this.btnNew_Click);
            // 
            // label1
            // 
            resources.ApplyResources(this.label1, "label1");
            this.label1.BackColor = System.Drawing.SystemColors.Window;
            this.label1.Name = "label1";
            // 
            // pnlSearchContainer
            // 
            this.pnlSearchContainer.BackColor = System.Drawing.Color.White;
            this.pnlSearchContainer.Controls.Add(this.label4);
            this.pnlSearchContainer.Controls.Add(this.label3);
            this.pnlSearchContainer.Controls.Add(this.label1);
            this.pnlSearchContainer.Controls.Add(this.txbAMTIP);
            this.pnlSearchContainer.Controls.Add(this.txbAMTFqdn);
            this.pnlSearchContainer.Controls.Add(this.txbUUID);
            this.pnlSearchContainer.Controls.Add(this.btnDoSearch);
            resources.ApplyResources(this.pnlSearchContainer, "pnlSearchContainer");
            this.pnlSearchContainer.Name = "pnlSearchContainer";
            // 
            // label4
            // 
            resources.ApplyResources(this.label4, "label4");
            this.label4.BackColor = System.Drawing.SystemColors.Window;
            this.label4.Name = "label4";
            // 
            // label3
            // 
            resources.ApplyResources(this.label3, "label3");
            this.label3.BackColor = System.Drawing.SystemColors.Window;
            this.label3.Name = "label3";
            // 
            // txbAMTIP
            // 
            this.txbAMTIP.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            resources.ApplyResources(this.txbAMTIP, "txbAMTIP");
            this.txbAMTIP.Name = "txbAMTIP";
            // 
            // txbAMTFqdn
            // 
            this.txbAMTFqdn.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            resources.ApplyResources(this.txbAMTFqdn, "txbAMTFqdn");
            this.txbAMTFqdn.Name = "txbAMTFqdn";
            // 
            // txbUUID
            // 
            this.txbUUID.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            resources.ApplyResources(this.txbUUID, "txbUUID");
            this.txbUUID.Name = "txbUUID";
            // 
            // btnDoSearch
            // 
            this.btnDoSearch.BackColor = System.Drawing.Color.White;
            resources.ApplyResources(this.btnDoSearch, "btnDoSearch");
            this.btnDoSearch.CanBeWide = false;
            this.btnDoSearch.FlatAppearance.BorderSize = 0;
            this.btnDoSearch.FlatAppearance.MouseDownBackColor = System.Drawing.Color.White;
            this.btnDoSearch.FlatAppearance.MouseOverBackColor = System.Drawing.Color.White;
            this.btnDoSearch.ForeColor = System.Drawing.Color.FromArgb(0, 59, 108);
            this.btnDoSearch.Name = "btnDoSearch";
            this.btnDoSearch.UseVisualStyleBackColor = true;
            this.btnDoSearch.Click += new System.EventHandler(this.btnDoSearch_Click);
            // 
            // splcntProfileContent
            // 
            this.splcntProfileContent.BackColor = System.Drawing.Color.Black;
            resources.ApplyResources(this.splcntProfileContent, "splcntProfileContent");
            this.splcntProfileContent.Name = "splcntProfileContent";
            // 
            // splcntProfileContent.Panel1
            // 
            this.splcntProfileContent.Panel1.BackColor = System.Drawing.Color.White;
            this.splcntProfileContent.Panel1.Controls.Add(this.tableLayoutPanel1);
            // 
            // splcntProfileContent.Panel2
            // 
            this.splcntProfileContent.Panel2.BackColor = System.Drawing.Color.White;
            this.splcntProfileContent.Panel2.Controls.Add(this.tableLayoutPanel2);
            this.splcntProfileContent.TabStop = false;
            // 
            // tableLayoutPanel1
            // 
            this.tableLayoutPanel1.BackColor = System.Drawing.Color.Transparent;
            resources.ApplyResources(this.tableLayoutPanel1, "tableLayoutPanel1");
            this.tableLayoutPanel1.Controls.Add(this.lblProfilesHeader, 0, 0);
            this.tableLayoutPanel1.Controls.Add(this.listBoxProfiles, 0, 1);
            this.tableLayoutPanel1.Name = "tableLayoutPanel1";
            // 
            // lblProfilesHeader
            // 
            this.lblProfilesHeader.BackColor = System.Drawing.Color.FromArgb(84, 144, 204);
            resources.ApplyResources(this.lblProfilesHeader, "lblProfilesHeader");
            this.lblProfilesHeader.ForeColor = System.Drawing.Color.White;
            this.lblProfilesHeader.Name = "lblProfilesHeader";
            // 
            // listBoxProfiles
            // 
            this.listBoxProfiles.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.listBoxProfiles.DrawMode = System.Windows.Forms.DrawMode.OwnerDrawVariable;
            resources.ApplyResources(this.listBoxProfiles, "listBoxProfiles");
            this.listBoxProfiles.FormattingEnabled = true;
            this.listBoxProfiles.Name = "listBoxProfiles";
            this.listBoxProfiles.SelectionMode = System.Windows.Forms.SelectionMode.MultiExtended;
            this.listBoxProfiles.SelectedIndexChanged += new System.EventHandler(this.listBoxProfiles_SelectedIndexChanged);
            this.listBoxProfiles.DoubleClick += new System.EventHandler(this.listBoxProfiles_DoubleClick);
            this.listBoxProfiles.KeyDown += new System.Windows.Forms.KeyEventHandler(this.listBoxProfiles_KeyDown);
            this.listBoxProfiles.MouseEnter += new System.EventHandler(this.ProfileEditing_General_Event);
            this.listBoxProfiles.MouseMove += new System.Windows.Forms.MouseEventHandler(this.listBoxProfiles_MouseMove);
            // 
            // tableLayoutPanel2
            // 
            resources.ApplyResources(this.tableLayoutPanel2, "tableLayoutPanel2");
            this.tableLayoutPanel2.Controls.Add(this.lblDetails, 0, 0);
            this.tableLayoutPanel2.Controls.Add(this.richTxtProfile, 0, 1);
            this.tableLayoutPanel2.Name = "tableLayoutPanel2";
            // 
            // lblDetails
            // 
            this.lblDetails.BackColor = System.Drawing.Color.FromArgb(84, 144, 204);
            resources.ApplyResources(this.lblDetails, "lblDetails");
            this.lblDetails.ForeColor = System.Drawing.Color.White;
            this.lblDetails.Name = "lblDetails";
            // 
            // richTxtProfile
            // 
            this.richTxtProfile.BackColor = System.Drawing.SystemColors.Window;
            this.richTxtProfile.BorderStyle = System.Windows.Forms.BorderStyle.None;
            resources.ApplyResources(this.richTxtProfile, "richTxtProfile");
            this.richTxtProfile.Name = "richTxtProfile";
            this.richTxtProfile.ReadOnly = true;
            this.richTxtProfile.TabStop = false;
            this.richTxtProfile.MouseClick += new System.Windows.Forms.MouseEventHandler(this.richTxtProfile_MouseClick);
            this.richTxtProfile.MouseMove += new System.Windows.Forms.MouseEventHandler(this.richTxtProfile_MouseMove);
            // 
            // pnlJobs
            // 
            this.pnlJobs.BackColor = System.Drawing.SystemColors.Control;
            resources.ApplyResources(this.pnlJobs, "pnlJobs");
            this.pnlJobs.Name = "pnlJobs";
            // 
            // pnlGreenStripe
            // 
            this.pnlGreenStripe.BackgroundImage = global::Gui.Properties.Resources.green_blue_stripe;
            resources.ApplyResources(this.pnlGreenStripe, "pnlGreenStripe");
            this.pnlGreenStripe.Name = "pnlGreenStripe";
            // 
            // gbwbJobs
            // 
            this.gbwbJobs.BackColor = System.Drawing.Color.Transparent;
            resources.ApplyResources(this.gbwbJobs, "gbwbJobs");
            this.gbwbJobs.FlatAppearance.BorderSize = 0;
            this.gbwbJobs.FlatAppearance.MouseDownBackColor = System.Drawing.Color.Transparent;
            this.gbwbJobs.FlatAppearance.MouseOverBackColor = System.Drawing.Color.Transparent;
            this.gbwbJobs.ForeColor = System.Drawing.SystemColors.HighlightText;
            this.gbwbJobs.IsSelected = false;
            this.gbwbJobs.Name = "gbwbJobs";
            this.gbwbJobs.UseVisualStyleBackColor = true;
            this.gbwbJobs.Click += new System.EventHandler(this.gbwbJobs_Click);
            // 
            // gbwbMachines
            // 
            this.gbwbMachines.BackColor = System.Drawing.Color.Transparent;
            resources.ApplyResources(this.gbwbMachines, "gbwbMachines");
            this.gbwbMachines.FlatAppearance.BorderSize = 0;
            this.gbwbMachines.FlatAppearance.MouseDownBackColor = System.Drawing.Color.Transparent;
            this.gbwbMachines.FlatAppearance.MouseOverBackColor = System.Drawing.Color.Transparent;
            this.gbwbMachines.ForeColor = System.Drawing.SystemColors.ControlText;
            this.gbwbMachines.IsSelected = true;
            this.gbwbMachines.Name = "gbwbMachines";
            this.gbwbMachines.UseVisualStyleBackColor = true;
            this.gbwbMachines.Click += new System.EventHandler(this.gbwbMachines_Click);
            // 
            // picEncryptedFile
            // 
            this.picEncryptedFile.BackColor = System.Drawing.SystemColors.Window;
            this.picEncryptedFile.Image = global::Gui.Properties.Resources.encrypt;
            resources.ApplyResources(this.picEncryptedFile, "picEncryptedFile");
            this.picEncryptedFile.Name = "picEncryptedFile";
            this.picEncryptedFile.TabStop = false;
            // 
            // lblEncryptedFile
            // 
            resources.ApplyResources(this.lblEncryptedFile, "lblEncryptedFile");
            this.lblEncryptedFile.BackColor = System.Drawing.SystemColors.Window;
            this.lblEncryptedFile.Name = "lblEncryptedFile";
            // 
            // GBEncrypted
            // 
            this.GBEncrypted.BackColor = System.Drawing.Color.White;
            this.GBEncrypted.Controls.Add(this.lblFileEncrypted);
            this.GBEncrypted.Controls.Add(this.picEncrypte);
            this.GBEncrypted.Controls.Add(this.picDecrypt);
            this.GBEncrypted.Controls.Add(this.linkLabelDecrypt);
            resources.ApplyResources(this.GBEncrypted, "GBEncrypted");
            this.GBEncrypted.Name = "GBEncrypted";
            this.GBEncrypted.TabStop = false;
            // 
            // lblFileEncrypted
            // 
            resources.ApplyResources(this.lblFileEncrypted, "lblFileEncrypted");
            this.lblFileEncrypted.Name = "lblFileEncrypted";
            // 
            // picEncrypte
            // 
            this.picEncrypte.Image = global::Gui.Properties.Resources.encrypt;
            resources.ApplyResources(this.picEncrypte, "picEncrypte");
            this.picEncrypte.Name = "picEncrypte";
            this.picEncrypte.TabStop = false;
            // 
            // picDecrypt
            // 
            this.picDecrypt.Image = global::Gui.Properties.Resources.decrypt1;
            resources.ApplyResources(this.picDecrypt, "picDecrypt");
            this.picDecrypt.Name = "picDecrypt";
            this.picDecrypt.TabStop = false;
            // 
            // linkLabelDecrypt
            // 
            resources.ApplyResources(this.linkLabelDecrypt, "linkLabelDecrypt");
            this.linkLabelDecrypt.Name = "linkLabelDecrypt";
            this.linkLabelDecrypt.TabStop = true;
            this.linkLabelDecrypt.UseCompatibleTextRendering = true;
            this.linkLabelDecrypt.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.linkLabelDecrypt_LinkClicked);
            // 
            // btnMonitoring
            // 
            this.btnMonitoring.BackColor = System.Drawing.Color.Transparent;
            resources.ApplyResources(this.btnMonitoring, "btnMonitoring");
            this.btnMonitoring.FlatAppearance.BorderSize = 0;
            this.btnMonitoring.FlatAppearance.MouseDownBackColor = System.Drawing.Color.Transparent;
            this.btnMonitoring.FlatAppearance.MouseOverBackColor = System.Drawing.Color.Transparent;
            this.btnMonitoring.ForeColor = System.Drawing.SystemColors.HighlightText;
            this.btnMonitoring.IsSelected = false;
            this.btnMonitoring.Name = "btnMonitoring";
            this.btnMonitoring.UseVisualStyleBackColor = true;
            this.btnMonitoring.Click += new System.EventHandler(this.btnMonitoring_Click);
            // 
            // btnProfiles
            // 
            this.btnProfiles.BackColor = System.Drawing.Color.Transparent;
            resources.ApplyResources(this.btnProfiles, "btnProfiles");
            this.btnProfiles.FlatAppearance.BorderSize = 0;
            this.btnProfiles.FlatAppearance.MouseDownBackColor = System.Drawing.Color.Transparent;
            this.btnProfiles.FlatAppearance.MouseOverBackColor = System.Drawing.Color.Transparent;
            this.btnProfiles.ForeColor = System.Drawing.SystemColors.ControlText;
            this.btnProfiles.IsSelected = true;
            this.btnProfiles.Name = "btnProfiles";
            this.btnProfiles.UseVisualStyleBackColor = true;
            this.btnProfiles.Click += new System.EventHandler(this.btnProfiles_Click);
            // 
            // btnBack
            // 
            this.btnBack.BackColor = System.Drawing.Color.Transparent;
            resources.ApplyResources(this.btnBack, "btnBack");
            this.btnBack.FlatAppearance.BorderSize = 0;
            this.btnBack.FlatAppearance.MouseDownBackColor = System.Drawing.Color.Transparent;
            this.btnBack.FlatAppearance.MouseOverBackColor = System.Drawing.Color.Transparent;
            this.btnBack.ForeColor = System.Drawing.Color.FromArgb(0, 59, 108);
            this.btnBack.Name = "btnBack";
            this.btnBack.UseVisualStyleBackColor = true;
            this.btnBack.Click += new System.EventHandler(this.btnBack_Click);
            // 
            // pnlContent
            // 
            this.pnlContent.BackgroundImage = global::Gui.Properties.Resources.background;
            resources.ApplyResources(this.pnlContent, "pnlContent");
            this.pnlContent.Controls.Add(this.panel4);
            this.pnlContent.Controls.Add(this.pnlProfileAndJobs);
            this.pnlContent.Controls.Add(this.pnlSystemsCollections);
            this.pnlContent.Controls.Add(this.pnlSystems);
            this.pnlContent.Name = "pnlContent";
            // 
            // panel4
            // 
            this.panel4.BackColor = System.Drawing.Color.FromArgb(84, 144, 204);
            this.panel4.Controls.Add(this.lblVer);
            this.panel4.Controls.Add(this.lblMode1);
            resources.ApplyResources(this.panel4, "panel4");
            this.panel4.Name = "panel4";
            // 
            // lblVer
            // 
            resources.ApplyResources(this.lblVer, "lblVer");
            this.lblVer.BackColor = System.Drawing.Color.Transparent;
            this.lblVer.ForeColor = System.Drawing.Color.FromArgb(250, 249, 249);
            this.lblVer.Name = "lblVer";
            // 
            // lblMode1
            // 
            resources.ApplyResources(this.lblMode1, "lblMode1");
            this.lblMode1.BackColor = System.Drawing.Color.Transparent;
            this.lblMode1.ForeColor = System.Drawing.Color.FromArgb(250, 249, 249);
            this.lblMode1.Name = "lblMode1";
            // 
            // pnlProfileAndJobs
            // 
            this.pnlProfileAndJobs.BackColor = System.Drawing.Color.Transparent;
            this.pnlProfileAndJobs.BackgroundImage = global::Gui.Properties.Resources.grid4;
            resources.ApplyResources(this.pnlProfileAndJobs, "pnlProfileAndJobs");
            this.pnlProfileAndJobs.Controls.Add(this.btnShowSystems);
            this.pnlProfileAndJobs.Controls.Add(this.picStop);
            this.pnlProfileAndJobs.Controls.Add(this.picPlay);
            this.pnlProfileAndJobs.Controls.Add(this.pictureBox6);
            this.pnlProfileAndJobs.Controls.Add(this.pictureBox3);
            this.pnlProfileAndJobs.Controls.Add(this.btnExport2XML);
            this.pnlProfileAndJobs.Controls.Add(this.btnEdit);
            this.pnlProfileAndJobs.Controls.Add(this.btndelete);
            this.pnlProfileAndJobs.Controls.Add(this.btnDuplicate);
            this.pnlProfileAndJobs.Controls.Add(this.btnNew);
            this.pnlProfileAndJobs.Name = "pnlProfileAndJobs";
            // 
            // pictureBox6
            // 
            this.pictureBox6.Image = global::Gui.Properties.Resources.screen2_divider;
            resources.ApplyResources(this.pictureBox6, "pictureBox6");
            this.pictureBox6.Name = "pictureBox6";
            this.pictureBox6.TabStop = false;
            // 
            // pictureBox3
            // 
            this.pictureBox3.Image = global::Gui.Properties.Resources.screen2_divider;
            resources.ApplyResources(this.pictureBox3, "pictureBox3");
            this.pictureBox3.Name = "pictureBox3";
            this.pictureBox3.TabStop = false;
            // 
            // btnExport2XML
            // 
            this.btnExport2XML.BackColor = System.Drawing.Color.Transparent;
            resources.ApplyResources(this.btnExport2XML, "btnExport2XML");
            this.btnExport2XML.FlatAppearance.BorderSize = 0;
            this.btnExport2XML.FlatAppearance.MouseDownBackColor = System.Drawing.Color.Transparent;
            this.btnExport2XML.FlatAppearance.MouseOverBackColor = System.Drawing.Color.Transparent;
            this.btnExport2XML.ForeColor = System.Drawing.Color.FromArgb(0, 59, 108);
            this.btnExport2XML.Image = global::Gui.Properties.Resources.xml2;
            this.btnExport2XML.Name = "btnExport2XML";
            this.btnExport2XML.UseVisualStyleBackColor = true;
            this.btnExport2XML.Click += new System.EventHandler(this.btnExport2XML_Click);
            // 
            // pnlSystemsCollections
            // 
            this.pnlSystemsCollections.BackColor = System.Drawing.Color.Transparent;
            resources.ApplyResources(this.pnlSystemsCollections, "pnlSystemsCollections");
            this.pnlSystemsCollections.Controls.Add(this.btnSearch);
            this.pnlSystemsCollections.Controls.Add(this.pnlGradientForButtons2);
            this.pnlSystemsCollections.Controls.Add(this.pnlCollectionDGVContainer);
            this.pnlSystemsCollections.Controls.Add(this.btnCollections);
            this.pnlSystemsCollections.Name = "pnlSystemsCollections";
            // 
            // btnSearch
            // 
            this.btnSearch.BackgroundImage = global::Gui.Properties.Resources.blue_tab;
            resources.ApplyResources(this.btnSearch, "btnSearch");
            this.btnSearch.FlatAppearance.BorderSize = 0;
            this.btnSearch.ForeColor = System.Drawing.Color.White;
            this.btnSearch.Name = "btnSearch";
            this.btnSearch.UseVisualStyleBackColor = false;
            this.btnSearch.Click += new System.EventHandler(this.btnSearch_Click);
            this.btnSearch.MouseEnter += new System.EventHandler(this.btnSearch_MouseEnter);
            this.btnSearch.MouseLeave += new System.EventHandler(this.btnSearch_MouseLeave);
            // 
            // pnlGradientForButtons2
            // 
            resources.ApplyResources(this.pnlGradientForButtons2, "pnlGradientForButtons2");
            this.pnlGradientForButtons2.Name = "pnlGradientForButtons2";
            // 
            // pnlCollectionDGVContainer
            // 
            this.pnlCollectionDGVContainer.BackColor = System.Drawing.Color.White;
            resources.ApplyResources(this.pnlCollectionDGVContainer, "pnlCollectionDGVContainer");
            this.pnlCollectionDGVContainer.Name = "pnlCollectionDGVContainer";
            // 
            // btnCollections
            // 
            this.btnCollections.BackgroundImage = global::Gui.Properties.Resources.CHOSEN_tab_;
            resources.ApplyResources(this.btnCollections, "btnCollections");
            this.btnCollections.FlatAppearance.BorderSize = 0;
            this.btnCollections.ForeColor = System.Drawing.Color.Black;
            this.btnCollections.Name = "btnCollections";
            this.btnCollections.UseVisualStyleBackColor = false;
            this.btnCollections.Click += new System.EventHandler(this.btnCollections_Click);
            this.btnCollections.MouseEnter += new System.EventHandler(this.btnCollections_MouseEnter);
            this.btnCollections.MouseLeave += new System.EventHandler(this.btnCollections_MouseLeave);
            // 
            // pnlSystems
            // 
            this.pnlSystems.BackColor = System.Drawing.Color.Transparent;
            resources.ApplyResources(this.pnlSystems, "pnlSystems");
            this.pnlSystems.Controls.Add(this.lblMachinesTitle);
            this.pnlSystems.Controls.Add(this.pnlGradientForButtons1);
            this.pnlSystems.Controls.Add(this.pnlPlatformDGVContainer);
            this.pnlSystems.Name = "pnlSystems";
            // 
            // lblMachinesTitle
            // 
            resources.ApplyResources(this.lblMachinesTitle, "lblMachinesTitle");
            this.lblMachinesTitle.BackColor = System.Drawing.Color.Transparent;
            this.lblMachinesTitle.ForeColor = System.Drawing.Color.White;
            this.lblMachinesTitle.Name = "lblMachinesTitle";
            // 
            // pnlGradientForButtons1
            // 
            resources.ApplyResources(this.pnlGradientForButtons1, "pnlGradientForButtons1");
            this.pnlGradientForButtons1.Name = "pnlGradientForButtons1";
            // 
            // pnlPlatformDGVContainer
            // 
            this.pnlPlatformDGVContainer.BackColor = System.Drawing.Color.White;
            this.pnlPlatformDGVContainer.Controls.Add(this.splcntnrPlatforms);
            resources.ApplyResources(this.pnlPlatformDGVContainer, "pnlPlatformDGVContainer");
            this.pnlPlatformDGVContainer.Name = "pnlPlatformDGVContainer";
            // 
            // splcntnrPlatforms
            // 
            this.splcntnrPlatforms.BackColor = System.Drawing.Color.Black;
            resources.ApplyResources(this.splcntnrPlatforms, "splcntnrPlatforms");
            this.splcntnrPlatforms.Name = "splcntnrPlatforms";
            // 
            // splcntnrPlatforms.Panel1
            // 
            this.splcntnrPlatforms.Panel1.BackColor = System.Drawing.Color.White;
            // 
            // splcntnrPlatforms.Panel2
            // 
            this.splcntnrPlatforms.Panel2.BackColor = System.Drawing.Color.White;
            this.splcntnrPlatforms.TabStop = false;
            // 
            // PicBServer
            // 
            this.PicBServer.BackColor = System.Drawing.Color.Transparent;
            this.PicBServer.Image = global::Gui.Properties.Resources.server4;
            resources.ApplyResources(this.PicBServer, "PicBServer");
            this.PicBServer.Name = "PicBServer";
            this.PicBServer.TabStop = false;
            // 
            // btnBrowse
            // 
            this.btnBrowse.BackColor = System.Drawing.Color.Transparent;
            resources.ApplyResources(this.btnBrowse, "btnBrowse");
            this.btnBrowse.FlatAppearance.BorderSize = 0;
            this.btnBrowse.FlatAppearance.MouseDownBackColor = System.Drawing.Color.Transparent;
            this.btnBrowse.FlatAppearance.MouseOverBackColor = System.Drawing.Color.Transparent;
            this.btnBrowse.ForeColor = System.Drawing.Color.FromArgb(0, 59, 108);
            this.btnBrowse.Name = "btnBrowse";
            this.btnBrowse.UseVisualStyleBackColor = true;
            this.btnBrowse.Click += new System.EventHandler(this.btnBrows_Click);
            this.btnBrowse.Leave += new System.EventHandler(this.btnBrowse_Leave);
            this.btnBrowse.PreviewKeyDown += new System.Windows.Forms.PreviewKeyDownEventHandler(this.btnBrowse_PreviewKeyDown);
            // 
            // txtFolder
            // 
            resources.ApplyResources(this.txtFolder, "txtFolder");
            this.txtFolder.Name = "txtFolder";
            this.txtFolder.TextChanged += new System.EventHandler(this.txtFolder_TextChanged);
            this.txtFolder.KeyDown += new System.Windows.Forms.KeyEventHandler(this.txtFolder_KeyDown);
            this.txtFolder.Leave += new System.EventHandler(this.txtFolder_Leave);
            this.txtFolder.PreviewKeyDown += new System.Windows.Forms.PreviewKeyDownEventHandler(this.txtFolder_PreviewKeyDown);
            // 
            // lblProfileFolder
            // 
            resources.ApplyResources(this.lblProfileFolder, "lblProfileFolder");
            this.lblProfileFolder.BackColor = System.Drawing.Color.Transparent;
            this.lblProfileFolder.ForeColor = System.Drawing.Color.FromArgb(250, 249, 249);
            this.lblProfileFolder.Name = "lblProfileFolder";
            // 
            // fddTools
            // 
            this.fddTools.BackColor = System.Drawing.Color.Transparent;
            resources.ApplyResources(this.fddTools, "fddTools");
            this.fddTools.ForeColor = System.Drawing.Color.FromArgb(0, 59, 108);
            this.fddTools.Icon = Gui.Properties.Resources.toolssmaller;
            this.fddTools.Name = "fddTools";
            this.fddTools.TitleText = "Tools";
            // 
            // helpBtnUC1
            // 
            resources.ApplyResources(this.helpBtnUC1, "helpBtnUC1");
            this.helpBtnUC1.BackColor = System.Drawing.Color.Transparent;
            this.helpBtnUC1.HelpPath = null;
            this.helpBtnUC1.Name = "helpBtnUC1";
            // 
            // ProfileEditing
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackgroundImage = global::Gui.Properties.Resources.top_header_blue_strip;
            this.Controls.Add(this.pnlGreenStripe);
            this.Controls.Add(this.gbwbJobs);
            this.Controls.Add(this.gbwbMachines);
            this.Controls.Add(this.fddTools);
            this.Controls.Add(this.picEncryptedFile);
            this.Controls.Add(this.lblEncryptedFile);
            this.Controls.Add(this.GBEncrypted);
            this.Controls.Add(this.btnMonitoring);
            this.Controls.Add(this.btnProfiles);
            this.Controls.Add(this.btnBack);
            this.Controls.Add(this.pnlContent);
            this.Controls.Add(this.helpBtnUC1);
            this.Controls.Add(this.PicBServer);
            this.Controls.Add(this.btnBrowse);
            this.Controls.Add(this.txtFolder);
            this.Controls.Add(this.lblProfileFolder);
            this.DoubleBuffered = true;
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
            this.Name = "ProfileEditing";
            this.ShowInTaskbar = true;
            this.Enter += new System.EventHandler(this.ProfileEditing_General_Event);
            this.MouseClick += new System.Windows.Forms.MouseEventHandler(this.ProfileEditing_General_Event);
            this.MouseEnter += new System.EventHandler(this.ProfileEditing_General_Event);
            this.MouseLeave += new System.EventHandler(this.ProfileEditing_General_Event);
            this.MouseMove += new System.Windows.Forms.MouseEventHandler(this.ProfileEditing_General_Event);
            ((System.ComponentModel.ISupportInitialize)(this.picStop)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.picPlay)).EndInit();
            this.pnlSearchContainer.ResumeLayout(false);
            this.pnlSearchContainer.PerformLayout();
            this.splcntProfileContent.Panel1.ResumeLayout(false);
            this.splcntProfileContent.Panel2.ResumeLayout(false);
            this.splcntProfileContent.ResumeLayout(false);
            this.tableLayoutPanel1.ResumeLayout(false);
            this.tableLayoutPanel2.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.picEncryptedFile)).EndInit();
            this.GBEncrypted.ResumeLayout(false);
            this.GBEncrypted.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.picEncrypte)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.picDecrypt)).EndInit();
            this.pnlContent.ResumeLayout(false);
            this.panel4.ResumeLayout(false);
            this.panel4.PerformLayout();
            this.pnlProfileAndJobs.ResumeLayout(false);
            this.pnlProfileAndJobs.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox6)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox3)).EndInit();
            this.pnlSystemsCollections.ResumeLayout(false);
            this.pnlSystems.ResumeLayout(false);
            this.pnlSystems.PerformLayout();
            this.pnlPlatformDGVContainer.ResumeLayout(false);
            this.splcntnrPlatforms.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.PicBServer)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        private System.ComponentModel.IContainer components;
        private Label lblProfileFolder;
        private AMT_MediumOuterButton btnNew;
        private AMT_MediumOuterButton btnDuplicate;
        private AMT_MediumOuterButton btndelete;
        private AMT_MediumOuterButton btnEdit;
        /// <summary>
        /// Owner-drawn list with extended multi-selection; its items mirror profilesList in order.
        /// </summary>
        private GroupListBox listBoxProfiles;
        private TextBox txtFolder;
        private AMT_SmallOuterButton btnBrowse;
        private AMT_WideOuterButton btnExport2XML;
        private SplitContainer splcntProfileContent;
        private SplitContainer splcntnrPlatforms;
        private ToolTip toolTip1;
        private PictureBox PicBServer;
        private Panel pnlProfileAndJobs;
        private Panel pnlPlatformDGVContainer;
        private Panel pnlJobs;
        private Panel pnlCollectionDGVContainer;
        private Panel pnlSearchContainer;
        private Panel pnlGradientForButtons1;
        private Panel pnlGradientForButtons2;
        private Panel pnlSystems;
        private Panel pnlSystemsCollections;
        private Label label1;
        private Label lblFileEncrypted;
        private LinkLabel linkLabelDecrypt;
        private PictureBox pictureBox3;
        private RichTextBox richTxtProfile;
        private PictureBox pictureBox6;
        private PictureBox picEncrypte;
        private PictureBox picDecrypt;
        private GroupBox GBEncrypted;
        private Label lblEncryptedFile;
        private PictureBox picEncryptedFile;
        private TableLayoutPanel tableLayoutPanel1;
        private TableLayoutPanel tableLayoutPanel2;
        private Label lblProfilesHeader;
        private Label lblDetails;
        private AMT_OuterButton btnBack;
        private Label lblMode1;
        private HelpBtnUC helpBtnUC1;
           
        private FancyDropDown fddTools;         // this button will contain the Tools dropdown menu

        private Panel pnlContent;               //Encapsulates the entire inner panel.
        Panel pnlGreenStripe;
        AMT_GreenBlueWideOuterButton btnProfiles;
        Panel panel4;
        AMT_GreenBlueWideOuterButton btnMonitoring;
        Label lblMachinesTitle;
        Button btnCollections;
        Button btnSearch;
        private Label label3;
        private Label label4;
        private TextBox txbAMTIP;
        private TextBox txbAMTFqdn;
        private TextBox txbUUID;
        private AMT_InnerButton btnDoSearch;
        AMT_GreenBlueWideOuterButton gbwbMachines;
        AMT_GreenBlueWideOuterButton gbwbJobs;
        PictureBox picStop;
        PictureBox picPlay;
        AMT_MediumOuterButton btnShowSystems;
        Label lblVer;
        #endregion

        #region behaviors

        /// <summary>
        /// Strategy base for the views. Each view overrides the abstract list operations; the
        /// virtual Allow methods default to disabled, except delete, and the UI hooks default to
        /// doing nothing, so the form can call any hook without checking which view is current.
        /// Enabled starts false and is switched on by the form's view handlers.
        /// </summary>
        private abstract class Behavior
        {
            /// <summary>
            /// The form this behaviour drives; fixed at construction, so a singleton keeps pointing
            /// at the first form it was created for.
            /// </summary>
            protected ProfileEditing myParent;
            public abstract void Add();
            public abstract void Duplicate();
            public abstract void Edit();
            public abstract void Delete();
            public abstract void ListBoxSelectedIndexChanged(object obj);
            public abstract void RefreshItems(bool keepCurrent, bool force);
            public abstract void RetrieveItems();
            public abstract void LoadLayout();

            protected Behavior(ProfileEditing p)
            {
                myParent = p;
                Enabled = false;
            }

            public bool Enabled { get; set; }

            public virtual bool AllowDelete()
            {
                // Delete is allowed when something is selected and the selected item is a Profile.
                return myParent.listBoxProfiles.SelectedIndex > -1 && myParent.listBoxProfiles.SelectedItem is Profile;
            }
            public virtual bool AllowStart()
            {
                return false;
            }
            public virtual bool AllowView()
            {
                return false;
            }
            public virtual bool AllowStop()
            {
                return false;
            }
            public virtual bool AllowEdit()
            {
                return false;
            }
            public virtual void ExportProfile2XML() { }
            public virtual void txtFolder_TextChanged() { }
            public virtual void btnBrows_Click() { }
            public virtual void linkLabelDecrypt_LinkClicked() { }
            public virtual void txtFolder_Leave() { }
            public virtual void txtFolder_KeyDown(object sender, KeyEventArgs e) { }
            public virtual void btnBrowse_Leave() { }
            public virtual void txtFolder_PreviewKeyDown(object sender, PreviewKeyDownEventArgs e) { }
            public virtual void btnBrowse_PreviewKeyDown(object sender, PreviewKeyDownEventArgs e) { }
            public virtual void fiveMinuteTimer_Tick() { }
            public virtual void restartTimer() { }
            public virtual void tabChanged(int tabNum) { }
            public virtual void tabHover(int tabNum, bool enter) { }
            public virtual void search() { }
            public virtual void play() { }
            public virtual void stop() { }
            public virtual void view() { }

            /// <summary>
            /// Shows the metadata dialog with the form's plug-in list; returns true only when the
            /// user closes it with OK.
            /// </summary>
            protected bool ShowProfileMetadataForm(ProfileMetadata p, bool isWmiProfile, bool isAlone = false)
            {
                ProfileMetadataForm metadataForm = new ProfileMetadataForm(p, myParent.Plugins, isWmiProfile, isAlone);
                if (metadataForm.ShowDialog() != DialogResult.OK)
                {
                    return false;
                }
                return true;
            }
        }

        /// <summary>
        /// Shared base for the service-backed views. Each instance owns a 20-second connection
        /// timer that starts in the constructor and runs whether or not the view is enabled;
        /// subclasses decide what a tick does, mostly through timerTicked. lastError and hasError
        /// hold the last refresh failure reported by the grids or the profile loader.
        /// </summary>
        private abstract class RCSBehavior : Behavior
        {
            private System.Windows.Forms.Timer connectionTimer;
            protected string lastError;
            protected bool hasError;

            protected RCSBehavior(ProfileEditing p) : base(p)
            {
                connectionTimer = new System.Windows.Forms.Timer();
                connectionTimer.Interval = 20000;
                connectionTimer.Tick += new EventHandler(connection_timer_Tick);
                connectionTimer.Enabled = true;
            }

            public string GetRefreshError(string listType)
            {
                // Prefixes the stored error with a localised failure line naming listType.
                return string.Format(Localised.Failed_to_get_list_of__0__, listType) + Environment.NewLine + lastError;
            }

            protected AMT_Lable GetRefreshErrorLabel(string refreshType)
            {
                // Returns null when no error is stored; otherwise a new auto-sized label that the
                // caller places and later removes.
                if (string.IsNullOrEmpty(lastError))
                {
                    return null;
                }
                AMT_Lable errorLabel = new AMT_Lable();
                errorLabel.AutoSize = true;
                errorLabel.Text = GetRefreshError(refreshType);
                return errorLabel;
            }

            /// <summary>
            /// Used as the grids' error callback; an unspecified error clears lastError so an
            /// earlier failure does not linger.
            /// </summary>
            public void recordRefreshError(bool errorSpecified, string error)
            {
                hasError = errorSpecified;
                lastError = errorSpecified ? error : string.Empty;
            }

            private bool isWMIManagerConnected()
            {
                // Checks the systems connection when that login exists, otherwise the editor
                // connection.
                if (WMIManager.SystemsMeForStatus.LoggedIn)
                {
                    return WMIManager.SystemsMeForStatus.Connected;
                }
                return WMIManager.EditorMeForStatus.Connected;
            }

            /// <summary>
            /// Hides the XML folder controls, shows whether the local service or a remote one (by
            /// FQDN) is connected, then forces a refresh. The mode text is left as it was when
            /// there is no connection.
            /// </summary>
            public override void LoadLayout()
            {
                myParent.txtFolder.Visible = myParent.lblProfileFolder.Visible = myParent.PicBServer.Visible = false;
                myParent.txtFolder.ReadOnly = true;
                myParent.btnBrowse.Visible = myParent.btnBrowse.Enabled = myParent.txtFolder.Enabled = false;
                if (isWMIManagerConnected())
                {
                    if (!WMIManager.RemoteDomain && !WMIManager.Workgroup)
                    {
                        myParent.lblMode1.Text = Localised.Connected_to_service_running_on_local_machine_;
                    }
                    else
                    {
                        myParent.lblMode1.Text = string.Format(Localised.Connected_to_service_running_on__0__, WMIManager.FQDN);
                    }
                }
                RefreshItems(false, true);
            }

            protected virtual void connection_timer_Tick(object sender, EventArgs e)
            {
            }

            /// <summary>
            /// Connection watchdog run from each subclass tick. It does nothing during login,
            /// pauses its own timer so modal message boxes shown below cannot let another tick run
            /// inside this one, pings the service while the user is active, and reacts only to a
            /// change of the shared connected flag and only in the enabled view, so one notice is
            /// shown per change.
            /// </summary>
            protected void timerTicked()
            {
                if (WMIManager.InLogin)
                {
                    return;
                }
                connectionTimer.Enabled = false;
                if (myParent.awake)
                {
                    string pingError;
                    ProfileTableModel.Ping(out pingError);
                }
                if (isWMIManagerConnected())
                {
                    if (!connected && Enabled)
                    {
                        // Restored: the flag is set before the message box so no other tick
                        // repeats the notice; buttons are recomputed and the list reloaded.
                        connected = true;
                        AMT_SW_GUI.MessageManager.ShowMessage(Localised.CONNECTION_RESTORED, Localised.CONNECTION_RESTORED_CAP, myParent);
                        myParent.lblMode1.Text = !WMIManager.RemoteDomain && !WMIManager.Workgroup ? Localised.Connected_to_service_running_on_local_machine_ : string.Format(Localised.Connected_to_service_running_on__0__, WMIManager.FQDN);
                        myParent.EnableButtons();
                        myParent.enableBtnNew(true);
                        RefreshItems(false, true);
                    }
                }
                else if (connected && Enabled)
                {
                    // Lost: New is disabled and a forced refresh records the failure for the error
                    // label.
                    connected = false;
                    AMT_SW_GUI.MessageManager.ShowErrorMessage(Localised.LOST_CONNECTION_TO_SERVICE, Localised.LOST_CONNECTION_TO_SERVICE_CAP, myParent);
                    myParent.lblMode1.Text = !WMIManager.RemoteDomain && !WMIManager.Workgroup ? Localised.Lost_connection_to_service_on_local_machine_ : string.Format(Localised.Lost_connection_to_service_running_on__0__, WMIManager.FQDN);
                    myParent.EnableButtons();
                    myParent.enableBtnNew(false);
                    RefreshItems(false, true);
                }
                // The timer is re-enabled only after all handling, including any message box, has
                // finished.
                connectionTimer.Enabled = true;
            }
        }

        /// <summary>
        /// Profiles stored as XML files in a chosen folder. Each forced refresh rebuilds the list
        /// from the folder; encrypted files are listed unloaded until decrypted, and passwords
        /// entered are cached by path in a static dictionary until the five-minute idle tick clears
        /// them. Folder validation decides whether New is enabled.
        /// </summary>
        private class XMLProfilesBehavior : Behavior
        {
            /// <summary>
            /// Set when focus leaves txtFolder or btnBrowse by Tab, so that the following Leave
            /// skips validation; the Leave handler clears it again.
            /// </summary>
            private bool SelectPathControlsFocused;
            private static XMLProfilesBehavior instance;
            /// <summary>
            /// Result of the last folder validation; txtFolder_TextChanged re-enables New when an
            /// existing folder follows a failed validation.
            /// </summary>
            private static bool isFolderPathValid = true;
            /// <summary>
            /// Static, so cached passwords outlive a form instance; keyed by full file path.
            /// </summary>
            private static Dictionary<string, SecureString> DicProfilesPassword = new Dictionary<string, SecureString>();
            private static readonly object instanceLock = new object();

            protected XMLProfilesBehavior(ProfileEditing p) : base(p)
            {
            }

            /// <summary>
            /// Returns the single instance, created for the first form passed in; later calls
            /// ignore p.
            /// </summary>
            public static XMLProfilesBehavior Me(ProfileEditing p)
            {
                lock (instanceLock)
                {
                    return instance ?? (instance = new XMLProfilesBehavior(p));
                }
            }

            /// <summary>
            /// Hides the service-only controls, restores the last used folder or creates and uses
            /// an SCS Profiles folder in the user's Documents folder, and reduces the Tools menu to
            /// the USB entry. When the text changes, setting txtFolder.Text raises TextChanged,
            /// which refreshes the list and saves the folder.
            /// </summary>
            public override void LoadLayout()
            {
                myParent.btnShowSystems.Visible = myParent.picPlay.Visible = myParent.picStop.Visible = false;
                myParent.btnExport2XML.Visible = false;
                myParent.PicBServer.Image = Gui.Properties.Resources.xml_yellow_folder;
                myParent.btnBrowse.Visible = true;
                myParent.txtFolder.ReadOnly = false;
                myParent.gbwbMachines.Visible = myParent.gbwbJobs.Visible = myParent.btnMonitoring.Visible = myParent.btnProfiles.Visible = false;
                myParent.lblProfileFolder.Text = Localised.PROFILE_FOLDER;
                string lastFolder = ConfigManager.Me.GetParam(myParent.userpath, "LastProfilesFolder");
                if (string.IsNullOrEmpty(lastFolder))
                {
                    string defaultFolder = System.IO.Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.Personal), "SCS Profiles");
                    if (!Directory.Exists(defaultFolder))
                    {
                        Directory.CreateDirectory(defaultFolder);
                    }
                    myParent.txtFolder.Text = defaultFolder;
                }
                else
                {
                    myParent.txtFolder.Text = lastFolder;
                }
                myParent.fddTools.clearItems();
                myParent.fddTools.addItem(myParent.manualUSB);
                myParent.fddTools.RefreshItems();
                myParent.txtFolder.Enabled = true;
                myParent.btnBrowse.Enabled = true;
                myParent.pnlProfileAndJobs.Controls.Add(myParent.splcntProfileContent);
            }

            /// <summary>
            /// Shows the encrypted-file indicator when the profile has a non-empty password, then
            /// writes the preview into the rich text box.
            /// </summary>
            private void FillProfileTextSetEncryptCtrls(Profile profile)
            {
                XMLFileProfile xmlProfile = (XMLFileProfile)profile;
                if (string.IsNullOrEmpty(SecureStringUtil.SecureStr2String(xmlProfile.Passsword2EncryptFile)))
                {
                    myParent.lblEncryptedFile.Visible = false;
                    myParent.picEncryptedFile.Visible = false;
                }
                else
                {
                    myParent.lblEncryptedFile.Visible = true;
                    myParent.picEncryptedFile.Visible = true;
                }
                ProfilePreviewInRichtxt.FillProfileText(myParent.richTxtProfile, profile);
            }

            public override bool AllowEdit()
            {
                // Edit and duplicate need exactly one selected profile.
                return AllowDelete() && myParent.listBoxProfiles.SelectedItems.Count == 1;
            }

            /// <summary>
            /// For an encrypted file that is not yet loaded the decrypt prompt replaces the
            /// preview; a file deleted outside the program triggers a full reload instead.
            /// </summary>
            public override void ListBoxSelectedIndexChanged(object profile)
            {
                if (profile == null)
                {
                    showDecryptControls(false);
                    myParent.richTxtProfile.Clear();
                    return;
                }
                XMLFileProfile xmlProfile = (XMLFileProfile)profile;
                if (File.Exists(xmlProfile.Path))
                {
                    if (xmlProfile.ProfileWasLoaded || !SCSEncryption.isProfileXMLFileEncrypted(xmlProfile.Path))
                    {
                        showDecryptControls(false);
                        FillProfileTextSetEncryptCtrls(xmlProfile);
                        return;
                    }
                    showDecryptControls(true);
                    return;
                }
                RefreshItems(false, true);
            }

            /// <summary>
            /// Deletes every selected file after one confirmation. An UnauthorizedAccessException
            /// stops at that file, shows the error and returns before the refresh, so files already
            /// deleted stay listed until the next refresh; other exceptions propagate.
            /// </summary>
            public override void Delete()
            {
                if (myParent.listBoxProfiles.SelectedIndex <= -1 || !(myParent.listBoxProfiles.SelectedItem is Profile))
                {
                    return;
                }
                if (DialogResult.Yes != AMT_SW_GUI.MessageManager.ShowWarningMessage(Localised.DELETE_PROFILES_APPROVE, Localised.DELETE_CONFIRMATION, MessageBoxButtons.YesNo))
                {
                    return;
                }
                foreach (object item in myParent.listBoxProfiles.SelectedItems)
                {
                    string path = ((XMLFileProfile)item).Path;
                    try
                    {
                        File.Delete(path);
                    }
                    catch (UnauthorizedAccessException e)
                    {
                        AMT_SW_GUI.MessageManager.ShowErrorMessage(e.Message, string.Format(Localised.FAIL_DELETE_PROFILE_CAPTION, ((XMLFileProfile)myParent.listBoxProfiles.SelectedItem).FileName), myParent);
                        return;
                    }
                }
                RefreshItems(false, true);
                myParent.restartTimer();
            }

            /// <summary>
            /// Edits a copy of the selected profile in the wizard. The five-minute timer is stopped
            /// so cached passwords cannot be cleared mid-edit and is started again on each exit
            /// after the copy is made. Encrypted files are decrypted first, and a missing file
            /// triggers a reload instead. On OK the result is saved under the original path and
            /// replaces the list entry.
            /// </summary>
            public override void Edit()
            {
                myParent.fiveMinuteTimer.Stop();
                int index = myParent.listBoxProfiles.SelectedIndex;
                if (index < 0)
                {
                    return;
                }
                if ((object)myParent.profilesList[index] == null)
                {
                    return;
                }
                XMLFileProfile selected = (XMLFileProfile)myParent.profilesList[index];
                XMLFileProfile profile = new XMLFileProfile();
                profile.Clone(selected);
                if (File.Exists(profile.Path))
                {
                    // Load state and password are carried over explicitly after Clone so an
                    // already decrypted profile is not prompted for again.
                    profile.ProfileWasLoaded = selected.ProfileWasLoaded;
                    profile.Passsword2EncryptFile = selected.Passsword2EncryptFile;
                    if (!profile.ProfileWasLoaded && SCSEncryption.isProfileXMLFileEncrypted(profile.Path) && !DecryptXMLFile(ref profile))
                    {
                        myParent.fiveMinuteTimer.Start();
                        return;
                    }
                }
                else
                {
                    RefreshItems(false, true);
                    myParent.fiveMinuteTimer.Start();
                    return;
                }
                // WizardFlow.WIPProfile is the shared slot that the wizard reads and writes; it is
                // cleared after the wizard closes.
                WizardFlow.WIPProfile = profile;
                Database.Me.WIPEncryptPassword = profile.Passsword2EncryptFile;
                string error = "";
                // PathBeforeEdit records the file the profile came from before the wizard runs.
                profile.PathBeforeEdit = profile.Path;
                SylaVex.Utils.Utils.SetDefaultCursor();
                if (!ShowProfileMetadataForm(profile, false, false))
                {
                    myParent.fiveMinuteTimer.Start();
                    return;
                }
                ProfileWizardForm wizard = new ProfileWizardForm(false, true);
                if (wizard.ShowDialog() == DialogResult.OK)
                {
                    XMLFileProfile editedProfile = (XMLFileProfile)WizardFlow.WIPProfile;
                    try
                    {
                        // The name becomes the file name with its extension; if path handling
                        // throws, the full path is used instead.
                        editedProfile.Name = System.IO.Path.GetFileName(editedProfile.Path = profile.Path);
                    }
                    catch (Exception)
                    {
                        editedProfile.Name = editedProfile.Path;
                    }
                    editedProfile.Passsword2EncryptFile = Database.Me.WIPEncryptPassword;
                    if (ProfileXMLTableModel.SetProfile(ref editedProfile, ref error))
                    {
                        FillProfileTextSetEncryptCtrls(profile);
                        myParent.profilesList[index] = editedProfile;
                    }
                    else
                    {
                        AMT_SW_GUI.MessageManager.ShowErrorMessage(Localised.FOLDER_ACCESS_DENIED, Localised.PROFILE_FOLDER, myParent);
                    }
                    RefreshItems(true, true);
                }
                WizardFlow.WIPProfile = null;
                wizard.CloseSubs();
                wizard.Dispose();
                myParent.fiveMinuteTimer.Start();
            }

            /// <summary>
            /// Creates a new profile through the metadata form and the wizard once the folder is
            /// known to exist and be writable. The empty work-in-progress password means
            /// unencrypted unless the wizard sets one; the final password is cached by path so the
            /// new file opens without a prompt. The list is reloaded whatever the outcome.
            /// </summary>
            public override void Add()
            {
                string error = string.Empty;
                myParent.fiveMinuteTimer.Stop();
                if (txtFolderPathValidation())
                {
                    WizardFlow.WIPProfile = new XMLFileProfile();
                    Database.Me.WIPEncryptPassword = SecureStringUtil.String2SecureStr(string.Empty);
                    XMLFileProfile profile = (XMLFileProfile)WizardFlow.WIPProfile;
                    if (!ShowProfileMetadataForm(profile, false, false))
                    {
                        myParent.fiveMinuteTimer.Start();
                        return;
                    }
                    ProfileWizardForm wizard = new ProfileWizardForm(true, true);
                    if (wizard.ShowDialog() == DialogResult.OK)
                    {
                        profile.Passsword2EncryptFile = Database.Me.WIPEncryptPassword;
                        if (!ProfileXMLTableModel.SetProfile(ref profile, ref error))
                        {
                            FillProfileTextSetEncryptCtrls(profile);
                            AMT_SW_GUI.MessageManager.ShowErrorMessage(Localised.FOLDER_ACCESS_DENIED, Localised.PROFILE_FOLDER, myParent);
                        }
                    }
                    if (!string.IsNullOrEmpty(profile.Path))
                    {
                        if (!DicProfilesPassword.ContainsKey(profile.Path))
                        {
                            DicProfilesPassword.Add(profile.Path, profile.Passsword2EncryptFile);
                        }
                        else
                        {
                            DicProfilesPassword[profile.Path] = profile.Passsword2EncryptFile;
                        }
                    }
                    WizardFlow.WIPProfile = null;
                    wizard.CloseSubs();
                    wizard.Dispose();
                }
                RefreshItems(false, true);
                myParent.fiveMinuteTimer.Start();
            }

            /// <summary>
            /// Saves a copy of the selected file under a free copy name in the current folder,
            /// encrypted with the current work-in-progress password.
            /// </summary>
            public override void Duplicate()
            {
                XMLFileProfile source = (XMLFileProfile)myParent.listBoxProfiles.SelectedItem;
                XMLFileProfile copy = new XMLFileProfile();
                copy.Clone(source);
                if (File.Exists(copy.Path))
                {
                    if (!source.ProfileWasLoaded && SCSEncryption.isProfileXMLFileEncrypted(copy.Path) && !DecryptXMLFile(ref copy))
                    {
                        return;
                    }
                }
                else
                {
                    RefreshItems(false, true);
                }
                bool nameIsFree = true;
                string sourceName = System.IO.Path.GetFileName(copy.Path);
                // Drops the last four characters, the ".xml" extension that every listed file has.
                sourceName = sourceName.Substring(0, sourceName.Length - 4);
                string newName = string.Format(Localised.COPY_OF_Y, sourceName);
                for (int i = 0; i < myParent.listBoxProfiles.Items.Count; i++)
                {
                    string itemPath = ((XMLFileProfile)myParent.listBoxProfiles.Items[i]).Path;
                    string itemName = System.IO.Path.GetFileName(itemPath);
                    itemName = itemName.Substring(0, itemName.Length - 4);
                    if (itemName == newName)
                    {
                        nameIsFree = false;
                        break;
                    }
                }
                if (!nameIsFree)
                {
                    // Numbering starts at 2 and the scan restarts after each hit (i = -1 becomes 0
                    // on the next pass). Example: if the COPY_OF_Y name and the COPY_X_OF_Y names
                    // for 2 and 3 already exist, the loop settles on copy number 4.
                    int copyNumber = 2;
                    for (int i = 0; i < myParent.listBoxProfiles.Items.Count; i++)
                    {
                        newName = string.Format(Localised.COPY_X_OF_Y, sourceName, copyNumber);
                        string itemPath = ((XMLFileProfile)myParent.listBoxProfiles.Items[i]).Path;
                        string itemName = System.IO.Path.GetFileName(itemPath);
                        itemName = itemName.Substring(0, itemName.Length - 4);
                        if (itemName == newName)
                        {
                            i = -1;
                            copyNumber++;
                        }
                    }
                }
                // Caps the name at 28 characters, then appends .xml unless the shortened name
                // already ends with it.
                int nameLength = Math.Min(28, newName.Length);
                newName = newName.Substring(0, nameLength);
                copy.Passsword2EncryptFile = Database.Me.WIPEncryptPassword;
                string error = string.Empty;
                copy.Path = System.IO.Path.Combine(myParent.folderName, newName + (newName.ToLowerInvariant().EndsWith(".xml", true, null) ? string.Empty : ".xml"));
                if (!ProfileXMLTableModel.SetProfile(ref copy, ref error))
                {
                    AMT_SW_GUI.MessageManager.ShowErrorMessage(Localised.FOLDER_ACCESS_DENIED, Localised.PROFILE_FOLDER, myParent);
                }
                RefreshItems(false, true);
            }

            public override void txtFolder_PreviewKeyDown(object sender, PreviewKeyDownEventArgs e)
            {
                // Tab without Shift out of the folder box sets the skip flag.
                if (e.KeyCode == Keys.Tab && e.Modifiers != Keys.Shift)
                {
                    SelectPathControlsFocused = true;
                }
                restartTimer();
            }

            public override void btnBrowse_PreviewKeyDown(object sender, PreviewKeyDownEventArgs e)
            {
                // Any Tab, with or without Shift, on the browse button sets the skip flag.
                if (e.KeyCode == Keys.Tab && e.Modifiers == Keys.Shift || e.KeyCode == Keys.Tab)
                {
                    SelectPathControlsFocused = true;
                }
                restartTimer();
            }

            /// <summary>
            /// Validates only when focus moved by other means than Tab and went somewhere other
            /// than the browse or back button, so moving between the folder controls raises no
            /// error.
            /// </summary>
            public override void txtFolder_Leave()
            {
                if (SelectPathControlsFocused)
                {
                    SelectPathControlsFocused = false;
                }
                else if (!myParent.btnBrowse.Focused && !myParent.btnBack.Focused)
                {
                    txtFolderPathValidation();
                }
                restartTimer();
            }

            public override void txtFolder_KeyDown(object sender, KeyEventArgs e)
            {
                // Enter validates the folder at once.
                if (e.KeyCode == Keys.Return)
                {
                    txtFolderPathValidation();
                }
                else if (e.KeyCode == Keys.Tab && e.Modifiers != Keys.Shift)
                {
                    SelectPathControlsFocused = true;
                }
                restartTimer();
            }

            public override void btnBrowse_Leave()
            {
                if (SelectPathControlsFocused)
                {
                    SelectPathControlsFocused = false;
                }
                else if (!myParent.txtFolder.Focused && !myParent.btnBack.Focused)
                {
                    txtFolderPathValidation();
                }
                restartTimer();
            }

            /// <summary>
            /// Runs on every text change and always refreshes. New is enabled when the folder
            /// exists and either the last validation failed or there is no service connection, and
            /// an existing folder is saved as the last folder.
            /// </summary>
            public override void txtFolder_TextChanged()
            {
                if (Directory.Exists(myParent.folderName))
                {
                    if (!isFolderPathValid || !connected)
                    {
                        myParent.enableBtnNew(true);
                    }
                }
                RefreshItems(false, true);
                if (Directory.Exists(myParent.folderName))
                {
                    ConfigManager.Me.SetParam(myParent.userpath, "LastProfilesFolder", myParent.folderName);
                }
            }

            /// <summary>
            /// Opens the folder picker at the current path or the saved one. On OK the new path is
            /// applied, which through TextChanged already refreshes, and the list is refreshed once
            /// more.
            /// </summary>
            public override void btnBrows_Click()
            {
                using (FolderBrowserDialog folderDialog = new FolderBrowserDialog())
                {
                    if (!string.IsNullOrEmpty(myParent.txtFolder.Text))
                    {
                        folderDialog.SelectedPath = myParent.txtFolder.Text;
                    }
                    else
                    {
                        string lastFolder = ConfigManager.Me.GetParam(myParent.userpath, "LastProfilesFolder");
                        if (!string.IsNullOrEmpty(lastFolder))
                        {
                            folderDialog.SelectedPath = lastFolder;
                        }
                    }
                    if (folderDialog.ShowDialog() == DialogResult.OK)
                    {
                        myParent.txtFolder.Text = folderDialog.SelectedPath;
                        RefreshItems(false, true);
                        myParent.enableBtnNew(true);
                    }
                }
            }

            /// <summary>
            /// Checks that the folder exists and is writable, then lists its files to prove read
            /// access. Each failure disables New, shows the reason, focuses the folder box and
            /// records false; success enables New and records true.
            /// </summary>
            private bool txtFolderPathValidation()
            {
                if (!Directory.Exists(myParent.folderName) || !SylaVex.Utils.Utils.DirectoryHasWritePermissions(myParent.folderName))
                {
                    myParent.enableBtnNew(false);
                    AMT_SW_GUI.MessageManager.ShowErrorMessage(!Directory.Exists(myParent.folderName) ? Localised.FOLDER_NOT_EXIST : Localised.No_permissions_to_save_files_to_this_folder, Localised.PROFILE_FOLDER, myParent);
                    myParent.txtFolder.Focus();
                    isFolderPathValid = false;
                    return isFolderPathValid;
                }
                myParent.enableBtnNew(true);
                try
                {
                    Directory.GetFiles(myParent.folderName);
                }
                catch
                {
                    myParent.enableBtnNew(false);
                    AMT_SW_GUI.MessageManager.ShowErrorMessage(Localised.FOLDER_ACCESS_DENIED, Localised.PROFILE_FOLDER, myParent);
                    myParent.txtFolder.Focus();
                    isFolderPathValid = false;
                    return isFolderPathValid;
                }
                isFolderPathValid = true;
                return isFolderPathValid;
            }

            /// <summary>
            /// Copies the passwords of loaded profiles into the cache before the list is cleared,
            /// adding new paths and replacing an entry whose stored SecureString is a different
            /// instance.
            /// </summary>
            private void addEncryptPassword2Dictionary()
            {
                SecureString storedPassword = SecureStringUtil.String2SecureStr(string.Empty);
                foreach (XMLFileProfile profile in myParent.profilesList)
                {
                    SecureString password = profile.Passsword2EncryptFile;
                    if (!string.IsNullOrEmpty(SecureStringUtil.SecureStr2String(password)))
                    {
                        if (!DicProfilesPassword.ContainsKey(profile.Path) && !string.IsNullOrEmpty(profile.Path))
                        {
                            DicProfilesPassword.Add(profile.Path, password);
                        }
                        else if (DicProfilesPassword.TryGetValue(profile.Path, out storedPassword) && storedPassword != password)
                        {
                            DicProfilesPassword.Remove(profile.Path);
                            DicProfilesPassword.Add(profile.Path, password);
                        }
                    }
                }
            }

            public override void linkLabelDecrypt_LinkClicked()
            {
                // Decrypts the selected profile unless it is already loaded.
                XMLFileProfile profile = (XMLFileProfile)myParent.profilesList[myParent.listBoxProfiles.SelectedIndex];
                if (!profile.ProfileWasLoaded)
                {
                    DecryptXMLFile(ref profile);
                }
                restartTimer();
            }

            /// <summary>
            /// Passed as the password callback to ProfileXMLTableModel.GetProfile; it stores what
            /// the user enters as the work-in-progress password.
            /// </summary>
            private bool openPasswordForm(string path, bool overwrite)
            {
                using (EnterPassword ep = new EnterPassword(path, false))
                {
                    if (ep.ShowDialog() == DialogResult.OK)
                    {
                        Database.Me.WIPEncryptPassword = ep.Password;
                        return true;
                    }
                    return false;
                }
            }

            /// <summary>
            /// Reloads profilesList from the .xml files in the folder. Non-profile files are
            /// skipped, plain files are loaded fully, and encrypted files are loaded only when
            /// their path has a cached password; otherwise they are listed unloaded so that
            /// selecting one shows the decrypt prompt. A failed load drops that file, but any
            /// exception ends the scan with the files read so far. Returns false for a missing or
            /// unreadable folder.
            /// </summary>
            private bool LoadXMLProfileList()
            {
                addEncryptPassword2Dictionary();
                myParent.profilesList.Clear();
                if (Directory.Exists(myParent.folderName))
                {
                    WizardFlow.ProfilesFolderPath = myParent.folderName;
                    string[] files = null;
                    try
                    {
                        // The extension check ignores case, so Profile.XML is included.
                        files = Directory.GetFiles(myParent.folderName, "*.*").Where(f => f.EndsWith(".xml", StringComparison.OrdinalIgnoreCase)).ToArray();
                    }
                    catch
                    {
                        return false;
                    }
                    foreach (string file in files)
                    {
                        try
                        {
                            XMLFileProfile profile = new XMLFileProfile();
                            profile.Path = file;
                            if (ProfileXMLTableModel.isNotXMLProfile(profile.Path))
                            {
                                profile = null;
                            }
                            else if (profile.ProfileWasLoaded || !SCSEncryption.isProfileXMLFileEncrypted(profile.Path))
                            {
                                string error, caption;
                                if (!ProfileXMLTableModel.GetProfile(ref profile, false, new ProfileXMLTableModel.openEnterPasswordForm(openPasswordForm), out error, out caption))
                                {
                                    profile = null;
                                }
                            }
                            else
                            {
                                SecureString password;
                                if (DicProfilesPassword.TryGetValue(profile.Path, out password))
                                {
                                    profile.Passsword2EncryptFile = password;
                                    profile.ProfileWasLoaded = true;
                                    string error, caption;
                                    if (!ProfileXMLTableModel.GetProfile(ref profile, true, password, new ProfileXMLTableModel.openEnterPasswordForm(openPasswordForm), out error, out caption))
                                    {
                                        AMT_SW_GUI.MessageManager.ShowErrorMessage(error, caption, myParent);
                                        profile = null;
                                    }
                                }
                            }
                            if (profile != null)
                            {
                                // The value kept for FileName is the file name with extension;
                                // Name is that name without a trailing ".xml" of any case, e.g.
                                // Lab.Xml gives Lab.
                                string fileName = System.IO.Path.GetFileName(file);
                                profile.FileName = fileName.Substring(0, fileName.Length - 4);
                                try
                                {
                                    profile.FileName = System.IO.Path.GetFileName(file);
                                }
                                catch (Exception)
                                {
                                    profile.FileName = file;
                                }
                                if (profile.FileName != null)
                                {
                                    profile.Name = profile.FileName;
                                    if (profile.Name.ToLowerInvariant().EndsWith(".xml", true, null))
                                    {
                                        profile.Name = profile.Name.Substring(0, profile.Name.ToLowerInvariant().LastIndexOf(".xml"));
                                    }
                                }
                                myParent.profilesList.Add(profile);
                                Database.Me.XMLProfiles.Add(profile);
                            }
                        }
                        catch
                        {
                            return false;
                        }
                    }
                }
                else
                {
                    return false;
                }
                return true;
            }

            /// <summary>
            /// Rebuilds the list box from profilesList, reloading the folder first when forced. The
            /// selection is kept by file path because a reload creates new profile objects;
            /// afterwards buttons and the detail pane are updated.
            /// </summary>
            public override void RefreshItems(bool keepCurrent, bool force)
            {
                string currentPath = string.Empty;
                keepCurrent = keepCurrent && myParent.listBoxProfiles.SelectedItem != null;
                if (keepCurrent)
                {
                    currentPath = ((XMLFileProfile)myParent.listBoxProfiles.SelectedItem).Path;
                }
                if (force)
                {
                    RetrieveItems();
                }
                myParent.listBoxProfiles.Items.Clear();
                // Sorting before adding keeps list box indexes equal to profilesList indexes.
                myParent.profilesList.Sort();
                foreach (Profile profile in myParent.profilesList)
                {
                    myParent.listBoxProfiles.Items.Add(profile);
                    myParent.listBoxProfiles.DisplayMember = Localised.FileName;
                    if (keepCurrent && ((XMLFileProfile)profile).Path == currentPath)
                    {
                        myParent.listBoxProfiles.SelectedItem = profile;
                    }
                }
                myParent.EnableButtons();
                myParent.listBoxProfiles_SelectedIndexChanged(null, null);
            }

            public override void RetrieveItems()
            {
                LoadXMLProfileList();
            }

            /// <summary>
            /// The decrypt prompt and the preview text are shown one at a time; the decrypt picture
            /// and the encrypted-file indicator are always hidden here.
            /// </summary>
            private void showDecryptControls(bool showControls)
            {
                myParent.linkLabelDecrypt.Visible = showControls;
                myParent.lblFileEncrypted.Visible = showControls;
                myParent.picDecrypt.Visible = false;
                myParent.picEncrypte.Visible = showControls;
                myParent.GBEncrypted.Visible = showControls;
                myParent.richTxtProfile.Visible = !showControls;
                myParent.lblEncryptedFile.Visible = false;
                myParent.picEncryptedFile.Visible = false;
            }

            /// <summary>
            /// Uses the cached password for the path or asks for one, and cancelling returns false.
            /// The profile is marked loaded even when decryption fails; on success it replaces the
            /// selected list entry, on failure the error is shown and the list reloaded.
            /// </summary>
            private bool DecryptXMLFile(ref XMLFileProfile xmlProfile)
            {
                bool passwordKnown = false;
                using (EnterPassword ep = new EnterPassword(xmlProfile.Path, false))
                {
                    if (DicProfilesPassword.ContainsKey(xmlProfile.Path))
                    {
                        passwordKnown = true;
                        xmlProfile.Passsword2EncryptFile = DicProfilesPassword[xmlProfile.Path];
                    }
                    if (!passwordKnown)
                    {
                        if (ep.ShowDialog() == DialogResult.OK)
                        {
                            xmlProfile.Passsword2EncryptFile = ep.Password;
                        }
                        else
                        {
                            return false;
                        }
                    }
                    string error, caption;
                    bool loaded = ProfileXMLTableModel.GetProfile(ref xmlProfile, true, xmlProfile.Passsword2EncryptFile, new ProfileXMLTableModel.openEnterPasswordForm(openPasswordForm), out error, out caption);
                    xmlProfile.ProfileWasLoaded = true;
                    showDecryptControls(false);
                    addEncryptPassword2Dictionary();
                    if (loaded)
                    {
                        FillProfileTextSetEncryptCtrls(xmlProfile);
                        // Written back at SelectedIndex, so a profile must be selected when this
                        // runs.
                        myParent.profilesList[myParent.listBoxProfiles.SelectedIndex] = xmlProfile;
                        return true;
                    }
                    AMT_SW_GUI.MessageManager.ShowErrorMessage(error, caption, myParent);
                    RefreshItems(false, true);
                    return false;
                }
            }

            /// <summary>
            /// Restarts the countdown only while the timer runs, so a timer stopped for editing is
            /// not started again by mouse activity.
            /// </summary>
            public override void restartTimer()
            {
                if (myParent.fiveMinuteTimer != null && myParent.fiveMinuteTimer.Enabled)
                {
                    myParent.fiveMinuteTimer.Stop();
                    myParent.fiveMinuteTimer.Start();
                }
            }

            /// <summary>
            /// Idle cleanup: forgets the work-in-progress password, every cached password and each
            /// profile's password and loaded state, so encrypted profiles need their password
            /// again. A non-XML entry in the list raises the cast exception caught here.
            /// </summary>
            public override void fiveMinuteTimer_Tick()
            {
                Database.Me.WIPEncryptPassword = null;
                DicProfilesPassword.Clear();
                try
                {
                    foreach (XMLFileProfile profile in myParent.profilesList)
                    {
                        profile.ProfileWasLoaded = false;
                        profile.Passsword2EncryptFile = null;
                    }
                }
                catch (InvalidCastException)
                {
                    AMT_SW_GUI.MessageManager.ShowErrorMessage(Localised.non_profile_in_list_of_profiles, Localised.Internal_Error, myParent);
                }
            }
        }

        /// <summary>
        /// Profiles stored in the service. The list is copied from Database.Me.WMIProfiles and
        /// reloaded from the service only when m_full_refresh is set; each operation here that
        /// changes profiles sets it before refreshing.
        /// </summary>
        private class RCSProfilesBehavior : RCSBehavior
        {
            /// <summary>
            /// Set by add, edit, delete, duplicate and the Tools refresh, and at construction;
            /// RefreshItems clears it after reloading.
            /// </summary>
            public bool m_full_refresh;
            private static RCSProfilesBehavior instance;
            private AMT_Lable errorLabel;
            private static readonly object instanceLock = new object();

            protected RCSProfilesBehavior(ProfileEditing p) : base(p)
            {
                myParent.lblEncryptedFile.Visible = false;
                myParent.picEncryptedFile.Visible = false;
                m_full_refresh = true;
            }

            /// <summary>
            /// Returns the single instance, created for the first form passed in; later calls
            /// ignore p.
            /// </summary>
            public static RCSProfilesBehavior Me(ProfileEditing p)
            {
                lock (instanceLock)
                {
                    return instance ?? (instance = new RCSProfilesBehavior(p));
                }
            }

            /// <summary>
            /// Shows the profile action buttons and hides the job ones before the base layout
            /// refreshes.
            /// </summary>
            public override void LoadLayout()
            {
                myParent.btnShowSystems.Visible = myParent.picPlay.Visible = myParent.picStop.Visible = false;
                myParent.gbwbMachines.Visible = myParent.gbwbJobs.Visible = false;
                myParent.btnNew.Visible = myParent.btnEdit.Visible = myParent.btndelete.Visible = myParent.btnDuplicate.Visible = myParent.btnExport2XML.Visible = true;
                base.LoadLayout();
            }

            /// <summary>
            /// AMT profiles get the full preview; plug-in profiles get a framework preview and
            /// cannot be exported to XML.
            /// </summary>
            public override void ListBoxSelectedIndexChanged(object profile)
            {
                if (profile == null)
                {
                    myParent.richTxtProfile.Clear();
                    return;
                }
                Guid amtGuid = KnownGuids.AMT;
                if (amtGuid.Equals(((Profile)profile).TargetSolution.PluginGuid))
                {
                    ProfilePreviewInRichtxt.FillProfileText(myParent.richTxtProfile, (WMIProfile)profile);
                    return;
                }
                ProfilePreviewInRichtxt.FillFrameworkProfileText(myParent.richTxtProfile, (WMIProfile)profile);
                myParent.btnExport2XML.Enabled = false;
            }

            /// <summary>
            /// After the watchdog, rebuilds the list keeping the selection; without m_full_refresh
            /// this only re-sorts the existing entries and does not query the service.
            /// </summary>
            protected override void connection_timer_Tick(object sender, EventArgs e)
            {
                timerTicked();
                if (WMIManager.EditorMeForStatus.Connected && connected && Enabled)
                {
                    RefreshItems(true, false);
                }
            }

            /// <summary>
            /// Exports the selected service profile to an encrypted XML file. A RANDOM admin
            /// password source with neither ACLEnabled nor ACL3rdParty is refused when the service
            /// does not store AMT data. Profiles with certificate generation or
            /// ADIntegrationEnabled use the export form that also asks for domain credentials. The
            /// service address written is the remote FQDN, or this machine's FQDN for a local
            /// service.
            /// </summary>
            public override void ExportProfile2XML()
            {
                WMIProfile profile = new WMIProfile();
                WMIProfile selected = (WMIProfile)myParent.listBoxProfiles.SelectedItem;
                profile.Id = selected.Id;
                string error;
                if (ProfileWMITableModel.GetProfile(ref profile, false, out error))
                {
                    if (profile.SourceForAdminPassword == Profile.AdminPasswordSource.RANDOM && !profile.ACLEnabled && !profile.ACL3rdParty && !Database.Me.serviceSettings.storesAMT)
                    {
                        AMT_SW_GUI.MessageManager.ShowErrorMessage(Localised.Profile_is_set_to_configure_a_random_Admin_password__You_must_add_a_user_to_ACL_before_exporting_, Localised.Export_Not_Permitted, myParent);
                        return;
                    }
                    if (profile.CertGensInProfile.Count > 0 || profile.ADIntegrationEnabled)
                    {
                        using (ExportRCSToXMLWithUser exportForm = new ExportRCSToXMLWithUser())
                        {
                            if (exportForm.ShowDialog() == DialogResult.OK)
                            {
                                XMLFileProfile xmlProfile = new XMLFileProfile();
                                xmlProfile.LoadProfile(profile);
                                xmlProfile.Path = exportForm.Path;
                                xmlProfile.RCSData.CCM = exportForm.CCM;
                                xmlProfile.RCSData.RCSAddress = WMIManager.RemoteDomain || WMIManager.Workgroup ? WMIManager.FQDN : SylaVex.Utils.Utils.GetCurrentMachinesFQDN();
                                xmlProfile.RCSData.WMIUser = exportForm.User;
                                xmlProfile.RCSData.WMIUserPassword = SecureStringUtil.String2SecureStr(exportForm.Password);
                                xmlProfile.RCSData.SetADObjectViaRCS = xmlProfile.RCSData.RequestCertificateViaRCS = exportForm.UseRCSCredentials;
                                xmlProfile.DomainUser = exportForm.DomainUser;
                                xmlProfile.DomainUserPassword = SecureStringUtil.String2SecureStr(exportForm.DomainUserPassword);
                                Database.Me.WIPEncryptPassword = SecureStringUtil.String2SecureStr(exportForm.EncryptPassword);
                                xmlProfile.Passsword2EncryptFile = Database.Me.WIPEncryptPassword;
                                string setError = string.Empty;
                                if (!ProfileXMLTableModel.SetProfile(ref xmlProfile, ref setError))
                                {
                                    AMT_SW_GUI.MessageManager.ShowErrorMessage(Localised.Failed_to_export_profile_to_XML_file_ + Environment.NewLine + setError, Localised.Profile_Export_Failed, myParent);
                                }
                            }
                        }
                    }
                    else
                    {
                        using (ExportRCSToXML exportForm = new ExportRCSToXML(profile.Name))
                        {
                            if (exportForm.ShowDialog() == DialogResult.OK)
                            {
                                XMLFileProfile xmlProfile = new XMLFileProfile();
                                xmlProfile.LoadProfile(profile);
                                xmlProfile.Path = exportForm.Path;
                                xmlProfile.RCSData.CCM = exportForm.CCM;
                                xmlProfile.RCSData.RCSAddress = WMIManager.RemoteDomain || WMIManager.Workgroup ? WMIManager.FQDN : SylaVex.Utils.Utils.GetCurrentMachinesFQDN();
                                xmlProfile.RCSData.WMIUser = exportForm.User;
                                xmlProfile.RCSData.WMIUserPassword = SecureStringUtil.String2SecureStr(exportForm.Password);
                                Database.Me.WIPEncryptPassword = SecureStringUtil.String2SecureStr(exportForm.EncryptPassword);
                                string setError = string.Empty;
                                xmlProfile.Passsword2EncryptFile = Database.Me.WIPEncryptPassword;
                                if (!ProfileXMLTableModel.SetProfile(ref xmlProfile, ref setError))
                                {
                                    AMT_SW_GUI.MessageManager.ShowErrorMessage(Localised.Failed_to_export_profile_to_XML_file_ + Environment.NewLine + setError, Localised.Profile_Export_Failed, myParent);
                                }
                            }
                        }
                    }
                }
            }

            /// <summary>
            /// Deletes the selected profiles after one confirmation, with a stronger warning when a
            /// job uses one of them. It stops at the first failure without refreshing; each success
            /// is also removed from the local cache.
            /// </summary>
            public override void Delete()
            {
                if (myParent.listBoxProfiles.SelectedIndex <= -1 || !(myParent.listBoxProfiles.SelectedItem is Profile))
                {
                    return;
                }
                List<WMIProfile> profilesToDelete = new List<WMIProfile>();
                foreach (object item in myParent.listBoxProfiles.SelectedItems)
                {
                    profilesToDelete.Add((WMIProfile)item);
                }
                if (Database.Me.serviceSettings.storesAMT && JobsTableModel.isProfileInUse(profilesToDelete))
                {
                    if (DialogResult.Yes != AMT_SW_GUI.MessageManager.ShowWarningMessage(Localised.Are_you_sure_you_want_to_delete_the_profile_s__Deleting_a_profile_being_used_by_a_job_might_cause_the_job_to_fail_on_systems_defined_in_the_job_, Localised.DELETE_CONFIRMATION, MessageBoxButtons.YesNo))
                    {
                        return;
                    }
                }
                else if (DialogResult.Yes != AMT_SW_GUI.MessageManager.ShowQuestionMessage(Localised.DELETE_PROFILES_APPROVE, Localised.DELETE_CONFIRMATION, myParent))
                {
                    return;
                }
                foreach (WMIProfile profile in profilesToDelete)
                {
                    string error = "";
                    if (!ProfileWMITableModel.DeleteProfile(profile, ref error))
                    {
                        AMT_SW_GUI.MessageManager.ShowErrorMessage(error, string.Format(Localised.FAIL_DELETE_PROFILE_CAPTION, profile.Name), myParent);
                        return;
                    }
                    Database.Me.WMIProfiles.Remove(profile);
                }
                m_full_refresh = true;
                RefreshItems(false, true);
                myParent.restartTimer();
            }

            /// <summary>
            /// Edits the selected profile by Id: refreshes the master-password flag, fetches the
            /// full profile and checks that its solution is among the loaded plug-ins. AMT profiles
            /// go through the wizard; plug-in profiles go through the plug-in editor as XML and are
            /// saved with SetOperation.EDIT. After a save the profile is read again and stored at
            /// its cache index, then the list is fully reloaded.
            /// </summary>
            public override void Edit()
            {
                if (WMIManager.SystemsMeForStatus.Connected)
                {
                    bool masterPasswordSet;
                    string masterPasswordError;
                    ServiceSettingsTableModel.IsMasterPasswordSet(out masterPasswordSet, out masterPasswordError);
                    Database.Me.serviceSettings.MasterPasswordEnabled = masterPasswordSet;
                }
                int index = myParent.listBoxProfiles.SelectedIndex;
                if (index < 0)
                {
                    return;
                }
                // A list shorter than the selected index means list and list box are out of step,
                // so a full reload runs instead of the edit.
                if (myParent.profilesList.Count <= index || (object)myParent.profilesList[index] == null)
                {
                    m_full_refresh = true;
                    RefreshItems(true, true);
                    return;
                }
                WMIProfile profile = new WMIProfile();
                WMIProfile selected = (WMIProfile)myParent.listBoxProfiles.SelectedItem;
                profile.Id = selected.Id;
                int databaseIndex = Database.Me.WMIProfiles.IndexOf(selected);
                SylaVex.Utils.Utils.SetWaitCursor();
                string error;
                if (ProfileWMITableModel.GetProfile(ref profile, false, out error))
                {
                    if (!myParent.Plugins.Contains(profile.TargetSolution))
                    {
                        string message = "";
                        if (ProfileEditorDLL.KnownSolutions.Solutions.ContainsKey(profile.TargetSolution.PluginGuid))
                        {
                            message = string.Format(ProfileEditorDLL.Properties.Resources.PluginEditorCannotFindPluginWithName, ProfileEditorDLL.KnownSolutions.Solutions[profile.TargetSolution.PluginGuid]);
                        }
                        else
                        {
                            message = string.Format(ProfileEditorDLL.Properties.Resources.PluginEditorCannotFindPluginWithGuid, profile.TargetSolution.ToString());
                        }
                        AMT_SW_GUI.MessageManager.ShowErrorMessage(string.Format(message, profile.TargetSolution.Title), Localised.ERROR, myParent);
                        return;
                    }
                    SylaVex.Utils.Utils.SetDefaultCursor();
                    if (!ShowProfileMetadataForm(profile, true, false))
                    {
                        return;
                    }
                    if (profile.TargetSolution.PluginGuid.Equals(KnownGuids.AMT))
                    {
                        WizardFlow.WIPProfile = profile;
                        using (ProfileWizardForm wizard = new ProfileWizardForm(false, true))
                        {
                            DialogResult result = wizard.ShowDialog();
                            if (result == DialogResult.OK)
                            {
                                selected.Id = WizardFlow.WIPProfile.Id;
                                ProfileWMITableModel.GetProfile(ref profile, true, out error);
                                Database.Me.WMIProfiles[databaseIndex] = profile;
                                WizardFlow.WIPProfile = null;
                            }
                            wizard.CloseSubs();
                        }
                    }
                    else
                    {
                        XmlDocument profileXml = new XmlDocument();
                        // A null XmlResolver keeps the document from resolving external resources
                        // while it loads.
                        profileXml.XmlResolver = null;
                        try
                        {
                            profileXml.LoadXml(profile.Xml);
                        }
                        catch
                        {
                            // Stored XML that cannot be parsed is passed to the editor as null.
                            profileXml = null;
                        }
                        XmlDocument editedXml = null;
                        try
                        {
                            editedXml = EditPluginProfile(profileXml, myParent.Handle);
                        }
                        catch (Exception ex)
                        {
                            AMT_SW_GUI.MessageManager.ShowErrorMessage(string.Format(ProfileEditorDLL.Properties.Resources.EditProfileFailed, ex.Message), Localised.ERROR, myParent);
                            return;
                        }
                        if (editedXml != null)
                        {
                            profile.Xml = editedXml.OuterXml;
                            string setError = string.Empty;
                            if (!ProfileWMITableModel.SetProfile(ref profile, ProfileTableModel.SetOperation.EDIT, ref setError))
                            {
                                ProfileWizardForm.ShowApplyChangesError(setError, Localised.PROFILE_SET);
                            }
                            else
                            {
                                selected.Id = profile.Id;
                                ProfileWMITableModel.GetProfile(ref profile, true, out error);
                                Database.Me.WMIProfiles[databaseIndex] = profile;
                            }
                        }
                    }
                    m_full_refresh = true;
                    RefreshItems(true, true);
                    return;
                }
                AMT_SW_GUI.MessageManager.ShowErrorMessage(Localised.Failed_to_get_profile_ + Environment.NewLine + error, Localised.OPERATION_STATE_FAILED, myParent);
            }

            /// <summary>
            /// Creates a profile named from "Profile" by GetNewName, then sends AMT profiles to the
            /// wizard and other solutions to the plug-in editor. A wizard whose proposed name is
            /// empty is closed without being shown. The list is fully reloaded afterwards.
            /// </summary>
            public override void Add()
            {
                if (WMIManager.SystemsMeForStatus.Connected)
                {
                    bool masterPasswordSet;
                    string masterPasswordError;
                    ServiceSettingsTableModel.IsMasterPasswordSet(out masterPasswordSet, out masterPasswordError);
                    Database.Me.serviceSettings.MasterPasswordEnabled = masterPasswordSet;
                }
                WMIProfile newProfile = new WMIProfile();
                newProfile.Name = SylaVex.Utils.Utils.GetNewName<WMIProfile>("Profile", Database.Me.WMIProfiles);
                newProfile.Valid = true;
                if (!ShowProfileMetadataForm(newProfile, true, false))
                {
                    return;
                }
                if (newProfile.TargetSolution.PluginGuid.Equals(KnownGuids.AMT))
                {
                    WizardFlow.WIPProfile = newProfile;
                    using (ProfileWizardForm wizard = new ProfileWizardForm(true, true))
                    {
                        if (string.IsNullOrEmpty(wizard.TheProfileName))
                        {
                            return;
                        }
                        if (wizard.ShowDialog() == DialogResult.OK)
                        {
                            newProfile.Name = wizard.TheProfileName;
                            Database.Me.WMIProfiles.Add(newProfile);
                            WizardFlow.WIPProfile = null;
                        }
                        wizard.CloseSubs();
                    }
                }
                else
                {
                    XmlDocument profileXml = null;
                    try
                    {
                        profileXml = NewPluginProfile(newProfile.TargetSolution.PluginGuid, myParent.Handle);
                    }
                    catch (Exception ex)
                    {
                        AMT_SW_GUI.MessageManager.ShowErrorMessage(string.Format(ProfileEditorDLL.Properties.Resources.EditProfileFailed, ex.Message), Localised.ERROR, myParent);
                        return;
                    }
                    if (profileXml != null)
                    {
                        newProfile.Xml = profileXml.OuterXml;
                        string setError = string.Empty;
                        if (!ProfileWMITableModel.SetProfile(ref newProfile, ProfileTableModel.SetOperation.ADD, ref setError))
                        {
                            ProfileWizardForm.ShowApplyChangesError(setError, Localised.PROFILE_SET);
                        }
                        else
                        {
                            Database.Me.WMIProfiles.Add(newProfile);
                        }
                    }
                }
                m_full_refresh = true;
                RefreshItems(false, true);
            }

            /// <summary>
            /// Reads the selected profile in full, clones it, names the copy, lets the user confirm
            /// it in the metadata form and saves it with SetOperation.CLONE.
            /// </summary>
            public override void Duplicate()
            {
                WMIProfile source = (WMIProfile)myParent.listBoxProfiles.SelectedItem;
                WMIProfile copy = new WMIProfile();
                string error;
                if (!ProfileWMITableModel.GetProfile(ref source, false, out error))
                {
                    AMT_SW_GUI.MessageManager.ShowErrorMessage(Localised.Failed_to_get_profile_ + Environment.NewLine + error, Localised.OPERATION_STATE_FAILED, myParent);
                    return;
                }
                copy.Clone(source);
                copy.Name = GetDefaultNameForDuplicatedProfile(source.Name);
                if (!ShowProfileMetadataForm(copy, true, true))
                {
                    return;
                }
                string setError = string.Empty;
                if (!ProfileWMITableModel.SetProfile(ref copy, ProfileTableModel.SetOperation.CLONE, ref setError))
                {
                    AMT_SW_GUI.MessageManager.ShowErrorMessage(Localised.FAILED_CLONE_PROFILE_ + setError, Localised.OPERATION_STATE_FAILED, myParent);
                    return;
                }
                m_full_refresh = true;
                RefreshItems(false, true);
            }

            /// <summary>
            /// Same scan as the XML copy naming, but on display names: COPY_OF_Y first, then
            /// COPY_X_OF_Y from 2 upward, restarting the scan after each hit; the result is capped
            /// at 32 characters.
            /// </summary>
            private string GetDefaultNameForDuplicatedProfile(string oldName)
            {
                bool nameIsFree = true;
                string newName = string.Format(Localised.COPY_OF_Y, oldName);
                for (int i = 0; i < myParent.listBoxProfiles.Items.Count; i++)
                {
                    if (((WMIProfile)myParent.listBoxProfiles.Items[i]).Name == newName)
                    {
                        nameIsFree = false;
                        break;
                    }
                }
                if (!nameIsFree)
                {
                    int copyNumber = 2;
                    for (int i = 0; i < myParent.listBoxProfiles.Items.Count; i++)
                    {
                        newName = string.Format(Localised.COPY_X_OF_Y, oldName, copyNumber);
                        if (((WMIProfile)myParent.listBoxProfiles.Items[i]).Name == newName)
                        {
                            i = -1;
                            copyNumber++;
                        }
                    }
                }
                return newName.Substring(0, Math.Min(32, newName.Length));
            }

            public override bool AllowDelete()
            {
                // Adds the service connection to the base delete rule.
                return myParent.listBoxProfiles.SelectedIndex > -1 && myParent.listBoxProfiles.SelectedItem is Profile && connected;
            }

            public override bool AllowEdit()
            {
                // Editing also needs the selected profile's solution to be among the loaded
                // plug-ins.
                return AllowDelete() && myParent.listBoxProfiles.SelectedItems.Count == 1 && myParent.Plugins.Contains(((Profile)myParent.listBoxProfiles.SelectedItem).TargetSolution);
            }

            /// <summary>
            /// Loads all profiles into the shared cache and copies them, sorted, into profilesList.
            /// The list box is put back in its table cell because the monitoring view removes it.
            /// Returns false without recording an error when the editor is not connected.
            /// </summary>
            public bool LoadRCSProfileLists()
            {
                if (WMIManager.EditorMeForStatus.Connected)
                {
                    string error;
                    bool succeeded = ProfileWMITableModel.GetAllProfiles(Database.Me.WMIProfiles, out error);
                    if (succeeded)
                    {
                        myParent.tableLayoutPanel1.Controls.Add(myParent.listBoxProfiles, 0, 1);
                        myParent.profilesList.Clear();
                        foreach (WMIProfile profile in Database.Me.WMIProfiles)
                        {
                            myParent.profilesList.Add(profile);
                        }
                        myParent.profilesList.Sort();
                    }
                    else
                    {
                        myParent.profilesList.Clear();
                    }
                    recordRefreshError(!succeeded, error);
                    return succeeded;
                }
                return false;
            }

            /// <summary>
            /// Replaces any previous error label. On error the list box is hidden and the label
            /// takes its cell, limited to the table width minus 20 pixels so long text wraps.
            /// </summary>
            private void PutErrorIfRequired()
            {
                if (errorLabel != null)
                {
                    myParent.tableLayoutPanel1.Controls.Remove(errorLabel);
                }
                errorLabel = GetRefreshErrorLabel(Localised.Profiles);
                if (hasError)
                {
                    myParent.listBoxProfiles.Visible = false;
                    if (errorLabel != null)
                    {
                        myParent.tableLayoutPanel1.Controls.Add(errorLabel, 0, 1);
                        errorLabel.MaximumSize = new System.Drawing.Size(myParent.tableLayoutPanel1.Size.Width - 20, 0);
                        errorLabel.BringToFront();
                    }
                }
                else
                {
                    myParent.listBoxProfiles.Visible = true;
                }
            }

            /// <summary>
            /// force is not consulted; the reload depends only on m_full_refresh. The selection is
            /// kept by profile Id.
            /// </summary>
            public override void RefreshItems(bool keepCurrent, bool force)
            {
                uint currentId = 0;
                keepCurrent = keepCurrent && myParent.listBoxProfiles.SelectedItem != null;
                if (keepCurrent)
                {
                    currentId = ((WMIProfile)myParent.listBoxProfiles.SelectedItem).Id;
                }
                if (m_full_refresh)
                {
                    RetrieveItems();
                    m_full_refresh = false;
                }
                myParent.listBoxProfiles.Items.Clear();
                myParent.profilesList.Sort();
                foreach (Profile profile in myParent.profilesList)
                {
                    myParent.listBoxProfiles.Items.Add(profile);
                    myParent.listBoxProfiles.DisplayMember = Localised.NAME;
                    if (keepCurrent && profile.Id == currentId)
                    {
                        myParent.listBoxProfiles.SelectedItem = profile;
                    }
                }
                myParent.EnableButtons();
                myParent.listBoxProfiles_SelectedIndexChanged(null, null);
            }

            public override void RetrieveItems()
            {
                LoadRCSProfileLists();
                PutErrorIfRequired();
            }
        }

        /// <summary>
        /// Jobs view backed by a JobDGV grid in pnlJobs. Actions and Allow checks go to the grid,
        /// and its selection changes recompute the form's buttons.
        /// </summary>
        private class RCSJobsBehavior : RCSBehavior
        {
            private static RCSJobsBehavior instance;
            private JobDGV jobDGV;
            private AMT_Lable errorLabel;
            private static readonly object instanceLock = new object();

            public static RCSJobsBehavior Me(ProfileEditing p)
            {
                lock (instanceLock)
                {
                    return instance ?? (instance = new RCSJobsBehavior(p));
                }
            }

            /// <summary>
            /// The grid is created, loaded and checked for errors at construction, before the view
            /// is enabled.
            /// </summary>
            protected RCSJobsBehavior(ProfileEditing p) : base(p)
            {
                jobDGV = new JobDGV(new ConsoleDGV.NotifyOfError(recordRefreshError));
                myParent.pnlJobs.Controls.Add(jobDGV);
                jobDGV.SelectedDGV = true;
                jobDGV.RefreshItem();
                PutErrorIfRequired();
                jobDGV.SelectionChanged += new EventHandler(jobsDGV_SelectionChanged);
            }

            protected override void connection_timer_Tick(object sender, EventArgs e)
            {
                timerTicked();
                // With force false RefreshItems does nothing here, so a plain tick only runs the
                // watchdog.
                RefreshItems(true, false);
            }

            public override void Add()
            {
                jobDGV.NewItem();
            }

            /// <summary>
            /// Duplicate does nothing for jobs; this view hides its button.
            /// </summary>
            public override void Duplicate()
            {
            }

            public override void Delete()
            {
                jobDGV.DeleteItem();
            }

            public override bool AllowStart()
            {
                return jobDGV.allowStart();
            }

            public override bool AllowStop()
            {
                return jobDGV.allowAbort();
            }

            public override void Edit()
            {
                jobDGV.EditItem();
            }

            public override bool AllowEdit()
            {
                return jobDGV.allowEdit();
            }

            public override bool AllowView()
            {
                return jobDGV.allowView();
            }

            public override bool AllowDelete()
            {
                return jobDGV.allowDelete();
            }

            public override void play()
            {
                // Buttons are recomputed after starting or aborting because the job's state
                // changes.
                jobDGV.StartJob();
                myParent.EnableButtons();
            }

            public override void stop()
            {
                jobDGV.AbortJob();
                myParent.EnableButtons();
            }

            public override void view()
            {
                jobDGV.ViewJobItems();
            }

            public override void LoadLayout()
            {
                myParent.btnShowSystems.Visible = myParent.picPlay.Visible = myParent.picStop.Visible = true;
                myParent.btnDuplicate.Visible = myParent.btnExport2XML.Visible = false;
                myParent.btnNew.Visible = myParent.btnEdit.Visible = myParent.btndelete.Visible = true;
                base.LoadLayout();
            }

            public override void RefreshItems(bool keepCurrent, bool force)
            {
                if (force)
                {
                    RetrieveItems();
                }
            }

            public override void RetrieveItems()
            {
                // Loads only in the enabled jobs view with a live systems connection.
                if (WMIManager.SystemsMeForStatus.Connected && connected && Enabled)
                {
                    SylaVex.Utils.Utils.SetWaitCursor();
                    jobDGV.RefreshIfRequired();
                    PutErrorIfRequired();
                    myParent.EnableButtons();
                    SylaVex.Utils.Utils.SetDefaultCursor();
                }
            }

            /// <summary>
            /// Centres the label horizontally at a quarter of the panel height; for a 600 by 400
            /// panel and a 200-pixel label that is (200, 100).
            /// </summary>
            private void PutErrorIfRequired()
            {
                if (errorLabel != null)
                {
                    myParent.pnlJobs.Controls.Remove(errorLabel);
                }
                errorLabel = GetRefreshErrorLabel(Localised.jobs);
                if (hasError && errorLabel != null)
                {
                    myParent.pnlJobs.Controls.Add(errorLabel);
                    errorLabel.MaximumSize = new System.Drawing.Size(myParent.pnlJobs.Size.Width - 20, 0);
                    errorLabel.Location = new System.Drawing.Point(myParent.pnlJobs.Size.Width / 2 - errorLabel.Size.Width / 2, myParent.pnlJobs.Size.Height / 4);
                    errorLabel.BringToFront();
                }
            }

            public override void ListBoxSelectedIndexChanged(object filter)
            {
            }

            private void jobsDGV_SelectionChanged(object sender, EventArgs e)
            {
                myParent.EnableButtons();
            }
        }

        /// <summary>
        /// System collections and system search. The collections grid lives in its own panel;
        /// search results go into a PlatformDGV in the left pane of splcntnrPlatforms, and details
        /// of a chosen system are placed in the right pane through a short timer queue.
        /// </summary>
        private class RCSSystemsBehavior : RCSBehavior
        {
            /// <summary>
            /// True on the collections tab and false on the search tab; LoadLayout, the hover
            /// images and RetrieveItems depend on it.
            /// </summary>
            private bool collectionsInFocus;
            private PlatformCollectionsDGV collectionsDGV;
            private System.Drawing.Size collectionsSize;
            private System.Drawing.Size searchSize;
            private System.Drawing.Image searchImage;
            /// <summary>
            /// 10 ms timer whose tick moves queued detail controls into the right pane; it runs
            /// only while something is queued.
            /// </summary>
            private System.Windows.Forms.Timer FormEater;
            private AMT_Lable errorLabel;
            private AMT_Lable errorLabel2;
            private static RCSSystemsBehavior instance;
            private object PasteLock = new object();
            /// <summary>
            /// Two-slot queue: slot 0 is shown next and slot 1 holds the newest waiting control.
            /// </summary>
            private UserControl[] pasteArgs = new UserControl[2];
            private object PasteTimerLock = new object();
            private static readonly object instanceLock = new object();

            protected RCSSystemsBehavior(ProfileEditing p) : base(p)
            {
                collectionsDGV = new PlatformCollectionsDGV(new ConsoleDGV.NotifyOfError(recordRefreshError));
                myParent.pnlCollectionDGVContainer.Controls.Add(collectionsDGV);
                myParent.lblEncryptedFile.Visible = false;
                myParent.picEncryptedFile.Visible = false;
                collectionsInFocus = true;
                // The collections tab spans both panels plus the 6-pixel gap between them.
                collectionsSize = new System.Drawing.Size(myParent.pnlSystemsCollections.Width + myParent.pnlSystems.Width + 6, myParent.pnlSystemsCollections.Height);
                setTxtBoxLeftInSearch();
                // The search tab ends 5 pixels past the FQDN text box.
                searchSize = new System.Drawing.Size(myParent.txbAMTFqdn.Right + 5, myParent.pnlSystemsCollections.Height);
                searchImage = myParent.pnlSystemsCollections.BackgroundImage;
                tabChanged(0);
                collectionsDGV.SelectionChanged += new EventHandler(collectionsDGV_SelectionChanged);
                FormEater = new System.Windows.Forms.Timer();
                FormEater.Interval = 10;
                FormEater.Tick += new EventHandler(Paste_Tick);
                FormEater.Enabled = false;
            }

            /// <summary>
            /// Aligns the three search boxes 4 pixels right of the widest label.
            /// </summary>
            private void setTxtBoxLeftInSearch()
            {
                int widestLabel = myParent.label1.Width;
                if (myParent.label3.Width > widestLabel)
                {
                    widestLabel = myParent.label3.Width;
                }
                if (myParent.label4.Width > widestLabel)
                {
                    widestLabel = myParent.label4.Width;
                }
                int left = widestLabel + 4;
                myParent.txbAMTFqdn.Left = left;
                myParent.txbAMTIP.Left = left;
                myParent.txbUUID.Left = left;
            }

            private void collectionsDGV_SelectionChanged(object sender, EventArgs e)
            {
                myParent.EnableButtons();
            }

            protected override void connection_timer_Tick(object sender, EventArgs e)
            {
                timerTicked();
                RefreshItems(true, false);
            }

            public static RCSSystemsBehavior Me(ProfileEditing p)
            {
                lock (instanceLock)
                {
                    return instance ?? (instance = new RCSSystemsBehavior(p));
                }
            }

            public override void Add()
            {
                collectionsDGV.NewItem();
            }

            public override void view()
            {
                collectionsDGV.ViewSystemsInCollection();
            }

            public override void LoadLayout()
            {
                myParent.picPlay.Visible = myParent.picStop.Visible = false;
                myParent.gbwbMachines.Visible = myParent.gbwbJobs.Visible = true;
                myParent.btnDuplicate.Visible = myParent.btnExport2XML.Visible = false;
                myParent.btnShowSystems.Visible = myParent.btnNew.Visible = myParent.btnEdit.Visible = myParent.btndelete.Visible = collectionsInFocus;
                base.LoadLayout();
            }

            /// <summary>
            /// Queues a detail control. With slot 0 taken the new control goes into slot 1,
            /// replacing whatever waited there: pasting A, B and C quickly shows A and then C, and
            /// B is never shown. Starts the paste timer and counts as user activity.
            /// </summary>
            public void PasteForm(UserControl userControl)
            {
                lock (PasteLock)
                {
                    if (pasteArgs[0] != null)
                    {
                        pasteArgs[1] = userControl;
                    }
                    else
                    {
                        pasteArgs[0] = userControl;
                    }
                }
                FormEater.Enabled = true;
                myParent.restartTimer();
            }

            /// <summary>
            /// Disposes the control now in the right pane, shows the control from slot 0, shifts
            /// slot 1 down and stops the timer once nothing is waiting.
            /// </summary>
            private void Paste_Tick(object sender, EventArgs e)
            {
                lock (PasteTimerLock)
                {
                    UserControl newControl = pasteArgs[0];
                    if (myParent.splcntnrPlatforms.Panel2.Controls.Count > 0)
                    {
                        UserControl oldControl = (UserControl)myParent.splcntnrPlatforms.Panel2.Controls[0];
                        myParent.splcntnrPlatforms.Panel2.Controls.RemoveAt(0);
                        oldControl.Dispose();
                    }
                    if (newControl != null)
                    {
                        myParent.splcntnrPlatforms.Panel2.Controls.Add(newControl);
                        newControl.Visible = true;
                    }
                    lock (PasteLock)
                    {
                        pasteArgs[0] = pasteArgs[1];
                        pasteArgs[1] = null;
                        if (pasteArgs[0] == null)
                        {
                            FormEater.Enabled = false;
                        }
                    }
                }
            }

            public override void ListBoxSelectedIndexChanged(object filter)
            {
            }

            /// <summary>
            /// Switches the tab images and panels. Tab 0 restores the collections layout and
            /// reloads the collections grid; tab 1 shrinks the left panel to the search width,
            /// widens the systems panel to fill the rest, removes old search results and collapses
            /// the detail pane.
            /// </summary>
            public override void tabChanged(int tabNum)
            {
                SylaVex.Utils.Utils.SetWaitCursor();
                if (tabNum == 0)
                {
                    myParent.btnCollections.BackgroundImage = Gui.Properties.Resources.CHOSEN_tab_;
                    myParent.btnCollections.ForeColor = System.Drawing.Color.Black;
                    myParent.btnSearch.BackgroundImage = Gui.Properties.Resources.blue_tab;
                    myParent.btnSearch.ForeColor = System.Drawing.Color.White;
                    myParent.pnlSystemsCollections.Controls.Remove(myParent.pnlSearchContainer);
                    myParent.btnShowSystems.Visible = myParent.btnNew.Visible = myParent.btnEdit.Visible = myParent.btndelete.Visible = true;
                    myParent.pnlSystemsCollections.Size = collectionsSize;
                    myParent.pnlSystemsCollections.BackgroundImage = Gui.Properties.Resources.BACKGROUND_710;
                    collectionsInFocus = true;
                    myParent.pnlSystemsCollections.Controls.Add(myParent.pnlCollectionDGVContainer);
                    collectionsDGV.SelectedDGV = true;
                    collectionsDGV.RefreshItem();
                    PutCollectionsErrorIfRequired();
                }
                else if (tabNum == 1)
                {
                    myParent.btnSearch.BackgroundImage = Gui.Properties.Resources.CHOSEN_tab_;
                    myParent.btnSearch.ForeColor = System.Drawing.Color.Black;
                    myParent.btnCollections.BackgroundImage = Gui.Properties.Resources.blue_tab;
                    myParent.btnCollections.ForeColor = System.Drawing.Color.White;
                    myParent.pnlSystemsCollections.Controls.Remove(myParent.pnlCollectionDGVContainer);
                    myParent.pnlSystemsCollections.Controls.Add(myParent.pnlSearchContainer);
                    myParent.btnShowSystems.Visible = myParent.btnNew.Visible = myParent.btnEdit.Visible = myParent.btndelete.Visible = false;
                    myParent.btnCollections.BringToFront();
                    myParent.pnlSystemsCollections.Size = searchSize;
                    myParent.pnlSystems.Left = myParent.pnlSystemsCollections.Right + 6;
                    // Example: with content 900 wide and the left panel ending at 300, the systems
                    // panel gets left 306 and width 900 - 306 - 13 = 581.
                    myParent.pnlSystems.Width = myParent.pnlContent.Width - myParent.pnlSystems.Left - 13;
                    myParent.pnlSystemsCollections.BackgroundImage = searchImage;
                    if (myParent.splcntnrPlatforms.Panel1.Controls.Count > 0)
                    {
                        myParent.splcntnrPlatforms.Panel1.Controls.RemoveAt(0);
                        myParent.splcntnrPlatforms.Visible = false;
                    }
                    myParent.splcntnrPlatforms.Panel2Collapsed = true;
                    collectionsInFocus = false;
                    collectionsDGV.SelectedDGV = false;
                }
                SylaVex.Utils.Utils.SetDefaultCursor();
            }

            /// <summary>
            /// Runs a system search from the captured criteria. The visible columns of the previous
            /// result grid carry over to the new one; with all three criteria empty the results are
            /// simply cleared. The new grid is shown only when no error was recorded, and the
            /// detail pane stays collapsed when it has no rows.
            /// </summary>
            public override void search()
            {
                SelectedColumn[] columns = SelectedColumn.PlatformsColumns;
                if (myParent.splcntnrPlatforms.Panel1.Controls.Count > 0)
                {
                    columns = ((PlatformDGV)myParent.splcntnrPlatforms.Panel1.Controls[0]).VisibleColumns;
                    myParent.splcntnrPlatforms.Panel1.Controls.RemoveAt(0);
                    myParent.splcntnrPlatforms.Visible = false;
                }
                if (string.IsNullOrEmpty(myParent.AmtUuidSearchCriteria) && string.IsNullOrEmpty(myParent.AmtFqdnSearchCriteria) && string.IsNullOrEmpty(myParent.AmtIPSearchCriteria))
                {
                    myParent.splcntnrPlatforms.Panel2Collapsed = true;
                    return;
                }
                PlatformFilter filter = new PlatformFilter();
                filter.SQLFilter = SQLConverter.GetSystemSearchSQLString(myParent.AmtUuidSearchCriteria, myParent.AmtFqdnSearchCriteria, myParent.AmtIPSearchCriteria);
                PlatformDGV platformDGV = new PlatformDGV(filter, new PlatformDGV.NotifyMe(PasteForm), new ConsoleDGV.NotifyOfError(recordRefreshError), columns, (string)null);
                platformDGV.SelectedDGV = true;
                SylaVex.Utils.Utils.SetWaitCursor();
                platformDGV.RefreshItem();
                if (!hasError)
                {
                    myParent.splcntnrPlatforms.Visible = true;
                    myParent.splcntnrPlatforms.Panel1.Controls.Add(platformDGV);
                }
                SylaVex.Utils.Utils.SetDefaultCursor();
                myParent.splcntnrPlatforms.Panel2Collapsed = platformDGV.RowCount < 1;
                PutSystemsErrorIfRequired();
            }

            public override void tabHover(int tabNum, bool enter)
            {
                // Hover images reflect both the hover state and which tab is chosen.
                switch (tabNum)
                {
                    case 0:
                        if (enter)
                        {
                            myParent.btnCollections.BackgroundImage = collectionsInFocus ? Gui.Properties.Resources.CHOSEN_tab_MOUSE_OVER : Gui.Properties.Resources.blue_tab_MOUSE_OVER;
                            return;
                        }
                        myParent.btnCollections.BackgroundImage = collectionsInFocus ? Gui.Properties.Resources.CHOSEN_tab_ : Gui.Properties.Resources.blue_tab;
                        return;
                    case 1:
                        if (enter)
                        {
                            myParent.btnSearch.BackgroundImage = !collectionsInFocus ? Gui.Properties.Resources.CHOSEN_tab_MOUSE_OVER : Gui.Properties.Resources.blue_tab_MOUSE_OVER;
                            return;
                        }
                        myParent.btnSearch.BackgroundImage = !collectionsInFocus ? Gui.Properties.Resources.CHOSEN_tab_ : Gui.Properties.Resources.blue_tab;
                        return;
                }
            }

            public override void Delete()
            {
                collectionsDGV.DeleteItem();
            }

            public override void Edit()
            {
                collectionsDGV.EditItem();
            }

            public override void Duplicate()
            {
            }

            public override bool AllowDelete()
            {
                return collectionsDGV.allowDelete();
            }

            public override bool AllowEdit()
            {
                return collectionsDGV.allowEdit();
            }

            public override bool AllowView()
            {
                return collectionsDGV.allowView();
            }

            /// <summary>
            /// Reloads only when forced; the periodic tick passes false and so only runs the
            /// watchdog.
            /// </summary>
            public override void RefreshItems(bool keepCurrent, bool force)
            {
                if (force)
                {
                    SylaVex.Utils.Utils.SetWaitCursor();
                    RetrieveItems();
                    SylaVex.Utils.Utils.SetDefaultCursor();
                }
            }

            public override void RetrieveItems()
            {
                // Loads only in the enabled view with a live systems connection, refreshing the
                // collections grid or re-running the last search depending on the tab.
                if (WMIManager.SystemsMeForStatus.Connected && connected && Enabled)
                {
                    if (collectionsInFocus)
                    {
                        collectionsDGV.RefreshIfRequired();
                        PutCollectionsErrorIfRequired();
                    }
                    else
                    {
                        search();
                    }
                    myParent.EnableButtons();
                }
            }

            /// <summary>
            /// Places the collections error label centred at a quarter of the panel height, as the
            /// jobs view does.
            /// </summary>
            private void PutCollectionsErrorIfRequired()
            {
                if (errorLabel != null)
                {
                    myParent.pnlCollectionDGVContainer.Controls.Remove(errorLabel);
                }
                errorLabel = GetRefreshErrorLabel(Localised.System_Collections);
                if (hasError && errorLabel != null)
                {
                    myParent.pnlCollectionDGVContainer.Controls.Add(errorLabel);
                    errorLabel.MaximumSize = new System.Drawing.Size(myParent.pnlCollectionDGVContainer.Size.Width - 20, 0);
                    errorLabel.Location = new System.Drawing.Point(myParent.pnlCollectionDGVContainer.Size.Width / 2 - errorLabel.Size.Width / 2, myParent.pnlCollectionDGVContainer.Size.Height / 4);
                    errorLabel.BringToFront();
                }
            }

            /// <summary>
            /// Shows the search error in the results pane and makes the split container visible so
            /// the label can be seen.
            /// </summary>
            private void PutSystemsErrorIfRequired()
            {
                if (errorLabel2 != null)
                {
                    myParent.splcntnrPlatforms.Panel1.Controls.Remove(errorLabel2);
                }
                errorLabel2 = GetRefreshErrorLabel(Localised.SYSTEMS);
                if (hasError && errorLabel2 != null)
                {
                    myParent.splcntnrPlatforms.Visible = true;
                    myParent.splcntnrPlatforms.Panel1.Controls.Add(errorLabel2);
                    errorLabel2.MaximumSize = new System.Drawing.Size(myParent.splcntnrPlatforms.Panel1.Size.Width - 20, 0);
                    errorLabel2.Location = new System.Drawing.Point(myParent.splcntnrPlatforms.Panel1.Size.Width / 2 - errorLabel2.Size.Width / 2, myParent.splcntnrPlatforms.Panel1.Size.Height / 4);
                    errorLabel2.BringToFront();
                }
            }

            /// <summary>
            /// Called from the CSV worker thread with the temporary file path.
            /// </summary>
            public void ExportPlatformsToTempFile(string tmpCsvFilePath)
            {
                collectionsDGV.ExportSystemsFromCollection(tmpCsvFilePath);
            }

            /// <summary>
            /// Called by btnStartImc_Click before the external tool is launched.
            /// </summary>
            public void StartImcOnCurrCollection(string jsonFilePath)
            {
                collectionsDGV.JsonSerializeSystemsFromCollection(jsonFilePath);
            }
        }

        #endregion
    }
}
