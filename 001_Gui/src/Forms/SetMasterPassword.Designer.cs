namespace Gui.Forms
{
    using System.ComponentModel;
    using System.Windows.Forms;
    using System;

    using ScsControls;

    using AMT_SW_GUI;
    using Gui.Utils;

    partial class SetMasterPassword
    {
        
        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose( bool disposing )
        {
            if( disposing && (components != null) )
            {
                components.Dispose();
            }
            base.Dispose( disposing );
        }

        #region Component Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(SetMasterPassword));
            this.contentPanel = new System.Windows.Forms.Panel();
            this.amT_Lable5 = new AMT_SW_GUI.AMT_Lable(this.components);
            this.txbMPwdConfirm = new System.Windows.Forms.TextBox();
            this.amT_Lable4 = new AMT_SW_GUI.AMT_Lable(this.components);
            this.txbMPwd = new System.Windows.Forms.TextBox();
            this.helpBtnUC1 = new Gui.Controls.HelpBtnUC();
            this.lblHeaderDesc = new AMT_SW_GUI.AMT_Lable(this.components);
            this.innerPane1 = new ScsControls.InnerPane();
            this.btnCancel = new AMT_SW_GUI.AMT_OuterButton(this.components);
            this.btnOk = new AMT_SW_GUI.AMT_OuterButton(this.components);
            this.InfoProvider = new Gui.Utils.SCS_ErrorProvider(this.components);
            this.scS_ErrorProvider1 = new Gui.Utils.SCS_ErrorProvider(this.components);
            this.contentPanel.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.InfoProvider)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.scS_ErrorProvider1)).BeginInit();
            this.SuspendLayout();
            // 
            // contentPanel
            // 
            this.contentPanel.BackgroundImage = global::Gui.Properties.Resources.background;
            resources.ApplyResources(this.contentPanel, "contentPanel");
            this.contentPanel.Controls.Add(this.amT_Lable5);
            this.contentPanel.Controls.Add(this.txbMPwdConfirm);
            this.contentPanel.Controls.Add(this.amT_Lable4);
            this.contentPanel.Controls.Add(this.txbMPwd);
            this.contentPanel.Controls.Add(this.helpBtnUC1);
            this.contentPanel.Controls.Add(this.lblHeaderDesc);
            this.contentPanel.Controls.Add(this.innerPane1);
            this.contentPanel.Controls.Add(this.btnCancel);
            this.contentPanel.Controls.Add(this.btnOk);
            this.contentPanel.Name = "contentPanel";
            // 
            // amT_Lable5
            // 
            resources.ApplyResources(this.amT_Lable5, "amT_Lable5");
            this.amT_Lable5.BackColor = System.Drawing.Color.White;
            this.amT_Lable5.Name = "amT_Lable5";
            // 
            // txbMPwdConfirm
            // 
            this.scS_ErrorProvider1.SetIconAlignment(this.txbMPwdConfirm, ((System.Windows.Forms.ErrorIconAlignment)(resources.GetObject("txbMPwdConfirm.IconAlignment"))));
            resources.ApplyResources(this.txbMPwdConfirm, "txbMPwdConfirm");
            this.txbMPwdConfirm.Name = "txbMPwdConfirm";
            this.txbMPwdConfirm.TextChanged += new System.EventHandler(this.txbMPwdConfirm_TextChanged);
            // 
            // amT_Lable4
            // 
            resources.ApplyResources(this.amT_Lable4, "amT_Lable4");
            this.amT_Lable4.BackColor = System.Drawing.Color.White;
            this.amT_Lable4.Name = "amT_Lable4";
            // 
            // txbMPwd
            // 
            this.InfoProvider.SetError(this.txbMPwd, resources.GetString("txbMPwd.Error"));
            this.InfoProvider.SetIconAlignment(this.txbMPwd, ((System.Windows.Forms.ErrorIconAlignment)(resources.GetObject("txbMPwd.IconAlignment"))));
            resources.ApplyResources(this.txbMPwd, "txbMPwd");
            this.txbMPwd.Name = "txbMPwd";
            this.txbMPwd.TextChanged += new System.EventHandler(this.txbMPwd_TextChanged);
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
            // InfoProvider
            // 
            this.InfoProvider.BlinkStyle = System.Windows.Forms.ErrorBlinkStyle.NeverBlink;
            this.InfoProvider.ContainerControl = this;
            resources.ApplyResources(this.InfoProvider, "InfoProvider");
            // 
            // scS_ErrorProvider1
            // 
            this.scS_ErrorProvider1.BlinkStyle = System.Windows.Forms.ErrorBlinkStyle.NeverBlink;
            this.scS_ErrorProvider1.ContainerControl = this;
            resources.ApplyResources(this.scS_ErrorProvider1, "scS_ErrorProvider1");
            // 
            // SetMasterPassword
            // 
            this.AcceptButton = this.btnOk;
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.btnCancel;
            this.Controls.Add(this.contentPanel);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.Name = "SetMasterPassword";
            this.contentPanel.ResumeLayout(false);
            this.contentPanel.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.InfoProvider)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.scS_ErrorProvider1)).EndInit();
            this.ResumeLayout(false);
        }

        #endregion
        private ScsControls.InnerPane innerPane1;
        private Panel contentPanel;
        private AMT_OuterButton btnCancel;
        private AMT_OuterButton btnOk;
        private AMT_Lable lblHeaderDesc;
        private SCS_ErrorProvider InfoProvider;
        private Gui.Controls.HelpBtnUC helpBtnUC1;
        private AMT_Lable amT_Lable5;
        private TextBox txbMPwdConfirm;
        private AMT_Lable amT_Lable4;
        private TextBox txbMPwd;
        private SCS_ErrorProvider scS_ErrorProvider1;
    }
}
