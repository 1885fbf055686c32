/*
 * Runs a wizard page that loads a configuration profile from the file in
 * Program.WizardFlow.FilePath, prompting for a password to decrypt it when needed. The user sets
 * an admin password, edits the profile and can override network settings. Action then either
 * defers to the next page or saves the profile and runs the local configuration. The page is a
 * lazily built singleton, and a constructor that leaves profile null makes Me() return null.
 * Network choices are cached in fields and copied into profile.Network by
 * setNetworkSettingsInProfile. PerformCCConfiguration runs inside a ProgressWindow and reports
 * through opSucceeded and opError, which Action reads after the window closes.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using System.Xml;
using System.Xml.Serialization;
using System.IO;
using System.Security;
using System.Text;
using AMT_SW_GUI;
using Gui.Utils;
using SylaVex.Common.XMLConstants;
using SylaVex.DatabaseObjects;
using SylaVex.Model;
using SylaVex.Utils;
using ScsStrings.Properties;
using AMTNameSource = SylaVex.DatabaseObjects.NetworkSettings.AMTNameSource;
using IPNameSource = SylaVex.DatabaseObjects.NetworkSettings.IPNameSource;
using DNSUpdateOptions = SylaVex.DatabaseObjects.NetworkSettings.DNSUpdateOptions;

namespace Gui.Forms.ConfigurationWizard
{
    public class HBPPage : UserControl, IWizardPage
    {
        /// <summary>
        /// Guards creation and disposal of the single shared page held in instance; Me, DisposeMe
        /// and KillPage all take this lock.
        /// </summary>
        private static readonly object instanceLock = new object();
        private static HBPPage instance = null;

        /// <summary>
        /// Static, so it is shared by every instance. It stays false until NextButtonWasClicked is
        /// first called, and SetPageFieldsEnabling resets it. While it is false, ValidateData
        /// neither paints labels red nor disables Next.
        /// </summary>
        private static bool NextButtonClicked = false;

        /// <summary>
        /// Signature that ProgressWindow expects; PerformCCConfiguration matches it so it can be
        /// handed over in Action.
        /// </summary>
        private delegate void ProgressFunc(BackgroundWorker worker, DoWorkEventArgs e, object[] obj);
        
        /// <summary>
        /// Stays null when the constructor aborts, for example on a cancelled password prompt or an
        /// unreadable file. Me() checks this to discard the page.
        /// </summary>
        private XMLFileProfile profile = null;
        /// <summary>
        /// These cached network values live apart from profile.Network so that unticking the
        /// checkbox, which writes defaults into the profile, does not lose what the user chose;
        /// ticking it again restores them.
        /// </summary>
        private AMTNameSource FQDNSource;
        private IPNameSource IPSource;
        private string IP;
        private string Subnet;
        private string FQDN;
        private DNSUpdateOptions ddns;
        private bool sharedFQDN;
        private AMTNameSource defaultFQDNSource;

        /// <summary>
        /// Written by PerformCCConfiguration inside the progress window and read by Action once the
        /// window closes; SetPageFieldsEnabling resets both.
        /// </summary>
        private bool opSucceeded = false;
        private string opError = string.Empty;
        
        /// <summary>
        /// Computed in SetPageFieldsEnabling; when false the page cannot defer saving, so Action
        /// configures immediately.
        /// </summary>
        private bool permissions = false;
        
        public string HelpID
        {
            get { return "4515"; }
        }

        public HBPPage()
        {
            InitializeComponent();

            // Without local configuration support the constructor stops with profile still null,
            // so Me() returns null.
            if (!SylaVex.DatabaseObjects.Database.Me.AMTData.CanConfigureLocally)
            {
                MessageManager.ShowErrorMessage(Localised.NONE_HB_PLATFORM_UNSAPPORTED, Localised.AbortingConfiguration);
                profile = null;
                return;
            }

            scS_ErrorProvider1.SetError(txbPassword, Localised.PASSWORD_INFO);

            // In a workgroup no name source is assumed, otherwise DNS; setNetworkSettingsInProfile
            // and the comparison further down use this same default.
            defaultFQDNSource = SylaVex.DatabaseObjects.Database.Me.Workgroup ? AMTNameSource.NameNone : AMTNameSource.NameDNS;
            
            FQDNSource = defaultFQDNSource;
            IPSource = IPNameSource.DHCP;
            FQDN = Subnet = IP = string.Empty;
            sharedFQDN = true;
            ddns = DNSUpdateOptions.DNSNotValide;
            
            bool wasProfileInitialized = false;
            // check if exist and file has permissions

            bool fileExists = File.Exists(Program.WizardFlow.FilePath);
            
            // The read check is made with false; SetPageFieldsEnabling repeats it with true before
            // saving.
            bool hasPermissions = SylaVex.Utils.Utils.FileHasPermissions(false, Path.Combine(Application.StartupPath, Program.WizardFlow.FilePath));
                        
            if (fileExists && hasPermissions)
            {
                XmlSerializer xmlSerializer = new XmlSerializer(typeof(XMLFileProfile));
                
                try
                {
                    #region Encrypted file
                    
                    // For an encrypted file the password dialog decides the outcome. Cancel leaves
                    // profile null, and Me() then yields no page. OK decrypts the file and
                    // deserializes it. Ignore starts from a fresh profile and marks the file as
                    // unencrypted.
                    if (SCSEncryption.isProfileXMLFileEncrypted(Program.WizardFlow.FilePath))
                    {
                        using (EnterPassword dlg = new EnterPassword(Program.WizardFlow.FilePath, true))
                        {
                            DialogResult res = dlg.ShowDialog();
                            if (res == DialogResult.Cancel)
                            {
                                return;
                            }
                            else if (res == DialogResult.OK)
                            {
                                // The password is kept in Database.Me so Action can re-encrypt the
                                // file with it via Passsword2EncryptFile.
                                Database.Me.WIPEncryptPassword = dlg.Password;
                                Program.WizardFlow.FileEncryption = WizardState.EncryptionOptions.ENCRYPT;

                                byte[] xmlStream = SCSEncryption.ReadTextFromEncryptedFile(Program.WizardFlow.FilePath, Database.Me.WIPEncryptPassword);
                                using (MemoryStream memStream = new MemoryStream(xmlStream))
                                {
                                    // The decrypted bytes may carry data before the XML
                                    // declaration, so the stream is moved to the header offset
                                    // before deserializing.
                                    int offset = ProfileXMLTableModel.getXMLHeaderPosition(memStream);
                                    memStream.Position = offset;
                                    using (XmlTextReader memReader = new XmlTextReader(memStream))
                                    {
                                        // Rejects documents that contain a DTD instead of
                                        // processing them.
                                        memReader.ProhibitDtd = true;
                                        profile = (XMLFileProfile)xmlSerializer.Deserialize(memReader);
                                    }

                                }
                                profile.Path = Program.WizardFlow.FilePath;
                                
                                wasProfileInitialized = true;
                            }
                            else if (res == DialogResult.Ignore)
                            {
                                profile = new XMLFileProfile();
                                profile.Path = Program.WizardFlow.FilePath;
                                wasProfileInitialized = true;
                                Program.WizardFlow.FileEncryption = WizardState.EncryptionOptions.NONE;
                            }
                        }
                    }
                    #endregion
                    else
                    {
                        #region Regular file
                        using (XmlTextReader reader = new XmlTextReader(Program.WizardFlow.FilePath))
                        {
                            reader.ProhibitDtd = true;
                            profile = (XMLFileProfile)xmlSerializer.Deserialize(reader);
                            profile.Path = Program.WizardFlow.FilePath;
                            wasProfileInitialized = true;
                            Program.WizardFlow.FileEncryption = WizardState.EncryptionOptions.NONE;
                        }
                        #endregion
                    }

                    // When the profile says the IP or name comes from the local network settings,
                    // those values are read from NetworkSettings.xml over the ones in the profile.
                    // Action writes the same file under the same condition.
                    if (profile.Network.IPSource == IPNameSource.IPAMT
                        ||
                        profile.Network.FQDNSource == AMTNameSource.NameAMT)
                    {
                        using (XmlTextReader reader = new XmlTextReader("NetworkSettings.xml"))
                        {
                            reader.ProhibitDtd = true;
                            profile.Network.ReadXml(reader);
                        }

                    }
                }
                catch (Exception exc)
                {
                    wasProfileInitialized = false;
                    // XmlSerializer.Deserialize wraps errors raised while reading in an
                    // InvalidOperationException, so the profile's own validation error is found as
                    // the inner exception. In both branches OK falls through to the default
                    // profile below, while Cancel returns with profile null.
                    if (exc.InnerException is ProfileXMLException)
                    {
                        ProfileXMLException profileXmlException = ((ProfileXMLException)exc.InnerException);
                        if (MessageManager.ShowWarningMessage( profileXmlException.Message +Environment.NewLine +
                            ScsStrings.Properties.Localised.A_default_profile_will_be_used_instead__and_the_default_profile_will_overwrite_the_existing_file_
                            , ScsStrings.Properties.Localised.Invalid_content, MessageBoxButtons.OKCancel) == System.Windows.Forms.DialogResult.Cancel)
                        {
                            return;
                        }
                    }
                    else
                    {
                        string excStr;
                        // Prefers the inner message, because the outer one from the serializer
                        // names only the position of the failure.
                        if(exc.InnerException!=null && !string.IsNullOrEmpty(exc.InnerException.Message))
                        {
                            excStr = exc.InnerException.Message;
                        }
                        else
                        {
                            excStr = exc.Message;
                        }
                        
                        if (MessageManager.ShowWarningMessage(
                                Localised.XML_file_not_in_correct_format + Environment.NewLine +
                                excStr + Environment.NewLine +
                                Localised.A_default_profile_will_be_used_instead__and_the_default_profile_will_overwrite_the_existing_file_
                            , Localised.FILE_CORRUPTED, MessageBoxButtons.OKCancel) == DialogResult.Cancel)
                        {
                            return;
                        }
                    }
                }
            }
            else if (fileExists && !hasPermissions)
            {
                // A file that exists but cannot be read aborts the page instead of being replaced
                // with defaults.
                MessageManager.ShowErrorMessage(Localised.XML_NO_READ_PERMISSIONS, Localised.XML_NO_PERMISSION);
                return;
            }

            // if was not possbile to initialize the profile from the file, 
            // use default profile and set passwords to ********
            if (!wasProfileInitialized)
            {
                // The profile is assigned before any password text is set, because setting text
                // fires TextChanged and ValidateData reads profile.Network.
                if (SylaVex.DatabaseObjects.Database.Me.AMTData.CanConfigureLocally)
                {
                    profile = new XMLFileProfile();
                    profile.Path = Program.WizardFlow.FilePath;
                    txbPassword.PasswordChar = '●';
                    txbPasswordConfirm.PasswordChar = '●';
                }
            }
            else
            {
                // The password boxes are editable only when the profile fixes the password. A
                // random password is shown as italic placeholder text with an explanatory error
                // icon.
                txbPasswordConfirm.Enabled = txbPassword.Enabled = (profile.SourceForAdminPassword == Profile.AdminPasswordSource.FIXED);
                
                if (profile.SourceForAdminPassword != Profile.AdminPasswordSource.FIXED)
                {
                    // set to italic – password is random
                    txbPassword.Font = new Font("Tahoma", 8.25F, FontStyle.Italic, GraphicsUnit.Point, ((byte)(0)));
                    txbPasswordConfirm.Font = new Font("Tahoma", 8.25F, FontStyle.Italic, GraphicsUnit.Point, ((byte)(0)));

                    txbPasswordConfirm.Text=txbPassword.Text = Localised.Random_password;
                    scS_ErrorProvider1.SetError(txbPassword, Localised.Profile_defined_the_password_as_random__and_cannot_be_edited);
                    scS_ErrorProvider1.SetIconAlignment(txbPassword, ErrorIconAlignment.MiddleLeft);
                }
                else
                {
                    // set password that were @ file
                    txbPasswordConfirm.Text =
                    txbPassword.Text = SecureStringUtil.SecureStr2String(profile.AdminPassword);
                    
                    txbPassword.PasswordChar = '●';
                    txbPasswordConfirm.PasswordChar = '●';
                }

                // If the loaded network settings differ from the defaults (default name source,
                // DHCP), they are cached and the checkbox is ticked. Ticking it fires
                // cbxNetworkSettings_CheckedChanged, which writes the cache back into the profile.
                // The same change also runs ValidateData, whose Parent check skips the wizard
                // button while the page is still unparented.
                if (profile.Network.FQDNSource != defaultFQDNSource ||
                    profile.Network.IPSource != IPNameSource.DHCP)
                {
                    FQDNSource = profile.Network.FQDNSource;
                    IPSource = profile.Network.IPSource;
                    IP = profile.Network.IP;
                    Subnet = profile.Network.Subnet;
                    FQDN = profile.Network.NewAMTFQDN;
                    ddns = profile.Network.DDNS;
                    sharedFQDN = profile.Network.SharedFQDN;

                    cbxNetworkSettings.Checked = true;
                }                
            }
        }

        /// <summary>
        /// Returns the shared page, building it on first use. If construction aborted (profile
        /// null), the half-built control is dropped and null is returned, so a later call tries
        /// again and callers must handle null.
        /// </summary>
        public static HBPPage Me()
        {
            lock (instanceLock)
            {
                if (instance != null)
                {
                    return instance;
                }
                instance = new HBPPage();
                if (instance.profile == null)
                {
                    instance = null;
                }
                return instance;
            }
        }

        // release the instance
        public static void DisposeMe()
        {
            lock (instanceLock)
            {
                if (instance != null)
                {
                    instance.Dispose();
                    instance = null;
                }
            }
        }

        #region IWizardPage memebers

        /// <summary>
        /// Always the encryption page, whether or not Action has already configured the system.
        /// </summary>
        public IWizardPage GetNextPage()
        {
            return EncryptionPage.Me();
        }

        public IWizardPage GetPreviousPage()
        {
            return LocalOptionsPage.Me();
        }

        public bool IsEnabled()
        {
            return true;
        }

        public bool IsActionPage()
        {
            return true;
        }

        /// <summary>
        /// Prepares the page each time it is shown. When the file exists it must pass the
        /// permission check with true; otherwise the start-up directory must be writable. An
        /// encrypted file or missing permissions means Action will configure at once, so the Next
        /// button reads Configure.
        /// </summary>
        public void SetPageFieldsEnabling()
        {
            permissions = File.Exists(Path.Combine(Application.StartupPath, Program.WizardFlow.FilePath))
                ? SylaVex.Utils.Utils.FileHasPermissions(true, Path.Combine(Application.StartupPath, Program.WizardFlow.FilePath))
                : SylaVex.Utils.Utils.DirectoryHasWritePermissions(Application.StartupPath);

            if (Program.WizardFlow.FileEncryption != WizardState.EncryptionOptions.NONE || !permissions)
            {
                ((WizardForm)this.Parent.Parent.Parent).WizardBtnNextText = Localised.CONFIGURE_MENU_ITEM;
                lblConfigExplain.Text = string.Format(Localised.To_configure_this_system__enter_the_Admin_Password_and_click__0__, Localised.CONFIGURE);
            }
            else
            {
                ((WizardForm)this.Parent.Parent.Parent).WizardBtnNextText = Localised.NEXT_;
                lblConfigExplain.Text = string.Format(Localised.To_configure_this_system__enter_the_Admin_Password_and_click__0__, Localised.Next);
            }

            // The old password only matters on an already configured system; otherwise the new
            // password becomes mandatory, matching the rule in ValidateData.
            if (Database.Me.AMTData.State != SystemData.ConfigurationState.POST_CONFIGURE)
            {
                txbOldPassword.Enabled = false;
                amT_Lable4.Text = Localised.New_password__mandatory__;
                scS_ErrorProvider1.SetError(txbOldPassword, Localised.Old_Password_parameter_is_only_relevant_if_system_is_already_configured);
            }
            else
            {
                amT_Lable4.Text = Localised.New_password__optional__;
            }


            // Every password and editing control shares one flag, so without local support or file
            // permissions the whole page becomes read-only.
            cbxNetworkSettings.Enabled = amT_Lable4.Visible = amT_Lable5.Visible = txbPassword.Visible = txbPasswordConfirm.Visible = amT_WideInnerButton1.Enabled = Database.Me.AMTData.CanConfigureLocally && permissions;
            btnNetworkSettings.Enabled = Database.Me.AMTData.CanConfigureLocally && cbxNetworkSettings.Checked && permissions;

            // Resets the per-visit state: validation colours stay quiet until the next click, and
            // no previous configuration result leaks into this visit.
            NextButtonClicked = false;

            opSucceeded = false;
            opError = string.Empty;

            Utils.ProfilePreviewInRichtxt.FillProfileText(Description, profile);
        }

        /// <summary>
        /// With no encryption and write permission nothing is done here, and saving is left to the
        /// following page. Otherwise the system is switched to AMT mode if necessary, the profile
        /// and optional network file are saved, and the configuration runs in a progress window.
        /// The outcome comes from opSucceeded and opError as set by PerformCCConfiguration.
        /// </summary>
        public bool Action(out string error)
        {
            error = string.Empty;

            if (Program.WizardFlow.FileEncryption == WizardState.EncryptionOptions.NONE && permissions)
            {
                return true;
            }

            if (!Database.Me.AMTData.IsAMTEnabled)
            {
                if (!new ActivatorTableModel().ChangeModeToAMT(out error))
                {
                    return false;
                }
                Database.Me.AMTData.IsAMTEnabled = true;
            }

            // write profile to correct source
            try
            {
                XmlSerializer xmlSerializer = new XmlSerializer(typeof(XMLFileProfile));

                // A fixed password is stored only when the box is not empty. A fixed source with
                // an empty box sets Admin3rdParty instead, so an empty entry is not written as the
                // password.
                if (profile.SourceForAdminPassword == Profile.AdminPasswordSource.FIXED
                    && !string.IsNullOrEmpty(txbPassword.Text))
                {
                    profile.AdminPassword = SecureStringUtil.String2SecureStr(txbPassword.Text);
                }

                profile.Admin3rdParty = profile.SourceForAdminPassword == Profile.AdminPasswordSource.FIXED
                        && string.IsNullOrEmpty(txbPassword.Text);

                XmlWriterSettings writerSettings = new XmlWriterSettings();
                writerSettings.Indent = true;
                writerSettings.NewLineOnAttributes = true;
                writerSettings.Encoding = Encoding.UTF8;
                profile.Passsword2EncryptFile = Database.Me.WIPEncryptPassword;
                profile.Path = Program.WizardFlow.FilePath;

                string theError ="";
                // SetProfile reports problems through theError rather than throwing; any non-empty
                // text aborts before configuration starts.
                ProfileXMLTableModel.SetProfile(ref profile, ref theError);
                if (!string.IsNullOrEmpty(theError))
                {
                    error = theError;
                    return false;
                }

                // The network file is written only when a value comes from the local network
                // settings; PerformCCConfiguration passes its path under the same condition.
                if (profile.Network.FQDNSource == AMTNameSource.NameAMT
                    ||
                    profile.Network.IPSource == IPNameSource.IPAMT)
                {
                    xmlSerializer = new XmlSerializer(typeof(NetworkSettings));
                    using (XmlWriter writer = XmlWriter.Create("NetworkSettings.xml", writerSettings))
                    {
                        xmlSerializer.Serialize(writer, profile.Network);
                        writer.Close();
                    }
                }

            }
            catch (Exception exc)
            {
                // Any failure while writing stops Action before the progress window opens, so no
                // configuration is attempted.
                error = SylaVex.Utils.Utils.GetErrorMessage(exc);
                return false;
            }

            // run the client control configuration
            ProgressFunc func = new ProgressFunc(this.PerformCCConfiguration);

            using (ProgressWindow pw = new ProgressWindow(func, new object[] { }, Localised.Configuring_the_System,  "", false, false))
            {
                pw.ShowDialog();
            }
            // AMT data is refreshed whatever the outcome, so State reflects the result on the
            // next pages. Its own progress window is shown here, on the UI thread.
            string error1;
            Utils.AccessorUtils.InitAMTData(out error1);

            error = opError;
            return opSucceeded;
        }
        /// <summary>
        /// Runs inside the progress window and passes the profile file, the stored encryption
        /// password, the old admin password from the page and the current system data to the
        /// configuration call. Only DLL_INTERFACE_ERROR counts as failure;
        /// DLL_COMPLETED_WITH_WARNINGS succeeds and keeps opError in acuDLLWarnings. On success the
        /// stored encryption password is cleared.
        /// </summary>
        public void PerformCCConfiguration(BackgroundWorker worker, DoWorkEventArgs e, object[] obj)
        {
            Program.WizardFlow.acuDLLWarnings = "";
            SecureString oldPassword = Database.Me.WIPEncryptPassword;
            bool hbpSupport = Database.Me.AMTData.HBPSupport == SystemData.Supported.Supported;
            bool IsCCMEnabled = Database.Me.AMTData.isCCMEnabled;

            string networkSettingsFilePath = string.Empty;
            // An empty path tells the configuration call that no separate network settings file
            // applies.
            if (profile.Network.FQDNSource == AMTNameSource.NameAMT ||
                profile.Network.IPSource == IPNameSource.IPAMT)
            {
                networkSettingsFilePath = "NetworkSettings.xml";
            }

            Program.WizardFlow.acuDLLResult = new ActivatorTableModel().ClientControlConfiguration(
                   Program.WizardFlow.FilePath,
                   oldPassword,
                   SecureStringUtil.String2SecureStr(txbOldPassword.Text),
                   Database.Me.AMTData.State,
                   Database.Me.AMTData.ConfigMode,
                   Database.Me.AMTData.ProvTLSMode,
                   IsCCMEnabled,
                   hbpSupport,
                   Database.Me.AMTData.isEHBCEnabled,
                   Database.Me.AMTData.isLANLess,
                   Database.Me.AMTData.UUID, Database.Me.AMTData.VersionOfAMT.VersionString,
                   networkSettingsFilePath,
                   out opError);
            if (Program.WizardFlow.acuDLLResult == SystemData.ACUDLLResult.DLL_INTERFACE_ERROR)
            {
                opSucceeded = false;
            }
            else
            {
                if (Program.WizardFlow.acuDLLResult == SystemData.ACUDLLResult.DLL_COMPLETED_WITH_WARNINGS)
                {
                    Program.WizardFlow.acuDLLWarnings = opError;
                }
                opSucceeded = true;
            }

            if (opSucceeded)
            {
                Database.Me.WIPEncryptPassword = null;
            }
        }

        /// <summary>
        /// Disposes and clears the shared instance, not necessarily this object, so Me() builds a
        /// fresh page next time.
        /// </summary>
        public void KillPage()
        {
            lock (instanceLock)
            {
                if (instance != null)
                {
                    instance.Dispose();
                }
                instance = null;
            }
        }

        public bool IsLastPage()
        {
            return false;
        }

        /// <summary>
        /// The password fails when it is non-empty and not strong, or when it is empty on a system
        /// that is not yet configured. For example, an unconfigured system with an empty box fails,
        /// while a configured one accepts empty because the new password is optional there.
        /// </summary>
        public bool ValidateData()
        {
            bool success = true;

            if ((!SylaVex.Utils.Utils.IsStrongPassword(SecureStringUtil.String2SecureStr(txbPassword.Text), 48, false) &&
                !string.IsNullOrEmpty(txbPassword.Text))
                 ||
                (Database.Me.AMTData.State != SystemData.ConfigurationState.POST_CONFIGURE &&
                string.IsNullOrEmpty(txbPassword.Text))
                )
            {
                // Red highlighting appears only after Next has been clicked once, so a page just
                // opened is not shown full of errors.
                amT_Lable4.ForeColor = NextButtonClicked ? Color.Red : amT_Lable5.ForeColor;
                success = false;
            }
            else
            {
                amT_Lable4.ForeColor = System.Drawing.SystemColors.ControlText;
            }

            if (txbPasswordConfirm.Text != txbPassword.Text)
            {
                if (NextButtonClicked)
                {
                    scS_ErrorProvider2.SetError(txbPasswordConfirm, Localised.PASSWORD_MISMATCH);
                }
                amT_Lable5.ForeColor = NextButtonClicked ? Color.Red : amT_Lable5.ForeColor;
                success = false;
            }
            else
            {
                scS_ErrorProvider2.SetError(txbPasswordConfirm, string.Empty);
                amT_Lable5.ForeColor = System.Drawing.SystemColors.ControlText;
            }


            // Before the first click Next stays enabled even for invalid input; after it, Next is
            // enabled only while the password checks pass. The network check below runs after this
            // line, so it changes the return value but not the button.
            if (this.Parent != null && Visible)
            {
                ((WizardForm)this.Parent.Parent.Parent).WizardBtnNextEnabled = (success || !NextButtonClicked);
            }

            // profile.Network.bad is cleared only by a confirmed network settings dialog; it
            // matters only while the override checkbox is ticked.
            if (profile.Network.bad && cbxNetworkSettings.Checked)
            {
                cbxNetworkSettings.ForeColor = Color.Red;
                scS_ErrorProvider2.SetError(btnNetworkSettings, Localised.Network_settings_incomplete);
                success = false;
            }
            else
            {
                cbxNetworkSettings.ForeColor = System.Drawing.SystemColors.ControlText;
                scS_ErrorProvider2.SetError(btnNetworkSettings, string.Empty);
            }
            return success;
        }

        public string GetPageTitle()
        {
            return Localised.Configure_via_Windows;
        }

        /// <summary>
        /// Returns the previous flag and then sets it, so the first call returns false and every
        /// later call returns true until SetPageFieldsEnabling resets it.
        /// </summary>
        public bool NextButtonWasClicked()
        {
            bool ret = NextButtonClicked;
            NextButtonClicked = true;
            return ret;
        }

        private void txbPasswordConfirm_TextChanged(object sender, EventArgs e)
        {
            ValidateData();
        }

        private void txbPassword_TextChanged(object sender, EventArgs e)
        {
            ValidateData();
        }

        /// <summary>
        /// The profile editor works on a clone stored in Program.WizardFlow.WIPProfile. Only OK
        /// copies the edits back into profile, so cancelling leaves it untouched. WIPProfile is
        /// cleared afterwards in either case.
        /// </summary>
        private void amT_WideInnerButton1_Click(object sender, EventArgs e)
        {
            bool configured = true;
            configured = Database.Me.AMTData.State == SystemData.ConfigurationState.POST_CONFIGURE;


            // clone profile:
            XMLFileProfile prof4WIP = new XMLFileProfile();
            prof4WIP.Clone(profile);

            Program.WizardFlow.WIPProfile = prof4WIP;
            ProfileWizard.ProfileWizardForm f = new ProfileWizard.ProfileWizardForm(false, configured);

            if (f.ShowDialog() == System.Windows.Forms.DialogResult.OK)
            {
                profile.Clone(Program.WizardFlow.WIPProfile);
                Utils.ProfilePreviewInRichtxt.FillProfileText(Description, profile);
            }

            Program.WizardFlow.WIPProfile = null;
            f.CloseSubs();
            f.Dispose();
            f = null;
        }

        /// <summary>
        /// Ticked: copies the cached user values into profile.Network. Unticked: writes the same
        /// defaults the constructor starts with, leaving the cache intact for a later re-tick.
        /// </summary>
        void setNetworkSettingsInProfile()
        {
            if (cbxNetworkSettings.Checked)
            {
                profile.Network.FQDNSource = FQDNSource;
                profile.Network.IPSource = IPSource;
                profile.Network.Subnet = Subnet;
                profile.Network.IP = IP;
                profile.Network.NewAMTFQDN = FQDN;
                profile.Network.SharedFQDN = sharedFQDN;
                profile.Network.DDNS = ddns;
            }
            else
            {
                profile.Network.FQDNSource = defaultFQDNSource;
                profile.Network.IPSource = IPNameSource.DHCP;
                profile.Network.IP = string.Empty;
                profile.Network.Subnet = string.Empty;
                profile.Network.NewAMTFQDN = string.Empty;
                profile.Network.SharedFQDN = true;
                profile.Network.DDNS = DNSUpdateOptions.DNSNotValide;
            }
        }


        /// <summary>
        /// Keeps the button state, the profile, the preview and the validation in step with the
        /// checkbox; it also fires when the constructor ticks the box.
        /// </summary>
        private void cbxNetworkSettings_CheckedChanged(object sender, EventArgs e)
        {
            btnNetworkSettings.Enabled = Database.Me.AMTData.CanConfigureLocally && cbxNetworkSettings.Checked && permissions;
            setNetworkSettingsInProfile();
            Utils.ProfilePreviewInRichtxt.FillProfileText(Description, profile);
            ValidateData();
        }

        private void btnNetworkSettings_Click(object sender, EventArgs e)
        {
            using (NetworkSettingsForLocalForm nsf = new NetworkSettingsForLocalForm(profile))
            {
                if (DialogResult.OK == nsf.ShowDialog())
                {
                    // The IP source is derived from the dialog. With an IP given it is IPAMT; with
                    // no IP it is HostStaticIP if SyncStaticIP is set, otherwise DHCP. For
                    // example, an empty IP with SyncStaticIP false gives DHCP.
                    FQDNSource = nsf.SourceFQDN;
                    if (string.IsNullOrEmpty(nsf.IP))
                    {
                        IPSource = nsf.SyncStaticIP ? IPNameSource.HostStaticIP : IPNameSource.DHCP;
                    }
                    else
                    {
                        IPSource = IPNameSource.IPAMT;
                    }
                    IP = nsf.IP;
                    FQDN = nsf.FQDN;
                    Subnet = nsf.Subnet;
                    sharedFQDN = nsf.SharedFQDN;
                    ddns = nsf.DDNS;

                    // A confirmed dialog marks the network settings complete, which clears the
                    // error raised in ValidateData.
                    profile.Network.bad = false;
                    setNetworkSettingsInProfile();
                    Utils.ProfilePreviewInRichtxt.FillProfileText(Description, profile);
                    ValidateData();
                }
            }
        }

        /// <summary>
        /// Replaces the whole profile with defaults but reapplies the checkbox-driven network
        /// settings and the file path; the password boxes keep their text.
        /// </summary>
        private void btnResetToDefault_Click(object sender, EventArgs e)
        {
            profile = new XMLFileProfile();
            setNetworkSettingsInProfile();
            profile.Path = Program.WizardFlow.FilePath;
            Utils.ProfilePreviewInRichtxt.FillProfileText(Description, profile);
        }
        #endregion

        #region Windows Form Designer generated code

        private System.ComponentModel.IContainer components = null;
        private TextBox txbOldPassword;
        private AMT_Lable lblConfigExplain;
        private AMT_Lable amT_Lable2;
        private AMT_Lable amT_Lable3;
        private AMT_Lable amT_Lable4;
        private TextBox txbPassword;
        private AMT_Lable amT_Lable5;
        private TextBox txbPasswordConfirm;
        private SCS_ErrorProvider scS_ErrorProvider1;
        private SCS_ErrorProvider scS_ErrorProvider2;
        private RichTextBox Description;
        private AMT_Lable amT_Lable6;
        private AMT_WideInnerButton amT_WideInnerButton1;
        private AMT_CheckBox cbxNetworkSettings;
        private AMT_WideInnerButton btnNetworkSettings;
        private AMT_Lable amT_Lable1;
        private AMT_WideInnerButton btnResetToDefault;

        /// <summary>
        /// Only components is disposed here; the child controls are disposed by the base class.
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
        /// Builds the controls, applies their localised resources and wires the TextChanged,
        /// CheckedChanged and Click handlers above. The error set on txbPassword here is replaced
        /// by the constructor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(HBPPage));
            this.txbOldPassword = new System.Windows.Forms.TextBox();
            this.txbPassword = new System.Windows.Forms.TextBox();
            this.txbPasswordConfirm = new System.Windows.Forms.TextBox();
            this.Description = new System.Windows.Forms.RichTextBox();
            this.amT_WideInnerButton1 = new AMT_SW_GUI.AMT_WideInnerButton(this.components);
            this.amT_Lable6 = new AMT_SW_GUI.AMT_Lable(this.components);
            this.amT_Lable5 = new AMT_SW_GUI.AMT_Lable(this.components);
            this.amT_Lable4 = new AMT_SW_GUI.AMT_Lable(this.components);
            this.amT_Lable3 = new AMT_SW_GUI.AMT_Lable(this.components);
            this.amT_Lable2 = new AMT_SW_GUI.AMT_Lable(this.components);
            this.lblConfigExplain = new AMT_SW_GUI.AMT_Lable(this.components);
            this.cbxNetworkSettings = new AMT_SW_GUI.AMT_CheckBox(this.components);
            this.btnNetworkSettings = new AMT_SW_GUI.AMT_WideInnerButton(this.components);
            this.amT_Lable1 = new AMT_SW_GUI.AMT_Lable(this.components);
            this.scS_ErrorProvider1 = new Gui.Utils.SCS_ErrorProvider(this.components);
            this.scS_ErrorProvider2 = new Gui.Utils.SCS_ErrorProvider(this.components);
            this.btnResetToDefault = new AMT_SW_GUI.AMT_WideInnerButton(this.components);
            ((System.ComponentModel.ISupportInitialize)(this.scS_ErrorProvider1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.scS_ErrorProvider2)).BeginInit();
            this.SuspendLayout();
            // 
            // txbOldPassword
            // 
            this.scS_ErrorProvider1.SetIconAlignment(this.txbOldPassword, ((System.Windows.Forms.ErrorIconAlignment)(resources.GetObject("txbOldPassword.IconAlignment"))));
            resources.ApplyResources(this.txbOldPassword, "txbOldPassword");
            this.txbOldPassword.Name = "txbOldPassword";
            // 
            // txbPassword
            // 
            this.scS_ErrorProvider1.SetError(this.txbPassword, resources.GetString("txbPassword.Error"));
            this.scS_ErrorProvider1.SetIconAlignment(this.txbPassword, ((System.Windows.Forms.ErrorIconAlignment)(resources.GetObject("txbPassword.IconAlignment"))));
            resources.ApplyResources(this.txbPassword, "txbPassword");
            this.txbPassword.Name = "txbPassword";
            this.txbPassword.TextChanged += new System.EventHandler(this.txbPassword_TextChanged);
            // 
            // txbPasswordConfirm
            // 
            this.scS_ErrorProvider2.SetIconAlignment(this.txbPasswordConfirm, ((System.Windows.Forms.ErrorIconAlignment)(resources.GetObject("txbPasswordConfirm.IconAlignment"))));
            this.scS_ErrorProvider1.SetIconAlignment(this.txbPasswordConfirm, ((System.Windows.Forms.ErrorIconAlignment)(resources.GetObject("txbPasswordConfirm.IconAlignment1"))));
            resources.ApplyResources(this.txbPasswordConfirm, "txbPasswordConfirm");
            this.txbPasswordConfirm.Name = "txbPasswordConfirm";
            this.txbPasswordConfirm.TextChanged += new System.EventHandler(this.txbPasswordConfirm_TextChanged);
            // 
            // Description
            // 
            this.Description.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(250)))), ((int)(((byte)(249)))), ((int)(((byte)(249)))));
            this.Description.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            resources.ApplyResources(this.Description, "Description");
            this.Description.Name = "Description";
            this.Description.ReadOnly = true;
            this.Description.TabStop = false;
            // 
            // amT_WideInnerButton1
            // 
            this.amT_WideInnerButton1.BackColor = System.Drawing.Color.White;
            resources.ApplyResources(this.amT_WideInnerButton1, "amT_WideInnerButton1");
            this.amT_WideInnerButton1.FlatAppearance.BorderSize = 0;
            this.amT_WideInnerButton1.FlatAppearance.MouseDownBackColor = System.Drawing.Color.White;
            this.amT_WideInnerButton1.FlatAppearance.MouseOverBackColor = System.Drawing.Color.White;
            this.amT_WideInnerButton1.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(0)))), ((int)(((byte)(59)))), ((int)(((byte)(108)))));
            this.amT_WideInnerButton1.Name = "amT_WideInnerButton1";
            this.amT_WideInnerButton1.UseVisualStyleBackColor = true;
            this.amT_WideInnerButton1.Click += new System.EventHandler(this.amT_WideInnerButton1_Click);
            // 
            // amT_Lable6
            // 
            resources.ApplyResources(this.amT_Lable6, "amT_Lable6");
            this.amT_Lable6.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(250)))), ((int)(((byte)(249)))), ((int)(((byte)(249)))));
            this.amT_Lable6.Name = "amT_Lable6";
            // 
            // amT_Lable5
            // 
            resources.ApplyResources(this.amT_Lable5, "amT_Lable5");
            this.amT_Lable5.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(250)))), ((int)(((byte)(249)))), ((int)(((byte)(249)))));
            this.amT_Lable5.Name = "amT_Lable5";
            // 
            // amT_Lable4
            // 
            resources.ApplyResources(this.amT_Lable4, "amT_Lable4");
            this.amT_Lable4.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(250)))), ((int)(((byte)(249)))), ((int)(((byte)(249)))));
            this.amT_Lable4.Name = "amT_Lable4";
            // 
            // amT_Lable3
            // 
            resources.ApplyResources(this.amT_Lable3, "amT_Lable3");
            this.amT_Lable3.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(250)))), ((int)(((byte)(249)))), ((int)(((byte)(249)))));
            this.amT_Lable3.Name = "amT_Lable3";
            // 
            // amT_Lable2
            // 
            resources.ApplyResources(this.amT_Lable2, "amT_Lable2");
            this.amT_Lable2.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(250)))), ((int)(((byte)(249)))), ((int)(((byte)(249)))));
            this.amT_Lable2.Name = "amT_Lable2";
            // 
            // lblConfigExplain
            // 
            resources.ApplyResources(this.lblConfigExplain, "lblConfigExplain");
            this.lblConfigExplain.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(250)))), ((int)(((byte)(249)))), ((int)(((byte)(249)))));
            this.lblConfigExplain.Name = "lblConfigExplain";
            // 
            // cbxNetworkSettings
            // 
            resources.ApplyResources(this.cbxNetworkSettings, "cbxNetworkSettings");
            this.cbxNetworkSettings.BackColor = System.Drawing.Color.White;
            this.cbxNetworkSettings.Name = "cbxNetworkSettings";
            this.cbxNetworkSettings.UseVisualStyleBackColor = true;
            this.cbxNetworkSettings.CheckedChanged += new System.EventHandler(this.cbxNetworkSettings_CheckedChanged);
            // 
            // btnNetworkSettings
            // 
            this.btnNetworkSettings.BackColor = System.Drawing.Color.White;
            resources.ApplyResources(this.btnNetworkSettings, "btnNetworkSettings");
            this.btnNetworkSettings.FlatAppearance.BorderSize = 0;
            this.btnNetworkSettings.FlatAppearance.MouseDownBackColor = System.Drawing.Color.White;
            this.btnNetworkSettings.FlatAppearance.MouseOverBackColor = System.Drawing.Color.White;
            this.btnNetworkSettings.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(0)))), ((int)(((byte)(59)))), ((int)(((byte)(108)))));
            this.btnNetworkSettings.Name = "btnNetworkSettings";
            this.btnNetworkSettings.UseVisualStyleBackColor = true;
            this.btnNetworkSettings.Click += new System.EventHandler(this.btnNetworkSettings_Click);
            // 
            // amT_Lable1
            // 
            resources.ApplyResources(this.amT_Lable1, "amT_Lable1");
            this.amT_Lable1.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(250)))), ((int)(((byte)(249)))), ((int)(((byte)(249)))));
            this.amT_Lable1.Name = "amT_Lable1";
            // 
            // scS_ErrorProvider1
            // 
            this.scS_ErrorProvider1.BlinkStyle = System.Windows.Forms.ErrorBlinkStyle.NeverBlink;
            this.scS_ErrorProvider1.ContainerControl = this;
            resources.ApplyResources(this.scS_ErrorProvider1, "scS_ErrorProvider1");
            // 
            // scS_ErrorProvider2
            // 
            this.scS_ErrorProvider2.BlinkStyle = System.Windows.Forms.ErrorBlinkStyle.NeverBlink;
            this.scS_ErrorProvider2.ContainerControl = this;
            // 
            // btnResetToDefault
            // 
            this.btnResetToDefault.BackColor = System.Drawing.Color.White;
            resources.ApplyResources(this.btnResetToDefault, "btnResetToDefault");
            this.btnResetToDefault.FlatAppearance.BorderSize = 0;
            this.btnResetToDefault.FlatAppearance.MouseDownBackColor = System.Drawing.Color.White;
            this.btnResetToDefault.FlatAppearance.MouseOverBackColor = System.Drawing.Color.White;
            this.btnResetToDefault.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(0)))), ((int)(((byte)(59)))), ((int)(((byte)(108)))));
            this.btnResetToDefault.Name = "btnResetToDefault";
            this.btnResetToDefault.UseVisualStyleBackColor = true;
            this.btnResetToDefault.Click += new System.EventHandler(this.btnResetToDefault_Click);
            // 
            // HBPPage
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(250)))), ((int)(((byte)(249)))), ((int)(((byte)(249)))));
            this.Controls.Add(this.btnResetToDefault);
            this.Controls.Add(this.amT_Lable1);
            this.Controls.Add(this.btnNetworkSettings);
            this.Controls.Add(this.cbxNetworkSettings);
            this.Controls.Add(this.amT_WideInnerButton1);
            this.Controls.Add(this.amT_Lable6);
            this.Controls.Add(this.amT_Lable5);
            this.Controls.Add(this.txbPasswordConfirm);
            this.Controls.Add(this.amT_Lable4);
            this.Controls.Add(this.txbPassword);
            this.Controls.Add(this.amT_Lable3);
            this.Controls.Add(this.amT_Lable2);
            this.Controls.Add(this.lblConfigExplain);
            this.Controls.Add(this.txbOldPassword);
            this.Controls.Add(this.Description);
            this.Name = "HBPPage";
            ((System.ComponentModel.ISupportInitialize)(this.scS_ErrorProvider1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.scS_ErrorProvider2)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion
    }
}
