/*
 * Lets the user enter or edit one domain suffix in a modal dialog and hands it back through
 * NewFqdnSuffix after OK closes it with DialogResult.OK. The constructor takes the suffixes
 * already in use, drops the one being edited and seeds the text box. Each text change then checks
 * the entry for domain-name syntax and against that list, and enables OK only when both checks
 * pass.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using SylaVex.Utils;
using Gui;
using Gui.Utils;
using SylaVex.Model;

namespace Gui.Forms
{
    /// <summary>
    /// Dialog for entering an FQDN suffix
    /// </summary>
    public class AddFQDNSuffix : BaseForm
    {
        /// <summary>
        /// New FQDN Suffix that user entered
        /// </summary>
        private string m_newFqdnSuffix;
        /// <summary>
        /// Domains already in use
        /// </summary>
        private List<string> domains;
        /// <summary>
        /// bool if OK was already pressed
        /// </summary>
        private bool okCLicked;

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="doms">domains</param>
        /// <param name="domain">domain</param>
        public AddFQDNSuffix(List<string> doms, string domain)
        {
            InitializeComponent();

            // The list is the caller's own object, so removing the edited suffix removes it for
            // the caller too. Removing it lets the unchanged suffix pass: with {a.com, b.com} and
            // domain b.com, typing b.com keeps OK enabled while a.com disables it.
            domains = doms;
            domains.Remove(domain);

            // Set after domains is assigned because changing the text can raise
            // txtFqdnSfx_TextChanged, which loops over that list.
            this.txtFqdnSfx.Text = domain;
            this.okCLicked = false;
        }
        /// <summary>
        /// Stores the entered FQDN suffix
        /// </summary>
        /// <returns>the status of applying</returns>
        public bool Apply()
        {
            // Only copies the text; bad input was already kept out by txtFqdnSfx_TextChanged
            // disabling OK.
            m_newFqdnSuffix = txtFqdnSfx.Text;            
            return true;
        }

        /// <summary>
        /// Button click Apply
        /// </summary>
        /// <param name="sender">Sender</param>
        /// <param name="e">Event Arguments</param>
        private void btnOk_Click(object sender, EventArgs e)
        {
            // txtFqdnSfx_TextChanged sets error messages only once this is true.
            okCLicked = true;
            if (Apply())
            {
                this.DialogResult = DialogResult.OK;
                this.Close();
            }
        }
        /// <summary>
        /// Property for getting new FQDN Suffix.
        /// </summary>
        public string NewFqdnSuffix { get { return m_newFqdnSuffix; } }
        private void btnCancel_Click(object sender, EventArgs e)
        {
            this.DialogResult = DialogResult.Cancel;
            this.Close();
        }

        private void txtFqdnSfx_TextChanged(object sender, EventArgs e)
        {
            // The duplicate scan runs only if the syntax check passes. Syntax-failing empty text
            // sets no message but still disables OK. Duplicates are found with string ==, which is
            // exact and case-sensitive.
            bool ok = true;
            if (!SylaVex.Utils.Utils.ValidateDomainName(txtFqdnSfx.Text, false))
            {
                if (ok && !string.IsNullOrEmpty(txtFqdnSfx.Text) && this.okCLicked)
                {
                    errorProviderDomain.SetError(txtFqdnSfx, ScsStrings.Properties.Localised.ILLEGAL_DOMAIN);

                }
                ok = false;


            }
            if (ok)
            {
                foreach (string d in domains)
                {
                   
                    if (d == txtFqdnSfx.Text)
                    {
                        if (okCLicked)
                            errorProviderDomain.SetError(txtFqdnSfx, ScsStrings.Properties.Localised.ERROR_DUP_DOMAINS);
                        ok = false;
                    }
                }
            }
            // A shown error is cleared only when both checks pass; otherwise the last message
            // stays.
            if(ok)
                errorProviderDomain.SetError(txtFqdnSfx, "");
            btnOk.Enabled=ok;

        }

        #region Designer

        /// <summary>
        /// Designer
        /// </summary>
        private System.ComponentModel.IContainer components;

        /// <summary>
        /// Method for creating components
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(AddFQDNSuffix));
            this.contentPanel = new System.Windows.Forms.Panel();
            this.txtFqdnSfx = new System.Windows.Forms.TextBox();
            this.lblHeaderDesc = new AMT_SW_GUI.AMT_Lable(this.components);
            this.scS_Lable1 = new AMT_SW_GUI.AMT_Lable(this.components);
            this.innerPane1 = new ScsControls.InnerPane();
            this.btnCancel = new AMT_SW_GUI.AMT_OuterButton(this.components);
            this.btnOk = new AMT_SW_GUI.AMT_OuterButton(this.components);
            this.errorProviderDomain = new Gui.Utils.SCS_ErrorProvider(this.components);
            this.contentPanel.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.errorProviderDomain)).BeginInit();
            this.SuspendLayout();
            // 
            // contentPanel
            // 
            this.contentPanel.BackgroundImage = global::Gui.Properties.Resources.background;
            resources.ApplyResources(this.contentPanel, "contentPanel");
            this.contentPanel.Controls.Add(this.txtFqdnSfx);
            this.contentPanel.Controls.Add(this.lblHeaderDesc);
            this.contentPanel.Controls.Add(this.scS_Lable1);
            this.contentPanel.Controls.Add(this.innerPane1);
            this.contentPanel.Controls.Add(this.btnCancel);
            this.contentPanel.Controls.Add(this.btnOk);
            this.contentPanel.Name = "contentPanel";
            // 
            // txtFqdnSfx
            // 
            resources.ApplyResources(this.txtFqdnSfx, "txtFqdnSfx");
            this.txtFqdnSfx.Name = "txtFqdnSfx";
            this.txtFqdnSfx.TextChanged += new System.EventHandler(this.txtFqdnSfx_TextChanged);
            // 
            // lblHeaderDesc
            // 
            resources.ApplyResources(this.lblHeaderDesc, "lblHeaderDesc");
            this.lblHeaderDesc.BackColor = System.Drawing.Color.White;
            this.lblHeaderDesc.Name = "lblHeaderDesc";
            // 
            // scS_Lable1
            // 
            resources.ApplyResources(this.scS_Lable1, "scS_Lable1");
            this.scS_Lable1.BackColor = System.Drawing.Color.White;
            this.scS_Lable1.Name = "scS_Lable1";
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
            // btnCancel
            // 
            this.btnCancel.BackColor = System.Drawing.Color.Transparent;
            resources.ApplyResources(this.btnCancel, "btnCancel");
            this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.btnCancel.FlatAppearance.BorderSize = 0;
            this.btnCancel.FlatAppearance.MouseDownBackColor = System.Drawing.Color.Transparent;
            this.btnCancel.FlatAppearance.MouseOverBackColor = System.Drawing.Color.Transparent;
            this.btnCancel.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(0)))), ((int)(((byte)(59)))), ((int)(((byte)(108)))));
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.UseVisualStyleBackColor = true;
            this.btnCancel.Click += new System.EventHandler(this.btnCancel_Click);
            // 
            // btnOk
            // 
            this.btnOk.BackColor = System.Drawing.Color.Transparent;
            resources.ApplyResources(this.btnOk, "btnOk");
            this.btnOk.FlatAppearance.BorderSize = 0;
            this.btnOk.FlatAppearance.MouseDownBackColor = System.Drawing.Color.Transparent;
            this.btnOk.FlatAppearance.MouseOverBackColor = System.Drawing.Color.Transparent;
            this.btnOk.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(0)))), ((int)(((byte)(59)))), ((int)(((byte)(108)))));
            this.btnOk.Name = "btnOk";
            this.btnOk.UseVisualStyleBackColor = true;
            this.btnOk.Click += new System.EventHandler(this.btnOk_Click);
            // 
            // errorProviderDomain
            // 
            this.errorProviderDomain.BlinkStyle = System.Windows.Forms.ErrorBlinkStyle.NeverBlink;
            this.errorProviderDomain.ContainerControl = this;
            // 
            // AddFQDNSuffix
            // 
            this.AcceptButton = this.btnOk;
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.btnCancel;
            this.Controls.Add(this.contentPanel);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.HelpButton = false;
            this.Name = "AddFQDNSuffix";
            this.contentPanel.ResumeLayout(false);
            this.contentPanel.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.errorProviderDomain)).EndInit();
            this.ResumeLayout(false);

        }
        private System.Windows.Forms.Panel contentPanel;
        private AMT_SW_GUI.AMT_OuterButton btnCancel;
        private AMT_SW_GUI.AMT_OuterButton btnOk;
        private Gui.Utils.SCS_ErrorProvider errorProviderDomain;
        private System.Windows.Forms.TextBox txtFqdnSfx;
        private AMT_SW_GUI.AMT_Lable lblHeaderDesc;
        private ScsControls.InnerPane innerPane1;
        private AMT_SW_GUI.AMT_Lable scS_Lable1;
        #endregion
    }
}
