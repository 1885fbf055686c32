namespace Gui.Forms
{
    partial class MultipleSystemsUSBForm
    {
        private System.ComponentModel.IContainer components = null;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(MultipleSystemsUSBForm));
            this.CrlFileChooser = new System.Windows.Forms.OpenFileDialog();
            this.OKButton = new AMT_SW_GUI.AMT_OuterButton(this.components);
            this.CancelBtn = new AMT_SW_GUI.AMT_OuterButton(this.components);
            this.cbxMask = new AMT_SW_GUI.AMT_CheckBox(this.components);
            this.chbxUserConsent = new AMT_SW_GUI.AMT_CheckBox(this.components);
            this.panel1 = new System.Windows.Forms.Panel();
            this.rbtnMBL = new AMT_SW_GUI.AMT_RadioButton(this.components);
            this.rbtnDT = new AMT_SW_GUI.AMT_RadioButton(this.components);
            this.amT_Lable4 = new AMT_SW_GUI.AMT_Lable(this.components);
            this.rbtnVer6 = new AMT_SW_GUI.AMT_RadioButton(this.components);
            this.rbtnver7 = new AMT_SW_GUI.AMT_RadioButton(this.components);
            this.helpBtnUC1 = new Gui.Controls.HelpBtnUC();
            this.amT_Lable3 = new AMT_SW_GUI.AMT_Lable(this.components);
            this.label29 = new AMT_SW_GUI.AMT_Lable(this.components);
            this.cmbxPowerPolicy = new System.Windows.Forms.ComboBox();
            this.lblNewPassword = new AMT_SW_GUI.AMT_Lable(this.components);
            this.lblConfirmNewPass = new AMT_SW_GUI.AMT_Lable(this.components);
            this.txtOldPassword = new System.Windows.Forms.TextBox();
            this.txtPassword = new System.Windows.Forms.TextBox();
            this.amT_Lable2 = new AMT_SW_GUI.AMT_Lable(this.components);
            this.txtConfirmPassword = new System.Windows.Forms.TextBox();
            this.amT_Lable1 = new AMT_SW_GUI.AMT_Lable(this.components);
            this.llblrefreshUSBs = new AMT_SW_GUI.AMT_LinkLable(this.components);
            this.scS_Lable5 = new AMT_SW_GUI.AMT_Lable(this.components);
            this.UsbDriveList = new System.Windows.Forms.ComboBox();
            this.scS_Lable3 = new AMT_SW_GUI.AMT_Lable(this.components);
            this.scS_Lable1 = new AMT_SW_GUI.AMT_Lable(this.components);
            this.scS_Lable2 = new System.Windows.Forms.Label();
            this.label12 = new AMT_SW_GUI.AMT_Lable(this.components);
            this.label13 = new System.Windows.Forms.Label();
            this.label38 = new AMT_SW_GUI.AMT_Lable(this.components);
            this.innerPane1 = new ScsControls.InnerPane();
            this.scS_ErrorProvider1 = new Gui.Utils.SCS_ErrorProvider(this.components);
            this.scS_ErrorProvider2 = new Gui.Utils.SCS_ErrorProvider(this.components);
            this.panel1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.scS_ErrorProvider1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.scS_ErrorProvider2)).BeginInit();
            this.SuspendLayout();
            // 
            // CrlFileChooser
            // 
            resources.ApplyResources(this.CrlFileChooser, "CrlFileChooser");
            this.CrlFileChooser.RestoreDirectory = true;
            // 
            // OKButton
            // 
            this.OKButton.BackColor = System.Drawing.Color.Transparent;
            resources.ApplyResources(this.OKButton, "OKButton");
            this.OKButton.FlatAppearance.BorderSize = 0;
            this.OKButton.FlatAppearance.MouseDownBackColor = System.Drawing.Color.Transparent;
            this.OKButton.FlatAppearance.MouseOverBackColor = System.Drawing.Color.Transparent;
            this.OKButton.ForeColor = System.Drawing.Color.FromArgb(0, 59, 108);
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
            this.CancelBtn.ForeColor = System.Drawing.Color.FromArgb(0, 59, 108);
            this.CancelBtn.Name = "CancelBtn";
            this.CancelBtn.UseVisualStyleBackColor = true;
            this.CancelBtn.Click += new System.EventHandler(this.CancelBtn_Click);
            // 
            // cbxMask
            // 
            resources.ApplyResources(this.cbxMask, "cbxMask");
            this.cbxMask.BackColor = System.Drawing.Color.Transparent;
            this.cbxMask.Name = "cbxMask";
            this.cbxMask.UseVisualStyleBackColor = false;
            this.cbxMask.CheckedChanged += new System.EventHandler(this.cbxMask_CheckedChanged);
            // 
            // chbxUserConsent
            // 
            resources.ApplyResources(this.chbxUserConsent, "chbxUserConsent");
            this.chbxUserConsent.BackColor = System.Drawing.Color.White;
            this.chbxUserConsent.Name = "chbxUserConsent";
            this.chbxUserConsent.UseVisualStyleBackColor = true;
            // 
            // panel1
            // 
            this.panel1.BackColor = System.Drawing.Color.FromArgb(250, 249, 249);
            this.panel1.Controls.Add(this.rbtnMBL);
            this.panel1.Controls.Add(this.rbtnDT);
            resources.ApplyResources(this.panel1, "panel1");
            this.panel1.Name = "panel1";
            // 
            // rbtnMBL
            // 
            resources.ApplyResources(this.rbtnMBL, "rbtnMBL");
            this.rbtnMBL.BackColor = System.Drawing.Color.White;
            this.rbtnMBL.Checked = true;
            this.rbtnMBL.Name = "rbtnMBL";
            this.rbtnMBL.TabStop = true;
            this.rbtnMBL.UseVisualStyleBackColor = true;
            // 
            // rbtnDT
            // 
            resources.ApplyResources(this.rbtnDT, "rbtnDT");
            this.rbtnDT.BackColor = System.Drawing.Color.White;
            this.rbtnDT.Name = "rbtnDT";
            this.rbtnDT.UseVisualStyleBackColor = true;
            // 
            // amT_Lable4
            // 
            resources.ApplyResources(this.amT_Lable4, "amT_Lable4");
            this.amT_Lable4.BackColor = System.Drawing.Color.FromArgb(250, 249, 249);
            this.amT_Lable4.Image = Gui.Properties.Resources.inner_pane_center;
            this.amT_Lable4.MaximumSize = new System.Drawing.Size(453, 0);
            this.amT_Lable4.Name = "amT_Lable4";
            // 
            // rbtnVer6
            // 
            resources.ApplyResources(this.rbtnVer6, "rbtnVer6");
            this.rbtnVer6.BackColor = System.Drawing.Color.White;
            this.rbtnVer6.Checked = true;
            this.rbtnVer6.Name = "rbtnVer6";
            this.rbtnVer6.TabStop = true;
            this.rbtnVer6.UseVisualStyleBackColor = true;
            // 
            // rbtnver7
            // 
            resources.ApplyResources(this.rbtnver7, "rbtnver7");
            this.rbtnver7.BackColor = System.Drawing.Color.White;
            this.rbtnver7.Name = "rbtnver7";
            this.rbtnver7.UseVisualStyleBackColor = true;
            // 
            // helpBtnUC1
            // 
            resources.ApplyResources(this.helpBtnUC1, "helpBtnUC1");
            this.helpBtnUC1.BackColor = System.Drawing.Color.Transparent;
            this.helpBtnUC1.HelpPath = null;
            this.helpBtnUC1.Name = "helpBtnUC1";
            // 
            // amT_Lable3
            // 
            resources.ApplyResources(this.amT_Lable3, "amT_Lable3");
            this.amT_Lable3.BackColor = System.Drawing.Color.FromArgb(250, 249, 249);
            this.amT_Lable3.Image = Gui.Properties.Resources.inner_pane_center;
            this.amT_Lable3.MaximumSize = new System.Drawing.Size(435, 0);
            this.amT_Lable3.Name = "amT_Lable3";
            // 
            // label29
            // 
            resources.ApplyResources(this.label29, "label29");
            this.label29.BackColor = System.Drawing.Color.White;
            this.label29.MaximumSize = new System.Drawing.Size(270, 0);
            this.label29.Name = "label29";
            // 
            // cmbxPowerPolicy
            // 
            this.cmbxPowerPolicy.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cmbxPowerPolicy.DropDownWidth = 150;
            resources.ApplyResources(this.cmbxPowerPolicy, "cmbxPowerPolicy");
            this.cmbxPowerPolicy.FormattingEnabled = true;
            this.cmbxPowerPolicy.Name = "cmbxPowerPolicy";
            this.cmbxPowerPolicy.SelectedIndexChanged += new System.EventHandler(this.cmbxPowerPolicy_SelectedIndexChanged);
            // 
            // lblNewPassword
            // 
            resources.ApplyResources(this.lblNewPassword, "lblNewPassword");
            this.lblNewPassword.BackColor = System.Drawing.Color.FromArgb(250, 249, 249);
            this.lblNewPassword.Name = "lblNewPassword";
            // 
            // lblConfirmNewPass
            // 
            resources.ApplyResources(this.lblConfirmNewPass, "lblConfirmNewPass");
            this.lblConfirmNewPass.BackColor = System.Drawing.Color.FromArgb(250, 249, 249);
            this.lblConfirmNewPass.Name = "lblConfirmNewPass";
            // 
            // txtOldPassword
            // 
            resources.ApplyResources(this.txtOldPassword, "txtOldPassword");
            this.txtOldPassword.Name = "txtOldPassword";
            this.txtOldPassword.TextChanged += new System.EventHandler(this.txtOldPassword_TextChanged);
            // 
            // txtPassword
            // 
            this.scS_ErrorProvider1.SetError(this.txtPassword, resources.GetString("txtPassword.Error"));
            resources.ApplyResources(this.txtPassword, "txtPassword");
            this.scS_ErrorProvider1.SetIconAlignment(this.txtPassword, ((System.Windows.Forms.ErrorIconAlignment)(resources.GetObject("txtPassword.IconAlignment"))));
            this.txtPassword.Name = "txtPassword";
            this.txtPassword.TextChanged += new System.EventHandler(this.txtPassword_TextChanged);
            // 
            // amT_Lable2
            // 
            resources.ApplyResources(this.amT_Lable2, "amT_Lable2");
            this.amT_Lable2.BackColor = System.Drawing.Color.FromArgb(250, 249, 249);
            this.amT_Lable2.Name = "amT_Lable2";
            // 
            // txtConfirmPassword
            // 
            resources.ApplyResources(this.txtConfirmPassword, "txtConfirmPassword");
            this.txtConfirmPassword.Name = "txtConfirmPassword";
            this.txtConfirmPassword.TextChanged += new System.EventHandler(this.txtConfirmPassword_TextChanged);
            // 
            // amT_Lable1
            // 
            resources.ApplyResources(this.amT_Lable1, "amT_Lable1");
            this.amT_Lable1.BackColor = System.Drawing.Color.White;
            this.amT_Lable1.MaximumSize = new System.Drawing.Size(430, 0);
            this.amT_Lable1.Name = "amT_Lable1";
            // 
            // llblrefreshUSBs
            // 
            resources.ApplyResources(this.llblrefreshUSBs, "llblrefreshUSBs");
            this.llblrefreshUSBs.BackColor = System.Drawing.Color.FromArgb(250, 249, 249);
            this.llblrefreshUSBs.LinkBehavior = System.Windows.Forms.LinkBehavior.AlwaysUnderline;
            this.llblrefreshUSBs.LinkColor = System.Drawing.Color.Navy;
            this.llblrefreshUSBs.Name = "llblrefreshUSBs";
            this.llblrefreshUSBs.OverrideOnPaint = false;
            this.llblrefreshUSBs.TabStop = true;
            this.llblrefreshUSBs.VisitedLinkColor = System.Drawing.Color.Blue;
            this.llblrefreshUSBs.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.llblrefreshUSBs_LinkClicked);
            // 
            // scS_Lable5
            // 
            resources.ApplyResources(this.scS_Lable5, "scS_Lable5");
            this.scS_Lable5.BackColor = System.Drawing.Color.FromArgb(250, 249, 249);
            this.scS_Lable5.Name = "scS_Lable5";
            // 
            // UsbDriveList
            // 
            this.UsbDriveList.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.UsbDriveList.DropDownWidth = 150;
            resources.ApplyResources(this.UsbDriveList, "UsbDriveList");
            this.UsbDriveList.FormattingEnabled = true;
            this.UsbDriveList.Name = "UsbDriveList";
            this.UsbDriveList.SelectedIndexChanged += new System.EventHandler(this.UsbDriveList_SelectedIndexChanged);
            // 
            // scS_Lable3
            // 
            resources.ApplyResources(this.scS_Lable3, "scS_Lable3");
            this.scS_Lable3.BackColor = System.Drawing.Color.FromArgb(250, 249, 249);
            this.scS_Lable3.Image = Gui.Properties.Resources.inner_pane_center;
            this.scS_Lable3.MaximumSize = new System.Drawing.Size(435, 0);
            this.scS_Lable3.Name = "scS_Lable3";
            // 
            // scS_Lable1
            // 
            resources.ApplyResources(this.scS_Lable1, "scS_Lable1");
            this.scS_Lable1.BackColor = System.Drawing.Color.White;
            this.scS_Lable1.ForeColor = System.Drawing.Color.FromArgb(31, 112, 176);
            this.scS_Lable1.Name = "scS_Lable1";
            // 
            // scS_Lable2
            // 
            this.scS_Lable2.BackColor = System.Drawing.Color.FromArgb(31, 112, 176);
            resources.ApplyResources(this.scS_Lable2, "scS_Lable2");
            this.scS_Lable2.Name = "scS_Lable2";
            // 
            // label12
            // 
            resources.ApplyResources(this.label12, "label12");
            this.label12.BackColor = System.Drawing.Color.White;
            this.label12.ForeColor = System.Drawing.Color.FromArgb(31, 112, 176);
            this.label12.Name = "label12";
            // 
            // label13
            // 
            this.label13.BackColor = System.Drawing.Color.FromArgb(31, 112, 176);
            resources.ApplyResources(this.label13, "label13");
            this.label13.Name = "label13";
            // 
            // label38
            // 
            resources.ApplyResources(this.label38, "label38");
            this.label38.BackColor = System.Drawing.Color.White;
            this.label38.MaximumSize = new System.Drawing.Size(430, 0);
            this.label38.Name = "label38";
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
            // scS_ErrorProvider1
            // 
            this.scS_ErrorProvider1.BlinkStyle = System.Windows.Forms.ErrorBlinkStyle.NeverBlink;
            this.scS_ErrorProvider1.ContainerControl = this;
            resources.ApplyResources(this.scS_ErrorProvider1, "scS_ErrorProvider1");
            // 
            // scS_ErrorProvider2
            // 
            this.scS_ErrorProvider2.BlinkStyle = System.Windows.Forms.ErrorBlinkStyle.NeverBlink;
            this.scS_ErrorProvider2.ContainerControl = this;
            // 
            // MultipleSystemsUSBForm
            // 
            this.AcceptButton = this.OKButton;
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackgroundImage = Gui.Properties.Resources.background;
            this.CancelButton = this.CancelBtn;
            this.Controls.Add(this.cbxMask);
            this.Controls.Add(this.chbxUserConsent);
            this.Controls.Add(this.panel1);
            this.Controls.Add(this.amT_Lable4);
            this.Controls.Add(this.rbtnVer6);
            this.Controls.Add(this.rbtnver7);
            this.Controls.Add(this.helpBtnUC1);
            this.Controls.Add(this.amT_Lable3);
            this.Controls.Add(this.label29);
            this.Controls.Add(this.cmbxPowerPolicy);
            this.Controls.Add(this.lblNewPassword);
            this.Controls.Add(this.lblConfirmNewPass);
            this.Controls.Add(this.txtOldPassword);
            this.Controls.Add(this.txtPassword);
            this.Controls.Add(this.amT_Lable2);
            this.Controls.Add(this.txtConfirmPassword);
            this.Controls.Add(this.amT_Lable1);
            this.Controls.Add(this.llblrefreshUSBs);
            this.Controls.Add(this.scS_Lable5);
            this.Controls.Add(this.UsbDriveList);
            this.Controls.Add(this.scS_Lable3);
            this.Controls.Add(this.scS_Lable1);
            this.Controls.Add(this.scS_Lable2);
            this.Controls.Add(this.label12);
            this.Controls.Add(this.label13);
            this.Controls.Add(this.label38);
            this.Controls.Add(this.innerPane1);
            this.Controls.Add(this.OKButton);
            this.Controls.Add(this.CancelBtn);
            this.DoubleBuffered = true;
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.Name = "MultipleSystemsUSBForm";
            this.panel1.ResumeLayout(false);
            this.panel1.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.scS_ErrorProvider1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.scS_ErrorProvider2)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        private AMT_SW_GUI.AMT_OuterButton OKButton;
        private AMT_SW_GUI.AMT_OuterButton CancelBtn;
        private System.Windows.Forms.OpenFileDialog CrlFileChooser;
        private ScsControls.InnerPane innerPane1;
        private AMT_SW_GUI.AMT_Lable label12;
        private AMT_SW_GUI.AMT_Lable label38;
        private AMT_SW_GUI.AMT_Lable scS_Lable1;
        private System.Windows.Forms.Label scS_Lable2;
        private AMT_SW_GUI.AMT_Lable scS_Lable3;
        private System.Windows.Forms.Label label13;
        private AMT_SW_GUI.AMT_LinkLable llblrefreshUSBs;
        private AMT_SW_GUI.AMT_Lable scS_Lable5;
        private System.Windows.Forms.ComboBox UsbDriveList;
        private AMT_SW_GUI.AMT_Lable amT_Lable1;
        private AMT_SW_GUI.AMT_Lable lblNewPassword;
        private AMT_SW_GUI.AMT_Lable lblConfirmNewPass;
        private System.Windows.Forms.TextBox txtOldPassword;
        private System.Windows.Forms.TextBox txtPassword;
        private AMT_SW_GUI.AMT_Lable amT_Lable2;
        private System.Windows.Forms.TextBox txtConfirmPassword;
        private AMT_SW_GUI.AMT_RadioButton rbtnDT;
        private AMT_SW_GUI.AMT_RadioButton rbtnMBL;
        private System.Windows.Forms.ComboBox cmbxPowerPolicy;
        private AMT_SW_GUI.AMT_Lable label29;
        private AMT_SW_GUI.AMT_Lable amT_Lable3;
        private Gui.Utils.SCS_ErrorProvider scS_ErrorProvider1;
        private Gui.Utils.SCS_ErrorProvider scS_ErrorProvider2;
        private Gui.Controls.HelpBtnUC helpBtnUC1;
        private AMT_SW_GUI.AMT_RadioButton rbtnVer6;
        private AMT_SW_GUI.AMT_RadioButton rbtnver7;
        private AMT_SW_GUI.AMT_Lable amT_Lable4;
        private System.Windows.Forms.Panel panel1;
        private AMT_SW_GUI.AMT_CheckBox chbxUserConsent;
        private AMT_SW_GUI.AMT_CheckBox cbxMask;
    }
}
