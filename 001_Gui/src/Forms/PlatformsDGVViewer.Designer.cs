namespace Gui.Forms
{
    partial class PlatformsDGVViewer
    {
        private System.ComponentModel.IContainer components;

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(PlatformsDGVViewer));
            this.contentPanel = new System.Windows.Forms.Panel();
            this.panel2 = new System.Windows.Forms.Panel();
            this.amT_OuterButton1 = new AMT_SW_GUI.AMT_OuterButton(this.components);
            this.pictureBox1 = new System.Windows.Forms.PictureBox();
            this.lblWarning = new AMT_SW_GUI.AMT_Lable(this.components);
            this.btnOk = new AMT_SW_GUI.AMT_OuterButton(this.components);
            this.panel1 = new System.Windows.Forms.Panel();
            this.helpBtnUC1 = new Gui.Controls.HelpBtnUC();
            this.innerPane1 = new ScsControls.InnerPane();
            this.contentPanel.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).BeginInit();
            this.SuspendLayout();
            // 
            // contentPanel
            // 
            this.contentPanel.BackgroundImage = Gui.Properties.Resources.background;
            resources.ApplyResources(this.contentPanel, "contentPanel");
            this.contentPanel.Controls.Add(this.panel2);
            this.contentPanel.Controls.Add(this.amT_OuterButton1);
            this.contentPanel.Controls.Add(this.pictureBox1);
            this.contentPanel.Controls.Add(this.lblWarning);
            this.contentPanel.Controls.Add(this.btnOk);
            this.contentPanel.Controls.Add(this.panel1);
            this.contentPanel.Controls.Add(this.helpBtnUC1);
            this.contentPanel.Controls.Add(this.innerPane1);
            this.contentPanel.Name = "contentPanel";
            // 
            // panel2
            // 
            this.panel2.BackColor = System.Drawing.Color.White;
            this.panel2.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            resources.ApplyResources(this.panel2, "panel2");
            this.panel2.Name = "panel2";
            // 
            // amT_OuterButton1
            // 
            this.amT_OuterButton1.BackColor = System.Drawing.Color.Transparent;
            resources.ApplyResources(this.amT_OuterButton1, "amT_OuterButton1");
            this.amT_OuterButton1.FlatAppearance.BorderSize = 0;
            this.amT_OuterButton1.FlatAppearance.MouseDownBackColor = System.Drawing.Color.Transparent;
            this.amT_OuterButton1.FlatAppearance.MouseOverBackColor = System.Drawing.Color.Transparent;
            this.amT_OuterButton1.ForeColor = System.Drawing.Color.FromArgb(0, 59, 108);
            this.amT_OuterButton1.Name = "amT_OuterButton1";
            this.amT_OuterButton1.UseVisualStyleBackColor = false;
            this.amT_OuterButton1.Click += new System.EventHandler(this.sbtnRefresh_Click);
            // 
            // pictureBox1
            // 
            this.pictureBox1.BackColor = System.Drawing.Color.FromArgb(250, 249, 249);
            resources.ApplyResources(this.pictureBox1, "pictureBox1");
            this.pictureBox1.Name = "pictureBox1";
            this.pictureBox1.TabStop = false;
            // 
            // lblWarning
            // 
            resources.ApplyResources(this.lblWarning, "lblWarning");
            this.lblWarning.BackColor = System.Drawing.Color.FromArgb(250, 249, 249);
            this.lblWarning.MaximumSize = new System.Drawing.Size(720, 0);
            this.lblWarning.Name = "lblWarning";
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
            this.btnOk.Click += new System.EventHandler(this.btnOk_Click_1);
            // 
            // panel1
            // 
            this.panel1.BackColor = System.Drawing.Color.White;
            this.panel1.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            resources.ApplyResources(this.panel1, "panel1");
            this.panel1.Name = "panel1";
            // 
            // helpBtnUC1
            // 
            resources.ApplyResources(this.helpBtnUC1, "helpBtnUC1");
            this.helpBtnUC1.BackColor = System.Drawing.Color.Transparent;
            this.helpBtnUC1.HelpPath = null;
            this.helpBtnUC1.Name = "helpBtnUC1";
            // 
            // innerPane1
            // 
            this.innerPane1.BackColor = System.Drawing.Color.Transparent;
            resources.ApplyResources(this.innerPane1, "innerPane1");
            this.innerPane1.BorderColor = System.Drawing.Color.FromArgb(164, 192, 223);
            this.innerPane1.FillColor = System.Drawing.Color.FromArgb(250, 249, 249);
            this.innerPane1.Name = "innerPane1";
            this.innerPane1.RoundCorners = 5;
            this.innerPane1.TabStop = false;
            // 
            // PlatformsDGVViewer
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.contentPanel);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.Name = "PlatformsDGVViewer";
            this.contentPanel.ResumeLayout(false);
            this.contentPanel.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).EndInit();
            this.ResumeLayout(false);
        }

        private System.Windows.Forms.Panel contentPanel;
        private ScsControls.InnerPane innerPane1;
        private Gui.Controls.HelpBtnUC helpBtnUC1;
        private System.Windows.Forms.Panel panel1;
        private AMT_SW_GUI.AMT_OuterButton btnOk;
        private System.Windows.Forms.PictureBox pictureBox1;
        private AMT_SW_GUI.AMT_Lable lblWarning;
        private AMT_SW_GUI.AMT_OuterButton amT_OuterButton1;
        private System.Windows.Forms.Panel panel2;
    }
}
