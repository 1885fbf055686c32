namespace Gui.Forms
{
    partial class FCFHInterfacesForm
    {
        private System.ComponentModel.IContainer components;

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FCFHInterfacesForm));
            this.contentPanel = new System.Windows.Forms.Panel();
            this.panel1 = new System.Windows.Forms.Panel();
            this.rbtnOS = new AMT_SW_GUI.AMT_RadioButton(this.components);
            this.rbtnBoth = new AMT_SW_GUI.AMT_RadioButton(this.components);
            this.rbtnBIOS = new AMT_SW_GUI.AMT_RadioButton(this.components);
            this.helpBtnUC1 = new Gui.Controls.HelpBtnUC();
            this.lblHeaderDesc = new AMT_SW_GUI.AMT_Lable(this.components);
            this.innerPane1 = new ScsControls.InnerPane();
            this.btnCancel = new AMT_SW_GUI.AMT_OuterButton(this.components);
            this.btnOk = new AMT_SW_GUI.AMT_OuterButton(this.components);
            this.contentPanel.SuspendLayout();
            this.panel1.SuspendLayout();
            this.SuspendLayout();
            // 
            // contentPanel
            // 
            this.contentPanel.BackgroundImage = Gui.Properties.Resources.background;
            resources.ApplyResources(this.contentPanel, "contentPanel");
            this.contentPanel.Controls.Add(this.panel1);
            this.contentPanel.Controls.Add(this.helpBtnUC1);
            this.contentPanel.Controls.Add(this.lblHeaderDesc);
            this.contentPanel.Controls.Add(this.innerPane1);
            this.contentPanel.Controls.Add(this.btnCancel);
            this.contentPanel.Controls.Add(this.btnOk);
            this.contentPanel.Name = "contentPanel";
            // 
            // panel1
            // 
            this.panel1.BackColor = System.Drawing.Color.FromArgb(250, 249, 249);
            this.panel1.Controls.Add(this.rbtnOS);
            this.panel1.Controls.Add(this.rbtnBoth);
            this.panel1.Controls.Add(this.rbtnBIOS);
            resources.ApplyResources(this.panel1, "panel1");
            this.panel1.Name = "panel1";
            // 
            // rbtnOS
            // 
            resources.ApplyResources(this.rbtnOS, "rbtnOS");
            this.rbtnOS.BackColor = System.Drawing.Color.White;
            this.rbtnOS.Name = "rbtnOS";
            this.rbtnOS.TabStop = true;
            this.rbtnOS.UseVisualStyleBackColor = true;
            // 
            // rbtnBoth
            // 
            resources.ApplyResources(this.rbtnBoth, "rbtnBoth");
            this.rbtnBoth.BackColor = System.Drawing.Color.White;
            this.rbtnBoth.Name = "rbtnBoth";
            this.rbtnBoth.TabStop = true;
            this.rbtnBoth.UseVisualStyleBackColor = true;
            // 
            // rbtnBIOS
            // 
            resources.ApplyResources(this.rbtnBIOS, "rbtnBIOS");
            this.rbtnBIOS.BackColor = System.Drawing.Color.White;
            this.rbtnBIOS.Name = "rbtnBIOS";
            this.rbtnBIOS.TabStop = true;
            this.rbtnBIOS.UseVisualStyleBackColor = true;
            // 
            // helpBtnUC1
            // 
            resources.ApplyResources(this.helpBtnUC1, "helpBtnUC1");
            this.helpBtnUC1.BackColor = System.Drawing.Color.Transparent;
            this.helpBtnUC1.HelpPath = null;
            this.helpBtnUC1.Name = "helpBtnUC1";
            // 
            // lblHeaderDesc
            // 
            resources.ApplyResources(this.lblHeaderDesc, "lblHeaderDesc");
            this.lblHeaderDesc.BackColor = System.Drawing.Color.White;
            this.lblHeaderDesc.MaximumSize = new System.Drawing.Size(388, 0);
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
            // FCFHInterfacesForm
            // 
            this.AcceptButton = this.btnOk;
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.btnCancel;
            this.Controls.Add(this.contentPanel);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.Name = "FCFHInterfacesForm";
            this.contentPanel.ResumeLayout(false);
            this.contentPanel.PerformLayout();
            this.panel1.ResumeLayout(false);
            this.panel1.PerformLayout();
            this.ResumeLayout(false);
        }

        private System.Windows.Forms.Panel contentPanel;
        private AMT_SW_GUI.AMT_OuterButton btnCancel;
        private AMT_SW_GUI.AMT_OuterButton btnOk;
        private AMT_SW_GUI.AMT_Lable lblHeaderDesc;
        private ScsControls.InnerPane innerPane1;
        private Gui.Controls.HelpBtnUC helpBtnUC1;
        private System.Windows.Forms.Panel panel1;
        private AMT_SW_GUI.AMT_RadioButton rbtnOS;
        private AMT_SW_GUI.AMT_RadioButton rbtnBoth;
        private AMT_SW_GUI.AMT_RadioButton rbtnBIOS;
    }
}
