/*
 * Shows a login dialog that points WMIManager at this machine or at a named host, using the
 * current account or an explicit user name and password. Init restores the last choices from
 * ConfigManager, and the control handlers keep Login enabled only while validateForm accepts the
 * input. Pressing Login copies the form values into LOGIN_URL, username and password. LoginUser
 * then swaps them into WMIManager and tries to log in, restoring the previous settings on any
 * failure. On success it saves the choices, loads service settings into Database.Me and closes the
 * form.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using SylaVex.Controls;
using SylaVex.Model;
using SylaVex.Utils;
using SylaVex.DatabaseObjects;
using System.Security;

namespace Gui.Forms
{
    /// <summary>
    /// Login form for autologin
    /// </summary>
    public partial class AutoLogin : BaseForm
    {
        #region Fields
        /// <summary>
        /// is login workgroup or local
        /// </summary>
        private bool workgroup;

        /// <summary>
        /// is login Local or Remote
        /// </summary>
        private bool local;

        /// <summary>
        /// Login username
        /// </summary>
        private string username;

        /// <summary>
        /// Login password
        /// </summary>
        private SecureString password;

        /// <summary>
        /// Designer
        /// </summary>
        private IContainer components = null;

        #endregion

        /// <summary>
        /// Constructor
        /// </summary>
        public AutoLogin()
        {
            // Must run first because Init reads and sets the controls created here.
            InitializeComponent();
            this.HelpID = "4010";
            this.helpBtnUC1.HelpPath = HelpID;

            Init();
        }
        public void ShownInTaskbar(bool val)
        {
            this.ShowInTaskbar = val;
        }
        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad(e);
            // Activating after the base load brings the dialog to the foreground when it first
            // opens.
            this.Activate();
        }
        /// <summary>
        /// Sets unset variables
        /// Checks stored settings.
        /// </summary>
        private void Init()
        {
            // Each of the four stored settings may be null; the checks below pick defaults for
            // that case.
            string appPath = Database.GetLocalUserAppPath();

            string isLocalString = ConfigManager.Me.GetParam(appPath, "Local");
            string isWorkgroupString = ConfigManager.Me.GetParam(appPath, "Workgroup");
            LOGIN_URL = ConfigManager.Me.GetParam(appPath, "FQDN");
            username = ConfigManager.Me.GetParam(appPath, "Username");
            // The password is never loaded from the stored settings; it always starts empty here.
            password = SecureStringUtil.String2SecureStr("");
            txbPassword.PasswordChar = '●';
           
            // no stored record - some first run
            if (LOGIN_URL == null) { LOGIN_URL = ""; }
            // With neither flag stored, the dialog defaults to a local login with the current
            // account. With only Local stored, workgroup keeps its default false.
            if ((isLocalString == null) && (isWorkgroupString == null))
            {
               this.local=true;
               this.workgroup = false;
            } else if (isWorkgroupString != null)
            {
                this.workgroup = isWorkgroupString == "true";
            }
           
           this.chbxCurrUser.Checked = !workgroup;
           // Called directly so the text boxes, workgroup and the Login button match the box even
           // when the assignment above leaves Checked unchanged and raises no event.
           chbxCurrUser_CheckedChanged(null, null);
           
            if (isLocalString != null)
            {
                this.local = isLocalString == "true";
            }
           // Checking rbtnLocal can run rbtnLocal_CheckedChanged, which forces the current-user
           // box on and so sets workgroup back to false. A stored pair of Local=true and
           // Workgroup=true therefore loads as a current-user local login.
           this.rbtnLocal.Checked = this.local;
            this.rbtnDomain.Checked = !this.local;

            if (this.local) // if this is localhost then just fill fqdn with machine name
            {
                // A local login targets this machine's name and leaves the host and user boxes
                // unfilled.
                this.LOGIN_URL = System.Environment.MachineName;
            }
            else
            {
                txbFQDN.Text = LOGIN_URL;
                txbUsername.Text = this.username;
            }

            BringToFront();
         }

        /// <summary>
        /// Log in the application
        /// </summary>
        /// <param name="errorMsg">error message</param>
        /// <returns>status code</returns>
        public bool LoginUser(ref string errorMsg)
        {
            // Returns false without touching errorMsg when a remote target has no name, so the
            // caller shows whatever text it passed in.
            if (!local && string.IsNullOrEmpty(LOGIN_URL))
            {
                return false;
            }

            SylaVex.Utils.Utils.SetWaitCursor();

            // keep current values for reverting
            string tempFQDN = WMIManager.FQDN;
            string tempUser = WMIManager.Username;
            SecureString tempPWD = WMIManager.Password;
            bool tempWG = WMIManager.Workgroup;
          bool tempRemote = WMIManager.RemoteDomain;

            // WMIManager's settings are replaced before Login and handed back to RevertWMIManager
            // on each failure path below.
            WMIManager.Workgroup = this.workgroup;

            WMIManager.FQDN = LOGIN_URL;
            WMIManager.Username = username;
            WMIManager.Password = password;
            // A remote domain is used only with the current account on a non-local target; an explicit
            // account is a workgroup login.
            WMIManager.RemoteDomain = !workgroup && !local;

            string wmiErrorMsg;
            bool isWmiRes;
        bool hasWMIPermissions;
            // every newly entered data is then used to set up connection
            if (!WMIManager.Login(out wmiErrorMsg, out isWmiRes, out hasWMIPermissions))
            {
                SylaVex.Utils.Utils.SetDefaultCursor();
                // The raw error text is mapped by substring: a missing WMI class or namespace,
                // then network-type failures. Otherwise the generic failure text is used, with the
                // raw text appended unless the two are identical.
                if (wmiErrorMsg.Contains("Invalid class") || wmiErrorMsg.Contains("Invalid namespace"))
                {
                    errorMsg = ScsStrings.Properties.Localised.FAILURE_LOGIN_NO_WMI;
                }
                else if (wmiErrorMsg.Contains("name=") || wmiErrorMsg.Contains("no domain") || wmiErrorMsg.Contains("0x800706BA"))
                {
                    errorMsg = ScsStrings.Properties.Localised.FAILURE_LOGIN_NETWORK;
                }
                else
                {
                    errorMsg = ScsStrings.Properties.Localised.FAILED_TO_CONNECT;
                    if (wmiErrorMsg != ScsStrings.Properties.Localised.FAILED_TO_CONNECT)
                    {
                        errorMsg += " " + wmiErrorMsg;
                    }
                }
				RevertWMIManager(tempWG,tempFQDN, tempUser, tempPWD,tempRemote);
                return false;
            }

      // A successful Login that reports isWmiRes without hasWMIPermissions is still refused, and
      // the old settings are restored.
      if(isWmiRes && !hasWMIPermissions)
			{
				errorMsg = ScsStrings.Properties.Localised.Missing_WMI_permissions_for_the_Intel_RCS_Systems_namespace__Cannot_display_data_correctly_;
				RevertWMIManager(tempWG,tempFQDN, tempUser, tempPWD,tempRemote);
				return false;
			}
            // save settings
            string isWorgroup = this.workgroup ? "true" : "false";
            // Stored as the strings Init compares with "true". They are written before the
            // service-settings checks, so they stay saved even if a later check returns false.
            string isLocal = this.local ? "true" : "false";
            string appPath = Database.GetLocalUserAppPath();
            ConfigManager.Me.SetParam(appPath, "Workgroup", isWorgroup);
            ConfigManager.Me.SetParam(appPath, "Local", isLocal);
            ConfigManager.Me.SetParam(appPath, "FQDN", LOGIN_URL);
            ConfigManager.Me.SetParam(appPath, "Username", username);

            ServiceSettings serSettings;
            if (!ServiceSettingsTableModel.GetServiceSettings(out serSettings, out wmiErrorMsg))
            {
                errorMsg = ScsStrings.Properties.Localised.Failed_to_get_service_settings_;
                RevertWMIManager(tempWG, tempFQDN, tempUser, tempPWD, tempRemote);
                return false;
            }
            // The opposite case: when isWmiRes is false, the login is refused if the loaded
            // settings have storesAMT off.
            if (!isWmiRes && hasWMIPermissions && !serSettings.storesAMT)
            {
                errorMsg = ScsStrings.Properties.Localised.Missing_WMI_permissions_for_the_Intel_RCS_Editor_namespace_;
                RevertWMIManager(tempWG, tempFQDN, tempUser, tempPWD, tempRemote);
                return false;
            }
            bool _isMasterPasswordSet;
            // Only the out flag is used; it is copied into the settings before they become
            // Database.Me.serviceSettings.
            ServiceSettingsTableModel.IsMasterPasswordSet(out _isMasterPasswordSet, out  wmiErrorMsg);
            serSettings.MasterPasswordEnabled = _isMasterPasswordSet;
            Database.Me.serviceSettings = serSettings;
            
            // hide this form
            Close();

            SylaVex.Utils.Utils.SetDefaultCursor();
            return true;
        }

				/// <summary>
				/// Revert WMI manager to the original one.
				/// </summary>
				/// <param name="tempWG">previous workgroup flag</param>
				/// <param name="tempFQDN">previous FQDN</param>
				/// <param name="tempUser">previous user name</param>
				/// <param name="tempPWD">previous password</param>
				/// <param name="tempRemote">previous remote domain flag</param>
				private void RevertWMIManager(bool tempWG, string tempFQDN, string tempUser, SecureString tempPWD, bool tempRemote)
				{
					// With no previous FQDN there is nothing to go back to, so after a failed
					// first login the new values stay in WMIManager.
					if (string.IsNullOrEmpty(tempFQDN)) return;
					WMIManager.Workgroup = tempWG;
					WMIManager.FQDN = tempFQDN;
					WMIManager.Username = tempUser;
					WMIManager.Password = tempPWD;
                    WMIManager.RemoteDomain = tempRemote;
					string errorMsg;
					bool _isWMIResPermR, _isWMIresPerm;
					// Login is called again with the restored values; its outcome is ignored.
					WMIManager.Login(out errorMsg, out _isWMIResPermR, out _isWMIresPerm);
				}
        /// <summary>
        /// Click On Login button
        /// </summary>
        /// <param name="sender">created event owner</param>
        /// <param name="e">Event Arguments</param>
        private void btnLogin_Click(object sender, EventArgs e)
        {
            string errorMsg = string.Empty;
            // Explicit credentials are used only when the current-user box is off and a remote
            // target is chosen. In every other case empty values are sent; local mode, for
            // example, always passes an empty user name and password.
            LOGIN_URL = this.local ? Environment.MachineName : txbFQDN.Text;
            username = !chbxCurrUser.Checked && rbtnDomain.Checked ? txbUsername.Text : string.Empty;
          password = !chbxCurrUser.Checked && rbtnDomain.Checked ? SecureStringUtil.String2SecureStr(txbPassword.Text) : SecureStringUtil.String2SecureStr(string.Empty);
            // InLogin stays true only while LoginUser runs and is cleared after either outcome.
            WMIManager.InLogin = true;
            if (!LoginUser(ref errorMsg))
            {
                
                AMT_SW_GUI.MessageManager.ShowErrorMessage(errorMsg, ScsStrings.Properties.Localised.MSG_ARG_LOGIN_FAILED_CAPTION);
             
            }
            else
            {
                this.DialogResult = DialogResult.OK;
                Close();
            }
            WMIManager.InLogin = false;

        }

        private void btnCancel_Click(object sender, EventArgs e)
        {
            this.DialogResult = DialogResult.Cancel;
            this.Close();
        }


        #region Properties

        /// <summary>
        /// Property for getting login url.
        /// </summary>
        public string LOGIN_URL { get; private set; }

        #endregion

        private void rbtnLocal_CheckedChanged(object sender, EventArgs e)
        {
            // Runs on both check and uncheck. Local mode disables the host, user and password
            // boxes and forces the current-user box on. validateForm runs before that, but turning
            // the box on raises chbxCurrUser_CheckedChanged, which recomputes the button state.
            local = rbtnLocal.Checked;
            chbxCurrUser.Enabled = !rbtnLocal.Checked;
            if (rbtnLocal.Checked)
            {
                txbFQDN.Enabled = txbPassword.Enabled = txbUsername.Enabled = false;
               btnLogin.Enabled =  validateForm();
               chbxCurrUser.Checked = true;
            }
        }

        private void rbtnDomain_CheckedChanged(object sender, EventArgs e)
        {
           
            // Only ever enables the host box; rbtnLocal_CheckedChanged disables it, and the user
            // and password boxes follow chbxCurrUser.
            btnLogin.Enabled = validateForm();
            if (rbtnDomain.Checked)
            {
                txbFQDN.Enabled = true;
            }
        }

        private void txbFQDN_TextChanged(object sender, EventArgs e)
        {
            btnLogin.Enabled = validateForm();
        }

        private void txbUsername_TextChanged(object sender, EventArgs e)
        {
            btnLogin.Enabled = validateForm();
        }
        /// <summary>
        /// Property which states if login user is local user - checkbox current user
        /// </summary>
        public bool IsLoggingInAsCurrentUser { get { return chbxCurrUser.Checked; } }
        private void chbxCurrUser_CheckedChanged(object sender, EventArgs e)
        {

            txbPassword.Enabled = txbUsername.Enabled = !chbxCurrUser.Checked;
            btnLogin.Enabled = validateForm();
            // Unchecking the box selects a workgroup login. The call below re-enables the host box
            // when a remote target is selected.
            this.workgroup = !chbxCurrUser.Checked ;
            rbtnDomain_CheckedChanged(sender, e);
        }
        private bool validateForm()
        {
            // A user name is required whenever the current account is not used. The host is
            // checked only for a remote target, where it must be non-empty and accepted as a
            // computer name or an IP address. Local mode needs no host, since LOGIN_URL becomes
            // the machine name.
            if (!chbxCurrUser.Checked && (string.IsNullOrEmpty(txbUsername.Text)))
            {
                return false;
            }
            if (rbtnDomain.Checked)
            {
                if (string.IsNullOrEmpty(txbFQDN.Text) || (!SylaVex.Utils.Utils.validateComputerName(txbFQDN.Text) && (!SylaVex.Utils.Utils.ValidateIP(txbFQDN.Text))))
                {
                 return false;
                }
            }

            return true;
        }

        #region Designer

        /// <summary>
        /// Dispose
        /// </summary>
        /// <param name="disposing">if is true</param>
        protected override void Dispose(bool disposing)
        {
            // Disposes the container that InitializeComponent passes to the custom controls'
            // constructors.
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Method for creating components
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(AutoLogin));
            this.label1 = new AMT_SW_GUI.AMT_Lable(this.components);
            this.innerPane1 = new ScsControls.InnerPane();
            this.btnCancel = new AMT_SW_GUI.AMT_OuterButton(this.components);
            this.btnLogin = new AMT_SW_GUI.AMT_OuterButton(this.components);
            this.rbtnLocal = new AMT_SW_GUI.AMT_RadioButton(this.components);
            this.rbtnDomain = new AMT_SW_GUI.AMT_RadioButton(this.components);
            this.lblFQDN = new AMT_SW_GUI.AMT_Lable(this.components);
            this.lblUsername = new AMT_SW_GUI.AMT_Lable(this.components);
            this.lblPassword = new AMT_SW_GUI.AMT_Lable(this.components);
            this.txbFQDN = new System.Windows.Forms.TextBox();
            this.txbUsername = new System.Windows.Forms.TextBox();
            this.txbPassword = new System.Windows.Forms.TextBox();
            this.chbxCurrUser = new AMT_SW_GUI.AMT_CheckBox(this.components);
            this.helpBtnUC1 = new Gui.Controls.HelpBtnUC();
            this.SuspendLayout();
            // 
            // label1
            // 

            resources.ApplyResources(this.label1, "label1");
            this.label1.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(250)))), ((int)(((byte)(249)))), ((int)(((byte)(249)))));
            this.label1.Name = "label1";

            // 
            // innerPane1
            // 

            this.innerPane1.BackColor = System.Drawing.Color.Transparent;
            resources.ApplyResources(this.innerPane1, "innerPane1");
            this.innerPane1.BorderColor = System.Drawing.Color.FromArgb(((int)(((byte)(164)))), ((int)(((byte)(192)))), ((int)(((byte)(223)))));
            this.innerPane1.FillColor = System.Drawing.Color.FromArgb(((int)(((byte)(250)))), ((int)(((byte)(249)))), ((int)(((byte)(249)))));
            this.innerPane1.Name = "innerPane1";
            this.innerPane1.RoundCorners = 5;
            this.innerPane1.TabStop = false;


            // 
            // btnCancel
            // 
            this.btnCancel.BackColor = System.Drawing.Color.Transparent;
            resources.ApplyResources(this.btnCancel, "btnCancel");
            this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.btnCancel.FlatAppearance.BorderSize = 0;
            this.btnCancel.FlatAppearance.MouseDownBackColor = System.Drawing.Color.Transparent;
            this.btnCancel.FlatAppearance.MouseOverBackColor = System.Drawing.Color.Transparent;
            this.btnCancel.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(0)))), ((int)(((byte)(59)))), ((int)(((byte)(108)))));
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.UseVisualStyleBackColor = false;
            this.btnCancel.Click += new System.EventHandler(this.btnCancel_Click);
            // 
            // btnLogin
            // 
            this.btnLogin.BackColor = System.Drawing.Color.Transparent;
            resources.ApplyResources(this.btnLogin, "btnLogin");
            this.btnLogin.FlatAppearance.BorderSize = 0;
            this.btnLogin.FlatAppearance.MouseDownBackColor = System.Drawing.Color.Transparent;
            this.btnLogin.FlatAppearance.MouseOverBackColor = System.Drawing.Color.Transparent;
            this.btnLogin.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(0)))), ((int)(((byte)(59)))), ((int)(((byte)(108)))));
            this.btnLogin.Name = "btnLogin";
            this.btnLogin.UseVisualStyleBackColor = false;
            this.btnLogin.Click += new System.EventHandler(this.btnLogin_Click);

            // 
            // rbtnLocal
            //             
            this.rbtnLocal.BackColor = System.Drawing.Color.White;
            resources.ApplyResources(this.rbtnLocal, "rbtnLocal");
            this.rbtnLocal.Name = "rbtnLocal";
            this.rbtnLocal.TabStop = true;
            this.rbtnLocal.UseVisualStyleBackColor = true;
            this.rbtnLocal.CheckedChanged += new EventHandler(this.rbtnLocal_CheckedChanged);
            
            // 
            // rbtnDomain
            //  
            this.rbtnDomain.BackColor = System.Drawing.Color.White;
            resources.ApplyResources(this.rbtnDomain, "rbtnDomain");
            this.rbtnDomain.Name = "rbtnDomain";
            this.rbtnDomain.TabStop = true;
            this.rbtnDomain.UseVisualStyleBackColor = true;
            this.rbtnDomain.CheckedChanged += new EventHandler(this.rbtnDomain_CheckedChanged);
            
            // 
            // lblFQDN
            // 
            resources.ApplyResources(this.lblFQDN, "lblFQDN");
            this.lblFQDN.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(250)))), ((int)(((byte)(249)))), ((int)(((byte)(249)))));
            this.lblFQDN.Name = "lblFQDN";

            resources.ApplyResources(this.txbFQDN, "txbFQDN");
            this.txbFQDN.Name = "txbFQDN";
            this.txbFQDN.TextChanged += new System.EventHandler(this.txbFQDN_TextChanged);

            // 
            // lblUsername
            // 
            resources.ApplyResources(this.lblUsername, "lblUsername");
            this.lblUsername.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(250)))), ((int)(((byte)(249)))), ((int)(((byte)(249)))));
            this.lblUsername.Name = "lblUsername";
            // 
            // lblPassword
            // 
            resources.ApplyResources(this.lblPassword, "lblPassword");
            this.lblPassword.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(250)))), ((int)(((byte)(249)))), ((int)(((byte)(249)))));
            this.lblPassword.Name = "lblPassword";

            resources.ApplyResources(this.txbUsername, "txbUsername");
            this.txbUsername.Name = "txbUsername";
            this.txbUsername.TextChanged += new System.EventHandler(this.txbUsername_TextChanged);

            resources.ApplyResources(this.txbPassword, "txbPassword");
            this.txbPassword.Name = "txbPassword";
            // 
            // chbxCurrUser
            //   
            this.chbxCurrUser.BackColor = System.Drawing.Color.White;
            resources.ApplyResources(this.chbxCurrUser, "chbxCurrUser");
            this.chbxCurrUser.Checked = true;
            this.chbxCurrUser.CheckState = System.Windows.Forms.CheckState.Checked;
            this.chbxCurrUser.Name = "chbxCurrUser";
            this.chbxCurrUser.UseVisualStyleBackColor = true;
            this.chbxCurrUser.CheckedChanged += new EventHandler(this.chbxCurrUser_CheckedChanged);

            // 
            // helpBtnUC1
            // 
            this.helpBtnUC1.BackColor = System.Drawing.Color.Transparent;
            this.helpBtnUC1.HelpPath = null;
            resources.ApplyResources(this.helpBtnUC1, "helpBtnUC1");
            this.helpBtnUC1.Name = "helpBtnUC1";
            // 
            // AutoLogin
            // 
            this.AcceptButton = this.btnLogin;
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackgroundImage = global::Gui.Properties.Resources.background;
            this.Controls.Add(this.helpBtnUC1);
            this.Controls.Add(this.chbxCurrUser);
            this.Controls.Add(this.txbPassword);
            this.Controls.Add(this.txbUsername);
            this.Controls.Add(this.txbFQDN);
            this.Controls.Add(this.lblPassword);
            this.Controls.Add(this.lblUsername);
            this.Controls.Add(this.lblFQDN);
            this.Controls.Add(this.rbtnDomain);
            this.Controls.Add(this.rbtnLocal);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.innerPane1);
            this.Controls.Add(this.btnCancel);
            this.Controls.Add(this.btnLogin);
            this.DoubleBuffered = true;
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.Name = "AutoLogin";
            this.ResumeLayout(false);
            this.PerformLayout();

        }
        AMT_SW_GUI.AMT_OuterButton btnLogin;
        AMT_SW_GUI.AMT_OuterButton btnCancel;
        ScsControls.InnerPane innerPane1;
        AMT_SW_GUI.AMT_Lable label1;
        AMT_SW_GUI.AMT_RadioButton rbtnLocal;
        AMT_SW_GUI.AMT_RadioButton rbtnDomain;
        AMT_SW_GUI.AMT_Lable lblPassword;
        AMT_SW_GUI.AMT_Lable lblUsername;
        AMT_SW_GUI.AMT_Lable lblFQDN;
        private System.Windows.Forms.TextBox txbPassword;
        private System.Windows.Forms.TextBox txbUsername;
        private System.Windows.Forms.TextBox txbFQDN;
		/// <summary>
		/// Checked by default in the designer, which is why Init calls its handler directly.
		/// </summary>
		AMT_SW_GUI.AMT_CheckBox chbxCurrUser;
        private Gui.Controls.HelpBtnUC helpBtnUC1;
        #endregion
    }
}
