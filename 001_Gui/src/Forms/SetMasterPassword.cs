/*
 * Asks for a master password twice, checks its strength and that both entries match as the user
 * types, and saves it through the service settings model. The text-change handlers keep the legal
 * and same flags current. They colour the labels red only after OK has been pressed once. OK
 * either applies the password and closes, or reruns validation so the red marks and the mismatch
 * error appear at once.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;

using AMT_SW_GUI;

using SylaVex.DatabaseObjects;
using SylaVex.Utils;
using SylaVex.Model;

using ScsStrings.Properties;

namespace Gui.Forms
{
    public partial class SetMasterPassword : BaseForm
    {
        /// <summary>
        /// okCLicked turns on error highlighting, and same and legal hold the latest check results.
        /// Both flags start false, so OK only validates until the handlers have run with passing
        /// input.
        /// </summary>
        bool okCLicked;
        bool same;
        bool legal;



        /// <summary>
        /// Construct the SetMasterPassword object.
        /// </summary>
        public SetMasterPassword()
        {
            InitializeComponent();
            this.okCLicked = false;
            this.HelpID = "4015";
            this.helpBtnUC1.HelpPath = this.HelpID;
        }

        public bool Apply()
        {
            string error;
            // Apply does no strength or match check itself, and btnOk_Click guards it.
            System.Security.SecureString password = SecureStringUtil.String2SecureStr(txbMPwd.Text);

            // On failure the model's error text is added to the message, and returning false keeps
            // the dialog open.
            if (!ServiceSettingsTableModel.SetMasterPassword(password, out error))
            {
                MessageManager.ShowErrorMessage("Failed to set Master Password." 
                    + Environment.NewLine + error, Localised.OPERATION_STATE_FAILED, this);
                return false;
            }

            return true;
        }

        #region private event handlers

        private void btnOk_Click(object sender, EventArgs e)
        {
            this.okCLicked = true;

            if (same && legal)
            {
                if (Apply())
                {
                    this.DialogResult = DialogResult.OK;
                    this.Close();
                }
            }
            else 
            {
                // This call runs after okCLicked is set, so the red labels and mismatch error show
                // now instead of on the next keystroke.
                txbMPwd_TextChanged(sender, e);
            }
        }

        private void btnCancel_Click(object sender, EventArgs e)
        {
            this.DialogResult = DialogResult.Cancel;
            this.Close();
        }

        private void txbMPwd_TextChanged(object sender, EventArgs e)
        {
            legal = SylaVex.Utils.Utils.IsStrongPassword(SecureStringUtil.String2SecureStr(txbMPwd.Text), 32, false);
            // same is refreshed only while the password is strong, so a weak password leaves same
            // at its previous value.
            if (legal)
            {
                ComparePasswords();
            }
            this.amT_Lable4.ForeColor = (legal || !okCLicked) ? System.Drawing.SystemColors.ControlText : System.Drawing.Color.Red;
        }

        private void ComparePasswords()
        {
            same = (txbMPwd.Text == txbMPwdConfirm.Text);
            this.amT_Lable5.ForeColor = (same || !okCLicked) ? System.Drawing.SystemColors.ControlText : System.Drawing.Color.Red;
            if (okCLicked)
            {
                // Passing an empty string clears the mismatch error once the entries agree.
                scS_ErrorProvider1.SetError(this.txbMPwdConfirm, 
                    (!same) ?  
                    Localised.PASSWORD_MISMATCH 
                    : string.Empty);
            }
        }

        private void txbMPwdConfirm_TextChanged(object sender, EventArgs e)
        {
            ComparePasswords();
        }
        
        #endregion

        public override String ToString()
        {
            return "ServiceSettingsForm";
        }
        #region Data members

        /// <summary>
        /// Required designer variable.
        /// </summary>
        private IContainer components = null;
        #endregion
    }
}
