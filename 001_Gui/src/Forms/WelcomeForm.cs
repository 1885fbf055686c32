/*
 * Shows a start dialog whose two option panels choose how the wizard runs. The first panel sets
 * Program.WizardFlow to LOCAL mode, but only for an administrator, and the second sets DESIGNER
 * mode. Either choice records WorkOnLocal, sets DialogResult to OK and closes the form, so the
 * caller can read both once the dialog returns. Clicks on a panel, its picture or its link all
 * lead to the same private method, and hovering any of them swaps that panel's background to show
 * a highlight.
 */
using System;
using System.Windows.Forms;
using AMT_SW_GUI;
using Gui.Properties;
using Gui.Utils;
using ScsStrings.Properties;
using SylaVex.Utils;

namespace Gui.Forms
{
    public class WelcomeForm : BaseForm
    {
        /// <summary>
        /// True after the administrator wizard path, false after profile editing; nothing else
        /// writes it, so otherwise it keeps its default false.
        /// </summary>
        public bool WorkOnLocal;
        #region Constructor

        public WelcomeForm()
        {
            InitializeComponent();
            HelpID = "2500";
            // Preset to Abort; only ConfigurationWizard and ProfileEditing assign OK, so
            // CloseButton_Click leaves the result at Abort.
            DialogResult = DialogResult.Abort;
            lblVersionValue.Text = Localised.VERSION + " " + new Version(ProductVersion).ToString(3);
            scS_GroupBox1.BackColor = scS_GroupBox2.BackColor = System.Drawing.Color.Transparent;
        }
        #endregion

        #region Form Events (Methods)

        protected override
            void OnLoad(EventArgs e)
        {
            base.OnLoad(e);
            Activate();
        }
       
        private void CloseButton_Click(object sender, EventArgs e)
        {
            Close();
        }

        private void linkLabelProfile_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            ConfigurationWizard();
        }

        private void ConfigurationWizard()
        {
            // The check runs before any state changes, so a non-administrator gets the error, the
            // mode and WorkOnLocal stay as they were, and the form stays open.
            if (!SecurityUtils.IsCurrentUserAdmin())
            {
                /// The current user is not an Administrator.
                /// The wizard can't be run in this mode.
                MessageManager.ShowErrorMessage(Localised.This_option_requires_administrator_permissions_on_this_system,
                    Localised.Administrator_Permissions_Required, this);
                return;
            }
            // Mode and flag are set before Close so they are already in place when the dialog
            // returns to its caller.
            Program.WizardFlow.Mode = WizardState.WizardMode.LOCAL;
            WorkOnLocal = true;
            DialogResult = DialogResult.OK;
            Close();
        }

        private void ProfileEditing()
        {
            WorkOnLocal = false;
            Program.WizardFlow.Mode = WizardState.WizardMode.DESIGNER;
            DialogResult = DialogResult.OK;
            Close();
        }

        private void RunHelp()
        {
            AccessorUtils.ShowHelpBrowser("2500");
        }
        #endregion

        #region Highlight control when mouse is over

        private void HighlightON(object sender, EventArgs e)
        {
            if (sender is GroupBox)
            {
                ((GroupBox)sender).BackgroundImage = Resources.welcome_highlight2;
                ((GroupBox)sender).BackgroundImageLayout = ImageLayout.Stretch;


            }
            // Link labels and picture boxes highlight their Parent, which InitializeComponent
            // makes the group box holding them, so the whole panel lights up whichever child the
            // mouse enters.
            if (sender is LinkLabel)
            {
                ((LinkLabel)sender).Parent.BackgroundImage = Resources.welcome_highlight2;
                ((LinkLabel)sender).Parent.BackgroundImageLayout = ImageLayout.Stretch;
            }
            if (sender is PictureBox)
            {
                ((PictureBox)sender).Parent.BackgroundImage = Resources.welcome_highlight2;
                ((PictureBox)sender).Parent.BackgroundImageLayout = ImageLayout.Stretch;
            }

            Cursor = System.Windows.Forms.Cursors.Hand;
        }

        private void HighlightOFF(object sender, EventArgs e)
        {

		// Only the image is swapped back; the Stretch layout set by HighlightON stays.
		if (sender is GroupBox)
		{
			((GroupBox)sender).BackgroundImage = Resources.transparent_highlight;
		}

		if (sender is LinkLabel)
		{
			((LinkLabel)sender).Parent.BackgroundImage = Resources.transparent_highlight;
		}
		if (sender is PictureBox)
		{
			((PictureBox)sender).Parent.BackgroundImage = Resources.transparent_highlight;
		}
		
            Cursor = System.Windows.Forms.Cursors.Arrow;
        }

        #endregion

        private void panelProfile_Click(object sender, EventArgs e)
        {
            ConfigurationWizard();
        }

        private void scS_LinkLable1_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            RunHelp();
        }

        private void pictureBox2_Click(object sender, EventArgs e)
        {
            RunHelp();
        }

        private void linkLabel4_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            ProfileEditing();
        }

        private void pictureBox1_Click(object sender, EventArgs e)
        {
            ProfileEditing();
        }

        private void scS_GroupBox2_MouseUp(object sender, MouseEventArgs e)
        {
            ProfileEditing();
        }

        /// <summary>
        /// MouseUp fires for any mouse button, but only over the box itself; its children reach
        /// ConfigurationWizard through their own handlers.
        /// </summary>
        private void scS_GroupBox1_MouseUp(object sender, MouseEventArgs e)
        {
            ConfigurationWizard();
        }

        #region Dispose Control
        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                // components is the container passed to both group boxes and the custom link label
                // when InitializeComponent creates them.
                if (components != null) components.Dispose();
            }
            base.Dispose(disposing);
        }

        #endregion

        #region Windows Forms Designer generated code

        #region InitializeComponent

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(WelcomeForm));
            this.pictureBoxLogo = new System.Windows.Forms.PictureBox();
            this.pictureBoxProfile = new System.Windows.Forms.PictureBox();
            this.linkLabelProfile = new System.Windows.Forms.LinkLabel();
            this.scS_GroupBox1 = new AMT_SW_GUI.AMT_GroupBox(this.components);
            this.scS_GroupBox2 = new AMT_SW_GUI.AMT_GroupBox(this.components);
            this.linkLabel4 = new System.Windows.Forms.LinkLabel();
            this.pictureBox1 = new System.Windows.Forms.PictureBox();
            this.label1 = new System.Windows.Forms.Label();
            this.scS_LinkLable1 = new AMT_SW_GUI.AMT_LinkLable(this.components);
            this.pictureBox2 = new System.Windows.Forms.PictureBox();
            this.lblVersionValue = new System.Windows.Forms.Label();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBoxLogo)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBoxProfile)).BeginInit();
            this.scS_GroupBox1.SuspendLayout();
            this.scS_GroupBox2.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox2)).BeginInit();
            this.SuspendLayout();
            // 
            // pictureBoxLogo
            // 
            this.pictureBoxLogo.BackColor = System.Drawing.Color.Transparent;
            this.pictureBoxLogo.Image = global::Gui.Properties.Resources.intel_logo;
            resources.ApplyResources(this.pictureBoxLogo, "pictureBoxLogo");
            this.pictureBoxLogo.Name = "pictureBoxLogo";
            this.pictureBoxLogo.TabStop = false;
            // 
            // pictureBoxProfile
            // 
            this.pictureBoxProfile.BackColor = System.Drawing.Color.Transparent;
            this.pictureBoxProfile.Image = global::Gui.Properties.Resources.CONFIG_SYS;
            resources.ApplyResources(this.pictureBoxProfile, "pictureBoxProfile");
            this.pictureBoxProfile.Name = "pictureBoxProfile";
            this.pictureBoxProfile.TabStop = false;
            this.pictureBoxProfile.Click += new System.EventHandler(this.panelProfile_Click);
            this.pictureBoxProfile.MouseEnter += new System.EventHandler(this.HighlightON);
            this.pictureBoxProfile.MouseLeave += new System.EventHandler(this.HighlightOFF);
            // 
            // linkLabelProfile
            // 
            this.linkLabelProfile.ActiveLinkColor = System.Drawing.Color.Yellow;
            resources.ApplyResources(this.linkLabelProfile, "linkLabelProfile");
            this.linkLabelProfile.BackColor = System.Drawing.Color.Transparent;
            this.linkLabelProfile.ForeColor = System.Drawing.Color.Yellow;
            this.linkLabelProfile.LinkBehavior = System.Windows.Forms.LinkBehavior.NeverUnderline;
            this.linkLabelProfile.LinkColor = System.Drawing.Color.FromArgb(((int)(((byte)(255)))), ((int)(((byte)(255)))), ((int)(((byte)(128)))));
            this.linkLabelProfile.Name = "linkLabelProfile";
            this.linkLabelProfile.TabStop = true;
            this.linkLabelProfile.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.linkLabelProfile_LinkClicked);
            this.linkLabelProfile.MouseEnter += new System.EventHandler(this.HighlightON);
            this.linkLabelProfile.MouseLeave += new System.EventHandler(this.HighlightOFF);
            // 
            // scS_GroupBox1
            // 
            this.scS_GroupBox1.BackgroundColor = System.Drawing.Color.Transparent;
            this.scS_GroupBox1.BackgroundGradientColor = System.Drawing.Color.Transparent;
            this.scS_GroupBox1.BackgroundGradientMode = AMT_SW_GUI.AMT_GroupBox.GroupBoxGradientMode.None;
            this.scS_GroupBox1.BorderColor = System.Drawing.Color.White;
            this.scS_GroupBox1.BorderThickness = 1F;
            this.scS_GroupBox1.Controls.Add(this.pictureBoxProfile);
            this.scS_GroupBox1.Controls.Add(this.linkLabelProfile);
            this.scS_GroupBox1.CustomGroupBoxColor = System.Drawing.Color.Transparent;
            resources.ApplyResources(this.scS_GroupBox1, "scS_GroupBox1");
            this.scS_GroupBox1.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(34)))), ((int)(((byte)(86)))), ((int)(((byte)(137)))));
            this.scS_GroupBox1.GroupImage = null;
            this.scS_GroupBox1.GroupTitle = "The Grouper";
            this.scS_GroupBox1.HasNoTitleRoom = true;
            this.scS_GroupBox1.Name = "scS_GroupBox1";
            this.scS_GroupBox1.PaintGroupBox = true;
            this.scS_GroupBox1.RoundCorners = 10;
            this.scS_GroupBox1.ShadowColor = System.Drawing.Color.Transparent;
            this.scS_GroupBox1.ShadowControl = false;
            this.scS_GroupBox1.ShadowThickness = 3;
            this.scS_GroupBox1.TabStop = false;
            this.scS_GroupBox1.MouseUp += new System.Windows.Forms.MouseEventHandler(this.scS_GroupBox1_MouseUp);
            this.scS_GroupBox1.MouseEnter += new System.EventHandler(this.HighlightON);
            this.scS_GroupBox1.MouseLeave += new System.EventHandler(this.HighlightOFF);
            // 
            // scS_GroupBox2
            // 
            this.scS_GroupBox2.BackgroundColor = System.Drawing.Color.Transparent;
            this.scS_GroupBox2.BackgroundGradientColor = System.Drawing.Color.Transparent;
            this.scS_GroupBox2.BackgroundGradientMode = AMT_SW_GUI.AMT_GroupBox.GroupBoxGradientMode.None;
            this.scS_GroupBox2.BorderColor = System.Drawing.Color.White;
            this.scS_GroupBox2.BorderThickness = 1F;
            this.scS_GroupBox2.Controls.Add(this.linkLabel4);
            this.scS_GroupBox2.Controls.Add(this.pictureBox1);
            this.scS_GroupBox2.CustomGroupBoxColor = System.Drawing.Color.Transparent;
            resources.ApplyResources(this.scS_GroupBox2, "scS_GroupBox2");
            this.scS_GroupBox2.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(34)))), ((int)(((byte)(86)))), ((int)(((byte)(137)))));
            this.scS_GroupBox2.GroupImage = null;
            this.scS_GroupBox2.GroupTitle = "The Grouper";
            this.scS_GroupBox2.HasNoTitleRoom = true;
            this.scS_GroupBox2.Name = "scS_GroupBox2";
            this.scS_GroupBox2.PaintGroupBox = false;
            this.scS_GroupBox2.RoundCorners = 10;
            this.scS_GroupBox2.ShadowColor = System.Drawing.Color.Transparent;
            this.scS_GroupBox2.ShadowControl = false;
            this.scS_GroupBox2.ShadowThickness = 3;
            this.scS_GroupBox2.TabStop = false;            
            this.scS_GroupBox2.MouseUp += new System.Windows.Forms.MouseEventHandler(this.scS_GroupBox2_MouseUp);
            this.scS_GroupBox2.MouseEnter += new System.EventHandler(this.HighlightON);
            this.scS_GroupBox2.MouseLeave += new System.EventHandler(this.HighlightOFF);
            // 
            // linkLabel4
            // 
            this.linkLabel4.ActiveLinkColor = System.Drawing.Color.Yellow;
            resources.ApplyResources(this.linkLabel4, "linkLabel4");
            this.linkLabel4.BackColor = System.Drawing.Color.Transparent;
            this.linkLabel4.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(255)))), ((int)(((byte)(255)))), ((int)(((byte)(128)))));
            this.linkLabel4.LinkBehavior = System.Windows.Forms.LinkBehavior.NeverUnderline;
            this.linkLabel4.LinkColor = System.Drawing.Color.FromArgb(((int)(((byte)(255)))), ((int)(((byte)(255)))), ((int)(((byte)(128)))));
            this.linkLabel4.MaximumSize = new System.Drawing.Size(450, 0);
            this.linkLabel4.Name = "linkLabel4";
            this.linkLabel4.TabStop = true;
            this.linkLabel4.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.linkLabel4_LinkClicked);
            this.linkLabel4.MouseEnter += new System.EventHandler(this.HighlightON);
            this.linkLabel4.MouseLeave += new System.EventHandler(this.HighlightOFF);
            // 
            // pictureBox1
            // 
            this.pictureBox1.BackColor = System.Drawing.Color.Transparent;
            this.pictureBox1.Image = global::Gui.Properties.Resources.CONFIG_MULTIPLE;
            resources.ApplyResources(this.pictureBox1, "pictureBox1");
            this.pictureBox1.Name = "pictureBox1";
            this.pictureBox1.TabStop = false;
            this.pictureBox1.Click += new System.EventHandler(this.pictureBox1_Click);
            this.pictureBox1.MouseEnter += new System.EventHandler(this.HighlightON);
            this.pictureBox1.MouseLeave += new System.EventHandler(this.HighlightOFF);
            // 
            // label1
            // 
            resources.ApplyResources(this.label1, "label1");
            this.label1.BackColor = System.Drawing.Color.Transparent;
            this.label1.ForeColor = System.Drawing.Color.White;
            this.label1.MaximumSize = new System.Drawing.Size(500, 0);
            this.label1.Name = "label1";
            // 
            // scS_LinkLable1
            // 
            resources.ApplyResources(this.scS_LinkLable1, "scS_LinkLable1");
            this.scS_LinkLable1.BackColor = System.Drawing.Color.Transparent;
            this.scS_LinkLable1.ForeColor = System.Drawing.Color.White;
            this.scS_LinkLable1.LinkBehavior = System.Windows.Forms.LinkBehavior.AlwaysUnderline;
            this.scS_LinkLable1.LinkColor = System.Drawing.Color.White;
            this.scS_LinkLable1.Name = "scS_LinkLable1";
            this.scS_LinkLable1.OverrideOnPaint = false;
            this.scS_LinkLable1.TabStop = true;
            this.scS_LinkLable1.VisitedLinkColor = System.Drawing.Color.Blue;
            this.scS_LinkLable1.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.scS_LinkLable1_LinkClicked);
            // 
            // pictureBox2
            // 
            this.pictureBox2.BackColor = System.Drawing.Color.Transparent;
            resources.ApplyResources(this.pictureBox2, "pictureBox2");
            this.pictureBox2.Name = "pictureBox2";
            this.pictureBox2.TabStop = false;
            this.pictureBox2.Click += new System.EventHandler(this.pictureBox2_Click);
            // 
            // lblVersionValue
            // 
            this.lblVersionValue.BackColor = System.Drawing.Color.Transparent;
            resources.ApplyResources(this.lblVersionValue, "lblVersionValue");
            this.lblVersionValue.ForeColor = System.Drawing.Color.White;
            this.lblVersionValue.Name = "lblVersionValue";
            // 
            // WelcomeForm
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackgroundImage = global::Gui.Properties.Resources.Welcome_background;
            this.Controls.Add(this.pictureBoxLogo);
            this.Controls.Add(this.lblVersionValue);
            this.Controls.Add(this.pictureBox2);
            this.Controls.Add(this.scS_LinkLable1);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.scS_GroupBox2);
            this.Controls.Add(this.scS_GroupBox1);
            this.DoubleBuffered = true;
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.Name = "WelcomeForm";
            this.ShowInTaskbar = true;
            ((System.ComponentModel.ISupportInitialize)(this.pictureBoxLogo)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBoxProfile)).EndInit();
            this.scS_GroupBox1.ResumeLayout(false);
            this.scS_GroupBox1.PerformLayout();
            this.scS_GroupBox2.ResumeLayout(false);
            this.scS_GroupBox2.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox2)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.PictureBox pictureBoxLogo;
        private System.Windows.Forms.PictureBox pictureBoxProfile;
        private System.Windows.Forms.LinkLabel linkLabelProfile;
        private AMT_SW_GUI.AMT_GroupBox scS_GroupBox1;
        private AMT_SW_GUI.AMT_GroupBox scS_GroupBox2;
        private System.Windows.Forms.LinkLabel linkLabel4;
        private System.Windows.Forms.PictureBox pictureBox1;
        private System.Windows.Forms.Label label1;
        private AMT_SW_GUI.AMT_LinkLable scS_LinkLable1;
        private System.Windows.Forms.PictureBox pictureBox2;
        private System.Windows.Forms.Label lblVersionValue;
        #endregion
    }
}
