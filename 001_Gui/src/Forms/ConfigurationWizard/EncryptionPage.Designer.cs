namespace Gui.Forms.ConfigurationWizard
{
    partial class EncryptionPage
    {
        private System.ComponentModel.IContainer components;
        private AMT_SW_GUI.AMT_Lable amT_Lable1;
        private Gui.Utils.SCS_ErrorProvider scS_ErrorProvider1;
        private Gui.Utils.SCS_ErrorProvider scS_ErrorProvider2;
        private System.Windows.Forms.TextBox txbPasswordConfirm;
        private System.Windows.Forms.TextBox txbPassword;
        private AMT_SW_GUI.AMT_Lable lblConfirmPass;
        private AMT_SW_GUI.AMT_Lable amT_Lable3;
        private AMT_SW_GUI.AMT_Lable scS_LblPassStatus;
        private AMT_SW_GUI.AMT_Lable lblPass;

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(EncryptionPage));
            this.amT_Lable1 = new AMT_SW_GUI.AMT_Lable(this.components);
            this.txbPassword = new System.Windows.Forms.TextBox();
            this.txbPasswordConfirm = new System.Windows.Forms.TextBox();
            this.lblConfirmPass = new AMT_SW_GUI.AMT_Lable(this.components);
            this.amT_Lable3 = new AMT_SW_GUI.AMT_Lable(this.components);
            this.scS_LblPassStatus = new AMT_SW_GUI.AMT_Lable(this.components);
            this.scS_ErrorProvider1 = new Gui.Utils.SCS_ErrorProvider(this.components);
            this.scS_ErrorProvider2 = new Gui.Utils.SCS_ErrorProvider(this.components);
            this.lblPass = new AMT_SW_GUI.AMT_Lable(this.components);
            ((System.ComponentModel.ISupportInitialize)(this.scS_ErrorProvider1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.scS_ErrorProvider2)).BeginInit();
            this.SuspendLayout();
            // 
            // amT_Lable1
            // 
            resources.ApplyResources(this.amT_Lable1, "amT_Lable1");
            this.amT_Lable1.BackColor = System.Drawing.Color.FromArgb(250, 249, 249);
            this.amT_Lable1.Name = "amT_Lable1";
            // 
            // txbPassword
            // 
            this.scS_ErrorProvider1.SetError(this.txbPassword, resources.GetString("txbPassword.Error"));
            this.scS_ErrorProvider1.SetIconAlignment(this.txbPassword, ((System.Windows.Forms.ErrorIconAlignment)(resources.GetObject("txbPassword.IconAlignment"))));
            resources.ApplyResources(this.txbPassword, "txbPassword");
            this.txbPassword.Name = "txbPassword";
            this.txbPassword.TextChanged += new System.EventHandler(this.txbPassword_TextChanged);
            // 
            // txbPasswordConfirm
            // 
            resources.ApplyResources(this.txbPasswordConfirm, "txbPasswordConfirm");
            this.txbPasswordConfirm.Name = "txbPasswordConfirm";
            this.txbPasswordConfirm.TextChanged += new System.EventHandler(this.txbPasswordConfirm_TextChanged);
            // 
            // lblConfirmPass
            // 
            resources.ApplyResources(this.lblConfirmPass, "lblConfirmPass");
            this.lblConfirmPass.BackColor = System.Drawing.Color.FromArgb(250, 249, 249);
            this.lblConfirmPass.Name = "lblConfirmPass";
            // 
            // amT_Lable3
            // 
            resources.ApplyResources(this.amT_Lable3, "amT_Lable3");
            this.amT_Lable3.BackColor = System.Drawing.Color.FromArgb(250, 249, 249);
            this.amT_Lable3.Name = "amT_Lable3";
            // 
            // scS_LblPassStatus
            // 
            resources.ApplyResources(this.scS_LblPassStatus, "scS_LblPassStatus");
            this.scS_LblPassStatus.BackColor = System.Drawing.Color.FromArgb(250, 249, 249);
            this.scS_LblPassStatus.Name = "scS_LblPassStatus";
            // 
            // scS_ErrorProvider1
            // 
            this.scS_ErrorProvider1.BlinkStyle = System.Windows.Forms.ErrorBlinkStyle.NeverBlink;
            this.scS_ErrorProvider1.ContainerControl = this;
            resources.ApplyResources(this.scS_ErrorProvider1, "scS_ErrorProvider1");
            // 
            // scS_ErrorProvider2
            // 
            this.scS_ErrorProvider2.BlinkStyle = System.Windows.Forms.ErrorBlinkStyle.NeverBlink;
            this.scS_ErrorProvider2.ContainerControl = this;
            // 
            // lblPass
            // 
            resources.ApplyResources(this.lblPass, "lblPass");
            this.lblPass.BackColor = System.Drawing.Color.FromArgb(250, 249, 249);
            this.lblPass.Name = "lblPass";
            // 
            // EncryptionPage
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.FromArgb(250, 249, 249);
            this.Controls.Add(this.scS_LblPassStatus);
            this.Controls.Add(this.amT_Lable3);
            this.Controls.Add(this.lblPass);
            this.Controls.Add(this.lblConfirmPass);
            this.Controls.Add(this.txbPasswordConfirm);
            this.Controls.Add(this.txbPassword);
            this.Controls.Add(this.amT_Lable1);
            this.Name = "EncryptionPage";
            ((System.ComponentModel.ISupportInitialize)(this.scS_ErrorProvider1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.scS_ErrorProvider2)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
