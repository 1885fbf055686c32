namespace Gui.Forms
{
    partial class SolutionLocalDataUserControl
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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(SolutionLocalDataUserControl));
            this.toolTip1 = new System.Windows.Forms.ToolTip(this.components);
            this.lblUUID = new System.Windows.Forms.Label();
            this.lblUUIDTitle = new System.Windows.Forms.Label();
            this.lblFQDN = new System.Windows.Forms.Label();
            this.lblFQDNTitle = new System.Windows.Forms.Label();
            this.amT_GroupBox1 = new AMT_SW_GUI.AMT_GroupBox(this.components);
            this.flowLayoutPanel1 = new System.Windows.Forms.FlowLayoutPanel();
            this.pnlSolutions = new ScsControls.InnerPane();
            this.amT_GroupBox1.SuspendLayout();
            this.SuspendLayout();
            // 
            // lblUUID
            // 
            resources.ApplyResources(this.lblUUID, "lblUUID");
            this.lblUUID.Name = "lblUUID";
            this.lblUUID.Click += new System.EventHandler(this.lblUUID_Click);
            // 
            // lblUUIDTitle
            // 
            resources.ApplyResources(this.lblUUIDTitle, "lblUUIDTitle");
            this.lblUUIDTitle.Name = "lblUUIDTitle";
            // 
            // lblFQDN
            // 
            resources.ApplyResources(this.lblFQDN, "lblFQDN");
            this.lblFQDN.Name = "lblFQDN";
            // 
            // lblFQDNTitle
            // 
            resources.ApplyResources(this.lblFQDNTitle, "lblFQDNTitle");
            this.lblFQDNTitle.Name = "lblFQDNTitle";
            // 
            // amT_GroupBox1
            // 
            this.amT_GroupBox1.BackgroundColor = System.Drawing.Color.White;
            this.amT_GroupBox1.BackgroundGradientColor = System.Drawing.Color.White;
            this.amT_GroupBox1.BackgroundGradientMode = AMT_SW_GUI.AMT_GroupBox.GroupBoxGradientMode.None;
            this.amT_GroupBox1.BorderColor = System.Drawing.Color.FromArgb(((int)(((byte)(158)))), ((int)(((byte)(191)))), ((int)(((byte)(217)))));
            this.amT_GroupBox1.BorderThickness = 1F;
            this.amT_GroupBox1.Controls.Add(this.lblUUID);
            this.amT_GroupBox1.Controls.Add(this.lblFQDNTitle);
            this.amT_GroupBox1.Controls.Add(this.lblFQDN);
            this.amT_GroupBox1.Controls.Add(this.lblUUIDTitle);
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
            // flowLayoutPanel1
            // 
            resources.ApplyResources(this.flowLayoutPanel1, "flowLayoutPanel1");
            this.flowLayoutPanel1.Name = "flowLayoutPanel1";
            // 
            // pnlSolutions
            // 
            this.pnlSolutions.BackColor = System.Drawing.Color.Transparent;
            this.pnlSolutions.BorderColor = System.Drawing.Color.FromArgb(((int)(((byte)(164)))), ((int)(((byte)(192)))), ((int)(((byte)(223)))));
            this.pnlSolutions.FillColor = System.Drawing.Color.FromArgb(((int)(((byte)(250)))), ((int)(((byte)(249)))), ((int)(((byte)(249)))));
            resources.ApplyResources(this.pnlSolutions, "pnlSolutions");
            this.pnlSolutions.Name = "pnlSolutions";
            this.pnlSolutions.RoundCorners = 5;
            // 
            // SolutionLocalDataUserControl
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(250)))), ((int)(((byte)(249)))), ((int)(((byte)(249)))));
            this.Controls.Add(this.flowLayoutPanel1);
            this.Controls.Add(this.pnlSolutions);
            this.Controls.Add(this.amT_GroupBox1);
            this.DoubleBuffered = true;
            this.Name = "SolutionLocalDataUserControl";
            this.amT_GroupBox1.ResumeLayout(false);
            this.amT_GroupBox1.PerformLayout();
            this.ResumeLayout(false);
        }

        private System.Windows.Forms.ToolTip toolTip1;
        private System.Windows.Forms.Label lblUUID;
        private System.Windows.Forms.Label lblUUIDTitle;
        private System.Windows.Forms.Label lblFQDN;
        private System.Windows.Forms.Label lblFQDNTitle;
        private AMT_SW_GUI.AMT_GroupBox amT_GroupBox1;
        private ScsControls.InnerPane pnlSolutions;
        private System.Windows.Forms.FlowLayoutPanel flowLayoutPanel1;
    }
}
