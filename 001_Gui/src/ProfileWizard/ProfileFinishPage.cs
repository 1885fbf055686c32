/*
 * Implements the last page of a profile wizard, which collects the profile file name, an
 * encryption password with its confirmation, and optional domain credentials, and checks them
 * before the wizard may finish. One shared instance is handed out by Me and torn down by KillPage,
 * DisposeMe or Dispose, which also clears the static reference. SetData copies the
 * work-in-progress profile and database password into the controls at construction, and GetData
 * writes the password and credentials back. Each text box's TextChanged handler re-runs
 * ValidateData, which colours labels, sets error icons and, once the page sits visibly inside the
 * wizard form, enables or disables the wizard's Next button.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.Windows.Forms;
using AMT_SW_GUI;
using Gui.Utils;
using ScsStrings.Properties;
using SylaVex.DatabaseObjects;
using SylaVex.Utils;

namespace Gui.ProfileWizard
{
    public class ProfileFinishPage : UserControl, IProfilePage
    {
        /// <summary>
        /// Guards creation and disposal of the shared instance, so Me and KillPage cannot
        /// interleave.
        /// </summary>
        private static readonly object instanceLock = new object();

        /// <summary>
        /// When true, failing labels turn red; otherwise they copy lblPass's colour. Set to true on
        /// each SetPageFieldsEnabling call.
        /// </summary>
        private static bool NextButtonClicked = true;
        private AMT_CheckBox CreateCollectionsCheckbox;
        /// <summary>
        /// True when the typed name, with .xml appended, names an existing file other than the one
        /// the profile was loaded from; cleared after a browse.
        /// </summary>
        public bool FileExistsWarning { get; private set; }
        /// <summary>
        /// Written by the password box's TextChanged handler and read by ValidateData as the
        /// starting validity.
        /// </summary>
        private bool EncryptionPassLegal;
        /// <summary>
        /// Result of the last ValidateData run; the next run compares against it so
        /// SetLastValidPage fires only on a change.
        /// </summary>
        private bool valid = true;

        private IContainer components;
        private AMT_Lable label56;
        private AMT_Lable label55;
        private AMT_Lable label54;
        private AMT_Lable label53;
        private AMT_Lable label52;
        private PictureBox pictureBox2;
        private AMT_Lable scS_Lable5;
        private ToolTip toolTip1;
        private TextBox PasswordTextBox;
        private SCS_ErrorProvider infoProvider;
        private TextBox txbUserPassword;
        private TextBox txbUsername;
        private AMT_Lable scS_Lable4;
        private AMT_Lable scS_Lable3;
        private AMT_Lable scS_Lable2;
        private AMT_Lable scS_Lable6;
        private AMT_Lable scS_LblPassStatus;
        private TextBox txbPath;
        private AMT_Lable scS_Lable1;
        private TextBox txbPasswordConfirm;
        private AMT_Lable lblConfirmPass;
        private AMT_Lable lblPass;
        private SCS_ErrorProvider scS_ErrorProvider2;
        /// <summary>
        /// Bare file name of the loaded profile, used so re-entering that same name does not raise
        /// FileExistsWarning.
        /// </summary>
        private string origPath;
        private static ProfileFinishPage instance;
        /// <summary>
        /// Error tip text loaded from the form's resources in InitializeComponent.
        /// </summary>
        private string errorTip_xmlFileName_characterLimit;

        /// <summary>
        /// Constructor. Should not be invoked directly.. call Me() method instead.
        /// </summary>
        protected ProfileFinishPage()
        {
            // Must precede SetData, which writes into the controls. Those writes fire the
            // TextChanged handlers, but with no Parent yet ValidateData returns before touching
            // the wizard form.
            InitializeComponent();
            EncryptionPassLegal = false;
            FileExistsWarning = false;
            SetData();
        }

        #region Implementation of IProfilePage

        public IProfilePage GetNextPage(bool isNew)
        {
            // Last page of the wizard, so there is no next page.
            return null;
        }

        public string GetPageTitle()
        {
            return ScsStrings.Properties.Localised.PROFILE_FINISH_TITLE;
        }

        /// <summary>
        /// Sets the enabled/disabled state of controls on this page.
        /// </summary>
        public void SetPageFieldsEnabling() 
        {
            NextButtonClicked = true;
            if (Parent != null)
            {
                // The page is expected to sit in a container whose parent is a ProfileWizardForm;
                // any other host makes this cast throw.
                if (!((ProfileWizardForm)Parent.Parent).RCSProfile)
                {
                    // Sets the working directory so relative names checked with File.Exists in
                    // txbPath_TextChanged resolve against the startup folder in ENGINE mode or the
                    // profiles folder otherwise.
                    Environment.CurrentDirectory = (Program.WizardFlow.Mode == WizardState.WizardMode.ENGINE)
                                               ? Application.StartupPath
                                               : Program.WizardFlow.ProfilesFolderPath;
                }

                // Narrows SetData's all-visible setting: file and password fields appear only in
                // DESIGNER mode for non-RCS profiles.
                scS_Lable1.Visible = txbPath.Visible = PasswordTextBox.Visible = scS_LblPassStatus.Visible = txbPasswordConfirm.Visible = lblConfirmPass.Visible = lblPass.Visible = Program.WizardFlow.Mode == WizardState.WizardMode.DESIGNER && !((ProfileWizardForm)Parent.Parent).RCSProfile;
                // Credential fields appear only when the profile may need credentials and is not
                // an RCS profile.
                scS_Lable2.Visible = scS_Lable3.Visible = scS_Lable4.Visible = scS_Lable6.Visible = txbUsername.Visible = txbUserPassword.Visible = Program.WizardFlow.WIPProfile.MayRequireCredentials && !((ProfileWizardForm) Parent.Parent).RCSProfile;
            
                if (Program.WizardFlow.Mode == WizardState.WizardMode.ENGINE)
                {
                    scS_Lable5.Text = ScsStrings.Properties.Localised.Click_Finish_to_use_these_settings_for_system_configuration__;
                }
            }
        }

        public IProfilePage GetPreviousPage(bool isNew)
        {
            // Going back always leads to the general page.
            return ProfileGeneralPage.Me(isNew);
        }

        public void KillPage()
        {
            lock (instanceLock)
            {
                // Dispose also clears instance; the explicit null here keeps the reference cleared
                // inside the lock.
                if (instance != null) instance.Dispose();
                instance = null;
            }
        }

        public void AttemptToLeave()
        {
        }

        public bool IsEnabled()
        {
            return true;
        }

        public AMT_BlueLinkLable GetConnectedLinkLabel()
        {
            // Null until the page has been placed in the wizard.
            return (Parent != null) ? ((ProfileWizardForm) (Parent.Parent)).GetFinishLink : null;
        }

        #endregion

        /// <summary>
        /// Singleton.
        /// </summary>
        /// <param name="isNew"></param>
        /// <returns></returns>
        public static ProfileFinishPage Me(bool isNew)
        {
            // Creates the page lazily on first call; isNew is not used here.
            lock (instanceLock)
            {
                if (instance == null)
                {
                    instance = new ProfileFinishPage();
                }
                return instance;
            }
        }

        public static void DisposeMe()
        {
            lock (instanceLock)
            {
                // The Dispose override sets instance to null, so a later Me call builds a fresh
                // page.
                if (instance != null) instance.Dispose();
            }
        }

        /// <summary>
        /// Populates control with data. UI and model invariant data.
        /// </summary>
        public void SetData()
        {
            // Exact type match, so only a plain XMLFileProfile fills the path and password boxes.
            if (Program.WizardFlow.WIPProfile.GetType() == typeof(XMLFileProfile))
            {
                XMLFileProfile profile = (XMLFileProfile)Program.WizardFlow.WIPProfile;

                if (!String.IsNullOrEmpty(profile.Path))
                {
                    var fileInfo = new FileInfo(profile.Path);
                    // Only the file name is shown; the directory is dropped.
                    txbPath.Text = origPath = fileInfo.Name;
                }

                // Both boxes get the same stored password, so the confirmation matches until the
                // user edits one.
                txbPasswordConfirm.Text = PasswordTextBox.Text = SecureStringUtil.SecureStr2String(Database.Me.WIPEncryptPassword);

                if (Program.WizardFlow.Mode == WizardState.WizardMode.ENGINE)
                {
                    // In ENGINE mode the wizard's file path replaces the name taken from the
                    // profile.
                    txbPath.Text = Program.WizardFlow.FilePath;
                }

            }
            // Everything starts visible; SetPageFieldsEnabling hides fields later according to
            // mode and profile kind.
            scS_Lable1.Visible = txbPath.Visible = lblPass.Visible = lblConfirmPass.Visible = txbPasswordConfirm.Visible = scS_LblPassStatus.Visible = PasswordTextBox.Visible = true;
            scS_Lable2.Visible = scS_Lable3.Visible = scS_Lable4.Visible = scS_Lable6.Visible = txbUsername.Visible = txbUserPassword.Visible = Program.WizardFlow.WIPProfile.MayRequireCredentials;


            txbUsername.Text = Program.WizardFlow.WIPProfile.DomainUser;
            txbUserPassword.Text = SecureStringUtil.SecureStr2String(Program.WizardFlow.WIPProfile.DomainUserPassword);

            // Shows a permanent information icon beside the password box with the password
            // guidance.
            infoProvider.SetError(PasswordTextBox, (ScsStrings.Properties.Localised.PASSWORD_INFO +
                                                    Environment.NewLine +
                                                    ScsStrings.Properties.Localised.Weak_passwords_are_allowed__but_a_Strong_password__minimum_16_characters__is_recommended));
        }

        /// <summary>
        /// Retrieves data from the control.
        /// </summary>
        /// <returns>Whether there is valid data in the control.</returns>
        public bool GetData()
        {
            // Stores the password without checking it; the return value is always true, so
            // validity rests on ValidateData.
            Database.Me.WIPEncryptPassword = SecureStringUtil.String2SecureStr(PasswordTextBox.Text);

            // Hidden credential fields are written back as empty strings rather than their stale
            // text.
            Program.WizardFlow.WIPProfile.DomainUser = txbUsername.Visible ? txbUsername.Text : string.Empty;
            Program.WizardFlow.WIPProfile.DomainUserPassword = SecureStringUtil.String2SecureStr(txbUsername.Visible ? txbUserPassword.Text : string.Empty);

            return true;
        }

        /// <summary>
        /// Gets the file name/destination dir from the textbox.
        /// </summary>
        public string Path
        {
            get { return txbPath.Text.Trim(); }
        }

        /// <summary>
        /// Lets a calling type know whether the next button on the page was the last button clicked in order
        /// to determine the colour of form controls upon failed validation.
        /// </summary>
        /// <returns>TRUE if we want validation errors displayed in red</returns>
        public bool NextButtonWasClicked()
        {
            // Returns true whatever the NextButtonClicked field holds.
            return true;
        }

        /// <summary>
        /// Called to give feedback on fields, all data is correct and navigation can take place.
        /// </summary>
        /// <returns>Whether the data in the control is valid.</returns>
        public bool ValidateData()
        {
            // Keeps the previous result to detect a change at the end.
            bool tempValid = valid;

            // When the password section is hidden the password counts as valid; otherwise validity
            // starts from the last strength check.
            valid = EncryptionPassLegal || !lblPass.Visible;   // always assume valid if encryption not selected

            lblPass.ForeColor = (!valid) ? Color.Red : SystemColors.ControlText;

            // A user password entered without a user name is rejected.
            if (txbUsername.Visible && !string.IsNullOrEmpty(txbUserPassword.Text) && string.IsNullOrEmpty(txbUsername.Text))
            {
                valid = false;
                scS_Lable2.ForeColor = NextButtonClicked ? Color.Red : lblPass.ForeColor; //same as other labels
            }
            else
            {
                scS_Lable2.ForeColor = SystemColors.ControlText;
            }

            // Same folder choice as SetPageFieldsEnabling uses for the working directory.
            string customerDataDir = Program.WizardFlow.Mode == WizardState.WizardMode.ENGINE
                                         ? Application.StartupPath
                                         : Program.WizardFlow.ProfilesFolderPath;

            // With no folder known, every path check is skipped; this also keeps the
            // trailing-character test below from indexing an empty string.
            if (!string.IsNullOrEmpty(customerDataDir))
            {
                // Non-printable ASCII is rejected before any splitting.
                if (txbPath.Visible && !SylaVex.Utils.Utils.IsPrintableAscii(txbPath.Text))
                {
                    valid = false;
                    if (NextButtonClicked)
                    {
                        scS_ErrorProvider2.SetError(txbPath, errorTip_xmlFileName_characterLimit);
                    }
                    scS_Lable1.ForeColor = NextButtonClicked ? Color.Red : lblPass.ForeColor; //same as other labels

                }
                else
                {
                    string fullFilePath = txbPath.Text.Trim();
                    // Splits at the last backslash: "C:\Profiles\site.xml" gives fileName
                    // "site.xml" and filePath "C:\Profiles". For "\site.xml" the index is 0, so
                    // filePath stays empty.
                    string fileName = fullFilePath.Substring(fullFilePath.LastIndexOf('\\') + 1);

                    string filePath = String.Empty;
                    if (fullFilePath.LastIndexOf('\\') > 0)
                    {
                        filePath = fullFilePath.Substring(0, fullFilePath.LastIndexOf('\\'));
                    }

                    if (customerDataDir[customerDataDir.Length - 1] == '\\')
                    {
                        // Lets "C:\Profiles\" compare equal to the filePath "C:\Profiles", which
                        // never ends in a backslash.
                        customerDataDir = customerDataDir.Substring(0, customerDataDir.Length - 1); // Remove any trailing \\ from the end of the directory.
                    }

                    // Splits on forbidden characters and the dot: "site" gives one part and
                    // "site.xml" gives two with "xml", both accepted; "my.site.xml" or "a:b.xml"
                    // give more parts and are rejected.
                    string[] parts = fileName.Split(":,<>&\"'\\/*?.|".ToCharArray());

                    // A directory, if typed, must equal the profiles folder, compared
                    // case-insensitively.
                    if (txbPath.Visible && !string.IsNullOrEmpty(filePath) && !filePath.ToLower().Equals(customerDataDir.ToLower()))
                    {
                        valid = false;
                        scS_ErrorProvider2.SetError(txbPath, ScsStrings.Properties.Localised.The_profile_must_be_stored_within_the_folder_defined);
                        scS_Lable1.ForeColor = NextButtonClicked ? Color.Red : lblPass.ForeColor; //same as other labels
                    }
                    else if ((parts.Length <= 1) || !txbPath.Visible || ((parts.Length == 2) && (parts[1].ToLower().Equals("xml"))))
                    {
                        // Among names that pass the split test, rejects an empty entry (Split
                        // yields one empty part), the bare ".xml" (parts "" and "xml"), and
                        // leading or trailing backslashes or dots.
                        if ((txbPath.Visible)
                            && (((!fullFilePath.ToLowerInvariant().EndsWith(".xml", true, null)) && string.IsNullOrEmpty(fullFilePath))
                                || ((fullFilePath.ToLowerInvariant().EndsWith(".xml", true, null)) && fullFilePath.ToLowerInvariant().Equals(".xml"))
                                || fullFilePath.Equals(".") || fullFilePath.StartsWith("\\") || fullFilePath.EndsWith("\\") || fullFilePath.EndsWith(".")))
                        {
                            //Check if there is anything in there and it ends with .xml
                            //If not return false
                            valid = false;
                            // The icon is cleared here, so only the label colour flags this
                            // failure.
                            scS_ErrorProvider2.SetError(txbPath, string.Empty);
                            scS_Lable1.ForeColor = NextButtonClicked ? Color.Red : lblPass.ForeColor; //same as other labels
                        }
                        else
                        {
                            scS_Lable1.ForeColor = SystemColors.ControlText;
                            scS_ErrorProvider2.SetError(txbPath, string.Empty);
                        }
                    }
                    else
                    {
                        // Any other split result, such as an extension other than xml, lists the
                        // forbidden characters.
                        valid = false;
                        scS_ErrorProvider2.SetError(txbPath, ScsStrings.Properties.Localised.You_must_not_use_the_following_characters_ + " :,'<>/\"&&\\*?.|");
                        scS_Lable1.ForeColor = NextButtonClicked ? Color.Red : lblPass.ForeColor; //same as other labels
                    }
                }
            }

            // password confirm control
            if (txbPasswordConfirm.Text != PasswordTextBox.Text)
            {
                // This check runs even when the password fields are hidden, so a mismatch there
                // still blocks the page.
                scS_ErrorProvider2.SetError(txbPasswordConfirm, ScsStrings.Properties.Localised.PASSWORD_MISMATCH);
                lblConfirmPass.ForeColor = NextButtonClicked ? Color.Red : lblPass.ForeColor;    // make red if next was clicked, or same color as other labels
                valid = false;
            }
            else
            {
                scS_ErrorProvider2.SetError(txbPasswordConfirm, string.Empty);
                lblConfirmPass.ForeColor = SystemColors.ControlText;
            }


            // Outside a visible, hosted page only the result is returned, leaving the wizard's
            // buttons alone.
            if (Parent == null || !Visible) return valid;
            ((ProfileWizardForm)Parent.Parent).WizardNextEnabled = valid;
            // The form is told only when validity flips, not on every keystroke.
            if (valid != tempValid) ((ProfileWizardForm)Parent.Parent).SetLastValidPage();

            return valid;
        }

        private void btnBrowse_Click(object sender, EventArgs e)
        {
            using (var browse = new SaveFileDialog())
            {
                browse.RestoreDirectory = true;
                browse.DefaultExt = "*.XML";
                browse.Filter = ScsStrings.Properties.Localised.XML_Files + ScsStrings.Properties.NonLocalised.___xml;

                if (browse.ShowDialog() == DialogResult.OK)
                {
                    if (browse.FileName.Length > 0)
                    {
                        // Setting the text fires txbPath_TextChanged, which validates the full
                        // path; it passes only if its directory equals the profiles folder.
                        txbPath.Text = browse.FileName;
                        // Runs after the TextChanged handler and overrides the FileExistsWarning
                        // it just computed.
                        FileExistsWarning = false;
                    }
                }
            }
        }

        private void txbPath_MouseEnter(object sender, EventArgs e)
        {
            // Shows the whole trimmed entry as a tooltip, which helps when a long path overflows
            // the box.
            toolTip1.SetToolTip(txbPath, txbPath.Text.Trim());
        }

        private void txbPath_MouseLeave(object sender, EventArgs e)
        {
            toolTip1.SetToolTip(txbPath, "");
        }

        private void DigestPasswordTextBox_TextChanged(object sender, EventArgs e)
        {
            // A password that fails IsStrongPassword makes the page invalid through
            // EncryptionPassLegal.
            if (!SylaVex.Utils.Utils.IsStrongPassword(SecureStringUtil.String2SecureStr(PasswordTextBox.Text), 32, false))
            {
                EncryptionPassLegal = false;
                // An empty box leaves the previous status text and colour unchanged.
                if (!string.IsNullOrEmpty(PasswordTextBox.Text))
                {
                    scS_LblPassStatus.Text = ScsStrings.Properties.Localised.INVALID_PASSWORD;
                    scS_LblPassStatus.ForeColor = Color.Red;
                }
            }
            else
            {
                EncryptionPassLegal = true;

                // Length decides the label only: a 12-character password that passes is "weak",
                // one of 16 or more is "strong".
                if (PasswordTextBox.Text.Length < 16)
                {
                    scS_LblPassStatus.Text = ScsStrings.Properties.Localised.Valid_password__weak_;
                }
                else
                {
                    scS_LblPassStatus.Text = ScsStrings.Properties.Localised.Valid_password__strong_;
                }
                scS_LblPassStatus.ForeColor = SystemColors.ControlText;
            }
            ValidateData();
        }

        private void txbPath_TextChanged(object sender, EventArgs e)
        {
            // "site" is checked as "site.xml", resolved against the working directory set in
            // SetPageFieldsEnabling.
            string fullFilePath = txbPath.Text.Trim();

            if (!fullFilePath.ToLowerInvariant().EndsWith(".xml", true, null))
            {
                fullFilePath += ".xml";
            }

            // Compared with origPath so reopening the profile's own file raises no warning.
            FileExistsWarning = File.Exists(fullFilePath) && txbPath.Text.Trim() != origPath;
            ValidateData();
        }

        private void txbUserPassword_TextChanged(object sender, EventArgs e)
        {
            ValidateData();
        }

        private void txbUsername_TextChanged(object sender, EventArgs e)
        {
            ValidateData();
        }

        private void txbPasswordConfirm_TextChanged(object sender, EventArgs e)
        {
            ValidateData();
        }

        public void SetXmlFileName()
        {
            // Fills the box from the welcome page's current profile name only when it is empty,
            // never overwriting user input.
            if (string.IsNullOrEmpty(txbPath.Text))
            {
                txbPath.Text = ProfileWelcomePage.Me(false, true).CurrentProfileName;
            }
        }

        /// <summary>
        /// Fixed help topic identifier for this page.
        /// </summary>
        public string HelpID { get { return "5012"; } }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
                components.Dispose();
            base.Dispose(disposing);
            //because Me is static, the instance effectively becomes a singleton
            //so as soon as we kill off the app, Dispose() is invoked, which if not set
            //to null, breaks the re-run of the app.
            instance = null;
        }

        /// <summary>
        /// Builds and lays out the controls from resources and also loads
        /// errorTip_xmlFileName_characterLimit, which ValidateData uses for non-ASCII names.
        /// </summary>
        private void InitializeComponent()
        {
            components = new Container();
            var resources = new System.ComponentModel.ComponentResourceManager(typeof(ProfileFinishPage));
            this.pictureBox2 = new System.Windows.Forms.PictureBox();
            this.toolTip1 = new System.Windows.Forms.ToolTip(components);
            this.PasswordTextBox = new System.Windows.Forms.TextBox();
            this.txbUsername = new System.Windows.Forms.TextBox();
            this.txbUserPassword = new System.Windows.Forms.TextBox();
            this.scS_LblPassStatus = new AMT_SW_GUI.AMT_Lable(this.components);
            this.scS_Lable6 = new AMT_SW_GUI.AMT_Lable(this.components);
            this.scS_Lable4 = new AMT_SW_GUI.AMT_Lable(this.components);
            this.scS_Lable3 = new AMT_SW_GUI.AMT_Lable(this.components);
            this.scS_Lable2 = new AMT_SW_GUI.AMT_Lable(this.components);
            this.scS_Lable5 = new AMT_SW_GUI.AMT_Lable(this.components);
            this.CreateCollectionsCheckbox = new AMT_SW_GUI.AMT_CheckBox(this.components);
            this.label56 = new AMT_SW_GUI.AMT_Lable(this.components);
            this.label55 = new AMT_SW_GUI.AMT_Lable(this.components);
            this.label54 = new AMT_SW_GUI.AMT_Lable(this.components);
            this.label53 = new AMT_SW_GUI.AMT_Lable(this.components);
            this.label52 = new AMT_SW_GUI.AMT_Lable(this.components);
            this.txbPath = new System.Windows.Forms.TextBox();
            this.scS_Lable1 = new AMT_SW_GUI.AMT_Lable(this.components);
            this.txbPasswordConfirm = new System.Windows.Forms.TextBox();
            this.lblConfirmPass = new AMT_SW_GUI.AMT_Lable(this.components);
            this.infoProvider = new Gui.Utils.SCS_ErrorProvider(this.components);
            this.lblPass = new AMT_SW_GUI.AMT_Lable(this.components);
            this.scS_ErrorProvider2 = new Gui.Utils.SCS_ErrorProvider(this.components);
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox2)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.infoProvider)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.scS_ErrorProvider2)).BeginInit();
            this.SuspendLayout();
            // 
            // pictureBox2
            // 
            this.pictureBox2.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(250)))), ((int)(((byte)(249)))), ((int)(((byte)(249)))));
            this.pictureBox2.Image = global::Gui.Properties.Resources.logo3_16color_offwhite;
            resources.ApplyResources(this.pictureBox2, "pictureBox2");
            this.pictureBox2.Name = "pictureBox2";
            this.pictureBox2.TabStop = false;
            // 
            // PasswordTextBox
            // 
            this.infoProvider.SetIconAlignment(this.PasswordTextBox, ((System.Windows.Forms.ErrorIconAlignment)(resources.GetObject("PasswordTextBox.IconAlignment"))));
            resources.ApplyResources(this.PasswordTextBox, "PasswordTextBox");
            this.PasswordTextBox.Name = "PasswordTextBox";
            this.PasswordTextBox.TextChanged += new System.EventHandler(this.DigestPasswordTextBox_TextChanged);
            // 
            // txbUsername
            // 
            resources.ApplyResources(this.txbUsername, "txbUsername");
            this.txbUsername.Name = "txbUsername";
            this.txbUsername.TextChanged += new System.EventHandler(this.txbUsername_TextChanged);
            // 
            // txbUserPassword
            // 
            resources.ApplyResources(this.txbUserPassword, "txbUserPassword");
            this.txbUserPassword.Name = "txbUserPassword";
            this.txbUserPassword.TextChanged += new System.EventHandler(this.txbUserPassword_TextChanged);
            // 
            // scS_LblPassStatus
            // 
            resources.ApplyResources(this.scS_LblPassStatus, "scS_LblPassStatus");
            this.scS_LblPassStatus.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(250)))), ((int)(((byte)(249)))), ((int)(((byte)(249)))));
            this.scS_LblPassStatus.Name = "scS_LblPassStatus";
            // 
            // scS_Lable6
            // 
            resources.ApplyResources(this.scS_Lable6, "scS_Lable6");
            this.scS_Lable6.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(250)))), ((int)(((byte)(249)))), ((int)(((byte)(249)))));
            this.scS_Lable6.Name = "scS_Lable6";
            // 
            // scS_Lable4
            // 
            resources.ApplyResources(this.scS_Lable4, "scS_Lable4");
            this.scS_Lable4.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(250)))), ((int)(((byte)(249)))), ((int)(((byte)(249)))));
            this.scS_Lable4.MaximumSize = new System.Drawing.Size(480, 0);
            this.scS_Lable4.Name = "scS_Lable4";
            // 
            // scS_Lable3
            // 
            resources.ApplyResources(this.scS_Lable3, "scS_Lable3");
            this.scS_Lable3.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(250)))), ((int)(((byte)(249)))), ((int)(((byte)(249)))));
            this.scS_Lable3.Name = "scS_Lable3";
            // 
            // scS_Lable2
            // 
            resources.ApplyResources(this.scS_Lable2, "scS_Lable2");
            this.scS_Lable2.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(250)))), ((int)(((byte)(249)))), ((int)(((byte)(249)))));
            this.scS_Lable2.Name = "scS_Lable2";
            // 
            // scS_Lable5
            // 
            resources.ApplyResources(this.scS_Lable5, "scS_Lable5");
            this.scS_Lable5.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(250)))), ((int)(((byte)(249)))), ((int)(((byte)(249)))));
            this.scS_Lable5.MaximumSize = new System.Drawing.Size(460, 0);
            this.scS_Lable5.Name = "scS_Lable5";
            // 
            // CreateCollectionsCheckbox
            // 
            resources.ApplyResources(this.CreateCollectionsCheckbox, "CreateCollectionsCheckbox");
            this.CreateCollectionsCheckbox.BackColor = System.Drawing.Color.White;
            this.CreateCollectionsCheckbox.Checked = true;
            this.CreateCollectionsCheckbox.CheckState = System.Windows.Forms.CheckState.Checked;
            this.CreateCollectionsCheckbox.Name = "CreateCollectionsCheckbox";
            this.CreateCollectionsCheckbox.UseVisualStyleBackColor = true;
            // 
            // label56
            // 
            this.label56.BackColor = System.Drawing.Color.DarkGoldenrod;
            resources.ApplyResources(this.label56, "label56");
            this.label56.Name = "label56";
            // 
            // label55
            // 
            resources.ApplyResources(this.label55, "label55");
            this.label55.BackColor = System.Drawing.Color.White;
            this.label55.Name = "label55";
            // 
            // label54
            // 
            resources.ApplyResources(this.label54, "label54");
            this.label54.BackColor = System.Drawing.Color.White;
            this.label54.Name = "label54";
            // 
            // label53
            // 
            resources.ApplyResources(this.label53, "label53");
            this.label53.BackColor = System.Drawing.Color.White;
            this.label53.Name = "label53";
            // 
            // label52
            // 
            resources.ApplyResources(this.label52, "label52");
            this.label52.BackColor = System.Drawing.Color.White;
            this.label52.Name = "label52";
            // 
            // txbPath
            // 
            this.infoProvider.SetIconAlignment(this.txbPath, ((System.Windows.Forms.ErrorIconAlignment)(resources.GetObject("txbPath.IconAlignment"))));
            resources.ApplyResources(this.txbPath, "txbPath");
            this.txbPath.Name = "txbPath";
            this.txbPath.TextChanged += new System.EventHandler(this.txbPath_TextChanged);
            this.txbPath.MouseEnter += new System.EventHandler(this.txbPath_MouseEnter);
            this.txbPath.MouseLeave += new System.EventHandler(this.txbPath_MouseLeave);
            // 
            // scS_Lable1
            // 
            resources.ApplyResources(this.scS_Lable1, "scS_Lable1");
            this.scS_Lable1.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(250)))), ((int)(((byte)(249)))), ((int)(((byte)(249)))));
            this.scS_Lable1.Name = "scS_Lable1";
            // 
            // txbPasswordConfirm
            // 
            this.infoProvider.SetIconAlignment(this.txbPasswordConfirm, ((System.Windows.Forms.ErrorIconAlignment)(resources.GetObject("txbPasswordConfirm.IconAlignment"))));
            resources.ApplyResources(this.txbPasswordConfirm, "txbPasswordConfirm");
            this.txbPasswordConfirm.Name = "txbPasswordConfirm";
            this.txbPasswordConfirm.TextChanged += new System.EventHandler(this.txbPasswordConfirm_TextChanged);
            // 
            // lblConfirmPass
            // 
            resources.ApplyResources(this.lblConfirmPass, "lblConfirmPass");
            this.lblConfirmPass.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(250)))), ((int)(((byte)(249)))), ((int)(((byte)(249)))));
            this.lblConfirmPass.Name = "lblConfirmPass";
            // 
            // infoProvider
            // 
            this.infoProvider.BlinkStyle = System.Windows.Forms.ErrorBlinkStyle.NeverBlink;
            this.infoProvider.ContainerControl = this;
            resources.ApplyResources(this.infoProvider, "infoProvider");
            // 
            // lblPass
            // 
            resources.ApplyResources(this.lblPass, "lblPass");
            this.lblPass.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(250)))), ((int)(((byte)(249)))), ((int)(((byte)(249)))));
            this.lblPass.Name = "lblPass";
            // 
            // scS_ErrorProvider2
            // 
            this.scS_ErrorProvider2.BlinkStyle = System.Windows.Forms.ErrorBlinkStyle.NeverBlink;
            this.scS_ErrorProvider2.ContainerControl = this;
            resources.ApplyResources(this, "$this");
            this.errorTip_xmlFileName_characterLimit = ((string)(resources.GetObject("errorTip_xmlFileName_characterLimit")));
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.White;
            this.BackgroundImage = global::Gui.Properties.Resources.inner_pane_center;
            this.Controls.Add(this.lblPass);
            this.Controls.Add(this.lblConfirmPass);
            this.Controls.Add(this.txbPasswordConfirm);
            this.Controls.Add(this.scS_LblPassStatus);
            this.Controls.Add(this.scS_Lable6);
            this.Controls.Add(this.scS_Lable4);
            this.Controls.Add(this.scS_Lable3);
            this.Controls.Add(this.scS_Lable2);
            this.Controls.Add(this.txbUserPassword);
            this.Controls.Add(this.txbUsername);
            this.Controls.Add(this.PasswordTextBox);
            this.Controls.Add(this.txbPath);
            this.Controls.Add(this.scS_Lable1);
            this.Controls.Add(this.scS_Lable5);
            this.Name = "ProfileFinishPage";
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox2)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.infoProvider)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.scS_ErrorProvider2)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }
    }
}
