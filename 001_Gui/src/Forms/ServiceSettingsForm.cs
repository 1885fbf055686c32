/*
 * Shows and edits the remote service's settings in a tabbed dialog. The constructor reads the
 * service settings and master-password state through ServiceSettingsTableModel and the storage
 * settings through a WMI call, fills the controls, and disables editing when the status connection
 * is not logged in. Every control change goes through validateData, which recolours invalid
 * fields, enables or disables dependent controls and collects the names of failing tabs. On OK,
 * Apply copies the controls into the settings object, writes it to the service, then sends any
 * changed storage settings after a confirmation prompt. SQL Server instances are listed on a
 * background thread, and the storage certificate is imported from or exported to PFX files through
 * a password dialog built on the fly.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using AMT_SW_GUI;
using ScsStrings.Properties;
using System.Management;
using Gui.Utils;
using ScsControls;
using System.Data;
using SylaVex.Common;
using System.Data.Sql;
using System.Threading;
using SylaVex.Model;
using System.Data.SqlClient;
using SylaVex.DatabaseObjects;
using System.IO;
using System.Drawing;
using System.Security;
using RalleNix.Utils;
using SylaVex.Controls;
using System.Security.Cryptography.X509Certificates;
using SylaVex.Common.WMIConstants;
using SylaVex.Utils;
using System.ComponentModel;


namespace Gui.Forms
{
    public partial class ServiceSettingsForm : BaseForm
    {
        /// <summary>
        /// Signature of the work callback handed to ProgressWindow; GetSQLServersProgressFunc
        /// matches it and reads its options from obj.
        /// </summary>
        public delegate void ProgressFunc(BackgroundWorker worker, DoWorkEventArgs e, object[] obj);
        /// <summary>
        /// Delegate used with Control.Invoke so the server list filled on the worker thread is
        /// applied to the combo box on the UI thread.
        /// </summary>
        public delegate void DoUpdateDatabaseServerList(List<string> serverList, bool openDropdown);

        /// <summary>
        /// Eight asterisks shown in the SQL password box instead of the stored password. While the
        /// box still holds exactly this text, validation skips the password check and the password
        /// is not replaced.
        /// </summary>
        private static readonly string PASSWORD_PLACEHOLDER = new String('*', 8);

        /// <summary>
        /// Set by btnOk_Click before Apply runs. Until then validateData leaves invalid fields in
        /// the normal text colour, so the user sees red only after trying to save.
        /// </summary>
        private bool okCLicked;
        /// <summary>
        /// Working copy of the service settings. The controls are copied into it by Apply, and on a
        /// successful OK it replaces Database.Me.serviceSettings.
        /// </summary>
        private SylaVex.DatabaseObjects.ServiceSettings settings;
        /// <summary>
        /// Storage settings loaded from the service. The authentication, password and certificate
        /// handlers change it directly, and ApplyRCSStorageSettings sends it back.
        /// </summary>
        private RCSStorageSettings _RCSStorageSettings;
        /// <summary>
        /// Thread running the SQL Server enumeration. GetSQLServers checks it so that only one
        /// enumeration runs at a time.
        /// </summary>
        private Thread _GettingSQLServers;

        /// <summary>
        /// Clamps a value into the control's Minimum..Maximum range, so setting Value cannot throw
        /// on an out-of-range setting; a null control gives zero. Example with numericUpDown1
        /// (10..80): 5 becomes 10, 120 becomes 80, 30 stays 30.
        /// </summary>
        private static decimal GetSafeDecimalOrMin(NumericUpDown field, decimal value)
        {
            if (field == null)
            {
                return decimal.Zero;
            }

            if (field.Minimum > value)
            {
                return field.Minimum;
            }
            if (field.Maximum < value)
            {
                return field.Maximum;
            }

            return value;
        }
        #region Properties
        /// <summary>
        /// Becomes true only when the constructor gets through every load step; any failed load
        /// returns early and leaves it false.
        /// </summary>
        public bool Initialized { get; set; }

        /// <summary>
        /// True when any of the three script checkboxes is ticked. validateData uses it to enable
        /// the advanced script controls, and Apply uses it to decide whether to write
        /// AuthenticateScripts and ScriptTimeout.
        /// </summary>
        public bool IsUsingScripts
        {
            get
            {
                return (chbxPostConfig != null && chbxPostConfig.Checked) ||
                       (chbxPreUnconfig != null && chbxPreUnconfig.Checked) ||
                       (chbxPostUnconfig != null && chbxPostUnconfig.Checked);
            }
        }
        #endregion
        #region Constructor
        /// <summary>
        /// Loading stops at the first failed step, after an error message, and leaves the remaining
        /// controls at their designer defaults.
        /// </summary>
        public ServiceSettingsForm()
        {
            Initialized = false;
            InitializeComponent();

            HelpID = "4015";
            helpBtnUC1.HelpPath = HelpID;

            rbtnNone.Checked = true;
            
            string error;
            // The service settings must be loaded first, because GetRCSStorageSettings and
            // validateData both read settings.storesAMT.
            if (!ServiceSettingsTableModel.GetServiceSettings(out settings, out error))
            {
                MessageManager.ShowErrorMessage(Localised.Failed_to_get_service_settings_from_RCS, Localised.OPERATION_STATE_FAILED, this);
                return;
            }

            // The mediation flag is copied into the global settings as soon as it is read, before
            // the other load steps can fail.
            Database.Me.serviceSettings.CAMediation = settings.CAMediation;

            bool masterPasswordEnabled;
            if (!ServiceSettingsTableModel.IsMasterPasswordSet(out masterPasswordEnabled, out error))
            {
                MessageManager.ShowErrorMessage(Localised.Failed_to_get_service_settings_from_RCS, Localised.OPERATION_STATE_FAILED, this);
                return;
            }

            //Resources
            pctCertificateWarning.Image = Gui.Properties.Resources.Log_Alert;

            // The field itself is passed as the out argument, so it already refers to the new
            // object while GetRCSStorageSettings fills the controls.
            if (!GetRCSStorageSettings(out this._RCSStorageSettings, out error))
            {
                MessageManager.ShowErrorMessage(Localised.Failed_to_get_storage_settings_from_RCS, Localised.OPERATION_STATE_FAILED, this);
                return;
            }

            // Stored only after both calls succeed, so the saved settings carry the current
            // master-password state.
            settings.MasterPasswordEnabled = masterPasswordEnabled;
            okCLicked = false;
            // Service values are clamped to the control ranges. A stored TCP timeout of 200 shows
            // as 80, and that clamped value is what Apply writes back.
            numericUpDown1.Value = GetSafeDecimalOrMin(numericUpDown1, settings.TCPTimeout);
            // OTP takes precedence over the listener when both flags are set. The port and
            // executable path are loaded only when the listener is the selected mode.
            if (settings.OTPRequired )
            {
                rbtnOTP.Checked = true;
            }
            else if (settings.ListenerEnabled)
            {
                rbtnHello.Checked = true;
                nudPortNum.Value = GetSafeDecimalOrMin(nudPortNum, settings.ListenerPort);
                tbScriptLocation.Text = settings.ListenerEXEPath;
            }
            else
            {
                rbtnNone.Checked = true;
            }

            // The designer text is assumed to describe a defined password; only the undefined case
            // is replaced here.
            if (!settings.MasterPasswordEnabled)
            {
                lblMPStatus.Text = Localised.A_Master_Password_has_not_been_defined_;
                lblMPbutton.Text = Localised.Set_a_Master_Password_;
            }

            //TabScripts
            chbxPostConfig.Checked = !string.IsNullOrEmpty(settings.PostConfigScript);
            chbxPreUnconfig.Checked = !string.IsNullOrEmpty(settings.PreUnconfigScript);
            chbxPostUnconfig.Checked = !string.IsNullOrEmpty(settings.PostUnconfigScript);
            chbxUnconfigureOnFailure.Checked = settings.UnconfigureScriptOnFailure;
            chbxValidateScript.Checked = settings.AuthenticateScripts;
            nudScriptTimeout.Value = GetSafeDecimalOrMin(nudScriptTimeout, settings.ScriptTimeout);

            // CheckedChanged fires only when the value actually changes, so the handlers are
            // called directly to sync each path box's Enabled state and run validation even for
            // unchanged boxes.
            chbxPostConfig_CheckedChanged(null, null);
            chbxPreUnconfig_CheckedChanged(null, null);
            chbxPostUnconfig_CheckedChanged(null, null);

            // The paths are filled after the checkboxes, and each TextChanged triggers
            // validateData again with the final state.
            txbConfigPath.Text = settings.PostConfigScript;
            txbPreUnconfigure.Text = settings.PreUnconfigScript;
            txbPostUnconfig.Text = settings.PostUnconfigScript;

            if (settings.CAMediation)
            {
                amT_Lable7.Text = Localised.MEDIATION_CA_FOUND_MESSAGE;
            }
            else
            {
                amT_Lable7.Text = Localised.Not_installed_or_failed_to_load_;
            }

            // Runs last so that the values loaded above stay visible while the controls are
            // locked.
            enableSettingsByPermissions();
            this.Initialized = true;
        }

        /// <summary>
        /// Without a logged-in status connection, every option, listener and script control is
        /// disabled, and the master-password controls are hidden. The values stay visible for
        /// viewing only.
        /// </summary>
        private void enableSettingsByPermissions()
        {
            if (!WMIManager.EditorMeForStatus.LoggedIn)
            {
                // A chained assignment: false is applied to each Enabled or Visible property in
                // the chain.
                this.label4.Visible = this.rbtnOTP.Enabled = this.rbtnHello.Enabled = this.rbtnNone.Enabled =
                this.nudPortNum.Enabled =
                this.tbScriptLocation.Enabled = this.numericUpDown1.Enabled =
                this.lblMPbutton.Visible = this.btnSet.Visible =
                this.chbxPostConfig.Enabled = this.chbxPreUnconfig.Enabled = this.chbxPostUnconfig.Enabled = false;
            }
        }
        #endregion
        #region Public Members
        /// <summary>
        /// Returns false with a message shown on invalid input, a failed service write, or storage
        /// settings that were declined or failed. When not logged in it returns true after changing
        /// only the local settings object.
        /// </summary>
        public Boolean Apply()
        {
            if (!validateData(true))
            {
                return false;
            }
            // The cast is safe because numericUpDown1 is limited to 10..80.
            settings.TCPTimeout = (ushort)numericUpDown1.Value;
            settings.ListenerEnabled = rbtnHello.Checked;
            settings.OTPRequired = rbtnOTP.Checked;
            // With OTP or none selected, the previous port and path are kept in settings rather
            // than cleared.
            if (settings.ListenerEnabled)
            {
                settings.ListenerPort = (uint)nudPortNum.Value; ;
                settings.ListenerEXEPath = tbScriptLocation.Text;
            }

            // Unticking post-config clears both the script path and the unconfigure-on-failure
            // flag, because that flag only applies to the post-config script.
            if (chbxPostConfig.Checked)
            {
                settings.PostConfigScript = txbConfigPath.Text;
                settings.UnconfigureScriptOnFailure = chbxUnconfigureOnFailure.Checked;
            }
            else
            {
                settings.PostConfigScript = string.Empty;
                settings.UnconfigureScriptOnFailure = false;
            }

            settings.PreUnconfigScript = chbxPreUnconfig.Checked ? txbPreUnconfigure.Text : string.Empty;
            settings.PostUnconfigScript = chbxPostUnconfig.Checked ? txbPostUnconfig.Text : string.Empty;
            // With no script selected, the validation and timeout values from before are left
            // untouched.
            if (IsUsingScripts)
            {
                settings.AuthenticateScripts = chbxValidateScript.Checked;
                settings.ScriptTimeout = (uint)nudScriptTimeout.Value;
            }

            // Service settings are written before storage settings. A later storage failure does
            // not roll back the service settings already written.
            if (WMIManager.EditorMeForStatus.LoggedIn)
            {
                string error;
                if (!ServiceSettingsTableModel.SetServiceSettings(settings, out error))
                {
                    MessageManager.ShowErrorMessage(Localised.Failed_to_set_service_settings_ + "\n" + error, Localised.OPERATION_STATE_FAILED, this);
                    return false;
                }

                // ApplyRCSStorageSettings reports failures by throwing, so they are turned into a
                // generic error message here; a false return means the user declined the warning.
                try
                {
                    if (!this.ApplyRCSStorageSettings())
                    {
                        return false;
                    }
                }
                catch (Exception)
                {
                    MessageManager.ShowErrorMessage(Localised.Failed_to_set_storage_settings_, Localised.OPERATION_STATE_FAILED, this);
                    return false;
                }
            }

            return true;
        }
        #endregion
        #region Events
        /// <summary>
        /// Checks each tab, recolours its labels, updates dependent Enabled states, and builds a
        /// list of failing tab captions. The message box is shown only when onok is true; change
        /// handlers pass false so they validate silently.
        /// </summary>
        bool validateData(Boolean onok)
        {
            bool res = true;

            bool valid = true;
            bool peerInfoValid = true;
            string errorTabs = string.Empty;

            //Tab Options
            if (rbtnHello.Checked)
            {
                // The listener path is checked only in listener mode and must be non-empty and
                // accepted by validateLocalOrNetworkPath.
                valid = 
                    !string.IsNullOrEmpty(tbScriptLocation.Text) &&
                    SylaVex.Utils.Utils.validateLocalOrNetworkPath(tbScriptLocation.Text);
            }

            // The label turns red only after OK has been clicked; before that, invalid input does
            // not change its colour.
            amT_Lable1.ForeColor = valid || !okCLicked ? SystemColors.ControlText : Color.Red;
            if (!valid)
                errorTabs += amtFlatTabControl1.TabPages[0].Text + "\n";

            //Tab Scripts
            bool validScriptsTab = true;
            // Each script path is checked only while its checkbox is ticked. An unticked script
            // resets its label colour, even if stale text is left in the box.
            if (chbxPostConfig.Checked &&
                (string.IsNullOrEmpty(txbConfigPath.Text) || !SylaVex.Utils.Utils.validateLocalOrNetworkPath(txbConfigPath.Text)))
            {
                chbxPostConfig.ForeColor = !okCLicked ? SystemColors.ControlText : Color.Red;
                validScriptsTab = false;
            }
            else
                chbxPostConfig.ForeColor = SystemColors.ControlText;

            if (chbxPreUnconfig.Checked &&
                (string.IsNullOrEmpty(txbPreUnconfigure.Text) || !SylaVex.Utils.Utils.validateLocalOrNetworkPath(txbPreUnconfigure.Text)))
            {
                chbxPreUnconfig.ForeColor = !okCLicked ? SystemColors.ControlText : Color.Red;
                validScriptsTab = false;
            }
            else
                chbxPreUnconfig.ForeColor = SystemColors.ControlText;

            if (chbxPostUnconfig.Checked &&
                (string.IsNullOrEmpty(txbPostUnconfig.Text) || !SylaVex.Utils.Utils.validateLocalOrNetworkPath(txbPostUnconfig.Text)))
            {
                chbxPostUnconfig.ForeColor = !okCLicked ? SystemColors.ControlText : Color.Red;
                validScriptsTab = false;
            }
            else
                chbxPostUnconfig.ForeColor = SystemColors.ControlText;

            // The advanced script settings follow IsUsingScripts; the title keeps its accent
            // colour whenever it is enabled.
            lblAdvanceSettings.Enabled = chbxValidateScript.Enabled = lblScriptTimeout.Enabled = nudScriptTimeout.Enabled = label8.Enabled = IsUsingScripts;
            if (lblAdvanceSettings.Enabled)
            {
                lblAdvanceSettings.ForeColor = TITLE_FORECOLOR;
            }

            // Unconfigure-on-failure is meaningful only together with the post-config script.
            chbxUnconfigureOnFailure.Enabled = chbxPostConfig.Checked;
            if (!validScriptsTab)
                errorTabs += amtFlatTabControl1.TabPages[1].Text + "\n";

            //Storage Options
            bool validStorageTab = true;
            // The SQL credential boxes are editable only under SQL authentication.
            txtSQLUsername.Enabled = txtSQLPassword.Enabled = rdbSQLAuthentication.Checked;
            // Database fields are checked only when settings.storesAMT is true, because the
            // database panel is hidden otherwise. The name, server and user must be non-empty
            // printable ASCII.
            if (settings.storesAMT && (string.IsNullOrEmpty(txtDatabaseName.Text) || !SylaVex.Utils.Utils.IsPrintableAscii(txtDatabaseName.Text)))
            {
                lblDbName.ForeColor = !okCLicked ? SystemColors.ControlText : Color.Red;
                validStorageTab = false;
            }
            else
                lblDbName.ForeColor = SystemColors.ControlText;

            if (settings.storesAMT && (string.IsNullOrEmpty(cmbDatabaseServer.Text) || !SylaVex.Utils.Utils.IsPrintableAscii(cmbDatabaseServer.Text)))
            {
                lblDatabaseServer.ForeColor = !okCLicked ? SystemColors.ControlText : Color.Red;
                validStorageTab = false;
            }
            else
                lblDatabaseServer.ForeColor = SystemColors.ControlText;

            if (settings.storesAMT && rdbSQLAuthentication.Checked &&
                (string.IsNullOrEmpty(txtSQLUsername.Text) || !SylaVex.Utils.Utils.IsPrintableAscii(txtSQLUsername.Text)))
            {
                lblDBUserName.ForeColor = !okCLicked ? SystemColors.ControlText : Color.Red;
                validStorageTab = false;
            }
            else
                lblDBUserName.ForeColor = SystemColors.ControlText;

            // An untouched placeholder is accepted, so an existing SQL password does not have to
            // be typed again.
            if (settings.storesAMT && !txtSQLPassword.Text.Equals(PASSWORD_PLACEHOLDER) && rdbSQLAuthentication.Checked &&
                (string.IsNullOrEmpty(txtSQLPassword.Text) || !SylaVex.Utils.Utils.IsPrintableAscii(txtSQLPassword.Text)))
            {
                lblSQLPassword.ForeColor = !okCLicked ? SystemColors.ControlText : Color.Red;
                validStorageTab = false;
            }
            else
                lblSQLPassword.ForeColor = SystemColors.ControlText;
            // Indexes follow the designer tab order options, scripts, security, storage; index 2
            // has no checks here.
            if (!validStorageTab)
                errorTabs += amtFlatTabControl1.TabPages[3].Text + "\n";
            
            // Example: storesAMT with SQL authentication and an empty user name sets
            // validStorageTab to false, so the storage tab caption is listed and res is false.
            res = valid && peerInfoValid && validScriptsTab && validStorageTab;
            if (!res && onok)
                MessageManager.ShowErrorMessage(Localised.Data_invalid_in_the_following_tabs_ + "\n" + errorTabs, Localised.INCOMPLETE_TITLE, this);
            this.btnOk.Enabled = peerInfoValid;

            return res;
        }

        #region Config Buttons

        /// <summary>
        /// Marks the OK attempt first so that the validateData call inside Apply paints invalid
        /// fields red.
        /// </summary>
        private void btnOk_Click(object sender, EventArgs e)
        {
            okCLicked = true;
            if (!WMIManager.EditorMeForStatus.LoggedIn)
            {
                this.DialogResult = DialogResult.OK;
                this.Close();
            }

            if (!Apply())
            {
                return;
            }

            // The edited object replaces the global settings only after Apply succeeds; Cancel
            // leaves the global copy unchanged.
            Database.Me.serviceSettings = settings;
            this.DialogResult = DialogResult.OK; ;
            this.Close();
        }

        private void btnCancel_Click(object sender, EventArgs e)
        {
            this.DialogResult = DialogResult.Cancel;
            this.Close();
        }
        #endregion
        #region Tab Options

        /// <summary>
        /// Switching to or from listener mode enables the port and path inputs and revalidates the
        /// listener path.
        /// </summary>
        private void rbtnHello_CheckedChanged(object sender, EventArgs e)
        {
            this.nudPortNum.Enabled = this.tbScriptLocation.Enabled = rbtnHello.Checked;
            validateData(false);
        }

        /// <summary>
        /// This handler only updates the Enabled state of the listener inputs and does not run
        /// validation.
        /// </summary>
        private void rbtnOTP_CheckedChanged(object sender, EventArgs e)
        {
            this.nudPortNum.Enabled = this.tbScriptLocation.Enabled = rbtnHello.Checked;
        }

        /// <summary>
        /// Opens the master-password dialog; OK there is taken as the password being set.
        /// </summary>
        private void btnSet_Click(object sender, EventArgs e)
        {
            using (SetMasterPassword pwd = new SetMasterPassword())
            {
                pwd.ShowDialog();
                if (pwd.DialogResult == DialogResult.OK)
                {
                    // The flag is updated in both the working copy and the global settings at
                    // once, so it stays set even if this form is later cancelled.
                    Database.Me.serviceSettings.MasterPasswordEnabled = settings.MasterPasswordEnabled = true;
                    lblMPStatus.Text = Localised.A_Master_Password_has_been_defined_;
                    lblMPbutton.Text = Localised.Set_a_new_Master_Password_;
                }
            }

        }
        #endregion
        #region Tab Listener

        /// <summary>
        /// Same Enabled sync as the OTP handler; the listener inputs follow rbtnHello.
        /// </summary>
        private void rbtnNone_CheckedChanged(object sender, EventArgs e)
        {
            this.nudPortNum.Enabled = this.tbScriptLocation.Enabled = rbtnHello.Checked;
        }

        private void tbScriptLocation_TextChanged(object sender, EventArgs e)
        {
            validateData(false);
        }

        #endregion
        #region Tab Scripts

        /// <summary>
        /// Each script checkbox enables its path box and revalidates; the constructor also calls
        /// these with null arguments.
        /// </summary>
        private void chbxPostConfig_CheckedChanged(object sender, EventArgs e)
        {
            txbConfigPath.Enabled = chbxPostConfig.Checked;
            validateData(false);
        }

        private void chbxPreUnconfig_CheckedChanged(object sender, EventArgs e)
        {
            txbPreUnconfigure.Enabled = chbxPreUnconfig.Checked;
            validateData(false);
        }

        private void chbxPostUnconfig_CheckedChanged(object sender, EventArgs e)
        {
            txbPostUnconfig.Enabled = chbxPostUnconfig.Checked;
            validateData(false);
        }

        private void txbConfigPath_TextChanged(object sender, EventArgs e)
        {
            validateData(false);
        }

        private void txbPreUnconfigure_TextChanged(object sender, EventArgs e)
        {
            validateData(false);
        }

        private void txbPostUnconfig_TextChanged(object sender, EventArgs e)
        {
            validateData(false);
        }
        #endregion
        #region Storage

        /// <summary>
        /// Calls GET_STORAGE_SETTINGS over WMI and lets RCSStorageSettings.Init parse the result.
        /// It then adjusts the storage tab layout and fills the database fields. A null result
        /// returns false with the error from InvokeMethod; a WMIException returns false with its
        /// message, and any other exception propagates.
        /// </summary>
        bool GetRCSStorageSettings(out RCSStorageSettings RCSStorageSettings_l, out string error)
        {
            error = string.Empty;
            // When called from the constructor this parameter is the _RCSStorageSettings field, so
            // handlers fired below already see this object.
            RCSStorageSettings_l = new RCSStorageSettings();

            try
            {
                var inParams = WMIManager.EditorMe.GetInParams(WMIManager.WMIClasses.GENERAL, WMIPSKKeysConstants.ServiceFuncs.GET_STORAGE_SETTINGS);
                ManagementBaseObject result = WMIManager.EditorMe.InvokeMethod(WMIManager.WMIClasses.GENERAL, WMIPSKKeysConstants.ServiceFuncs.GET_STORAGE_SETTINGS, inParams, 8, out error);

                if (result == null)
                {
                    return false;
                }

                RCSStorageSettings_l.Init(settings.storesAMT, result);

                // Without a certificate there is nothing to export; the warning stays until
                // btnCertImport_Click hides it.
                if (!RCSStorageSettings_l.hasCertificate)
                {
                    this.btnCertExport.Enabled = false;
                    this.pnlCertificateWarning.Visible = true;
                }

                // When the service does not store data, the database panel is hidden and the
                // security panel moves to the top, and the SQL server list is not fetched.
                if (!settings.storesAMT)
                {
                    this.pnlDatabase.Visible = false;
                    this.pnlStorageSecurity.Location = new Point(this.pnlStorageSecurity.Location.X, 0);
                    return true;
                }

                this.cmbDatabaseServer.Text = RCSStorageSettings_l.databaseServer;
                this.txtDatabaseName.Text = RCSStorageSettings_l.databaseName;

                // The inner assignment sets the Windows radio and the outer one sets the SQL radio
                // to its negation. If the SQL radio changes, its handler writes the same flag back
                // into this object.
                this.rdbSQLAuthentication.Checked = !(this.rdbWindowsAuthentication.Checked = RCSStorageSettings_l.windowsAuthentication);
                this.txtSQLUsername.Enabled = this.txtSQLPassword.Enabled = !RCSStorageSettings_l.windowsAuthentication;
                if (!RCSStorageSettings_l.windowsAuthentication)
                {
                    this.txtSQLUsername.Text = SecureStringUtilities.ConvertToUnsecureString(RCSStorageSettings_l.sqlUser);
                    // The real password is not shown; the placeholder makes validation and
                    // txtSQLPassword_Validated leave the stored password alone.
                    this.txtSQLPassword.Text = ServiceSettingsForm.PASSWORD_PLACEHOLDER;
                }

                // Starts the background server enumeration without opening the drop-down.
                GetSQLServers();
                return true;
            }
            catch (WMIManager.WMIException ex)
            {
                // The message is passed back through the out parameter; the constructor shows its
                // own message instead.
                error = ex.Message;
                return false;
            }
        }

        /// <summary>
        /// Copies the database fields into the loaded storage settings and, if they report a
        /// change, asks for confirmation and sends them through SET_STORAGE_SETTINGS. It returns
        /// true when nothing changed or the send succeeded, and false if the user declines. Every
        /// failure is thrown, for Apply to catch.
        /// </summary>
        bool ApplyRCSStorageSettings()
        {
            if (this._RCSStorageSettings == null)
            {
                throw new Exception(Localised.LOST_CONNECTION_TO_SERVICE);
            }
            // The password is not copied here; txtSQLPassword_Validated stores it when the
            // password box loses focus.
            if (settings.storesAMT)
            {
                this._RCSStorageSettings.databaseServer = this.cmbDatabaseServer.Text;
                this._RCSStorageSettings.databaseName = this.txtDatabaseName.Text;
                this._RCSStorageSettings.sqlUser = SecureStringUtilities.ConvertToSecureString(this.txtSQLUsername.Text);
            }

            // Nothing is sent when the settings object reports no change, which counts as success.
            if (!this._RCSStorageSettings.Changed)
            {
                return true;
            }

            if (MessageManager.ShowWarningMessage(
                Localised.SET_STORAGE_SETTINGS_WARNING_TEXT,
                Localised.SET_STORAGE_SETTINGS_WARNING_CAPTION,
                MessageBoxButtons.YesNo) != System.Windows.Forms.DialogResult.Yes)
            {
                // On No, the storage tab is brought forward so the user can review it; Apply then
                // returns false and the form stays open.
                storage.Select();
                return false;
            }

            string error = "";
            try
            {
                var inParams = WMIManager.EditorMe.GetInParams(WMIManager.WMIClasses.GENERAL, WMIPSKKeysConstants.ServiceFuncs.SET_STORAGE_SETTINGS);
                if (inParams == null)
                {
                    throw new Exception(Localised.LOST_CONNECTION_TO_SERVICE);
                }

                // The settings object writes its own values into the WMI input parameters.
                this._RCSStorageSettings.UpdateParamsForSetCommand(inParams);

                if (WMIManager.EditorMe.InvokeMethod(WMIManager.WMIClasses.GENERAL, WMIPSKKeysConstants.ServiceFuncs.SET_STORAGE_SETTINGS, inParams, 8, out error) == null)
                {
                    throw new Exception(Localised.LOST_CONNECTION_TO_SERVICE);
                }

                return true;
            }
            catch (Exception e)
            {
                bool f;
                // Lets the status manager handle the exception, then rethrows so Apply shows the
                // storage failure message.
                WMIManager.EditorMeForStatus.HandleExcpetion(e, ref error, out f);


                throw;
            }
            
        }

        /// <summary>
        /// Must run on the UI thread; GetSQLServersAction marshals it there when needed.
        /// </summary>
        private void ExecuteUpdateDatabaseServerList(List<string> serverList, bool openDropDown)
        {
            // The typed server name is saved before the list is cleared and restored afterwards,
            // so a refresh keeps the user's entry.
            var cmbText = this.cmbDatabaseServer.Text;
            this.cmbDatabaseServer.Items.Clear();
            this.cmbDatabaseServer.Text = cmbText;
            this.cmbDatabaseServer.Items.AddRange(serverList.ToArray());
            if (openDropDown) this.cmbDatabaseServer.DroppedDown = true;
        }

        /// <summary>
        /// Runs on the enumeration thread and lists SQL Server instances visible on the network,
        /// then hands the list to ExecuteUpdateDatabaseServerList.
        /// </summary>
        private void GetSQLServersAction(bool doDropDown)
        {
            List<string> _serverList = new List<string>();

            SqlDataSourceEnumerator instance = SqlDataSourceEnumerator.Instance;
            DataTable dataSources;
            try
            {
                dataSources = instance.GetDataSources();
            }
            catch (NotImplementedException)
            {
                // Mono has no server enumeration: the list stays empty and the user types the server.
                dataSources = new DataTable();
            }

            foreach (DataRow row in dataSources.Rows)
            {
                // A named instance gives its name as a string and is listed as "Server\Instance",
                // for example DBHOST and SQLEXPRESS become "DBHOST\SQLEXPRESS". A default instance
                // has a DBNull instance name, so only the server name is listed.
                if (row["InstanceName"] is string)
                {
                    _serverList.Add(row["ServerName"] + "\\" + row["InstanceName"]);
                }
                else
                {
                    _serverList.Add(row["ServerName"].ToString());
                }
            }


            // If marshalling is needed but the combo has no handle yet, the list is dropped and
            // the combo keeps its previous items.
            if (this.cmbDatabaseServer.InvokeRequired)
            {
                if (this.cmbDatabaseServer.IsHandleCreated)
                {

                    // Execute the method using its thread.
                    this.cmbDatabaseServer.Invoke(new DoUpdateDatabaseServerList(this.ExecuteUpdateDatabaseServerList),
                        _serverList,
                        doDropDown
                    );
                }
            }
            else
            {
                ExecuteUpdateDatabaseServerList(_serverList, doDropDown);
            }


        }


        /// <summary>
        /// Starts a new enumeration thread only when none is running. A call made while one is
        /// running is ignored, and so is its doDropDown value.
        /// </summary>
        private void GetSQLServers(bool doDropDown=false)
        {
            if (this._GettingSQLServers == null || !this._GettingSQLServers.IsAlive)
            {
                this._GettingSQLServers = new Thread(() => GetSQLServersAction(doDropDown));

                this._GettingSQLServers.Start();
            }
        }

        /// <summary>
        /// Runs as the ProgressWindow's work. obj[0] set to true opens the drop-down when the list
        /// arrives; any other value leaves it closed.
        /// </summary>
        private void GetSQLServersProgressFunc(BackgroundWorker worker, DoWorkEventArgs e, Object[] obj)
        {
            bool doDropDown = (obj != null && obj.Length > 0 && obj[0] is bool && (bool)obj[0]);
            GetSQLServers(doDropDown);

            // Polls every 500 ms until the enumeration thread ends, so the progress window stays
            // up for the whole enumeration. If a thread was already running, the wait covers that
            // one.
            while (this._GettingSQLServers.IsAlive)
            {
                System.Threading.Thread.Sleep(500);
            }
        }


        /// <summary>
        /// Passing true in the options array opens the drop-down once the refreshed list is
        /// applied.
        /// </summary>
        private void btnRefreshDBList_Click(object sender, EventArgs e)
        {
            using (ProgressWindow _LoadingServersProgressWindow = new ProgressWindow
                (
                 new ProgressFunc(GetSQLServersProgressFunc), new object[] { true },
                                        Localised.LOADING_SQL_SERVER_LIST, string.Empty, true, false
                ))
            {
                _LoadingServersProgressWindow.ShowDialog();
            }

        }

        private void amtFlatTabControl1_Selected(object sender, TabControlEventArgs e)
        {
            TabPage tp = this.amtFlatTabControl1.SelectedTab;
        }

        #endregion
        #region Storage Security

        /// <summary>
        /// Reads the chosen certificate file into memory without a password first. If that fails,
        /// it asks for a password until an import succeeds or the user cancels. The result is
        /// stored in the storage settings as Base64 PFX text and reaches the service only when
        /// Apply sends the storage settings.
        /// </summary>
        private void btnCertImport_Click(object sender, EventArgs e)
        {
            this.dlgCertImport.Multiselect = false;
            this.dlgCertImport.FileName = "";
            this.dlgCertImport.Filter = Localised.CERT_FILE_DLG_FILTER;
            bool successfulRead = false;

            if (this.dlgCertImport.ShowDialog() != DialogResult.OK)
            {
                return;
            }

            X509Certificate2Collection certs = null;
            SecureString password = null; ;

            #region Try Reading Import File

            try
            {
                certs = new X509Certificate2Collection();
                // Exportable is required because the imported collection is exported again as PFX
                // below.
                certs.Import(dlgCertImport.FileName, (string)null, X509KeyStorageFlags.UserKeySet | X509KeyStorageFlags.Exportable | X509KeyStorageFlags.PersistKeySet);
                successfulRead = true;
            }
            catch (Exception) { }
            #endregion

            if (!successfulRead)
            {
                password = new SecureString();

                // A new collection is created on each attempt, so a failed import does not leave
                // partial content behind; each wrong password shows an error and asks again.
                while (!successfulRead)
                {
                    if (ReadUsingDialog(ref password, Localised.Enter_Password, Localised.IMPORT_STORAGE_ENCRYPTION_KEY_TEXT) != System.Windows.Forms.DialogResult.OK)
                    {
                        return;
                    }
                    #region Try Reading Import Cert
                    try
                    {
                        certs = new X509Certificate2Collection();
                        certs.Import(dlgCertImport.FileName, SecureStringUtilities.ConvertToUnsecureString(password), X509KeyStorageFlags.UserKeySet | X509KeyStorageFlags.Exportable | X509KeyStorageFlags.PersistKeySet);
                        successfulRead = true;
                    }
                    catch (Exception)
                    {
                        MessageManager.ShowErrorMessage(Localised.IMPORT_STORAGE_ENCRYPTION_KEY_ERROR, Localised.INVALID_PASSWORD, this);
                    }
                  #endregion
                }
            }
            if (!successfulRead)
            {
                return;
            }
            // The whole collection is exported with an empty PFX password and stored as Base64 in
            // a SecureString.
            byte[] pkcs12ExportedBytes = certs.Export(X509ContentType.Pfx, String.Empty);
            this._RCSStorageSettings.certificate = SecureStringUtilities.ConvertToSecureString(Convert.ToBase64String(pkcs12ExportedBytes));

            this.pnlCertificateWarning.Visible = false;
            validateData(false);
        }

        /// <summary>
        /// Asks for a target file and a password that the strength check accepts. It then rebuilds
        /// the stored certificate from its Base64 text and writes it as a PFX protected by that
        /// password. Any failure from the import onward shows one failure message.
        /// </summary>
        private void btnCertExport_Click(object sender, EventArgs e)
        {
            this.dlgCertExport.OverwritePrompt = true;
            this.dlgCertExport.AddExtension = true;

            this.dlgCertExport.DefaultExt = "key";
            this.dlgCertExport.FileName = "RCSStorage.key";

            this.dlgCertExport.Filter = Localised.CERT_FILE_DLG_FILTER;

            if (this.dlgCertExport.ShowDialog() != DialogResult.OK)
            {
                return;
            }
            var password = new SecureString();
            int iters = 0;
            // The first check runs on an empty password, so the dialog is always shown at least
            // once.
            while (!SylaVex.Utils.Utils.IsStrongPassword(password, 32, false))
            {
                // Only retries show the error; the first pass goes straight to the dialog.
                if (iters++ > 0)
                {
                    MessageManager.ShowErrorMessage(Localised.EXPORT_STORAGE_ENCRYPTION_KEY_ERROR, Localised.INVALID_PASSWORD, this);
                }
                var result = ReadUsingDialog(ref password, Localised.Enter_Password, Localised.EXPORT_STORAGE_ENCRYPTION_KEY_TEXT, true);
                if (result != System.Windows.Forms.DialogResult.OK)
                {
                    return;
                }
            }


            var certs = new X509Certificate2Collection();
            // Decodes the Base64 PFX text that the service supplied or that btnCertImport_Click
            // stored.
            var rawCert = System.Convert.FromBase64String(SecureStringUtilities.ConvertToUnsecureString(_RCSStorageSettings.certificate));

            
            try
            {
                certs.Import(rawCert, (string)null, X509KeyStorageFlags.UserKeySet | X509KeyStorageFlags.Exportable | X509KeyStorageFlags.PersistKeySet);

                byte[] pkcs12ExportedBytes = certs.Export(X509ContentType.Pfx, SecureStringUtilities.ConvertToUnsecureString(password));

                FileInfo fi = new FileInfo(dlgCertExport.FileName);

                // A hidden existing file has its Hidden attribute cleared first, because the
                // dialog's OpenFile creates over the file and Windows refuses to create over a
                // hidden file.
                if (fi.Exists && (fi.Attributes & System.IO.FileAttributes.Hidden) == System.IO.FileAttributes.Hidden)
                {
                    fi.Attributes &= ~System.IO.FileAttributes.Hidden;
                }

                var s = dlgCertExport.OpenFile();
                // Writes from the start and truncates, so the file ends up holding exactly the
                // exported bytes.
                s.Seek(0, SeekOrigin.Begin);
                s.SetLength(0);
                s.Write(pkcs12ExportedBytes, 0, pkcs12ExportedBytes.Length);
                s.Close();
            }
            catch (Exception)
            {
                MessageManager.ShowErrorMessage(Localised.EXPORT_STORAGE_ENCRYPTION_KEY_FAILURE, Localised.Enter_Password, this);
            }
        }

        /// <summary>
        /// Keeps the authentication flag in the storage settings in step with the radios and
        /// enables the SQL credential boxes only under SQL authentication.
        /// </summary>
        private void rdbSQLAuthentication_CheckedChanged(object sender, EventArgs e)
        {
            this._RCSStorageSettings.windowsAuthentication = this.rdbWindowsAuthentication.Checked;
            this.txtSQLUsername.Enabled = this.txtSQLPassword.Enabled = !this._RCSStorageSettings.windowsAuthentication;
            validateData(false);
        }

        private void txtSQLPassword_Validated(object sender, EventArgs e)
        {
            // An unchanged placeholder means the stored password is kept. Typed text of exactly
            // eight asterisks is treated the same way.
            if (this.txtSQLPassword.Text.Equals(ServiceSettingsForm.PASSWORD_PLACEHOLDER))
            {
                return;
            }
            this._RCSStorageSettings.sqlPassword = SecureStringUtilities.ConvertToSecureString(this.txtSQLPassword.Text);
            validateData(false);
        }

        private void txtSQLUsername_Validated(object sender, EventArgs e)
        {
            validateData(false);
        }

        #endregion

        #region Password Reader

        /// <summary>
        /// Shows a modal password prompt built in code and writes the entered text into password,
        /// creating it when null. With confirm, a second box must match the first and a
        /// weak-password hint appears, and the dialog is shown again until the two match. Cancel
        /// returns at once without changing password; otherwise the result is OK.
        /// </summary>
        public DialogResult ReadUsingDialog(ref SecureString password, string title, string promptText, Boolean confirm = false)
        {
            System.ComponentModel.Container container1 = new System.ComponentModel.Container();
            Form form = new Form();
            InnerPane pane = new InnerPane();
            form.Controls.Add(pane);
            SCS_ErrorProvider errorProvider = new SCS_ErrorProvider(container1);
            AMT_Lable label = new AMT_Lable(container1);
            TextBox textBox1 = new TextBox();
            TextBox textBox2 = new TextBox();
            AMT_OuterButton buttonOk = new AMT_OuterButton(container1);
            AMT_OuterButton buttonCancel = new AMT_OuterButton(container1);
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ServiceSettingsForm));

            // The ref parameter lets a new SecureString reach the caller as well.
            if (password == null)
            {
                password = new SecureString();
            }

            // 
            // ConfirmPasswordForm
            // 
            form.ClientSize = new Size(400, confirm ? 110 + 35 : 110);
            form.FormBorderStyle = FormBorderStyle.FixedDialog;
            form.BackgroundImage = Gui.Properties.Resources.background;
            form.StartPosition = FormStartPosition.CenterParent;
            form.MinimizeBox = false;
            form.MaximizeBox = false;
            form.AcceptButton = buttonOk;
            form.CancelButton = buttonCancel;
            form.Icon = ((Icon)(resources.GetObject("$this.Icon")));

            //#pane
            pane.BackColor = Color.Transparent;
            // background
            pane.BorderColor = Color.FromArgb(164, 192, 223);
            pane.FillColor = Color.FromArgb(250, 249, 249);
            pane.RoundCorners = 5;
            //size&position
            pane.Height = form.ClientSize.Height - 10;
            pane.Width = form.ClientSize.Width - 10;
            pane.Top = 5;
            pane.Left = 5;

            if (confirm)
            {
                // The controls are added to the pane before they are configured; the label's
                // Parent is read below.
                pane.Controls.AddRange(new Control[] { label, textBox1, textBox2, buttonOk, buttonCancel });
                // In confirm mode the first box carries a standing weak-password hint from the
                // error provider.
                errorProvider.SetError(textBox1, Localised.WEAK_PASSWORD);
            }
            else
            {
                pane.Controls.AddRange(new Control[] { label, textBox1, buttonOk, buttonCancel });
            }
            // 
            // Content
            //

            form.Text = title;

            label.Text = promptText;


            textBox1.PasswordChar = '•';
            textBox2.PasswordChar = '•';

            // if there are characters in credentials, fill the password with 8 asterix. X asterix need to display Y slots of missing characters
            if (!confirm && password.Length > 0)
            {
                textBox1.Text = String.Empty.PadRight(8, '*');
            }

            // 
            // buttonOk
            // 

            buttonOk.Text = Localised.OK;
            buttonOk.DialogResult = DialogResult.OK;
            // In confirm mode the second box takes the row at y 72, so the buttons move down to
            // 108 and the form is 35 pixels taller.
            buttonOk.SetBounds(228, confirm ? 108 : 72, 70, 23);
            buttonOk.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
            buttonOk.BackColor = System.Drawing.Color.Transparent;
            buttonOk.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("btnOk.BackgroundImage")));
            buttonOk.BackgroundImageLayout = ImageLayout.Stretch;
            buttonOk.FlatAppearance.BorderSize = 0;
            buttonOk.FlatAppearance.MouseDownBackColor = System.Drawing.Color.Transparent;
            buttonOk.FlatAppearance.MouseOverBackColor = System.Drawing.Color.Transparent;
            buttonOk.FlatStyle = FlatStyle.Flat;
            buttonOk.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            buttonOk.ForeColor = System.Drawing.Color.FromArgb(0, 59, 108);
            buttonOk.Name = "btnOk";
            buttonOk.TabIndex = 3;
            buttonOk.UseVisualStyleBackColor = true;

            // 
            // buttonCancel
            //
            buttonCancel.Text = Localised.Cancel;
            buttonCancel.DialogResult = DialogResult.Cancel;
            buttonCancel.SetBounds(309, confirm ? 108 : 72, 70, 23);
            buttonCancel.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
            buttonCancel.BackColor = System.Drawing.Color.Transparent;
            buttonCancel.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("btnCancel.BackgroundImage")));
            buttonCancel.BackgroundImageLayout = ImageLayout.Stretch;
            buttonCancel.FlatAppearance.BorderSize = 0;
            buttonCancel.FlatAppearance.MouseDownBackColor = System.Drawing.Color.Transparent;
            buttonCancel.FlatAppearance.MouseOverBackColor = System.Drawing.Color.Transparent;
            buttonCancel.FlatStyle = FlatStyle.Flat;
            buttonCancel.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            buttonCancel.ForeColor = System.Drawing.Color.FromArgb(0, 59, 108);
            buttonCancel.Name = "btnCancel";
            buttonCancel.TabIndex = 4;
            buttonCancel.UseVisualStyleBackColor = true;


            // 
            // label
            //
            label.AutoSize = true;
            label.SetBounds(9, 20, 372, 13);
            // Works only because the label was added to the pane above; the label copies the
            // pane's background colour.
            label.BackColor = label.Parent.BackColor;
            label.Font = label12.Font;
            label.Image = label12.Image;
            label.Location = new System.Drawing.Point(9, 15);
            label.Name = "Lable";
            label.Size = new System.Drawing.Size(57, 13);
            label.TabIndex = 242;
            // 
            // textBox
            //
            textBox1.SetBounds(12, 36, 362, 20);
            textBox1.Anchor = textBox1.Anchor | AnchorStyles.Right;

            textBox2.SetBounds(12, 72, 362, 20);
            textBox2.Anchor = textBox1.Anchor | AnchorStyles.Right;


            errorProvider.BlinkStyle = ErrorBlinkStyle.NeverBlink;
            errorProvider.ContainerControl = form;
            errorProvider.Icon = InfoProvider.Icon;
            // A mismatch shows an error and reopens the same form; the entered text stays in both
            // boxes.
            do
            {
                var result = form.ShowDialog();
                if (result == System.Windows.Forms.DialogResult.Cancel)
                {
                    return result;
                }
                if (confirm && textBox2.Text != textBox1.Text)
                {
                    MessageManager.ShowErrorMessage(Localised.PASSWORD_MISMATCH, Localised.INVALID_PASSWORD, this);
                }
            }
            while (confirm && textBox2.Text != textBox1.Text);

            // CreateSecureString part
            password.Clear();
            // The text of the first box on OK replaces the contents of password, one character at
            // a time.
            for (int x = 0; x < textBox1.Text.Length; x++)
            {
                password.AppendChar(textBox1.Text[x]);
            }

            return System.Windows.Forms.DialogResult.OK;
        }
        #endregion

        /// <summary>
        /// Changing either checkbox only revalidates, which keeps the dependent Enabled states and
        /// colours current.
        /// </summary>
        private void chbxUnconfigureOnFailure_CheckedChanged(object sender, EventArgs e)
        {
            validateData(false);
        }

        private void chbxValidateScript_CheckedChanged(object sender, EventArgs e)
        {
            validateData(false);
        }
        #endregion
    }
}
