using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using AMT_SW_GUI;
using Gui.Utils;

namespace Gui.ProfileWizard
{
    partial class ProfileTlsPage
    {
        private IContainer components;
        private AMT_Lable label12;
        private ToolTip toolTip1;
        private Label label2;
        private SCS_ErrorProvider infoProvider;
        private AMT_Lable scS_Lable4;
        private Label label1;
        private AMT_InnerButton btnEditTRList;
        private ListBox lbxTrustRoots;
        private AMT_Lable label4;
        private AMT_CheckBox chbxTLSMutualRemote;
        private AMT_InnerButton TLS_AdvancedButton;
        private CertGenPropsControl certGenPropsControl1;

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
                components.Dispose();
            base.Dispose(disposing);
            instance = null;
        }

        private void InitializeComponent()
        {
            components = new Container();
            var resources = new ComponentResourceManager(typeof(ProfileTlsPage));
            toolTip1 = new ToolTip(components);
            label2 = new Label();
            label1 = new Label();
            lbxTrustRoots = new ListBox();
            certGenPropsControl1 = new CertGenPropsControl();
            btnEditTRList = new AMT_InnerButton(components);
            label4 = new AMT_Lable(components);
            chbxTLSMutualRemote = new AMT_CheckBox(components);
            TLS_AdvancedButton = new AMT_InnerButton(components);
            scS_Lable4 = new AMT_Lable(components);
            label12 = new AMT_Lable(components);
            infoProvider = new SCS_ErrorProvider(components);
            ((ISupportInitialize)infoProvider).BeginInit();
            SuspendLayout();
            // 
            // label2
            // 
            label2.BackColor = Color.FromArgb(31, 112, 176);
            resources.ApplyResources(label2, "label2");
            label2.Name = "label2";
            // 
            // label1
            // 
            label1.BackColor = Color.FromArgb(31, 112, 176);
            resources.ApplyResources(label1, "label1");
            label1.Name = "label1";
            // 
            // lbxTrustRoots
            // 
            lbxTrustRoots.FormattingEnabled = true;
            resources.ApplyResources(lbxTrustRoots, "lbxTrustRoots");
            lbxTrustRoots.Name = "lbxTrustRoots";
            lbxTrustRoots.TabStop = false;
            lbxTrustRoots.MouseMove += lbxTrustRoots_MouseMove;
            // 
            // certGenPropsControl1
            // 
            certGenPropsControl1.AllowNoCert = false;
            certGenPropsControl1.BackColor = Color.FromArgb(250, 249, 249);
            certGenPropsControl1.clientUsage = false;
            certGenPropsControl1.cmbxCAsEnabled = true;
            certGenPropsControl1.cmbxTemplatesEnabled = true;
            certGenPropsControl1.initializing = true;
            certGenPropsControl1.lblServerCertificateTemplate = "Server Certificate Template:";
            certGenPropsControl1.liveValidation = false;
            resources.ApplyResources(certGenPropsControl1, "certGenPropsControl1");
            certGenPropsControl1.Name = "certGenPropsControl1";
            certGenPropsControl1.serverUsage = true;
            // 
            // btnEditTRList
            // 
            btnEditTRList.BackColor = Color.White;
            resources.ApplyResources(btnEditTRList, "btnEditTRList");
            btnEditTRList.CanBeWide = false;
            btnEditTRList.FlatAppearance.BorderSize = 0;
            btnEditTRList.FlatAppearance.MouseDownBackColor = Color.White;
            btnEditTRList.FlatAppearance.MouseOverBackColor = Color.White;
            btnEditTRList.ForeColor = Color.FromArgb(0, 59, 108);
            btnEditTRList.Name = "btnEditTRList";
            btnEditTRList.UseVisualStyleBackColor = true;
            btnEditTRList.Click += btnEditTRList_Click;
            // 
            // label4
            // 
            resources.ApplyResources(label4, "label4");
            label4.BackColor = Color.FromArgb(250, 249, 249);
            label4.MaximumSize = new Size(440, 0);
            label4.Name = "label4";
            // 
            // chbxTLSMutualRemote
            // 
            resources.ApplyResources(chbxTLSMutualRemote, "chbxTLSMutualRemote");
            chbxTLSMutualRemote.BackColor = Color.White;
            chbxTLSMutualRemote.Name = "chbxTLSMutualRemote";
            chbxTLSMutualRemote.UseVisualStyleBackColor = true;
            chbxTLSMutualRemote.CheckedChanged += chbxTLSMutualRemote_CheckedChanged;
            // 
            // TLS_AdvancedButton
            // 
            TLS_AdvancedButton.BackColor = Color.Transparent;
            resources.ApplyResources(TLS_AdvancedButton, "TLS_AdvancedButton");
            TLS_AdvancedButton.CanBeWide = false;
            TLS_AdvancedButton.FlatAppearance.BorderSize = 0;
            TLS_AdvancedButton.FlatAppearance.MouseDownBackColor = Color.Transparent;
            TLS_AdvancedButton.FlatAppearance.MouseOverBackColor = Color.Transparent;
            TLS_AdvancedButton.ForeColor = Color.FromArgb(0, 59, 108);
            TLS_AdvancedButton.Name = "TLS_AdvancedButton";
            TLS_AdvancedButton.UseVisualStyleBackColor = true;
            TLS_AdvancedButton.Click += TLS_AdvancedButton_Click;
            // 
            // scS_Lable4
            // 
            resources.ApplyResources(scS_Lable4, "scS_Lable4");
            scS_Lable4.BackColor = Color.White;
            scS_Lable4.ForeColor = Color.FromArgb(31, 112, 176);
            scS_Lable4.Name = "scS_Lable4";
            // 
            // label12
            // 
            resources.ApplyResources(label12, "label12");
            label12.BackColor = Color.White;
            label12.ForeColor = Color.FromArgb(31, 112, 176);
            label12.Name = "label12";
            // 
            // infoProvider
            // 
            infoProvider.BlinkStyle = ErrorBlinkStyle.NeverBlink;
            infoProvider.ContainerControl = this;
            resources.ApplyResources(infoProvider, "infoProvider");
            // 
            // ProfileTlsPage
            // 
            resources.ApplyResources(this, "$this");
            AutoScaleMode = AutoScaleMode.Font;
            BackColor = Color.White;
            BackgroundImage = Properties.Resources.inner_pane_center;
            Controls.Add(certGenPropsControl1);
            Controls.Add(btnEditTRList);
            Controls.Add(lbxTrustRoots);
            Controls.Add(label4);
            Controls.Add(chbxTLSMutualRemote);
            Controls.Add(TLS_AdvancedButton);
            Controls.Add(scS_Lable4);
            Controls.Add(label1);
            Controls.Add(label12);
            Controls.Add(label2);
            Name = "ProfileTlsPage";
            Load += ProfileTlsPage_Load;
            VisibleChanged += ProfileTlsPage_VisibleChanged;
            ((ISupportInitialize)infoProvider).EndInit();
            ResumeLayout(false);
            PerformLayout();
        }
    }
}
