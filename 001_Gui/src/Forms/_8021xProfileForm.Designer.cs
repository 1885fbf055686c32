namespace Gui.Forms
{
    partial class _8021xProfileForm
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(_8021xProfileForm));
            this.RadiusServerSuffix = new System.Windows.Forms.TextBox();
            this.RadiusServerName = new System.Windows.Forms.TextBox();
            this.ProtocolsList = new System.Windows.Forms.ComboBox();
            this.ProfileName = new System.Windows.Forms.TextBox();
            this.label9 = new AMT_SW_GUI.AMT_Lable(this.components);
            this.OkBtn = new AMT_SW_GUI.AMT_OuterButton(this.components);
            this.CancelBtn = new AMT_SW_GUI.AMT_OuterButton(this.components);
            this.label5 = new AMT_SW_GUI.AMT_Lable(this.components);
            this.label11 = new AMT_SW_GUI.AMT_Lable(this.components);
            this.RadiusNoVerRadio = new AMT_SW_GUI.AMT_RadioButton(this.components);
            this.RadiusSuffixRadio = new AMT_SW_GUI.AMT_RadioButton(this.components);
            this.RadiusFqdnRadio = new AMT_SW_GUI.AMT_RadioButton(this.components);
            this.RoamingCheckbox = new AMT_SW_GUI.AMT_CheckBox(this.components);
            this.label2 = new AMT_SW_GUI.AMT_Lable(this.components);
            this.label1 = new AMT_SW_GUI.AMT_Lable(this.components);
            this.scS_Lable2 = new AMT_SW_GUI.AMT_Lable(this.components);
            this.scS_Lable1 = new AMT_SW_GUI.AMT_Lable(this.components);
            this.scS_Lable3 = new AMT_SW_GUI.AMT_Lable(this.components);
            this.infoProvider1 = new Gui.Utils.SCS_ErrorProvider(this.components);
            this.errorProvider1 = new Gui.Utils.SCS_ErrorProvider(this.components);
            this.errorProviderFQDN = new Gui.Utils.SCS_ErrorProvider(this.components);
            this.errorProviderDomain = new Gui.Utils.SCS_ErrorProvider(this.components);
            this.btnEditTRList = new AMT_SW_GUI.AMT_InnerButton(this.components);
            this.label4 = new AMT_SW_GUI.AMT_Lable(this.components);
            this.ViewCertBtn = new AMT_SW_GUI.AMT_InnerButton(this.components);
            this.cmbxTrustedRoots = new System.Windows.Forms.ComboBox();
            this.innerPane1 = new ScsControls.InnerPane();
            this.certGenPropsControl1 = new Gui.Utils.CertGenPropsControl();
            this.helpBtnUC1 = new Gui.Controls.HelpBtnUC();
            ((System.ComponentModel.ISupportInitialize)(this.infoProvider1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.errorProvider1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.errorProviderFQDN)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.errorProviderDomain)).BeginInit();
            this.SuspendLayout();
            // 
            // RadiusServerSuffix
            // 
            this.errorProvider1.SetIconAlignment(this.RadiusServerSuffix, ((System.Windows.Forms.ErrorIconAlignment)(resources.GetObject("RadiusServerSuffix.IconAlignment"))));
            this.errorProviderDomain.SetIconAlignment(this.RadiusServerSuffix, ((System.Windows.Forms.ErrorIconAlignment)(resources.GetObject("RadiusServerSuffix.IconAlignment1"))));
            this.errorProviderFQDN.SetIconAlignment(this.RadiusServerSuffix, ((System.Windows.Forms.ErrorIconAlignment)(resources.GetObject("RadiusServerSuffix.IconAlignment2"))));
            this.infoProvider1.SetIconAlignment(this.RadiusServerSuffix, ((System.Windows.Forms.ErrorIconAlignment)(resources.GetObject("RadiusServerSuffix.IconAlignment3"))));
            resources.ApplyResources(this.RadiusServerSuffix, "RadiusServerSuffix");
            this.RadiusServerSuffix.Name = "RadiusServerSuffix";
            this.RadiusServerSuffix.TextChanged += new System.EventHandler(this.RadiusServerSuffix_TextChanged);
            // 
            // RadiusServerName
            // 
            this.errorProvider1.SetIconAlignment(this.RadiusServerName, ((System.Windows.Forms.ErrorIconAlignment)(resources.GetObject("RadiusServerName.IconAlignment"))));
            this.errorProviderDomain.SetIconAlignment(this.RadiusServerName, ((System.Windows.Forms.ErrorIconAlignment)(resources.GetObject("RadiusServerName.IconAlignment1"))));
            this.errorProviderFQDN.SetIconAlignment(this.RadiusServerName, ((System.Windows.Forms.ErrorIconAlignment)(resources.GetObject("RadiusServerName.IconAlignment2"))));
            this.infoProvider1.SetIconAlignment(this.RadiusServerName, ((System.Windows.Forms.ErrorIconAlignment)(resources.GetObject("RadiusServerName.IconAlignment3"))));
            resources.ApplyResources(this.RadiusServerName, "RadiusServerName");
            this.RadiusServerName.Name = "RadiusServerName";
            this.RadiusServerName.TextChanged += new System.EventHandler(this.RadiusServerName_TextChanged);
            // 
            // ProtocolsList
            // 
            this.ProtocolsList.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            resources.ApplyResources(this.ProtocolsList, "ProtocolsList");
            this.ProtocolsList.Name = "ProtocolsList";
            this.ProtocolsList.SelectedIndexChanged += new System.EventHandler(this.ProtocolsList_SelectedIndexChanged);
            // 
            // ProfileName
            // 
            resources.ApplyResources(this.ProfileName, "ProfileName");
            this.ProfileName.Name = "ProfileName";
            this.ProfileName.TextChanged += new System.EventHandler(this.ProfileName_TextChanged);
            // 
            // label9
            // 
            resources.ApplyResources(this.label9, "label9");
            this.label9.BackColor = System.Drawing.Color.White;
            this.label9.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(31)))), ((int)(((byte)(112)))), ((int)(((byte)(176)))));
            this.label9.Name = "label9";
            // 
            // OkBtn
            // 
            this.OkBtn.BackColor = System.Drawing.Color.Transparent;
            resources.ApplyResources(this.OkBtn, "OkBtn");
            this.OkBtn.FlatAppearance.BorderSize = 0;
            this.OkBtn.FlatAppearance.MouseDownBackColor = System.Drawing.Color.Transparent;
            this.OkBtn.FlatAppearance.MouseOverBackColor = System.Drawing.Color.Transparent;
            this.OkBtn.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(0)))), ((int)(((byte)(59)))), ((int)(((byte)(108)))));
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
            this.CancelBtn.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(0)))), ((int)(((byte)(59)))), ((int)(((byte)(108)))));
            this.CancelBtn.Name = "CancelBtn";
            this.CancelBtn.UseVisualStyleBackColor = true;
            this.CancelBtn.Click += new System.EventHandler(this.CancelBtn_Click);
            // 
            // label5
            // 
            resources.ApplyResources(this.label5, "label5");
            this.label5.BackColor = System.Drawing.Color.White;
            this.label5.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(31)))), ((int)(((byte)(112)))), ((int)(((byte)(176)))));
            this.label5.Name = "label5";
            // 
            // label11
            // 
            resources.ApplyResources(this.label11, "label11");
            this.label11.BackColor = System.Drawing.Color.White;
            this.label11.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(31)))), ((int)(((byte)(112)))), ((int)(((byte)(176)))));
            this.label11.Name = "label11";
            // 
            // RadiusNoVerRadio
            // 
            resources.ApplyResources(this.RadiusNoVerRadio, "RadiusNoVerRadio");
            this.RadiusNoVerRadio.BackColor = System.Drawing.Color.White;
            this.RadiusNoVerRadio.Checked = true;
            this.RadiusNoVerRadio.Name = "RadiusNoVerRadio";
            this.RadiusNoVerRadio.TabStop = true;
            this.RadiusNoVerRadio.UseVisualStyleBackColor = true;
            this.RadiusNoVerRadio.CheckedChanged += new System.EventHandler(this.RadioCheckChange);
            // 
            // RadiusSuffixRadio
            // 
            resources.ApplyResources(this.RadiusSuffixRadio, "RadiusSuffixRadio");
            this.RadiusSuffixRadio.BackColor = System.Drawing.Color.White;
            this.RadiusSuffixRadio.Name = "RadiusSuffixRadio";
            this.RadiusSuffixRadio.UseVisualStyleBackColor = true;
            this.RadiusSuffixRadio.CheckedChanged += new System.EventHandler(this.RadioCheckChange);
            // 
            // RadiusFqdnRadio
            // 
            resources.ApplyResources(this.RadiusFqdnRadio, "RadiusFqdnRadio");
            this.RadiusFqdnRadio.BackColor = System.Drawing.Color.White;
            this.RadiusFqdnRadio.Name = "RadiusFqdnRadio";
            this.RadiusFqdnRadio.UseVisualStyleBackColor = true;
            this.RadiusFqdnRadio.CheckedChanged += new System.EventHandler(this.RadioCheckChange);
            // 
            // RoamingCheckbox
            // 
            resources.ApplyResources(this.RoamingCheckbox, "RoamingCheckbox");
            this.RoamingCheckbox.BackColor = System.Drawing.Color.White;
            this.RoamingCheckbox.Name = "RoamingCheckbox";
            this.RoamingCheckbox.UseVisualStyleBackColor = true;
            // 
            // label2
            // 
            resources.ApplyResources(this.label2, "label2");
            this.label2.BackColor = System.Drawing.Color.White;
            this.label2.Name = "label2";
            // 
            // label1
            // 
            resources.ApplyResources(this.label1, "label1");
            this.label1.BackColor = System.Drawing.Color.White;
            this.infoProvider1.SetError(this.label1, resources.GetString("label1.Error"));
            this.label1.Name = "label1";
            // 
            // scS_Lable2
            // 
            resources.ApplyResources(this.scS_Lable2, "scS_Lable2");
            this.scS_Lable2.BackColor = System.Drawing.Color.White;
            this.scS_Lable2.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(31)))), ((int)(((byte)(112)))), ((int)(((byte)(176)))));
            this.scS_Lable2.Name = "scS_Lable2";
            // 
            // scS_Lable1
            // 
            resources.ApplyResources(this.scS_Lable1, "scS_Lable1");
            this.scS_Lable1.BackColor = System.Drawing.Color.White;
            this.scS_Lable1.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(31)))), ((int)(((byte)(112)))), ((int)(((byte)(176)))));
            this.scS_Lable1.Name = "scS_Lable1";
            // 
            // scS_Lable3
            // 
            resources.ApplyResources(this.scS_Lable3, "scS_Lable3");
            this.scS_Lable3.BackColor = System.Drawing.Color.White;
            this.scS_Lable3.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(31)))), ((int)(((byte)(112)))), ((int)(((byte)(176)))));
            this.scS_Lable3.Name = "scS_Lable3";
            // 
            // infoProvider1
            // 
            this.infoProvider1.BlinkStyle = System.Windows.Forms.ErrorBlinkStyle.NeverBlink;
            this.infoProvider1.ContainerControl = this;
            resources.ApplyResources(this.infoProvider1, "infoProvider1");
            // 
            // errorProvider1
            // 
            this.errorProvider1.BlinkStyle = System.Windows.Forms.ErrorBlinkStyle.NeverBlink;
            this.errorProvider1.ContainerControl = this;
            // 
            // errorProviderFQDN
            // 
            this.errorProviderFQDN.BlinkStyle = System.Windows.Forms.ErrorBlinkStyle.NeverBlink;
            this.errorProviderFQDN.ContainerControl = this;
            // 
            // errorProviderDomain
            // 
            this.errorProviderDomain.BlinkStyle = System.Windows.Forms.ErrorBlinkStyle.NeverBlink;
            this.errorProviderDomain.ContainerControl = this;
            // 
            // btnEditTRList
            // 
            this.btnEditTRList.BackColor = System.Drawing.Color.White;
            resources.ApplyResources(this.btnEditTRList, "btnEditTRList");
            this.btnEditTRList.CanBeWide = false;
            this.btnEditTRList.FlatAppearance.BorderSize = 0;
            this.btnEditTRList.FlatAppearance.MouseDownBackColor = System.Drawing.Color.White;
            this.btnEditTRList.FlatAppearance.MouseOverBackColor = System.Drawing.Color.White;
            this.btnEditTRList.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(0)))), ((int)(((byte)(59)))), ((int)(((byte)(108)))));
            this.btnEditTRList.Name = "btnEditTRList";
            this.btnEditTRList.UseVisualStyleBackColor = true;
            this.btnEditTRList.Click += new System.EventHandler(this.btnEditTRList_Click);
            // 
            // label4
            // 
            resources.ApplyResources(this.label4, "label4");
            this.label4.BackColor = System.Drawing.Color.White;
            this.label4.MaximumSize = new System.Drawing.Size(430, 0);
            this.label4.Name = "label4";
            // 
            // ViewCertBtn
            // 
            this.ViewCertBtn.BackColor = System.Drawing.Color.White;
            resources.ApplyResources(this.ViewCertBtn, "ViewCertBtn");
            this.ViewCertBtn.CanBeWide = false;
            this.ViewCertBtn.FlatAppearance.BorderSize = 0;
            this.ViewCertBtn.FlatAppearance.MouseDownBackColor = System.Drawing.Color.White;
            this.ViewCertBtn.FlatAppearance.MouseOverBackColor = System.Drawing.Color.White;
            this.ViewCertBtn.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(0)))), ((int)(((byte)(59)))), ((int)(((byte)(108)))));
            this.ViewCertBtn.Name = "ViewCertBtn";
            this.ViewCertBtn.UseVisualStyleBackColor = true;
            this.ViewCertBtn.Click += new System.EventHandler(this.ViewCertBtn_Click);
            // 
            // cmbxTrustedRoots
            // 
            this.cmbxTrustedRoots.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            resources.ApplyResources(this.cmbxTrustedRoots, "cmbxTrustedRoots");
            this.cmbxTrustedRoots.Name = "cmbxTrustedRoots";
            this.cmbxTrustedRoots.SelectedIndexChanged += new System.EventHandler(this.RootCertList_SelectedIndexChanged);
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
            // certGenPropsControl1
            // 
            this.certGenPropsControl1.AllowNoCert = false;
            this.certGenPropsControl1.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(250)))), ((int)(((byte)(249)))), ((int)(((byte)(249)))));
            this.certGenPropsControl1.clientUsage = true;
            this.certGenPropsControl1.cmbxCAsEnabled = true;
            this.certGenPropsControl1.cmbxTemplatesEnabled = true;
            this.certGenPropsControl1.initializing = true;
            this.certGenPropsControl1.lblServerCertificateTemplate = "Client Certificate Template:";
            this.certGenPropsControl1.liveValidation = false;
            resources.ApplyResources(this.certGenPropsControl1, "certGenPropsControl1");
            this.certGenPropsControl1.Name = "certGenPropsControl1";
            this.certGenPropsControl1.serverUsage = false;
            // 
            // helpBtnUC1
            // 
            resources.ApplyResources(this.helpBtnUC1, "helpBtnUC1");
            this.helpBtnUC1.BackColor = System.Drawing.Color.Transparent;
            this.helpBtnUC1.HelpPath = null;
            this.helpBtnUC1.Name = "helpBtnUC1";
            // 
            // _8021xProfileForm
            // 
            this.AcceptButton = this.OkBtn;
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackgroundImage = global::Gui.Properties.Resources.background;
            this.CancelButton = this.CancelBtn;
            this.Controls.Add(this.helpBtnUC1);
            this.Controls.Add(this.certGenPropsControl1);
            this.Controls.Add(this.cmbxTrustedRoots);
            this.Controls.Add(this.ViewCertBtn);
            this.Controls.Add(this.btnEditTRList);
            this.Controls.Add(this.label4);
            this.Controls.Add(this.label5);
            this.Controls.Add(this.scS_Lable3);
            this.Controls.Add(this.label11);
            this.Controls.Add(this.scS_Lable1);
            this.Controls.Add(this.label9);
            this.Controls.Add(this.scS_Lable2);
            this.Controls.Add(this.RadiusServerSuffix);
            this.Controls.Add(this.RadiusNoVerRadio);
            this.Controls.Add(this.RadiusSuffixRadio);
            this.Controls.Add(this.RadiusServerName);
            this.Controls.Add(this.RadiusFqdnRadio);
            this.Controls.Add(this.RoamingCheckbox);
            this.Controls.Add(this.label2);
            this.Controls.Add(this.ProtocolsList);
            this.Controls.Add(this.ProfileName);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.innerPane1);
            this.Controls.Add(this.CancelBtn);
            this.Controls.Add(this.OkBtn);
            this.DoubleBuffered = true;
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.Name = "_8021xProfileForm";
            ((System.ComponentModel.ISupportInitialize)(this.infoProvider1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.errorProvider1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.errorProviderFQDN)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.errorProviderDomain)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private System.Windows.Forms.TextBox RadiusServerSuffix;
        private AMT_SW_GUI.AMT_RadioButton RadiusNoVerRadio;
        private AMT_SW_GUI.AMT_RadioButton RadiusSuffixRadio;
        private System.Windows.Forms.TextBox RadiusServerName;
        private AMT_SW_GUI.AMT_RadioButton RadiusFqdnRadio;
        private AMT_SW_GUI.AMT_CheckBox RoamingCheckbox;
        private AMT_SW_GUI.AMT_Lable label2;
        private System.Windows.Forms.ComboBox ProtocolsList;
        private System.Windows.Forms.TextBox ProfileName;
        private AMT_SW_GUI.AMT_Lable label1;
        private AMT_SW_GUI.AMT_Lable scS_Lable2;
        private AMT_SW_GUI.AMT_Lable scS_Lable3;
        private AMT_SW_GUI.AMT_Lable scS_Lable1;
        private AMT_SW_GUI.AMT_OuterButton OkBtn;
        private AMT_SW_GUI.AMT_OuterButton CancelBtn;
        private AMT_SW_GUI.AMT_Lable label9;
        private AMT_SW_GUI.AMT_Lable label5;
        private AMT_SW_GUI.AMT_Lable label11;
        private Gui.Utils.SCS_ErrorProvider infoProvider1;
        private Gui.Utils.SCS_ErrorProvider errorProvider1;
        private Gui.Utils.SCS_ErrorProvider errorProviderFQDN;
        private Gui.Utils.SCS_ErrorProvider errorProviderDomain;
        private AMT_SW_GUI.AMT_InnerButton btnEditTRList;
        private AMT_SW_GUI.AMT_Lable label4;
        private AMT_SW_GUI.AMT_InnerButton ViewCertBtn;
        private System.Windows.Forms.ComboBox cmbxTrustedRoots;
        private ScsControls.InnerPane innerPane1;
        private Gui.Utils.CertGenPropsControl certGenPropsControl1;
        private Gui.Controls.HelpBtnUC helpBtnUC1;
    }
}
