/*
 * Runs an MSI package through the Windows Installer API with the built-in UI switched off and
 * turns the installer's callbacks into .NET events for the wizard. The constructor stores the
 * package path, command line and log settings and sets the internal UI level, keeping the previous
 * level so the finalizer can restore it. StartInstallation registers HandleMessage as the external
 * UI handler, can turn on a log file, and runs MsiInstallProduct, returning its result code.
 * HandleMessage splits each callback into a type and flags; it either raises a message event that
 * waits for the subscriber's reply or feeds progress strings into state held in the public
 * progress properties. GetUpgradeSteps reads the package's upgrade step properties into
 * UpgradeStep objects.
 */
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using System.Linq;
using SCSInstallerWizard.Model.DAL;
using SCSInstallerWizard.Properties;

namespace SCSInstallerWizard.Model.BLL
{
    public class InstallationManager
    {
        public event InstallationMessageEventHandler InstallationMessageEvent;
        public event InstallationProgressEventHandler InstallationProgressEvent;
        public event InstallationActionSetEventHandler InstallationActionSetEvent;
        public event InstallationActionEventHandler InstallationActionEvent;

        /// <summary>
        /// These default values are always overwritten by the only constructor.
        /// </summary>
        private readonly String MSIPath = "";
        private readonly String logFileName = "";
        private readonly string CommandLineParameters = "";
        private readonly bool Verbose;
        /// <summary>
        /// Message types passed to the external handler when Verbose is set; the minimal set below
        /// is used otherwise.
        /// </summary>
        private const MsiHandler.INSTALLOGMODE filterVerbose =
            MsiHandler.INSTALLOGMODE.INSTALLLOGMODE_FATALEXIT |
            MsiHandler.INSTALLOGMODE.INSTALLLOGMODE_ERROR |
            MsiHandler.INSTALLOGMODE.INSTALLLOGMODE_WARNING |
            MsiHandler.INSTALLOGMODE.INSTALLLOGMODE_USER |
            MsiHandler.INSTALLOGMODE.INSTALLLOGMODE_INFO |
            MsiHandler.INSTALLOGMODE.INSTALLLOGMODE_OUTOFDISKSPACE |
            MsiHandler.INSTALLOGMODE.INSTALLLOGMODE_ACTIONSTART |
            MsiHandler.INSTALLOGMODE.INSTALLLOGMODE_ACTIONDATA |
            MsiHandler.INSTALLOGMODE.INSTALLLOGMODE_VERBOSE |
            MsiHandler.INSTALLOGMODE.INSTALLLOGMODE_LOGONLYONERROR |
            MsiHandler.INSTALLOGMODE.INSTALLLOGMODE_PROGRESS |
            MsiHandler.INSTALLOGMODE.INSTALLLOGMODE_FILESINUSE;
        /// <summary>
        /// Minimal set: errors, warnings, disk space, files in use, progress and action starts.
        /// </summary>
        private const MsiHandler.INSTALLOGMODE filterMinimal =
            MsiHandler.INSTALLOGMODE.INSTALLLOGMODE_FATALEXIT |
            MsiHandler.INSTALLOGMODE.INSTALLLOGMODE_ERROR |
            MsiHandler.INSTALLOGMODE.INSTALLLOGMODE_WARNING |
            MsiHandler.INSTALLOGMODE.INSTALLLOGMODE_OUTOFDISKSPACE |
            MsiHandler.INSTALLOGMODE.INSTALLLOGMODE_ACTIONSTART |
            MsiHandler.INSTALLOGMODE.INSTALLLOGMODE_PROGRESS |
            MsiHandler.INSTALLOGMODE.INSTALLLOGMODE_FILESINUSE;

        /// <summary>
        /// Keeps the delegate given to MsiSetExternalUI referenced, because native code holds only
        /// a function pointer and a delegate with no reference could be collected mid-install. The
        /// field is static, so it is shared by every instance.
        /// </summary>
        private static MsiHandler.INSTALLUI_HANDLER _installUIHandler;

        /// <summary>
        /// The UI level in effect before the constructor changed it; the finalizer passes it back.
        /// </summary>
        private MsiHandler.INSTALLUILEVEL level;
        private IntPtr hWnd;
        /// <summary>
        /// The progress fields below are state shared by the progress callbacks;
        /// ProcessProgressString reads and updates them across messages.
        /// </summary>
        public bool ForwardProgress { get; set; }
        public bool ScriptInProgress { get; set; }
        public int ProgressTotal { get; set; }
        public int CurPos { get; set; }
        public bool EnableActionData { get; set; }
        /// <summary>
        /// Constructs the installation manager to process the given MSI with the given command line parameters.
        /// </summary>
        /// <param name="pFullPathToMSI">The full path to the MSI file to use to perform the installation.</param>
        /// <param name="pCommandLineParameters">The command line parameters passed to the MSI installation.</param>
        /// <param name="pVerbose">Optional flag used to enable verbose logging while installing.</param>
        /// <param name="pLogFileName">Optional path of the MSI log file.</param>
        public InstallationManager(string pFullPathToMSI, String pCommandLineParameters, bool pVerbose = false, String pLogFileName = null)
        {
            this.Verbose = pVerbose;
            this.MSIPath = pFullPathToMSI;
            this.logFileName = pLogFileName;
            this.CommandLineParameters = pCommandLineParameters;
            this.ProgressTotal = 0;
            this.CurPos = 0;
            this.ForwardProgress = true;
            this.ScriptInProgress = false;
            this.EnableActionData = false;
            // MsiSetInternalUI takes this handle by ref, and the finalizer passes the same field
            // back.
            this.hWnd = this.hWnd = Intel.SCS.WizardUX.App.hWnd;
            // Shows no UI except source resolution.
            this.level = MsiHandler.MsiSetInternalUI(MsiHandler.INSTALLUILEVEL.INSTALLUILEVEL_NONE | MsiHandler.INSTALLUILEVEL.INSTALLUILEVEL_SOURCERESONLY, ref hWnd);
        }

        /// <summary>
        /// Restores the saved UI level, but only when the garbage collector finalizes the object,
        /// not at a fixed point.
        /// </summary>
        ~InstallationManager()
        {
            MsiHandler.MsiSetInternalUI(this.level, ref hWnd);
        }


        /// <summary>
        /// Starts the installation.
        /// </summary>
        public Int32 StartInstallation()
        {
            // Blocks until a subscriber signals the message's event; with no subscriber it returns
            // at once.
            SendMessage(new InstallationMessageEventArgs(MESSAGETYPE.INFO, 0, Resources.InitializingInstallation));

            MsiHandler.INSTALLOGMODE log = this.Verbose ? (MsiHandler.INSTALLOGMODE)filterVerbose : (MsiHandler.INSTALLOGMODE)filterMinimal;

            // An upgrade always adds INFO messages, even with the minimal filter, and
            // HandleMessage forwards them as INFO events.
            if (Program.Cmd == View.Infrastructure.InstallerFlow.Upgrade)
            {
                log |= MsiHandler.INSTALLOGMODE.INSTALLLOGMODE_INFO;
            }

            Model.DAL.Logger.Log(Properties.Resources.StartInstallation_start);
            // Assigned before registration so that the delegate stays referenced through the whole
            // install.
            _installUIHandler = HandleMessage;
            Model.DAL.Logger.Log(Properties.Resources.InstallationManager_StartInstallation_MsiSetInternalUI);
            MsiHandler.ErrorMsi installationResult;
            try
            {
                Model.DAL.Logger.Log(Properties.Resources.InstallationManager_StartInstallation_MsiSetExternalUI);
                MsiHandler.MsiSetExternalUI(_installUIHandler, log, IntPtr.Zero);
                // A log file is written only when a name was given; it is always verbose and
                // flushed line by line, whatever Verbose says.
                if (!String.IsNullOrEmpty(this.logFileName))
                {
                    MsiHandler.MsiEnableLog(MsiHandler.INSTALLOGMODE.INSTALLLOGMODE_VERBOSE,
                                            this.logFileName,
                                            MsiHandler.INSTALLLOGATTRIBUTES.INSTALLLOGATTRIBUTES_FLUSHEACHLINE);
                }

                Model.DAL.Logger.Log(Properties.Resources.InstallationManager_StartInstallation_MsiInstallProduct);
                // Runs synchronously, and HandleMessage is called back on this thread until it
                // returns.
                installationResult = MsiHandler.MsiInstallProduct(MSIPath, CommandLineParameters);
            }
            catch (Exception ex)
            {
                Model.DAL.Logger.Log(ex.Message);
                // Any managed exception becomes ERROR_INSTALL_FAILURE, so the caller always gets a
                // code instead of an exception.
                installationResult = MsiHandler.ErrorMsi.ERROR_INSTALL_FAILURE;
            }

            Model.DAL.Logger.Log(Properties.Resources.StartInstallation_end);
            return (Int32)installationResult;
        }

        /// <summary>
        /// Raises the message event and then waits on the message's ManualResetEvent, so a
        /// subscriber must call Set or the installer thread stays blocked. The ReturnCode read
        /// after the wait becomes HandleMessage's answer to Windows Installer.
        /// </summary>
        protected int SendMessage(InstallationMessageEventArgs e)
        {
            if (null != InstallationMessageEvent)
            {
                InstallationMessageEvent(e);
                e.Mre.WaitOne();
                return e.ReturnCode;
            }
            return 0;
        }

        /// <summary>
        /// Progress, action-set and action events are one-way: they don't wait for the subscriber
        /// and always return 0.
        /// </summary>
        protected int SendProgress(InstallationProgressEventArgs e)
        {
            if (null != InstallationProgressEvent)
            {
                InstallationProgressEvent(e);
            }
            return 0;
        }

        protected int SendActionSet(InstallationActionSetEventArgs e)
        {
            if (null != InstallationActionSetEvent)
            {
                InstallationActionSetEvent(e);
            }
            return 0;
        }

        protected int SendAction(InstallationActionEventArgs e)
        {
            if (null != InstallationActionEvent)
            {
                InstallationActionEvent(e);
            }
            return 0;
        }

        /// <summary>
        /// Opens the package and reads UPGRADE_STEPS_NUM, UPGRADE_SERVICE_STEPS and UPGRADE_STEP_1
        /// through UPGRADE_STEP_n. For example, a count of "3" with service steps "2" gives three
        /// entries, and only the second is marked as a service step. Reading either of the first
        /// two properties fails with an exception.
        /// </summary>
        public Dictionary<string, UpgradeStep> GetUpgradeSteps()
        {
            var UpgradeSteps = new Dictionary<string, UpgradeStep>();

            var hMsiInstall = IntPtr.Zero;
            int number_of_steps;

            var openResult = MsiHandler.MsiOpenPackageEx(MSIPath, 1, out hMsiInstall);

            if (openResult != 0)
                throw new Exception("Bad msi");

            var valueBuf = new System.Text.StringBuilder(256);
            int sz = 256;
            var result = MsiHandler.MsiGetProperty(hMsiInstall, "UPGRADE_STEPS_NUM", valueBuf, ref sz);

            if (result != 0)
                throw new Exception("Bad msi");
            
            // A count that isn't a number parses as 0, which gives an empty dictionary.
            int.TryParse(valueBuf.ToString(), out number_of_steps);
            sz = 256;
            valueBuf = new System.Text.StringBuilder(256);
            result = MsiHandler.MsiGetProperty(hMsiInstall, "UPGRADE_SERVICE_STEPS", valueBuf, ref sz);

            if (result != 0)
                throw new Exception("Bad msi");

            // Expects space-separated step numbers such as "2 5". An empty value gives an empty
            // list.
            var ServiceSteps = valueBuf.ToString().Split(new char[] { ' ' }, StringSplitOptions.RemoveEmptyEntries).Select(int.Parse).ToList();

            // Steps are numbered from 1 up to the count, including the count.
            for (int i = 1; i <= number_of_steps; i++)
            {
                bool isService = ServiceSteps.Contains(i);
                
                sz = 256;
                valueBuf = new System.Text.StringBuilder(256);
                result = MsiHandler.MsiGetProperty(hMsiInstall, "UPGRADE_STEP_"+ i.ToString(), valueBuf, ref sz);

                // The key is the lower-cased name and the step keeps the original case; two names
                // that differ only in case make Add throw ArgumentException.
                UpgradeSteps.Add(valueBuf.ToString().ToLower(), new UpgradeStep(isService, valueBuf.ToString()));
            }

            MsiHandler.MsiCloseHandle(hMsiInstall);

            return UpgradeSteps;
        }

        /// <summary>
        /// Reads pairs such as "1: 0 2: 1500 3: 0 4: 1" into fields, giving [0, 1500, 0, 1]. Fields
        /// that are absent stay 0, and a malformed key or a missing value returns false.
        /// </summary>
        private bool ParseProgressString(string message, out int[] fields)
        {
            var tokens = message.Split(new char[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
            fields = new int[4];

            for (var i = 0; i < tokens.Length; i += 2)
            {
                // Each key must be exactly one digit from 1 to 4 followed by a colon, and it must
                // have a value after it.
                if (tokens[i].Length != 2 || tokens[i][1] != ':' || tokens[i][0] < '1' || tokens[i][0] > '4' || tokens.Length <= i + 1)
                    return false;

                switch (tokens[i][0])
                {
                    case '1':
                        // Field 1 accepts only a single digit, so "10" is rejected.
                        if (tokens[i + 1].Length != 1 || tokens[i + 1][0] < '0' || tokens[i + 1][0] > '9')
                            return false;
                        fields[0] = (int)(tokens[i + 1][0]) - '0';
                        break;
                    case '2':
                        if (!Int32.TryParse(tokens[i + 1], out fields[1]))
                            return false;
                        if (fields[0] == 2 || fields[0] == 3) // Skip the protal can handle messages... just to make it faster
                            return true;
                        break;
                    case '3':
                        if (!Int32.TryParse(tokens[i + 1], out fields[2]))
                            return false;
                        if (fields[0] == 1) // to make it faster -> scripte advanace messages not needed
                            return true;
                        break;
                    case '4':
                        if (!Int32.TryParse(tokens[i + 1], out fields[3]))
                            return false;
                        break;
                    default:
                        break;
                }
            }
            return true;
        }

        /// <summary>
        /// Updates the progress state from a parsed message and raises the matching event.
        /// Unparsable messages are ignored and return 0.
        /// </summary>
        private int ProcessProgressString(string message)
        {
            int[] fields;
            if (!ParseProgressString(message, out fields))
                return 0;

            switch (fields[0])
            {
                case 0:         
                    ProgressTotal = fields[1];
                    ForwardProgress = (fields[2] == 0);
                    // Computed from ScriptInProgress before it is updated: when no script is
                    // running, forward progress starts at 0 and backward progress starts at the
                    // total.
                    int curValue = ScriptInProgress ? ProgressTotal : ForwardProgress ? 0 : ProgressTotal;
                    CurPos = 0;
                    // Taken from field 4 and used by the next reset message.
                    ScriptInProgress = (fields[3] == 1);                
                    return SendProgress(new InstallationProgressEventArgs(ProgressTotal, curValue));
                case 1:
                    if (fields[2] == 1)
                    {
                        EnableActionData = true;
                        // Sends the tick increment per action, negated when progress runs
                        // backward; for example 10 becomes -10.
                        return SendActionSet(new InstallationActionSetEventArgs(ForwardProgress ? fields[1] : -1 * fields[1]));
                    }
                    EnableActionData = false;
                    return 0;
                case 2:
                    // Increments are ignored until a reset message has set a non-zero total.
                    if (ProgressTotal == 0)
                        return 0;
                    CurPos += fields[1];
                    // Backward progress is reported as a negative position; for example CurPos 300
                    // is sent as -300.
                    return SendProgress(new InstallationProgressEventArgs(ProgressTotal, ForwardProgress ? CurPos : -1 * CurPos));
                case 3: // Progress reset
                default:
                    break;
            }
            return 0;
        }
        
        /// <summary>
        /// Handler used by MSI service to dispatch messages for the current MSI execution.
        /// </summary>
        private int HandleMessage(IntPtr context, UInt32 messageType, [MarshalAs(UnmanagedType.LPStr)]String message)
        {
            int result = 0;
            try
            {
                Model.DAL.Logger.Log(Properties.Resources.HandleMessage_start);
                var type = (MsiHandler.INSTALLMESSAGE)(0xFF000000 & messageType);
                var uiFlags = 0x00FFFFFF & messageType;

                if (string.IsNullOrEmpty(message))
                {
                    Model.DAL.Logger.Log(Properties.Resources.HandleMessage_strMsg_Empty);
                }

                switch (type)
                {
                    case MsiHandler.INSTALLMESSAGE.INSTALLMESSAGE_FATALEXIT:
                        result = SendMessage(new InstallationMessageEventArgs(MESSAGETYPE.FATALEXIT, uiFlags, message));
                        break;

                    case MsiHandler.INSTALLMESSAGE.INSTALLMESSAGE_ERROR:
                        result = SendMessage(new InstallationMessageEventArgs(MESSAGETYPE.ERROR, uiFlags, message));
                        break;

                    case MsiHandler.INSTALLMESSAGE.INSTALLMESSAGE_WARNING:
                        result = SendMessage(new InstallationMessageEventArgs(MESSAGETYPE.WARNING, uiFlags, message));
                        break;

                    case MsiHandler.INSTALLMESSAGE.INSTALLMESSAGE_USER:
                        result = SendMessage(new InstallationMessageEventArgs(MESSAGETYPE.USER, uiFlags, message));
                        break;

                    case MsiHandler.INSTALLMESSAGE.INSTALLMESSAGE_INFO:
                        result = SendMessage(new InstallationMessageEventArgs(MESSAGETYPE.INFO, uiFlags, message));
                        break;

                    case MsiHandler.INSTALLMESSAGE.INSTALLMESSAGE_ACTIONSTART:
                        // Action starts are reported as INFO messages, so they also wait for the
                        // subscriber's reply.
                        result = SendMessage(new InstallationMessageEventArgs(MESSAGETYPE.INFO, uiFlags, message));
                        break;

                    case MsiHandler.INSTALLMESSAGE.INSTALLMESSAGE_ACTIONDATA:
                        result = SendAction(new InstallationActionEventArgs(message));
                        break;
                    
                    case MsiHandler.INSTALLMESSAGE.INSTALLMESSAGE_OUTOFDISKSPACE:
                        result = SendMessage(new InstallationMessageEventArgs(MESSAGETYPE.OUTOFDISKSPACE, uiFlags, message));
                        break;

                    case MsiHandler.INSTALLMESSAGE.INSTALLMESSAGE_PROGRESS:
                        // Progress goes through the one-way path, so these frequent messages never
                        // wait for the UI.
                        result = ProcessProgressString(message);
                        break;

                    case MsiHandler.INSTALLMESSAGE.INSTALLMESSAGE_FILESINUSE:
                        result = SendMessage(new InstallationMessageEventArgs(MESSAGETYPE.FILEINUSE, uiFlags, message));
                        break;
                        
                    default:
                        // Types the handler does not know are only logged, and 0 is returned for
                        // them.
                        Model.DAL.Logger.Log(Properties.Resources.HandleMessage_unknown_message__ + type.ToString());
                        break;
                }
                Model.DAL.Logger.Log(Properties.Resources.HandleMessage_end);
            }
            catch (Exception ex)
            {
                Model.DAL.Logger.Log(Properties.Resources.HandleMessage_exception, ex);
                result = 0;
            }
            return result;
        }
    }
}
