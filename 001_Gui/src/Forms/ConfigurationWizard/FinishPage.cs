/*
 * Shows the wizard's closing page: a result message chosen from the operation and warnings
 * recorded in WizardFlow, with Finish as the only way forward. One shared instance is built lazily
 * by Me() and dropped by DisposeMe() or KillPage(). The message is set in the constructor, so it
 * reflects WizardFlow as it stood when the instance was first created. The operation and any
 * warnings must therefore be recorded before Me() is first called.
 */
using AMT_SW_GUI;
using Gui.Program;
using Gui.WizardState;
using ScsStrings.Properties;
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace Gui.Forms.ConfigurationWizard
{
    public class FinishPage : UserControl, IWizardPage
    {
        private static readonly object instanceLock = new object();
        private static FinishPage instance;
        /// <summary>
        /// Static, so it is shared by all instances; SetPageFieldsEnabling resets it and
        /// NextButtonWasClicked sets it.
        /// </summary>
        private static bool NextButtonClicked = false;
        private IContainer components;
        private AMT_Lable lblFinish;
        private AMT_Lable lblWarnings;
        private AMT_Lable lblClose;

        public FinishPage()
        {
            this.InitializeComponent();
            this.lblWarnings.Text = "";
            this.lblWarnings.Padding = new Padding(5, 0, 0, 0);
            this.lblClose.Padding = new Padding(5, 0, 0, 0);

            // Unconfigure takes precedence, so an unconfigure run shows only the removal message
            // even if acuDLLWarnings has text; a null or empty warning string counts as a clean
            // run.
            if (WizardFlow.Operation == SelectedOperation.CCM_UNCONFIGURE)
            {
                this.lblFinish.Text = Localised.The_Intel_AMT_settings_were_successfully_removed_from_this_computer_;
            }
            else if (string.IsNullOrEmpty(WizardFlow.acuDLLWarnings))
            {
                this.lblFinish.Text = Localised.The_Intel_AMT_settings_were_successfully_applied_on_this_machine_;
            }
            else
            {
                this.lblFinish.Text = Localised.Configuration_of_Intel_AMT_on_this_system_has_completed_;
                this.lblWarnings.Text = Localised.However__during_configuration_these_warnings_occurred_ + "\n" + WizardFlow.acuDLLWarnings;
                // With warnings the labels are spaced apart, 15 pixels above the warning text and
                // 25 above the closing text, against 0 in the clean case.
                this.lblWarnings.Padding = new Padding(5, 15, 0, 0);
                this.lblClose.Padding = new Padding(5, 25, 0, 0);
            }
        }

        /// <summary>
        /// Creates the shared instance under instanceLock, so concurrent callers all get the same
        /// object.
        /// </summary>
        public static FinishPage Me()
        {
            lock (instanceLock)
            {
                if (instance == null)
                {
                    instance = new FinishPage();
                }

                return (instance);
            }
        }

        public static void DisposeMe()
        {
            lock (instanceLock)
            {
                if (instance != null)
                {
                    instance.Dispose();
                    instance = null;
                }
            }
        }

        /// <summary>
        /// Assumes the page sits three parent levels below a WizardForm; any other nesting throws
        /// on the cast or on a null parent. Cancel is disabled here, which leaves Finish as the
        /// only exit.
        /// </summary>
        public void SetPageFieldsEnabling()
        {
            ((WizardForm)(this.Parent.Parent.Parent)).WizardBtnNextText = Localised.FINISH_;
            ((WizardForm)(this.Parent.Parent.Parent)).WizardBtnCancelEnabled = false;
            NextButtonClicked = false;
        }

        public IWizardPage GetNextPage()
        {
            return null;
        }

        public IWizardPage GetPreviousPage()
        {
            return null;
        }

        public bool IsEnabled()
        {
            return true;
        }

        public bool IsActionPage()
        {
            return false;
        }

        public bool Action(out string error)
        {
            error = "";
            return true;
        }

        /// <summary>
        /// Disposes and clears the shared instance under the lock, so the next Me() builds a new
        /// one and re-reads WizardFlow.
        /// </summary>
        public void KillPage()
        {
            lock (instanceLock)
            {
                if (instance != null)
                {
                    instance.Dispose();
                }

                instance = null;
            }
        }

        public bool IsLastPage()
        {
            return true;
        }

        public bool ValidateData()
        {
            return true;
        }

        /// <summary>
        /// Unlike the label texts, the title is re-read from WizardFlow on every call.
        /// </summary>
        public string GetPageTitle()
        {
            return WizardFlow.Operation == SelectedOperation.CCM_UNCONFIGURE ? Localised.Unconfiguration_Complete : Localised.Configuration_Complete;
        }

        /// <summary>
        /// The first call after SetPageFieldsEnabling returns false and every later call returns
        /// true, so a sequence of calls yields false, true, true.
        /// </summary>
        public bool NextButtonWasClicked()
        {
            var temp = NextButtonClicked;
            NextButtonClicked = true;
            return (temp);
        }

        public string HelpID
        {
            get
            {
                return string.Empty;
            }
        }

        /// <summary>
        /// The labels were created with components as their container, so disposing it releases
        /// them too.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// A MaximumSize of 464 wide and 0 high caps only the width of lblWarnings, so long warning
        /// text wraps and the label grows downward.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new Container();
            ComponentResourceManager resources = new ComponentResourceManager(typeof(FinishPage));
            this.lblWarnings = new AMT_Lable(this.components);
            this.lblFinish = new AMT_Lable(this.components);
            this.lblClose = new AMT_Lable(this.components);
            this.SuspendLayout();
            // 
            // lblWarnings
            // 
            resources.ApplyResources(this.lblWarnings, "lblWarnings");
            this.lblWarnings.BackColor = Color.FromArgb(250, 249, 249);
            this.lblWarnings.MaximumSize = new Size(464, 0);
            this.lblWarnings.Name = "lblWarnings";
            // 
            // lblFinish
            // 
            resources.ApplyResources(this.lblFinish, "lblFinish");
            this.lblFinish.BackColor = Color.FromArgb(250, 249, 249);
            this.lblFinish.Name = "lblFinish";
            // 
            // lblClose
            // 
            resources.ApplyResources(this.lblClose, "lblClose");
            this.lblClose.BackColor = Color.FromArgb(250, 249, 249);
            this.lblClose.Name = "lblClose";
            // 
            // FinishPage
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = AutoScaleMode.Font;
            this.BackColor = Color.FromArgb(250, 249, 249);
            this.Controls.Add(this.lblClose);
            this.Controls.Add(this.lblWarnings);
            this.Controls.Add(this.lblFinish);
            this.Name = "FinishPage";
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
