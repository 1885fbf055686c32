/*
 * A dialog for entering or editing one server entry: name or IP, listening port, CN, and either
 * certificate or digest (username and password) client authentication. It also shows and edits the
 * trusted root list of the work-in-progress profile. The constructor fills the fields from the
 * passed MPS. Every input handler then calls ValidateInput, which checks all fields plus name/port
 * clashes with the profile's other entries, and colours the labels. OK validates and then runs
 * Apply, which builds a new MPS that callers read through the MPS property.
 */
using System;
using System.Drawing;
using System.Security.Cryptography.X509Certificates;
using System.Windows.Forms;
using Gui.Forms;
using SylaVex.DatabaseObjects;
using SylaVex.Utils;
using AMT_SW_GUI;
using Gui.Utils;

namespace Gui.Forms
{
    using Utils = SylaVex.Utils.Utils;

    public class MPSForm : BaseForm
    {
        /// <summary>
        /// Gates red label colouring in colorByValidation. It starts true when the profile is not
        /// Valid, so errors show at once; otherwise it becomes true at the first OK click.
        /// </summary>
        private bool okPressedOnce;
        /// <summary>
        /// The MPS passed in, excluded from the duplicate check in ValidateInput. Apply replaces it
        /// with the newly built object.
        /// </summary>
        private MPS oldMps;
        /// <summary>
        /// False while the constructor runs, so rbtnCertificateAuth_CheckedChanged skips
        /// SetPageFieldsEnabling until the constructor has called Init and made that call itself.
        /// </summary>
        private bool done;

        private System.ComponentModel.IContainer components;
        private AMT_SW_GUI.AMT_OuterButton CancelBtn;
        private AMT_SW_GUI.AMT_OuterButton OkBtn;
        private AMT_SW_GUI.AMT_Lable label2;
        private System.Windows.Forms.TextBox ServerName;
        private AMT_SW_GUI.AMT_Lable label1;
        private AMT_SW_GUI.AMT_Lable lblCN;
        private System.Windows.Forms.TextBox txbCN;
        private System.Windows.Forms.NumericUpDown ServerPort;
        private Gui.Utils.SCS_ErrorProvider InfoProvider;
        private System.Windows.Forms.Label label9;
        private System.Windows.Forms.Label label10;
        private AMT_SW_GUI.AMT_Lable scS_Lable1;
        private AMT_SW_GUI.AMT_RadioButton rbtnDigest;
        private AMT_SW_GUI.AMT_RadioButton rbtnCertificateAuth;
        private System.Windows.Forms.Label label6;
        private System.Windows.Forms.TextBox txbPassword;
        private AMT_SW_GUI.AMT_Lable scS_Lable5;
        private System.Windows.Forms.TextBox txbUsername;
        private AMT_SW_GUI.AMT_Lable scS_Lable4;
        private AMT_SW_GUI.AMT_InnerButton ViewCertBtn;
        private AMT_SW_GUI.AMT_InnerButton btnEditTRList;
        private System.Windows.Forms.ListBox lbxTrustRoots;
        private AMT_SW_GUI.AMT_Lable label4;
        private AMT_SW_GUI.AMT_CheckBox cbxMask;
        private System.Windows.Forms.ToolTip toolTip1;
        private Gui.Utils.CertGenPropsControl certGenPropsControl1;
        private AMT_SW_GUI.AMT_Lable scS_Lable6;
        private System.Windows.Forms.Panel panelContainer;
        private Gui.Controls.HelpBtnUC helpBtnUC1;
        private System.Windows.Forms.Label label5;
        private System.Windows.Forms.Label label3;

        public MPSForm(MPS mps, bool isNew)
        {
            InitializeComponent();
            HelpID = "5065";
            helpBtnUC1.HelpPath = HelpID;
            done = false;
            InfoProvider.SetError(txbPassword, ScsStrings.Properties.Localised.PASSWORD_INFO);

            okPressedOnce = !Program.WizardFlow.WIPProfile.Valid;
			
            oldMps = mps;
            // With a null mps the fields keep their designer defaults (port 80).
            // certGenPropsControl1 is then never initialised or subscribed, so its validity
            // changes do not trigger validation.
            if (mps != null)
            {
                XMLFileProfile xmlProf = Program.WizardFlow.WIPProfile as XMLFileProfile;

                // && binds tighter than ||. An existing entry gets certificate auth only if its
                // saved type is CERTIFICATE. A new entry gets it unless Database.Me.Workgroup is
                // true; e.g. isNew true and Workgroup false checks certificate.
                rbtnCertificateAuth.Checked = mps.ClientAuthenticationType == MPS.AuthType.CERTIFICATE && !isNew || isNew && !Database.Me.Workgroup;
                rbtnDigest.Checked = !rbtnCertificateAuth.Checked;

                /* populate */
                ServerName.Text = oldMps.ServerNameOrIP;
                // NumericUpDown throws ArgumentOutOfRangeException if the stored port is outside
                // its 1..65535 range.
                ServerPort.Value = (decimal) oldMps.ListeningPort;
                txbCN.Text = oldMps.MPS_CN;
                // Setting ServerName.Text above already ran FQDNIPChanged. This line overrides it
                // so the CN box stays disabled for new entries even when the name is an IP.
                txbCN.Enabled = !isNew && Utils.ValidateIP(ServerName.Text);
                if (oldMps.ClientAuthenticationType == MPS.AuthType.DIGEST)
                {
                    // Credentials are loaded only for digest entries; certificate entries leave
                    // both boxes empty.
                    txbPassword.Text = SecureStringUtil.SecureStr2String(oldMps.Password);
                    txbUsername.Text = oldMps.UserName;
                }

                FillServerCertsCombo();
                // Called directly to sync control enabling with the chosen radio button, because
                // setting Checked raises no event when the value does not change.
                rbtnCertificateAuth_CheckedChanged(null, null);

                certGenPropsControl1.Init(mps.CertGenProps, allowStandAloneCA: false);
                certGenPropsControl1.initializing = false;
                certGenPropsControl1.SetPageFieldsEnabling(true, xmlProf == null);
                // Subscribed after Init so validity events raised while initialising do not run
                // ValidateInput.
                certGenPropsControl1.OnValidityChanged += certGenPropsControl1_OnValidityChanged;
            }

            done = true;
        }

        private void certGenPropsControl1_OnValidityChanged()
        {
            ValidateInput();
        }


        #region Private methods

        /// <summary>
        /// Populates the trusted roots list
        /// </summary>
        private void FillServerCertsCombo()
        {
            lbxTrustRoots.Items.Clear();
            foreach (DisplayCertificate cert in Program.WizardFlow.WIPProfile.TrustedRootCertificates)
                lbxTrustRoots.Items.Add(cert);

            // List items are shown by their FileLocation property.
            lbxTrustRoots.DisplayMember = "FileLocation";
        }

        #endregion Private methods

        #region Button events

        /// <summary>
        /// Closes the dialog - closes it.
        /// </summary>
        private void CancelBtn_Click(object sender, EventArgs e)
        {
            DialogResult = DialogResult.Cancel;
            Close();
        }

        /// <summary>
        /// Ok button action.
        /// </summary>
        private void OkBtn_Click(object sender, EventArgs e)
        {
            // Set before validating so colorByValidation marks every invalid field red from this
            // click onward.
            okPressedOnce = true;
            certGenPropsControl1.liveValidation = true;
            if (!ValidateInput())
            {
                MessageManager.ShowMessage(ScsStrings.Properties.Localised.INCOMPLETE, ScsStrings.Properties.Localised.INCOMPLETE_TITLE, this);
                return;
            }
            else
            {
                // The dialog closes with OK only when Apply returns true; the new entry is then
                // read through the MPS property.
                if (Apply())
                {
                    DialogResult = DialogResult.OK;
                    Close();
                }
            }

        }


        #endregion Button events

        #region Validation

        /// <summary>
        /// Mirrors the checks in ValidateInput label by label; a rule changed in one place must be
        /// changed in the other. For example, after OK with digest selected and an empty username,
        /// scS_Lable4 turns red.
        /// </summary>
        private void colorByValidation()
        {
            label2.ForeColor = okPressedOnce && string.IsNullOrEmpty(ServerPort.Text) ? Color.Red : SystemColors.ControlText;
            /* stupid hardcoded error threshold for trust roots */
            label4.ForeColor = okPressedOnce && lbxTrustRoots.Items.Count <= 0 ? Color.Red : SystemColors.ControlText;
            // Red when the name is empty or is neither a valid FQDN nor a valid IP.
            label1.ForeColor = okPressedOnce && ((!Utils.ValidateFQDN(ServerName.Text, true) && !Utils.ValidateIP(ServerName.Text)) || string.IsNullOrEmpty(ServerName.Text)) ? Color.Red : SystemColors.ControlText;
            scS_Lable4.ForeColor = okPressedOnce && rbtnDigest.Checked && (string.IsNullOrEmpty(txbUsername.Text) || !Utils.ValidateUserNameNonAlphaNumeric(txbUsername.Text)) ? Color.Red : SystemColors.ControlText;
            scS_Lable5.ForeColor = okPressedOnce && rbtnDigest.Checked && (string.IsNullOrEmpty(txbPassword.Text) || !Utils.IsStrongPassword(SecureStringUtil.String2SecureStr(txbPassword.Text), 32, false)) ? Color.Red : SystemColors.ControlText;
            // A CN is required only when the server is given as an IP address.
            lblCN.ForeColor = okPressedOnce && Utils.ValidateIP(ServerName.Text) && string.IsNullOrEmpty(txbCN.Text) ? Color.Red : SystemColors.ControlText;

        }

        /// <summary>
        /// Checks whether all data provided - and input fields formated as required - does not validate not existing CAs, certificates and trust roots
        /// </summary>
        /// <returns>true iff all data has been correctly provided.</returns>
        public bool ValidateInput()
        {
            // Every check runs without an early return, so the duplicate-label update and
            // colorByValidation happen on each call.
            bool putOnForm = true;

            // Text can be empty after the user clears the box, while Value still holds the last
            // committed number.
            if (string.IsNullOrEmpty(ServerPort.Text))
            {
                putOnForm = false;
            }

            /* stupid hardcoded error threshold for trust roots */
            if (lbxTrustRoots.Items.Count <= 0)
            {
                putOnForm = false;
            }

            if (!Utils.ValidateFQDN(ServerName.Text, true) && !Utils.ValidateIP(ServerName.Text) || string.IsNullOrEmpty(ServerName.Text))
            {
                putOnForm = false;
            }

            // Credentials are checked only in digest mode; certificate mode relies on
            // certGenPropsControl1.Valid below.
            if (rbtnDigest.Checked)
            {
                if (string.IsNullOrEmpty(txbUsername.Text) || !Utils.ValidateUserNameNonAlphaNumeric(txbUsername.Text)
                    || string.IsNullOrEmpty(txbPassword.Text) || !Utils.IsStrongPassword(SecureStringUtil.String2SecureStr(txbPassword.Text), 32, false))
                {
                    putOnForm = false;
                }
            }

            if (Utils.ValidateIP(ServerName.Text) && string.IsNullOrEmpty(txbCN.Text))
            {
                putOnForm = false;
            }

            // Flags a clash when another profile entry has exactly the same name text
            // (case-sensitive ==) and port. E.g. "host1" on port 80 already stored and typed again
            // is rejected. Excluding oldMps via Equals lets an edited entry keep its own values.
            foreach (var mps in Program.WizardFlow.WIPProfile.MPSs)
            {
                if (mps.ServerNameOrIP == ServerName.Text)
                    if (mps.ListeningPort.ToString() == ServerPort.Text && !mps.Equals(oldMps))
                    {
                        scS_Lable6.ForeColor = okPressedOnce ? Color.Red : SystemColors.ControlText ;
                        putOnForm = false;
                        break;
                    }
                // Runs for each non-clashing entry, resetting the label. On a clash the loop
                // breaks before this, so the red colour stays.
                scS_Lable6.ForeColor = SystemColors.ControlText;
            }
			
			colorByValidation();
            // The certificate control's validity is required even when digest auth is selected.
            return putOnForm && certGenPropsControl1.Valid;
        }
        #endregion Validation

        #region Button events

        /// <summary>
        /// Displayes a certificate dialog for selected trust root.
        /// </summary>
        private void ViewCertBtn_Click(object sender, EventArgs e)
        {
            if (lbxTrustRoots.SelectedIndex != -1)
            {
                // lbxTrustRoots_SelectedIndexChanged enables this button only for
                // DisplayCertificate items, so the cast matches.
                var certificate = (DisplayCertificate)lbxTrustRoots.SelectedItem;
                Cursor.Current = Cursors.WaitCursor; // looks more responsive this way!
                X509Certificate2UI.DisplayCertificate(certificate, Handle);
                Cursor.Current = Cursors.Default;
            }
        }

        /// <summary>
        /// Creates a new provisioning server with all the data input to the form.
        /// </summary>
        private bool Apply()
        {
            /* create */
            MPS mps = new MPS();
            /* assign form-supplied values */
            mps.ServerNameOrIP = ServerName.Text;
            // Apply fills a fresh MPS instead of changing the passed one, setting only the fields
            // of the chosen auth type. Certificate entries get no credentials and digest entries
            // get no CertGenProps.
            mps.MPS_CN = txbCN.Text;
            mps.ListeningPort = Convert.ToUInt32(ServerPort.Value);
            mps.ClientAuthenticationType = rbtnCertificateAuth.Checked ? MPS.AuthType.CERTIFICATE : MPS.AuthType.DIGEST;
            if (rbtnCertificateAuth.Checked)
            {
                mps.CertGenProps = certGenPropsControl1.CertGenProps;
            }
            else
            {
                mps.UserName = txbUsername.Text;
                mps.Password = SecureStringUtil.String2SecureStr(txbPassword.Text);
            }

            oldMps = mps;
            /* return */

            return true;
        }


        #endregion Button events

        #region Properties

        /// <summary>
        /// Read only.
        /// </summary>
        public MPS MPS { get { return oldMps; } }

        #endregion Properties

        #region Events 

        /// <summary>
        /// Validate input due to FQDN or IP address changing.
        /// </summary>
        private void FQDNIPChanged(object sender, EventArgs e)
        {
            // The CN box is enabled whenever the name parses as an IP, for new and existing
            // entries alike.
            txbCN.Enabled = Utils.ValidateIP(ServerName.Text);
            ValidateInput();
        }

        /// <summary>
        /// Validate input on changed CN
        /// </summary>
        private void txbCN_TextChanged(object sender, EventArgs e)
        {
            ValidateInput();
        }

        // prevent '-' for port numbers
        private void ServerPort_KeyUp(object sender, KeyEventArgs e)
        {
            // Clamps the typed value into range, then revalidates on every key release so an
            // emptied box is caught while typing.
            if (ServerPort.Value > 65535)
            {
                ServerPort.Value = 65535;
            }
            if (ServerPort.Value < 0)
            {
                ServerPort.Value = 0;
            }
            ValidateInput();
        }

        /// <summary>
        /// Spin-button and committed changes revalidate here.
        /// </summary>
        private void ServerPort_ValueChanged(object sender, EventArgs e)
        {
            ValidateInput();
        }
        #endregion Events

        private void rbtnCertificateAuth_CheckedChanged(object sender, EventArgs e)
        {
            // Digest controls are enabled only in digest mode and the certificate control only in
            // certificate mode.
            cbxMask.Enabled = txbUsername.Enabled = txbPassword.Enabled = scS_Lable5.Enabled = scS_Lable4.Enabled = rbtnDigest.Checked; ;
            certGenPropsControl1.Enabled = rbtnCertificateAuth.Checked;

            XMLFileProfile xmlProf = Program.WizardFlow.WIPProfile as XMLFileProfile;

            if (rbtnCertificateAuth.Checked && done)
                certGenPropsControl1.SetPageFieldsEnabling(true, xmlProf == null);
        }

        private void rbtnDigest_CheckedChanged(object sender, EventArgs e)
        {
            // Keeps the two buttons exclusive; setting rbtnCertificateAuth raises its handler,
            // which updates the enabling.
            rbtnCertificateAuth.Checked = !rbtnDigest.Checked;
        }

        /// <summary>
        /// The exact type comparison means subclasses of DisplayCertificate do not enable the view
        /// button.
        /// </summary>
        private void lbxTrustRoots_SelectedIndexChanged(object sender, EventArgs e)
        {
            // only certificates can be viewed.
            ViewCertBtn.Enabled = lbxTrustRoots.SelectedItem != null && lbxTrustRoots.SelectedItem.GetType() == typeof(DisplayCertificate);
        }

        private void txbUsername_TextChanged(object sender, EventArgs e)
        {
            ValidateInput();
        }

        private void txbPassword_TextChanged(object sender, EventArgs e)
        {
            ValidateInput();
        }


        /// <summary>
        /// Invokes TrustRootEditorDialog.
        /// <remarks>List of trused roots is a 'by ref' kind of a variable.</remarks>
        /// </summary>
        private void btnEditTRList_Click(object sender, EventArgs e)
        {
            // The editor gets the profile's own collection. After OK the list box is reloaded from
            // it and revalidated, since an empty list fails validation; after Cancel the list box
            // is left untouched.
            using (TrustedRootsEditorForm di = new TrustedRootsEditorForm(Program.WizardFlow.WIPProfile.TrustedRootCertificates))
            {
                if (di.ShowDialog() == DialogResult.OK)
                {
                    FillServerCertsCombo();
                    ValidateInput();
                }
            }
        }

        private void cbxMask_CheckedChanged(object sender, EventArgs e)
        {
            // '\0' turns masking off, so a checked box shows the password as plain text.
            txbPassword.PasswordChar = cbxMask.Checked ? '\0' : '●';
        }


        private void lbxTrustRoots_MouseMove(object sender, MouseEventArgs e)
        {
            Point mousepoint = new Point(e.X, e.Y);
            int index = lbxTrustRoots.IndexFromPoint(mousepoint);
            // IndexFromPoint returns -1 outside any item; only FileBasedTrustedRoot items get a
            // tooltip.
            if (index < lbxTrustRoots.Items.Count && index >= 0 && lbxTrustRoots.Items[index] is FileBasedTrustedRoot)
            {
                string filepathmsg = ((FileBasedTrustedRoot)lbxTrustRoots.Items[index]).FileLocation;
                // Each mouse move over the same item alternates between setting the path tooltip
                // and clearing it.
                if (toolTip1.GetToolTip(lbxTrustRoots) != filepathmsg)
                    toolTip1.SetToolTip(lbxTrustRoots, filepathmsg);
                else
                    toolTip1.SetToolTip(lbxTrustRoots, "");
            }
        }

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            // components owns the designer-created components that were constructed with
            // this.components.
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        /// <summary>
        /// Designer layout and wiring. ServerPort is limited to 1..65535 with default 80, and each
        /// input's change event is hooked to a handler that reruns ValidateInput.
        /// certGenPropsControl1 starts with initializing true and liveValidation false; the
        /// constructor and OkBtn_Click change both later.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(MPSForm));
            this.ServerName = new System.Windows.Forms.TextBox();
            this.txbCN = new System.Windows.Forms.TextBox();
            this.lblCN = new AMT_SW_GUI.AMT_Lable(this.components);
            this.label2 = new AMT_SW_GUI.AMT_Lable(this.components);
            this.label1 = new AMT_SW_GUI.AMT_Lable(this.components);
            this.OkBtn = new AMT_SW_GUI.AMT_OuterButton(this.components);
            this.CancelBtn = new AMT_SW_GUI.AMT_OuterButton(this.components);
            this.ServerPort = new System.Windows.Forms.NumericUpDown();
            this.InfoProvider = new Gui.Utils.SCS_ErrorProvider(this.components);
            this.txbPassword = new System.Windows.Forms.TextBox();
            this.scS_Lable6 = new AMT_SW_GUI.AMT_Lable(this.components);
            this.label9 = new System.Windows.Forms.Label();
            this.label10 = new System.Windows.Forms.Label();
            this.scS_Lable1 = new AMT_SW_GUI.AMT_Lable(this.components);
            this.label6 = new System.Windows.Forms.Label();
            this.rbtnCertificateAuth = new AMT_SW_GUI.AMT_RadioButton(this.components);
            this.rbtnDigest = new AMT_SW_GUI.AMT_RadioButton(this.components);
            this.txbUsername = new System.Windows.Forms.TextBox();
            this.scS_Lable4 = new AMT_SW_GUI.AMT_Lable(this.components);
            this.scS_Lable5 = new AMT_SW_GUI.AMT_Lable(this.components);
            this.ViewCertBtn = new AMT_SW_GUI.AMT_InnerButton(this.components);
            this.btnEditTRList = new AMT_SW_GUI.AMT_InnerButton(this.components);
            this.lbxTrustRoots = new System.Windows.Forms.ListBox();
            this.label4 = new AMT_SW_GUI.AMT_Lable(this.components);
            this.cbxMask = new AMT_SW_GUI.AMT_CheckBox(this.components);
            this.toolTip1 = new System.Windows.Forms.ToolTip(this.components);
            this.certGenPropsControl1 = new Gui.Utils.CertGenPropsControl();
            this.panelContainer = new System.Windows.Forms.Panel();
            this.label5 = new System.Windows.Forms.Label();
            this.label3 = new System.Windows.Forms.Label();
            this.helpBtnUC1 = new Gui.Controls.HelpBtnUC();
            ((System.ComponentModel.ISupportInitialize)(this.ServerPort)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.InfoProvider)).BeginInit();
            this.panelContainer.SuspendLayout();
            this.SuspendLayout();
            // 
            // ServerName
            // 
            resources.ApplyResources(this.ServerName, "ServerName");
            this.ServerName.Name = "ServerName";
            this.ServerName.TextChanged += new System.EventHandler(this.FQDNIPChanged);
            // 
            // txbCN
            // 
            resources.ApplyResources(this.txbCN, "txbCN");
            this.txbCN.Name = "txbCN";
            this.txbCN.TextChanged += new System.EventHandler(this.txbCN_TextChanged);
            // 
            // lblCN
            // 
            resources.ApplyResources(this.lblCN, "lblCN");
            this.lblCN.BackColor = System.Drawing.Color.FromArgb(250, 249, 249);
            this.InfoProvider.SetError(this.lblCN, resources.GetString("lblCN.Error"));
            this.lblCN.Name = "lblCN";
            // 
            // label2
            // 
            resources.ApplyResources(this.label2, "label2");
            this.label2.BackColor = System.Drawing.Color.FromArgb(250, 249, 249);
            this.label2.Name = "label2";
            // 
            // label1
            // 
            resources.ApplyResources(this.label1, "label1");
            this.label1.BackColor = System.Drawing.Color.FromArgb(250, 249, 249);
            this.label1.Name = "label1";
            // 
            // OkBtn
            // 
            this.OkBtn.BackColor = System.Drawing.Color.Transparent;
            resources.ApplyResources(this.OkBtn, "OkBtn");
            this.OkBtn.FlatAppearance.BorderSize = 0;
            this.OkBtn.FlatAppearance.MouseDownBackColor = System.Drawing.Color.Transparent;
            this.OkBtn.FlatAppearance.MouseOverBackColor = System.Drawing.Color.Transparent;
            this.OkBtn.ForeColor = System.Drawing.Color.FromArgb(0, 59, 108);
            this.OkBtn.Name = "OkBtn";
            this.OkBtn.UseVisualStyleBackColor = true;
            this.OkBtn.Click += new System.EventHandler(this.OkBtn_Click);
            // 
            // CancelBtn
            // 
            this.CancelBtn.BackColor = System.Drawing.Color.Transparent;
            resources.ApplyResources(this.CancelBtn, "CancelBtn");
            this.CancelBtn.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.CancelBtn.FlatAppearance.BorderSize = 0;
            this.CancelBtn.FlatAppearance.MouseDownBackColor = System.Drawing.Color.Transparent;
            this.CancelBtn.FlatAppearance.MouseOverBackColor = System.Drawing.Color.Transparent;
            this.CancelBtn.ForeColor = System.Drawing.Color.FromArgb(0, 59, 108);
            this.CancelBtn.Name = "CancelBtn";
            this.CancelBtn.UseVisualStyleBackColor = true;
            this.CancelBtn.Click += new System.EventHandler(this.CancelBtn_Click);
            // 
            // ServerPort
            // 
            resources.ApplyResources(this.ServerPort, "ServerPort");
            this.ServerPort.Maximum = new decimal(new int[] {
            65535,
            0,
            0,
            0});
            this.ServerPort.Minimum = new decimal(new int[] {
            1,
            0,
            0,
            0});
            this.ServerPort.Name = "ServerPort";
            this.ServerPort.Value = new decimal(new int[] {
            80,
            0,
            0,
            0});
            this.ServerPort.ValueChanged += new System.EventHandler(this.ServerPort_ValueChanged);
            this.ServerPort.KeyUp += new System.Windows.Forms.KeyEventHandler(this.ServerPort_KeyUp);
            // 
            // InfoProvider
            // 
            this.InfoProvider.BlinkStyle = System.Windows.Forms.ErrorBlinkStyle.NeverBlink;
            this.InfoProvider.ContainerControl = this;
            resources.ApplyResources(this.InfoProvider, "InfoProvider");
            // 
            // txbPassword
            // 
            this.InfoProvider.SetError(this.txbPassword, resources.GetString("txbPassword.Error"));
            this.InfoProvider.SetIconAlignment(this.txbPassword, ((System.Windows.Forms.ErrorIconAlignment)(resources.GetObject("txbPassword.IconAlignment"))));
            resources.ApplyResources(this.txbPassword, "txbPassword");
            this.txbPassword.Name = "txbPassword";
            this.txbPassword.TextChanged += new System.EventHandler(this.txbPassword_TextChanged);
            // 
            // scS_Lable6
            // 
            resources.ApplyResources(this.scS_Lable6, "scS_Lable6");
            this.scS_Lable6.BackColor = System.Drawing.Color.FromArgb(250, 249, 249);
            this.InfoProvider.SetError(this.scS_Lable6, resources.GetString("scS_Lable6.Error"));
            this.scS_Lable6.Name = "scS_Lable6";
            // 
            // label9
            // 
            resources.ApplyResources(this.label9, "label9");
            this.label9.BackColor = System.Drawing.Color.FromArgb(250, 249, 249);
            this.label9.ForeColor = System.Drawing.Color.FromArgb(31, 112, 176);
            this.label9.Name = "label9";
            // 
            // label10
            // 
            resources.ApplyResources(this.label10, "label10");
            this.label10.BackColor = System.Drawing.Color.FromArgb(250, 249, 249);
            this.label10.ForeColor = System.Drawing.Color.FromArgb(31, 112, 176);
            this.label10.Name = "label10";
            // 
            // scS_Lable1
            // 
            this.scS_Lable1.BackColor = System.Drawing.Color.FromArgb(250, 249, 249);
            resources.ApplyResources(this.scS_Lable1, "scS_Lable1");
            this.scS_Lable1.ForeColor = System.Drawing.Color.FromArgb(31, 112, 176);
            this.scS_Lable1.Name = "scS_Lable1";
            // 
            // label6
            // 
            resources.ApplyResources(this.label6, "label6");
            this.label6.BackColor = System.Drawing.Color.FromArgb(250, 249, 249);
            this.label6.ForeColor = System.Drawing.Color.FromArgb(31, 112, 176);
            this.label6.Name = "label6";
            // 
            // rbtnCertificateAuth
            // 
            resources.ApplyResources(this.rbtnCertificateAuth, "rbtnCertificateAuth");
            this.rbtnCertificateAuth.BackColor = System.Drawing.Color.White;
            this.rbtnCertificateAuth.Name = "rbtnCertificateAuth";
            this.rbtnCertificateAuth.TabStop = true;
            this.rbtnCertificateAuth.UseVisualStyleBackColor = true;
            this.rbtnCertificateAuth.CheckedChanged += new System.EventHandler(this.rbtnCertificateAuth_CheckedChanged);
            // 
            // rbtnDigest
            // 
            resources.ApplyResources(this.rbtnDigest, "rbtnDigest");
            this.rbtnDigest.BackColor = System.Drawing.Color.White;
            this.rbtnDigest.Name = "rbtnDigest";
            this.rbtnDigest.TabStop = true;
            this.rbtnDigest.UseVisualStyleBackColor = true;
            this.rbtnDigest.CheckedChanged += new System.EventHandler(this.rbtnDigest_CheckedChanged);
            // 
            // txbUsername
            // 
            resources.ApplyResources(this.txbUsername, "txbUsername");
            this.txbUsername.Name = "txbUsername";
            this.txbUsername.TextChanged += new System.EventHandler(this.txbUsername_TextChanged);
            // 
            // scS_Lable4
            // 
            resources.ApplyResources(this.scS_Lable4, "scS_Lable4");
            this.scS_Lable4.BackColor = System.Drawing.Color.FromArgb(250, 249, 249);
            this.scS_Lable4.Name = "scS_Lable4";
            // 
            // scS_Lable5
            // 
            resources.ApplyResources(this.scS_Lable5, "scS_Lable5");
            this.scS_Lable5.BackColor = System.Drawing.Color.FromArgb(250, 249, 249);
            this.scS_Lable5.Name = "scS_Lable5";
            // 
            // ViewCertBtn
            // 
            this.ViewCertBtn.BackColor = System.Drawing.Color.White;
            resources.ApplyResources(this.ViewCertBtn, "ViewCertBtn");
            this.ViewCertBtn.CanBeWide = false;
            this.ViewCertBtn.FlatAppearance.BorderSize = 0;
            this.ViewCertBtn.FlatAppearance.MouseDownBackColor = System.Drawing.Color.White;
            this.ViewCertBtn.FlatAppearance.MouseOverBackColor = System.Drawing.Color.White;
            this.ViewCertBtn.ForeColor = System.Drawing.Color.FromArgb(0, 59, 108);
            this.ViewCertBtn.Name = "ViewCertBtn";
            this.ViewCertBtn.UseVisualStyleBackColor = true;
            this.ViewCertBtn.Click += new System.EventHandler(this.ViewCertBtn_Click);
            // 
            // btnEditTRList
            // 
            this.btnEditTRList.BackColor = System.Drawing.Color.White;
            resources.ApplyResources(this.btnEditTRList, "btnEditTRList");
            this.btnEditTRList.CanBeWide = false;
            this.btnEditTRList.FlatAppearance.BorderSize = 0;
            this.btnEditTRList.FlatAppearance.MouseDownBackColor = System.Drawing.Color.White;
            this.btnEditTRList.FlatAppearance.MouseOverBackColor = System.Drawing.Color.White;
            this.btnEditTRList.ForeColor = System.Drawing.Color.FromArgb(0, 59, 108);
            this.btnEditTRList.Name = "btnEditTRList";
            this.btnEditTRList.UseVisualStyleBackColor = true;
            this.btnEditTRList.Click += new System.EventHandler(this.btnEditTRList_Click);
            // 
            // lbxTrustRoots
            // 
            this.lbxTrustRoots.FormattingEnabled = true;
            resources.ApplyResources(this.lbxTrustRoots, "lbxTrustRoots");
            this.lbxTrustRoots.Name = "lbxTrustRoots";
            this.lbxTrustRoots.TabStop = false;
            this.lbxTrustRoots.SelectedIndexChanged += new System.EventHandler(this.lbxTrustRoots_SelectedIndexChanged);
            this.lbxTrustRoots.MouseMove += new System.Windows.Forms.MouseEventHandler(this.lbxTrustRoots_MouseMove);
            // 
            // label4
            // 
            resources.ApplyResources(this.label4, "label4");
            this.label4.BackColor = System.Drawing.Color.FromArgb(250, 249, 249);
            this.label4.MaximumSize = new System.Drawing.Size(510, 0);
            this.label4.Name = "label4";
            // 
            // cbxMask
            // 
            resources.ApplyResources(this.cbxMask, "cbxMask");
            this.cbxMask.BackColor = System.Drawing.Color.White;
            this.cbxMask.Name = "cbxMask";
            this.cbxMask.UseVisualStyleBackColor = true;
            this.cbxMask.CheckedChanged += new System.EventHandler(this.cbxMask_CheckedChanged);
            // 
            // certGenPropsControl1
            // 
            this.certGenPropsControl1.AllowNoCert = false;
            this.certGenPropsControl1.BackColor = System.Drawing.Color.FromArgb(250, 249, 249);
            this.certGenPropsControl1.clientUsage = true;
            this.certGenPropsControl1.cmbxCAsEnabled = true;
            this.certGenPropsControl1.cmbxTemplatesEnabled = true;
            resources.ApplyResources(this.certGenPropsControl1, "certGenPropsControl1");
            this.certGenPropsControl1.initializing = true;
            this.certGenPropsControl1.lblServerCertificateTemplate = "Client Certificate Template:";
            this.certGenPropsControl1.liveValidation = false;
            this.certGenPropsControl1.Name = "certGenPropsControl1";
            this.certGenPropsControl1.serverUsage = false;
            // 
            // panelContainer
            // 
            resources.ApplyResources(this.panelContainer, "panelContainer");
            this.panelContainer.BackColor = System.Drawing.Color.FromArgb(250, 249, 249);
            this.panelContainer.Controls.Add(this.label6);
            this.panelContainer.Controls.Add(this.label5);
            this.panelContainer.Controls.Add(this.label10);
            this.panelContainer.Controls.Add(this.label3);
            this.panelContainer.Controls.Add(this.scS_Lable6);
            this.panelContainer.Controls.Add(this.certGenPropsControl1);
            this.panelContainer.Controls.Add(this.cbxMask);
            this.panelContainer.Controls.Add(this.ViewCertBtn);
            this.panelContainer.Controls.Add(this.btnEditTRList);
            this.panelContainer.Controls.Add(this.lbxTrustRoots);
            this.panelContainer.Controls.Add(this.label4);
            this.panelContainer.Controls.Add(this.txbPassword);
            this.panelContainer.Controls.Add(this.scS_Lable5);
            this.panelContainer.Controls.Add(this.txbUsername);
            this.panelContainer.Controls.Add(this.scS_Lable4);
            this.panelContainer.Controls.Add(this.rbtnDigest);
            this.panelContainer.Controls.Add(this.rbtnCertificateAuth);
            this.panelContainer.Controls.Add(this.label9);
            this.panelContainer.Controls.Add(this.scS_Lable1);
            this.panelContainer.Controls.Add(this.ServerPort);
            this.panelContainer.Controls.Add(this.txbCN);
            this.panelContainer.Controls.Add(this.lblCN);
            this.panelContainer.Controls.Add(this.label2);
            this.panelContainer.Controls.Add(this.ServerName);
            this.panelContainer.Controls.Add(this.label1);
            this.panelContainer.Name = "panelContainer";
            // 
            // label5
            // 
            this.label5.BackColor = System.Drawing.Color.FromArgb(31, 112, 176);
            resources.ApplyResources(this.label5, "label5");
            this.label5.Name = "label5";
            // 
            // label3
            // 
            this.label3.BackColor = System.Drawing.Color.FromArgb(31, 112, 176);
            resources.ApplyResources(this.label3, "label3");
            this.label3.Name = "label3";
            // 
            // helpBtnUC1
            // 
            resources.ApplyResources(this.helpBtnUC1, "helpBtnUC1");
            this.helpBtnUC1.BackColor = System.Drawing.Color.Transparent;
            this.helpBtnUC1.HelpPath = null;
            this.helpBtnUC1.Name = "helpBtnUC1";
            // 
            // MPSForm
            // 
            this.AcceptButton = this.OkBtn;
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackgroundImage = Gui.Properties.Resources.background;
            this.CancelButton = this.CancelBtn;
            this.Controls.Add(this.helpBtnUC1);
            this.Controls.Add(this.OkBtn);
            this.Controls.Add(this.CancelBtn);
            this.Controls.Add(this.panelContainer);
            this.DoubleBuffered = true;
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.Name = "MPSForm";
            ((System.ComponentModel.ISupportInitialize)(this.ServerPort)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.InfoProvider)).EndInit();
            this.panelContainer.ResumeLayout(false);
            this.panelContainer.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion
    }
}
