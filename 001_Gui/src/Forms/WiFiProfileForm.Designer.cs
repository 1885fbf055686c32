namespace Gui.Forms
{
    partial class WiFiProfileForm
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components;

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
        /// Required method for Designer support.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(WiFiProfileForm));
            this.errorProvider1 = new Gui.Utils.SCS_ErrorProvider(this.components);
            this._8021xProfilelList = new System.Windows.Forms.ComboBox();
            this.lblPassphrase = new AMT_SW_GUI.AMT_Lable(this.components);
            this.PassphraseRadio = new AMT_SW_GUI.AMT_RadioButton(this.components);
            this.label1 = new AMT_SW_GUI.AMT_Lable(this.components);
            this.label2 = new AMT_SW_GUI.AMT_Lable(this.components);
            this.txtPassphrase = new System.Windows.Forms.TextBox();
            this.EncryptionAlgorithmList = new System.Windows.Forms.ComboBox();
            this.KeyingProtocolList = new System.Windows.Forms.ComboBox();
            this.SSID = new System.Windows.Forms.TextBox();
            this.ProfileName = new System.Windows.Forms.TextBox();
            this.txbConfirmPass = new System.Windows.Forms.TextBox();
            this.lblConfirmPassword = new AMT_SW_GUI.AMT_Lable(this.components);
            this.label5 = new AMT_SW_GUI.AMT_Lable(this.components);
            this._8021xProtocolRadio = new AMT_SW_GUI.AMT_RadioButton(this.components);
            this.label11 = new AMT_SW_GUI.AMT_Lable(this.components);
            this.label4 = new AMT_SW_GUI.AMT_Lable(this.components);
            this.label3 = new AMT_SW_GUI.AMT_Lable(this.components);
            this.innerPane1 = new ScsControls.InnerPane();
            this.btnCancel = new AMT_SW_GUI.AMT_OuterButton(this.components);
            this.btnOK = new AMT_SW_GUI.AMT_OuterButton(this.components);
            this.infoProvider1 = new Gui.Utils.SCS_ErrorProvider(this.components);
            this.label9 = new AMT_SW_GUI.AMT_Lable(this.components);
            this.scS_Lable2 = new AMT_SW_GUI.AMT_Lable(this.components);
            this.scS_Lable1 = new AMT_SW_GUI.AMT_Lable(this.components);
            this.scS_Lable3 = new AMT_SW_GUI.AMT_Lable(this.components);
            this.btnAdd802 = new AMT_SW_GUI.AMT_InnerButton(this.components);
            this.btnEdit802 = new AMT_SW_GUI.AMT_InnerButton(this.components);
            this.helpBtnUC1 = new Gui.Controls.HelpBtnUC();
            this.TooManyWifiProfilesNotification = new System.Windows.Forms.Panel();
            this.lblTooManyWifiProfilesME9 = new AMT_SW_GUI.AMT_Lable(this.components);
            this.pictureBox1 = new System.Windows.Forms.PictureBox();
            ((System.ComponentModel.ISupportInitialize)(this.errorProvider1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.infoProvider1)).BeginInit();
            this.TooManyWifiProfilesNotification.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).BeginInit();
            this.SuspendLayout();
            // 
            // errorProvider1
            // 
            this.errorProvider1.BlinkStyle = System.Windows.Forms.ErrorBlinkStyle.NeverBlink;
            this.errorProvider1.ContainerControl = this;
            // 
            // _8021xProfilelList
            // 
            this._8021xProfilelList.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.errorProvider1.SetIconAlignment(this._8021xProfilelList, ((System.Windows.Forms.ErrorIconAlignment)(resources.GetObject("_8021xProfilelList.IconAlignment"))));
            this.infoProvider1.SetIconAlignment(this._8021xProfilelList, ((System.Windows.Forms.ErrorIconAlignment)(resources.GetObject("_8021xProfilelList.IconAlignment1"))));
            resources.ApplyResources(this._8021xProfilelList, "_8021xProfilelList");
            this._8021xProfilelList.Name = "_8021xProfilelList";
            this._8021xProfilelList.SelectedIndexChanged += new System.EventHandler(this._8021xProtocolList_SelectedIndexChanged);
            // 
            // lblPassphrase
            // 
            resources.ApplyResources(this.lblPassphrase, "lblPassphrase");
            this.lblPassphrase.BackColor = System.Drawing.Color.FromArgb(250, 249, 249);
            this.infoProvider1.SetError(this.lblPassphrase, resources.GetString("lblPassphrase.Error"));
            this.errorProvider1.SetError(this.lblPassphrase, resources.GetString("lblPassphrase.Error1"));
            this.lblPassphrase.Name = "lblPassphrase";
            // 
            // PassphraseRadio
            // 
            resources.ApplyResources(this.PassphraseRadio, "PassphraseRadio");
            this.PassphraseRadio.BackColor = System.Drawing.Color.White;
            this.infoProvider1.SetError(this.PassphraseRadio, resources.GetString("PassphraseRadio.Error"));
            this.PassphraseRadio.Name = "PassphraseRadio";
            this.PassphraseRadio.TabStop = true;
            this.PassphraseRadio.UseVisualStyleBackColor = true;
            this.PassphraseRadio.Click += new System.EventHandler(this.CheckAuthRadioChanged);
            // 
            // label1
            // 
            resources.ApplyResources(this.label1, "label1");
            this.label1.BackColor = System.Drawing.Color.White;
            this.infoProvider1.SetError(this.label1, resources.GetString("label1.Error"));
            this.label1.Name = "label1";
            // 
            // label2
            // 
            resources.ApplyResources(this.label2, "label2");
            this.label2.BackColor = System.Drawing.Color.White;
            this.infoProvider1.SetError(this.label2, resources.GetString("label2.Error"));
            this.label2.Name = "label2";
            // 
            // txtPassphrase
            // 
            resources.ApplyResources(this.txtPassphrase, "txtPassphrase");
            this.txtPassphrase.Name = "txtPassphrase";
            this.txtPassphrase.TextChanged += new System.EventHandler(this.Passphrase_TextChanged);
            // 
            // EncryptionAlgorithmList
            // 
            this.EncryptionAlgorithmList.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            resources.ApplyResources(this.EncryptionAlgorithmList, "EncryptionAlgorithmList");
            this.EncryptionAlgorithmList.Name = "EncryptionAlgorithmList";
            this.EncryptionAlgorithmList.SelectedIndexChanged += new System.EventHandler(this.EncryptionAlgorithmList_SelectedIndexChanged);
            // 
            // KeyingProtocolList
            // 
            this.KeyingProtocolList.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            resources.ApplyResources(this.KeyingProtocolList, "KeyingProtocolList");
            this.KeyingProtocolList.Name = "KeyingProtocolList";
            this.KeyingProtocolList.SelectedIndexChanged += new System.EventHandler(this.KeyingProtocolList_SelectedIndexChanged);
            // 
            // SSID
            // 
            resources.ApplyResources(this.SSID, "SSID");
            this.SSID.Name = "SSID";
            this.SSID.TextChanged += new System.EventHandler(this.SSID_Changed);
            // 
            // ProfileName
            // 
            resources.ApplyResources(this.ProfileName, "ProfileName");
            this.ProfileName.Name = "ProfileName";
            this.ProfileName.TextChanged += new System.EventHandler(this.NameChanged);
            // 
            // txbConfirmPass
            // 
            resources.ApplyResources(this.txbConfirmPass, "txbConfirmPass");
            this.txbConfirmPass.Name = "txbConfirmPass";
            this.txbConfirmPass.TextChanged += new System.EventHandler(this.ConfirmPassword_Test);
            // 
            // lblConfirmPassword
            // 
            resources.ApplyResources(this.lblConfirmPassword, "lblConfirmPassword");
            this.lblConfirmPassword.BackColor = System.Drawing.Color.White;
            this.lblConfirmPassword.Name = "lblConfirmPassword";
            // 
            // label5
            // 
            resources.ApplyResources(this.label5, "label5");
            this.label5.BackColor = System.Drawing.Color.White;
            this.label5.ForeColor = System.Drawing.Color.FromArgb(31, 112, 176);
            this.label5.Name = "label5";
            // 
            // _8021xProtocolRadio
            // 
            resources.ApplyResources(this._8021xProtocolRadio, "_8021xProtocolRadio");
            this._8021xProtocolRadio.BackColor = System.Drawing.Color.White;
            this._8021xProtocolRadio.Name = "_8021xProtocolRadio";
            this._8021xProtocolRadio.TabStop = true;
            this._8021xProtocolRadio.UseVisualStyleBackColor = true;
            this._8021xProtocolRadio.CheckedChanged += new System.EventHandler(this.CheckAuthRadioChanged);
            // 
            // label11
            // 
            resources.ApplyResources(this.label11, "label11");
            this.label11.BackColor = System.Drawing.Color.FromArgb(250, 249, 249);
            this.label11.ForeColor = System.Drawing.Color.FromArgb(31, 112, 176);
            this.label11.Name = "label11";
            // 
            // label4
            // 
            resources.ApplyResources(this.label4, "label4");
            this.label4.BackColor = System.Drawing.Color.White;
            this.label4.Name = "label4";
            // 
            // label3
            // 
            resources.ApplyResources(this.label3, "label3");
            this.label3.BackColor = System.Drawing.Color.White;
            this.label3.Name = "label3";
            // 
            // innerPane1
            // 
            this.innerPane1.BackColor = System.Drawing.Color.Transparent;
            this.innerPane1.BorderColor = System.Drawing.Color.FromArgb(164, 192, 223);
            this.innerPane1.FillColor = System.Drawing.Color.FromArgb(250, 249, 249);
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
            this.btnCancel.ForeColor = System.Drawing.Color.FromArgb(0, 59, 108);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.UseVisualStyleBackColor = true;
            this.btnCancel.Click += new System.EventHandler(this.CancelBtn_Click);
            // 
            // btnOK
            // 
            this.btnOK.BackColor = System.Drawing.Color.Transparent;
            resources.ApplyResources(this.btnOK, "btnOK");
            this.btnOK.FlatAppearance.BorderSize = 0;
            this.btnOK.FlatAppearance.MouseDownBackColor = System.Drawing.Color.Transparent;
            this.btnOK.FlatAppearance.MouseOverBackColor = System.Drawing.Color.Transparent;
            this.btnOK.ForeColor = System.Drawing.Color.FromArgb(0, 59, 108);
            this.btnOK.Name = "btnOK";
            this.btnOK.UseVisualStyleBackColor = true;
            this.btnOK.Click += new System.EventHandler(this.OkBtn_Click);
            // 
            // infoProvider1
            // 
            this.infoProvider1.BlinkStyle = System.Windows.Forms.ErrorBlinkStyle.NeverBlink;
            this.infoProvider1.ContainerControl = this;
            resources.ApplyResources(this.infoProvider1, "infoProvider1");
            // 
            // label9
            // 
            resources.ApplyResources(this.label9, "label9");
            this.label9.BackColor = System.Drawing.Color.White;
            this.label9.ForeColor = System.Drawing.Color.FromArgb(31, 112, 176);
            this.label9.Name = "label9";
            // 
            // scS_Lable2
            // 
            resources.ApplyResources(this.scS_Lable2, "scS_Lable2");
            this.scS_Lable2.BackColor = System.Drawing.Color.White;
            this.scS_Lable2.ForeColor = System.Drawing.Color.FromArgb(31, 112, 176);
            this.scS_Lable2.Name = "scS_Lable2";
            // 
            // scS_Lable1
            // 
            resources.ApplyResources(this.scS_Lable1, "scS_Lable1");
            this.scS_Lable1.BackColor = System.Drawing.Color.White;
            this.scS_Lable1.ForeColor = System.Drawing.Color.FromArgb(31, 112, 176);
            this.scS_Lable1.Name = "scS_Lable1";
            // 
            // scS_Lable3
            // 
            resources.ApplyResources(this.scS_Lable3, "scS_Lable3");
            this.scS_Lable3.BackColor = System.Drawing.Color.White;
            this.scS_Lable3.ForeColor = System.Drawing.Color.FromArgb(31, 112, 176);
            this.scS_Lable3.Name = "scS_Lable3";
            // 
            // btnAdd802
            // 
            this.btnAdd802.BackColor = System.Drawing.Color.White;
            resources.ApplyResources(this.btnAdd802, "btnAdd802");
            this.btnAdd802.CanBeWide = false;
            this.btnAdd802.FlatAppearance.BorderSize = 0;
            this.btnAdd802.FlatAppearance.MouseDownBackColor = System.Drawing.Color.Transparent;
            this.btnAdd802.FlatAppearance.MouseOverBackColor = System.Drawing.Color.Transparent;
            this.btnAdd802.ForeColor = System.Drawing.Color.FromArgb(0, 59, 108);
            this.btnAdd802.Name = "btnAdd802";
            this.btnAdd802.UseVisualStyleBackColor = false;
            this.btnAdd802.Click += new System.EventHandler(this.btnAdd802_Click);
            // 
            // btnEdit802
            // 
            this.btnEdit802.BackColor = System.Drawing.Color.White;
            resources.ApplyResources(this.btnEdit802, "btnEdit802");
            this.btnEdit802.CanBeWide = false;
            this.btnEdit802.FlatAppearance.BorderSize = 0;
            this.btnEdit802.FlatAppearance.MouseDownBackColor = System.Drawing.Color.Transparent;
            this.btnEdit802.FlatAppearance.MouseOverBackColor = System.Drawing.Color.Transparent;
            this.btnEdit802.ForeColor = System.Drawing.Color.FromArgb(0, 59, 108);
            this.btnEdit802.Name = "btnEdit802";
            this.btnEdit802.UseVisualStyleBackColor = true;
            this.btnEdit802.Click += new System.EventHandler(this.btnEdit802_Click);
            // 
            // helpBtnUC1
            // 
            resources.ApplyResources(this.helpBtnUC1, "helpBtnUC1");
            this.helpBtnUC1.BackColor = System.Drawing.Color.Transparent;
            this.helpBtnUC1.HelpPath = null;
            this.helpBtnUC1.Name = "helpBtnUC1";
            // 
            // TooManyWifiProfilesNotification
            // 
            this.TooManyWifiProfilesNotification.BackColor = System.Drawing.Color.FromArgb(250, 249, 249);
            this.TooManyWifiProfilesNotification.Controls.Add(this.lblTooManyWifiProfilesME9);
            this.TooManyWifiProfilesNotification.Controls.Add(this.pictureBox1);
            resources.ApplyResources(this.TooManyWifiProfilesNotification, "TooManyWifiProfilesNotification");
            this.TooManyWifiProfilesNotification.Name = "TooManyWifiProfilesNotification";
            // 
            // lblTooManyWifiProfilesME9
            // 
            resources.ApplyResources(this.lblTooManyWifiProfilesME9, "lblTooManyWifiProfilesME9");
            this.lblTooManyWifiProfilesME9.BackColor = System.Drawing.Color.FromArgb(250, 249, 249);
            this.lblTooManyWifiProfilesME9.Name = "lblTooManyWifiProfilesME9";
            // 
            // pictureBox1
            // 
            this.pictureBox1.Image = Gui.Properties.Resources.Log_Alert;
            resources.ApplyResources(this.pictureBox1, "pictureBox1");
            this.pictureBox1.Name = "pictureBox1";
            this.pictureBox1.TabStop = false;
            // 
            // WiFiProfileForm
            // 
            this.AcceptButton = this.btnOK;
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackgroundImage = Gui.Properties.Resources.background;
            this.CancelButton = this.btnCancel;
            this.Controls.Add(this.TooManyWifiProfilesNotification);
            this.Controls.Add(this.helpBtnUC1);
            this.Controls.Add(this.btnEdit802);
            this.Controls.Add(this.btnAdd802);
            this.Controls.Add(this.lblPassphrase);
            this.Controls.Add(this.label11);
            this.Controls.Add(this.scS_Lable3);
            this.Controls.Add(this.label5);
            this.Controls.Add(this.scS_Lable1);
            this.Controls.Add(this.label9);
            this.Controls.Add(this.scS_Lable2);
            this.Controls.Add(this.lblConfirmPassword);
            this.Controls.Add(this.txbConfirmPass);
            this.Controls.Add(this.PassphraseRadio);
            this.Controls.Add(this._8021xProfilelList);
            this.Controls.Add(this._8021xProtocolRadio);
            this.Controls.Add(this.txtPassphrase);
            this.Controls.Add(this.EncryptionAlgorithmList);
            this.Controls.Add(this.label4);
            this.Controls.Add(this.KeyingProtocolList);
            this.Controls.Add(this.label3);
            this.Controls.Add(this.SSID);
            this.Controls.Add(this.label2);
            this.Controls.Add(this.ProfileName);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.innerPane1);
            this.Controls.Add(this.btnCancel);
            this.Controls.Add(this.btnOK);
            this.DoubleBuffered = true;
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.Name = "WiFiProfileForm";
            this.SizeGripStyle = System.Windows.Forms.SizeGripStyle.Hide;
            ((System.ComponentModel.ISupportInitialize)(this.errorProvider1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.infoProvider1)).EndInit();
            this.TooManyWifiProfilesNotification.ResumeLayout(false);
            this.TooManyWifiProfilesNotification.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private AMT_SW_GUI.AMT_OuterButton btnCancel;
        private AMT_SW_GUI.AMT_OuterButton btnOK;
        private Gui.Utils.SCS_ErrorProvider errorProvider1;
        private AMT_SW_GUI.AMT_Lable label5;
        private AMT_SW_GUI.AMT_RadioButton PassphraseRadio;
        private System.Windows.Forms.ComboBox _8021xProfilelList;
        private AMT_SW_GUI.AMT_RadioButton _8021xProtocolRadio;
        private System.Windows.Forms.TextBox txtPassphrase;
        private AMT_SW_GUI.AMT_Lable label11;
        private System.Windows.Forms.ComboBox EncryptionAlgorithmList;
        private AMT_SW_GUI.AMT_Lable label4;
        private System.Windows.Forms.ComboBox KeyingProtocolList;
        private AMT_SW_GUI.AMT_Lable label3;
        private System.Windows.Forms.TextBox SSID;
        private AMT_SW_GUI.AMT_Lable label2;
        private System.Windows.Forms.TextBox ProfileName;
        private AMT_SW_GUI.AMT_Lable label1;
        private ScsControls.InnerPane innerPane1;
        private System.Windows.Forms.TextBox txbConfirmPass;
        private AMT_SW_GUI.AMT_Lable lblConfirmPassword;
        private Gui.Utils.SCS_ErrorProvider infoProvider1;
        private AMT_SW_GUI.AMT_Lable label9;
        private AMT_SW_GUI.AMT_Lable scS_Lable3;
        private AMT_SW_GUI.AMT_Lable scS_Lable1;
        private AMT_SW_GUI.AMT_Lable scS_Lable2;
        private AMT_SW_GUI.AMT_Lable lblPassphrase;
        private AMT_SW_GUI.AMT_InnerButton btnAdd802;
        private AMT_SW_GUI.AMT_InnerButton btnEdit802;
        private Gui.Controls.HelpBtnUC helpBtnUC1;
        private System.Windows.Forms.Panel TooManyWifiProfilesNotification;
        private System.Windows.Forms.PictureBox pictureBox1;
        private AMT_SW_GUI.AMT_Lable lblTooManyWifiProfilesME9;
    }
}
