/*
 * Edits the trusted domain suffixes and CRL entries of the profile held in
 * WizardFlow.WIPProfile.TLSData. Init copies both lists into list boxes. Adding and removing
 * domains changes only the list box, and picking a CRL file only records its path and previews the
 * parsed entry names. The profile is written only when OK runs Apply, which re-parses the recorded
 * file, replaces the CRL list, empties it if the checkbox is off, and copies the list box domains
 * back. Cancel closes the form without writing anything.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using Gui.Program;

namespace Gui.Forms
{
    public class TLS_AdvanceForm : BaseForm
    {
        /// <summary>
        /// Full name of the last CRL file picked in SelectCrlButton_Click. It is stored even when
        /// that file fails validation, so Apply re-parses it and asks for confirmation. While it is
        /// empty, Apply leaves the profile's CRL list as it was, unless the checkbox is off.
        /// </summary>
        private string path;
        private IContainer components;
        private AMT_SW_GUI.AMT_OuterButton OKButton;
        private AMT_SW_GUI.AMT_OuterButton CancelBtn;
        private System.Windows.Forms.OpenFileDialog CrlFileChooser;
        private ScsControls.InnerPane innerPane1;
        private AMT_SW_GUI.AMT_Lable label12;
        private AMT_SW_GUI.AMT_InnerButton TrustedDomainAddButton;
        /// <summary>
        /// Working copy of the trusted domains. Its items replace TLSData.TrustedDomains only when
        /// Apply runs.
        /// </summary>
        private System.Windows.Forms.ListBox TrustedDomainsListBox;
        private AMT_SW_GUI.AMT_Lable label38;
        private AMT_SW_GUI.AMT_InnerButton SelectCrlButton;
        /// <summary>
        /// Shows a non-blinking icon beside label38, with its text taken from the form resources.
        /// </summary>
        private Gui.Utils.SCS_ErrorProvider infoProvider1;
        private AMT_SW_GUI.AMT_Lable scS_Lable1;
        private System.Windows.Forms.Label scS_Lable2;
        private AMT_SW_GUI.AMT_Lable scS_Lable3;
        private AMT_SW_GUI.AMT_CheckBox chbxUseCRL;
        private AMT_SW_GUI.AMT_Lable lblCRLName;
        /// <summary>
        /// Preview of CRL entry names. SelectionMode is None, so it is display only.
        /// </summary>
        private System.Windows.Forms.ListBox lbxURIs;
        private System.Windows.Forms.Label label13;
        private AMT_SW_GUI.AMT_InnerButton btnRemoveDomain;
        private System.Windows.Forms.ToolTip toolTip1;
        private Gui.Controls.HelpBtnUC helpBtnUC1;

        public TLS_AdvanceForm()
        {
            this.InitializeComponent();

            HelpID = "5085";
            helpBtnUC1.HelpPath = HelpID;

            this.Init();
            this.path = "";
        }

        private void Init()
        {
            this.TrustedDomainsListBox.Items.Clear();
            foreach (string fqdnSuffix in WizardFlow.WIPProfile.TLSData.TrustedDomains)
            {
                this.TrustedDomainsListBox.Items.Add(fqdnSuffix);
            }
            // The button stays enabled while there are 3 or fewer items. With 3 items one more can
            // be added, giving 4, after which the button is disabled. The same check is repeated
            // after every add or remove.
            this.TrustedDomainAddButton.Enabled = TrustedDomainsListBox.Items.Count <= 3;
            // Chained assignment: Checked is set to whether the profile has CRL entries, and that
            // same value enables the list, label and select button. Setting Checked raises
            // CheckedChanged if the value changes, and that handler computes the same Enabled
            // values.
            this.lbxURIs.Enabled = this.lblCRLName.Enabled = this.SelectCrlButton.Enabled = this.chbxUseCRL.Checked = (WizardFlow.WIPProfile.TLSData.CRLList.Count != 0);
            if (this.chbxUseCRL.Checked)
            {
                foreach (SylaVex.DatabaseObjects.TLS.CRL entry in WizardFlow.WIPProfile.TLSData.CRLList)
                {
                    lbxURIs.Items.Add(entry.Name);
                }
            }
        }

        private void CancelBtn_Click(object sender, EventArgs e)
        {
            base.DialogResult = DialogResult.Cancel;
            base.Close();
        }

        private void OKButton_Click(object sender, EventArgs e)
        {
            this.Apply();
        }

        private void Apply()
        {
            // The CRL file is handled only if one was picked during this dialog session.
            if (!string.IsNullOrEmpty(this.path))
            {
                SylaVex.Model.list.CRLListModel crlList = new SylaVex.Model.list.CRLListModel(this.path);

                if (crlList.CRL == null || crlList.CertificatesCount == 0)
                {
                    // Answering No returns before DialogResult is set, so the form stays open and
                    // the profile is unchanged.
                    DialogResult result = AMT_SW_GUI.MessageManager.ShowQuestionMessage(ScsStrings.Properties.Localised.CRL_NOT_LEGAL_APPROVE, ScsStrings.Properties.Localised.CONFIRMATION_REQUIRED, this);
                    if (result == DialogResult.No)
                    {
                        return;
                    }
                }

                // The list is replaced rather than merged. Confirming an empty or unparsable file
                // therefore leaves CRLList empty, because no entries are re-added when CRL is
                // null.
                WizardFlow.WIPProfile.TLSData.CRLList.Clear();
                if (crlList.CRL != null)
                foreach (SylaVex.DatabaseObjects.TLS.CRL entry in crlList.CRL)
                {
                    WizardFlow.WIPProfile.TLSData.CRLList.Add(entry);
                }
            }

            // Runs after the file step, so an unchecked box empties the CRL list even if a valid
            // file was just loaded.
            if (!this.chbxUseCRL.Checked)
            {
                WizardFlow.WIPProfile.TLSData.CRLList.Clear();
            }

            if (WizardFlow.WIPProfile.TLSData.TrustedDomains != null)
            {
                // The domains are replaced wholesale by the list box contents, in display order.
                WizardFlow.WIPProfile.TLSData.TrustedDomains.Clear();
                foreach (string domain in TrustedDomainsListBox.Items)
                {
                    WizardFlow.WIPProfile.TLSData.TrustedDomains.Add(domain);
                }
            }
            base.DialogResult = DialogResult.OK;
            base.Close();
        }

        private void btnRemoveDomain_Click(object sender, EventArgs e)
        {
            // SelectedIndex is -1 when nothing is selected, so the click does nothing.
            if (this.TrustedDomainsListBox.SelectedIndex == -1)
            {
                return;
            }
            this.TrustedDomainsListBox.Items.Remove(TrustedDomainsListBox.SelectedItem);
            // Removing the fourth item re-enables the add button.
            this.TrustedDomainAddButton.Enabled = TrustedDomainsListBox.Items.Count <= 3;
        }

        private void TrustedDomainAddButton_Click(object sender, EventArgs e)
        {
            // This snapshot is passed to AddFQDNSuffix and also serves for the duplicate check
            // below.
            List<string> domainListWithFqdnSuffix = new List<string>();
            foreach (string domain in TrustedDomainsListBox.Items)
            {
                domainListWithFqdnSuffix.Add(domain);
            }

            using (AddFQDNSuffix domainForm = new AddFQDNSuffix(domainListWithFqdnSuffix, ""))
            {
                if (domainForm.ShowDialog() == DialogResult.OK)
                {
                    // Case-insensitive comparison, so "corp.local" and "CORP.LOCAL" count as the
                    // same suffix. A duplicate is dropped silently.
                    if (!domainListWithFqdnSuffix.Exists(domain => domain.ToUpper() == domainForm.NewFqdnSuffix.ToUpper()))
                    {
                        this.TrustedDomainsListBox.Items.Add(domainForm.NewFqdnSuffix);
                    }

                    this.TrustedDomainAddButton.Enabled = TrustedDomainsListBox.Items.Count <= 3;
                }
            }
        }

        private void SelectCrlButton_Click(object sender, EventArgs e)
        {
            if (this.CrlFileChooser.ShowDialog() == DialogResult.OK)
            {
                // The preview is cleared before parsing, so a rejected file leaves it empty while
                // path still holds that file's name.
                lbxURIs.Items.Clear();
                this.path = this.CrlFileChooser.FileName;
                SylaVex.Model.list.CRLListModel crlList = new SylaVex.Model.list.CRLListModel(this.path);
                if (crlList.CRL == null || crlList.CertificatesCount == 0)
                {
                    AMT_SW_GUI.MessageManager.ShowErrorMessage(ScsStrings.Properties.Localised.CRL_NOT_LEGAL_APPROVE1, ScsStrings.Properties.Localised.MSG_INVALID_INPUT, this);
                    return;
                }

                if (crlList != null)
                {
                    if (crlList.CertificatesCount > 0)
                    {
                        if (crlList.CRL.Count > 0)
                        {
                            foreach (SylaVex.DatabaseObjects.TLS.CRL entry in crlList.CRL)
                            {
                                lbxURIs.Items.Add(entry.Name);
                            }
                        }
                    }
                }
            }
        }

        private void TrustedDomainsListBox_SelectedIndexChanged(object sender, EventArgs e)
        {
            this.TrustedDomainAddButton.Enabled = TrustedDomainsListBox.Items.Count <= 3;
            // Remove is usable only while an item is selected.
            this.btnRemoveDomain.Enabled = TrustedDomainsListBox.SelectedIndex != -1;
        }

        private void chbxUseCRL_CheckedChanged(object sender, EventArgs e)
        {
            // This only toggles the controls and keeps the preview. Turning CRL use off takes
            // effect on the profile in Apply.
            this.lbxURIs.Enabled = this.lblCRLName.Enabled = this.SelectCrlButton.Enabled = this.chbxUseCRL.Checked;
        }

        private void lbxURIs_MouseMove(object sender, MouseEventArgs e)
        {
            Point pt = new Point(e.X, e.Y);
            // IndexFromPoint returns ListBox.NoMatches below the last item, and the range check
            // filters that out.
            int tempItem = this.lbxURIs.IndexFromPoint(pt);
            if (tempItem < lbxURIs.Items.Count && tempItem >= 0)
            {
                if (lbxURIs.Items[tempItem] is SylaVex.DatabaseObjects.TLS.CRL)
                {
                    // The tooltip is set only when its text would change, so it is not re-set on
                    // every mouse move event.
                    if (toolTip1.GetToolTip(lbxURIs) != (lbxURIs.Items[tempItem] as SylaVex.DatabaseObjects.TLS.CRL).Name)
                    {
                        this.toolTip1.SetToolTip(this.lbxURIs, (lbxURIs.Items[tempItem] as SylaVex.DatabaseObjects.TLS.CRL).Name);
                    }
                }
                else
                {
                    this.toolTip1.SetToolTip(this.lbxURIs, "");
                }
            }
        }

        /// <summary>
        /// Event when mouse moves over trusted domain listbox
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        void TrustedDomainsListBox_MouseMove(object sender, MouseEventArgs e)
        {
            Point pt = new Point(e.X, e.Y);
            int tempItem = this.TrustedDomainsListBox.IndexFromPoint(pt);
            if (tempItem < TrustedDomainsListBox.Items.Count && tempItem >= 0)
            {
                if (TrustedDomainsListBox.Items[tempItem] is string)
                {
                    // String items show their own text. DisplayCertificate items show DisplayName,
                    // and any other item type clears the tooltip.
                    if (toolTip1.GetToolTip(TrustedDomainsListBox) != (TrustedDomainsListBox.Items[tempItem] as string).ToString())
                    {
                        this.toolTip1.SetToolTip(this.TrustedDomainsListBox, (TrustedDomainsListBox.Items[tempItem] as string).ToString());
                    }
                }
                else if (TrustedDomainsListBox.Items[tempItem] is SylaVex.DatabaseObjects.DisplayCertificate)
                {
                    if (toolTip1.GetToolTip(TrustedDomainsListBox) != (TrustedDomainsListBox.Items[tempItem] as SylaVex.DatabaseObjects.DisplayCertificate).DisplayName)
                    {
                        this.toolTip1.SetToolTip(this.TrustedDomainsListBox, (TrustedDomainsListBox.Items[tempItem] as SylaVex.DatabaseObjects.DisplayCertificate).DisplayName);
                    }
                }
                else
                {
                    this.toolTip1.SetToolTip(this.TrustedDomainsListBox, "");
                }
            }
        }

        /// <summary>
        /// <see cref="Form.Dispose"/>
        /// </summary>
        /// <param name="disposing"></param>
        protected override void Dispose(bool disposing)
        {
            // components owns the tooltip, the error provider and the custom controls that were
            // constructed with it, so disposing it releases them too.
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Layout and texts come from the form's resource file. The event handlers are wired here,
        /// and AcceptButton and CancelButton make Enter run Apply and Escape close the form as
        /// cancelled.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(TLS_AdvanceForm));
            this.CrlFileChooser = new System.Windows.Forms.OpenFileDialog();
            this.TrustedDomainsListBox = new System.Windows.Forms.ListBox();
            this.label12 = new AMT_SW_GUI.AMT_Lable(this.components);
            this.TrustedDomainAddButton = new AMT_SW_GUI.AMT_InnerButton(this.components);
            this.label38 = new AMT_SW_GUI.AMT_Lable(this.components);
            this.SelectCrlButton = new AMT_SW_GUI.AMT_InnerButton(this.components);
            this.innerPane1 = new ScsControls.InnerPane();
            this.OKButton = new AMT_SW_GUI.AMT_OuterButton(this.components);
            this.CancelBtn = new AMT_SW_GUI.AMT_OuterButton(this.components);
            this.infoProvider1 = new Gui.Utils.SCS_ErrorProvider(this.components);
            this.chbxUseCRL = new AMT_SW_GUI.AMT_CheckBox(this.components);
            this.scS_Lable1 = new AMT_SW_GUI.AMT_Lable(this.components);
            this.scS_Lable2 = new System.Windows.Forms.Label();
            this.scS_Lable3 = new AMT_SW_GUI.AMT_Lable(this.components);
            this.lblCRLName = new AMT_SW_GUI.AMT_Lable(this.components);
            this.lbxURIs = new System.Windows.Forms.ListBox();
            this.label13 = new System.Windows.Forms.Label();
            this.btnRemoveDomain = new AMT_SW_GUI.AMT_InnerButton(this.components);
            this.toolTip1 = new System.Windows.Forms.ToolTip(this.components);
            this.helpBtnUC1 = new Gui.Controls.HelpBtnUC();
            ((System.ComponentModel.ISupportInitialize)(this.infoProvider1)).BeginInit();
            this.SuspendLayout();
            // 
            // CrlFileChooser
            // 
            resources.ApplyResources(this.CrlFileChooser, "CrlFileChooser");
            this.CrlFileChooser.RestoreDirectory = true;
            // 
            // TrustedDomainsListBox
            // 
            this.TrustedDomainsListBox.FormattingEnabled = true;
            this.infoProvider1.SetIconAlignment(this.TrustedDomainsListBox, ((System.Windows.Forms.ErrorIconAlignment)(resources.GetObject("TrustedDomainsListBox.IconAlignment"))));
            resources.ApplyResources(this.TrustedDomainsListBox, "TrustedDomainsListBox");
            this.TrustedDomainsListBox.Name = "TrustedDomainsListBox";
            this.TrustedDomainsListBox.SelectedIndexChanged += new System.EventHandler(this.TrustedDomainsListBox_SelectedIndexChanged);
            this.TrustedDomainsListBox.MouseMove += new MouseEventHandler(TrustedDomainsListBox_MouseMove);
            // 
            // label12
            // 
            resources.ApplyResources(this.label12, "label12");
            this.label12.BackColor = System.Drawing.Color.White;
            this.label12.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(31)))), ((int)(((byte)(112)))), ((int)(((byte)(176)))));
            this.label12.Name = "label12";
            // 
            // TrustedDomainAddButton
            // 
            this.TrustedDomainAddButton.BackColor = System.Drawing.Color.White;
            resources.ApplyResources(this.TrustedDomainAddButton, "TrustedDomainAddButton");
            this.TrustedDomainAddButton.CanBeWide = false;
            this.TrustedDomainAddButton.FlatAppearance.BorderSize = 0;
            this.TrustedDomainAddButton.FlatAppearance.MouseDownBackColor = System.Drawing.Color.White;
            this.TrustedDomainAddButton.FlatAppearance.MouseOverBackColor = System.Drawing.Color.White;
            this.TrustedDomainAddButton.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(0)))), ((int)(((byte)(59)))), ((int)(((byte)(108)))));
            this.TrustedDomainAddButton.Name = "TrustedDomainAddButton";
            this.TrustedDomainAddButton.UseVisualStyleBackColor = true;
            this.TrustedDomainAddButton.Click += new System.EventHandler(this.TrustedDomainAddButton_Click);
            // 
            // label38
            // 
            resources.ApplyResources(this.label38, "label38");
            this.label38.BackColor = System.Drawing.Color.White;
            this.infoProvider1.SetError(this.label38, resources.GetString("label38.Error"));
            this.label38.MaximumSize = new System.Drawing.Size(430, 0);
            this.label38.Name = "label38";
            // 
            // SelectCrlButton
            // 
            this.SelectCrlButton.BackColor = System.Drawing.Color.White;
            resources.ApplyResources(this.SelectCrlButton, "SelectCrlButton");
            this.SelectCrlButton.CanBeWide = false;
            this.SelectCrlButton.FlatAppearance.BorderSize = 0;
            this.SelectCrlButton.FlatAppearance.MouseDownBackColor = System.Drawing.Color.White;
            this.SelectCrlButton.FlatAppearance.MouseOverBackColor = System.Drawing.Color.White;
            this.SelectCrlButton.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(0)))), ((int)(((byte)(59)))), ((int)(((byte)(108)))));
            this.SelectCrlButton.Name = "SelectCrlButton";
            this.SelectCrlButton.UseVisualStyleBackColor = true;
            this.SelectCrlButton.Click += new System.EventHandler(this.SelectCrlButton_Click);
            // 
            // innerPane1
            // 
            this.innerPane1.BackColor = System.Drawing.Color.Transparent;
            this.innerPane1.BorderColor = System.Drawing.Color.FromArgb(((int)(((byte)(164)))), ((int)(((byte)(192)))), ((int)(((byte)(223)))));
            this.innerPane1.FillColor = System.Drawing.Color.FromArgb(((int)(((byte)(250)))), ((int)(((byte)(249)))), ((int)(((byte)(249)))));
            resources.ApplyResources(this.innerPane1, "innerPane1");
            this.innerPane1.Name = "innerPane1";
            this.innerPane1.RoundCorners = 5;
            // 
            // OKButton
            // 
            this.OKButton.BackColor = System.Drawing.Color.Transparent;
            resources.ApplyResources(this.OKButton, "OKButton");
            this.OKButton.FlatAppearance.BorderSize = 0;
            this.OKButton.FlatAppearance.MouseDownBackColor = System.Drawing.Color.Transparent;
            this.OKButton.FlatAppearance.MouseOverBackColor = System.Drawing.Color.Transparent;
            this.OKButton.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(0)))), ((int)(((byte)(59)))), ((int)(((byte)(108)))));
            this.OKButton.Name = "OKButton";
            this.OKButton.UseVisualStyleBackColor = true;
            this.OKButton.Click += new System.EventHandler(this.OKButton_Click);
            // 
            // CancelBtn
            // 
            this.CancelBtn.BackColor = System.Drawing.Color.Transparent;
            resources.ApplyResources(this.CancelBtn, "CancelBtn");
            this.CancelBtn.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.CancelBtn.FlatAppearance.BorderSize = 0;
            this.CancelBtn.FlatAppearance.MouseDownBackColor = System.Drawing.Color.Transparent;
            this.CancelBtn.FlatAppearance.MouseOverBackColor = System.Drawing.Color.Transparent;
            this.CancelBtn.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(0)))), ((int)(((byte)(59)))), ((int)(((byte)(108)))));
            this.CancelBtn.Name = "CancelBtn";
            this.CancelBtn.UseVisualStyleBackColor = true;
            this.CancelBtn.Click += new System.EventHandler(this.CancelBtn_Click);
            // 
            // infoProvider1
            // 
            this.infoProvider1.BlinkStyle = System.Windows.Forms.ErrorBlinkStyle.NeverBlink;
            this.infoProvider1.ContainerControl = this;
            resources.ApplyResources(this.infoProvider1, "infoProvider1");
            // 
            // chbxUseCRL
            // 
            resources.ApplyResources(this.chbxUseCRL, "chbxUseCRL");
            this.chbxUseCRL.BackColor = System.Drawing.Color.White;
            this.chbxUseCRL.Name = "chbxUseCRL";
            this.chbxUseCRL.UseVisualStyleBackColor = true;
            this.chbxUseCRL.CheckedChanged += new System.EventHandler(this.chbxUseCRL_CheckedChanged);
            // 
            // scS_Lable1
            // 
            resources.ApplyResources(this.scS_Lable1, "scS_Lable1");
            this.scS_Lable1.BackColor = System.Drawing.Color.White;
            this.scS_Lable1.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(31)))), ((int)(((byte)(112)))), ((int)(((byte)(176)))));
            this.scS_Lable1.Name = "scS_Lable1";
            // 
            // scS_Lable2
            // 
            this.scS_Lable2.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(31)))), ((int)(((byte)(112)))), ((int)(((byte)(176)))));
            resources.ApplyResources(this.scS_Lable2, "scS_Lable2");
            this.scS_Lable2.Name = "scS_Lable2";
            // 
            // scS_Lable3
            // 
            resources.ApplyResources(this.scS_Lable3, "scS_Lable3");
            this.scS_Lable3.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(250)))), ((int)(((byte)(249)))), ((int)(((byte)(249)))));
            this.scS_Lable3.Image = global::Gui.Properties.Resources.inner_pane_center;
            this.scS_Lable3.MaximumSize = new System.Drawing.Size(430, 0);
            this.scS_Lable3.Name = "scS_Lable3";
            // 
            // lblCRLName
            // 
            resources.ApplyResources(this.lblCRLName, "lblCRLName");
            this.lblCRLName.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(250)))), ((int)(((byte)(249)))), ((int)(((byte)(249)))));
            this.lblCRLName.Name = "lblCRLName";
            // 
            // lbxURIs
            // 
            resources.ApplyResources(this.lbxURIs, "lbxURIs");
            this.lbxURIs.FormattingEnabled = true;
            this.lbxURIs.Name = "lbxURIs";
            this.lbxURIs.SelectionMode = System.Windows.Forms.SelectionMode.None;
            this.lbxURIs.MouseMove += new System.Windows.Forms.MouseEventHandler(this.lbxURIs_MouseMove);
            // 
            // label13
            // 
            this.label13.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(31)))), ((int)(((byte)(112)))), ((int)(((byte)(176)))));
            resources.ApplyResources(this.label13, "label13");
            this.label13.Name = "label13";
            // 
            // btnRemoveDomain
            // 
            this.btnRemoveDomain.BackColor = System.Drawing.Color.White;
            resources.ApplyResources(this.btnRemoveDomain, "btnRemoveDomain");
            this.btnRemoveDomain.CanBeWide = false;
            this.btnRemoveDomain.FlatAppearance.BorderSize = 0;
            this.btnRemoveDomain.FlatAppearance.MouseDownBackColor = System.Drawing.Color.White;
            this.btnRemoveDomain.FlatAppearance.MouseOverBackColor = System.Drawing.Color.White;
            this.btnRemoveDomain.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(0)))), ((int)(((byte)(59)))), ((int)(((byte)(108)))));
            this.btnRemoveDomain.Name = "btnRemoveDomain";
            this.btnRemoveDomain.UseVisualStyleBackColor = true;
            this.btnRemoveDomain.Click += new System.EventHandler(this.btnRemoveDomain_Click);
            // 
            // helpBtnUC1
            // 
            resources.ApplyResources(this.helpBtnUC1, "helpBtnUC1");
            this.helpBtnUC1.BackColor = System.Drawing.Color.Transparent;
            this.helpBtnUC1.HelpPath = null;
            this.helpBtnUC1.Name = "helpBtnUC1";
            // 
            // TLS_AdvanceForm
            // 
            this.AcceptButton = this.OKButton;
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackgroundImage = global::Gui.Properties.Resources.background;
            this.CancelButton = this.CancelBtn;
            this.Controls.Add(this.helpBtnUC1);
            this.Controls.Add(this.btnRemoveDomain);
            this.Controls.Add(this.lbxURIs);
            this.Controls.Add(this.lblCRLName);
            this.Controls.Add(this.scS_Lable3);
            this.Controls.Add(this.chbxUseCRL);
            this.Controls.Add(this.scS_Lable1);
            this.Controls.Add(this.scS_Lable2);
            this.Controls.Add(this.SelectCrlButton);
            this.Controls.Add(this.label12);
            this.Controls.Add(this.label13);
            this.Controls.Add(this.TrustedDomainAddButton);
            this.Controls.Add(this.TrustedDomainsListBox);
            this.Controls.Add(this.label38);
            this.Controls.Add(this.innerPane1);
            this.Controls.Add(this.OKButton);
            this.Controls.Add(this.CancelBtn);
            this.DoubleBuffered = true;
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.Name = "TLS_AdvanceForm";
            ((System.ComponentModel.ISupportInitialize)(this.infoProvider1)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }
    }
}
