namespace Gui.Forms
{
    partial class JobItemDGVViewer
    {
        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.Panel contentPanel;
        private global::ScsControls.InnerPane innerPane1;
        private global::Gui.Controls.HelpBtnUC helpBtnUC1;
        private System.Windows.Forms.Panel pnlDGV;
        private global::AMT_SW_GUI.AMT_OuterButton btnOk;
        private System.Windows.Forms.PictureBox pictureBox1;
        private global::AMT_SW_GUI.AMT_Lable lblWarning;
        private global::AMT_SW_GUI.AMT_OuterButton amT_OuterButton1;
        private System.Windows.Forms.Panel pnlSystemPreview;
        private System.Windows.Forms.Panel pnlFilter;
        private System.Windows.Forms.Label label4;
        private System.Windows.Forms.Label label3;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.TextBox txbUUID;
        private System.Windows.Forms.TextBox txbIP;
        private System.Windows.Forms.TextBox txbAMTFQDN;
        private System.Windows.Forms.CheckBox chbxWaiting;
        private System.Windows.Forms.CheckBox chbxFailedOnce;
        private System.Windows.Forms.CheckBox chbxFailed;
        private System.Windows.Forms.CheckBox chbxAborted;
        private System.Windows.Forms.CheckBox chbxInProg;
        private System.Windows.Forms.CheckBox chbxSuccess;
        private global::AMT_SW_GUI.AMT_InnerButton btnDoSearch;
        private System.Windows.Forms.Label label5;
        private System.Windows.Forms.CheckBox chbxSuccessWarning;

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(JobItemDGVViewer));
            this.contentPanel = new System.Windows.Forms.Panel();
            this.pnlFilter = new System.Windows.Forms.Panel();
            this.btnDoSearch = new global::AMT_SW_GUI.AMT_InnerButton(this.components);
            this.label5 = new System.Windows.Forms.Label();
            this.chbxFailedOnce = new System.Windows.Forms.CheckBox();
            this.chbxFailed = new System.Windows.Forms.CheckBox();
            this.chbxAborted = new System.Windows.Forms.CheckBox();
            this.chbxInProg = new System.Windows.Forms.CheckBox();
            this.chbxSuccessWarning = new System.Windows.Forms.CheckBox();
            this.chbxSuccess = new System.Windows.Forms.CheckBox();
            this.chbxWaiting = new System.Windows.Forms.CheckBox();
            this.txbIP = new System.Windows.Forms.TextBox();
            this.txbAMTFQDN = new System.Windows.Forms.TextBox();
            this.txbUUID = new System.Windows.Forms.TextBox();
            this.label4 = new System.Windows.Forms.Label();
            this.label3 = new System.Windows.Forms.Label();
            this.label1 = new System.Windows.Forms.Label();
            this.pnlSystemPreview = new System.Windows.Forms.Panel();
            this.amT_OuterButton1 = new global::AMT_SW_GUI.AMT_OuterButton(this.components);
            this.pictureBox1 = new System.Windows.Forms.PictureBox();
            this.lblWarning = new global::AMT_SW_GUI.AMT_Lable(this.components);
            this.btnOk = new global::AMT_SW_GUI.AMT_OuterButton(this.components);
            this.pnlDGV = new System.Windows.Forms.Panel();
            this.helpBtnUC1 = new global::Gui.Controls.HelpBtnUC();
            this.innerPane1 = new global::ScsControls.InnerPane();
            this.contentPanel.SuspendLayout();
            this.pnlFilter.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).BeginInit();
            this.SuspendLayout();
            // 
            // contentPanel
            // 
            this.contentPanel.BackgroundImage = global::Gui.Properties.Resources.background;
            resources.ApplyResources(this.contentPanel, "contentPanel");
            this.contentPanel.Controls.Add(this.pnlFilter);
            this.contentPanel.Controls.Add(this.pnlSystemPreview);
            this.contentPanel.Controls.Add(this.amT_OuterButton1);
            this.contentPanel.Controls.Add(this.pictureBox1);
            this.contentPanel.Controls.Add(this.lblWarning);
            this.contentPanel.Controls.Add(this.btnOk);
            this.contentPanel.Controls.Add(this.pnlDGV);
            this.contentPanel.Controls.Add(this.helpBtnUC1);
            this.contentPanel.Controls.Add(this.innerPane1);
            this.contentPanel.Name = "contentPanel";
            // 
            // pnlFilter
            // 
            this.pnlFilter.BackColor = System.Drawing.Color.White;
            this.pnlFilter.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.pnlFilter.Controls.Add(this.btnDoSearch);
            this.pnlFilter.Controls.Add(this.label5);
            this.pnlFilter.Controls.Add(this.chbxFailedOnce);
            this.pnlFilter.Controls.Add(this.chbxFailed);
            this.pnlFilter.Controls.Add(this.chbxAborted);
            this.pnlFilter.Controls.Add(this.chbxInProg);
            this.pnlFilter.Controls.Add(this.chbxSuccessWarning);
            this.pnlFilter.Controls.Add(this.chbxSuccess);
            this.pnlFilter.Controls.Add(this.chbxWaiting);
            this.pnlFilter.Controls.Add(this.txbIP);
            this.pnlFilter.Controls.Add(this.txbAMTFQDN);
            this.pnlFilter.Controls.Add(this.txbUUID);
            this.pnlFilter.Controls.Add(this.label4);
            this.pnlFilter.Controls.Add(this.label3);
            this.pnlFilter.Controls.Add(this.label1);
            resources.ApplyResources(this.pnlFilter, "pnlFilter");
            this.pnlFilter.Name = "pnlFilter";
            // 
            // btnDoSearch
            // 
            this.btnDoSearch.BackColor = System.Drawing.Color.White;
            resources.ApplyResources(this.btnDoSearch, "btnDoSearch");
            this.btnDoSearch.CanBeWide = false;
            this.btnDoSearch.FlatAppearance.BorderSize = 0;
            this.btnDoSearch.FlatAppearance.MouseDownBackColor = System.Drawing.Color.White;
            this.btnDoSearch.FlatAppearance.MouseOverBackColor = System.Drawing.Color.White;
            this.btnDoSearch.ForeColor = System.Drawing.Color.FromArgb(0, 59, 108);
            this.btnDoSearch.Name = "btnDoSearch";
            this.btnDoSearch.UseVisualStyleBackColor = false;
            this.btnDoSearch.Click += new System.EventHandler(this.btnDoSearch_Click);
            // 
            // label5
            // 
            resources.ApplyResources(this.label5, "label5");
            this.label5.Name = "label5";
            // 
            // chbxFailedOnce
            // 
            resources.ApplyResources(this.chbxFailedOnce, "chbxFailedOnce");
            this.chbxFailedOnce.Checked = true;
            this.chbxFailedOnce.CheckState = System.Windows.Forms.CheckState.Checked;
            this.chbxFailedOnce.Name = "chbxFailedOnce";
            this.chbxFailedOnce.UseVisualStyleBackColor = true;
            this.chbxFailedOnce.CheckedChanged += new System.EventHandler(this.chbxWaiting_CheckedChanged);
            // 
            // chbxFailed
            // 
            resources.ApplyResources(this.chbxFailed, "chbxFailed");
            this.chbxFailed.Checked = true;
            this.chbxFailed.CheckState = System.Windows.Forms.CheckState.Checked;
            this.chbxFailed.Name = "chbxFailed";
            this.chbxFailed.UseVisualStyleBackColor = true;
            this.chbxFailed.CheckedChanged += new System.EventHandler(this.chbxWaiting_CheckedChanged);
            // 
            // chbxAborted
            // 
            resources.ApplyResources(this.chbxAborted, "chbxAborted");
            this.chbxAborted.Checked = true;
            this.chbxAborted.CheckState = System.Windows.Forms.CheckState.Checked;
            this.chbxAborted.Name = "chbxAborted";
            this.chbxAborted.UseVisualStyleBackColor = true;
            this.chbxAborted.CheckedChanged += new System.EventHandler(this.chbxWaiting_CheckedChanged);
            // 
            // chbxInProg
            // 
            resources.ApplyResources(this.chbxInProg, "chbxInProg");
            this.chbxInProg.Checked = true;
            this.chbxInProg.CheckState = System.Windows.Forms.CheckState.Checked;
            this.chbxInProg.Name = "chbxInProg";
            this.chbxInProg.UseVisualStyleBackColor = true;
            this.chbxInProg.CheckedChanged += new System.EventHandler(this.chbxWaiting_CheckedChanged);
            // 
            // chbxSuccessWarning
            // 
            resources.ApplyResources(this.chbxSuccessWarning, "chbxSuccessWarning");
            this.chbxSuccessWarning.Checked = true;
            this.chbxSuccessWarning.CheckState = System.Windows.Forms.CheckState.Checked;
            this.chbxSuccessWarning.Name = "chbxSuccessWarning";
            this.chbxSuccessWarning.UseVisualStyleBackColor = true;
            this.chbxSuccessWarning.CheckedChanged += new System.EventHandler(this.chbxWaiting_CheckedChanged);
            // 
            // chbxSuccess
            // 
            resources.ApplyResources(this.chbxSuccess, "chbxSuccess");
            this.chbxSuccess.Checked = true;
            this.chbxSuccess.CheckState = System.Windows.Forms.CheckState.Checked;
            this.chbxSuccess.Name = "chbxSuccess";
            this.chbxSuccess.UseVisualStyleBackColor = true;
            this.chbxSuccess.CheckedChanged += new System.EventHandler(this.chbxWaiting_CheckedChanged);
            // 
            // chbxWaiting
            // 
            resources.ApplyResources(this.chbxWaiting, "chbxWaiting");
            this.chbxWaiting.Checked = true;
            this.chbxWaiting.CheckState = System.Windows.Forms.CheckState.Checked;
            this.chbxWaiting.Name = "chbxWaiting";
            this.chbxWaiting.UseVisualStyleBackColor = true;
            this.chbxWaiting.CheckedChanged += new System.EventHandler(this.chbxWaiting_CheckedChanged);
            // 
            // txbIP
            // 
            this.txbIP.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            resources.ApplyResources(this.txbIP, "txbIP");
            this.txbIP.Name = "txbIP";
            this.txbIP.TextChanged += new System.EventHandler(this.txbUUID_TextChanged);
            // 
            // txbAMTFQDN
            // 
            this.txbAMTFQDN.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            resources.ApplyResources(this.txbAMTFQDN, "txbAMTFQDN");
            this.txbAMTFQDN.Name = "txbAMTFQDN";
            this.txbAMTFQDN.TextChanged += new System.EventHandler(this.txbUUID_TextChanged);
            // 
            // txbUUID
            // 
            this.txbUUID.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            resources.ApplyResources(this.txbUUID, "txbUUID");
            this.txbUUID.Name = "txbUUID";
            this.txbUUID.TextChanged += new System.EventHandler(this.txbUUID_TextChanged);
            // 
            // label4
            // 
            resources.ApplyResources(this.label4, "label4");
            this.label4.Name = "label4";
            // 
            // label3
            // 
            resources.ApplyResources(this.label3, "label3");
            this.label3.Name = "label3";
            // 
            // label1
            // 
            resources.ApplyResources(this.label1, "label1");
            this.label1.Name = "label1";
            // 
            // pnlSystemPreview
            // 
            this.pnlSystemPreview.BackColor = System.Drawing.Color.White;
            this.pnlSystemPreview.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            resources.ApplyResources(this.pnlSystemPreview, "pnlSystemPreview");
            this.pnlSystemPreview.Name = "pnlSystemPreview";
            // 
            // amT_OuterButton1
            // 
            this.amT_OuterButton1.BackColor = System.Drawing.Color.Transparent;
            resources.ApplyResources(this.amT_OuterButton1, "amT_OuterButton1");
            this.amT_OuterButton1.FlatAppearance.BorderSize = 0;
            this.amT_OuterButton1.FlatAppearance.MouseDownBackColor = System.Drawing.Color.Transparent;
            this.amT_OuterButton1.FlatAppearance.MouseOverBackColor = System.Drawing.Color.Transparent;
            this.amT_OuterButton1.ForeColor = System.Drawing.Color.FromArgb(0, 59, 108);
            this.amT_OuterButton1.Name = "amT_OuterButton1";
            this.amT_OuterButton1.UseVisualStyleBackColor = false;
            this.amT_OuterButton1.Click += new System.EventHandler(this.sbtnRefresh_Click);
            // 
            // pictureBox1
            // 
            this.pictureBox1.BackColor = System.Drawing.Color.FromArgb(250, 249, 249);
            resources.ApplyResources(this.pictureBox1, "pictureBox1");
            this.pictureBox1.Name = "pictureBox1";
            this.pictureBox1.TabStop = false;
            // 
            // lblWarning
            // 
            resources.ApplyResources(this.lblWarning, "lblWarning");
            this.lblWarning.BackColor = System.Drawing.Color.FromArgb(250, 249, 249);
            this.lblWarning.MaximumSize = new System.Drawing.Size(720, 0);
            this.lblWarning.Name = "lblWarning";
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
            this.btnOk.Click += new System.EventHandler(this.btnOk_Click_1);
            // 
            // pnlDGV
            // 
            this.pnlDGV.BackColor = System.Drawing.Color.White;
            this.pnlDGV.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            resources.ApplyResources(this.pnlDGV, "pnlDGV");
            this.pnlDGV.Name = "pnlDGV";
            // 
            // helpBtnUC1
            // 
            resources.ApplyResources(this.helpBtnUC1, "helpBtnUC1");
            this.helpBtnUC1.BackColor = System.Drawing.Color.Transparent;
            this.helpBtnUC1.HelpPath = null;
            this.helpBtnUC1.Name = "helpBtnUC1";
            // 
            // innerPane1
            // 
            this.innerPane1.BackColor = System.Drawing.Color.Transparent;
            resources.ApplyResources(this.innerPane1, "innerPane1");
            this.innerPane1.BorderColor = System.Drawing.Color.FromArgb(164, 192, 223);
            this.innerPane1.FillColor = System.Drawing.Color.FromArgb(250, 249, 249);
            this.innerPane1.Name = "innerPane1";
            this.innerPane1.RoundCorners = 5;
            this.innerPane1.TabStop = false;
            // 
            // JobItemDGVViewer
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.contentPanel);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.Name = "JobItemDGVViewer";
            this.contentPanel.ResumeLayout(false);
            this.contentPanel.PerformLayout();
            this.pnlFilter.ResumeLayout(false);
            this.pnlFilter.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).EndInit();
            this.ResumeLayout(false);
        }
    }
}
