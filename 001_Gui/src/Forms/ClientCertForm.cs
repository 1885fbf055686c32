/*
 * A modal dialog that lets the user pick a root certificate, either from a certificate authority
 * known to Database.Me or from a file, and add it to a list the caller passes in. The constructor
 * decides which source can be offered by matching root certificates to authorities by issuer name.
 * Changes to the radio buttons, the combo and the file box all funnel into CheckInput, which keeps
 * the Ok and View buttons and the source controls in step. OkButton_Click resolves the
 * certificate, rejects duplicates, runs the validation checks, then appends it to the shared
 * database collection and to the caller's list before closing with OK.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Forms;
using AMT_SW_GUI;
using Gui.Properties;
using SylaVex.Controls;
using SylaVex.DatabaseObjects;
using SylaVex.Utils;
using ScsStrings.Properties;
using Gui.Utils;
using System.Drawing;
using ScsControls;

namespace Gui.Forms
{
    /// <summary>
    /// Lets the user pick a TR certificate from a CA or a file and adds it to the list.
    /// </summary>
    public class ClientCertForm : BaseForm
    {
        #region Properties

        /// <summary>
        /// Assigned in OkButton_Click once a certificate is resolved, so it can hold a value even
        /// when the dialog does not close with OK, for example after a duplicate is rejected or
        /// validation fails.
        /// </summary>
        public DisplayCertificate Certificate { get; private set; }

        #endregion

        #region Fields

        /// <summary>
        /// The caller's list, kept by reference: OkButton_Click checks it for duplicates and
        /// appends the accepted certificate to it, so the caller sees the addition directly.
        /// </summary>
        private List<DisplayCertificate> TrustedRootCertificates;

        #endregion

        #region Constructor

        public ClientCertForm(List<DisplayCertificate> TRs)  
        {
            InitializeComponent();

            HelpID = "5075";
            
            SuspendLayout();
            TrustedRootCertificates = TRs;
            // The CA source is offered only when both collections exist and have entries;
            // otherwise the form starts in file mode with the CA controls disabled.
            if (Database.Me.CertificateAuthorities == null || Database.Me.CertificateAuthorities.Count == 0 ||
                Database.Me.RootCertificates == null || Database.Me.RootCertificates.Count == 0)
            {
                FromCaRadio.Enabled = false;
                CaCombo.Enabled = false;
                FromFileRadio.Checked = true;
                BrowseBtn.Enabled = true;
            }
            else
            {
                // Keeps only authorities that have at least one root certificate whose IssuedBy
                // equals their Ca_name, and the inner break adds each authority at most once.
                // Example: authorities A and B with root certificates issued only by A leave just
                // A in the combo.
                BindingList<CertificateAuthority> caList = new BindingList<CertificateAuthority>();
                foreach (CertificateAuthority ca in Database.Me.CertificateAuthorities)
                {
                    foreach (DisplayCertificate cert in Database.Me.RootCertificates)
                    {
                        if (cert.IssuedBy == ca.Ca_name)
                        {
                            caList.Add(ca);
                            break;
                        }
                    }
                }
                if (caList.Count > 0)
                {
                    FromCaRadio.Enabled = true;
                    // The combo shows NameForDB, but both OkButton_Click and ViewCertBtn_Click
                    // read Ca_name from SelectedItem rather than SelectedValue.
                    CaCombo.DisplayMember = "NameForDB";
                    CaCombo.ValueMember = "RootCertificate";
                    CaCombo.DataSource = caList;

                    FileName.Enabled = false;
                    FromFileRadio.Checked = false;
                    BrowseBtn.Enabled = false;
                }
                else
                {
                    // No authority had a matching root certificate, so this falls back to file
                    // mode exactly as in the empty case.
                    FromCaRadio.Enabled = false;
                    CaCombo.Enabled = false;
                    FromFileRadio.Checked = true;
                    BrowseBtn.Enabled = true;
                }
            }
            ResumeLayout();
        }
        #endregion

        #region Event handlers

        private void BrowseButton_Click(object sender, EventArgs e)
        {
            // Switches to file mode before showing the dialog, so the file controls are active
            // even if the user cancels it.
            FromFileRadio.Checked = true;
            if (ImportCertDlg.ShowDialog() == DialogResult.OK)
            {
                FileName.Text = ImportCertDlg.FileName;
            }
            CheckInput(sender, e);
        }

        private void CancelButton_Click(object sender, EventArgs e)
        {
            DialogResult = DialogResult.Cancel;
            Close();
        }

        /// <summary>
        /// Checks the input and handle all the related logic. Handles the case when the
        /// input is considered valid.
        /// </summary>
        private void CheckInput(object sender, EventArgs e)
        {
            // Ok and View are enabled together: CA mode needs a selected item (index not -1), and
            // file mode needs non-empty text. The path itself is not checked here, so a bad file
            // only fails when Ok or View loads it.
            OkBtn.Enabled = ViewCertBtn.Enabled = (FromCaRadio.Checked && CaCombo.SelectedIndex != -1 || 
                FromFileRadio.Checked && !string.IsNullOrEmpty(FileName.Text));

            if (FromFileRadio.Checked)
            {
                CaCombo.Enabled = false;
                FileName.Enabled = true;
                BrowseBtn.Enabled = true;
            }
            else
            {
                CaCombo.Enabled = true;
                FileName.Enabled = false;
                BrowseBtn.Enabled = false;
            }
        }

        /// <summary>
        /// Adds a TR certificate from the selected CA or from the file.
        /// </summary>
        private void OkButton_Click(object sender, EventArgs e)
        {
            try
            {
                if (FromCaRadio.Checked)
                {
                    // Takes the first root certificate issued by the selected authority, using the
                    // same issuer-name match the constructor used to build the combo list.
                    foreach (DisplayCertificate cert in Database.Me.RootCertificates)
                    {
                        if (cert.IssuedBy == ((CertificateAuthority)CaCombo.SelectedItem).Ca_name)
                        {
                            Certificate = cert;
                            break;
                        }
                    }
                }
                else
                {
                    try
                    {
                        // Any failure loading the file is reported as a corrupt-file error, and
                        // the form stays open so the user can pick another file.
                        Certificate = new DisplayCertificate(FileName.Text);
                    }
                    catch
                    {
                        MessageManager.ShowErrorMessage(
                            Localised.CORRUPT_CERT_FILE_ERROR, Localised.OPERATION_STATE_FAILED, this);
                        return;
                    }
                }
                
                // Check that this cert is not already in the list.
                if (TrustedRootCertificates.Contains(Certificate))
                {
                    // Warn the cert exists and don't add it again.
                    throw new MessageableException(Localised.CERT_ALREADY_EXISTS, Localised.OPERATION_STATE_FAILED);
                }
                
                // A false result from ValidateCertificate ends the click with the form still open.
                // A false result from ValidateCertificateWarnings also stops. An exception from it
                // is instead shown as a warning, and the user chooses Yes to continue adding.
                if (SecurityUtils.ValidateCertificate(Certificate))
                {
                    try
                    {
                        if (!SecurityUtils.ValidateCertificateWarnings(Certificate))
                        {
                            return;
                        }
                    }
                    catch (Exception ex)
                    {
                        if (DialogResult.Yes != MessageManager.ShowWarningMessage(
                            ex.Message + Environment.NewLine + Localised.Do_you_wish_to_add_the_certificate_,
                            Localised.STATUS_WARNINGS, MessageBoxButtons.YesNo))
                        {
                            return;
                        }
                    }
                    // Guards the shared database collection against duplicates; the caller's list
                    // was already checked above and throws in that case.
                    if (!Database.Me.RootCertificates.Contains(Certificate))
                    {
                        Database.Me.RootCertificates.Add(Certificate);
                    }

                    TrustedRootCertificates.Add(Certificate);
                    DialogResult = DialogResult.OK;
                    Close();
                }
            }
            catch (MessageableException ex)
            {
                // Covers the duplicate rejection and any other MessageableException, each shown
                // with its own message and caption. Other exceptions fall through to the generic
                // add-certificate error below.
                MessageManager.ShowErrorMessage(ex.Message, ex.Caption, this);
                return;
            }
            catch (Exception ex)
            {
                var err = string.Format(Localised.ADD_CERT_ERROR, ex.Message);
                MessageManager.ShowErrorMessage(err, Localised.OPERATION_STATE_FAILED, this);
            }
        }

        private void ViewCertBtn_Click(object sender, System.EventArgs e)
        {
            try
            {
                DisplayCertificate cert;
                if (FromCaRadio.Checked)
                {
                    // In CA mode the certificate to view is fetched from the authority by name and
                    // location through ActiveDirectoryManager, rather than taken from
                    // Database.Me.RootCertificates as OkButton_Click does.
                    string name = ((CertificateAuthority)CaCombo.SelectedItem).Ca_name;
                    string location = ((CertificateAuthority)CaCombo.SelectedItem).Location;
                    byte[] rawCert = ActiveDirectoryManager.GetCertificateFromCa(name, location);
                    cert = new DisplayCertificate(rawCert);
                }
                else
                {
                    cert = new DisplayCertificate(FileName.Text);
                }
                Cursor.Current = Cursors.WaitCursor;
                // Opens the platform certificate viewer owned by this form's window handle.
                System.Security.Cryptography.X509Certificates.X509Certificate2UI.DisplayCertificate(cert, this.Handle);
                Cursor.Current = Cursors.Default;
            }
            catch
            {
                // A failure to fetch, load or display the certificate ends up here as one generic
                // view error.
                MessageManager.ShowErrorMessage(Localised.VIEW_CERT_ERROR, Localised.OPERATION_STATE_FAILED, this);
                return;
            }
        }

        #endregion

        #region Methods

        private void FileName_TextChanged(object sender, System.EventArgs e)
        {
            // Typing in the file box makes file mode active. CaCombo_SelectedIndexChanged does the
            // same for CA mode, so whichever source the user last touched is the one used.
            FromFileRadio.Checked = true;
            CheckInput(sender, e);
        }

        private void CaCombo_SelectedIndexChanged(object sender, System.EventArgs e)
        {
            FromCaRadio.Checked = true;
            CheckInput(sender, e);
        }

        /// <summary>
        /// Returns information about this class.
        /// </summary>
        public override string ToString()
        {
            return "TrustedRootsEditorForm";
        }
        #endregion

        #region Windows Form Designer generated code
        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            // Disposes the designer's component container, which owns the buttons and radio
            // buttons created with it.
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ClientCertForm));
            this.OkBtn = new AMT_OuterButton(this.components);
            this.CancelBtn = new AMT_OuterButton(this.components);
            this.ImportCertDlg = new System.Windows.Forms.OpenFileDialog();
            this.ViewCertBtn = new AMT_OuterButton(this.components);
            this.BrowseBtn = new AMT_InnerButton(this.components);
            this.FileName = new System.Windows.Forms.TextBox();
            this.CaCombo = new System.Windows.Forms.ComboBox();
            this.FromFileRadio = new AMT_RadioButton(this.components);
            this.FromCaRadio = new AMT_RadioButton(this.components);
            this.innerPane1 = new InnerPane();
            this.SuspendLayout();
            // 
            // OkBtn
            // 
            this.OkBtn.BackColor = Color.Transparent;
            resources.ApplyResources(this.OkBtn, "OkBtn");
            this.OkBtn.FlatAppearance.BorderSize = 0;
            this.OkBtn.FlatAppearance.MouseDownBackColor = Color.Transparent;
            this.OkBtn.FlatAppearance.MouseOverBackColor = Color.Transparent;
            this.OkBtn.ForeColor = Color.FromArgb(0, 59, 108);
            this.OkBtn.Name = "OkBtn";
            this.OkBtn.UseVisualStyleBackColor = true;
            this.OkBtn.Click += new global::System.EventHandler(this.OkButton_Click);
            // 
            // CancelBtn
            // 
            this.CancelBtn.BackColor = Color.Transparent;
            resources.ApplyResources(this.CancelBtn, "CancelBtn");
            this.CancelBtn.FlatAppearance.BorderSize = 0;
            this.CancelBtn.FlatAppearance.MouseDownBackColor = Color.Transparent;
            this.CancelBtn.FlatAppearance.MouseOverBackColor = Color.Transparent;
            this.CancelBtn.ForeColor = Color.FromArgb(0, 59, 108);
            this.CancelBtn.Name = "CancelBtn";
            this.CancelBtn.UseVisualStyleBackColor = true;
            this.CancelBtn.Click += new global::System.EventHandler(this.CancelButton_Click);
            // 
            // ImportCertDlg
            // 
            resources.ApplyResources(this.ImportCertDlg, "ImportCertDlg");
            this.ImportCertDlg.RestoreDirectory = true;
            // 
            // ViewCertBtn
            // 
            this.ViewCertBtn.BackColor = Color.Transparent;
            resources.ApplyResources(this.ViewCertBtn, "ViewCertBtn");
            this.ViewCertBtn.FlatAppearance.BorderSize = 0;
            this.ViewCertBtn.FlatAppearance.MouseDownBackColor = Color.Transparent;
            this.ViewCertBtn.FlatAppearance.MouseOverBackColor = Color.Transparent;
            this.ViewCertBtn.ForeColor = Color.FromArgb(0, 59, 108);
            this.ViewCertBtn.Name = "ViewCertBtn";
            this.ViewCertBtn.UseVisualStyleBackColor = true;
            this.ViewCertBtn.Click += new System.EventHandler(this.ViewCertBtn_Click);
            // 
            // BrowseBtn
            // 
            this.BrowseBtn.BackColor = Color.White;
            resources.ApplyResources(this.BrowseBtn, "BrowseBtn");
            this.BrowseBtn.CanBeWide = false;
            this.BrowseBtn.FlatAppearance.BorderSize = 0;
            this.BrowseBtn.FlatAppearance.MouseDownBackColor = Color.Transparent;
            this.BrowseBtn.FlatAppearance.MouseOverBackColor = Color.Transparent;
            this.BrowseBtn.ForeColor = Color.FromArgb(0, 59, 108);
            this.BrowseBtn.Name = "BrowseBtn";
            this.BrowseBtn.UseVisualStyleBackColor = false;
            this.BrowseBtn.Click += new System.EventHandler(this.BrowseButton_Click);
            // 
            // FileName
            // 
            resources.ApplyResources(this.FileName, "FileName");
            this.FileName.Name = "FileName";
            this.FileName.TextChanged += new System.EventHandler(this.FileName_TextChanged);
            // 
            // CaCombo
            // 
            this.CaCombo.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.CaCombo.FormattingEnabled = true;
            resources.ApplyResources(this.CaCombo, "CaCombo");
            this.CaCombo.Name = "CaCombo";
            this.CaCombo.SelectedIndexChanged += new System.EventHandler(this.CaCombo_SelectedIndexChanged);
            // 
            // FromFileRadio
            // 
            resources.ApplyResources(this.FromFileRadio, "FromFileRadio");
            this.FromFileRadio.BackColor = Color.White;
            this.FromFileRadio.Name = "FromFileRadio";
            this.FromFileRadio.TabStop = true;
            this.FromFileRadio.UseVisualStyleBackColor = true;
            this.FromFileRadio.CheckedChanged += new EventHandler(CheckInput);
            // 
            // FromCaRadio
            // 
            resources.ApplyResources(this.FromCaRadio, "FromCaRadio");
            this.FromCaRadio.BackColor = Color.White;
            this.FromCaRadio.Checked = true;
            this.FromCaRadio.Name = "FromCaRadio";
            this.FromCaRadio.TabStop = true;
            this.FromCaRadio.UseVisualStyleBackColor = true;
            this.FromCaRadio.CheckedChanged += new EventHandler(CheckInput);
            // 
            // innerPane1
            // 
            this.innerPane1.BackColor = Color.Transparent;
            this.innerPane1.BorderColor = Color.FromArgb(164, 192, 223);
            this.innerPane1.FillColor = Color.FromArgb(250, 249, 249);
            resources.ApplyResources(this.innerPane1, "innerPane1");
            this.innerPane1.Name = "innerPane1";
            this.innerPane1.RoundCorners = 5;
            this.innerPane1.TabStop = false;
            // 
            // ClientCertForm
            // 
            this.AcceptButton = this.OkBtn;
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackgroundImage = Resources.background;
            this.Controls.Add(this.BrowseBtn);
            this.Controls.Add(this.FileName);
            this.Controls.Add(this.CaCombo);
            this.Controls.Add(this.FromFileRadio);
            this.Controls.Add(this.FromCaRadio);
            this.Controls.Add(this.ViewCertBtn);
            this.Controls.Add(this.CancelBtn);
            this.Controls.Add(this.OkBtn);
            this.Controls.Add(this.innerPane1);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.Name = "ClientCertForm";
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        private System.ComponentModel.IContainer components = null;
        private AMT_OuterButton OkBtn;
        private AMT_OuterButton CancelBtn;
        private OpenFileDialog ImportCertDlg;
        private AMT_OuterButton ViewCertBtn;
        private InnerPane innerPane1;
        private AMT_InnerButton BrowseBtn;
        private TextBox FileName;
        private ComboBox CaCombo;
        private AMT_RadioButton FromFileRadio;
        /// <summary>
        /// The designer starts this radio checked, and the constructor overrides it with file mode
        /// whenever no usable authority exists.
        /// </summary>
        private AMT_RadioButton FromCaRadio;
        #endregion
    }
}
