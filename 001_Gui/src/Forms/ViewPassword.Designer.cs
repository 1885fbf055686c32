namespace Gui.Forms
{
    partial class ViewPassword
    {
        private System.ComponentModel.IContainer components = null;

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ViewPassword));
            this.contentPanel = new System.Windows.Forms.Panel();
            this.cbxMaskAdmin = new AMT_SW_GUI.AMT_CheckBox(this.components);
            this.txbPassword = new System.Windows.Forms.TextBox();
            this.lblHeaderDesc = new AMT_SW_GUI.AMT_Lable(this.components);
            this.innerPane1 = new ScsControls.InnerPane();
            this.btnOk = new AMT_SW_GUI.AMT_OuterButton(this.components);
            this.contentPanel.SuspendLayout();
            this.SuspendLayout();
            // 
            // contentPanel
            // 
            this.contentPanel.BackgroundImage = Gui.Properties.Resources.background;
            resources.ApplyResources(this.contentPanel, "contentPanel");
            this.contentPanel.Controls.Add(this.cbxMaskAdmin);
            this.contentPanel.Controls.Add(this.txbPassword);
            this.contentPanel.Controls.Add(this.lblHeaderDesc);
            this.contentPanel.Controls.Add(this.innerPane1);
            this.contentPanel.Controls.Add(this.btnOk);
            this.contentPanel.Name = "contentPanel";
            // 
            // cbxMaskAdmin
            // 
            resources.ApplyResources(this.cbxMaskAdmin, "cbxMaskAdmin");
            this.cbxMaskAdmin.BackColor = System.Drawing.Color.White;
            this.cbxMaskAdmin.Name = "cbxMaskAdmin";
            this.cbxMaskAdmin.UseVisualStyleBackColor = true;
            this.cbxMaskAdmin.CheckedChanged += new System.EventHandler(this.cbxMaskAdmin_CheckedChanged);
            // 
            // txbPassword
            // 
            this.txbPassword.BorderStyle = System.Windows.Forms.BorderStyle.None;
            resources.ApplyResources(this.txbPassword, "txbPassword");
            this.txbPassword.Name = "txbPassword";
            this.txbPassword.ReadOnly = true;
            // 
            // lblHeaderDesc
            // 
            resources.ApplyResources(this.lblHeaderDesc, "lblHeaderDesc");
            this.lblHeaderDesc.BackColor = System.Drawing.Color.White;
            this.lblHeaderDesc.Name = "lblHeaderDesc";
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
            // ViewPassword
            // 
            this.AcceptButton = this.btnOk;
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.contentPanel);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.Name = "ViewPassword";
            this.contentPanel.ResumeLayout(false);
            this.contentPanel.PerformLayout();
            this.ResumeLayout(false);
        }

        private System.Windows.Forms.Panel contentPanel;
        private AMT_SW_GUI.AMT_OuterButton btnOk;
        private AMT_SW_GUI.AMT_Lable lblHeaderDesc;
        private ScsControls.InnerPane innerPane1;
        private System.Windows.Forms.TextBox txbPassword;
        private AMT_SW_GUI.AMT_CheckBox cbxMaskAdmin;
    }
}
