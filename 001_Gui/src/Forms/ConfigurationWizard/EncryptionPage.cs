/*
 * Collects an encryption password twice, grades it, and on the wizard's action step stores it as a
 * secure string on the database singleton, marks file encryption as chosen, then runs the HBP
 * page's action. One shared page is handed out by Me() under a lock and torn down by DisposeMe or
 * KillPage. Typing in either box leads to ValidateData, which colours labels, sets the mismatch
 * error and enables or disables the wizard's Next button. The static NextButtonClicked flag is
 * cleared by SetPageFieldsEnabling and set by NextButtonWasClicked; failing labels turn red only
 * while it is set.
 */
using ScsStrings;
using System;
using System.Drawing;
using System.Windows.Forms;



using RalleNix;
using SylaVex.Utils;
using Gui.Utils;
using Gui.Forms;
using SylaVex.DatabaseObjects;
using Gui.Program;


namespace Gui.Forms.ConfigurationWizard
{
    public partial class EncryptionPage : UserControl, IWizardPage
    {

        private static readonly object instanceLock = new object();
        /// <summary>
        /// Static, so it is shared by every instance and kept across DisposeMe; reset each time the
        /// page is shown.
        /// </summary>
        private static bool NextButtonClicked=false;
        /// <summary>
        /// Written only by txbPassword_TextChanged; starting false makes an untouched page fail
        /// validation.
        /// </summary>
        private bool EncryptionPassLegal;
        private static EncryptionPage instance;

        public EncryptionPage()
        {
            this.InitializeComponent();
            this.EncryptionPassLegal = false;
        }
        /// <summary>
        /// Lazily builds the shared page under instanceLock so concurrent callers get the same
        /// object; after DisposeMe or KillPage the next call builds a fresh one.
        /// </summary>
        public static EncryptionPage Me()
        {
            lock (instanceLock)
            {
                EncryptionPage CurrentInstance;

                if (instance == null)
                {
                    CurrentInstance = new EncryptionPage();
                    instance = CurrentInstance;
                }
                else
                {
                    CurrentInstance = instance;
                }

                return CurrentInstance;
            }
        }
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
        public IWizardPage GetNextPage()
        {
            return FinishPage.Me();
        }
        public IWizardPage GetPreviousPage()
        {
            return HBPPage.Me();
        }
        /// <summary>
        /// The page is offered only while no encryption option has been chosen and the file at
        /// WizardFlow.FilePath, resolved against the startup folder, passes FileHasPermissions.
        /// </summary>
        public bool IsEnabled()
        {


            return WizardFlow.FileEncryption == WizardState.EncryptionOptions.NONE &&
                SylaVex.Utils.Utils.FileHasPermissions(true, System.IO.Path.Combine(Application.StartupPath, WizardFlow.FilePath));
        }

        public bool IsActionPage()
        {
            return true;
        }
        /// <summary>
        /// Clearing the click flag before validating keeps labels from showing red when the page
        /// first appears, while Next still reflects validity.
        /// </summary>
        public void SetPageFieldsEnabling()
        {
            ((Gui.WizardForm)this.Parent.Parent.Parent).WizardBtnNextText = ScsStrings.Properties.Localised.CONFIGURE;
            NextButtonClicked = false;
            ValidateData();
        }
        /// <summary>
        /// The password and the ENCRYPT choice are set before HBPPage's Action runs, and that
        /// call's result and error become this page's result.
        /// </summary>
        public bool Action(out string error)
        {
            Database.Me.WIPEncryptPassword = SecureStringUtil.String2SecureStr(this.txbPassword.Text);
            WizardFlow.FileEncryption = WizardState.EncryptionOptions.ENCRYPT;


            return HBPPage.Me().Action(out error);

        }
        /// <summary>
        /// Tears down the static instance, which need not be this object, exactly as DisposeMe
        /// does.
        /// </summary>
        public void KillPage()
        {
            lock (instanceLock)
            {
                if (instance != null)
                    instance.Dispose();

                instance = null;
            }
        }
        public bool IsLastPage()
        {
            return false;
        }
        /// <summary>
        /// Both checks always run so both labels update. Example: both boxes empty gives an illegal
        /// password, so false, but equal texts, so no mismatch error.
        /// </summary>
        public bool ValidateData()
        {
            bool valid = true;

            if (!this.EncryptionPassLegal)
            {
                // Before Next is clicked the colour is left as is, so an unfinished form is not
                // shown red.
                this.lblPass.ForeColor = NextButtonClicked ? Color.Red : this.lblPass.ForeColor;

                valid = false;
            }
            else
                this.lblPass.ForeColor = SystemColors.ControlText;

            if (this.txbPasswordConfirm.Text != this.txbPassword.Text)
            {
                this.scS_ErrorProvider2.SetError(this.txbPasswordConfirm, ScsStrings.Properties.Localised.PASSWORD_MISMATCH);
                this.lblConfirmPass.ForeColor = NextButtonClicked ? Color.Red : this.lblConfirmPass.ForeColor;

                valid = false;
            }
            else
            {
                this.scS_ErrorProvider2.SetError(this.txbPasswordConfirm, string.Empty);
                this.lblConfirmPass.ForeColor = SystemColors.ControlText;
            }

            // The cast assumes the control three parents up is the WizardForm.
            if (this.Parent != null && this.Visible)
            {
                ((Gui.WizardForm)this.Parent.Parent.Parent).WizardBtnNextEnabled = valid;
            }
            return valid;
        }
        public string GetPageTitle()
        {
            return ScsStrings.Properties.Localised.Profile_Encryption;
        }
        

        /// <summary>
        /// Returns the old value and sets the flag, so the first call after a reset returns false
        /// and later calls true.
        /// </summary>
        public bool NextButtonWasClicked()
        {
            bool val = NextButtonClicked;
            NextButtonClicked = true;
            return val;

        }

        private void txbPasswordConfirm_TextChanged(object sender, EventArgs e)
        {
            ValidateData();
        }

        private void txbPassword_TextChanged(object sender, EventArgs e)
        {
            if (string.IsNullOrEmpty(this.txbPassword.Text))
            {
                this.EncryptionPassLegal = false;
                this.scS_LblPassStatus.Text = string.Empty;
            }
            else
            {
                // A legal password under 16 characters is labelled weak, otherwise strong: 10
                // characters gives weak, 20 gives strong.
                if (SylaVex.Utils.Utils.IsStrongPassword(SecureStringUtil.String2SecureStr(this.txbPassword.Text), 32, false))
                {
                    this.EncryptionPassLegal = true;
                    if (this.txbPassword.Text.Length < 16)
                    {
                        this.scS_LblPassStatus.Text = ScsStrings.Properties.Localised.Valid_password__weak_;
                        this.scS_LblPassStatus.ForeColor = SystemColors.ControlText;
                    }
                    else
                    {
                        this.scS_LblPassStatus.Text = ScsStrings.Properties.Localised.Valid_password__strong_;
                        this.scS_LblPassStatus.ForeColor = SystemColors.ControlText;
                    }
                }
                else
                {
                    this.EncryptionPassLegal = false;
                    this.scS_LblPassStatus.Text = ScsStrings.Properties.Localised.INVALID_PASSWORD;
                }
            }

            // Revalidates so the confirm-box mismatch and Next button follow the new password,
            // since the confirm handler fires only on its own edits.
            ValidateData();
        }


        public string HelpID
        {
            get
            {
                return "4525";
            }
        }

    }
}
