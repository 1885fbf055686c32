namespace Gui.Forms.ConfigurationWizard
{
    partial class ManualUSBConfigData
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

        #region Component Designer generated code

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ManualUSBConfigData));
            this.txtOldPassword = new System.Windows.Forms.TextBox();
            this.txtConfirmPassword = new System.Windows.Forms.TextBox();
            this.txtPassword = new System.Windows.Forms.TextBox();
            this.label8 = new System.Windows.Forms.Label();
            this.scS_GroupBox1 = new AMT_SW_GUI.AMT_GroupBox(this.components);
            this.pnlAdvanced = new System.Windows.Forms.Panel();
            this.lblUserConsent = new AMT_SW_GUI.AMT_Lable(this.components);
            this.rbtnAll = new AMT_SW_GUI.AMT_RadioButton(this.components);
            this.rbtnNone = new AMT_SW_GUI.AMT_RadioButton(this.components);
            this.rbtnKVM = new AMT_SW_GUI.AMT_RadioButton(this.components);
            this.amT_Lable5 = new AMT_SW_GUI.AMT_Lable(this.components);
            this.label29 = new AMT_SW_GUI.AMT_Lable(this.components);
            this.cmbxPowerPolicy = new System.Windows.Forms.ComboBox();
            this.label1 = new System.Windows.Forms.Label();
            this.lbl2DNS = new AMT_SW_GUI.AMT_Lable(this.components);
            this.lblSubnet = new AMT_SW_GUI.AMT_Lable(this.components);
            this.chbxDHCPEnabled = new AMT_SW_GUI.AMT_CheckBox(this.components);
            this.txtIP = new AMT_SW_GUI.AMT_IPAddress();
            this.txtGateway = new AMT_SW_GUI.AMT_IPAddress();
            this.lblPrimaryDNS = new AMT_SW_GUI.AMT_Lable(this.components);
            this.txtHostname = new System.Windows.Forms.TextBox();
            this.txtSubnet = new AMT_SW_GUI.AMT_IPAddress();
            this.txt2DNS = new AMT_SW_GUI.AMT_IPAddress();
            this.chbxEnableKVM = new AMT_SW_GUI.AMT_CheckBox(this.components);
            this.txtDomainName = new System.Windows.Forms.TextBox();
            this.lblGW = new AMT_SW_GUI.AMT_Lable(this.components);
            this.lblHostName = new AMT_SW_GUI.AMT_Lable(this.components);
            this.amT_Lable11 = new AMT_SW_GUI.AMT_Lable(this.components);
            this.amT_Lable9 = new AMT_SW_GUI.AMT_Lable(this.components);
            this.label5 = new System.Windows.Forms.Label();
            this.label2 = new System.Windows.Forms.Label();
            this.lblDomain = new AMT_SW_GUI.AMT_Lable(this.components);
            this.txtPDNS = new AMT_SW_GUI.AMT_IPAddress();
            this.label6 = new System.Windows.Forms.Label();
            this.chbxITConsent = new AMT_SW_GUI.AMT_CheckBox(this.components);
            this.amT_Lable1 = new AMT_SW_GUI.AMT_Lable(this.components);
            this.lblIp = new AMT_SW_GUI.AMT_Lable(this.components);
            this.chbxDisplayAdvance = new AMT_SW_GUI.AMT_CheckBox(this.components);
            this.amT_Lable23 = new AMT_SW_GUI.AMT_Lable(this.components);
            this.lblNewPassword = new AMT_SW_GUI.AMT_Lable(this.components);
            this.lblConfirmNewPass = new AMT_SW_GUI.AMT_Lable(this.components);
            this.amT_Lable21 = new AMT_SW_GUI.AMT_Lable(this.components);
            this.lblOldpassword = new AMT_SW_GUI.AMT_Lable(this.components);
            this.cbxMask = new AMT_SW_GUI.AMT_CheckBox(this.components);
            this.scS_ErrorProvider1 = new Gui.Utils.SCS_ErrorProvider(this.components);
            this.errorProvider1 = new Gui.Utils.SCS_ErrorProvider(this.components);
            this.lblError = new AMT_SW_GUI.AMT_Lable(this.components);
            this.scS_GroupBox1.SuspendLayout();
            this.pnlAdvanced.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.scS_ErrorProvider1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.errorProvider1)).BeginInit();
            this.SuspendLayout();
            // 
            // txtOldPassword
            // 
            this.scS_ErrorProvider1.SetError(this.txtOldPassword, resources.GetString("txtOldPassword.Error"));
            resources.ApplyResources(this.txtOldPassword, "txtOldPassword");
            this.scS_ErrorProvider1.SetIconAlignment(this.txtOldPassword, ((System.Windows.Forms.ErrorIconAlignment)(resources.GetObject("txtOldPassword.IconAlignment"))));
            this.txtOldPassword.Name = "txtOldPassword";
            this.txtOldPassword.TextChanged += new System.EventHandler(this.txtOldPassword_TextChanged);
            // 
            // txtConfirmPassword
            // 
            resources.ApplyResources(this.txtConfirmPassword, "txtConfirmPassword");
            this.scS_ErrorProvider1.SetIconAlignment(this.txtConfirmPassword, ((System.Windows.Forms.ErrorIconAlignment)(resources.GetObject("txtConfirmPassword.IconAlignment"))));
            this.txtConfirmPassword.Name = "txtConfirmPassword";
            this.txtConfirmPassword.TextChanged += new System.EventHandler(this.txtConfirmPassword_TextChanged);
            // 
            // txtPassword
            // 
            this.scS_ErrorProvider1.SetError(this.txtPassword, resources.GetString("txtPassword.Error"));
            resources.ApplyResources(this.txtPassword, "txtPassword");
            this.scS_ErrorProvider1.SetIconAlignment(this.txtPassword, ((System.Windows.Forms.ErrorIconAlignment)(resources.GetObject("txtPassword.IconAlignment"))));
            this.txtPassword.Name = "txtPassword";
            this.txtPassword.TextChanged += new System.EventHandler(this.txtPassword_TextChanged);
            // 
            // label8
            // 
            this.label8.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(31)))), ((int)(((byte)(112)))), ((int)(((byte)(176)))));
            resources.ApplyResources(this.label8, "label8");
            this.label8.Name = "label8";
            // 
            // scS_GroupBox1
            // 
            this.scS_GroupBox1.BackgroundColor = System.Drawing.Color.Transparent;
            this.scS_GroupBox1.BackgroundGradientColor = System.Drawing.Color.White;
            this.scS_GroupBox1.BackgroundGradientMode = AMT_SW_GUI.AMT_GroupBox.GroupBoxGradientMode.None;
            this.scS_GroupBox1.BorderColor = System.Drawing.Color.FromArgb(((int)(((byte)(158)))), ((int)(((byte)(191)))), ((int)(((byte)(217)))));
            this.scS_GroupBox1.BorderThickness = 1F;
            this.scS_GroupBox1.Controls.Add(this.pnlAdvanced);
            this.scS_GroupBox1.CustomGroupBoxColor = System.Drawing.Color.White;
            resources.ApplyResources(this.scS_GroupBox1, "scS_GroupBox1");
            this.scS_GroupBox1.ForeColor = System.Drawing.SystemColors.ControlText;
            this.scS_GroupBox1.GroupImage = null;
            this.scS_GroupBox1.GroupTitle = "The Grouper";
            this.scS_GroupBox1.HasNoTitleRoom = false;
            this.scS_GroupBox1.Name = "scS_GroupBox1";
            this.scS_GroupBox1.PaintGroupBox = false;
            this.scS_GroupBox1.RoundCorners = 10;
            this.scS_GroupBox1.ShadowColor = System.Drawing.Color.DarkGray;
            this.scS_GroupBox1.ShadowControl = false;
            this.scS_GroupBox1.ShadowThickness = 3;
            this.scS_GroupBox1.TabStop = false;
            // 
            // pnlAdvanced
            // 
            resources.ApplyResources(this.pnlAdvanced, "pnlAdvanced");
            this.pnlAdvanced.Controls.Add(this.lblUserConsent);
            this.pnlAdvanced.Controls.Add(this.rbtnAll);
            this.pnlAdvanced.Controls.Add(this.rbtnNone);
            this.pnlAdvanced.Controls.Add(this.rbtnKVM);
            this.pnlAdvanced.Controls.Add(this.amT_Lable5);
            this.pnlAdvanced.Controls.Add(this.label29);
            this.pnlAdvanced.Controls.Add(this.cmbxPowerPolicy);
            this.pnlAdvanced.Controls.Add(this.label1);
            this.pnlAdvanced.Controls.Add(this.lbl2DNS);
            this.pnlAdvanced.Controls.Add(this.lblSubnet);
            this.pnlAdvanced.Controls.Add(this.chbxDHCPEnabled);
            this.pnlAdvanced.Controls.Add(this.txtIP);
            this.pnlAdvanced.Controls.Add(this.txtGateway);
            this.pnlAdvanced.Controls.Add(this.lblPrimaryDNS);
            this.pnlAdvanced.Controls.Add(this.txtHostname);
            this.pnlAdvanced.Controls.Add(this.txtSubnet);
            this.pnlAdvanced.Controls.Add(this.txt2DNS);
            this.pnlAdvanced.Controls.Add(this.chbxEnableKVM);
            this.pnlAdvanced.Controls.Add(this.txtDomainName);
            this.pnlAdvanced.Controls.Add(this.lblGW);
            this.pnlAdvanced.Controls.Add(this.lblHostName);
            this.pnlAdvanced.Controls.Add(this.amT_Lable11);
            this.pnlAdvanced.Controls.Add(this.amT_Lable9);
            this.pnlAdvanced.Controls.Add(this.label5);
            this.pnlAdvanced.Controls.Add(this.label2);
            this.pnlAdvanced.Controls.Add(this.lblDomain);
            this.pnlAdvanced.Controls.Add(this.txtPDNS);
            this.pnlAdvanced.Controls.Add(this.label6);
            this.pnlAdvanced.Controls.Add(this.chbxITConsent);
            this.pnlAdvanced.Controls.Add(this.amT_Lable1);
            this.pnlAdvanced.Controls.Add(this.lblIp);
            this.pnlAdvanced.Name = "pnlAdvanced";
            // 
            // lblUserConsent
            // 
            resources.ApplyResources(this.lblUserConsent, "lblUserConsent");
            this.lblUserConsent.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(250)))), ((int)(((byte)(249)))), ((int)(((byte)(249)))));
            this.lblUserConsent.Name = "lblUserConsent";
            // 
            // rbtnAll
            // 
            resources.ApplyResources(this.rbtnAll, "rbtnAll");
            this.rbtnAll.BackColor = System.Drawing.Color.White;
            this.rbtnAll.Name = "rbtnAll";
            this.rbtnAll.TabStop = true;
            this.rbtnAll.UseVisualStyleBackColor = true;
            // 
            // rbtnNone
            // 
            resources.ApplyResources(this.rbtnNone, "rbtnNone");
            this.rbtnNone.BackColor = System.Drawing.Color.White;
            this.rbtnNone.Name = "rbtnNone";
            this.rbtnNone.TabStop = true;
            this.rbtnNone.UseVisualStyleBackColor = true;
            // 
            // rbtnKVM
            // 
            resources.ApplyResources(this.rbtnKVM, "rbtnKVM");
            this.rbtnKVM.BackColor = System.Drawing.Color.White;
            this.rbtnKVM.Name = "rbtnKVM";
            this.rbtnKVM.TabStop = true;
            this.rbtnKVM.UseVisualStyleBackColor = true;
            // 
            // amT_Lable5
            // 
            resources.ApplyResources(this.amT_Lable5, "amT_Lable5");
            this.amT_Lable5.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(250)))), ((int)(((byte)(249)))), ((int)(((byte)(249)))));
            this.amT_Lable5.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(31)))), ((int)(((byte)(112)))), ((int)(((byte)(176)))));
            this.amT_Lable5.Name = "amT_Lable5";
            // 
            // label29
            // 
            resources.ApplyResources(this.label29, "label29");
            this.label29.BackColor = System.Drawing.Color.White;
            this.label29.Name = "label29";
            // 
            // cmbxPowerPolicy
            // 
            this.cmbxPowerPolicy.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cmbxPowerPolicy.DropDownWidth = 220;
            resources.ApplyResources(this.cmbxPowerPolicy, "cmbxPowerPolicy");
            this.cmbxPowerPolicy.FormattingEnabled = true;
            this.cmbxPowerPolicy.Name = "cmbxPowerPolicy";
            this.cmbxPowerPolicy.SelectedIndexChanged += new System.EventHandler(this.cmbxPowerPolicy_SelectedIndexChanged_1);
            this.cmbxPowerPolicy.Enter += new System.EventHandler(this.cmbxPowerPolicy_Enter);
            // 
            // label1
            // 
            this.label1.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(31)))), ((int)(((byte)(112)))), ((int)(((byte)(176)))));
            resources.ApplyResources(this.label1, "label1");
            this.label1.Name = "label1";
            // 
            // lbl2DNS
            // 
            resources.ApplyResources(this.lbl2DNS, "lbl2DNS");
            this.lbl2DNS.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(250)))), ((int)(((byte)(249)))), ((int)(((byte)(249)))));
            this.lbl2DNS.Name = "lbl2DNS";
            // 
            // lblSubnet
            // 
            resources.ApplyResources(this.lblSubnet, "lblSubnet");
            this.lblSubnet.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(250)))), ((int)(((byte)(249)))), ((int)(((byte)(249)))));
            this.lblSubnet.Name = "lblSubnet";
            // 
            // chbxDHCPEnabled
            // 
            resources.ApplyResources(this.chbxDHCPEnabled, "chbxDHCPEnabled");
            this.chbxDHCPEnabled.BackColor = System.Drawing.Color.White;
            this.chbxDHCPEnabled.Checked = true;
            this.chbxDHCPEnabled.CheckState = System.Windows.Forms.CheckState.Checked;
            this.chbxDHCPEnabled.Name = "chbxDHCPEnabled";
            this.chbxDHCPEnabled.UseVisualStyleBackColor = true;
            this.chbxDHCPEnabled.CheckedChanged += new System.EventHandler(this.chbxDHCPEnabled_CheckedChanged);
            // 
            // txtIP
            // 
            this.txtIP.BackColor = System.Drawing.SystemColors.Window;
            resources.ApplyResources(this.txtIP, "txtIP");
            this.txtIP.IsSubnet = false;
            this.txtIP.Name = "txtIP";
            this.txtIP.Validated += new System.EventHandler(this.txtIP_Validated);
            // 
            // txtGateway
            // 
            this.txtGateway.BackColor = System.Drawing.SystemColors.Window;
            resources.ApplyResources(this.txtGateway, "txtGateway");
            this.txtGateway.IsSubnet = false;
            this.txtGateway.Name = "txtGateway";
            this.txtGateway.Validated += new System.EventHandler(this.txtGateway_Validated);
            // 
            // lblPrimaryDNS
            // 
            resources.ApplyResources(this.lblPrimaryDNS, "lblPrimaryDNS");
            this.lblPrimaryDNS.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(250)))), ((int)(((byte)(249)))), ((int)(((byte)(249)))));
            this.lblPrimaryDNS.Name = "lblPrimaryDNS";
            // 
            // txtHostname
            // 
            resources.ApplyResources(this.txtHostname, "txtHostname");
            this.scS_ErrorProvider1.SetIconAlignment(this.txtHostname, ((System.Windows.Forms.ErrorIconAlignment)(resources.GetObject("txtHostname.IconAlignment"))));
            this.txtHostname.Name = "txtHostname";
            this.txtHostname.TextChanged += new System.EventHandler(this.txtHostname_TextChanged);
            this.txtHostname.Enter += new System.EventHandler(this.txtHostname_Enter);
            // 
            // txtSubnet
            // 
            this.txtSubnet.BackColor = System.Drawing.SystemColors.Window;
            resources.ApplyResources(this.txtSubnet, "txtSubnet");
            this.txtSubnet.IsSubnet = true;
            this.txtSubnet.Name = "txtSubnet";
            this.txtSubnet.Validated += new System.EventHandler(this.txtSubnet_Validated);
            // 
            // txt2DNS
            // 
            this.txt2DNS.BackColor = System.Drawing.SystemColors.Window;
            resources.ApplyResources(this.txt2DNS, "txt2DNS");
            this.txt2DNS.IsSubnet = false;
            this.txt2DNS.Name = "txt2DNS";
            this.txt2DNS.Validated += new System.EventHandler(this.txt2DNS_Validated);
            // 
            // chbxEnableKVM
            // 
            resources.ApplyResources(this.chbxEnableKVM, "chbxEnableKVM");
            this.chbxEnableKVM.BackColor = System.Drawing.Color.White;
            this.chbxEnableKVM.Checked = true;
            this.chbxEnableKVM.CheckState = System.Windows.Forms.CheckState.Checked;
            this.chbxEnableKVM.Name = "chbxEnableKVM";
            this.chbxEnableKVM.UseVisualStyleBackColor = true;
            this.chbxEnableKVM.CheckedChanged += new System.EventHandler(this.chbxEnableKVM_CheckedChanged);
            this.chbxEnableKVM.Enter += new System.EventHandler(this.chbxEnableKVM_Enter);
            // 
            // txtDomainName
            // 
            resources.ApplyResources(this.txtDomainName, "txtDomainName");
            this.scS_ErrorProvider1.SetIconAlignment(this.txtDomainName, ((System.Windows.Forms.ErrorIconAlignment)(resources.GetObject("txtDomainName.IconAlignment"))));
            this.txtDomainName.Name = "txtDomainName";
            this.txtDomainName.TextChanged += new System.EventHandler(this.txtDomainName_TextChanged);
            this.txtDomainName.Enter += new System.EventHandler(this.txtDomainName_Enter);
            // 
            // lblGW
            // 
            resources.ApplyResources(this.lblGW, "lblGW");
            this.lblGW.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(250)))), ((int)(((byte)(249)))), ((int)(((byte)(249)))));
            this.lblGW.Name = "lblGW";
            // 
            // lblHostName
            // 
            resources.ApplyResources(this.lblHostName, "lblHostName");
            this.lblHostName.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(250)))), ((int)(((byte)(249)))), ((int)(((byte)(249)))));
            this.lblHostName.Name = "lblHostName";
            // 
            // amT_Lable11
            // 
            resources.ApplyResources(this.amT_Lable11, "amT_Lable11");
            this.amT_Lable11.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(250)))), ((int)(((byte)(249)))), ((int)(((byte)(249)))));
            this.amT_Lable11.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(31)))), ((int)(((byte)(112)))), ((int)(((byte)(176)))));
            this.amT_Lable11.Name = "amT_Lable11";
            // 
            // amT_Lable9
            // 
            resources.ApplyResources(this.amT_Lable9, "amT_Lable9");
            this.amT_Lable9.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(250)))), ((int)(((byte)(249)))), ((int)(((byte)(249)))));
            this.amT_Lable9.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(31)))), ((int)(((byte)(112)))), ((int)(((byte)(176)))));
            this.amT_Lable9.Name = "amT_Lable9";
            // 
            // label5
            // 
            this.label5.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(31)))), ((int)(((byte)(112)))), ((int)(((byte)(176)))));
            resources.ApplyResources(this.label5, "label5");
            this.label5.Name = "label5";
            // 
            // label2
            // 
            this.label2.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(31)))), ((int)(((byte)(112)))), ((int)(((byte)(176)))));
            resources.ApplyResources(this.label2, "label2");
            this.label2.Name = "label2";
            // 
            // lblDomain
            // 
            resources.ApplyResources(this.lblDomain, "lblDomain");
            this.lblDomain.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(250)))), ((int)(((byte)(249)))), ((int)(((byte)(249)))));
            this.lblDomain.Name = "lblDomain";
            // 
            // txtPDNS
            // 
            this.txtPDNS.BackColor = System.Drawing.SystemColors.Window;
            resources.ApplyResources(this.txtPDNS, "txtPDNS");
            this.txtPDNS.IsSubnet = false;
            this.txtPDNS.Name = "txtPDNS";
            this.txtPDNS.Validated += new System.EventHandler(this.txtPDNS_Validated);
            // 
            // label6
            // 
            this.label6.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(31)))), ((int)(((byte)(112)))), ((int)(((byte)(176)))));
            resources.ApplyResources(this.label6, "label6");
            this.label6.Name = "label6";
            // 
            // chbxITConsent
            // 
            resources.ApplyResources(this.chbxITConsent, "chbxITConsent");
            this.chbxITConsent.BackColor = System.Drawing.Color.White;
            this.chbxITConsent.Checked = true;
            this.chbxITConsent.CheckState = System.Windows.Forms.CheckState.Checked;
            this.chbxITConsent.Name = "chbxITConsent";
            this.chbxITConsent.UseVisualStyleBackColor = true;
            this.chbxITConsent.Enter += new System.EventHandler(this.chbxITConsent_Enter);
            // 
            // amT_Lable1
            // 
            resources.ApplyResources(this.amT_Lable1, "amT_Lable1");
            this.amT_Lable1.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(250)))), ((int)(((byte)(249)))), ((int)(((byte)(249)))));
            this.amT_Lable1.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(31)))), ((int)(((byte)(112)))), ((int)(((byte)(176)))));
            this.amT_Lable1.Name = "amT_Lable1";
            // 
            // lblIp
            // 
            resources.ApplyResources(this.lblIp, "lblIp");
            this.lblIp.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(250)))), ((int)(((byte)(249)))), ((int)(((byte)(249)))));
            this.lblIp.Name = "lblIp";
            // 
            // chbxDisplayAdvance
            // 
            resources.ApplyResources(this.chbxDisplayAdvance, "chbxDisplayAdvance");
            this.chbxDisplayAdvance.BackColor = System.Drawing.Color.White;
            this.chbxDisplayAdvance.Name = "chbxDisplayAdvance";
            this.chbxDisplayAdvance.UseVisualStyleBackColor = true;
            this.chbxDisplayAdvance.CheckedChanged += new System.EventHandler(this.chbxDisplayAdvance_CheckedChanged);
            // 
            // amT_Lable23
            // 
            resources.ApplyResources(this.amT_Lable23, "amT_Lable23");
            this.amT_Lable23.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(250)))), ((int)(((byte)(249)))), ((int)(((byte)(249)))));
            this.amT_Lable23.Name = "amT_Lable23";
            // 
            // lblNewPassword
            // 
            resources.ApplyResources(this.lblNewPassword, "lblNewPassword");
            this.lblNewPassword.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(250)))), ((int)(((byte)(249)))), ((int)(((byte)(249)))));
            this.lblNewPassword.Name = "lblNewPassword";
            // 
            // lblConfirmNewPass
            // 
            resources.ApplyResources(this.lblConfirmNewPass, "lblConfirmNewPass");
            this.lblConfirmNewPass.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(250)))), ((int)(((byte)(249)))), ((int)(((byte)(249)))));
            this.lblConfirmNewPass.Name = "lblConfirmNewPass";
            // 
            // amT_Lable21
            // 
            resources.ApplyResources(this.amT_Lable21, "amT_Lable21");
            this.amT_Lable21.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(250)))), ((int)(((byte)(249)))), ((int)(((byte)(249)))));
            this.amT_Lable21.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(31)))), ((int)(((byte)(112)))), ((int)(((byte)(176)))));
            this.amT_Lable21.Name = "amT_Lable21";
            // 
            // lblOldpassword
            // 
            resources.ApplyResources(this.lblOldpassword, "lblOldpassword");
            this.lblOldpassword.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(250)))), ((int)(((byte)(249)))), ((int)(((byte)(249)))));
            this.lblOldpassword.Name = "lblOldpassword";
            // 
            // cbxMask
            // 
            resources.ApplyResources(this.cbxMask, "cbxMask");
            this.cbxMask.BackColor = System.Drawing.Color.Transparent;
            this.cbxMask.Name = "cbxMask";
            this.cbxMask.UseVisualStyleBackColor = false;
            this.cbxMask.CheckedChanged += new System.EventHandler(this.cbxMask_CheckedChanged);
            // 
            // scS_ErrorProvider1
            // 
            this.scS_ErrorProvider1.BlinkStyle = System.Windows.Forms.ErrorBlinkStyle.NeverBlink;
            this.scS_ErrorProvider1.ContainerControl = this;
            resources.ApplyResources(this.scS_ErrorProvider1, "scS_ErrorProvider1");
            // 
            // errorProvider1
            // 
            this.errorProvider1.BlinkStyle = System.Windows.Forms.ErrorBlinkStyle.NeverBlink;
            this.errorProvider1.ContainerControl = this;
            // 
            // lblError
            // 
            resources.ApplyResources(this.lblError, "lblError");
            this.lblError.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(250)))), ((int)(((byte)(249)))), ((int)(((byte)(249)))));
            this.lblError.ForeColor = System.Drawing.Color.Red;
            this.lblError.Name = "lblError";
            // 
            // ManualUSBConfigData
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.lblError);
            this.Controls.Add(this.cbxMask);
            this.Controls.Add(this.scS_GroupBox1);
            this.Controls.Add(this.chbxDisplayAdvance);
            this.Controls.Add(this.amT_Lable23);
            this.Controls.Add(this.lblNewPassword);
            this.Controls.Add(this.lblConfirmNewPass);
            this.Controls.Add(this.txtOldPassword);
            this.Controls.Add(this.amT_Lable21);
            this.Controls.Add(this.txtPassword);
            this.Controls.Add(this.lblOldpassword);
            this.Controls.Add(this.label8);
            this.Controls.Add(this.txtConfirmPassword);
            this.DoubleBuffered = true;
            this.Name = "ManualUSBConfigData";
            this.scS_GroupBox1.ResumeLayout(false);
            this.pnlAdvanced.ResumeLayout(false);
            this.pnlAdvanced.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.scS_ErrorProvider1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.errorProvider1)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private AMT_SW_GUI.AMT_Lable amT_Lable1;
        private AMT_SW_GUI.AMT_Lable lblOldpassword;
        private AMT_SW_GUI.AMT_Lable lblNewPassword;
        private AMT_SW_GUI.AMT_Lable lblConfirmNewPass;
        private System.Windows.Forms.TextBox txtOldPassword;
        private System.Windows.Forms.TextBox txtConfirmPassword;
        private System.Windows.Forms.TextBox txtPassword;
        private AMT_SW_GUI.AMT_CheckBox chbxDisplayAdvance;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.Label label5;
        private System.Windows.Forms.Label label6;
        private System.Windows.Forms.ComboBox cmbxPowerPolicy;
        private AMT_SW_GUI.AMT_CheckBox chbxITConsent;
        private AMT_SW_GUI.AMT_Lable amT_Lable9;
        private AMT_SW_GUI.AMT_Lable lblDomain;
        private AMT_SW_GUI.AMT_Lable amT_Lable11;
        private AMT_SW_GUI.AMT_CheckBox chbxEnableKVM;
        private AMT_SW_GUI.AMT_Lable lblHostName;
        private AMT_SW_GUI.AMT_Lable lblIp;
        private AMT_SW_GUI.AMT_Lable lblPrimaryDNS;
        private AMT_SW_GUI.AMT_CheckBox chbxDHCPEnabled;
        private AMT_SW_GUI.AMT_Lable lblSubnet;
        private System.Windows.Forms.TextBox txtDomainName;
        private AMT_SW_GUI.AMT_Lable lbl2DNS;
        private System.Windows.Forms.TextBox txtHostname;
        private AMT_SW_GUI.AMT_Lable lblGW;
        private AMT_SW_GUI.AMT_Lable amT_Lable23;
        private AMT_SW_GUI.AMT_Lable amT_Lable21;
        private System.Windows.Forms.Label label8;
        private AMT_SW_GUI.AMT_Lable amT_Lable5;
        private Gui.Utils.SCS_ErrorProvider scS_ErrorProvider1;
        private AMT_SW_GUI.AMT_IPAddress txtIP;
        private AMT_SW_GUI.AMT_IPAddress txt2DNS;
        private AMT_SW_GUI.AMT_IPAddress txtPDNS;
        private AMT_SW_GUI.AMT_IPAddress txtGateway;
        private AMT_SW_GUI.AMT_IPAddress txtSubnet;
        private System.Windows.Forms.Label label1;
        private AMT_SW_GUI.AMT_Lable label29;
        private AMT_SW_GUI.AMT_GroupBox scS_GroupBox1;
        private System.Windows.Forms.Panel pnlAdvanced;
        private Gui.Utils.SCS_ErrorProvider errorProvider1;
        private AMT_SW_GUI.AMT_CheckBox cbxMask;
        private AMT_SW_GUI.AMT_Lable lblUserConsent;
        private AMT_SW_GUI.AMT_RadioButton rbtnAll;
        private AMT_SW_GUI.AMT_RadioButton rbtnNone;
        private AMT_SW_GUI.AMT_RadioButton rbtnKVM;
        private AMT_SW_GUI.AMT_Lable lblError;
    }
}
