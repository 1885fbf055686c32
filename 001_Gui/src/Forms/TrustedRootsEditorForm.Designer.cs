namespace Gui.Forms
{
    partial class TrustedRootsEditorForm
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

        #region Windows Form Designer generated code

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(TrustedRootsEditorForm));
            this.CrlFileChooser = new System.Windows.Forms.OpenFileDialog();
            this.innerPane1 = new ScsControls.InnerPane();
            this.OKButton = new AMT_SW_GUI.AMT_OuterButton(this.components);
            this.CancelBtn = new AMT_SW_GUI.AMT_OuterButton(this.components);
            this.label4 = new AMT_SW_GUI.AMT_Lable(this.components);
            this.scS_Lable3 = new AMT_SW_GUI.AMT_Lable(this.components);
            this.clbxClientCerts = new System.Windows.Forms.CheckedListBox();
            this.NewClientCert2 = new AMT_SW_GUI.AMT_InnerButton(this.components);
            this.ViewClientCert2 = new AMT_SW_GUI.AMT_InnerButton(this.components);
            this.toolTip1 = new System.Windows.Forms.ToolTip(this.components);
            this.helpBtnUC1 = new Gui.Controls.HelpBtnUC();
            this.SuspendLayout();
            // 
            // CrlFileChooser
            // 
            resources.ApplyResources(this.CrlFileChooser, "CrlFileChooser");
            this.CrlFileChooser.RestoreDirectory = true;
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
            // label4
            // 
            resources.ApplyResources(this.label4, "label4");
            this.label4.BackColor = System.Drawing.Color.White;
            this.label4.MaximumSize = new System.Drawing.Size(480, 0);
            this.label4.Name = "label4";
            // 
            // scS_Lable3
            // 
            resources.ApplyResources(this.scS_Lable3, "scS_Lable3");
            this.scS_Lable3.BackColor = System.Drawing.Color.FromArgb(250, 249, 249);
            this.scS_Lable3.Image = Gui.Properties.Resources.inner_pane_center;
            this.scS_Lable3.MaximumSize = new System.Drawing.Size(480, 0);
            this.scS_Lable3.Name = "scS_Lable3";
            // 
            // clbxClientCerts
            // 
            this.clbxClientCerts.FormattingEnabled = true;
            resources.ApplyResources(this.clbxClientCerts, "clbxClientCerts");
            this.clbxClientCerts.Name = "clbxClientCerts";
            this.clbxClientCerts.SelectedIndexChanged += new System.EventHandler(this.clbxClientCerts_SelectedIndexChanged);
            this.clbxClientCerts.KeyUp += new System.Windows.Forms.KeyEventHandler(this.clbxClientCerts_KeyUp);
            this.clbxClientCerts.MouseMove += new System.Windows.Forms.MouseEventHandler(this.clbxClientCerts_MouseMove);
            this.clbxClientCerts.MouseUp += new System.Windows.Forms.MouseEventHandler(this.clbxClientCerts_MouseUp);
            // 
            // NewClientCert2
            // 
            this.NewClientCert2.BackColor = System.Drawing.Color.White;
            resources.ApplyResources(this.NewClientCert2, "NewClientCert2");
            this.NewClientCert2.CanBeWide = false;
            this.NewClientCert2.FlatAppearance.BorderSize = 0;
            this.NewClientCert2.FlatAppearance.MouseDownBackColor = System.Drawing.Color.White;
            this.NewClientCert2.FlatAppearance.MouseOverBackColor = System.Drawing.Color.White;
            this.NewClientCert2.ForeColor = System.Drawing.Color.FromArgb(0, 59, 108);
            this.NewClientCert2.Name = "NewClientCert2";
            this.NewClientCert2.UseVisualStyleBackColor = true;
            this.NewClientCert2.Click += new System.EventHandler(this.NewClientCert2_Click);
            // 
            // ViewClientCert2
            // 
            this.ViewClientCert2.BackColor = System.Drawing.Color.White;
            resources.ApplyResources(this.ViewClientCert2, "ViewClientCert2");
            this.ViewClientCert2.CanBeWide = false;
            this.ViewClientCert2.FlatAppearance.BorderSize = 0;
            this.ViewClientCert2.FlatAppearance.MouseDownBackColor = System.Drawing.Color.White;
            this.ViewClientCert2.FlatAppearance.MouseOverBackColor = System.Drawing.Color.White;
            this.ViewClientCert2.ForeColor = System.Drawing.Color.FromArgb(0, 59, 108);
            this.ViewClientCert2.Name = "ViewClientCert2";
            this.ViewClientCert2.UseVisualStyleBackColor = true;
            this.ViewClientCert2.Click += new System.EventHandler(this.ViewClientCert2_Click);
            // 
            // helpBtnUC1
            // 
            resources.ApplyResources(this.helpBtnUC1, "helpBtnUC1");
            this.helpBtnUC1.BackColor = System.Drawing.Color.Transparent;
            this.helpBtnUC1.HelpPath = null;
            this.helpBtnUC1.Name = "helpBtnUC1";
            // 
            // TrustedRootsEditorForm
            // 
            this.AcceptButton = this.OKButton;
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackgroundImage = Gui.Properties.Resources.background;
            this.CancelButton = this.CancelBtn;
            this.Controls.Add(this.helpBtnUC1);
            this.Controls.Add(this.ViewClientCert2);
            this.Controls.Add(this.NewClientCert2);
            this.Controls.Add(this.clbxClientCerts);
            this.Controls.Add(this.label4);
            this.Controls.Add(this.scS_Lable3);
            this.Controls.Add(this.innerPane1);
            this.Controls.Add(this.OKButton);
            this.Controls.Add(this.CancelBtn);
            this.DoubleBuffered = true;
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.Name = "TrustedRootsEditorForm";
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private AMT_SW_GUI.AMT_OuterButton OKButton;
        private AMT_SW_GUI.AMT_OuterButton CancelBtn;
        private System.Windows.Forms.OpenFileDialog CrlFileChooser;
        private ScsControls.InnerPane innerPane1;
        private AMT_SW_GUI.AMT_Lable scS_Lable3;
        private System.Windows.Forms.CheckedListBox clbxClientCerts;
        private AMT_SW_GUI.AMT_Lable label4;
        private AMT_SW_GUI.AMT_InnerButton NewClientCert2;
        private AMT_SW_GUI.AMT_InnerButton ViewClientCert2;
        private System.Windows.Forms.ToolTip toolTip1;
        private Gui.Controls.HelpBtnUC helpBtnUC1;
    }
}
