/*
 * A panel that shows one platform's stored details in read-only text boxes and offers links to its
 * profile, its logs and its discovery data. The constructor fills the fields from the Platform. It
 * hides the profile link when no one is logged in. It counts log entries that match a UUID filter
 * built by GetQuery to decide whether the log link or a no-logs label shows. The log link reuses
 * that filter to open a log viewer. InitializeComponent must run before any child control is
 * touched.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using AMT_SW_GUI;
using ScsStrings.Properties;
using SylaVex.Controls;
using SylaVex.DatabaseObjects;
using SylaVex.Model;
using SylaVex.Utils;

namespace Gui.Forms
{
    /// <summary>
    /// Platform item user controller.
    /// </summary>
    public class PlatformItemUserControl : UserControl
    {
        /// <summary>
        /// Kept so the discovery link can build its view model after construction.
        /// </summary>
        readonly Platform _platform;
        /// <summary>
        /// Set once in the constructor from the log count and checked again when the log link is
        /// clicked.
        /// </summary>
        bool hasLogs;

        private IContainer components;
        private TextBox lblTitle;
        private TextBox lblSku;
        private Label skuTitle;
        private TextBox lblVersion;
        private Label VersionTitle;
        private TextBox lblUUID;
        private TextBox lblAMTFqdn;
        private TextBox lblIP;
        private Label uuidTitle;
        private Label FQDNTitle;
        private Label IPTitle;
        private Label StatusTitle;
        private TextBox lblStatus;
        private Label confttimeTitle;
        private TextBox lblConfigTime;
        private TextBox lblConneTime;
        private Label conntimeTitle;
        private TextBox lblConnStatus;
        private Label connStatusTitle;
        private Label profileTitle;
        private AMT_LinkLable llblProfile;
        private AMT_LinkLable llblLog;
        private Label lblNoLogs;
        private AMT_LinkLable llblRcsData;
        private ToolTip toolTip1;

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="platform">Platform whose metadata is to be displayed</param>
        public PlatformItemUserControl(Platform platform)
        {
            _platform = platform;
            // With no platform the constructor stops before InitializeComponent, so the control
            // stays empty and components stays null.
            if (_platform == null)
                return;

            InitializeComponent();
            SuspendLayout();
            // The text starts as unknown and is replaced only when one of the two comparisons
            // below matches.
            string configStatusDescription = Localised.PLATFORM_STATUS_UNKNOWN;
            if( true == platform.IsConfigured)
                configStatusDescription = Localised.PLATFORM_STATUS_CONFIGURED;
            if (false == platform.IsConfigured)
                configStatusDescription = Localised.PLATFORM_STATUS_UNCONFIGURED;
            lblTitle.Text = string.Format(Localised.VALUE_IN_AND_BEFORE_PARENTHESIS, platform.AMTFQDN, configStatusDescription);
            lblUUID.Text = platform.UUID;
            lblAMTFqdn.Text = platform.AMTFQDN.ToLower();
            lblIP.Text = platform.AMTIPv4;
            lblVersion.Text = platform.Version;
            lblSku.Text = platform.SKU;
            lblStatus.Text = platform.ConfigStatusString;
            lblConfigTime.Text = platform.LastConfigureTime;
            lblConneTime.Text = platform.LastConnection;
            lblConnStatus.Text = platform.ConnectionStatus;
            if(WMIManager.EditorMeForStatus.LoggedIn)
            {
                llblProfile.Text = platform.ProfileName;
            }
            else
            {
                llblProfile.Visible = profileTitle.Visible = false;
            }

            uint logCount = 0;
            // GetQuery reads lblUUID.Text, so this call must come after the UUID box is filled
            // above.
            LogTableModel.GetLogsCount(GetQuery(), out logCount);
            
            // For an unsigned count, "less than 1" and "not 0" are exact opposites, so exactly one
            // of lblNoLogs and llblLog is visible.
            lblNoLogs.Visible = logCount < 1;

            hasLogs = llblLog.Visible = logCount != 0;

            llblRcsData.Visible = true;
            
            ResumeLayout();
        }

        private void llblProfile_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            //
            // Retrieve profile from Database by name from label.
            //
            foreach (WMIProfile wmiProfile in Database.Me.WMIProfiles)
            {
                // Matching is an exact string comparison against the displayed name, and the first
                // match wins; if no profile matches, the click does nothing.
                if( wmiProfile.Name == llblProfile.Text)
                {
                    using (ProfileViewer profileViewer = new ProfileViewer(wmiProfile))
                        profileViewer.ShowDialog();
                    break;
                }
            }
        }

        private void llblLog_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            // Guards against opening an empty viewer, because the flag reflects the count taken at
            // construction.
            if (!hasLogs)
            {
                return;
            }

            LogItemFilter filter = new LogItemFilter();
            filter.SQLFilter = GetQuery();

            using (OpLogsDGVViewer viewer = new OpLogsDGVViewer(filter))
            {
                viewer.ShowDialog();
            }
        }

        private string GetQuery()
        {
            Criteria uuidCriteria = new Criteria();
            uuidCriteria.Operator = Localised.STR_EQUALS;

            string sqlFilter = string.Empty;

            // An empty UUID yields an empty filter string, which the log count and the log viewer
            // receive unchanged.
            if (string.IsNullOrEmpty(lblUUID.Text))
            {
                return sqlFilter;
            }

            uuidCriteria.Field = Localised.UUID;
            uuidCriteria.Value = lblUUID.Text;

            // The single criterion has the form UUID equals the displayed value, and it is turned
            // into the SQL text used for logs.
            sqlFilter = SQLConverter.GetLogsSQLQueryString(uuidCriteria);

            return sqlFilter;
        }

        private void llblRcsData_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            var discoveryInfo = new Models.SolutionDiscoveryViewModel(_platform);
            var discoveryForm = new SolutionDiscoveryForm(discoveryInfo);
            discoveryForm.ShowDialog();
        }

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            // components can be null when the constructor returned early for a null platform.
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Creates every child control, applies their text and layout from the resources of this
        /// type, and wires the three link click handlers.
        /// </summary>
        private void InitializeComponent()
        {
            components = new Container();
            ComponentResourceManager resources = new ComponentResourceManager(typeof(PlatformItemUserControl));
            lblTitle = new TextBox();
            lblSku = new TextBox();
            skuTitle = new Label();
            lblVersion = new TextBox();
            VersionTitle = new Label();
            lblUUID = new TextBox();
            lblAMTFqdn = new TextBox();
            lblIP = new TextBox();
            uuidTitle = new Label();
            FQDNTitle = new Label();
            IPTitle = new Label();
            StatusTitle = new Label();
            lblStatus = new TextBox();
            confttimeTitle = new Label();
            lblConfigTime = new TextBox();
            lblConneTime = new TextBox();
            conntimeTitle = new Label();
            lblConnStatus = new TextBox();
            connStatusTitle = new Label();
            profileTitle = new Label();
            llblProfile = new AMT_LinkLable(components);
            llblLog = new AMT_LinkLable(components);
            lblNoLogs = new Label();
            llblRcsData = new AMT_LinkLable(components);
            toolTip1 = new ToolTip(components);
            SuspendLayout();
            // 
            // lblTitle
            // 
            lblTitle.BackColor = Color.FromArgb(250, 249, 249);
            lblTitle.BorderStyle = BorderStyle.None;
            resources.ApplyResources(lblTitle, "lblTitle");
            lblTitle.Name = "lblTitle";
            lblTitle.ReadOnly = true;
            // 
            // lblSku
            // 
            lblSku.BackColor = Color.FromArgb(250, 249, 249);
            lblSku.BorderStyle = BorderStyle.None;
            resources.ApplyResources(lblSku, "lblSku");
            lblSku.Name = "lblSku";
            lblSku.ReadOnly = true;
            // 
            // skuTitle
            // 
            resources.ApplyResources(skuTitle, "skuTitle");
            skuTitle.Name = "skuTitle";
            // 
            // lblVersion
            // 
            lblVersion.BackColor = Color.FromArgb(250, 249, 249);
            lblVersion.BorderStyle = BorderStyle.None;
            resources.ApplyResources(lblVersion, "lblVersion");
            lblVersion.Name = "lblVersion";
            lblVersion.ReadOnly = true;
            // 
            // VersionTitle
            // 
            resources.ApplyResources(VersionTitle, "VersionTitle");
            VersionTitle.Name = "VersionTitle";
            // 
            // lblUUID
            // 
            lblUUID.BackColor = Color.FromArgb(250, 249, 249);
            lblUUID.BorderStyle = BorderStyle.None;
            resources.ApplyResources(lblUUID, "lblUUID");
            lblUUID.Name = "lblUUID";
            lblUUID.ReadOnly = true;
            // 
            // lblAMTFqdn
            // 
            resources.ApplyResources(lblAMTFqdn, "lblAMTFqdn");
            lblAMTFqdn.Name = "lblAMTFqdn";
            // 
            // lblIP
            // 
            lblIP.BackColor = Color.FromArgb(250, 249, 249);
            lblIP.BorderStyle = BorderStyle.None;
            resources.ApplyResources(lblIP, "lblIP");
            lblIP.Name = "lblIP";
            lblIP.ReadOnly = true;
            // 
            // uuidTitle
            // 
            resources.ApplyResources(uuidTitle, "uuidTitle");
            uuidTitle.Name = "uuidTitle";
            // 
            // FQDNTitle
            // 
            resources.ApplyResources(FQDNTitle, "FQDNTitle");
            FQDNTitle.Name = "FQDNTitle";
            // 
            // IPTitle
            // 
            resources.ApplyResources(IPTitle, "IPTitle");
            IPTitle.Name = "IPTitle";
            // 
            // StatusTitle
            // 
            resources.ApplyResources(StatusTitle, "StatusTitle");
            StatusTitle.Name = "StatusTitle";
            // 
            // lblStatus
            // 
            lblStatus.BackColor = Color.FromArgb(250, 249, 249);
            lblStatus.BorderStyle = BorderStyle.None;
            resources.ApplyResources(lblStatus, "lblStatus");
            lblStatus.Name = "lblStatus";
            lblStatus.ReadOnly = true;
            // 
            // confttimeTitle
            // 
            resources.ApplyResources(confttimeTitle, "confttimeTitle");
            confttimeTitle.Name = "confttimeTitle";
            // 
            // lblConfigTime
            // 
            lblConfigTime.BackColor = Color.FromArgb(250, 249, 249);
            lblConfigTime.BorderStyle = BorderStyle.None;
            resources.ApplyResources(lblConfigTime, "lblConfigTime");
            lblConfigTime.Name = "lblConfigTime";
            lblConfigTime.ReadOnly = true;
            // 
            // lblConneTime
            // 
            lblConneTime.BackColor = Color.FromArgb(250, 249, 249);
            lblConneTime.BorderStyle = BorderStyle.None;
            resources.ApplyResources(lblConneTime, "lblConneTime");
            lblConneTime.Name = "lblConneTime";
            lblConneTime.ReadOnly = true;
            // 
            // conntimeTitle
            // 
            resources.ApplyResources(conntimeTitle, "conntimeTitle");
            conntimeTitle.Name = "conntimeTitle";
            // 
            // lblConnStatus
            // 
            lblConnStatus.BackColor = Color.FromArgb(250, 249, 249);
            lblConnStatus.BorderStyle = BorderStyle.None;
            resources.ApplyResources(lblConnStatus, "lblConnStatus");
            lblConnStatus.Name = "lblConnStatus";
            lblConnStatus.ReadOnly = true;
            // 
            // connStatusTitle
            // 
            resources.ApplyResources(connStatusTitle, "connStatusTitle");
            connStatusTitle.Name = "connStatusTitle";
            // 
            // profileTitle
            // 
            resources.ApplyResources(profileTitle, "profileTitle");
            profileTitle.Name = "profileTitle";
            // 
            // llblProfile
            // 
            resources.ApplyResources(llblProfile, "llblProfile");
            llblProfile.BackColor = Color.FromArgb(250, 249, 249);
            llblProfile.Name = "llblProfile";
            llblProfile.OverrideOnPaint = false;
            llblProfile.TabStop = true;
            llblProfile.LinkClicked += new LinkLabelLinkClickedEventHandler(llblProfile_LinkClicked);
            // 
            // llblLog
            // 
            resources.ApplyResources(llblLog, "llblLog");
            llblLog.BackColor = Color.FromArgb(250, 249, 249);
            llblLog.Name = "llblLog";
            llblLog.OverrideOnPaint = false;
            llblLog.TabStop = true;
            llblLog.LinkClicked += new LinkLabelLinkClickedEventHandler(llblLog_LinkClicked);
            // 
            // lblNoLogs
            // 
            resources.ApplyResources(lblNoLogs, "lblNoLogs");
            lblNoLogs.Name = "lblNoLogs";
            // 
            // llblRcsData
            // 
            resources.ApplyResources(llblRcsData, "llblRcsData");
            llblRcsData.BackColor = Color.FromArgb(250, 249, 249);
            llblRcsData.Name = "llblRcsData";
            llblRcsData.OverrideOnPaint = false;
            llblRcsData.TabStop = true;
            llblRcsData.LinkClicked += new LinkLabelLinkClickedEventHandler(llblRcsData_LinkClicked);
            // 
            // PlatformItemUserControl
            // 
            resources.ApplyResources(this, "$this");
            AutoScaleMode = AutoScaleMode.Font;
            BackColor = Color.FromArgb(250, 249, 249);
            Controls.Add(llblRcsData);
            Controls.Add(lblNoLogs);
            Controls.Add(llblLog);
            Controls.Add(llblProfile);
            Controls.Add(profileTitle);
            Controls.Add(lblConnStatus);
            Controls.Add(connStatusTitle);
            Controls.Add(lblConneTime);
            Controls.Add(conntimeTitle);
            Controls.Add(lblConfigTime);
            Controls.Add(confttimeTitle);
            Controls.Add(lblStatus);
            Controls.Add(StatusTitle);
            Controls.Add(uuidTitle);
            Controls.Add(FQDNTitle);
            Controls.Add(IPTitle);
            Controls.Add(lblSku);
            Controls.Add(skuTitle);
            Controls.Add(lblVersion);
            Controls.Add(VersionTitle);
            Controls.Add(lblUUID);
            Controls.Add(lblAMTFqdn);
            Controls.Add(lblIP);
            Controls.Add(lblTitle);
            DoubleBuffered = true;
            Name = "PlatformItemUserControl";
            ResumeLayout(false);
            PerformLayout();
        }
    }
}
