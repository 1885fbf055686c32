#pragma warning disable 1591

namespace Gui.ProfileWizard 
{
	partial class ProfileWizardForm
	{
		/// <summary>
		/// Required designer variable.
		/// </summary>
#pragma warning disable 0414, 0649
		private System.ComponentModel.IContainer components = null;
		private System.Windows.Forms.Panel PropertiesPanel;

		private System.Windows.Forms.Panel WizardControlPanel;

		private AMT_SW_GUI.AMT_OuterButton WizardNext;
		private AMT_SW_GUI.AMT_OuterButton WizardBack;
		private AMT_SW_GUI.AMT_OuterButton WizardCancel;
		private ScsControls.InnerPane innerPane1;
		private ScsControls.InnerPane innerPane2;
		private AMT_SW_GUI.AMT_BlueLinkLable FinishLinkLabel;
		private AMT_SW_GUI.AMT_BlueLinkLable GeneralLinkLabel;
		private AMT_SW_GUI.AMT_BlueLinkLable BeginLinkLabel;
		private AMT_SW_GUI.AMT_Lable BeginLabel;
		private AMT_SW_GUI.AMT_BlueLinkLable SubProfilesLinkLabel;
		private AMT_SW_GUI.AMT_BlueLinkLable AclLinkLable;
		private AMT_SW_GUI.AMT_BlueLinkLable DomainsLinkLable;
		private AMT_SW_GUI.AMT_BlueLinkLable TlsLinkLable;
		private AMT_SW_GUI.AMT_BlueLinkLable NetworkLinkLable;
		private AMT_SW_GUI.AMT_BlueLinkLable RemoteAccessLinkLable;

		private Gui.Utils.SCS_ErrorProvider infoProvider;
#pragma warning restore 0414, 0649

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		/// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
		protected override void Dispose(bool disposing)
		{
			if (disposing && (components != null))
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		#region Windows Form Designer generated code
		private System.Windows.Forms.PictureBox pictureBox2;
		private System.Windows.Forms.PictureBox pictureBox1;
        private System.Windows.Forms.PictureBox pictureBox3;
        private System.Windows.Forms.PictureBox pictureBox4;
		private AMT_SW_GUI.AMT_Lable PageTitleLable;
        private AMT_SW_GUI.AMT_LinkLable lnklblModifyOptions;
        private AMT_SW_GUI.AMT_BlueLinkLable _3rdPartyLabel;
        private AMT_SW_GUI.AMT_BlueLinkLable ADLinkLable;
        private Gui.Controls.HelpBtnUC helpBtnUC1;

		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.ControlBox = false;
			this.components = new System.ComponentModel.Container();
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ProfileWizardForm));
			this.PropertiesPanel = new System.Windows.Forms.Panel();
			this.WizardControlPanel = new System.Windows.Forms.Panel();
            this.helpBtnUC1 = new Gui.Controls.HelpBtnUC();
            this.lnklblModifyOptions = new AMT_SW_GUI.AMT_LinkLable(this.components);
            this.WizardNext = new AMT_SW_GUI.AMT_OuterButton(this.components);
			this.WizardBack = new AMT_SW_GUI.AMT_OuterButton(this.components);
			this.WizardCancel = new AMT_SW_GUI.AMT_OuterButton(this.components);
			this.innerPane2 = new ScsControls.InnerPane();
			this.innerPane1 = new ScsControls.InnerPane();
			this.GeneralLinkLabel = new AMT_SW_GUI.AMT_BlueLinkLable(this.components);
			this.FinishLinkLabel = new AMT_SW_GUI.AMT_BlueLinkLable(this.components);
			this.BeginLinkLabel = new AMT_SW_GUI.AMT_BlueLinkLable(this.components);
			this.BeginLabel = new AMT_SW_GUI.AMT_Lable(this.components);
			this.SubProfilesLinkLabel = new AMT_SW_GUI.AMT_BlueLinkLable(this.components);
			this.AclLinkLable = new AMT_SW_GUI.AMT_BlueLinkLable(this.components);
			this.DomainsLinkLable = new AMT_SW_GUI.AMT_BlueLinkLable(this.components);
			this.TlsLinkLable = new AMT_SW_GUI.AMT_BlueLinkLable(this.components);
			this.NetworkLinkLable = new AMT_SW_GUI.AMT_BlueLinkLable(this.components);
			this.RemoteAccessLinkLable = new AMT_SW_GUI.AMT_BlueLinkLable(this.components);
			this.infoProvider = new Gui.Utils.SCS_ErrorProvider(this.components);
			this.pictureBox1 = new System.Windows.Forms.PictureBox();
			this.pictureBox2 = new System.Windows.Forms.PictureBox();
            this.pictureBox3 = new System.Windows.Forms.PictureBox();
            this.pictureBox4 = new System.Windows.Forms.PictureBox();
            this.PageTitleLable = new AMT_SW_GUI.AMT_Lable(this.components);
			this._3rdPartyLabel = new AMT_SW_GUI.AMT_BlueLinkLable(this.components);
            this.ADLinkLable = new AMT_SW_GUI.AMT_BlueLinkLable(this.components);
			this.WizardControlPanel.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.infoProvider)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.pictureBox2)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.pictureBox3)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.pictureBox4)).BeginInit();
			this.SuspendLayout();
			// 
			// PropertiesPanel
			// 
            this.PropertiesPanel.BackColor = System.Drawing.Color.Transparent;
			this.PropertiesPanel.BackgroundImage = Gui.Properties.Resources.inner_pane_center;
			resources.ApplyResources(this.PropertiesPanel, "PropertiesPanel");
			this.PropertiesPanel.Name = "PropertiesPanel";
			// 
			// WizardControlPanel
			// 
            resources.ApplyResources(this.WizardControlPanel, "WizardControlPanel");
            this.WizardControlPanel.BackColor = System.Drawing.Color.Transparent;
            this.WizardControlPanel.Controls.Add(this.helpBtnUC1);
            this.WizardControlPanel.Controls.Add(this.lnklblModifyOptions);
			this.WizardControlPanel.Controls.Add(this.WizardNext);
			this.WizardControlPanel.Controls.Add(this.WizardBack);
			this.WizardControlPanel.Controls.Add(this.WizardCancel);
			this.WizardControlPanel.Name = "WizardControlPanel";
            // 
            // helpBtnUC1
            // 
            resources.ApplyResources(this.helpBtnUC1, "helpBtnUC1");
            this.helpBtnUC1.BackColor = System.Drawing.Color.Transparent;
            this.helpBtnUC1.Name = "helpBtnUC1";
            // 
            // lnklblModifyOptions
            // 
            this.lnklblModifyOptions.ActiveLinkColor = System.Drawing.Color.Orange;
            resources.ApplyResources(this.lnklblModifyOptions, "lnklblModifyOptions");
            this.lnklblModifyOptions.BackColor = System.Drawing.Color.Transparent;
            this.lnklblModifyOptions.ForeColor = System.Drawing.Color.White;
            this.lnklblModifyOptions.LinkBehavior = System.Windows.Forms.LinkBehavior.AlwaysUnderline;
            this.lnklblModifyOptions.LinkColor = System.Drawing.Color.White;
            this.lnklblModifyOptions.Name = "lnklblModifyOptions";
            this.lnklblModifyOptions.OverrideOnPaint = false;
            this.lnklblModifyOptions.TabStop = true;
            this.lnklblModifyOptions.VisitedLinkColor = System.Drawing.Color.White;
            this.lnklblModifyOptions.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.CreateProfileSubProfilesPage);
			// 
			// WizardNext
			// 
			this.WizardNext.BackColor = System.Drawing.Color.Transparent;
			resources.ApplyResources(this.WizardNext, "WizardNext");
			this.WizardNext.FlatAppearance.BorderSize = 0;
			this.WizardNext.FlatAppearance.MouseDownBackColor = System.Drawing.Color.Transparent;
			this.WizardNext.FlatAppearance.MouseOverBackColor = System.Drawing.Color.Transparent;
			this.WizardNext.ForeColor = System.Drawing.Color.FromArgb(0, 59, 108);
			this.WizardNext.Name = "WizardNext";
			this.WizardNext.UseVisualStyleBackColor = true;
			this.WizardNext.Click += new System.EventHandler(this.WizardNext_Click);
			// 
			// WizardBack
			// 
			this.WizardBack.BackColor = System.Drawing.Color.Transparent;
			resources.ApplyResources(this.WizardBack, "WizardBack");
			this.WizardBack.FlatAppearance.BorderSize = 0;
			this.WizardBack.FlatAppearance.MouseDownBackColor = System.Drawing.Color.Transparent;
			this.WizardBack.FlatAppearance.MouseOverBackColor = System.Drawing.Color.Transparent;
			this.WizardBack.ForeColor = System.Drawing.Color.FromArgb(0, 59, 108);
			this.WizardBack.Name = "WizardBack";
			this.WizardBack.UseVisualStyleBackColor = true;
			this.WizardBack.Click += new System.EventHandler(this.WizardBack_Click);
			// 
			// WizardCancel
			// 
			this.WizardCancel.BackColor = System.Drawing.Color.Transparent;
			resources.ApplyResources(this.WizardCancel, "WizardCancel");
			this.WizardCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.WizardCancel.FlatAppearance.BorderSize = 0;
			this.WizardCancel.FlatAppearance.MouseDownBackColor = System.Drawing.Color.Transparent;
			this.WizardCancel.FlatAppearance.MouseOverBackColor = System.Drawing.Color.Transparent;
			this.WizardCancel.ForeColor = System.Drawing.Color.FromArgb(0, 59, 108);
			this.WizardCancel.Name = "WizardCancel";
			this.WizardCancel.UseVisualStyleBackColor = true;
			this.WizardCancel.Click += new System.EventHandler(this.WizardCancel_Click);
			// 
			// innerPane2
			// 
			this.innerPane2.BackColor = System.Drawing.Color.Transparent;
			this.innerPane2.BorderColor = System.Drawing.Color.FromArgb(((int)(((byte)(164)))), ((int)(((byte)(192)))), ((int)(((byte)(223)))));
			this.innerPane2.FillColor = System.Drawing.Color.FromArgb(((int)(((byte)(250)))), ((int)(((byte)(249)))), ((int)(((byte)(249)))));
			resources.ApplyResources(this.innerPane2, "innerPane2");
			this.innerPane2.Name = "innerPane2";
			this.innerPane2.RoundCorners = 5;
			this.innerPane2.TabStop = false;
			// 
			// innerPane1
			// 
			this.innerPane1.BackColor = System.Drawing.Color.Transparent;
            this.innerPane1.BorderColor = System.Drawing.Color.FromArgb(((int)(((byte)(164)))), ((int)(((byte)(192)))), ((int)(((byte)(223)))));
			this.innerPane1.FillColor = System.Drawing.Color.FromArgb(((int)(((byte)(250)))), ((int)(((byte)(249)))), ((int)(((byte)(249)))));
			resources.ApplyResources(this.innerPane1, "innerPane1");
			this.innerPane1.Name = "innerPane1";
			this.innerPane1.RoundCorners = 5;
			this.innerPane1.TabStop = false;
			// 
			// GeneralLinkLabel
			// 
			this.GeneralLinkLabel.ActiveLinkColor = System.Drawing.Color.Blue;
            this.GeneralLinkLabel.BackColor = System.Drawing.Color.FromArgb(250, 249, 249);
			resources.ApplyResources(this.GeneralLinkLabel, "GeneralLinkLabel");
			this.GeneralLinkLabel.LinkBehavior = System.Windows.Forms.LinkBehavior.HoverUnderline;
			this.GeneralLinkLabel.LinkColor = System.Drawing.Color.Black;
			this.GeneralLinkLabel.MaxWidth = 145;
			this.GeneralLinkLabel.Name = "GeneralLinkLabel";
			this.GeneralLinkLabel.TabStop = true;
			this.GeneralLinkLabel.UseCompatibleTextRendering = true;
			this.GeneralLinkLabel.VisitedLinkColor = System.Drawing.Color.FromArgb(31, 112, 176);
			this.GeneralLinkLabel.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.CreateProfileGeneralPage);
			// 
			// FinishLinkLabel
			// 
			this.FinishLinkLabel.ActiveLinkColor = System.Drawing.Color.Blue;
			this.FinishLinkLabel.BackColor = System.Drawing.Color.FromArgb(250, 249, 249);
			resources.ApplyResources(this.FinishLinkLabel, "FinishLinkLabel");
			this.FinishLinkLabel.LinkBehavior = System.Windows.Forms.LinkBehavior.HoverUnderline;
			this.FinishLinkLabel.LinkColor = System.Drawing.Color.Black;
			this.FinishLinkLabel.MaxWidth = 145;
			this.FinishLinkLabel.Name = "FinishLinkLabel";
			this.FinishLinkLabel.TabStop = true;
			this.FinishLinkLabel.UseCompatibleTextRendering = true;
			this.FinishLinkLabel.VisitedLinkColor = System.Drawing.Color.FromArgb(31, 112, 176);
			this.FinishLinkLabel.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.CreateProfileFinishPage);
			// 
			// BeginLinkLabel
			// 
			this.BeginLinkLabel.ActiveLinkColor = System.Drawing.Color.Blue;
			this.BeginLinkLabel.BackColor = System.Drawing.Color.FromArgb(250, 249, 249);
			resources.ApplyResources(this.BeginLinkLabel, "BeginLinkLabel");
			this.BeginLinkLabel.LinkBehavior = System.Windows.Forms.LinkBehavior.HoverUnderline;
			this.BeginLinkLabel.LinkColor = System.Drawing.Color.Black;
			this.BeginLinkLabel.MaxWidth = 145;
			this.BeginLinkLabel.Name = "BeginLinkLabel";
			this.BeginLinkLabel.TabStop = true;
			this.BeginLinkLabel.UseCompatibleTextRendering = true;
			this.BeginLinkLabel.VisitedLinkColor = System.Drawing.Color.FromArgb(31, 112, 176);
			this.BeginLinkLabel.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.BeginLinkLabel_LinkClicked);
			// 
			// BeginLabel
			// 
			resources.ApplyResources(this.BeginLabel, "BeginLabel");
			this.BeginLabel.BackColor = System.Drawing.Color.FromArgb(250, 249, 249);
			this.BeginLabel.Name = "BeginLabel";
			// 
			// SubProfilesLinkLabel
			// 
			this.SubProfilesLinkLabel.ActiveLinkColor = System.Drawing.Color.Blue;
			this.SubProfilesLinkLabel.BackColor = System.Drawing.Color.FromArgb(250, 249, 249);
			resources.ApplyResources(this.SubProfilesLinkLabel, "SubProfilesLinkLabel");
			this.SubProfilesLinkLabel.LinkBehavior = System.Windows.Forms.LinkBehavior.HoverUnderline;
			this.SubProfilesLinkLabel.LinkColor = System.Drawing.Color.Black;
			this.SubProfilesLinkLabel.MaxWidth = 145;
			this.SubProfilesLinkLabel.Name = "SubProfilesLinkLabel";
			this.SubProfilesLinkLabel.TabStop = true;
			this.SubProfilesLinkLabel.UseCompatibleTextRendering = true;
			this.SubProfilesLinkLabel.VisitedLinkColor = System.Drawing.Color.FromArgb(31, 112, 176);
			this.SubProfilesLinkLabel.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.CreateProfileSubProfilesPage);
			// 
			// AclLinkLable
			// 
			this.AclLinkLable.ActiveLinkColor = System.Drawing.Color.Blue;
			this.AclLinkLable.BackColor = System.Drawing.Color.FromArgb(250, 249, 249);
			resources.ApplyResources(this.AclLinkLable, "AclLinkLable");
			this.AclLinkLable.ForeColor = System.Drawing.SystemColors.ControlText;
			this.AclLinkLable.LinkBehavior = System.Windows.Forms.LinkBehavior.HoverUnderline;
			this.AclLinkLable.LinkColor = System.Drawing.Color.Black;
			this.AclLinkLable.MaxWidth = 145;
			this.AclLinkLable.Name = "AclLinkLable";
			this.AclLinkLable.TabStop = true;
			this.AclLinkLable.UseCompatibleTextRendering = true;
			this.AclLinkLable.VisitedLinkColor = System.Drawing.Color.FromArgb(31, 112, 176);
			this.AclLinkLable.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.CreateProfileACLPage);
			// 
			// DomainsLinkLable
			// 
			this.DomainsLinkLable.ActiveLinkColor = System.Drawing.Color.Blue;
			this.DomainsLinkLable.BackColor = System.Drawing.Color.FromArgb(250, 249, 249);
			resources.ApplyResources(this.DomainsLinkLable, "DomainsLinkLable");
			this.DomainsLinkLable.LinkBehavior = System.Windows.Forms.LinkBehavior.HoverUnderline;
			this.DomainsLinkLable.LinkColor = System.Drawing.Color.Black;
			this.DomainsLinkLable.MaxWidth = 145;
			this.DomainsLinkLable.Name = "DomainsLinkLable";
			this.DomainsLinkLable.TabStop = true;
			this.DomainsLinkLable.UseCompatibleTextRendering = true;
			this.DomainsLinkLable.VisitedLinkColor = System.Drawing.Color.FromArgb(31, 112, 176);
			this.DomainsLinkLable.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.CreateProfileDomainsPage);
			// 
			// TlsLinkLable
			// 
			this.TlsLinkLable.ActiveLinkColor = System.Drawing.Color.Blue;
			this.TlsLinkLable.BackColor = System.Drawing.Color.FromArgb(250, 249, 249);
			resources.ApplyResources(this.TlsLinkLable, "TlsLinkLable");
			this.TlsLinkLable.LinkBehavior = System.Windows.Forms.LinkBehavior.HoverUnderline;
			this.TlsLinkLable.LinkColor = System.Drawing.Color.Black;
			this.TlsLinkLable.MaxWidth = 145;
			this.TlsLinkLable.Name = "TlsLinkLable";
			this.TlsLinkLable.TabStop = true;
			this.TlsLinkLable.UseCompatibleTextRendering = true;
			this.TlsLinkLable.VisitedLinkColor = System.Drawing.Color.FromArgb(31, 112, 176);
			this.TlsLinkLable.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.CreateProfileTlsPage);
			// 
			// NetworkLinkLable
			// 
			this.NetworkLinkLable.ActiveLinkColor = System.Drawing.Color.Blue;
			this.NetworkLinkLable.BackColor = System.Drawing.Color.FromArgb(250, 249, 249);
			resources.ApplyResources(this.NetworkLinkLable, "NetworkLinkLable");
			this.NetworkLinkLable.LinkBehavior = System.Windows.Forms.LinkBehavior.HoverUnderline;
			this.NetworkLinkLable.LinkColor = System.Drawing.Color.Black;
			this.NetworkLinkLable.MaxWidth = 145;
			this.NetworkLinkLable.Name = "NetworkLinkLable";
			this.NetworkLinkLable.TabStop = true;
			this.NetworkLinkLable.UseCompatibleTextRendering = true;
			this.NetworkLinkLable.VisitedLinkColor = System.Drawing.Color.FromArgb(31, 112, 176);
			this.NetworkLinkLable.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.CreateProfileNetworkPage);
			// 
			// RemoteAccessLinkLable
			// 
			this.RemoteAccessLinkLable.ActiveLinkColor = System.Drawing.Color.Blue;
			this.RemoteAccessLinkLable.BackColor = System.Drawing.Color.FromArgb(250, 249, 249);
			resources.ApplyResources(this.RemoteAccessLinkLable, "RemoteAccessLinkLable");
			this.RemoteAccessLinkLable.LinkBehavior = System.Windows.Forms.LinkBehavior.HoverUnderline;
			this.RemoteAccessLinkLable.LinkColor = System.Drawing.Color.Black;
			this.RemoteAccessLinkLable.MaxWidth = 145;
			this.RemoteAccessLinkLable.Name = "RemoteAccessLinkLable";
			this.RemoteAccessLinkLable.TabStop = true;
			this.RemoteAccessLinkLable.UseCompatibleTextRendering = true;
			this.RemoteAccessLinkLable.VisitedLinkColor = System.Drawing.Color.FromArgb(31, 112, 176);
			this.RemoteAccessLinkLable.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.CreateProfileRAPage);
			// 
			// infoProvider
			// 
			this.infoProvider.BlinkStyle = System.Windows.Forms.ErrorBlinkStyle.NeverBlink;
			this.infoProvider.ContainerControl = this;
			resources.ApplyResources(this.infoProvider, "infoProvider");
			// 
			// pictureBox1
			// 
            this.pictureBox1.BackColor = System.Drawing.Color.Transparent;
			resources.ApplyResources(this.pictureBox1, "pictureBox1");
			this.pictureBox1.Name = "pictureBox1";
			this.pictureBox1.TabStop = false;
			// 
			// pictureBox2
			// 
            this.pictureBox2.BackColor = System.Drawing.Color.Transparent;
			resources.ApplyResources(this.pictureBox2, "pictureBox2");
			this.pictureBox2.Name = "pictureBox2";
			this.pictureBox2.TabStop = false;
            // 
            // pictureBox3
            // 
            this.pictureBox3.BackColor = System.Drawing.Color.Transparent;
            this.pictureBox3.Image = global::Gui.Properties.Resources.SCS_Wizard_banner_right;
            resources.ApplyResources(this.pictureBox3, "pictureBox3");
            this.pictureBox3.Name = "pictureBox3";
            this.pictureBox3.TabStop = false;
            // 
            // pictureBox4
            // 
            this.pictureBox4.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(31)))), ((int)(((byte)(78)))), ((int)(((byte)(128)))));
            this.pictureBox4.Image = global::Gui.Properties.Resources.scs_welcome32_profile;
            resources.ApplyResources(this.pictureBox4, "pictureBox4");
            this.pictureBox4.Name = "pictureBox4";
            this.pictureBox4.TabStop = false;
			// 
			// PageTitleLable
			// 
			resources.ApplyResources(this.PageTitleLable, "PageTitleLable");
            this.PageTitleLable.BackColor = System.Drawing.Color.FromArgb(250, 249, 249);
			this.PageTitleLable.ForeColor = System.Drawing.Color.FromArgb(31, 112, 176);
			this.PageTitleLable.Name = "PageTitleLable";
			// 
			// _3rdPartyLabel
			// 
			this._3rdPartyLabel.ActiveLinkColor = System.Drawing.Color.Blue;
			this._3rdPartyLabel.BackColor = System.Drawing.Color.FromArgb(250, 249, 249);
			resources.ApplyResources(this._3rdPartyLabel, "_3rdPartyLabel");
			this._3rdPartyLabel.LinkBehavior = System.Windows.Forms.LinkBehavior.HoverUnderline;
			this._3rdPartyLabel.LinkColor = System.Drawing.Color.Black;
			this._3rdPartyLabel.MaxWidth = 145;
			this._3rdPartyLabel.Name = "_3rdPartyLabel";
			this._3rdPartyLabel.TabStop = true;
			this._3rdPartyLabel.UseCompatibleTextRendering = true;
			this._3rdPartyLabel.VisitedLinkColor = System.Drawing.Color.FromArgb(31, 112, 176);
			this._3rdPartyLabel.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this._3rdPartyLabel_LinkClicked);
			// 
			// ADLinkLable
			// 
			this.ADLinkLable.ActiveLinkColor = System.Drawing.Color.Blue;
			this.ADLinkLable.BackColor = System.Drawing.Color.FromArgb(250, 249, 249);
			resources.ApplyResources(this.ADLinkLable, "ADLinkLable");
			this.ADLinkLable.ForeColor = System.Drawing.SystemColors.ControlText;
			this.ADLinkLable.LinkBehavior = System.Windows.Forms.LinkBehavior.HoverUnderline;
			this.ADLinkLable.LinkColor = System.Drawing.Color.Black;
			this.ADLinkLable.MaxWidth = 145;
			this.ADLinkLable.Name = "ADLinkLable";
			this.ADLinkLable.TabStop = true;
			this.ADLinkLable.UseCompatibleTextRendering = true;
			this.ADLinkLable.VisitedLinkColor = System.Drawing.Color.FromArgb(31, 112, 176);
			this.ADLinkLable.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.ADLinkLable_LinkClicked);
			// 
			// ProfileWizardForm
			// 
			this.AcceptButton = this.WizardNext;
			resources.ApplyResources(this, "$this");
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.BackgroundImage = Gui.Properties.Resources.background;
			this.CancelButton = this.WizardCancel;
			this.Controls.Add(this.ADLinkLable);
			this.Controls.Add(this._3rdPartyLabel);
			this.Controls.Add(this.BeginLinkLabel);
			this.Controls.Add(this.FinishLinkLabel);
			this.Controls.Add(this.WizardControlPanel);
            this.Controls.Add(this.pictureBox3);
			this.Controls.Add(this.PageTitleLable);
            this.Controls.Add(this.pictureBox4);
			this.Controls.Add(this.GeneralLinkLabel);
			this.Controls.Add(this.SubProfilesLinkLabel);
			this.Controls.Add(this.AclLinkLable);
			this.Controls.Add(this.DomainsLinkLable);
			this.Controls.Add(this.TlsLinkLable);
			this.Controls.Add(this.NetworkLinkLable);
			this.Controls.Add(this.RemoteAccessLinkLable);
			this.Controls.Add(this.innerPane1);
			this.Controls.Add(this.pictureBox2);
			this.Controls.Add(this.pictureBox1);
			this.Controls.Add(this.PropertiesPanel);
			this.Controls.Add(this.innerPane2);
			this.DoubleBuffered = true;
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
			this.Name = "ProfileWizardForm";
			this.FormClosed += new System.Windows.Forms.FormClosedEventHandler(this.ProfileWizardForm_FormClosed);
			this.WizardControlPanel.ResumeLayout(false);
			this.WizardControlPanel.PerformLayout();
			((System.ComponentModel.ISupportInitialize)(this.infoProvider)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.pictureBox2)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.pictureBox3)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.pictureBox4)).EndInit();
			this.ResumeLayout(false);
			this.PerformLayout();

		}
		#endregion
	}
}
#pragma warning restore 1591
