/*
 * Collects a target USB drive, a current and a new password, a power policy, a version choice and
 * a user-consent flag, then builds a multiple-systems configuration file and copies it to the
 * drive. The constructor refreshes the drive list and fills both combo boxes. Each text or
 * selection change reruns ValidateData, which recolours labels and decides whether OK is enabled.
 * Clicking OK sets NextButtonClicked, validates, and calls Apply, which asks a Yes/No question,
 * creates the file through ActivatorTableModel and copies it with AccessorUtils.copyBINFile.
 */
using System;
using System.IO;
using System.Drawing;
using System.Windows.Forms;
using ScsStrings.Properties;
using SylaVex.Common;
using SylaVex.DatabaseObjects;
using SylaVex.Model;
using SylaVex.Utils;
using AMT_SW_GUI;

using Gui.Utils;

namespace Gui.Forms
{
    public partial class MultipleSystemsUSBForm : BaseForm
    {
        /// <summary>
        /// Stays false until the first OK click and is never reset. From then on ValidateData
        /// paints invalid fields red and disables OK while the input is invalid.
        /// </summary>
        private bool NextButtonClicked;

        /// <summary>
        /// The event handlers set SelectedDrive and powerPackegeStr as the user picks them. Apply
        /// fills in the passwords, the version flag and the consent value.
        /// </summary>
        private USBData usbData;

        public MultipleSystemsUSBForm()
        {
            InitializeComponent();

            this.HelpID = "4030";
            helpBtnUC1.HelpPath = this.HelpID;

            scS_ErrorProvider1.SetError(txtPassword, Localised.PASSWORD_INFO);

            usbData = new USBData();
            // Refreshes Database.Me.USBDrives, because FillCombobox reads that list.
            Database.Me.UpdateUSBDrives();

            FillCombobox();

            // fill the powerPackages
            foreach (PowerPolicyType powerType in PowerPolicyType.AllPowerPolicies)
            {
                this.cmbxPowerPolicy.Items.Add(powerType);
            }
            // Index 1 picks the second policy and throws if fewer than two exist. Setting it fires
            // cmbxPowerPolicy_SelectedIndexChanged, so powerPackegeStr holds a value even if the
            // user never opens the combo.
            this.cmbxPowerPolicy.SelectedIndex = 1;
        }

        private void CancelBtn_Click(object sender, EventArgs e)
        {
            this.DialogResult = DialogResult.Cancel;
            this.Close();
        }

        private void OKButton_Click(object sender, EventArgs e)
        {
            NextButtonClicked = true;
            // The flag is set first so that this validation paints the errors. Short-circuit
            // evaluation runs Apply only on valid input, and the form closes only on SUCCESS, so
            // CANCELED or ERROR leave it open.
            if (ValidateData() && Apply() == AccessorUtils.OP_STATUS.SUCCESS)
            {
                MessageManager.ShowMessage(Localised.Selected_USB_key_now_ready_to_be_used_for_configuration_, 
                                           Localised.Configuration_USB_Key_Created_Successfully, this);
                this.DialogResult = DialogResult.OK;
                this.Close();
            }
        }

        private AccessorUtils.OP_STATUS Apply()
        {
            
            // save the settings chosen by user
            usbData.NewPassword = SecureStringUtil.String2SecureStr(txtPassword.Text);
            usbData.OldPassword = SecureStringUtil.String2SecureStr(txtOldPassword.Text);
            usbData.AMT7AndUp = rbtnver7.Checked;
            // Unchecked gives NONE. Checked gives ALL whichever version radio button is selected,
            // since both remaining branches assign ALL.
            if (!this.chbxUserConsent.Checked)
            {
                usbData.enableUserConsent = USBData.UserConsent.NONE;
            }
            else if (rbtnver7.Checked)
            {
                usbData.enableUserConsent = USBData.UserConsent.ALL;
            }
            else
            {
                usbData.enableUserConsent = USBData.UserConsent.ALL;
            }

            DialogResult res = MessageManager.ShowQuestionMessage(Localised.DRIVE_INFO_WILL_ERASE_WRNG, Localised.FORMATTING_DRIVE, this);
            if (res == DialogResult.Yes)
            {
                string error = string.Empty;
                // The power policy GUID comes from the stored combo text, the rbtnMBL choice and a
                // fixed version of 6.0.0, whatever the version radio buttons say.
                bool success = new ActivatorTableModel().CreateUSBFileForMultipleSystems(
                    usbData.OldPassword,
                    usbData.NewPassword,
                    Constants.DEFAULT_TLSPSK_FILE_NAME_WITH_TEMP_PATH,
                    //hash and signature are not needed for multiple system creating config file - scs will generate it for all the severals systems
                    PowerPolicyType.StringToGUID(usbData.powerPackegeStr, rbtnMBL.Checked, new SylaVex.DatabaseObjects.Version("6.0.0")),
                    usbData.AMT7AndUp,
                    (int)usbData.enableUserConsent,
                    out error
                );

                if (!success)
                {
                    MessageManager.ShowErrorMessage(Localised.FINISH_USB_FAILURE_HEADER + Environment.NewLine + Localised.Reason__ + error,
                               Localised.OPERATION_STATE_FAILED, this);

                    return AccessorUtils.OP_STATUS.ERROR;
                }
                AccessorUtils.OP_STATUS copyRes = AccessorUtils.OP_STATUS.ERROR;
                // Only ERROR shows a message; any other status from copyBINFile goes back to
                // OKButton_Click unchanged.
                if ((copyRes = AccessorUtils.copyBINFile(usbData)) == AccessorUtils.OP_STATUS.ERROR)
                {
                    MessageManager.ShowErrorMessage(Localised.COPY_CONFIG_FILE_FAILED, Localised.OPERATION_STATE_FAILED, this);
                    return copyRes;
                }

                return copyRes;
            }

            return AccessorUtils.OP_STATUS.CANCELED;
        }
        private void UsbDriveList_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (UsbDriveList.SelectedItem != null)
            {
                // With no selection, usbData keeps the previous drive. ValidateData still tests
                // UsbDriveList.SelectedItem, so OK is gated on the visible selection.
                usbData.SelectedDrive = (DriveInfo)UsbDriveList.SelectedItem;
            }

            ValidateData();
        }

        private bool ValidateCurrentPass()
        {
            // Accepts 1 to 32 characters, with no strength check.
            return !(string.IsNullOrEmpty(txtOldPassword.Text)||txtOldPassword.Text.Length>32);
        }

        private bool ValidateNewPass()
        {
            // Requires at least 8 characters and a pass from IsStrongPassword with the arguments
            // 32 and false.
            return !(string.IsNullOrEmpty(txtPassword.Text) || txtPassword.Text.Length<8
                || !SylaVex.Utils.Utils.IsStrongPassword(SecureStringUtil.String2SecureStr(txtPassword.Text), 32, false));
        }

        private bool ValidateConfirmNewPass()
        {
            // Two empty boxes match, but ValidateNewPass already rejects an empty new password.
            return txtConfirmPassword.Text == txtPassword.Text;
        }

        public bool ValidateData()
        {
            bool isValid = false;
            bool isValidNewPass = ValidateNewPass();
            bool isValidCurrPass = ValidateCurrentPass();
            bool isValidConfirmNewPass = ValidateConfirmNewPass();

            // Example: a drive is selected and the new password is valid, but the confirmation
            // differs, so isValid is false.
            isValid = (UsbDriveList.SelectedItem != null && isValidNewPass && isValidConfirmNewPass && isValidCurrPass);

            scS_Lable5.ForeColor = (NextButtonClicked && (UsbDriveList.SelectedItem == null)) ? Color.Red : SystemColors.ControlText;

            // After the first OK click, the confirmation label is rechecked only when the new
            // password is valid; otherwise it keeps its earlier colour. Before that click, labels
            // are reset to normal only once everything is valid.
            if (NextButtonClicked)
            {
                if (isValidNewPass)
                {
                    lblNewPassword.ForeColor = SystemColors.ControlText;
                    if (!isValidConfirmNewPass)
                    {
                        lblConfirmNewPass.ForeColor = Color.Red;
                        scS_ErrorProvider2.SetError(txtConfirmPassword, Localised.PASSWORD_MISMATCH);
                    }
                    else 
                    {
                        lblConfirmNewPass.ForeColor = SystemColors.ControlText;
                        scS_ErrorProvider2.SetError(txtConfirmPassword, String.Empty);
                    }
                }
                else
                {
                    lblNewPassword.ForeColor = Color.Red;
                }

                amT_Lable2.ForeColor = isValidCurrPass ? SystemColors.ControlText : Color.Red;
            }
            else if (isValid)
            {
                lblNewPassword.ForeColor = lblConfirmNewPass.ForeColor = amT_Lable2.ForeColor = SystemColors.ControlText;
            }

            // OK should be always enabled when user didn't clicked on OK yet to support the errorProvider indication of errors fields
            OKButton.Enabled = isValid || (!NextButtonClicked);
            return isValid;
        }

        private void FillCombobox()
        {
            Cursor.Current = Cursors.WaitCursor;

            // The previous selection is matched by Name, so a refresh keeps the same drive
            // selected while it is still present; otherwise the first drive is chosen.
            DriveInfo lastSelected = (DriveInfo)UsbDriveList.SelectedItem;
            UsbDriveList.Items.Clear();
            UsbDriveList.Text = "";
            foreach (DriveInfo driveInfo in Database.Me.USBDrives)
            {
                UsbDriveList.Items.Add(driveInfo);
                if ((lastSelected != null) && (lastSelected.Name == driveInfo.Name))
                {
                    UsbDriveList.SelectedItem = driveInfo;
                }
            }

            // An empty list leaves nothing selected, which keeps isValid false.
            if (UsbDriveList.Items.Count != 0 && UsbDriveList.SelectedItem == null)
            {
                UsbDriveList.SelectedIndex = 0;
            }

            Cursor.Current = Cursors.Default;
        }
        private void llblrefreshUSBs_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            Database.Me.UpdateUSBDrives();
            this.FillCombobox();
        }

        private void cmbxPowerPolicy_SelectedIndexChanged(object sender, EventArgs e)
        {
            usbData.powerPackegeStr = cmbxPowerPolicy.Text;
        }

        /// <summary>
        /// Recolours its own label after ValidateData even before OK is clicked, so the field shows
        /// red while typing; for example, clearing the box turns amT_Lable2 red.
        /// </summary>
        private void txtOldPassword_TextChanged(object sender, EventArgs e)
        {
            ValidateData();
            amT_Lable2.ForeColor = ValidateCurrentPass() ? SystemColors.ControlText : Color.Red;
        }

        /// <summary>
        /// For example, typing a 5-character password turns lblNewPassword red at once, even though
        /// ValidateData alone would not colour it before the first OK click.
        /// </summary>
        private void txtPassword_TextChanged(object sender, EventArgs e)
        {
            ValidateData();

            lblNewPassword.ForeColor = ValidateNewPass() ? SystemColors.ControlText : Color.Red;
        }

        /// <summary>
        /// Compares against txtPassword on every keystroke, so the label stays red until both texts
        /// are equal.
        /// </summary>
        private void txtConfirmPassword_TextChanged(object sender, EventArgs e)
        {
            ValidateData();

            lblConfirmNewPass.ForeColor = ValidateConfirmNewPass() ? SystemColors.ControlText : Color.Red;
        }

        private void cbxMask_CheckedChanged(object sender, EventArgs e)
        {
            // '\0' shows the text in plain, so checking cbxMask reveals the current password. Only
            // txtOldPassword is affected.
            txtOldPassword.PasswordChar = cbxMask.Checked ? '\0' : '●';
        }
    }
}
