/*
 * A modal dialog that asks for the password of an encrypted XML file and checks it by trying to
 * decrypt the file at the given path. The caller reads the outcome from DialogResult: OK with
 * Password set after a successful decryption, Cancel, or Ignore when the user picks overwrite,
 * which is offered only when the constructor's overWrite flag is true.
 */
using AMT_SW_GUI;
using ScsStrings.Properties;
using SylaVex.Utils;
using System;
using System.Windows.Forms;
using System.Security;

namespace Gui.Forms
{
    public partial class EnterPassword : BaseForm
    {
        /// <summary>
        /// The encrypted file that Apply tries to decrypt; it is set once by the constructor.
        /// </summary>
        private string path;

        public EnterPassword(string p, bool overWrite)
        {
            InitializeComponent();
            // With overWrite, the header text explains the overwrite choice and the overwrite
            // button is shown; otherwise the help button is hidden too.
            if (overWrite)
            {
                lblHeaderDesc.Text = ScsStrings.Properties.Localised.Enter_the_password_with_which_the_XML_file_was_encrypted__or_choose_to_overwrite_the_existing_profile_with_a_profile_containing_default_values_;
            }
            else
            {
                this.helpBtnUC1.Visible = false;
            }
            this.btnOverwrite.Visible = overWrite;                
            path = p;
            this.HelpID = "4525";
            this.helpBtnUC1.HelpPath = this.HelpID;
        }

		public override string ToString()
        {
            return "EncryptionPage";
		}

		public bool Apply()
		{
			// Any exception from decryption and a null result end in the same error message, so a
			// wrong password and an unreadable file look alike to the user; the box is then
			// cleared and refocused for another try.
			try
			{
				// null: the file didn't decrypt with this password
				if (SCSEncryption.ReadTextFromEncryptedFile(path, SecureStringUtil.String2SecureStr(txtPassword.Text)) == null)
					throw new System.Security.Cryptography.CryptographicException();
			}
			catch
			{
				MessageManager.ShowErrorMessage(ScsStrings.Properties.Localised.XML_PASSWORD_BAD, ScsStrings.Properties.Localised.XML_PASSWORD_BAD_CAP, this);
				txtPassword.Text = "";
				txtPassword.Focus();
				return false;
			}
			return true;
		}

        /// <summary>
        /// Gets the password provided by user
        /// </summary>
        public SecureString Password { get; private set; }

        private void btnOk_Click(object sender, EventArgs e)
        {
            if (Apply())
            {
                // Password is set only here, after Apply succeeds, so after a Cancel or Ignore
                // result it is still null.
                Password = SecureStringUtil.String2SecureStr(txtPassword.Text);
                DialogResult = DialogResult.OK;
                this.Close();
            }
        }

        private void btnCancel_Click(object sender, EventArgs e)
        {
            DialogResult = DialogResult.Cancel;
            this.Close();
        }

        private void txtPassword_TextChanged(object sender, EventArgs e)
        {
            // OK is enabled only while the box holds text.
            this.btnOk.Enabled = !string.IsNullOrEmpty(txtPassword.Text);
        }

        private void btnOverwrite_Click(object sender, EventArgs e)
        {
            DialogResult = DialogResult.Ignore;
            this.Close();
        }
    }
}
