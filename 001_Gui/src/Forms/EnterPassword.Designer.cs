namespace Gui.Forms
{
    partial class EnterPassword
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components;

        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(EnterPassword));
            this.contentPanel = new System.Windows.Forms.Panel();
            this.helpBtnUC1 = new Gui.Controls.HelpBtnUC();
            this.btnOverwrite = new AMT_SW_GUI.AMT_OuterButton(this.components);
            this.txtPassword = new System.Windows.Forms.TextBox();
            this.lblHeaderDesc = new AMT_SW_GUI.AMT_Lable(this.components);
            this.innerPane1 = new ScsControls.InnerPane();
            this.btnCancel = new AMT_SW_GUI.AMT_OuterButton(this.components);
            this.btnOk = new AMT_SW_GUI.AMT_OuterButton(this.components);
            this.contentPanel.SuspendLayout();
            this.SuspendLayout();
            // 
            // contentPanel
            // 
            this.contentPanel.BackgroundImage = global::Gui.Properties.Resources.background;
            resources.ApplyResources(this.contentPanel, "contentPanel");
            this.contentPanel.Controls.Add(this.helpBtnUC1);
            this.contentPanel.Controls.Add(this.btnOverwrite);
            this.contentPanel.Controls.Add(this.txtPassword);
            this.contentPanel.Controls.Add(this.lblHeaderDesc);
            this.contentPanel.Controls.Add(this.innerPane1);
            this.contentPanel.Controls.Add(this.btnCancel);
            this.contentPanel.Controls.Add(this.btnOk);
            this.contentPanel.Name = "contentPanel";
            // 
            // helpBtnUC1
            // 
            resources.ApplyResources(this.helpBtnUC1, "helpBtnUC1");
            this.helpBtnUC1.BackColor = System.Drawing.Color.Transparent;
            this.helpBtnUC1.HelpPath = null;
            this.helpBtnUC1.Name = "helpBtnUC1";
            // 
            // btnOverwrite
            // 
            this.btnOverwrite.BackColor = System.Drawing.Color.Transparent;
            resources.ApplyResources(this.btnOverwrite, "btnOverwrite");
            this.btnOverwrite.FlatAppearance.BorderSize = 0;
            this.btnOverwrite.FlatAppearance.MouseDownBackColor = System.Drawing.Color.Transparent;
            this.btnOverwrite.FlatAppearance.MouseOverBackColor = System.Drawing.Color.Transparent;
            this.btnOverwrite.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(0)))), ((int)(((byte)(59)))), ((int)(((byte)(108)))));
            this.btnOverwrite.Name = "btnOverwrite";
            this.btnOverwrite.UseVisualStyleBackColor = true;
            this.btnOverwrite.Click += new System.EventHandler(this.btnOverwrite_Click);
            // 
            // txtPassword
            // 
            resources.ApplyResources(this.txtPassword, "txtPassword");
            this.txtPassword.Name = "txtPassword";
            this.txtPassword.TextChanged += new System.EventHandler(this.txtPassword_TextChanged);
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
            this.innerPane1.BorderColor = System.Drawing.Color.FromArgb(((int)(((byte)(164)))), ((int)(((byte)(192)))), ((int)(((byte)(223)))));
            this.innerPane1.FillColor = System.Drawing.Color.FromArgb(((int)(((byte)(250)))), ((int)(((byte)(249)))), ((int)(((byte)(249)))));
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
            this.btnCancel.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(0)))), ((int)(((byte)(59)))), ((int)(((byte)(108)))));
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
            this.btnOk.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(0)))), ((int)(((byte)(59)))), ((int)(((byte)(108)))));
            this.btnOk.Name = "btnOk";
            this.btnOk.UseVisualStyleBackColor = true;
            this.btnOk.Click += new System.EventHandler(this.btnOk_Click);
            // 
            // EnterPassword
            // 
            this.AcceptButton = this.btnOk;
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.btnCancel;
            this.Controls.Add(this.contentPanel);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.Name = "EnterPassword";
            this.contentPanel.ResumeLayout(false);
            this.contentPanel.PerformLayout();
            this.ResumeLayout(false);

        }

        #endregion

        private System.Windows.Forms.Panel contentPanel;
        private AMT_SW_GUI.AMT_OuterButton btnCancel;
        private AMT_SW_GUI.AMT_OuterButton btnOk;
        private System.Windows.Forms.TextBox txtPassword;
        private AMT_SW_GUI.AMT_Lable lblHeaderDesc;
        private ScsControls.InnerPane innerPane1;
        private AMT_SW_GUI.AMT_OuterButton btnOverwrite;
        private Controls.HelpBtnUC helpBtnUC1;
    }
}
