using System.Drawing;
using System.Windows.Forms;
using AMT_SW_GUI;
namespace Gui.Utils
{
    partial class CertGenPropsControl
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

        #region Component Designer generated code

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(CertGenPropsControl));
            this.CAsList = new System.Windows.Forms.ComboBox();
            this.scS_certPanel1 = new System.Windows.Forms.Panel();
            this.lblSelectMethod = new AMT_SW_GUI.AMT_Lable(this.components);
            this.cmbxCertType = new System.Windows.Forms.ComboBox();
            this.scS_certPanel2 = new System.Windows.Forms.Panel();
            this.scS_GroupBox1 = new AMT_SW_GUI.AMT_GroupBox(this.components);
            this.lblServerCertTemplet = new System.Windows.Forms.Label();
            this.txbJuri = new System.Windows.Forms.TextBox();
            this.txbSecInfo = new System.Windows.Forms.TextBox();
            this.btnBrowseCert = new AMT_SW_GUI.AMT_InnerButton(this.components);
            this.btnBrowseKey = new AMT_SW_GUI.AMT_InnerButton(this.components);
            this.lblPathToCert = new System.Windows.Forms.Label();
            this.lblCertAuthority = new System.Windows.Forms.Label();
            this.CertTmpltList = new System.Windows.Forms.ComboBox();
            this.llblRefreshCAs = new AMT_SW_GUI.AMT_LinkLable(this.components);
            this.label8 = new System.Windows.Forms.Label();
            this.btnEditCN = new AMT_SW_GUI.AMT_InnerButton(this.components);
            this.txbPath = new System.Windows.Forms.TextBox();
            this.txbPrivatePath = new System.Windows.Forms.TextBox();
            this.lblPathToKey = new System.Windows.Forms.Label();
            this.panel1 = new System.Windows.Forms.Panel();
            this.rbtnClassicCN = new System.Windows.Forms.RadioButton();
            this.rbtnDefinedCN = new System.Windows.Forms.RadioButton();
            this.panel2 = new System.Windows.Forms.Panel();
            this.rbtnEnterprise = new System.Windows.Forms.RadioButton();
            this.rbtnStandAlone = new System.Windows.Forms.RadioButton();
            this.infoProvider = new SCS_ErrorProvider(this.components);
            this.scS_certPanel1.SuspendLayout();
            this.scS_certPanel2.SuspendLayout();
            this.scS_GroupBox1.SuspendLayout();
            this.panel1.SuspendLayout();
            this.panel2.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.infoProvider)).BeginInit();
            this.SuspendLayout();
            // 
            // CAsList
            // 
            resources.ApplyResources(this.CAsList, "CAsList");
            this.infoProvider.SetIconAlignment(this.CAsList, ((System.Windows.Forms.ErrorIconAlignment)(resources.GetObject("CAsList.IconAlignment"))));
            this.CAsList.Name = "CAsList";
            this.CAsList.SelectedIndexChanged += new System.EventHandler(this.CAsList_SelectedIndexChanged);
            this.CAsList.TextChanged += new System.EventHandler(this.CAsList_TextChanged);
            // 
            // scS_certPanel1
            // 
            this.scS_certPanel1.Controls.Add(this.lblSelectMethod);
            this.scS_certPanel1.Controls.Add(this.cmbxCertType);
            resources.ApplyResources(this.scS_certPanel1, "scS_certPanel1");
            this.scS_certPanel1.Name = "scS_certPanel1";
            // 
            // lblSelectMethod
            // 
            resources.ApplyResources(this.lblSelectMethod, "lblSelectMethod");
            this.lblSelectMethod.BackColor = System.Drawing.Color.Transparent;
            this.lblSelectMethod.Name = "lblSelectMethod";
            // 
            // cmbxCertType
            // 
            this.cmbxCertType.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cmbxCertType.FormattingEnabled = true;
            this.infoProvider.SetIconAlignment(this.cmbxCertType, ((System.Windows.Forms.ErrorIconAlignment)(resources.GetObject("cmbxCertType.IconAlignment"))));
            resources.ApplyResources(this.cmbxCertType, "cmbxCertType");
            this.cmbxCertType.Name = "cmbxCertType";
            this.cmbxCertType.SelectedIndexChanged += new System.EventHandler(this.cmbxCertType_SelectedIndexChanged);
            // 
            // scS_certPanel2
            // 
            this.scS_certPanel2.Controls.Add(this.scS_GroupBox1);
            resources.ApplyResources(this.scS_certPanel2, "scS_certPanel2");
            this.scS_certPanel2.Name = "scS_certPanel2";
            // 
            // scS_GroupBox1
            // 
            this.scS_GroupBox1.BackgroundColor = System.Drawing.Color.White;
            this.scS_GroupBox1.BackgroundGradientColor = System.Drawing.Color.White;
            this.scS_GroupBox1.BackgroundGradientMode = AMT_SW_GUI.AMT_GroupBox.GroupBoxGradientMode.None;
            this.scS_GroupBox1.BorderColor = System.Drawing.Color.FromArgb(((int)(((byte)(158)))), ((int)(((byte)(191)))), ((int)(((byte)(217)))));
            this.scS_GroupBox1.BorderThickness = 1F;
            this.scS_GroupBox1.Controls.Add(this.lblServerCertTemplet);
            this.scS_GroupBox1.Controls.Add(this.txbJuri);
            this.scS_GroupBox1.Controls.Add(this.txbSecInfo);
            this.scS_GroupBox1.Controls.Add(this.btnBrowseCert);
            this.scS_GroupBox1.Controls.Add(this.btnBrowseKey);
            this.scS_GroupBox1.Controls.Add(this.lblPathToCert);
            this.scS_GroupBox1.Controls.Add(this.CAsList);
            this.scS_GroupBox1.Controls.Add(this.lblCertAuthority);
            this.scS_GroupBox1.Controls.Add(this.CertTmpltList);
            this.scS_GroupBox1.Controls.Add(this.llblRefreshCAs);
            this.scS_GroupBox1.Controls.Add(this.label8);
            this.scS_GroupBox1.Controls.Add(this.btnEditCN);
            this.scS_GroupBox1.Controls.Add(this.txbPath);
            this.scS_GroupBox1.Controls.Add(this.txbPrivatePath);
            this.scS_GroupBox1.Controls.Add(this.lblPathToKey);
            this.scS_GroupBox1.Controls.Add(this.panel1);
            this.scS_GroupBox1.Controls.Add(this.panel2);
            this.scS_GroupBox1.CustomGroupBoxColor = System.Drawing.Color.White;
            resources.ApplyResources(this.scS_GroupBox1, "scS_GroupBox1");
            this.scS_GroupBox1.ForeColor = System.Drawing.SystemColors.ControlText;
            this.scS_GroupBox1.GroupImage = null;
            this.scS_GroupBox1.GroupTitle = "The Grouper";
            this.scS_GroupBox1.HasNoTitleRoom = false;
            this.scS_GroupBox1.Name = "scS_GroupBox1";
            this.scS_GroupBox1.PaintGroupBox = false;
            this.scS_GroupBox1.RoundCorners = 10;
            this.scS_GroupBox1.ShadowColor = System.Drawing.Color.DarkGray;
            this.scS_GroupBox1.ShadowControl = false;
            this.scS_GroupBox1.ShadowThickness = 3;
            this.scS_GroupBox1.TabStop = false;
            // 
            // lblServerCertTemplet
            // 
            resources.ApplyResources(this.lblServerCertTemplet, "lblServerCertTemplet");
            this.lblServerCertTemplet.BackColor = System.Drawing.Color.Transparent;
            this.lblServerCertTemplet.ForeColor = System.Drawing.SystemColors.ControlText;
            this.lblServerCertTemplet.Name = "lblServerCertTemplet";
            // 
            // txbJuri
            // 
            this.infoProvider.SetError(this.txbJuri, resources.GetString("txbJuri.Error"));
            resources.ApplyResources(this.txbJuri, "txbJuri");
            this.infoProvider.SetIconAlignment(this.txbJuri, ((System.Windows.Forms.ErrorIconAlignment)(resources.GetObject("txbJuri.IconAlignment"))));
            this.txbJuri.Name = "txbJuri";
            this.txbJuri.TextChanged += new System.EventHandler(this.txbPath_TextChanged);
            // 
            // txbSecInfo
            // 
            this.infoProvider.SetError(this.txbSecInfo, resources.GetString("txbSecInfo.Error"));
            resources.ApplyResources(this.txbSecInfo, "txbSecInfo");
            this.infoProvider.SetIconAlignment(this.txbSecInfo, ((System.Windows.Forms.ErrorIconAlignment)(resources.GetObject("txbSecInfo.IconAlignment"))));
            this.txbSecInfo.Name = "txbSecInfo";
            this.txbSecInfo.TextChanged += new System.EventHandler(this.txbSecInfo_TextChanged);
            // 
            // btnBrowseCert
            // 
            this.btnBrowseCert.BackColor = System.Drawing.Color.White;
            resources.ApplyResources(this.btnBrowseCert, "btnBrowseCert");
            this.btnBrowseCert.CanBeWide = false;
            this.btnBrowseCert.FlatAppearance.BorderSize = 0;
            this.btnBrowseCert.FlatAppearance.MouseDownBackColor = System.Drawing.Color.White;
            this.btnBrowseCert.FlatAppearance.MouseOverBackColor = System.Drawing.Color.White;
            this.btnBrowseCert.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(0)))), ((int)(((byte)(59)))), ((int)(((byte)(108)))));
            this.btnBrowseCert.Name = "btnBrowseCert";
            this.btnBrowseCert.UseVisualStyleBackColor = true;
            this.btnBrowseCert.Click += new System.EventHandler(this.amT_InnerButton1_Click);
            // 
            // btnBrowseKey
            // 
            this.btnBrowseKey.BackColor = System.Drawing.Color.White;
            resources.ApplyResources(this.btnBrowseKey, "btnBrowseKey");
            this.btnBrowseKey.CanBeWide = false;
            this.btnBrowseKey.FlatAppearance.BorderSize = 0;
            this.btnBrowseKey.FlatAppearance.MouseDownBackColor = System.Drawing.Color.White;
            this.btnBrowseKey.FlatAppearance.MouseOverBackColor = System.Drawing.Color.White;
            this.btnBrowseKey.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(0)))), ((int)(((byte)(59)))), ((int)(((byte)(108)))));
            this.btnBrowseKey.Name = "btnBrowseKey";
            this.btnBrowseKey.UseVisualStyleBackColor = true;
            this.btnBrowseKey.Click += new System.EventHandler(this.btnBrowse_Click);
            // 
            // lblPathToCert
            // 
            resources.ApplyResources(this.lblPathToCert, "lblPathToCert");
            this.lblPathToCert.BackColor = System.Drawing.Color.Transparent;
            this.lblPathToCert.ForeColor = System.Drawing.SystemColors.ControlText;
            this.lblPathToCert.Name = "lblPathToCert";
            // 
            // lblCertAuthority
            // 
            resources.ApplyResources(this.lblCertAuthority, "lblCertAuthority");
            this.lblCertAuthority.BackColor = System.Drawing.Color.White;
            this.lblCertAuthority.Name = "lblCertAuthority";
            // 
            // CertTmpltList
            // 
            resources.ApplyResources(this.CertTmpltList, "CertTmpltList");
            this.CertTmpltList.FormattingEnabled = true;
            this.CertTmpltList.Name = "CertTmpltList";
            this.CertTmpltList.SelectedIndexChanged += new System.EventHandler(this.CertTmpltList_SelectedIndexChanged);
            this.CertTmpltList.TextChanged += new System.EventHandler(this.CertTmpltList_TextChanged);
            // 
            // llblRefreshCAs
            // 
            resources.ApplyResources(this.llblRefreshCAs, "llblRefreshCAs");
            this.llblRefreshCAs.BackColor = System.Drawing.Color.Transparent;
            this.llblRefreshCAs.LinkBehavior = System.Windows.Forms.LinkBehavior.AlwaysUnderline;
            this.llblRefreshCAs.LinkColor = System.Drawing.Color.Navy;
            this.llblRefreshCAs.Name = "llblRefreshCAs";
            this.llblRefreshCAs.OverrideOnPaint = false;
            this.llblRefreshCAs.TabStop = true;
            this.llblRefreshCAs.VisitedLinkColor = System.Drawing.Color.Blue;
            this.llblRefreshCAs.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.llblRefreshCAs_LinkClicked);
            // 
            // label8
            // 
            resources.ApplyResources(this.label8, "label8");
            this.label8.BackColor = System.Drawing.Color.Transparent;
            this.label8.ForeColor = System.Drawing.SystemColors.ControlText;
            this.label8.Name = "label8";
            // 
            // btnEditCN
            // 
            this.btnEditCN.BackColor = System.Drawing.Color.White;
            resources.ApplyResources(this.btnEditCN, "btnEditCN");
            this.btnEditCN.CanBeWide = false;
            this.btnEditCN.FlatAppearance.BorderSize = 0;
            this.btnEditCN.FlatAppearance.MouseDownBackColor = System.Drawing.Color.White;
            this.btnEditCN.FlatAppearance.MouseOverBackColor = System.Drawing.Color.White;
            this.btnEditCN.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(0)))), ((int)(((byte)(59)))), ((int)(((byte)(108)))));
            this.btnEditCN.Name = "btnEditCN";
            this.btnEditCN.UseVisualStyleBackColor = true;
            this.btnEditCN.Click += new System.EventHandler(this.btnEditCN_Click);
            // 
            // txbPath
            // 
            this.infoProvider.SetError(this.txbPath, resources.GetString("txbPath.Error"));
            resources.ApplyResources(this.txbPath, "txbPath");
            this.infoProvider.SetIconAlignment(this.txbPath, ((System.Windows.Forms.ErrorIconAlignment)(resources.GetObject("txbPath.IconAlignment"))));
            this.txbPath.Name = "txbPath";
            this.txbPath.TextChanged += new System.EventHandler(this.txbPath_TextChanged);
            // 
            // txbPrivatePath
            // 
            resources.ApplyResources(this.txbPrivatePath, "txbPrivatePath");
            this.txbPrivatePath.Name = "txbPrivatePath";
            this.txbPrivatePath.TextChanged += new System.EventHandler(this.txbPrivatePath_TextChanged);
            // 
            // lblPathToKey
            // 
            resources.ApplyResources(this.lblPathToKey, "lblPathToKey");
            this.lblPathToKey.BackColor = System.Drawing.Color.Transparent;
            this.lblPathToKey.ForeColor = System.Drawing.SystemColors.ControlText;
            this.lblPathToKey.Name = "lblPathToKey";
            // 
            // panel1
            // 
            this.panel1.BackColor = System.Drawing.Color.Transparent;
            this.panel1.Controls.Add(this.rbtnClassicCN);
            this.panel1.Controls.Add(this.rbtnDefinedCN);
            resources.ApplyResources(this.panel1, "panel1");
            this.panel1.Name = "panel1";
            // 
            // rbtnClassicCN
            // 
            resources.ApplyResources(this.rbtnClassicCN, "rbtnClassicCN");
            this.rbtnClassicCN.BackColor = System.Drawing.Color.White;
            this.rbtnClassicCN.ForeColor = System.Drawing.SystemColors.ControlText;
            this.rbtnClassicCN.Name = "rbtnClassicCN";
            this.rbtnClassicCN.TabStop = true;
            this.rbtnClassicCN.UseVisualStyleBackColor = true;
            this.rbtnClassicCN.CheckedChanged += new System.EventHandler(this.rbtnClassicCN_CheckedChanged);
            // 
            // rbtnDefinedCN
            // 
            resources.ApplyResources(this.rbtnDefinedCN, "rbtnDefinedCN");
            this.rbtnDefinedCN.BackColor = System.Drawing.Color.White;
            this.rbtnDefinedCN.ForeColor = System.Drawing.SystemColors.ControlText;
            this.rbtnDefinedCN.Name = "rbtnDefinedCN";
            this.rbtnDefinedCN.TabStop = true;
            this.rbtnDefinedCN.UseVisualStyleBackColor = true;
            // 
            // panel2
            // 
            this.panel2.BackColor = System.Drawing.Color.Transparent;
            this.panel2.Controls.Add(this.rbtnEnterprise);
            this.panel2.Controls.Add(this.rbtnStandAlone);
            resources.ApplyResources(this.panel2, "panel2");
            this.panel2.Name = "panel2";
            // 
            // rbtnEnterprise
            // 
            resources.ApplyResources(this.rbtnEnterprise, "rbtnEnterprise");
            this.rbtnEnterprise.BackColor = System.Drawing.Color.White;
            this.rbtnEnterprise.Checked = true;
            this.rbtnEnterprise.Name = "rbtnEnterprise";
            this.rbtnEnterprise.TabStop = true;
            this.rbtnEnterprise.UseVisualStyleBackColor = true;
            this.rbtnEnterprise.CheckedChanged += new System.EventHandler(this.rbtnEnterprise_CheckedChanged);
            // 
            // rbtnStandAlone
            // 
            resources.ApplyResources(this.rbtnStandAlone, "rbtnStandAlone");
            this.rbtnStandAlone.BackColor = System.Drawing.Color.White;
            this.rbtnStandAlone.Name = "rbtnStandAlone";
            this.rbtnStandAlone.UseVisualStyleBackColor = true;
            // 
            // infoProvider
            // 
            this.infoProvider.BlinkStyle = System.Windows.Forms.ErrorBlinkStyle.NeverBlink;
            this.infoProvider.ContainerControl = this;
            resources.ApplyResources(this.infoProvider, "infoProvider");
            // 
            // CertGenPropsControl
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(250)))), ((int)(((byte)(249)))), ((int)(((byte)(249)))));
            this.Controls.Add(this.scS_certPanel2);
            this.Controls.Add(this.scS_certPanel1);
            this.Name = "CertGenPropsControl";
            this.VisibleChanged += new System.EventHandler(this.CertGenPropsControl_VisibleChanged);
            this.scS_certPanel1.ResumeLayout(false);
            this.scS_certPanel1.PerformLayout();
            this.scS_certPanel2.ResumeLayout(false);
            this.scS_GroupBox1.ResumeLayout(false);
            this.scS_GroupBox1.PerformLayout();
            this.panel1.ResumeLayout(false);
            this.panel1.PerformLayout();
            this.panel2.ResumeLayout(false);
            this.panel2.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.infoProvider)).EndInit();
            this.ResumeLayout(false);

        }

        #endregion

        private SCS_ErrorProvider infoProvider;
        private System.Windows.Forms.Panel scS_certPanel2;
        private AMT_SW_GUI.AMT_GroupBox scS_GroupBox1;
        private AMT_SW_GUI.AMT_InnerButton btnBrowseCert;
        private AMT_SW_GUI.AMT_InnerButton btnBrowseKey;
        private System.Windows.Forms.Label lblPathToCert;
        private System.Windows.Forms.ComboBox CAsList;
        private System.Windows.Forms.Label lblCertAuthority;
        private System.Windows.Forms.Label lblServerCertTemplet;
        private System.Windows.Forms.ComboBox CertTmpltList;
        private AMT_SW_GUI.AMT_LinkLable llblRefreshCAs;
        private System.Windows.Forms.TextBox txbPrivatePath;
        private System.Windows.Forms.Label label8;
        private AMT_SW_GUI.AMT_InnerButton btnEditCN;
        private System.Windows.Forms.TextBox txbPath;
        private System.Windows.Forms.Label lblPathToKey;
        private System.Windows.Forms.Panel panel1;
        private System.Windows.Forms.RadioButton rbtnClassicCN;
        private System.Windows.Forms.RadioButton rbtnDefinedCN;
        private System.Windows.Forms.Panel panel2;
        private System.Windows.Forms.RadioButton rbtnEnterprise;
        private System.Windows.Forms.RadioButton rbtnStandAlone;
        private System.Windows.Forms.Panel scS_certPanel1;
        private AMT_SW_GUI.AMT_Lable lblSelectMethod;
        private System.Windows.Forms.ComboBox cmbxCertType;
        private System.Windows.Forms.TextBox txbJuri;
        private System.Windows.Forms.TextBox txbSecInfo;
    }
}
