/*
 * A modal dialog that shows a password in a read-only text box and lets a checkbox switch between
 * plain text and masked display.
 */
using Gui.Properties;
using SylaVex;
using SylaVex.DatabaseObjects;
using ScsControls;
using System;
using System.Windows.Forms;
using System.Resources;
using System.Security;
using SylaVex.Utils;

namespace Gui.Forms
{
    public partial class ViewPassword : BaseForm
    {
        public ViewPassword(SecureString password)
        {
            InitializeComponent();
            txbPassword.Text = SecureStringUtil.SecureStr2String(password);
        }

        public FileBasedTrustedRoot TR { get; private set; }

        private void btnOk_Click(object sender, EventArgs e)
        {
            DialogResult = DialogResult.OK;
            Close();
        }

        private void cbxMaskAdmin_CheckedChanged(object sender, EventArgs e)
        {
            // '\0' turns masking off, so a checked box shows the plain text and an unchecked box
            // shows '●' characters.
            txbPassword.PasswordChar = cbxMaskAdmin.Checked ? '\0' : '●';
        }
    }
}
