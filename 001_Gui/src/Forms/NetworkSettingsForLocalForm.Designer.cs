namespace Gui.Forms
{
	partial class NetworkSettingsForLocalForm
	{
		private System.ComponentModel.IContainer components;

		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(NetworkSettingsForLocalForm));
			this.btnOk = new AMT_SW_GUI.AMT_OuterButton(this.components);
			this.btnCancel = new AMT_SW_GUI.AMT_OuterButton(this.components);
			this.contentPanel = new System.Windows.Forms.Panel();
			this.panel2 = new System.Windows.Forms.Panel();
			this.rbtnDNSDynamicUpdate = new AMT_SW_GUI.AMT_RadioButton(this.components);
			this.rbtnDNSOnlyDHCPUpdate = new AMT_SW_GUI.AMT_RadioButton(this.components);
			this.rbtnDNSNoUpdate = new AMT_SW_GUI.AMT_RadioButton(this.components);
			this.amT_Lable4 = new AMT_SW_GUI.AMT_Lable(this.components);
			this.label3 = new System.Windows.Forms.Label();
			this.amT_Lable3 = new AMT_SW_GUI.AMT_Lable(this.components);
			this.chbxSharedFQDN = new AMT_SW_GUI.AMT_CheckBox(this.components);
			this.helpBtnUC1 = new Gui.Controls.HelpBtnUC();
			this.amT_Lable2 = new AMT_SW_GUI.AMT_Lable(this.components);
			this.amT_Lable1 = new AMT_SW_GUI.AMT_Lable(this.components);
			this.amT_IPAddress2 = new AMT_SW_GUI.AMT_IPAddress();
			this.amT_IPAddress1 = new AMT_SW_GUI.AMT_IPAddress();
			this.rbtnSetIP = new AMT_SW_GUI.AMT_RadioButton(this.components);
			this.panel1 = new System.Windows.Forms.Panel();
			this.cmbxFQDNMethod = new System.Windows.Forms.ComboBox();
			this.txbFQDN = new System.Windows.Forms.TextBox();
			this.rbtnHostFQDN = new AMT_SW_GUI.AMT_RadioButton(this.components);
			this.rbtnSetFQDN = new AMT_SW_GUI.AMT_RadioButton(this.components);
			this.scS_Lable2 = new AMT_SW_GUI.AMT_Lable(this.components);
			this.rbtnDHCP = new AMT_SW_GUI.AMT_RadioButton(this.components);
			this.rbtnUseStatic = new AMT_SW_GUI.AMT_RadioButton(this.components);
			this.scS_Lable3 = new AMT_SW_GUI.AMT_Lable(this.components);
			this.label2 = new System.Windows.Forms.Label();
			this.scS_Lable1 = new AMT_SW_GUI.AMT_Lable(this.components);
			this.label42 = new AMT_SW_GUI.AMT_Lable(this.components);
			this.label1 = new System.Windows.Forms.Label();
			this.innerPane1 = new ScsControls.InnerPane();
			this.infoProvider = new Gui.Utils.SCS_ErrorProvider(this.components);
			this.scS_ErrorProvider1 = new Gui.Utils.SCS_ErrorProvider(this.components);
			this.contentPanel.SuspendLayout();
			this.panel2.SuspendLayout();
			this.panel1.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.infoProvider)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.scS_ErrorProvider1)).BeginInit();
			this.SuspendLayout();
			// 
			// btnOk
			// 
			this.btnOk.BackColor = System.Drawing.Color.Transparent;
			resources.ApplyResources(this.btnOk, "btnOk");
			this.btnOk.FlatAppearance.BorderSize = 0;
			this.btnOk.FlatAppearance.MouseDownBackColor = System.Drawing.Color.Transparent;
			this.btnOk.FlatAppearance.MouseOverBackColor = System.Drawing.Color.Transparent;
			this.btnOk.ForeColor = System.Drawing.Color.FromArgb(0, 59, 108);
			this.btnOk.Name = "btnOk";
			this.btnOk.UseVisualStyleBackColor = true;
			this.btnOk.Click += new System.EventHandler(this.btnOk_Click);
			// 
			// btnCancel
			// 
			this.btnCancel.BackColor = System.Drawing.Color.Transparent;
			resources.ApplyResources(this.btnCancel, "btnCancel");
			this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.btnCancel.FlatAppearance.BorderSize = 0;
			this.btnCancel.FlatAppearance.MouseDownBackColor = System.Drawing.Color.Transparent;
			this.btnCancel.FlatAppearance.MouseOverBackColor = System.Drawing.Color.Transparent;
			this.btnCancel.ForeColor = System.Drawing.Color.FromArgb(0, 59, 108);
			this.btnCancel.Name = "btnCancel";
			this.btnCancel.UseVisualStyleBackColor = true;
			this.btnCancel.Click += new System.EventHandler(this.btnCancel_Click);
			// 
			// contentPanel
			// 
			this.contentPanel.BackgroundImage = Gui.Properties.Resources.background;
			resources.ApplyResources(this.contentPanel, "contentPanel");
			this.contentPanel.Controls.Add(this.panel2);
			this.contentPanel.Controls.Add(this.amT_Lable4);
			this.contentPanel.Controls.Add(this.label3);
			this.contentPanel.Controls.Add(this.amT_Lable3);
			this.contentPanel.Controls.Add(this.chbxSharedFQDN);
			this.contentPanel.Controls.Add(this.helpBtnUC1);
			this.contentPanel.Controls.Add(this.amT_Lable2);
			this.contentPanel.Controls.Add(this.amT_Lable1);
			this.contentPanel.Controls.Add(this.amT_IPAddress2);
			this.contentPanel.Controls.Add(this.amT_IPAddress1);
			this.contentPanel.Controls.Add(this.rbtnSetIP);
			this.contentPanel.Controls.Add(this.panel1);
			this.contentPanel.Controls.Add(this.scS_Lable2);
			this.contentPanel.Controls.Add(this.rbtnDHCP);
			this.contentPanel.Controls.Add(this.rbtnUseStatic);
			this.contentPanel.Controls.Add(this.scS_Lable3);
			this.contentPanel.Controls.Add(this.label2);
			this.contentPanel.Controls.Add(this.scS_Lable1);
			this.contentPanel.Controls.Add(this.label42);
			this.contentPanel.Controls.Add(this.label1);
			this.contentPanel.Controls.Add(this.innerPane1);
			this.contentPanel.Controls.Add(this.btnCancel);
			this.contentPanel.Controls.Add(this.btnOk);
			this.contentPanel.Name = "contentPanel";
			// 
			// panel2
			// 
			this.panel2.BackColor = System.Drawing.Color.FromArgb(250, 249, 249);
			this.panel2.Controls.Add(this.rbtnDNSDynamicUpdate);
			this.panel2.Controls.Add(this.rbtnDNSOnlyDHCPUpdate);
			this.panel2.Controls.Add(this.rbtnDNSNoUpdate);
			resources.ApplyResources(this.panel2, "panel2");
			this.panel2.Name = "panel2";
			// 
			// rbtnDNSDynamicUpdate
			// 
			resources.ApplyResources(this.rbtnDNSDynamicUpdate, "rbtnDNSDynamicUpdate");
			this.rbtnDNSDynamicUpdate.BackColor = System.Drawing.Color.White;
			this.rbtnDNSDynamicUpdate.Checked = true;
			this.rbtnDNSDynamicUpdate.Name = "rbtnDNSDynamicUpdate";
			this.rbtnDNSDynamicUpdate.TabStop = true;
			this.rbtnDNSDynamicUpdate.UseVisualStyleBackColor = true;
			// 
			// rbtnDNSOnlyDHCPUpdate
			// 
			resources.ApplyResources(this.rbtnDNSOnlyDHCPUpdate, "rbtnDNSOnlyDHCPUpdate");
			this.rbtnDNSOnlyDHCPUpdate.BackColor = System.Drawing.Color.White;
			this.rbtnDNSOnlyDHCPUpdate.Name = "rbtnDNSOnlyDHCPUpdate";
			this.rbtnDNSOnlyDHCPUpdate.UseVisualStyleBackColor = true;
			// 
			// rbtnDNSNoUpdate
			// 
			resources.ApplyResources(this.rbtnDNSNoUpdate, "rbtnDNSNoUpdate");
			this.rbtnDNSNoUpdate.BackColor = System.Drawing.Color.White;
			this.rbtnDNSNoUpdate.Name = "rbtnDNSNoUpdate";
			this.rbtnDNSNoUpdate.UseVisualStyleBackColor = true;
			// 
			// amT_Lable4
			// 
			resources.ApplyResources(this.amT_Lable4, "amT_Lable4");
			this.amT_Lable4.BackColor = System.Drawing.Color.White;
			this.amT_Lable4.ForeColor = System.Drawing.Color.FromArgb(31, 112, 176);
			this.amT_Lable4.Name = "amT_Lable4";
			// 
			// label3
			// 
			this.label3.BackColor = System.Drawing.Color.FromArgb(31, 112, 176);
			resources.ApplyResources(this.label3, "label3");
			this.label3.Name = "label3";
			// 
			// amT_Lable3
			// 
			resources.ApplyResources(this.amT_Lable3, "amT_Lable3");
			this.amT_Lable3.BackColor = System.Drawing.Color.FromArgb(250, 249, 249);
			this.amT_Lable3.Name = "amT_Lable3";
			// 
			// chbxSharedFQDN
			// 
			resources.ApplyResources(this.chbxSharedFQDN, "chbxSharedFQDN");
			this.chbxSharedFQDN.BackColor = System.Drawing.Color.White;
			this.chbxSharedFQDN.Name = "chbxSharedFQDN";
			this.chbxSharedFQDN.UseVisualStyleBackColor = true;
			// 
			// helpBtnUC1
			// 
			resources.ApplyResources(this.helpBtnUC1, "helpBtnUC1");
			this.helpBtnUC1.BackColor = System.Drawing.Color.Transparent;
			this.helpBtnUC1.HelpPath = null;
			this.helpBtnUC1.Name = "helpBtnUC1";
			this.helpBtnUC1.TabStop = false;
			// 
			// amT_Lable2
			// 
			resources.ApplyResources(this.amT_Lable2, "amT_Lable2");
			this.amT_Lable2.BackColor = System.Drawing.Color.FromArgb(250, 249, 249);
			this.amT_Lable2.Name = "amT_Lable2";
			// 
			// amT_Lable1
			// 
			resources.ApplyResources(this.amT_Lable1, "amT_Lable1");
			this.amT_Lable1.BackColor = System.Drawing.Color.FromArgb(250, 249, 249);
			this.amT_Lable1.Name = "amT_Lable1";
			// 
			// amT_IPAddress2
			// 
			this.amT_IPAddress2.BackColor = System.Drawing.SystemColors.Window;
			this.amT_IPAddress2.IsSubnet = true;
			resources.ApplyResources(this.amT_IPAddress2, "amT_IPAddress2");
			this.amT_IPAddress2.MinimumSize = new System.Drawing.Size(140, 20);
			this.amT_IPAddress2.Name = "amT_IPAddress2";
			this.amT_IPAddress2.TextChanged += new AMT_SW_GUI.TextChangedEventHandler(this.amT_IPAddress2_TextChanged);
			this.amT_IPAddress2.Leave += new System.EventHandler(this.amT_IPAddress2_Leave);
			// 
			// amT_IPAddress1
			// 
			this.amT_IPAddress1.BackColor = System.Drawing.SystemColors.Window;
			this.amT_IPAddress1.IsSubnet = false;
			resources.ApplyResources(this.amT_IPAddress1, "amT_IPAddress1");
			this.amT_IPAddress1.MinimumSize = new System.Drawing.Size(140, 20);
			this.amT_IPAddress1.Name = "amT_IPAddress1";
			this.amT_IPAddress1.TextChanged += new AMT_SW_GUI.TextChangedEventHandler(this.amT_IPAddress1_TextChanged);
			// 
			// rbtnSetIP
			// 
			resources.ApplyResources(this.rbtnSetIP, "rbtnSetIP");
			this.rbtnSetIP.BackColor = System.Drawing.Color.White;
			this.rbtnSetIP.Name = "rbtnSetIP";
			this.rbtnSetIP.UseVisualStyleBackColor = true;
			this.rbtnSetIP.CheckedChanged += new System.EventHandler(this.rbtnSetIP_CheckedChanged);
			// 
			// panel1
			// 
			this.panel1.BackColor = System.Drawing.Color.FromArgb(250, 249, 249);
			this.panel1.Controls.Add(this.cmbxFQDNMethod);
			this.panel1.Controls.Add(this.txbFQDN);
			this.panel1.Controls.Add(this.rbtnHostFQDN);
			this.panel1.Controls.Add(this.rbtnSetFQDN);
			resources.ApplyResources(this.panel1, "panel1");
			this.panel1.Name = "panel1";
			// 
			// cmbxFQDNMethod
			// 
			this.cmbxFQDNMethod.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.cmbxFQDNMethod.DropDownWidth = 235;
			this.cmbxFQDNMethod.FormattingEnabled = true;
			this.cmbxFQDNMethod.Items.AddRange(new object[] {
				resources.GetString("cmbxFQDNMethod.Items"),
				resources.GetString("cmbxFQDNMethod.Items1"),
				resources.GetString("cmbxFQDNMethod.Items2"),
				resources.GetString("cmbxFQDNMethod.Items3"),
				resources.GetString("cmbxFQDNMethod.Items4")});
			resources.ApplyResources(this.cmbxFQDNMethod, "cmbxFQDNMethod");
			this.cmbxFQDNMethod.Name = "cmbxFQDNMethod";
			this.cmbxFQDNMethod.SelectedIndexChanged += new System.EventHandler(this.cmbxFQDNMethod_SelectedIndexChanged);
			// 
			// txbFQDN
			// 
			resources.ApplyResources(this.txbFQDN, "txbFQDN");
			this.txbFQDN.Name = "txbFQDN";
			this.txbFQDN.TextChanged += new System.EventHandler(this.textBox1_TextChanged);
			// 
			// rbtnHostFQDN
			// 
			resources.ApplyResources(this.rbtnHostFQDN, "rbtnHostFQDN");
			this.rbtnHostFQDN.BackColor = System.Drawing.Color.White;
			this.rbtnHostFQDN.Checked = true;
			this.rbtnHostFQDN.Name = "rbtnHostFQDN";
			this.rbtnHostFQDN.TabStop = true;
			this.rbtnHostFQDN.UseVisualStyleBackColor = true;
			this.rbtnHostFQDN.CheckedChanged += new System.EventHandler(this.rbtnHostFQDN_CheckedChanged);
			// 
			// rbtnSetFQDN
			// 
			resources.ApplyResources(this.rbtnSetFQDN, "rbtnSetFQDN");
			this.rbtnSetFQDN.BackColor = System.Drawing.Color.White;
			this.rbtnSetFQDN.Name = "rbtnSetFQDN";
			this.rbtnSetFQDN.UseVisualStyleBackColor = true;
			this.rbtnSetFQDN.CheckedChanged += new System.EventHandler(this.rbtnSetFQDN_CheckedChanged);
			// 
			// scS_Lable2
			// 
			resources.ApplyResources(this.scS_Lable2, "scS_Lable2");
			this.scS_Lable2.BackColor = System.Drawing.Color.FromArgb(250, 249, 249);
			this.scS_Lable2.Name = "scS_Lable2";
			// 
			// rbtnDHCP
			// 
			resources.ApplyResources(this.rbtnDHCP, "rbtnDHCP");
			this.rbtnDHCP.BackColor = System.Drawing.Color.White;
			this.rbtnDHCP.Checked = true;
			this.rbtnDHCP.Name = "rbtnDHCP";
			this.rbtnDHCP.TabStop = true;
			this.rbtnDHCP.UseVisualStyleBackColor = true;
			// 
			// rbtnUseStatic
			// 
			resources.ApplyResources(this.rbtnUseStatic, "rbtnUseStatic");
			this.rbtnUseStatic.BackColor = System.Drawing.Color.White;
			this.rbtnUseStatic.Name = "rbtnUseStatic";
			this.rbtnUseStatic.UseVisualStyleBackColor = true;
			// 
			// scS_Lable3
			// 
			resources.ApplyResources(this.scS_Lable3, "scS_Lable3");
			this.scS_Lable3.BackColor = System.Drawing.Color.White;
			this.scS_Lable3.ForeColor = System.Drawing.Color.FromArgb(31, 112, 176);
			this.scS_Lable3.Name = "scS_Lable3";
			// 
			// label2
			// 
			this.label2.BackColor = System.Drawing.Color.FromArgb(31, 112, 176);
			resources.ApplyResources(this.label2, "label2");
			this.label2.Name = "label2";
			// 
			// scS_Lable1
			// 
			resources.ApplyResources(this.scS_Lable1, "scS_Lable1");
			this.scS_Lable1.BackColor = System.Drawing.Color.FromArgb(250, 249, 249);
			this.scS_Lable1.Name = "scS_Lable1";
			// 
			// label42
			// 
			resources.ApplyResources(this.label42, "label42");
			this.label42.BackColor = System.Drawing.Color.White;
			this.label42.ForeColor = System.Drawing.Color.FromArgb(31, 112, 176);
			this.label42.Name = "label42";
			// 
			// label1
			// 
			this.label1.BackColor = System.Drawing.Color.FromArgb(31, 112, 176);
			resources.ApplyResources(this.label1, "label1");
			this.label1.Name = "label1";
			// 
			// innerPane1
			// 
			this.innerPane1.BackColor = System.Drawing.Color.Transparent;
			this.innerPane1.BorderColor = System.Drawing.Color.FromArgb(164, 192, 223);
			this.innerPane1.FillColor = System.Drawing.Color.FromArgb(250, 249, 249);
			resources.ApplyResources(this.innerPane1, "innerPane1");
			this.innerPane1.Name = "innerPane1";
			this.innerPane1.RoundCorners = 5;
			this.innerPane1.TabStop = false;
			// 
			// infoProvider
			// 
			this.infoProvider.BlinkStyle = System.Windows.Forms.ErrorBlinkStyle.NeverBlink;
			this.infoProvider.ContainerControl = this;
			resources.ApplyResources(this.infoProvider, "infoProvider");
			// 
			// scS_ErrorProvider1
			// 
			this.scS_ErrorProvider1.BlinkStyle = System.Windows.Forms.ErrorBlinkStyle.NeverBlink;
			this.scS_ErrorProvider1.ContainerControl = this;
			resources.ApplyResources(this.scS_ErrorProvider1, "scS_ErrorProvider1");
			// 
			// NetworkSettingsForLocalForm
			// 
			this.AcceptButton = this.btnOk;
			resources.ApplyResources(this, "$this");
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.CancelButton = this.btnCancel;
			this.Controls.Add(this.contentPanel);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.Name = "NetworkSettingsForLocalForm";
			this.contentPanel.ResumeLayout(false);
			this.contentPanel.PerformLayout();
			this.panel2.ResumeLayout(false);
			this.panel2.PerformLayout();
			this.panel1.ResumeLayout(false);
			this.panel1.PerformLayout();
			((System.ComponentModel.ISupportInitialize)(this.infoProvider)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.scS_ErrorProvider1)).EndInit();
			this.ResumeLayout(false);
		}

		private System.Windows.Forms.Panel contentPanel;
		private AMT_SW_GUI.AMT_OuterButton btnCancel;
		private AMT_SW_GUI.AMT_OuterButton btnOk;
		private ScsControls.InnerPane innerPane1;
		private AMT_SW_GUI.AMT_RadioButton rbtnSetFQDN;
		private AMT_SW_GUI.AMT_RadioButton rbtnHostFQDN;
		private AMT_SW_GUI.AMT_Lable label42;
		private System.Windows.Forms.Label label1;
		private AMT_SW_GUI.AMT_Lable scS_Lable1;
		private AMT_SW_GUI.AMT_Lable scS_Lable2;
		private AMT_SW_GUI.AMT_RadioButton rbtnDHCP;
		private AMT_SW_GUI.AMT_RadioButton rbtnUseStatic;
		private AMT_SW_GUI.AMT_Lable scS_Lable3;
		private System.Windows.Forms.Label label2;
		private System.Windows.Forms.Panel panel1;
		private Gui.Utils.SCS_ErrorProvider infoProvider;
		private System.Windows.Forms.TextBox txbFQDN;
		private AMT_SW_GUI.AMT_RadioButton rbtnSetIP;
		private AMT_SW_GUI.AMT_IPAddress amT_IPAddress2;
		private AMT_SW_GUI.AMT_IPAddress amT_IPAddress1;
		private AMT_SW_GUI.AMT_Lable amT_Lable2;
		private AMT_SW_GUI.AMT_Lable amT_Lable1;
		private Gui.Utils.SCS_ErrorProvider scS_ErrorProvider1;
		private Gui.Controls.HelpBtnUC helpBtnUC1;
		private System.Windows.Forms.ComboBox cmbxFQDNMethod;
		private AMT_SW_GUI.AMT_CheckBox chbxSharedFQDN;
		private AMT_SW_GUI.AMT_Lable amT_Lable4;
		private System.Windows.Forms.Label label3;
		private AMT_SW_GUI.AMT_Lable amT_Lable3;
		private System.Windows.Forms.Panel panel2;
		private AMT_SW_GUI.AMT_RadioButton rbtnDNSDynamicUpdate;
		private AMT_SW_GUI.AMT_RadioButton rbtnDNSOnlyDHCPUpdate;
		private AMT_SW_GUI.AMT_RadioButton rbtnDNSNoUpdate;
	}
}
