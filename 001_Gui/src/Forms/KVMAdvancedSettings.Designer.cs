namespace Gui.Forms
{
	partial class KVMAdvancedSettings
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

		#region Windows Form Designer generated code

		private void InitializeComponent()
		{
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(KVMAdvancedSettings));
            this.innerPane1 = new ScsControls.InnerPane();
            this.OkBtn = new AMT_SW_GUI.AMT_OuterButton(this.components);
            this.CancelBtn = new AMT_SW_GUI.AMT_OuterButton(this.components);
            this.chbxOptin = new AMT_SW_GUI.AMT_CheckBox(this.components);
            this.label31 = new AMT_SW_GUI.AMT_Lable(this.components);
            this.IdleTimeout = new System.Windows.Forms.NumericUpDown();
            this.label30 = new AMT_SW_GUI.AMT_Lable(this.components);
            this.InfoProvider = new Gui.Utils.SCS_ErrorProvider(this.components);
            this.helpBtnUC1 = new Gui.Controls.HelpBtnUC();
            ((System.ComponentModel.ISupportInitialize)(this.IdleTimeout)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.InfoProvider)).BeginInit();
            this.SuspendLayout();
            // 
            // innerPane1
            // 
            this.innerPane1.BackColor = System.Drawing.Color.Transparent;
            this.innerPane1.BorderColor = System.Drawing.Color.FromArgb(((int)(((byte)(164)))), ((int)(((byte)(192)))), ((int)(((byte)(223)))));
            this.innerPane1.FillColor = System.Drawing.Color.FromArgb(((int)(((byte)(250)))), ((int)(((byte)(249)))), ((int)(((byte)(249)))));
            this.innerPane1.ForeColor = System.Drawing.Color.Black;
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
            this.CancelBtn.FlatAppearance.BorderSize = 0;
            this.CancelBtn.FlatAppearance.MouseDownBackColor = System.Drawing.Color.Transparent;
            this.CancelBtn.FlatAppearance.MouseOverBackColor = System.Drawing.Color.Transparent;
            this.CancelBtn.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(0)))), ((int)(((byte)(59)))), ((int)(((byte)(108)))));
            this.CancelBtn.Name = "CancelBtn";
            this.CancelBtn.UseVisualStyleBackColor = true;
            this.CancelBtn.Click += new System.EventHandler(this.CancelBtn_Click);
            // 
            // chbxOptin
            // 
            resources.ApplyResources(this.chbxOptin, "chbxOptin");
            this.chbxOptin.BackColor = System.Drawing.Color.White;
            this.chbxOptin.Name = "chbxOptin";
            this.chbxOptin.UseVisualStyleBackColor = true;
            this.chbxOptin.CheckedChanged += new System.EventHandler(this.chbxOptin_CheckedChanged);
            // 
            // label31
            // 
            resources.ApplyResources(this.label31, "label31");
            this.label31.BackColor = System.Drawing.Color.White;
            this.label31.Name = "label31";
            // 
            // IdleTimeout
            // 
            resources.ApplyResources(this.IdleTimeout, "IdleTimeout");
            this.IdleTimeout.Maximum = new decimal(new int[] {
            68,
            0,
            0,
            0});
            this.IdleTimeout.Minimum = new decimal(new int[] {
            1,
            0,
            0,
            0});
            this.IdleTimeout.Name = "IdleTimeout";
            this.IdleTimeout.Value = new decimal(new int[] {
            5,
            0,
            0,
            0});
            this.IdleTimeout.ValueChanged += new System.EventHandler(this.IdleTimeout_ValueChanged);
            // 
            // label30
            // 
            resources.ApplyResources(this.label30, "label30");
            this.label30.BackColor = System.Drawing.Color.White;
            this.label30.Name = "label30";
            // 
            // InfoProvider
            // 
            this.InfoProvider.BlinkStyle = System.Windows.Forms.ErrorBlinkStyle.NeverBlink;
            this.InfoProvider.ContainerControl = this;
            resources.ApplyResources(this.InfoProvider, "InfoProvider");
            // 
            // helpBtnUC1
            // 
            resources.ApplyResources(this.helpBtnUC1, "helpBtnUC1");
            this.helpBtnUC1.BackColor = System.Drawing.Color.Transparent;
            this.helpBtnUC1.HelpPath = null;
            this.helpBtnUC1.Name = "helpBtnUC1";
            // 
            // KVMAdvancedSettings
            // 
            this.AcceptButton = this.OkBtn;
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackgroundImage = global::Gui.Properties.Resources.background;
            this.Controls.Add(this.helpBtnUC1);
            this.Controls.Add(this.label31);
            this.Controls.Add(this.IdleTimeout);
            this.Controls.Add(this.label30);
            this.Controls.Add(this.chbxOptin);
            this.Controls.Add(this.innerPane1);
            this.Controls.Add(this.OkBtn);
            this.Controls.Add(this.CancelBtn);
            this.DoubleBuffered = true;
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.Name = "KVMAdvancedSettings";
            ((System.ComponentModel.ISupportInitialize)(this.IdleTimeout)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.InfoProvider)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

		}

		#endregion
		private ScsControls.InnerPane innerPane1;
		private AMT_SW_GUI.AMT_OuterButton CancelBtn;
		private AMT_SW_GUI.AMT_OuterButton OkBtn;
		private AMT_SW_GUI.AMT_CheckBox chbxOptin;
		private AMT_SW_GUI.AMT_Lable label31;
		private System.Windows.Forms.NumericUpDown IdleTimeout;
		private AMT_SW_GUI.AMT_Lable label30;
		private Utils.SCS_ErrorProvider InfoProvider;
        private Controls.HelpBtnUC helpBtnUC1;
	}
}
