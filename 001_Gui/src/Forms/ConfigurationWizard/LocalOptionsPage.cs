/*
 * Presents the page where the user picks host-based configuration, manual USB configuration or
 * unconfiguration, and records that choice in WizardFlow.Operation when the next page is
 * requested. Availability comes from Database.Me.AMTData. The constructor enables and preselects
 * the radio buttons and may show an error or firmware warning dialog. SetPageFieldsEnabling
 * refreshes the state text and ValidateData gates the Next step on the same data. One shared
 * instance is built by Me() and dropped by DisposeMe() or KillPage().
 */
using AMT_SW_GUI;
using SylaVex.DatabaseObjects;
using ScsStrings.Properties;
using System;
using System.ComponentModel;
using System.Windows.Forms;
using Database = SylaVex.DatabaseObjects.Database;
using Version = System.Version;

namespace Gui.Forms.ConfigurationWizard
{
    public class LocalOptionsPage : UserControl, IWizardPage
    {
        private static readonly object instanceLock = new object();
        private static LocalOptionsPage instance;
        /// <summary>
        /// Static and shared by all instances; SetPageFieldsEnabling resets it and
        /// NextButtonWasClicked sets it.
        /// </summary>
        private static bool NextButtonClicked = false;
        private IContainer components;
        private AMT_RadioButton rbtnHBP;
        private AMT_RadioButton rbtnManualConfig;
        private AMT_Lable amT_Lable1;
        private AMT_Lable amT_Lable2;
        private AMT_WideInnerButton amT_WideInnerButton1;
        private AMT_Lable lblState;
        private AMT_Lable amT_Lable3;
        private AMT_RadioButton rbtnUnconfigure;
        private AMT_Lable lblUnconfigure;

        public LocalOptionsPage()
        {
            // The error dialog runs inside the constructor, so Me() does not return until it is
            // closed. The controls are still built so the page can display, but ValidateData
            // rejects it.
            if (!Database.Me.AMTData.IsAMT)
            {
                MessageManager.ShowErrorMessage(
                    Localised.ThisSystemDoesNotSupportIntelAMTAndTherefo,
                    Localised.Cannot_Configure_Intel_AMT);
                this.InitializeComponent();
            }
            else
            {
                this.InitializeComponent();

                if (Database.Me.AMTData.IsAMT)
                {
                    // VersionString must parse as a System.Version, or this throws.
                    var meVersion = new Version(Database.Me.AMTData.VersionOfAMT.VersionString);
                    var meVersionIsVulnerable = meVersion >= new Version("6.0.0.0") && meVersion < new Version("11.8.0.0") && meVersion.Revision < 3000; //CVE-2017-5689

                    // The warning below appears only when the state is not POST_CONFIGURE and the
                    // firmware is flagged.
                    var hbpAllowed = Database.Me.AMTData.State == SystemData.ConfigurationState.POST_CONFIGURE;

                    string vulnerabilityWarning = "WARNING: \n\n" +
                        "The detected version of the Management Engine (ME) firmware is considered vulnerable for Intel-SA-00075." +
                        "It is highly recommended that you upgrade your ME firmware.\n\n" +
                        "For more information, read the Public Security Advisory:\n" +
                        "https://security-center.intel.com/advisory.aspx?intelid=INTEL-SA-00075&languageid=en-fr.";
                    if (hbpAllowed == false && meVersionIsVulnerable)
                    {
                        // The dialog is modal and centred on screen, so construction waits until
                        // it is dismissed.
                        MessageForm mf = new MessageForm(vulnerabilityWarning, string.Empty, MessageForm.MessageType.warning,
                            MessageForm.MessageFormType.ok, false, "Yes", "No", "Cancel", "OK", false, "Close", null);
                        mf.StartPosition = FormStartPosition.CenterScreen;
                        mf.ShowDialog();
                    }

                    // Host-based configuration is offered if local configuration is possible or a
                    // TLS provisioning mode is set; ValidateData repeats this test.
                    this.rbtnHBP.Enabled = Database.Me.AMTData.CanConfigureLocally || Database.Me.AMTData.ProvTLSMode != SystemData.ProvisioningTLSMode.NA;
                    this.rbtnManualConfig.Enabled = Database.Me.AMTData.isManualConfigSupported;
                }
                else
                {
                    this.rbtnHBP.Enabled = this.rbtnManualConfig.Enabled = false;
                }

                // Preselection falls through in order: host-based if it is enabled, else manual if
                // it is enabled, else nothing is checked.
                this.rbtnHBP.Checked = this.rbtnHBP.Enabled;
                this.rbtnManualConfig.Checked = (!this.rbtnHBP.Checked && this.rbtnManualConfig.Enabled);

                // Unconfigure is offered only on an already configured system that reports
                // host-based support.
                if ((Database.Me.AMTData.State == SystemData.ConfigurationState.POST_CONFIGURE) && (Database.Me.AMTData.HBPSupport == SystemData.Supported.Supported))
                {
                    this.rbtnUnconfigure.Enabled = true;
                    this.lblUnconfigure.Enabled = true;
                }
                else
                {
                    this.rbtnUnconfigure.Enabled = false;
                    this.lblUnconfigure.Enabled = false;
                }
            }
        }

        public static LocalOptionsPage Me()
        {
            lock (instanceLock)
            {
                if (instance == null)
                {
                    instance = new LocalOptionsPage();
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
        /// The chosen button sets WizardFlow.Operation, which later pages such as FinishPage read.
        /// Buttons are tested in the order host-based, manual, unconfigure, and the method returns
        /// null if none is checked.
        /// </summary>
        public IWizardPage GetNextPage()
        {
            if (this.rbtnHBP.Checked)
            {
                Program.WizardFlow.Operation = WizardState.SelectedOperation.CCM_CONFIGURE;
                return (HBPPage.Me());
            }
            else if (this.rbtnManualConfig.Checked)
            {
                Program.WizardFlow.Operation = WizardState.SelectedOperation.USB_CONFIG;
                return (ManualUSBConfigData.Me());
            }
            else if (this.rbtnUnconfigure.Checked)
            {
                Program.WizardFlow.Operation = WizardState.SelectedOperation.CCM_UNCONFIGURE;
                return (UnconfigureDetails.Me());
            }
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
            return true;
        }

        public void SetPageFieldsEnabling()
        {
            // Each call clears WIPEncryptPassword and resets the working directory to the startup
            // folder, so relative paths resolve from there.
            Database.Me.WIPEncryptPassword = null;
            Environment.CurrentDirectory = Application.StartupPath;

            ((WizardForm)(this.Parent.Parent.Parent)).WizardBtnNextText = Localised.NEXT_;
            NextButtonClicked = false;

            if (Database.Me.AMTData.IsAMT)
            {
                if (Database.Me.AMTData.State == SystemData.ConfigurationState.POST_CONFIGURE)
                {
                    this.lblState.Text = Localised.AMTIsConfiguredOnThisSystem;
                }
                else
                {
                    this.lblState.Text = Localised.AMTIsSupportedOnThisSystemAndSystemIsNotCo;
                }

            }
            else
            {
                // On a system without AMT no text is set here, so the label keeps its resource
                // text and only turns red.
                this.lblState.ForeColor = System.Drawing.Color.Red;
            }

            // The system information button works only when AMT is present.
            amT_WideInnerButton1.Enabled = Database.Me.AMTData.IsAMT;
        }

        public bool Action(out string error)
        {
            error = String.Empty;
            return true;
        }

        /// <summary>
        /// Disposes and clears the shared instance under the lock, so the next Me() builds a new
        /// one and re-runs the constructor's checks and dialogs.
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
            return false;
        }

        /// <summary>
        /// Next is allowed only when AMT is present and an option is selected; host-based
        /// additionally needs local configuration or a TLS provisioning mode. For example,
        /// CanConfigureLocally false, ProvTLSMode NA and HBP checked gives false even though a
        /// button is checked.
        /// </summary>
        public bool ValidateData()
        {
            if (!Database.Me.AMTData.IsAMT)
            {
                return false;
            }
            else if (!Database.Me.AMTData.CanConfigureLocally                               //If we cannot locally configure
                  && Database.Me.AMTData.ProvTLSMode == SystemData.ProvisioningTLSMode.NA //and TLS/PKI provisioning is not setup
                  && this.rbtnHBP.Checked)                                                   //Don't allow HBP/network provisioning!
            {
                return false;
            }
            return (this.rbtnHBP.Checked || this.rbtnManualConfig.Checked || this.rbtnUnconfigure.Checked);
        }

        public string GetPageTitle()
        {
            return Localised.Configuration_Options;
        }

        /// <summary>
        /// The first call after SetPageFieldsEnabling returns false and every later call returns
        /// true.
        /// </summary>
        public bool NextButtonWasClicked()
        {
            var temp = NextButtonClicked;
            NextButtonClicked = true;
            return (temp);
        }

        /// <summary>
        /// Opens the system information dialog modally; the using block disposes it after it
        /// closes.
        /// </summary>
        private void amT_WideInnerButton1_Click_1(object sender, EventArgs e)
        {
            using (var systemInfo = new SystemInfo())
            {
                systemInfo.ShowDialog();
            }
        }

        public string HelpID
        {
            get
            {
                return "4510";
            }
        }

        /// <summary>
        /// Every control was created with components as its container, so disposing it releases
        /// them all.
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
        /// Texts, positions and sizes come from the resource file. rbtnHBP starts checked here, but
        /// on AMT systems the constructor then overrides that from AMTData.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new Container();
            ComponentResourceManager resources = new ComponentResourceManager(typeof(LocalOptionsPage));
            this.rbtnManualConfig = new AMT_RadioButton(this.components);
            this.rbtnHBP = new AMT_RadioButton(this.components);
            this.amT_Lable1 = new AMT_Lable(this.components);
            this.amT_Lable2 = new AMT_Lable(this.components);
            this.amT_WideInnerButton1 = new AMT_WideInnerButton(this.components);
            this.lblState = new AMT_Lable(this.components);
            this.amT_Lable3 = new AMT_Lable(this.components);
            this.rbtnUnconfigure = new AMT_RadioButton(this.components);
            this.lblUnconfigure = new AMT_Lable(this.components);
            this.SuspendLayout();
            // 
            // rbtnManualConfig
            // 
            resources.ApplyResources(this.rbtnManualConfig, "rbtnManualConfig");
            this.rbtnManualConfig.BackColor = System.Drawing.Color.White;
            this.rbtnManualConfig.Name = "rbtnManualConfig";
            this.rbtnManualConfig.UseVisualStyleBackColor = true;
            // 
            // rbtnHBP
            // 
            resources.ApplyResources(this.rbtnHBP, "rbtnHBP");
            this.rbtnHBP.BackColor = System.Drawing.Color.White;
            this.rbtnHBP.Checked = true;
            this.rbtnHBP.Name = "rbtnHBP";
            this.rbtnHBP.TabStop = true;
            this.rbtnHBP.UseVisualStyleBackColor = true;
            // 
            // amT_Lable1
            // 
            resources.ApplyResources(this.amT_Lable1, "amT_Lable1");
            this.amT_Lable1.BackColor = System.Drawing.Color.FromArgb(250, 249, 249);
            this.amT_Lable1.ForeColor = System.Drawing.Color.FromArgb(50, 50, 50);
            this.amT_Lable1.Name = "amT_Lable1";
            // 
            // amT_Lable2
            // 
            resources.ApplyResources(this.amT_Lable2, "amT_Lable2");
            this.amT_Lable2.BackColor = System.Drawing.Color.FromArgb(250, 249, 249);
            this.amT_Lable2.ForeColor = System.Drawing.Color.FromArgb(50, 50, 50);
            this.amT_Lable2.Name = "amT_Lable2";
            // 
            // amT_WideInnerButton1
            // 
            this.amT_WideInnerButton1.BackColor = System.Drawing.Color.White;
            resources.ApplyResources(this.amT_WideInnerButton1, "amT_WideInnerButton1");
            this.amT_WideInnerButton1.FlatAppearance.BorderSize = 0;
            this.amT_WideInnerButton1.FlatAppearance.MouseDownBackColor = System.Drawing.Color.White;
            this.amT_WideInnerButton1.FlatAppearance.MouseOverBackColor = System.Drawing.Color.White;
            this.amT_WideInnerButton1.ForeColor = System.Drawing.Color.FromArgb(0, 59, 108);
            this.amT_WideInnerButton1.Name = "amT_WideInnerButton1";
            this.amT_WideInnerButton1.UseVisualStyleBackColor = true;
            this.amT_WideInnerButton1.Click += new EventHandler(this.amT_WideInnerButton1_Click_1);
            // 
            // lblState
            // 
            this.lblState.BackColor = System.Drawing.Color.FromArgb(250, 249, 249);
            resources.ApplyResources(this.lblState, "lblState");
            this.lblState.Name = "lblState";
            // 
            // amT_Lable3
            // 
            resources.ApplyResources(this.amT_Lable3, "amT_Lable3");
            this.amT_Lable3.BackColor = System.Drawing.Color.FromArgb(250, 249, 249);
            this.amT_Lable3.Name = "amT_Lable3";
            // 
            // rbtnUnconfigure
            // 
            resources.ApplyResources(this.rbtnUnconfigure, "rbtnUnconfigure");
            this.rbtnUnconfigure.BackColor = System.Drawing.Color.White;
            this.rbtnUnconfigure.Name = "rbtnUnconfigure";
            this.rbtnUnconfigure.UseVisualStyleBackColor = true;
            // 
            // lblUnconfigure
            // 
            resources.ApplyResources(this.lblUnconfigure, "lblUnconfigure");
            this.lblUnconfigure.BackColor = System.Drawing.Color.FromArgb(250, 249, 249);
            this.lblUnconfigure.ForeColor = System.Drawing.Color.FromArgb(50, 50, 50);
            this.lblUnconfigure.Name = "lblUnconfigure";
            // 
            // LocalOptionsPage
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.FromArgb(250, 249, 249);
            this.Controls.Add(this.lblUnconfigure);
            this.Controls.Add(this.rbtnUnconfigure);
            this.Controls.Add(this.amT_Lable3);
            this.Controls.Add(this.lblState);
            this.Controls.Add(this.amT_WideInnerButton1);
            this.Controls.Add(this.amT_Lable2);
            this.Controls.Add(this.amT_Lable1);
            this.Controls.Add(this.rbtnManualConfig);
            this.Controls.Add(this.rbtnHBP);
            this.Name = "LocalOptionsPage";
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
