using System;
namespace Gui.Forms
{
	partial class EACConfigureForm
	{
		private System.ComponentModel.IContainer components;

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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(EACConfigureForm));
            this.innerPane1 = new ScsControls.InnerPane();
            this.OkBtn = new AMT_SW_GUI.AMT_OuterButton(this.components);
            this.CancelBtn = new AMT_SW_GUI.AMT_OuterButton(this.components);
            this.label42 = new AMT_SW_GUI.AMT_Lable(this.components);
            this.rbNAP = new AMT_SW_GUI.AMT_RadioButton(this.components);
            this.rbNAC = new AMT_SW_GUI.AMT_RadioButton(this.components);
            this.scS_Lable1 = new AMT_SW_GUI.AMT_Lable(this.components);
            this.scS_Lable2 = new AMT_SW_GUI.AMT_Lable(this.components);
            this.cmbxSHA = new System.Windows.Forms.ComboBox();
            this.infoProvider1 = new System.Windows.Forms.ErrorProvider(this.components);
            this.rbBothVendors = new AMT_SW_GUI.AMT_RadioButton(this.components);
            this.certGenPropsControl1 = new Gui.Utils.CertGenPropsControl();
            this.helpBtnUC1 = new Gui.Controls.HelpBtnUC();
            this.lblWarnNACME9 = new AMT_SW_GUI.AMT_Lable(this.components);
            this.pictureBox1 = new System.Windows.Forms.PictureBox();
            ((System.ComponentModel.ISupportInitialize)(this.infoProvider1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).BeginInit();
            this.SuspendLayout();
            // 
            // innerPane1
            // 
            this.innerPane1.BackColor = System.Drawing.Color.Transparent;
            this.innerPane1.BorderColor = System.Drawing.Color.FromArgb(((int)(((byte)(164)))), ((int)(((byte)(192)))), ((int)(((byte)(223)))));
            this.innerPane1.FillColor = System.Drawing.Color.FromArgb(((int)(((byte)(250)))), ((int)(((byte)(249)))), ((int)(((byte)(249)))));
            resources.ApplyResources(this.innerPane1, "innerPane1");
            this.innerPane1.Name = "innerPane1";
            this.innerPane1.RoundCorners = 5;
            this.innerPane1.TabStop = false;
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
            // label42
            // 
            resources.ApplyResources(this.label42, "label42");
            this.label42.BackColor = System.Drawing.Color.White;
            this.label42.ForeColor = System.Drawing.SystemColors.ControlText;
            this.label42.Name = "label42";
            // 
            // rbNAP
            // 
            resources.ApplyResources(this.rbNAP, "rbNAP");
            this.rbNAP.BackColor = System.Drawing.Color.White;
            this.rbNAP.Name = "rbNAP";
            this.rbNAP.UseVisualStyleBackColor = true;
            this.rbNAP.CheckedChanged += new System.EventHandler(this.rbNAP_CheckedChanged);
            // 
            // rbNAC
            // 
            resources.ApplyResources(this.rbNAC, "rbNAC");
            this.rbNAC.BackColor = System.Drawing.Color.White;
            this.rbNAC.Checked = true;
            this.rbNAC.Name = "rbNAC";
            this.rbNAC.TabStop = true;
            this.rbNAC.UseVisualStyleBackColor = true;
            this.rbNAC.CheckedChanged += new System.EventHandler(this.rbNAC_CheckedChanged);
            // 
            // scS_Lable1
            // 
            resources.ApplyResources(this.scS_Lable1, "scS_Lable1");
            this.scS_Lable1.BackColor = System.Drawing.Color.White;
            this.scS_Lable1.ForeColor = System.Drawing.SystemColors.ControlText;
            this.scS_Lable1.Name = "scS_Lable1";
            // 
            // scS_Lable2
            // 
            resources.ApplyResources(this.scS_Lable2, "scS_Lable2");
            this.scS_Lable2.BackColor = System.Drawing.Color.White;
            this.scS_Lable2.Name = "scS_Lable2";
            // 
            // cmbxSHA
            // 
            this.cmbxSHA.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            resources.ApplyResources(this.cmbxSHA, "cmbxSHA");
            this.cmbxSHA.Items.AddRange(new object[] {
            resources.GetString("cmbxSHA.Items"),
            resources.GetString("cmbxSHA.Items1"),
            resources.GetString("cmbxSHA.Items2")});
            this.cmbxSHA.Name = "cmbxSHA";
            this.cmbxSHA.SelectedIndexChanged += new System.EventHandler(this.cmbxSHA_SelectedIndexChanged);
            // 
            // infoProvider1
            // 
            this.infoProvider1.BlinkStyle = System.Windows.Forms.ErrorBlinkStyle.NeverBlink;
            this.infoProvider1.ContainerControl = this;
            resources.ApplyResources(this.infoProvider1, "infoProvider1");
            // 
            // rbBothVendors
            // 
            resources.ApplyResources(this.rbBothVendors, "rbBothVendors");
            this.rbBothVendors.BackColor = System.Drawing.Color.White;
            this.rbBothVendors.Name = "rbBothVendors";
            this.rbBothVendors.UseVisualStyleBackColor = true;
            // 
            // certGenPropsControl1
            // 
            this.certGenPropsControl1.AllowNoCert = false;
            this.certGenPropsControl1.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(250)))), ((int)(((byte)(249)))), ((int)(((byte)(249)))));
            this.certGenPropsControl1.clientUsage = true;
            this.certGenPropsControl1.cmbxCAsEnabled = true;
            this.certGenPropsControl1.cmbxTemplatesEnabled = true;
            this.certGenPropsControl1.initializing = true;
            this.certGenPropsControl1.lblServerCertificateTemplate = "Certificate Template:";
            this.certGenPropsControl1.liveValidation = false;
            resources.ApplyResources(this.certGenPropsControl1, "certGenPropsControl1");
            this.certGenPropsControl1.Name = "certGenPropsControl1";
            this.certGenPropsControl1.serverUsage = true;
            // 
            // helpBtnUC1
            // 
            resources.ApplyResources(this.helpBtnUC1, "helpBtnUC1");
            this.helpBtnUC1.BackColor = System.Drawing.Color.Transparent;
            this.helpBtnUC1.HelpPath = null;
            this.helpBtnUC1.Name = "helpBtnUC1";
            // 
            // lblWarnNACME9
            // 
            resources.ApplyResources(this.lblWarnNACME9, "lblWarnNACME9");
            this.lblWarnNACME9.BackColor = System.Drawing.Color.White;
            this.lblWarnNACME9.ForeColor = System.Drawing.SystemColors.ControlText;
            this.lblWarnNACME9.Name = "lblWarnNACME9";
            // 
            // pictureBox1
            // 
            this.pictureBox1.Image = global::Gui.Properties.Resources.Log_Info;
            resources.ApplyResources(this.pictureBox1, "pictureBox1");
            this.pictureBox1.Name = "pictureBox1";
            this.pictureBox1.TabStop = false;
            // 
            // EACConfigureForm
            // 
            this.AcceptButton = this.OkBtn;
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackgroundImage = global::Gui.Properties.Resources.background;
            this.CancelButton = this.CancelBtn;
            this.Controls.Add(this.pictureBox1);
            this.Controls.Add(this.lblWarnNACME9);
            this.Controls.Add(this.helpBtnUC1);
            this.Controls.Add(this.certGenPropsControl1);
            this.Controls.Add(this.rbBothVendors);
            this.Controls.Add(this.cmbxSHA);
            this.Controls.Add(this.scS_Lable2);
            this.Controls.Add(this.scS_Lable1);
            this.Controls.Add(this.label42);
            this.Controls.Add(this.rbNAP);
            this.Controls.Add(this.rbNAC);
            this.Controls.Add(this.innerPane1);
            this.Controls.Add(this.OkBtn);
            this.Controls.Add(this.CancelBtn);
            this.DoubleBuffered = true;
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.Name = "EACConfigureForm";
            ((System.ComponentModel.ISupportInitialize)(this.infoProvider1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

		}
        private ScsControls.InnerPane innerPane1;

        private AMT_SW_GUI.AMT_Lable label42;

        private AMT_SW_GUI.AMT_RadioButton rbNAP;

        private AMT_SW_GUI.AMT_RadioButton rbNAC;

        private AMT_SW_GUI.AMT_Lable scS_Lable1;

        private AMT_SW_GUI.AMT_Lable scS_Lable2;

        private System.Windows.Forms.ComboBox cmbxSHA;
        private AMT_SW_GUI.AMT_OuterButton CancelBtn;
        private AMT_SW_GUI.AMT_OuterButton OkBtn;
        private System.Windows.Forms.ErrorProvider infoProvider1;
		private AMT_SW_GUI.AMT_RadioButton rbBothVendors;
		private Gui.Utils.CertGenPropsControl certGenPropsControl1;
        private Gui.Controls.HelpBtnUC helpBtnUC1;
        private System.Windows.Forms.PictureBox pictureBox1;
        private AMT_SW_GUI.AMT_Lable lblWarnNACME9;
    }
}
