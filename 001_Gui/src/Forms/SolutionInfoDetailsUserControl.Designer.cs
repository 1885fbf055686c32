namespace Gui.Forms
{
    partial class SolutionInfoDetailsUserControl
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

        #region Component Designer generated code

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(SolutionInfoDetailsUserControl));
            this.label1 = new System.Windows.Forms.Label();
            this.treeView1 = new System.Windows.Forms.TreeView();
            this.lblExpand = new AMT_SW_GUI.AMT_LinkLable(this.components);
            this.customLabel = new AMT_SW_GUI.AMT_LinkLable(this.components);
            this.SuspendLayout();
            // 
            // label1
            // 
            this.label1.BackColor = System.Drawing.SystemColors.ControlLight;
            this.label1.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            resources.ApplyResources(this.label1, "label1");
            this.label1.Name = "label1";
            // 
            // treeView1
            // 
            resources.ApplyResources(this.treeView1, "treeView1");
            this.treeView1.MinimumSize = new System.Drawing.Size(100, 146);
            this.treeView1.Name = "treeView1";
            // 
            // lblExpand
            // 
            resources.ApplyResources(this.lblExpand, "lblExpand");
            this.lblExpand.BackColor = System.Drawing.SystemColors.ControlLight;
            this.lblExpand.Name = "lblExpand";
            this.lblExpand.OverrideOnPaint = false;
            this.lblExpand.TabStop = true;
            this.lblExpand.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.llblRcsData_LinkClicked);
            // 
            // customLabel
            // 
            resources.ApplyResources(this.customLabel, "customLabel");
            this.customLabel.BackColor = System.Drawing.SystemColors.ControlLight;
            this.customLabel.Name = "customLabel";
            this.customLabel.OverrideOnPaint = false;
            this.customLabel.TabStop = true;
            this.customLabel.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.customLabel_LinkClicked);
            // 
            // SolutionInfoDetailsUserControl
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.customLabel);
            this.Controls.Add(this.lblExpand);
            this.Controls.Add(this.treeView1);
            this.Controls.Add(this.label1);
            this.MinimumSize = new System.Drawing.Size(100, 40);
            this.Name = "SolutionInfoDetailsUserControl";
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.TreeView treeView1;
        private AMT_SW_GUI.AMT_LinkLable lblExpand;
        private AMT_SW_GUI.AMT_LinkLable customLabel;
    }
}
