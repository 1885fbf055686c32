using AMT_SW_GUI;
using Gui.Forms;
using Gui.Utils;

namespace Gui.Forms
{
    partial class ServiceSettingsForm
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ServiceSettingsForm));
            this.btnOk = new AMT_SW_GUI.AMT_OuterButton(this.components);
            this.btnCancel = new AMT_SW_GUI.AMT_OuterButton(this.components);
            this.contentPanel = new System.Windows.Forms.Panel();
            this.amtFlatTabControl1 = new AMT_SW_GUI.AMTFlatTabControl();
            this.options = new System.Windows.Forms.TabPage();
            this.amT_Lable5 = new AMT_SW_GUI.AMT_Lable(this.components);
            this.label5 = new System.Windows.Forms.Label();
            this.amT_Lable2 = new AMT_SW_GUI.AMT_Lable(this.components);
            this.numericUpDown1 = new System.Windows.Forms.NumericUpDown();
            this.label4 = new AMT_SW_GUI.AMT_Lable(this.components);
            this.rbtnNone = new AMT_SW_GUI.AMT_RadioButton(this.components);
            this.rbtnHello = new AMT_SW_GUI.AMT_RadioButton(this.components);
            this.rbtnOTP = new AMT_SW_GUI.AMT_RadioButton(this.components);
            this.amT_Lable1 = new AMT_SW_GUI.AMT_Lable(this.components);
            this.scS_Lable7 = new AMT_SW_GUI.AMT_Lable(this.components);
            this.amT_Lable3 = new AMT_SW_GUI.AMT_Lable(this.components);
            this.label2 = new System.Windows.Forms.Label();
            this.tbScriptLocation = new System.Windows.Forms.TextBox();
            this.nudPortNum = new System.Windows.Forms.NumericUpDown();
            this.scripts = new System.Windows.Forms.TabPage();
            this.chbxValidateScript = new AMT_SW_GUI.AMT_CheckBox(this.components);
            this.lblScriptTimeout = new AMT_SW_GUI.AMT_Lable(this.components);
            this.nudScriptTimeout = new System.Windows.Forms.NumericUpDown();
            this.lblAdvanceSettings = new AMT_SW_GUI.AMT_Lable(this.components);
            this.label8 = new System.Windows.Forms.Label();
            this.chbxUnconfigureOnFailure = new AMT_SW_GUI.AMT_CheckBox(this.components);
            this.lblScriptDetails = new AMT_SW_GUI.AMT_Lable(this.components);
            this.label7 = new System.Windows.Forms.Label();
            this.amT_Lable4 = new AMT_SW_GUI.AMT_Lable(this.components);
            this.txbPostUnconfig = new System.Windows.Forms.TextBox();
            this.chbxPostUnconfig = new AMT_SW_GUI.AMT_CheckBox(this.components);
            this.txbPreUnconfigure = new System.Windows.Forms.TextBox();
            this.chbxPreUnconfig = new AMT_SW_GUI.AMT_CheckBox(this.components);
            this.txbConfigPath = new System.Windows.Forms.TextBox();
            this.chbxPostConfig = new AMT_SW_GUI.AMT_CheckBox(this.components);
            this.security = new System.Windows.Forms.TabPage();
            this.amT_Lable7 = new AMT_SW_GUI.AMT_Lable(this.components);
            this.amT_Lable9 = new AMT_SW_GUI.AMT_Lable(this.components);
            this.amT_Lable6 = new AMT_SW_GUI.AMT_Lable(this.components);
            this.label1 = new System.Windows.Forms.Label();
            this.lblMPStatus = new AMT_SW_GUI.AMT_Lable(this.components);
            this.btnSet = new AMT_SW_GUI.AMT_InnerButton(this.components);
            this.amT_Lable8 = new AMT_SW_GUI.AMT_Lable(this.components);
            this.label6 = new System.Windows.Forms.Label();
            this.lblMPbutton = new AMT_SW_GUI.AMT_Lable(this.components);
            this.storage = new System.Windows.Forms.TabPage();
            this.pnlStorageSecurity = new System.Windows.Forms.Panel();
            this.btnCertExport = new AMT_SW_GUI.AMT_InnerButton(this.components);
            this.btnCertImport = new AMT_SW_GUI.AMT_InnerButton(this.components);
            this.label12 = new System.Windows.Forms.Label();
            this.amT_Lable11 = new AMT_SW_GUI.AMT_Lable(this.components);
            this.label11 = new System.Windows.Forms.Label();
            this.pnlCertificateWarning = new System.Windows.Forms.Panel();
            this.pctCertificateWarning = new System.Windows.Forms.PictureBox();
            this.lblCertWarning = new System.Windows.Forms.Label();
            this.pnlDatabase = new System.Windows.Forms.Panel();
            this.cmbDatabaseServer = new System.Windows.Forms.ComboBox();
            this.rdbSQLAuthentication = new System.Windows.Forms.RadioButton();
            this.btnRefreshDBList = new AMT_SW_GUI.AMT_InnerButton(this.components);
            this.label9 = new System.Windows.Forms.Label();
            this.lblDbName = new System.Windows.Forms.Label();
            this.lblDatabaseServer = new System.Windows.Forms.Label();
            this.rdbWindowsAuthentication = new System.Windows.Forms.RadioButton();
            this.txtDatabaseName = new System.Windows.Forms.TextBox();
            this.storage_db_label = new AMT_SW_GUI.AMT_Lable(this.components);
            this.label3 = new System.Windows.Forms.Label();
            this.amT_GroupBox1 = new AMT_SW_GUI.AMT_GroupBox(this.components);
            this.lblSQLPassword = new System.Windows.Forms.Label();
            this.lblDBUserName = new System.Windows.Forms.Label();
            this.txtSQLUsername = new System.Windows.Forms.TextBox();
            this.txtSQLPassword = new System.Windows.Forms.TextBox();
            this.helpBtnUC1 = new Gui.Controls.HelpBtnUC();
            this.InfoProvider = new Gui.Utils.SCS_ErrorProvider(this.components);
            this.dlgCertImport = new System.Windows.Forms.OpenFileDialog();
            this.dlgCertExport = new System.Windows.Forms.SaveFileDialog();
            this.contentPanel.SuspendLayout();
            this.amtFlatTabControl1.SuspendLayout();
            this.options.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.numericUpDown1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.nudPortNum)).BeginInit();
            this.scripts.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.nudScriptTimeout)).BeginInit();
            this.security.SuspendLayout();
            this.storage.SuspendLayout();
            this.pnlStorageSecurity.SuspendLayout();
            this.pnlCertificateWarning.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pctCertificateWarning)).BeginInit();
            this.pnlDatabase.SuspendLayout();
            this.amT_GroupBox1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.InfoProvider)).BeginInit();
            this.SuspendLayout();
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
            // contentPanel
            // 
            resources.ApplyResources(this.contentPanel, "contentPanel");
            this.contentPanel.Controls.Add(this.amtFlatTabControl1);
            this.contentPanel.Controls.Add(this.helpBtnUC1);
            this.contentPanel.Controls.Add(this.btnCancel);
            this.contentPanel.Controls.Add(this.btnOk);
            this.contentPanel.Name = "contentPanel";
            // 
            // amtFlatTabControl1
            // 
            this.amtFlatTabControl1.ActiveTabBorderColor = System.Drawing.Color.FromArgb(((int)(((byte)(84)))), ((int)(((byte)(143)))), ((int)(((byte)(195)))));
            this.amtFlatTabControl1.ActiveTabBottomColor = System.Drawing.Color.FromArgb(((int)(((byte)(250)))), ((int)(((byte)(249)))), ((int)(((byte)(249)))));
            this.amtFlatTabControl1.ActiveTabTopColor = System.Drawing.Color.FromArgb(((int)(((byte)(250)))), ((int)(((byte)(249)))), ((int)(((byte)(249)))));
            this.amtFlatTabControl1.BackgroundColor = System.Drawing.Color.FromArgb(((int)(((byte)(223)))), ((int)(((byte)(233)))), ((int)(((byte)(238)))));
            this.amtFlatTabControl1.Controls.Add(this.options);
            this.amtFlatTabControl1.Controls.Add(this.scripts);
            this.amtFlatTabControl1.Controls.Add(this.security);
            this.amtFlatTabControl1.Controls.Add(this.storage);
            this.amtFlatTabControl1.DrawMode = System.Windows.Forms.TabDrawMode.OwnerDrawFixed;
            resources.ApplyResources(this.amtFlatTabControl1, "amtFlatTabControl1");
            this.amtFlatTabControl1.InactiveTabBorderColor = System.Drawing.Color.Empty;
            this.amtFlatTabControl1.InactiveTabBottomColor = System.Drawing.Color.FromArgb(((int)(((byte)(102)))), ((int)(((byte)(151)))), ((int)(((byte)(188)))));
            this.amtFlatTabControl1.InactiveTabTopColor = System.Drawing.Color.FromArgb(((int)(((byte)(152)))), ((int)(((byte)(187)))), ((int)(((byte)(214)))));
            this.amtFlatTabControl1.Name = "amtFlatTabControl1";
            this.amtFlatTabControl1.SelectedIndex = 0;
            this.amtFlatTabControl1.Selected += new System.Windows.Forms.TabControlEventHandler(this.amtFlatTabControl1_Selected);
            // 
            // options
            // 
            this.options.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(250)))), ((int)(((byte)(249)))), ((int)(((byte)(249)))));
            this.options.Controls.Add(this.amT_Lable5);
            this.options.Controls.Add(this.label5);
            this.options.Controls.Add(this.amT_Lable2);
            this.options.Controls.Add(this.numericUpDown1);
            this.options.Controls.Add(this.label4);
            this.options.Controls.Add(this.rbtnNone);
            this.options.Controls.Add(this.rbtnHello);
            this.options.Controls.Add(this.rbtnOTP);
            this.options.Controls.Add(this.amT_Lable1);
            this.options.Controls.Add(this.scS_Lable7);
            this.options.Controls.Add(this.amT_Lable3);
            this.options.Controls.Add(this.label2);
            this.options.Controls.Add(this.tbScriptLocation);
            this.options.Controls.Add(this.nudPortNum);
            resources.ApplyResources(this.options, "options");
            this.options.Name = "options";
            // 
            // amT_Lable5
            // 
            resources.ApplyResources(this.amT_Lable5, "amT_Lable5");
            this.amT_Lable5.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(250)))), ((int)(((byte)(249)))), ((int)(((byte)(249)))));
            this.amT_Lable5.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(31)))), ((int)(((byte)(112)))), ((int)(((byte)(176)))));
            this.amT_Lable5.Name = "amT_Lable5";
            // 
            // label5
            // 
            this.label5.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(31)))), ((int)(((byte)(112)))), ((int)(((byte)(176)))));
            resources.ApplyResources(this.label5, "label5");
            this.label5.Name = "label5";
            // 
            // amT_Lable2
            // 
            resources.ApplyResources(this.amT_Lable2, "amT_Lable2");
            this.amT_Lable2.BackColor = System.Drawing.Color.White;
            this.amT_Lable2.Name = "amT_Lable2";
            // 
            // numericUpDown1
            // 
            resources.ApplyResources(this.numericUpDown1, "numericUpDown1");
            this.numericUpDown1.Maximum = new decimal(new int[] {
            80,
            0,
            0,
            0});
            this.numericUpDown1.Minimum = new decimal(new int[] {
            10,
            0,
            0,
            0});
            this.numericUpDown1.Name = "numericUpDown1";
            this.numericUpDown1.Value = new decimal(new int[] {
            10,
            0,
            0,
            0});
            // 
            // label4
            // 
            resources.ApplyResources(this.label4, "label4");
            this.label4.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(250)))), ((int)(((byte)(249)))), ((int)(((byte)(249)))));
            this.label4.Name = "label4";
            // 
            // rbtnNone
            // 
            resources.ApplyResources(this.rbtnNone, "rbtnNone");
            this.rbtnNone.BackColor = System.Drawing.Color.White;
            this.rbtnNone.Name = "rbtnNone";
            this.rbtnNone.TabStop = true;
            this.rbtnNone.UseVisualStyleBackColor = true;
            this.rbtnNone.CheckedChanged += new System.EventHandler(this.rbtnNone_CheckedChanged);
            // 
            // rbtnHello
            // 
            resources.ApplyResources(this.rbtnHello, "rbtnHello");
            this.rbtnHello.BackColor = System.Drawing.Color.White;
            this.rbtnHello.Name = "rbtnHello";
            this.rbtnHello.TabStop = true;
            this.rbtnHello.UseVisualStyleBackColor = true;
            this.rbtnHello.CheckedChanged += new System.EventHandler(this.rbtnHello_CheckedChanged);
            // 
            // rbtnOTP
            // 
            resources.ApplyResources(this.rbtnOTP, "rbtnOTP");
            this.rbtnOTP.BackColor = System.Drawing.Color.White;
            this.rbtnOTP.Name = "rbtnOTP";
            this.rbtnOTP.TabStop = true;
            this.rbtnOTP.UseVisualStyleBackColor = true;
            this.rbtnOTP.CheckedChanged += new System.EventHandler(this.rbtnOTP_CheckedChanged);
            // 
            // amT_Lable1
            // 
            resources.ApplyResources(this.amT_Lable1, "amT_Lable1");
            this.amT_Lable1.BackColor = System.Drawing.Color.White;
            this.amT_Lable1.Name = "amT_Lable1";
            // 
            // scS_Lable7
            // 
            resources.ApplyResources(this.scS_Lable7, "scS_Lable7");
            this.scS_Lable7.BackColor = System.Drawing.Color.White;
            this.scS_Lable7.Name = "scS_Lable7";
            // 
            // amT_Lable3
            // 
            resources.ApplyResources(this.amT_Lable3, "amT_Lable3");
            this.amT_Lable3.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(250)))), ((int)(((byte)(249)))), ((int)(((byte)(249)))));
            this.amT_Lable3.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(31)))), ((int)(((byte)(112)))), ((int)(((byte)(176)))));
            this.amT_Lable3.Name = "amT_Lable3";
            // 
            // label2
            // 
            this.label2.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(31)))), ((int)(((byte)(112)))), ((int)(((byte)(176)))));
            resources.ApplyResources(this.label2, "label2");
            this.label2.Name = "label2";
            // 
            // tbScriptLocation
            // 
            resources.ApplyResources(this.tbScriptLocation, "tbScriptLocation");
            this.tbScriptLocation.Name = "tbScriptLocation";
            this.tbScriptLocation.TextChanged += new System.EventHandler(this.tbScriptLocation_TextChanged);
            // 
            // nudPortNum
            // 
            resources.ApplyResources(this.nudPortNum, "nudPortNum");
            this.nudPortNum.Maximum = new decimal(new int[] {
            65535,
            0,
            0,
            0});
            this.nudPortNum.Minimum = new decimal(new int[] {
            1025,
            0,
            0,
            0});
            this.nudPortNum.Name = "nudPortNum";
            this.nudPortNum.Value = new decimal(new int[] {
            9971,
            0,
            0,
            0});
            // 
            // scripts
            // 
            this.scripts.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(250)))), ((int)(((byte)(249)))), ((int)(((byte)(249)))));
            this.scripts.Controls.Add(this.chbxValidateScript);
            this.scripts.Controls.Add(this.lblScriptTimeout);
            this.scripts.Controls.Add(this.nudScriptTimeout);
            this.scripts.Controls.Add(this.lblAdvanceSettings);
            this.scripts.Controls.Add(this.label8);
            this.scripts.Controls.Add(this.chbxUnconfigureOnFailure);
            this.scripts.Controls.Add(this.lblScriptDetails);
            this.scripts.Controls.Add(this.label7);
            this.scripts.Controls.Add(this.amT_Lable4);
            this.scripts.Controls.Add(this.txbPostUnconfig);
            this.scripts.Controls.Add(this.chbxPostUnconfig);
            this.scripts.Controls.Add(this.txbPreUnconfigure);
            this.scripts.Controls.Add(this.chbxPreUnconfig);
            this.scripts.Controls.Add(this.txbConfigPath);
            this.scripts.Controls.Add(this.chbxPostConfig);
            resources.ApplyResources(this.scripts, "scripts");
            this.scripts.Name = "scripts";
            // 
            // chbxValidateScript
            // 
            resources.ApplyResources(this.chbxValidateScript, "chbxValidateScript");
            this.chbxValidateScript.BackColor = System.Drawing.Color.White;
            this.InfoProvider.SetError(this.chbxValidateScript, resources.GetString("chbxValidateScript.Error"));
            this.chbxValidateScript.Name = "chbxValidateScript";
            this.chbxValidateScript.UseVisualStyleBackColor = true;
            this.chbxValidateScript.CheckedChanged += new System.EventHandler(this.chbxValidateScript_CheckedChanged);
            // 
            // lblScriptTimeout
            // 
            resources.ApplyResources(this.lblScriptTimeout, "lblScriptTimeout");
            this.lblScriptTimeout.BackColor = System.Drawing.Color.White;
            this.lblScriptTimeout.Name = "lblScriptTimeout";
            // 
            // nudScriptTimeout
            // 
            resources.ApplyResources(this.nudScriptTimeout, "nudScriptTimeout");
            this.nudScriptTimeout.Maximum = new decimal(new int[] {
            3600,
            0,
            0,
            0});
            this.nudScriptTimeout.Minimum = new decimal(new int[] {
            1,
            0,
            0,
            0});
            this.nudScriptTimeout.Name = "nudScriptTimeout";
            this.nudScriptTimeout.Value = new decimal(new int[] {
            60,
            0,
            0,
            0});
            // 
            // lblAdvanceSettings
            // 
            resources.ApplyResources(this.lblAdvanceSettings, "lblAdvanceSettings");
            this.lblAdvanceSettings.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(250)))), ((int)(((byte)(249)))), ((int)(((byte)(249)))));
            this.lblAdvanceSettings.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(31)))), ((int)(((byte)(112)))), ((int)(((byte)(176)))));
            this.lblAdvanceSettings.Name = "lblAdvanceSettings";
            // 
            // label8
            // 
            this.label8.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(31)))), ((int)(((byte)(112)))), ((int)(((byte)(176)))));
            resources.ApplyResources(this.label8, "label8");
            this.label8.Name = "label8";
            // 
            // chbxUnconfigureOnFailure
            // 
            resources.ApplyResources(this.chbxUnconfigureOnFailure, "chbxUnconfigureOnFailure");
            this.chbxUnconfigureOnFailure.BackColor = System.Drawing.Color.White;
            this.InfoProvider.SetError(this.chbxUnconfigureOnFailure, resources.GetString("chbxUnconfigureOnFailure.Error"));
            this.chbxUnconfigureOnFailure.Name = "chbxUnconfigureOnFailure";
            this.chbxUnconfigureOnFailure.UseVisualStyleBackColor = true;
            this.chbxUnconfigureOnFailure.CheckedChanged += new System.EventHandler(this.chbxUnconfigureOnFailure_CheckedChanged);
            // 
            // lblScriptDetails
            // 
            resources.ApplyResources(this.lblScriptDetails, "lblScriptDetails");
            this.lblScriptDetails.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(250)))), ((int)(((byte)(249)))), ((int)(((byte)(249)))));
            this.lblScriptDetails.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(31)))), ((int)(((byte)(112)))), ((int)(((byte)(176)))));
            this.lblScriptDetails.Name = "lblScriptDetails";
            // 
            // label7
            // 
            this.label7.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(31)))), ((int)(((byte)(112)))), ((int)(((byte)(176)))));
            resources.ApplyResources(this.label7, "label7");
            this.label7.Name = "label7";
            // 
            // amT_Lable4
            // 
            resources.ApplyResources(this.amT_Lable4, "amT_Lable4");
            this.amT_Lable4.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(250)))), ((int)(((byte)(249)))), ((int)(((byte)(249)))));
            this.amT_Lable4.Name = "amT_Lable4";
            // 
            // txbPostUnconfig
            // 
            resources.ApplyResources(this.txbPostUnconfig, "txbPostUnconfig");
            this.txbPostUnconfig.Name = "txbPostUnconfig";
            this.txbPostUnconfig.TextChanged += new System.EventHandler(this.txbPostUnconfig_TextChanged);
            // 
            // chbxPostUnconfig
            // 
            resources.ApplyResources(this.chbxPostUnconfig, "chbxPostUnconfig");
            this.chbxPostUnconfig.BackColor = System.Drawing.Color.White;
            this.chbxPostUnconfig.Name = "chbxPostUnconfig";
            this.chbxPostUnconfig.UseVisualStyleBackColor = true;
            this.chbxPostUnconfig.CheckedChanged += new System.EventHandler(this.chbxPostUnconfig_CheckedChanged);
            // 
            // txbPreUnconfigure
            // 
            resources.ApplyResources(this.txbPreUnconfigure, "txbPreUnconfigure");
            this.txbPreUnconfigure.Name = "txbPreUnconfigure";
            this.txbPreUnconfigure.TextChanged += new System.EventHandler(this.txbPreUnconfigure_TextChanged);
            // 
            // chbxPreUnconfig
            // 
            resources.ApplyResources(this.chbxPreUnconfig, "chbxPreUnconfig");
            this.chbxPreUnconfig.BackColor = System.Drawing.Color.White;
            this.chbxPreUnconfig.Name = "chbxPreUnconfig";
            this.chbxPreUnconfig.UseVisualStyleBackColor = true;
            this.chbxPreUnconfig.CheckedChanged += new System.EventHandler(this.chbxPreUnconfig_CheckedChanged);
            // 
            // txbConfigPath
            // 
            resources.ApplyResources(this.txbConfigPath, "txbConfigPath");
            this.txbConfigPath.Name = "txbConfigPath";
            this.txbConfigPath.TextChanged += new System.EventHandler(this.txbConfigPath_TextChanged);
            // 
            // chbxPostConfig
            // 
            resources.ApplyResources(this.chbxPostConfig, "chbxPostConfig");
            this.chbxPostConfig.BackColor = System.Drawing.Color.White;
            this.chbxPostConfig.Name = "chbxPostConfig";
            this.chbxPostConfig.UseVisualStyleBackColor = true;
            this.chbxPostConfig.CheckedChanged += new System.EventHandler(this.chbxPostConfig_CheckedChanged);
            // 
            // security
            // 
            this.security.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(250)))), ((int)(((byte)(249)))), ((int)(((byte)(249)))));
            this.security.Controls.Add(this.amT_Lable7);
            this.security.Controls.Add(this.amT_Lable9);
            this.security.Controls.Add(this.amT_Lable6);
            this.security.Controls.Add(this.label1);
            this.security.Controls.Add(this.lblMPStatus);
            this.security.Controls.Add(this.btnSet);
            this.security.Controls.Add(this.amT_Lable8);
            this.security.Controls.Add(this.label6);
            this.security.Controls.Add(this.lblMPbutton);
            resources.ApplyResources(this.security, "security");
            this.security.Name = "security";
            // 
            // amT_Lable7
            // 
            resources.ApplyResources(this.amT_Lable7, "amT_Lable7");
            this.amT_Lable7.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(250)))), ((int)(((byte)(249)))), ((int)(((byte)(249)))));
            this.amT_Lable7.Name = "amT_Lable7";
            // 
            // amT_Lable9
            // 
            resources.ApplyResources(this.amT_Lable9, "amT_Lable9");
            this.amT_Lable9.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(250)))), ((int)(((byte)(249)))), ((int)(((byte)(249)))));
            this.amT_Lable9.Name = "amT_Lable9";
            // 
            // amT_Lable6
            // 
            resources.ApplyResources(this.amT_Lable6, "amT_Lable6");
            this.amT_Lable6.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(250)))), ((int)(((byte)(249)))), ((int)(((byte)(249)))));
            this.amT_Lable6.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(31)))), ((int)(((byte)(112)))), ((int)(((byte)(176)))));
            this.amT_Lable6.Name = "amT_Lable6";
            // 
            // label1
            // 
            this.label1.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(31)))), ((int)(((byte)(112)))), ((int)(((byte)(176)))));
            resources.ApplyResources(this.label1, "label1");
            this.label1.Name = "label1";
            // 
            // lblMPStatus
            // 
            resources.ApplyResources(this.lblMPStatus, "lblMPStatus");
            this.lblMPStatus.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(250)))), ((int)(((byte)(249)))), ((int)(((byte)(249)))));
            this.lblMPStatus.Name = "lblMPStatus";
            // 
            // btnSet
            // 
            this.btnSet.BackColor = System.Drawing.Color.White;
            resources.ApplyResources(this.btnSet, "btnSet");
            this.btnSet.CanBeWide = false;
            this.btnSet.FlatAppearance.BorderSize = 0;
            this.btnSet.FlatAppearance.MouseDownBackColor = System.Drawing.Color.White;
            this.btnSet.FlatAppearance.MouseOverBackColor = System.Drawing.Color.White;
            this.btnSet.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(0)))), ((int)(((byte)(59)))), ((int)(((byte)(108)))));
            this.btnSet.Name = "btnSet";
            this.btnSet.UseVisualStyleBackColor = true;
            this.btnSet.Click += new System.EventHandler(this.btnSet_Click);
            // 
            // amT_Lable8
            // 
            resources.ApplyResources(this.amT_Lable8, "amT_Lable8");
            this.amT_Lable8.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(250)))), ((int)(((byte)(249)))), ((int)(((byte)(249)))));
            this.amT_Lable8.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(31)))), ((int)(((byte)(112)))), ((int)(((byte)(176)))));
            this.amT_Lable8.Name = "amT_Lable8";
            // 
            // label6
            // 
            this.label6.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(31)))), ((int)(((byte)(112)))), ((int)(((byte)(176)))));
            resources.ApplyResources(this.label6, "label6");
            this.label6.Name = "label6";
            // 
            // lblMPbutton
            // 
            resources.ApplyResources(this.lblMPbutton, "lblMPbutton");
            this.lblMPbutton.BackColor = System.Drawing.Color.White;
            this.lblMPbutton.Name = "lblMPbutton";
            // 
            // storage
            // 
            this.storage.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(250)))), ((int)(((byte)(249)))), ((int)(((byte)(249)))));
            this.storage.Controls.Add(this.pnlStorageSecurity);
            this.storage.Controls.Add(this.pnlDatabase);
            resources.ApplyResources(this.storage, "storage");
            this.storage.Name = "storage";
            // 
            // pnlStorageSecurity
            // 
            this.pnlStorageSecurity.Controls.Add(this.btnCertExport);
            this.pnlStorageSecurity.Controls.Add(this.btnCertImport);
            this.pnlStorageSecurity.Controls.Add(this.label12);
            this.pnlStorageSecurity.Controls.Add(this.amT_Lable11);
            this.pnlStorageSecurity.Controls.Add(this.label11);
            this.pnlStorageSecurity.Controls.Add(this.pnlCertificateWarning);
            resources.ApplyResources(this.pnlStorageSecurity, "pnlStorageSecurity");
            this.pnlStorageSecurity.Name = "pnlStorageSecurity";
            // 
            // btnCertExport
            // 
            this.btnCertExport.BackColor = System.Drawing.Color.White;
            resources.ApplyResources(this.btnCertExport, "btnCertExport");
            this.btnCertExport.CanBeWide = false;
            this.btnCertExport.FlatAppearance.BorderSize = 0;
            this.btnCertExport.FlatAppearance.MouseDownBackColor = System.Drawing.Color.White;
            this.btnCertExport.FlatAppearance.MouseOverBackColor = System.Drawing.Color.White;
            this.btnCertExport.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(0)))), ((int)(((byte)(59)))), ((int)(((byte)(108)))));
            this.btnCertExport.Name = "btnCertExport";
            this.btnCertExport.UseVisualStyleBackColor = true;
            this.btnCertExport.Click += new System.EventHandler(this.btnCertExport_Click);
            // 
            // btnCertImport
            // 
            this.btnCertImport.BackColor = System.Drawing.Color.White;
            resources.ApplyResources(this.btnCertImport, "btnCertImport");
            this.btnCertImport.CanBeWide = false;
            this.btnCertImport.FlatAppearance.BorderSize = 0;
            this.btnCertImport.FlatAppearance.MouseDownBackColor = System.Drawing.Color.White;
            this.btnCertImport.FlatAppearance.MouseOverBackColor = System.Drawing.Color.White;
            this.btnCertImport.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(0)))), ((int)(((byte)(59)))), ((int)(((byte)(108)))));
            this.btnCertImport.Name = "btnCertImport";
            this.btnCertImport.UseVisualStyleBackColor = true;
            this.btnCertImport.Click += new System.EventHandler(this.btnCertImport_Click);
            // 
            // label12
            // 
            resources.ApplyResources(this.label12, "label12");
            this.label12.Name = "label12";
            // 
            // amT_Lable11
            // 
            resources.ApplyResources(this.amT_Lable11, "amT_Lable11");
            this.amT_Lable11.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(250)))), ((int)(((byte)(249)))), ((int)(((byte)(249)))));
            this.amT_Lable11.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(31)))), ((int)(((byte)(112)))), ((int)(((byte)(176)))));
            this.amT_Lable11.Name = "amT_Lable11";
            // 
            // label11
            // 
            this.label11.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(31)))), ((int)(((byte)(112)))), ((int)(((byte)(176)))));
            resources.ApplyResources(this.label11, "label11");
            this.label11.Name = "label11";
            // 
            // pnlCertificateWarning
            // 
            this.pnlCertificateWarning.Controls.Add(this.pctCertificateWarning);
            this.pnlCertificateWarning.Controls.Add(this.lblCertWarning);
            resources.ApplyResources(this.pnlCertificateWarning, "pnlCertificateWarning");
            this.pnlCertificateWarning.Name = "pnlCertificateWarning";
            // 
            // pctCertificateWarning
            // 
            resources.ApplyResources(this.pctCertificateWarning, "pctCertificateWarning");
            this.pctCertificateWarning.Name = "pctCertificateWarning";
            this.pctCertificateWarning.TabStop = false;
            // 
            // lblCertWarning
            // 
            resources.ApplyResources(this.lblCertWarning, "lblCertWarning");
            this.lblCertWarning.ForeColor = System.Drawing.Color.Red;
            this.lblCertWarning.Name = "lblCertWarning";
            // 
            // pnlDatabase
            // 
            this.pnlDatabase.Controls.Add(this.cmbDatabaseServer);
            this.pnlDatabase.Controls.Add(this.rdbSQLAuthentication);
            this.pnlDatabase.Controls.Add(this.btnRefreshDBList);
            this.pnlDatabase.Controls.Add(this.label9);
            this.pnlDatabase.Controls.Add(this.lblDbName);
            this.pnlDatabase.Controls.Add(this.lblDatabaseServer);
            this.pnlDatabase.Controls.Add(this.rdbWindowsAuthentication);
            this.pnlDatabase.Controls.Add(this.txtDatabaseName);
            this.pnlDatabase.Controls.Add(this.storage_db_label);
            this.pnlDatabase.Controls.Add(this.label3);
            this.pnlDatabase.Controls.Add(this.amT_GroupBox1);
            resources.ApplyResources(this.pnlDatabase, "pnlDatabase");
            this.pnlDatabase.Name = "pnlDatabase";
            // 
            // cmbDatabaseServer
            // 
            this.cmbDatabaseServer.FormattingEnabled = true;
            resources.ApplyResources(this.cmbDatabaseServer, "cmbDatabaseServer");
            this.cmbDatabaseServer.Name = "cmbDatabaseServer";
            // 
            // rdbSQLAuthentication
            // 
            resources.ApplyResources(this.rdbSQLAuthentication, "rdbSQLAuthentication");
            this.rdbSQLAuthentication.BackColor = System.Drawing.Color.Transparent;
            this.rdbSQLAuthentication.Name = "rdbSQLAuthentication";
            this.rdbSQLAuthentication.TabStop = true;
            this.rdbSQLAuthentication.UseVisualStyleBackColor = false;
            this.rdbSQLAuthentication.CheckedChanged += new System.EventHandler(this.rdbSQLAuthentication_CheckedChanged);
            // 
            // btnRefreshDBList
            // 
            this.btnRefreshDBList.BackColor = System.Drawing.Color.White;
            resources.ApplyResources(this.btnRefreshDBList, "btnRefreshDBList");
            this.btnRefreshDBList.CanBeWide = false;
            this.btnRefreshDBList.FlatAppearance.BorderSize = 0;
            this.btnRefreshDBList.FlatAppearance.MouseDownBackColor = System.Drawing.Color.White;
            this.btnRefreshDBList.FlatAppearance.MouseOverBackColor = System.Drawing.Color.White;
            this.btnRefreshDBList.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(0)))), ((int)(((byte)(59)))), ((int)(((byte)(108)))));
            this.btnRefreshDBList.Name = "btnRefreshDBList";
            this.btnRefreshDBList.UseVisualStyleBackColor = true;
            this.btnRefreshDBList.Click += new System.EventHandler(this.btnRefreshDBList_Click);
            // 
            // label9
            // 
            resources.ApplyResources(this.label9, "label9");
            this.label9.ForeColor = System.Drawing.SystemColors.ControlText;
            this.label9.Name = "label9";
            // 
            // lblDbName
            // 
            resources.ApplyResources(this.lblDbName, "lblDbName");
            this.lblDbName.Name = "lblDbName";
            // 
            // lblDatabaseServer
            // 
            resources.ApplyResources(this.lblDatabaseServer, "lblDatabaseServer");
            this.lblDatabaseServer.Name = "lblDatabaseServer";
            // 
            // rdbWindowsAuthentication
            // 
            resources.ApplyResources(this.rdbWindowsAuthentication, "rdbWindowsAuthentication");
            this.rdbWindowsAuthentication.Name = "rdbWindowsAuthentication";
            this.rdbWindowsAuthentication.TabStop = true;
            this.rdbWindowsAuthentication.UseVisualStyleBackColor = true;
            // 
            // txtDatabaseName
            // 
            resources.ApplyResources(this.txtDatabaseName, "txtDatabaseName");
            this.txtDatabaseName.Name = "txtDatabaseName";
            // 
            // storage_db_label
            // 
            resources.ApplyResources(this.storage_db_label, "storage_db_label");
            this.storage_db_label.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(250)))), ((int)(((byte)(249)))), ((int)(((byte)(249)))));
            this.storage_db_label.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(31)))), ((int)(((byte)(112)))), ((int)(((byte)(176)))));
            this.storage_db_label.Name = "storage_db_label";
            // 
            // label3
            // 
            this.label3.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(31)))), ((int)(((byte)(112)))), ((int)(((byte)(176)))));
            resources.ApplyResources(this.label3, "label3");
            this.label3.Name = "label3";
            // 
            // amT_GroupBox1
            // 
            this.amT_GroupBox1.BackgroundColor = System.Drawing.Color.Transparent;
            this.amT_GroupBox1.BackgroundGradientColor = System.Drawing.Color.White;
            this.amT_GroupBox1.BackgroundGradientMode = AMT_SW_GUI.AMT_GroupBox.GroupBoxGradientMode.Vertical;
            this.amT_GroupBox1.BorderColor = System.Drawing.Color.FromArgb(((int)(((byte)(158)))), ((int)(((byte)(191)))), ((int)(((byte)(217)))));
            this.amT_GroupBox1.BorderThickness = 1F;
            this.amT_GroupBox1.Controls.Add(this.lblSQLPassword);
            this.amT_GroupBox1.Controls.Add(this.lblDBUserName);
            this.amT_GroupBox1.Controls.Add(this.txtSQLUsername);
            this.amT_GroupBox1.Controls.Add(this.txtSQLPassword);
            this.amT_GroupBox1.CustomGroupBoxColor = System.Drawing.Color.White;
            resources.ApplyResources(this.amT_GroupBox1, "amT_GroupBox1");
            this.amT_GroupBox1.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(34)))), ((int)(((byte)(86)))), ((int)(((byte)(137)))));
            this.amT_GroupBox1.GroupImage = null;
            this.amT_GroupBox1.GroupTitle = "The Grouper";
            this.amT_GroupBox1.HasNoTitleRoom = false;
            this.amT_GroupBox1.Name = "amT_GroupBox1";
            this.amT_GroupBox1.PaintGroupBox = false;
            this.amT_GroupBox1.RoundCorners = 10;
            this.amT_GroupBox1.ShadowColor = System.Drawing.Color.DarkGray;
            this.amT_GroupBox1.ShadowControl = false;
            this.amT_GroupBox1.ShadowThickness = 3;
            this.amT_GroupBox1.TabStop = false;
            // 
            // lblSQLPassword
            // 
            resources.ApplyResources(this.lblSQLPassword, "lblSQLPassword");
            this.lblSQLPassword.ForeColor = System.Drawing.SystemColors.ControlText;
            this.lblSQLPassword.Name = "lblSQLPassword";
            // 
            // lblDBUserName
            // 
            resources.ApplyResources(this.lblDBUserName, "lblDBUserName");
            this.lblDBUserName.ForeColor = System.Drawing.SystemColors.ControlText;
            this.lblDBUserName.Name = "lblDBUserName";
            // 
            // txtSQLUsername
            // 
            resources.ApplyResources(this.txtSQLUsername, "txtSQLUsername");
            this.txtSQLUsername.Name = "txtSQLUsername";
            this.txtSQLUsername.Validated += new System.EventHandler(this.txtSQLUsername_Validated);
            // 
            // txtSQLPassword
            // 
            resources.ApplyResources(this.txtSQLPassword, "txtSQLPassword");
            this.txtSQLPassword.Name = "txtSQLPassword";
            this.txtSQLPassword.UseSystemPasswordChar = true;
            this.txtSQLPassword.Validated += new System.EventHandler(this.txtSQLPassword_Validated);
            // 
            // helpBtnUC1
            // 
            resources.ApplyResources(this.helpBtnUC1, "helpBtnUC1");
            this.helpBtnUC1.BackColor = System.Drawing.Color.Transparent;
            this.helpBtnUC1.HelpPath = null;
            this.helpBtnUC1.Name = "helpBtnUC1";
            // 
            // InfoProvider
            // 
            this.InfoProvider.BlinkStyle = System.Windows.Forms.ErrorBlinkStyle.NeverBlink;
            this.InfoProvider.ContainerControl = this;
            resources.ApplyResources(this.InfoProvider, "InfoProvider");
            // 
            // dlgCertImport
            // 
            this.dlgCertImport.FileName = "openFileDialog1";
            // 
            // ServiceSettingsForm
            // 
            this.AcceptButton = this.btnOk;
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.btnCancel;
            this.Controls.Add(this.contentPanel);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.Name = "ServiceSettingsForm";
            this.contentPanel.ResumeLayout(false);
            this.contentPanel.PerformLayout();
            this.amtFlatTabControl1.ResumeLayout(false);
            this.options.ResumeLayout(false);
            this.options.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.numericUpDown1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.nudPortNum)).EndInit();
            this.scripts.ResumeLayout(false);
            this.scripts.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.nudScriptTimeout)).EndInit();
            this.security.ResumeLayout(false);
            this.security.PerformLayout();
            this.storage.ResumeLayout(false);
            this.pnlStorageSecurity.ResumeLayout(false);
            this.pnlStorageSecurity.PerformLayout();
            this.pnlCertificateWarning.ResumeLayout(false);
            this.pnlCertificateWarning.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pctCertificateWarning)).EndInit();
            this.pnlDatabase.ResumeLayout(false);
            this.pnlDatabase.PerformLayout();
            this.amT_GroupBox1.ResumeLayout(false);
            this.amT_GroupBox1.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.InfoProvider)).EndInit();
            this.ResumeLayout(false);

        }

        #endregion

        public static readonly System.Drawing.Color TITLE_FORECOLOR = System.Drawing.Color.FromArgb(31, 112, 176);

        private AMT_OuterButton btnOk;
        private AMT_OuterButton btnCancel;
        private System.Windows.Forms.Panel contentPanel;
        private SCS_ErrorProvider InfoProvider;
        private Gui.Controls.HelpBtnUC helpBtnUC1;
        private AMTFlatTabControl amtFlatTabControl1;
        private System.Windows.Forms.TabPage options;
        private AMT_Lable amT_Lable5;
        private System.Windows.Forms.Label label5;
        private AMT_Lable amT_Lable2;
        private System.Windows.Forms.NumericUpDown numericUpDown1;
        private AMT_Lable label4;
        private AMT_RadioButton rbtnNone;
        private AMT_RadioButton rbtnHello;
        private AMT_RadioButton rbtnOTP;
        private AMT_Lable amT_Lable1;
        private AMT_Lable scS_Lable7;
        private AMT_Lable amT_Lable3;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.TextBox tbScriptLocation;
        private System.Windows.Forms.NumericUpDown nudPortNum;
        private System.Windows.Forms.TabPage scripts;
        private AMT_CheckBox chbxPostConfig;
        private System.Windows.Forms.TextBox txbPostUnconfig;
        private AMT_CheckBox chbxPostUnconfig;
        private System.Windows.Forms.TextBox txbPreUnconfigure;
        private AMT_CheckBox chbxPreUnconfig;
        private System.Windows.Forms.TextBox txbConfigPath;
        private AMT_Lable amT_Lable4;
        private System.Windows.Forms.TabPage security;
        private AMT_Lable lblMPStatus;
        private AMT_InnerButton btnSet;
        private AMT_Lable amT_Lable8;
        private System.Windows.Forms.Label label6;
        private AMT_Lable lblMPbutton;
        private AMT_Lable amT_Lable6;
        private System.Windows.Forms.Label label1;
        private AMT_Lable amT_Lable9;
        private System.Windows.Forms.TabPage storage;
        private System.Windows.Forms.Panel pnlDatabase;
        private System.Windows.Forms.Label label9;
        private System.Windows.Forms.Label lblDbName;
        private System.Windows.Forms.Label lblDatabaseServer;
        private System.Windows.Forms.RadioButton rdbWindowsAuthentication;
        private System.Windows.Forms.RadioButton rdbSQLAuthentication;
        private System.Windows.Forms.TextBox txtSQLUsername;
        private System.Windows.Forms.TextBox txtSQLPassword;
        private System.Windows.Forms.TextBox txtDatabaseName;
        private AMT_Lable storage_db_label;
        private System.Windows.Forms.Label label3;
        private AMT_InnerButton btnRefreshDBList;
        private AMT_GroupBox amT_GroupBox1;
        private System.Windows.Forms.Label lblSQLPassword;
        private System.Windows.Forms.Label lblDBUserName;
        private System.Windows.Forms.Panel pnlStorageSecurity;
        private AMT_InnerButton btnCertExport;
        private AMT_InnerButton btnCertImport;
        private System.Windows.Forms.Label label12;
        private AMT_Lable amT_Lable11;
        private System.Windows.Forms.Label label11;
        private System.Windows.Forms.OpenFileDialog dlgCertImport;
        private System.Windows.Forms.SaveFileDialog dlgCertExport;
        private System.Windows.Forms.Label lblCertWarning;
        private System.Windows.Forms.PictureBox pctCertificateWarning;
        private System.Windows.Forms.Panel pnlCertificateWarning;
        private System.Windows.Forms.ComboBox cmbDatabaseServer;
        private AMT_Lable amT_Lable7;
        private AMT_Lable lblScriptDetails;
        private System.Windows.Forms.Label label7;
        private AMT_CheckBox chbxValidateScript;
        private AMT_Lable lblScriptTimeout;
        private System.Windows.Forms.NumericUpDown nudScriptTimeout;
        private AMT_Lable lblAdvanceSettings;
        private System.Windows.Forms.Label label8;
        private AMT_CheckBox chbxUnconfigureOnFailure;



    }
}
