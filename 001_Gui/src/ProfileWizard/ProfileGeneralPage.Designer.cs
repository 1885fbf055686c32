namespace Gui.ProfileWizard
{
    partial class ProfileGeneralPage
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
            instance = null;
        }

        #region Component Designer generated code

        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ProfileGeneralPage));
            this.DigestPasswordTextBox = new System.Windows.Forms.TextBox();
            this.txbPassword = new System.Windows.Forms.TextBox();
            this.toolTip1 = new System.Windows.Forms.ToolTip(this.components);
            this.IdleTimeout = new System.Windows.Forms.NumericUpDown();
            this.PowerPolicyList = new System.Windows.Forms.ComboBox();
            this.label3 = new System.Windows.Forms.Label();
            this.panelInterfaces = new System.Windows.Forms.Panel();
            this.kvmCheckboxPanel = new System.Windows.Forms.Panel();
            this.btnKVMAdvanced = new AMT_SW_GUI.AMT_WideInnerButton(this.components);
            this.EnableKVM = new AMT_SW_GUI.AMT_CheckBox(this.components);
            this.interfacesPanel = new System.Windows.Forms.Panel();
            this.EnableWebUI = new AMT_SW_GUI.AMT_CheckBox(this.components);
            this.EnableSol = new AMT_SW_GUI.AMT_CheckBox(this.components);
            this.EnableIder = new AMT_SW_GUI.AMT_CheckBox(this.components);
            this.KVMPanel = new System.Windows.Forms.Panel();
            this.chbxShowRFB = new AMT_SW_GUI.AMT_CheckBox(this.components);
            this.RFBPasswordTextBox = new System.Windows.Forms.TextBox();
            this.kvmPassLabel = new AMT_SW_GUI.AMT_Lable(this.components);
            this.panel2 = new System.Windows.Forms.Panel();
            this.label42 = new AMT_SW_GUI.AMT_Lable(this.components);
            this.label26 = new AMT_SW_GUI.AMT_Lable(this.components);
            this.label1 = new System.Windows.Forms.Label();
            this.powerPanel = new System.Windows.Forms.Panel();
            this.chbxWOL = new AMT_SW_GUI.AMT_CheckBox(this.components);
            this.scS_Lable5 = new AMT_SW_GUI.AMT_Lable(this.components);
            this.label44 = new AMT_SW_GUI.AMT_Lable(this.components);
            this.label31 = new AMT_SW_GUI.AMT_Lable(this.components);
            this.label29 = new AMT_SW_GUI.AMT_Lable(this.components);
            this.label2 = new System.Windows.Forms.Label();
            this.passwordPanel = new System.Windows.Forms.Panel();
            this.rbtnMaster = new AMT_SW_GUI.AMT_RadioButton(this.components);
            this.rbtnRandom = new AMT_SW_GUI.AMT_RadioButton(this.components);
            this.rbtnFixed = new AMT_SW_GUI.AMT_RadioButton(this.components);
            this.scS_Lable1 = new AMT_SW_GUI.AMT_Lable(this.components);
            this.cbxMaskAdmin = new AMT_SW_GUI.AMT_CheckBox(this.components);
            this.panelNetwork = new System.Windows.Forms.Panel();
            this.networkSettingsPanel = new System.Windows.Forms.Panel();
            this.chbxLocalTimeSync = new AMT_SW_GUI.AMT_CheckBox(this.components);
            this.btnFCFH = new AMT_SW_GUI.AMT_WideInnerButton(this.components);
            this.btnNetworkSettings = new AMT_SW_GUI.AMT_InnerButton(this.components);
            this.scS_Lable7 = new AMT_SW_GUI.AMT_Lable(this.components);
            this.EnablePingCheckbox = new AMT_SW_GUI.AMT_CheckBox(this.components);
            this.chbxCILA = new AMT_SW_GUI.AMT_CheckBox(this.components);
            this.mebxPanel = new System.Windows.Forms.Panel();
            this.lblMEBxpass = new AMT_SW_GUI.AMT_Lable(this.components);
            this.cbxMask = new AMT_SW_GUI.AMT_CheckBox(this.components);
            this.panel1 = new System.Windows.Forms.Panel();
            this.scS_Lable2 = new AMT_SW_GUI.AMT_Lable(this.components);
            this.infoProvider = new Gui.Utils.SCS_ErrorProvider(this.components);
            System.Windows.Forms.Label LblFixScreenWidth;
            LblFixScreenWidth = new System.Windows.Forms.Label();
            ((System.ComponentModel.ISupportInitialize)(this.IdleTimeout)).BeginInit();
            this.panelInterfaces.SuspendLayout();
            this.kvmCheckboxPanel.SuspendLayout();
            this.interfacesPanel.SuspendLayout();
            this.KVMPanel.SuspendLayout();
            this.panel2.SuspendLayout();
            this.powerPanel.SuspendLayout();
            this.passwordPanel.SuspendLayout();
            this.panelNetwork.SuspendLayout();
            this.networkSettingsPanel.SuspendLayout();
            this.mebxPanel.SuspendLayout();
            this.panel1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.infoProvider)).BeginInit();
            this.SuspendLayout();
            // 
            // LblFixScreenWidth
            // 
            LblFixScreenWidth.BackColor = System.Drawing.Color.Transparent;
            resources.ApplyResources(LblFixScreenWidth, "LblFixScreenWidth");
            LblFixScreenWidth.Name = "LblFixScreenWidth";
            // 
            // DigestPasswordTextBox
            // 
            this.infoProvider.SetError(this.DigestPasswordTextBox, resources.GetString("DigestPasswordTextBox.Error"));
            this.infoProvider.SetIconAlignment(this.DigestPasswordTextBox, ((System.Windows.Forms.ErrorIconAlignment)(resources.GetObject("DigestPasswordTextBox.IconAlignment"))));
            resources.ApplyResources(this.DigestPasswordTextBox, "DigestPasswordTextBox");
            this.DigestPasswordTextBox.Name = "DigestPasswordTextBox";
            this.toolTip1.SetToolTip(this.DigestPasswordTextBox, resources.GetString("DigestPasswordTextBox.ToolTip"));
            this.DigestPasswordTextBox.TextChanged += new System.EventHandler(this.DigestPasswordTextBox_TextChanged);
            // 
            // txbPassword
            // 
            this.infoProvider.SetError(this.txbPassword, resources.GetString("txbPassword.Error"));
            this.infoProvider.SetIconAlignment(this.txbPassword, ((System.Windows.Forms.ErrorIconAlignment)(resources.GetObject("txbPassword.IconAlignment"))));
            resources.ApplyResources(this.txbPassword, "txbPassword");
            this.txbPassword.Name = "txbPassword";
            this.toolTip1.SetToolTip(this.txbPassword, resources.GetString("txbPassword.ToolTip"));
            this.txbPassword.TextChanged += new System.EventHandler(this.txbPassword_TextChanged);
            // 
            // IdleTimeout
            // 
            resources.ApplyResources(this.IdleTimeout, "IdleTimeout");
            this.IdleTimeout.Maximum = new decimal(new int[] {
            65535,
            0,
            0,
            0});
            this.IdleTimeout.Minimum = new decimal(new int[] {
            1,
            0,
            0,
            0});
            this.IdleTimeout.Name = "IdleTimeout";
            this.toolTip1.SetToolTip(this.IdleTimeout, resources.GetString("IdleTimeout.ToolTip"));
            this.IdleTimeout.Value = new decimal(new int[] {
            3,
            0,
            0,
            0});
            this.IdleTimeout.ValueChanged += new System.EventHandler(this.IdleTimeout_ValueChanged);
            // 
            // PowerPolicyList
            // 
            this.PowerPolicyList.DisplayMember = "0";
            this.PowerPolicyList.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            resources.ApplyResources(this.PowerPolicyList, "PowerPolicyList");
            this.PowerPolicyList.Name = "PowerPolicyList";
            this.toolTip1.SetToolTip(this.PowerPolicyList, resources.GetString("PowerPolicyList.ToolTip"));
            this.PowerPolicyList.SelectedIndexChanged += new System.EventHandler(this.PowerPolicyList_SelectedIndexChanged);
            // 
            // label3
            // 
            this.label3.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(31)))), ((int)(((byte)(112)))), ((int)(((byte)(176)))));
            resources.ApplyResources(this.label3, "label3");
            this.label3.Name = "label3";
            // 
            // panelInterfaces
            // 
            this.panelInterfaces.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(250)))), ((int)(((byte)(249)))), ((int)(((byte)(249)))));
            this.panelInterfaces.Controls.Add(this.kvmCheckboxPanel);
            this.panelInterfaces.Controls.Add(this.interfacesPanel);
            this.panelInterfaces.Controls.Add(this.KVMPanel);
            this.panelInterfaces.Controls.Add(this.panel2);
            resources.ApplyResources(this.panelInterfaces, "panelInterfaces");
            this.panelInterfaces.Name = "panelInterfaces";
            // 
            // kvmCheckboxPanel
            // 
            this.kvmCheckboxPanel.Controls.Add(this.btnKVMAdvanced);
            this.kvmCheckboxPanel.Controls.Add(this.EnableKVM);
            resources.ApplyResources(this.kvmCheckboxPanel, "kvmCheckboxPanel");
            this.kvmCheckboxPanel.Name = "kvmCheckboxPanel";
            // 
            // btnKVMAdvanced
            // 
            this.btnKVMAdvanced.BackColor = System.Drawing.Color.White;
            resources.ApplyResources(this.btnKVMAdvanced, "btnKVMAdvanced");
            this.btnKVMAdvanced.FlatAppearance.BorderSize = 0;
            this.btnKVMAdvanced.FlatAppearance.MouseDownBackColor = System.Drawing.Color.White;
            this.btnKVMAdvanced.FlatAppearance.MouseOverBackColor = System.Drawing.Color.White;
            this.btnKVMAdvanced.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(0)))), ((int)(((byte)(59)))), ((int)(((byte)(108)))));
            this.btnKVMAdvanced.Name = "btnKVMAdvanced";
            this.btnKVMAdvanced.UseVisualStyleBackColor = true;
            this.btnKVMAdvanced.Click += new System.EventHandler(this.amT_WideInnerButton1_Click);
            // 
            // EnableKVM
            // 
            resources.ApplyResources(this.EnableKVM, "EnableKVM");
            this.EnableKVM.BackColor = System.Drawing.Color.White;
            this.EnableKVM.Checked = true;
            this.EnableKVM.CheckState = System.Windows.Forms.CheckState.Checked;
            this.EnableKVM.Name = "EnableKVM";
            this.EnableKVM.UseVisualStyleBackColor = true;
            this.EnableKVM.CheckedChanged += new System.EventHandler(this.EnableKVM_CheckedChanged);
            // 
            // interfacesPanel
            // 
            this.interfacesPanel.Controls.Add(this.EnableWebUI);
            this.interfacesPanel.Controls.Add(this.EnableSol);
            this.interfacesPanel.Controls.Add(this.EnableIder);
            resources.ApplyResources(this.interfacesPanel, "interfacesPanel");
            this.interfacesPanel.Name = "interfacesPanel";
            // 
            // EnableWebUI
            // 
            resources.ApplyResources(this.EnableWebUI, "EnableWebUI");
            this.EnableWebUI.BackColor = System.Drawing.Color.White;
            this.EnableWebUI.Checked = true;
            this.EnableWebUI.CheckState = System.Windows.Forms.CheckState.Checked;
            this.EnableWebUI.Name = "EnableWebUI";
            this.EnableWebUI.UseVisualStyleBackColor = true;
            // 
            // EnableSol
            // 
            resources.ApplyResources(this.EnableSol, "EnableSol");
            this.EnableSol.BackColor = System.Drawing.Color.White;
            this.EnableSol.Checked = true;
            this.EnableSol.CheckState = System.Windows.Forms.CheckState.Checked;
            this.EnableSol.Name = "EnableSol";
            this.EnableSol.UseVisualStyleBackColor = true;
            // 
            // EnableIder
            // 
            resources.ApplyResources(this.EnableIder, "EnableIder");
            this.EnableIder.BackColor = System.Drawing.Color.White;
            this.EnableIder.Checked = true;
            this.EnableIder.CheckState = System.Windows.Forms.CheckState.Checked;
            this.EnableIder.Name = "EnableIder";
            this.EnableIder.UseVisualStyleBackColor = true;
            // 
            // KVMPanel
            // 
            this.KVMPanel.Controls.Add(this.chbxShowRFB);
            this.KVMPanel.Controls.Add(this.RFBPasswordTextBox);
            this.KVMPanel.Controls.Add(this.kvmPassLabel);
            resources.ApplyResources(this.KVMPanel, "KVMPanel");
            this.KVMPanel.Name = "KVMPanel";
            // 
            // chbxShowRFB
            // 
            resources.ApplyResources(this.chbxShowRFB, "chbxShowRFB");
            this.chbxShowRFB.BackColor = System.Drawing.Color.White;
            this.chbxShowRFB.Name = "chbxShowRFB";
            this.chbxShowRFB.UseVisualStyleBackColor = true;
            this.chbxShowRFB.CheckedChanged += new System.EventHandler(this.scS_CheckBox1_CheckedChanged);
            // 
            // RFBPasswordTextBox
            // 
            this.infoProvider.SetError(this.RFBPasswordTextBox, resources.GetString("RFBPasswordTextBox.Error"));
            this.infoProvider.SetIconAlignment(this.RFBPasswordTextBox, ((System.Windows.Forms.ErrorIconAlignment)(resources.GetObject("RFBPasswordTextBox.IconAlignment"))));
            resources.ApplyResources(this.RFBPasswordTextBox, "RFBPasswordTextBox");
            this.RFBPasswordTextBox.Name = "RFBPasswordTextBox";
            this.RFBPasswordTextBox.TextChanged += new System.EventHandler(this.RFBPasswordTextBox_TextChanged);
            // 
            // kvmPassLabel
            // 
            resources.ApplyResources(this.kvmPassLabel, "kvmPassLabel");
            this.kvmPassLabel.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(250)))), ((int)(((byte)(249)))), ((int)(((byte)(249)))));
            this.kvmPassLabel.Name = "kvmPassLabel";
            // 
            // panel2
            // 
            this.panel2.Controls.Add(this.label42);
            this.panel2.Controls.Add(this.label26);
            this.panel2.Controls.Add(this.label1);
            resources.ApplyResources(this.panel2, "panel2");
            this.panel2.Name = "panel2";
            // 
            // label42
            // 
            resources.ApplyResources(this.label42, "label42");
            this.label42.BackColor = System.Drawing.Color.White;
            this.label42.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(31)))), ((int)(((byte)(112)))), ((int)(((byte)(176)))));
            this.label42.Name = "label42";
            // 
            // label26
            // 
            resources.ApplyResources(this.label26, "label26");
            this.label26.BackColor = System.Drawing.Color.White;
            this.label26.Name = "label26";
            // 
            // label1
            // 
            this.label1.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(31)))), ((int)(((byte)(112)))), ((int)(((byte)(176)))));
            resources.ApplyResources(this.label1, "label1");
            this.label1.Name = "label1";
            // 
            // powerPanel
            // 
            this.powerPanel.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(250)))), ((int)(((byte)(249)))), ((int)(((byte)(249)))));
            this.powerPanel.Controls.Add(this.chbxWOL);
            this.powerPanel.Controls.Add(this.scS_Lable5);
            this.powerPanel.Controls.Add(this.label44);
            this.powerPanel.Controls.Add(this.label31);
            this.powerPanel.Controls.Add(this.IdleTimeout);
            this.powerPanel.Controls.Add(this.PowerPolicyList);
            this.powerPanel.Controls.Add(this.label29);
            this.powerPanel.Controls.Add(this.label2);
            resources.ApplyResources(this.powerPanel, "powerPanel");
            this.powerPanel.Name = "powerPanel";
            this.powerPanel.Paint += new System.Windows.Forms.PaintEventHandler(this.powerPanel_Paint);
            // 
            // chbxWOL
            // 
            resources.ApplyResources(this.chbxWOL, "chbxWOL");
            this.chbxWOL.BackColor = System.Drawing.Color.White;
            this.chbxWOL.Checked = true;
            this.chbxWOL.CheckState = System.Windows.Forms.CheckState.Checked;
            this.chbxWOL.MaximumSize = new System.Drawing.Size(420, 0);
            this.chbxWOL.Name = "chbxWOL";
            this.chbxWOL.UseVisualStyleBackColor = true;
            this.chbxWOL.CheckedChanged += new System.EventHandler(this.chbxWOL_CheckedChanged);
            // 
            // scS_Lable5
            // 
            resources.ApplyResources(this.scS_Lable5, "scS_Lable5");
            this.scS_Lable5.BackColor = System.Drawing.Color.White;
            this.scS_Lable5.Name = "scS_Lable5";
            this.scS_Lable5.Click += new System.EventHandler(this.scS_Lable5_Click);
            // 
            // label44
            // 
            resources.ApplyResources(this.label44, "label44");
            this.label44.BackColor = System.Drawing.Color.White;
            this.label44.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(31)))), ((int)(((byte)(112)))), ((int)(((byte)(176)))));
            this.label44.Name = "label44";
            this.label44.Click += new System.EventHandler(this.label44_Click);
            // 
            // label31
            // 
            resources.ApplyResources(this.label31, "label31");
            this.label31.BackColor = System.Drawing.Color.White;
            this.label31.Name = "label31";
            this.label31.Click += new System.EventHandler(this.label31_Click);
            // 
            // label29
            // 
            resources.ApplyResources(this.label29, "label29");
            this.label29.BackColor = System.Drawing.Color.White;
            this.label29.Name = "label29";
            this.label29.Click += new System.EventHandler(this.label29_Click);
            // 
            // label2
            // 
            this.label2.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(31)))), ((int)(((byte)(112)))), ((int)(((byte)(176)))));
            resources.ApplyResources(this.label2, "label2");
            this.label2.Name = "label2";
            this.label2.Click += new System.EventHandler(this.label2_Click);
            // 
            // passwordPanel
            // 
            this.passwordPanel.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(250)))), ((int)(((byte)(249)))), ((int)(((byte)(249)))));
            this.passwordPanel.Controls.Add(this.rbtnMaster);
            this.passwordPanel.Controls.Add(this.rbtnRandom);
            this.passwordPanel.Controls.Add(this.rbtnFixed);
            this.passwordPanel.Controls.Add(this.scS_Lable1);
            this.passwordPanel.Controls.Add(this.DigestPasswordTextBox);
            this.passwordPanel.Controls.Add(this.cbxMaskAdmin);
            resources.ApplyResources(this.passwordPanel, "passwordPanel");
            this.passwordPanel.Name = "passwordPanel";
            // 
            // rbtnMaster
            // 
            resources.ApplyResources(this.rbtnMaster, "rbtnMaster");
            this.rbtnMaster.BackColor = System.Drawing.Color.White;
            this.rbtnMaster.Name = "rbtnMaster";
            this.rbtnMaster.TabStop = true;
            this.rbtnMaster.UseVisualStyleBackColor = true;
            // 
            // rbtnRandom
            // 
            resources.ApplyResources(this.rbtnRandom, "rbtnRandom");
            this.rbtnRandom.BackColor = System.Drawing.Color.White;
            this.rbtnRandom.Name = "rbtnRandom";
            this.rbtnRandom.TabStop = true;
            this.rbtnRandom.UseVisualStyleBackColor = true;
            this.rbtnRandom.CheckedChanged += new System.EventHandler(this.rbtnRandom_CheckedChanged);
            // 
            // rbtnFixed
            // 
            resources.ApplyResources(this.rbtnFixed, "rbtnFixed");
            this.rbtnFixed.BackColor = System.Drawing.Color.White;
            this.rbtnFixed.Name = "rbtnFixed";
            this.rbtnFixed.TabStop = true;
            this.rbtnFixed.UseVisualStyleBackColor = true;
            this.rbtnFixed.CheckedChanged += new System.EventHandler(this.rbtnFixed_CheckedChanged);
            // 
            // scS_Lable1
            // 
            resources.ApplyResources(this.scS_Lable1, "scS_Lable1");
            this.scS_Lable1.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(250)))), ((int)(((byte)(249)))), ((int)(((byte)(249)))));
            this.scS_Lable1.Name = "scS_Lable1";
            // 
            // cbxMaskAdmin
            // 
            resources.ApplyResources(this.cbxMaskAdmin, "cbxMaskAdmin");
            this.cbxMaskAdmin.BackColor = System.Drawing.Color.White;
            this.cbxMaskAdmin.Name = "cbxMaskAdmin";
            this.cbxMaskAdmin.UseVisualStyleBackColor = true;
            this.cbxMaskAdmin.CheckedChanged += new System.EventHandler(this.cbxMaskAdmin_CheckedChanged);
            // 
            // panelNetwork
            // 
            this.panelNetwork.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(250)))), ((int)(((byte)(249)))), ((int)(((byte)(249)))));
            this.panelNetwork.Controls.Add(this.networkSettingsPanel);
            this.panelNetwork.Controls.Add(this.passwordPanel);
            this.panelNetwork.Controls.Add(this.mebxPanel);
            this.panelNetwork.Controls.Add(this.panel1);
            resources.ApplyResources(this.panelNetwork, "panelNetwork");
            this.panelNetwork.Name = "panelNetwork";
            // 
            // networkSettingsPanel
            // 
            this.networkSettingsPanel.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(250)))), ((int)(((byte)(249)))), ((int)(((byte)(249)))));
            this.networkSettingsPanel.Controls.Add(this.chbxLocalTimeSync);
            this.networkSettingsPanel.Controls.Add(this.btnFCFH);
            this.networkSettingsPanel.Controls.Add(this.btnNetworkSettings);
            this.networkSettingsPanel.Controls.Add(this.scS_Lable7);
            this.networkSettingsPanel.Controls.Add(this.EnablePingCheckbox);
            this.networkSettingsPanel.Controls.Add(this.chbxCILA);
            resources.ApplyResources(this.networkSettingsPanel, "networkSettingsPanel");
            this.networkSettingsPanel.Name = "networkSettingsPanel";
            // 
            // chbxLocalTimeSync
            // 
            resources.ApplyResources(this.chbxLocalTimeSync, "chbxLocalTimeSync");
            this.chbxLocalTimeSync.BackColor = System.Drawing.Color.White;
            this.chbxLocalTimeSync.Name = "chbxLocalTimeSync";
            this.chbxLocalTimeSync.UseVisualStyleBackColor = true;
            // 
            // btnFCFH
            // 
            this.btnFCFH.BackColor = System.Drawing.Color.White;
            resources.ApplyResources(this.btnFCFH, "btnFCFH");
            this.btnFCFH.FlatAppearance.BorderSize = 0;
            this.btnFCFH.FlatAppearance.MouseDownBackColor = System.Drawing.Color.White;
            this.btnFCFH.FlatAppearance.MouseOverBackColor = System.Drawing.Color.White;
            this.btnFCFH.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(0)))), ((int)(((byte)(59)))), ((int)(((byte)(108)))));
            this.btnFCFH.Name = "btnFCFH";
            this.btnFCFH.UseVisualStyleBackColor = true;
            this.btnFCFH.Click += new System.EventHandler(this.btnFCFH_Click);
            // 
            // btnNetworkSettings
            // 
            this.btnNetworkSettings.BackColor = System.Drawing.Color.White;
            resources.ApplyResources(this.btnNetworkSettings, "btnNetworkSettings");
            this.btnNetworkSettings.CanBeWide = false;
            this.btnNetworkSettings.FlatAppearance.BorderSize = 0;
            this.btnNetworkSettings.FlatAppearance.MouseDownBackColor = System.Drawing.Color.White;
            this.btnNetworkSettings.FlatAppearance.MouseOverBackColor = System.Drawing.Color.White;
            this.btnNetworkSettings.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(0)))), ((int)(((byte)(59)))), ((int)(((byte)(108)))));
            this.btnNetworkSettings.Name = "btnNetworkSettings";
            this.btnNetworkSettings.UseVisualStyleBackColor = true;
            this.btnNetworkSettings.Click += new System.EventHandler(this.btnNetworkSettings_Click);
            // 
            // scS_Lable7
            // 
            resources.ApplyResources(this.scS_Lable7, "scS_Lable7");
            this.scS_Lable7.BackColor = System.Drawing.Color.White;
            this.scS_Lable7.Name = "scS_Lable7";
            // 
            // EnablePingCheckbox
            // 
            resources.ApplyResources(this.EnablePingCheckbox, "EnablePingCheckbox");
            this.EnablePingCheckbox.BackColor = System.Drawing.Color.White;
            this.EnablePingCheckbox.Checked = true;
            this.EnablePingCheckbox.CheckState = System.Windows.Forms.CheckState.Checked;
            this.EnablePingCheckbox.Name = "EnablePingCheckbox";
            this.EnablePingCheckbox.UseVisualStyleBackColor = true;
            // 
            // chbxCILA
            // 
            resources.ApplyResources(this.chbxCILA, "chbxCILA");
            this.chbxCILA.BackColor = System.Drawing.Color.White;
            this.chbxCILA.Checked = true;
            this.chbxCILA.CheckState = System.Windows.Forms.CheckState.Checked;
            this.chbxCILA.Name = "chbxCILA";
            this.chbxCILA.UseVisualStyleBackColor = true;
            this.chbxCILA.CheckedChanged += new System.EventHandler(this.chbxCILA_CheckedChanged);
            this.chbxCILA.EnabledChanged += new System.EventHandler(this.chbxCILA_CheckedChanged);
            // 
            // mebxPanel
            // 
            this.mebxPanel.Controls.Add(this.lblMEBxpass);
            this.mebxPanel.Controls.Add(this.txbPassword);
            this.mebxPanel.Controls.Add(this.cbxMask);
            resources.ApplyResources(this.mebxPanel, "mebxPanel");
            this.mebxPanel.Name = "mebxPanel";
            // 
            // lblMEBxpass
            // 
            resources.ApplyResources(this.lblMEBxpass, "lblMEBxpass");
            this.lblMEBxpass.BackColor = System.Drawing.Color.White;
            this.lblMEBxpass.Name = "lblMEBxpass";
            // 
            // cbxMask
            // 
            resources.ApplyResources(this.cbxMask, "cbxMask");
            this.cbxMask.BackColor = System.Drawing.Color.White;
            this.cbxMask.Name = "cbxMask";
            this.cbxMask.UseVisualStyleBackColor = true;
            this.cbxMask.CheckedChanged += new System.EventHandler(this.cbxMask_CheckedChanged);
            // 
            // panel1
            // 
            this.panel1.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(250)))), ((int)(((byte)(249)))), ((int)(((byte)(249)))));
            this.panel1.Controls.Add(this.scS_Lable2);
            this.panel1.Controls.Add(this.label3);
            resources.ApplyResources(this.panel1, "panel1");
            this.panel1.Name = "panel1";
            // 
            // scS_Lable2
            // 
            resources.ApplyResources(this.scS_Lable2, "scS_Lable2");
            this.scS_Lable2.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(250)))), ((int)(((byte)(249)))), ((int)(((byte)(249)))));
            this.scS_Lable2.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(31)))), ((int)(((byte)(112)))), ((int)(((byte)(176)))));
            this.scS_Lable2.Name = "scS_Lable2";
            // 
            // infoProvider
            // 
            this.infoProvider.BlinkStyle = System.Windows.Forms.ErrorBlinkStyle.NeverBlink;
            this.infoProvider.ContainerControl = this;
            resources.ApplyResources(this.infoProvider, "infoProvider");
            // 
            // ProfileGeneralPage
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.White;
            this.BackgroundImage = global::Gui.Properties.Resources.inner_pane_center;
            this.Controls.Add(this.panelNetwork);
            this.Controls.Add(this.powerPanel);
            this.Controls.Add(this.panelInterfaces);
            this.Controls.Add(LblFixScreenWidth);
            this.Name = "ProfileGeneralPage";
            ((System.ComponentModel.ISupportInitialize)(this.IdleTimeout)).EndInit();
            this.panelInterfaces.ResumeLayout(false);
            this.kvmCheckboxPanel.ResumeLayout(false);
            this.kvmCheckboxPanel.PerformLayout();
            this.interfacesPanel.ResumeLayout(false);
            this.interfacesPanel.PerformLayout();
            this.KVMPanel.ResumeLayout(false);
            this.KVMPanel.PerformLayout();
            this.panel2.ResumeLayout(false);
            this.panel2.PerformLayout();
            this.powerPanel.ResumeLayout(false);
            this.powerPanel.PerformLayout();
            this.passwordPanel.ResumeLayout(false);
            this.passwordPanel.PerformLayout();
            this.panelNetwork.ResumeLayout(false);
            this.networkSettingsPanel.ResumeLayout(false);
            this.networkSettingsPanel.PerformLayout();
            this.mebxPanel.ResumeLayout(false);
            this.mebxPanel.PerformLayout();
            this.panel1.ResumeLayout(false);
            this.panel1.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.infoProvider)).EndInit();
            this.ResumeLayout(false);
        }

        #endregion

        private AMT_SW_GUI.AMT_CheckBox cbxMaskAdmin;
        private System.Windows.Forms.TextBox DigestPasswordTextBox;
        private AMT_SW_GUI.AMT_Lable scS_Lable1;
        private AMT_SW_GUI.AMT_CheckBox cbxMask;
        private System.Windows.Forms.TextBox txbPassword;
        private AMT_SW_GUI.AMT_Lable lblMEBxpass;
        private Gui.Utils.SCS_ErrorProvider infoProvider;
        private System.Windows.Forms.ToolTip toolTip1;
        private AMT_SW_GUI.AMT_Lable scS_Lable2;
        private System.Windows.Forms.Label label3;
        private AMT_SW_GUI.AMT_CheckBox EnablePingCheckbox;
        private AMT_SW_GUI.AMT_CheckBox chbxCILA;
        private System.Windows.Forms.Panel panelInterfaces;
        private AMT_SW_GUI.AMT_CheckBox EnableIder;
        private AMT_SW_GUI.AMT_CheckBox EnableSol;
        private AMT_SW_GUI.AMT_CheckBox EnableWebUI;
        private System.Windows.Forms.Panel panel2;
        private AMT_SW_GUI.AMT_Lable label42;
        private AMT_SW_GUI.AMT_Lable label26;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.Panel interfacesPanel;
        private System.Windows.Forms.Panel KVMPanel;
        private System.Windows.Forms.Panel powerPanel;
        private AMT_SW_GUI.AMT_Lable scS_Lable5;
        private AMT_SW_GUI.AMT_Lable label44;
        private AMT_SW_GUI.AMT_Lable label31;
        private System.Windows.Forms.NumericUpDown IdleTimeout;
        private System.Windows.Forms.ComboBox PowerPolicyList;
        private AMT_SW_GUI.AMT_Lable label29;
        private System.Windows.Forms.Label label2;
        private AMT_SW_GUI.AMT_CheckBox chbxWOL;
        private System.Windows.Forms.Panel passwordPanel;
        private System.Windows.Forms.Panel panelNetwork;
        private System.Windows.Forms.Panel panel1;
        private System.Windows.Forms.Panel networkSettingsPanel;
        private AMT_SW_GUI.AMT_CheckBox chbxShowRFB;
        private System.Windows.Forms.TextBox RFBPasswordTextBox;
        private AMT_SW_GUI.AMT_Lable kvmPassLabel;
        private System.Windows.Forms.Panel kvmCheckboxPanel;
        private AMT_SW_GUI.AMT_CheckBox EnableKVM;
        private System.Windows.Forms.Panel mebxPanel;
        private AMT_SW_GUI.AMT_WideInnerButton btnKVMAdvanced;
        private AMT_SW_GUI.AMT_RadioButton rbtnFixed;
        private AMT_SW_GUI.AMT_RadioButton rbtnMaster;
        private AMT_SW_GUI.AMT_RadioButton rbtnRandom;
        private AMT_SW_GUI.AMT_InnerButton btnNetworkSettings;
        private AMT_SW_GUI.AMT_Lable scS_Lable7;
        private AMT_SW_GUI.AMT_WideInnerButton btnFCFH;
        private AMT_SW_GUI.AMT_CheckBox chbxLocalTimeSync;
    }
}
