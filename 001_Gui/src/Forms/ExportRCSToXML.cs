using System;
using System.Drawing;
using System.Windows.Forms;
using AMT_SW_GUI;
using ScsStrings.Properties;

namespace Gui.Forms
{
    /// <summary>
    /// Asks where and how a profile of the service is exported to an XML profile file: the file,
    /// client control mode, the service user that the file carries and the file's encryption
    /// password.
    /// </summary>
    public class ExportRCSToXML : ScsControls.BaseForm
    {
        private readonly TextBox txbPath = new TextBox { Width = 260 };
        private readonly CheckBox chbxCCM = new CheckBox { AutoSize = true };
        private readonly TextBox txbUser = new TextBox { Width = 260 };
        private readonly TextBox txbPassword = new TextBox { Width = 260, UseSystemPasswordChar = true };
        private readonly TextBox txbEncryptPassword = new TextBox { Width = 260, UseSystemPasswordChar = true };
        protected readonly TableLayoutPanel fields = new TableLayoutPanel { Dock = DockStyle.Fill, ColumnCount = 2, AutoSize = true, Padding = new Padding(8) };

        public ExportRCSToXML(string profileName)
        {
            Text = Localised.EXPORT_PROFILE;
            FormBorderStyle = FormBorderStyle.FixedDialog;
            StartPosition = FormStartPosition.CenterParent;
            MaximizeBox = MinimizeBox = false;
            AutoSize = true;
            AutoSizeMode = AutoSizeMode.GrowAndShrink;
            txbPath.Text = string.IsNullOrEmpty(profileName) ? string.Empty : profileName + ".xml";
            chbxCCM.Text = Localised.EXPORT_CCM;
            var browse = new Button { Text = "..." , Width = 30 };
            browse.Click += (s, e) =>
            {
                using (var dialog = new SaveFileDialog { Filter = Localised.XML_Files + ScsStrings.Properties.NonLocalised.___xml, FileName = txbPath.Text })
                {
                    if (dialog.ShowDialog(this) == DialogResult.OK)
                        txbPath.Text = dialog.FileName;
                }
            };
            var path = new FlowLayoutPanel { AutoSize = true, Margin = Padding.Empty };
            path.Controls.AddRange(new Control[] { txbPath, browse });
            AddField(Localised.EXPORT_PATH, path);
            AddField(string.Empty, chbxCCM);
            AddField(Localised.EXPORT_USER, txbUser);
            AddField(Localised.EXPORT_PASSWORD, txbPassword);
            AddField(Localised.EXPORT_ENCRYPT_PASSWORD, txbEncryptPassword);
            Controls.Add(fields);
            Shown += (s, e) => AddButtons();
        }

        protected void AddField(string label, Control control)
        {
            fields.Controls.Add(new Label { Text = label, AutoSize = true, Anchor = AnchorStyles.Left });
            fields.Controls.Add(control);
        }

        private void AddButtons()
        {
            var ok = new Button { Text = Localised.OK };
            var cancel = new Button { Text = Localised.Cancel, DialogResult = DialogResult.Cancel };
            ok.Click += (s, e) =>
            {
                if (string.IsNullOrEmpty(Path) || string.IsNullOrEmpty(EncryptPassword) || !Validated())
                {
                    MessageManager.ShowErrorMessage(Localised.INCOMPLETE, Localised.INCOMPLETE_TITLE, this);
                    return;
                }
                DialogResult = DialogResult.OK;
                Close();
            };
            var buttons = new FlowLayoutPanel { AutoSize = true };
            buttons.Controls.AddRange(new Control[] { ok, cancel });
            AddField(string.Empty, buttons);
            AcceptButton = ok;
            CancelButton = cancel;
        }

        /// <summary>
        /// Further checks that a form makes before OK.
        /// </summary>
        protected virtual bool Validated()
        {
            return true;
        }

        public string Path
        {
            get { return txbPath.Text.Trim(); }
        }

        public bool CCM
        {
            get { return chbxCCM.Checked; }
        }

        public string User
        {
            get { return txbUser.Text.Trim(); }
        }

        public string Password
        {
            get { return txbPassword.Text; }
        }

        public string EncryptPassword
        {
            get { return txbEncryptPassword.Text; }
        }
    }

    /// <summary>
    /// The export of a profile that requests certificates or integrates with Active Directory: it
    /// also asks for the domain user that does so, or to use the service's credentials.
    /// </summary>
    public class ExportRCSToXMLWithUser : ExportRCSToXML
    {
        private readonly CheckBox chbxUseRCS = new CheckBox { AutoSize = true };
        private readonly TextBox txbDomainUser = new TextBox { Width = 260 };
        private readonly TextBox txbDomainPassword = new TextBox { Width = 260, UseSystemPasswordChar = true };

        public ExportRCSToXMLWithUser()
            : base(string.Empty)
        {
            chbxUseRCS.Text = Localised.EXPORT_USE_RCS_CREDENTIALS;
            chbxUseRCS.CheckedChanged += (s, e) => txbDomainUser.Enabled = txbDomainPassword.Enabled = !chbxUseRCS.Checked;
            AddField(string.Empty, chbxUseRCS);
            AddField(Localised.EXPORT_DOMAIN_USER, txbDomainUser);
            AddField(Localised.EXPORT_DOMAIN_PASSWORD, txbDomainPassword);
        }

        protected override bool Validated()
        {
            return UseRCSCredentials || !string.IsNullOrEmpty(DomainUser);
        }

        public bool UseRCSCredentials
        {
            get { return chbxUseRCS.Checked; }
        }

        public string DomainUser
        {
            get { return txbDomainUser.Text.Trim(); }
        }

        public string DomainUserPassword
        {
            get { return txbDomainPassword.Text; }
        }
    }
}
