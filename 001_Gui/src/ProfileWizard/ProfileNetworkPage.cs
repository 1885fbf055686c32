/*
 * Wizard page that edits the network part of the work-in-progress profile in
 * Program.WizardFlow.WIPProfile: an ordered list of WiFi profiles, the selected 802.1x profile and
 * the EAC settings. Callers get the single page through Me(). Its constructor fills the controls
 * from the profile through SetData, and SetPageFieldsEnabling refreshes them later, because
 * settings made on other wizard pages decide which parts are usable. The grid is bound to
 * _wifiITProfileList, and GetData writes that list back into the profile, setting each entry's
 * Priority from its position; 802.1x choices and deletions go into the profile as they happen.
 * Nearly every edit handler ends in ValidateData, which recomputes _valid from the WiFi, 802.1x
 * and EAC checks and drives the wizard's Next button.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using AMT_SW_GUI;
using Gui.Forms;
using Gui.Utils;
using SylaVex;
using SylaVex.DatabaseObjects;
using SylaVex.Utils;
using ScsStrings.Properties;

namespace Gui.ProfileWizard
{
    public partial class ProfileNetworkPage : UserControl, IProfilePage
    {

        #region Singleton Pattern

        /// <summary>
        /// The single page. KillPage nulls it, and so does the Dispose override in the designer
        /// part, so the next Me() call builds a fresh page.
        /// </summary>
        private static ProfileNetworkPage _instance;

        private static readonly object SingletonLock = new object();

        /// <summary>
        /// Double-checked creation: the unlocked test is the fast path, and the ?? inside the lock
        /// re-tests so two threads cannot both construct a page.
        /// </summary>
        public static ProfileNetworkPage Me()
        {
            if (_instance != null)
                return _instance;

            lock (SingletonLock)
            {
                return _instance ?? (_instance = new ProfileNetworkPage());
            }
        }

        /// <summary>
        /// Dispose sets _instance to null itself (see the designer part), so this method does not
        /// clear it and a later Me() still gets a new page.
        /// </summary>
        public static void DisposeMe()
        {
            if (_instance == null)
                return;
            lock (SingletonLock)
            {
                if (_instance != null)
                    _instance.Dispose();
            }
        }
        #endregion

        #region DATA_MEMBERS

        /// <summary>
        /// Result of the last ValidateData. It is kept between calls so ValidateData can tell when
        /// validity flips and notify the wizard form.
        /// </summary>
        private bool _valid = true;

        /// <summary>
        /// When false, an invalid page still enables Next and its labels stay black. AttemptToLeave
        /// sets it, and SetPageFieldsEnabling sets it whenever the profile is currently not Valid.
        /// </summary>
        private bool _liveValidation;

        /// <summary>
        /// Callback handed to WiFiProfileForm; the page passes UpdateAllWiFisWith802, so an 802.1x
        /// profile changed from inside the WiFi dialog is rewired into every WiFi entry that names
        /// it.
        /// </summary>
        public delegate void _802UpdaterFunc(string oldName, Ieee8021xProfile p802);

        /// <summary>
        /// True when at least one listed WiFi profile has UsePassphrase set.
        /// </summary>
        public bool Has802
        {
            get { return _wifiITProfileList.Any(wifi => wifi.UsePassphrase); }
        }

        //the following should be used to coordinate the Add / Edit name restriction
        private List<string> GetWiFiNames()
        {
            // Snapshot of the names currently listed, passed to WiFiProfileForm. When editing, it
            // includes the edited profile's own name.
            var names = new List<string>();
            foreach (WiFiProfile wifi in _wifiITProfileList)
            {
                names.Add(wifi.Name);
            }
            return names;
        }
        #endregion

        #region Constructor & destructor
        /// <summary>
        /// Order matters: controls must exist before SetData reads them. The default radio choice
        /// set here can be overridden by SetData. Button states are computed only after SetData has
        /// filled the grid.
        /// </summary>
        protected ProfileNetworkPage()
        {
            InitializeComponent();
            rbtnProfileWifi.Checked = true;
            SetData();
            SetListBoxButtonsStatus();
            Fill8021XComboBox();

        }
        #endregion

        #region IProfilePage Members
        /// <summary>
        /// Unlike DisposeMe, this also sets _instance to null explicitly under the lock.
        /// </summary>
        public void KillPage()
        {
            lock (SingletonLock)
            {
                if (_instance != null)
                    _instance.Dispose();
                _instance = null;
            }
        }

        /// <summary>
        /// Grid data source whose order is the priority order: index 0 becomes Priority 0 in
        /// GetData. Up/Down swap entries here, and Edit rebuilds it.
        /// </summary>
        private readonly BindingList<WiFiProfile> _wifiITProfileList = new BindingList<WiFiProfile>();

        public string GetPageTitle()
        {
            // The localised header is a format string; the network title is placed into its first
            // argument.
            return string.Format(Localised.PROFILE_OPTIONAL_TITLE_HEADER, Localised.PROFILE_NETWORK_TITLE);

        }

        /// <summary>
        /// The connectionless option needs all of the following: WiFi enabled and not third party,
        /// no WiFi profiles listed, and domains either enabled or third party. Example: one listed
        /// profile leaves it disabled even when domains are enabled.
        /// </summary>
        private void SetProfilessWiFiEnabledOrDisabled()
        {
            bool wifiEnabled = Program.WizardFlow.WIPProfile.WiFiEnabled && !Program.WizardFlow.WIPProfile.WiFi3rdParty;
            bool haveProfiles = WiFiDGV.RowCount > 0;

            rbtnProfilessWifi.Enabled = wifiEnabled && !haveProfiles
                && (Program.WizardFlow.WIPProfile.DomainEnabled || Program.WizardFlow.WIPProfile.Domain3rdParty);
        }

        //this is very similar what "Set Data" is doing, but Set Data is called only for init
        //since the page can have states changed in other pages, we need to "refresh" in between
        public void SetPageFieldsEnabling()
        {
            // Throughout this page a feature counts as on only when it is enabled and not marked
            // third party.
            bool wifiEnabled = Program.WizardFlow.WIPProfile.WiFiEnabled && !Program.WizardFlow.WIPProfile.WiFi3rdParty;
            WiFiDGV.Enabled = wifiEnabled;

            scS_Lable3.Visible = !wifiEnabled;
            rbtnProfileWifi.Enabled = wifiEnabled;
            if (wifiEnabled)
            {
                // Which instruction text is shown depends on whether AD integration is usable
                // here, that is, enabled and not third party.
                if (!Program.WizardFlow.WIPProfile.ADIntegrationEnabled || Program.WizardFlow.WIPProfile.ADIntegration3rdParty)
                {
                    NetworkNotifications.SetError(rbtnProfileWifi, Localised.WIFI_INSTRUCTIONS_NO_AD);
                }
                else
                {
                    NetworkNotifications.SetError(rbtnProfileWifi, Localised.WIFI_INSTRUCTIONS);
                }
            }
            else
            {
                // An empty string removes the ErrorProvider icon from the control.
                NetworkNotifications.SetError(rbtnProfileWifi, string.Empty);
            }


            bool haveProfiles = WiFiDGV.RowCount > 0;

            SetProfilessWiFiEnabledOrDisabled();

            chbxWifiSync.Enabled = wifiEnabled;
            // Waking WiFi in Sx is offered unless the page's own power policy is S0_ONLY. A
            // third-party power setting or a missing policy leaves it available.
            chbxEnableWirelessInSx.Enabled = wifiEnabled && (Program.WizardFlow.WIPProfile.Power3rdParty || Program.WizardFlow.WIPProfile.PowerPolicy == null || Program.WizardFlow.WIPProfile.PowerPolicy.policy != (int)PlatformPowerState.S0_ONLY);

            // Chained assignment sets all three buttons to wifiEnabled. When WiFi is on,
            // SetListBoxButtonsStatus below refines them by selection.
            btnWiFiAdd.Enabled
                = btnWiFiDelete.Enabled
                  = btnWiFiEdit.Enabled = wifiEnabled;

            if (wifiEnabled)
            {
                // Restores the stored Sx flag only while the box is enabled, so a box disabled by
                // the power policy shows unchecked.
                chbxEnableWirelessInSx.Checked = chbxEnableWirelessInSx.Enabled && Program.WizardFlow.WIPProfile.WiFiEnabledInSx;

                // The grid's image columns switch between the normal and the Disabled* image
                // properties of WiFiProfile to match whether WiFi is usable.
                WiFiDGV.Columns[1].DataPropertyName = "AuthenticationImage";
                WiFiDGV.Columns[2].DataPropertyName = "EACCompatabilityImage";
                NetworkNotifications.SetError(chbxEnableWirelessInSx, !chbxEnableWirelessInSx.Enabled ? Localised.ProfileNetworkPage_Power_in_Sx : string.Empty);
            }
            else
            {
                NetworkNotifications.SetError(chbxEnableWirelessInSx, string.Empty);
                WiFiDGV.Columns[1].DataPropertyName = "DisabledAuthenticationImage";
                WiFiDGV.Columns[2].DataPropertyName = "DisabledEACCompatabilityImage";
            }

            DownURL.Enabled = wifiEnabled;
            UpURL.Enabled = wifiEnabled;
            if (wifiEnabled)
            {
                // Replaces the blanket enabling above with selection-based states (row count,
                // selected rows, first or last row).
                SetListBoxButtonsStatus();
            }

            bool _8021xEnabled = Program.WizardFlow.WIPProfile._8021xEnabled && !Program.WizardFlow.WIPProfile._8021x3rdParty;

            label20.Enabled = _8021xProfilesList.Enabled = btn802Add.Enabled = btn802Advanced.Enabled = _8021xEnabled;
            // Edit needs the current combo selection to be exactly an Ieee8021xProfile, not merely
            // a non-null item.
            btn802Edit.Enabled = _8021xEnabled && _8021xProfilesList.SelectedItem != null && _8021xProfilesList.SelectedItem.GetType() == typeof(Ieee8021xProfile);
            scS_Lable2.Visible = !_8021xEnabled;
            // Cleared first so stale text does not stay when 802.1x is off; set802EACText refills
            // it only when 802.1x is on.
            lbl802EACComp.Text = "";

            if (_8021xEnabled)
            {
                set802EACText();
            }

            // Connectionless stays checked only if it is still enabled, and the profile-list radio
            // is set to the opposite value, so exactly one of the two ends checked.
            rbtnProfilessWifi.Checked = rbtnProfilessWifi.Checked && rbtnProfilessWifi.Enabled;
            rbtnProfileWifi.Checked = !rbtnProfilessWifi.Checked;

            // Called directly with null arguments because the handler ignores them; it sets or
            // clears the explanation icon beside the connectionless option.
            WiFiConnectionlessCheckbox_EnabledChanged(null, null); //this sets the error provider

            // When EAC is off the status label is reset to neutral text. Otherwise
            // EACControlsEnabled works out both the button state and the status message.
            bool _eacEnabled = Program.WizardFlow.WIPProfile.EacEnabled && !Program.WizardFlow.WIPProfile.Eac3rdParty;

            btnConfigureEAC.Enabled = _eacEnabled;
            if (!_eacEnabled)
            {
                lblEACStatus.Text = Localised.MSG_EAC_NOT_SELECTED;
                lblEACStatus.ForeColor = SystemColors.ControlText;
            }
            else
            {
                EACControlsEnabled();
            }

            _liveValidation = !Program.WizardFlow.WIPProfile.Valid; //validity can change from other pages
        }

        /// <summary>
        /// Shows the EAC compatibility of the chosen 802.1x protocol, using
        /// ProtocolDesc.EACSupport: NAP, ALL, or anything else reported as none. The label is
        /// hidden when there is no 802.1x profile or EAC is off.
        /// </summary>
        private void set802EACText()
        {
            if (Program.WizardFlow.WIPProfile._8021xProfile != null && Program.WizardFlow.WIPProfile.EacEnabled)
            {
                lbl802EACComp.Visible = true;
                Ieee8021xProfile.ProtocolDesc desc = new Ieee8021xProfile.ProtocolDesc(Program.WizardFlow.WIPProfile._8021xProfile.Protocol);
                if (desc.EACSupport == Ieee8021xProfile.ProtocolDesc.EACType.NAP)
                {
                    lbl802EACComp.Text = String.Format(Localised.EAC_802_COMPATABILITY, Localised.EAC_COMPATABILITY_NAP);
                }
                else if (desc.EACSupport == Ieee8021xProfile.ProtocolDesc.EACType.ALL)
                {
                    lbl802EACComp.Text = String.Format(Localised.EAC_802_COMPATABILITY, Localised.EAC_COMPATABILITY_ALL);
                }
                else
                {
                    lbl802EACComp.Text = String.Format(Localised.EAC_802_COMPATABILITY, Localised.EAC_COMPATABILITY_NONE);
                }
            }
            else
            {
                lbl802EACComp.Visible = false;
            }
        }

        /// <summary>
        /// Fixed wizard order: the General page follows this one and the TLS page precedes it.
        /// </summary>
        public IProfilePage GetNextPage(bool isNew)
        {
            return ProfileGeneralPage.Me(isNew);
        }

        public IProfilePage GetPreviousPage(bool isNew)
        {
            return ProfileTlsPage.Me();
        }

        /// <summary>
        /// The page takes part in the wizard when any one of WiFi, 802.1x or EAC is enabled and not
        /// third party. Each &amp;&amp; pair binds before the ||.
        /// </summary>
        public bool IsEnabled()
        {
            return Program.WizardFlow.WIPProfile.WiFiEnabled && !Program.WizardFlow.WIPProfile.WiFi3rdParty ||
                   Program.WizardFlow.WIPProfile._8021xEnabled && !Program.WizardFlow.WIPProfile._8021x3rdParty ||
                   Program.WizardFlow.WIPProfile.EacEnabled && !Program.WizardFlow.WIPProfile.Eac3rdParty;
        }

        /// <summary>
        /// The host chain is assumed to be Parent.Parent of type ProfileWizardForm. Returns null
        /// while the page is not hosted.
        /// </summary>
        public AMT_BlueLinkLable GetConnectedLinkLabel()
        {
            if(Parent != null)
                return ((ProfileWizardForm) Parent.Parent).GetNetworkLink;
            return null;
        }

        /// <summary>
        /// Initial fill from the profile. SetPageFieldsEnabling handles the refreshes done later.
        /// </summary>
        public void SetData()
        {
            bool wifiEnabled = Program.WizardFlow.WIPProfile.WiFiEnabled && !Program.WizardFlow.WIPProfile.WiFi3rdParty;
            bool haveProfiles = WiFiDGV.RowCount > 0;

            SetProfilessWiFiEnabledOrDisabled();

            // The stored connectionless choice takes effect only if
            // SetProfilessWiFiEnabledOrDisabled, just above, left the option enabled.
            rbtnProfilessWifi.Checked = Program.WizardFlow.WIPProfile.WiFiConnectionless && rbtnProfilessWifi.Enabled;
            chbxWifiSync.Checked = Program.WizardFlow.WIPProfile.SynchWiFi;

            chbxEnableWirelessInSx.Enabled = wifiEnabled && (Program.WizardFlow.WIPProfile.Power3rdParty || Program.WizardFlow.WIPProfile.PowerPolicy == null || Program.WizardFlow.WIPProfile.PowerPolicy.policy != (int)PlatformPowerState.S0_ONLY);

            chbxEnableWirelessInSx.Checked = chbxEnableWirelessInSx.Enabled && Program.WizardFlow.WIPProfile.WiFiEnabledInSx;
            // Unlike in SetPageFieldsEnabling, the power-policy notice is shown here only when
            // WiFi itself is usable.
            NetworkNotifications.SetError(chbxEnableWirelessInSx, !chbxEnableWirelessInSx.Enabled && wifiEnabled ? Localised.ProfileNetworkPage_Power_in_Sx : string.Empty);

            // Fills the grid before ValidateData, because the WiFi check reads WiFiDGV.RowCount.
            FillWiFiProfilesListBox();

            
            ValidateData();
        }

        /// <summary>
        /// Writes the page back into the profile and returns true on every path. The ValidateData
        /// call refreshes _valid and the Next button; it does not decide the return value.
        /// </summary>
        public bool GetData()
        {
            ValidateData();

            // With both 802.1x and WiFi disabled, the profile's selected 802.1x profile is
            // dropped.
            if (!Program.WizardFlow.WIPProfile._8021xEnabled && !Program.WizardFlow.WIPProfile.WiFiEnabled)
                Program.WizardFlow.WIPProfile._8021xProfile = null;

            // With WiFi disabled, the remaining WiFi settings in the profile are left as they
            // were.
            if (!Program.WizardFlow.WIPProfile.WiFiEnabled)
                return true;

            // Written only while the box is enabled, so a stored Sx value survives while the power
            // policy keeps the box disabled.
            if (chbxEnableWirelessInSx.Enabled)
                Program.WizardFlow.WIPProfile.WiFiEnabledInSx = chbxEnableWirelessInSx.Checked;
            Program.WizardFlow.WIPProfile.SynchWiFi = chbxWifiSync.Checked;
            Program.WizardFlow.WIPProfile.WiFiConnectionless = rbtnProfilessWifi.Checked;
            // Rebuilt from scratch. With connectionless checked, the list stays empty.
            Program.WizardFlow.WIPProfile.WiFiProfiles.Clear();

            // Priority counter: grid rows A, B, C get priorities 0, 1 and 2.
            uint i= 0;
            if (!rbtnProfilessWifi.Checked)
            {
                //set priority
                foreach (WiFiProfile wifi in _wifiITProfileList)
                {
                    //cloning:
                    var wifiprofile = new WiFiProfile();
                    // The profile receives a new WiFiProfile filled through Clone, not the grid's
                    // entry object.
                    wifiprofile.Clone(wifi);

                    wifiprofile.Priority = i++;

                    Program.WizardFlow.WIPProfile.WiFiProfiles.Add(wifiprofile);
                }
            }
            return true;
        }

        /// <summary>
        /// ORs together the EAC vendor support (NAC, NAP) of the selected 802.1x profile, when
        /// 802.1x is on, and of every listed WiFi entry that uses 802.1x. If either 802.1x or WiFi
        /// is third party, both come back true. Example: the 802.1x profile gives nac=true,
        /// nap=false and a WiFi entry gives nap=true, so the result is both true and the loop
        /// stops.
        /// </summary>
        private void WhichEACEnabled(ref bool nac, ref bool nap)
        {
            //check table to see if we can have EAC support for either our 802 profile or any of our wifi profiles
            nac = false;
            nap = false;

            if (Program.WizardFlow.WIPProfile._8021x3rdParty || Program.WizardFlow.WIPProfile.WiFi3rdParty)
            {
                nac = nap = true;
                return;
            }

            //first check 802
            if (Program.WizardFlow.WIPProfile._8021xProfile != null && Program.WizardFlow.WIPProfile._8021xEnabled)
            {
                Program.WizardFlow.WIPProfile._8021xProfile.GetEACVendor(out nac,out nap);
                // Once both flags are true, the WiFi entries cannot change the result, so they are
                // skipped.
                if (nac & nap)
                {
                    return;
                }
            }

            if (Program.WizardFlow.WIPProfile.WiFiEnabled)
            {
                //okay, check wifi - we can break early if we set both to true - we don't need to check for more
                foreach (WiFiProfile wifi in _wifiITProfileList)
                {
                    // Passphrase entries and entries without an 802.1x profile add no EAC support.
                    if (wifi.WiFi8021xProfile != null && !wifi.UsePassphrase)
                    {
                        bool wifiNac, wifiNap;
                        wifi.WiFi8021xProfile.GetEACVendor(out wifiNac, out wifiNap);
                        nac |= wifiNac;
                        nap |= wifiNap;
                        if (nac & nap)
                        {
                            return;
                        }
                    }
                }
            }
        }


        /// <summary>
        /// Sets the Configure EAC button and the status label. The checks run in priority order and
        /// each one returns, so only the first matching message shows: NAC requested but
        /// unsupported; no vendor support at all; certificate, hash or NAC/NAP choice missing; and
        /// finally the result of EACConfigureForm's own validation.
        /// </summary>
        private void EACControlsEnabled()
        {
            bool nac = false;
            bool nap = false;
            WhichEACEnabled(ref nac, ref nap);

            // | binds tighter than &&, so the button needs at least one vendor and EAC enabled.
            btnConfigureEAC.Enabled = nac | nap && Program.WizardFlow.WIPProfile.EacEnabled;
            if (Program.WizardFlow.WIPProfile.EacEnabled && Program.WizardFlow.WIPProfile.NAC && !nac)
            {
                lblEACStatus.Text = Localised.MSG_EAC_NAC_NOT_POSSIBLE;
                lblEACStatus.ForeColor = Color.Red;
                return;
            }
            if(Program.WizardFlow.WIPProfile.EacEnabled && !btnConfigureEAC.Enabled)
            {
                lblEACStatus.Text = Localised.MSG_EAC_NOT_POSSIBLE;
                lblEACStatus.ForeColor = Color.Red;
                return;
            }
            if (Program.WizardFlow.WIPProfile.EacEnabled && (Program.WizardFlow.WIPProfile.EacCert.CA == null || string.IsNullOrEmpty(Program.WizardFlow.WIPProfile.EacCert.FullName) ||
                 Program.WizardFlow.WIPProfile.EAC_SHA == Profile.EACSha.NONE || (!Program.WizardFlow.WIPProfile.NAC && !Program.WizardFlow.WIPProfile.NAP)))
            {
                lblEACStatus.Text = Localised.MSG_EAC_NOT_SET;
                lblEACStatus.ForeColor = Color.Red;
                return;
            }
            if (Program.WizardFlow.WIPProfile.EacEnabled)
            {
                // The form is created only to run its ValidateData and is never shown. The using
                // block disposes it.
                using (EACConfigureForm form = new EACConfigureForm(nac, nap))
                {
                    if (form.ValidateData())
                    {
                        lblEACStatus.Text = Localised.MSG_EAC_GOOD;
                        lblEACStatus.ForeColor = SystemColors.ControlText;
                    }
                    else
                    {
                        lblEACStatus.Text = Localised.MSG_EAC_NOT_SET;
                        lblEACStatus.ForeColor = Color.Red;
                    }
                }
            }
        }

        /// <summary>
        /// Called when the user tries to leave. From here on an invalid page blocks Next and shows
        /// red labels.
        /// </summary>
        public void AttemptToLeave()
        {
            _liveValidation = true;
        }

        /// <summary>
        /// Starts from valid, and each sub-check can only clear _valid, so the page is valid only
        /// if all three pass.
        /// </summary>
        public bool ValidateData()
        {
            bool pastValid = _valid;
            _valid = true;

            ValidateWiFis();

            Validate802();

            ValidateEAC();

            // The Next button and the last-valid-page marker are touched only while the page is
            // hosted and visible. SetLastValidPage is called only when validity has changed since
            // the previous call.
            if (Parent != null && Visible)
            {
                ((ProfileWizardForm)Parent.Parent).WizardNextEnabled = _valid || !_liveValidation;
                if (_valid != pastValid)
                    ((ProfileWizardForm)Parent.Parent).SetLastValidPage();
            }
            // Warning when the list holds MAX_WIFI_IT_PROFILES_ME9 (7) or more entries. Example: 7
            // entries show it, 6 do not.
            TooManyWiFiME9Error.SetError(btnWiFiAdd, _wifiITProfileList.Count >= MAX_WIFI_IT_PROFILES_ME9 ? Localised.WRN_WIFI_PROFILE_MAX_ME9 : string.Empty);

            // Two providers can put icons on btnWiFiAdd; the different paddings keep the icons
            // apart.
            TooManyWiFiME9Error.SetIconPadding(btnWiFiAdd, 4);
            NetworkNotifications.SetIconPadding(btnWiFiAdd, 20);
            return _valid;
        }

        private void ValidateEAC()
        {
            bool nac = false, nap = false;
            WhichEACEnabled(ref nac, ref nap);

            // The profile asks for NAC or NAP while none of the current profiles supports it. This
            // counts as invalid only while EAC is enabled.
            if ( (!nac && Program.WizardFlow.WIPProfile.NAC) || (!nap && Program.WizardFlow.WIPProfile.NAP))
            {
                //we set NAC/NAP if we had previously enabled vendor, then disabled the wifi.  SOMETHING is WRONG
                //if we did have a valid profile and EAC, to get here we must have clicked through EAC.  okay, what is valid?
                if (Program.WizardFlow.WIPProfile.EacEnabled)
                    _valid = false;
            }

            if (!Program.WizardFlow.WIPProfile.NAC && !Program.WizardFlow.WIPProfile.NAP && Program.WizardFlow.WIPProfile.EacEnabled)
            {
                _valid = false; //EAC is enabled, but no NAP and no NAC!
            }

            // The full EAC settings check comes from EACConfigureForm's ValidateData, given the
            // vendor support just computed.
            if (Program.WizardFlow.WIPProfile.EacEnabled )
            {
                using (EACConfigureForm form = new EACConfigureForm(nac, nap))
                {
                    if (!form.ValidateData())
                        _valid = false;
                }
            }
        }

        /// <summary>
        /// A missing or invalid 802.1x selection matters only while btn802Advanced is enabled,
        /// which SetPageFieldsEnabling ties to 802.1x being on and not third party. The cast
        /// expects every combo item to be an Ieee8021xProfile.
        /// </summary>
        private void Validate802()
        {
            if (_8021xProfilesList.SelectedItem == null || !((Ieee8021xProfile) _8021xProfilesList.SelectedItem).Valid)
            {
                if (btn802Advanced.Enabled) //if we aren't valid, yet we are supposed to be, we need to flag an invalid page
                {
                    _valid = false;
                    // _valid was just set to false, so the label turns red exactly when live
                    // validation is on.
                    label20.ForeColor = _valid || !_liveValidation ? SystemColors.ControlText : Color.Red;
                    return;
                }
            }
            label20.ForeColor = SystemColors.ControlText;
        }

        /// <summary>
        /// Each entry that does not use a passphrase needs a valid 802.1x profile and usable AD
        /// integration (enabled, not third party). One failing entry makes the whole check fail.
        /// </summary>
        private void ValidateWiFis()
        {
            bool wifiValid = true;

            foreach (WiFiProfile wifi in _wifiITProfileList)
            {
                if (!wifi.UsePassphrase)
                {
                    if (!wifi.WiFi8021xProfile.Valid)
                        wifiValid = false;
                    else if (!Program.WizardFlow.WIPProfile.ADIntegrationEnabled || Program.WizardFlow.WIPProfile.ADIntegration3rdParty)
                        wifiValid = false;
                }
            }

            // && binds before ||. With WiFi enabled, an empty list is invalid unless sync or
            // connectionless is checked; failing entries are invalid regardless.
            if (WiFiDGV.RowCount == 0 && !chbxWifiSync.Checked && !rbtnProfilessWifi.Checked && Program.WizardFlow.WIPProfile.WiFiEnabled ||
                !wifiValid)
            {
                _valid = false;
                rbtnProfileWifi.ForeColor = _valid || !_liveValidation ? SystemColors.ControlText : Color.Red;
                return;
            }
            rbtnProfileWifi.ForeColor = SystemColors.ControlText;
        }

        #endregion

        #region WiFi Profiles - event handlers

        /// <summary>
        /// A new profile is appended at the end, so it gets the lowest priority. The form is told
        /// when the list already holds 7 or more entries.
        /// </summary>
        private void NewWifiProfile_Click(object sender, EventArgs e)
        {
            _802UpdaterFunc updateWork = UpdateAllWiFisWith802;

            using (WiFiProfileForm wifiForm = new WiFiProfileForm(new WiFiProfile(), true, updateWork, _wifiITProfileList.Count >= MAX_WIFI_IT_PROFILES_ME9, GetWiFiNames()))
            {
                if (wifiForm.ShowDialog() != DialogResult.OK)
                    return;

                _wifiITProfileList.Add(wifiForm.WiFiProfile);
                ValidateData();
                WiFiDGV.Refresh();
                SetListBoxButtonsStatus();
                Fill8021XComboBox();
                EACControlsEnabled();
            }
        }

        /// <summary>
        /// Loads the profile's WiFi profiles in ascending Priority order. Example: stored
        /// priorities 2, 0, 1 are shown as the entries with 0, 1, 2. If the profile has no list,
        /// the method returns before any binding is set up.
        /// </summary>
        private void FillWiFiProfilesListBox()
        {
            _wifiITProfileList.Clear();
            if (Program.WizardFlow.WIPProfile.WiFiProfiles == null)
                return;
            foreach (WiFiProfile wifi in Program.WizardFlow.WIPProfile.WiFiProfiles.OrderBy(w => w.Priority))
            {
                _wifiITProfileList.Add(wifi);
            }
            // With auto-generation off, the grid keeps the three designer columns, and only their
            // bound property names are set here.
            WiFiDGV.AutoGenerateColumns = false;
            WiFiDGV.DataSource = new BindingSource(_wifiITProfileList,"");
            WiFiDGV.Columns[0].AutoSizeMode = DataGridViewAutoSizeColumnMode.Fill;
            WiFiDGV.Columns[0].DataPropertyName = "Name";
            WiFiDGV.Columns[1].DataPropertyName = "AuthenticationImage";
            WiFiDGV.Columns[2].DataPropertyName = "EACCompatabilityImage";
            WiFiDGV.CellToolTipTextNeeded += WiFiDGV_CellToolTipTextNeeded;
        }

        /// <summary>
        /// Column 1 shows the authentication mode (passphrase, or the 802.1x profile's name).
        /// Column 2 shows EAC compatibility, with the same three cases as set802EACText. The header
        /// row (index -1) gets no tooltip.
        /// </summary>
        void WiFiDGV_CellToolTipTextNeeded(object sender, DataGridViewCellToolTipTextNeededEventArgs e)
        {
            if (e.ColumnIndex == 1 && e.RowIndex >= 0) //auth mode
            {
                var row = (WiFiProfile)WiFiDGV.Rows[e.RowIndex].DataBoundItem;
                e.ToolTipText = row.UsePassphrase 
                    ? Localised.PASSPHRASE 
                    : row.WiFi8021xProfile.Name;

            }
            else if (e.ColumnIndex == 2 && e.RowIndex >= 0) //eac
            {
                var row = (WiFiProfile) WiFiDGV.Rows[e.RowIndex].DataBoundItem;
                if (row.UsePassphrase)
                    e.ToolTipText = Localised.EAC_COMPATABILITY_NONE;
                else if(row.WiFi8021xProfile != null)
                {
                    Ieee8021xProfile.ProtocolDesc desc = new Ieee8021xProfile.ProtocolDesc(row.WiFi8021xProfile.Protocol);
                    if (desc.EACSupport == Ieee8021xProfile.ProtocolDesc.EACType.NAP)
                    {
                        e.ToolTipText = Localised.EAC_COMPATABILITY_NAP;
                    }
                    else if (desc.EACSupport == Ieee8021xProfile.ProtocolDesc.EACType.ALL)
                    {
                        e.ToolTipText = Localised.EAC_COMPATABILITY_ALL;
                    }
                    else
                    {
                        e.ToolTipText = Localised.EAC_COMPATABILITY_NONE;
                    }
                }
            }
        }
        /// <summary>
        /// Profile editing is possible only while the grid is enabled and the profile-list option,
        /// not connectionless, is chosen.
        /// </summary>
        bool WiFiProfilesEditorEnabled
        {
            get { return WiFiDGV.Enabled && rbtnProfileWifi.Checked; }
        }

        /// <summary>
        /// Add is limited by MAX_WIFI_IT_PROFILES_ME8 (15) rows. Edit needs exactly one selected
        /// row and Delete needs any. Up is blocked on the first row and Down on the last. Example:
        /// 3 rows with row 2 selected enables Up and disables Down, because 2 &lt; 2 is false.
        /// </summary>
        private void SetListBoxButtonsStatus()
        {
            btnWiFiAdd.Enabled = WiFiProfilesEditorEnabled && (WiFiDGV.RowCount < MAX_WIFI_IT_PROFILES_ME8);
            btnWiFiEdit.Enabled = WiFiProfilesEditorEnabled && (WiFiDGV.SelectedRows.Count == 1);
            btnWiFiDelete.Enabled = WiFiProfilesEditorEnabled && (WiFiDGV.SelectedRows.Count > 0);
            UpURL.Enabled = WiFiProfilesEditorEnabled && WiFiDGV.SelectedRows.Count == 1 && WiFiDGV.SelectedRows[0].Index > 0;
            DownURL.Enabled = WiFiProfilesEditorEnabled && WiFiDGV.SelectedRows.Count == 1 && WiFiDGV.SelectedRows[WiFiDGV.SelectedRows.Count - 1].Index < _wifiITProfileList.Count - 1;

            // The MAX_WIFI notice appears whenever Add is disabled, including when it is disabled
            // because editing is off rather than because the list is full.
            NetworkNotifications.SetError(btnWiFiAdd, btnWiFiAdd.Enabled ? string.Empty : Localised.MAX_WIFI);
        }

        private void WiFiProfilesListBox_SelectedIndexChanged()
        {
            SetListBoxButtonsStatus();
        }

        /// <summary>
        /// Switching between connectionless and the profile list changes the editing buttons,
        /// validity and EAC availability.
        /// </summary>
        private void WiFiConnectionlessCheckbox_CheckedChanged(object sender, EventArgs e)
        {
            SetListBoxButtonsStatus();
            ValidateData();
            EACControlsEnabled();
        }

        ///<summary>Move the selected profile up the list according to priority</summary>
        private void UpURL_Click(object sender, EventArgs e)
        {
            // Swaps the entry with its predecessor. Up is enabled only when the index is above 0,
            // so index - 1 exists. The moved row is then reselected so the next click keeps moving
            // the same profile.
            int index = WiFiDGV.SelectedRows[0].Index;
            WiFiProfile wifi = _wifiITProfileList[index];
            _wifiITProfileList[index] = _wifiITProfileList[index - 1];
            _wifiITProfileList[index - 1] = wifi;
            WiFiDGV.ClearSelection();
            WiFiDGV.Rows[index - 1].Selected = true;
            autoScroll(-1);
        }

        /// <summary>Move the selected profile down the list according to priority</summary>
        private void DownURL_Click(object sender, EventArgs e)
        {
            // Mirror of UpURL_Click. Down is enabled only below the last index, so index + 1
            // exists.
            int index = WiFiDGV.SelectedRows[0].Index;
            WiFiProfile wifi = _wifiITProfileList[index];
            _wifiITProfileList[index] = _wifiITProfileList[index + 1];
            _wifiITProfileList[index + 1] = wifi;
            WiFiDGV.ClearSelection();
            WiFiDGV.Rows[index + 1].Selected = true;
            autoScroll(1);
        }

        //we want to double check to make sure the scroll bar is showing, and if it is we want to make sure we have an index to jump to
        //due to odd reordering of the objects (rows are automatically removed by their index available)
        //we have to treat one case where dir == 1 && displayed == -1 => this is CORRECT away zero
        //we want to not change the displayed state when dir = -1 and displayed == 0 => this is correct behavior

        private void autoScroll(int dir)
        {
            //we to make sure that the datagridview is visible
            if (!WiFiDGV.Visible)
                return;

            //enumerate the controls in the datagrid view
            foreach (Control c in WiFiDGV.Controls)
            {
                //cast if we have the scrollbars
                if (c is VScrollBar)
                {
                    // Scrolls only when the grid's vertical scroll bar is showing, so the moved
                    // row stays in view.
                    var scroll = (VScrollBar) c;
                    //if we have them, then we need to double check to make sure they're showing
                    if (scroll.Visible)
                    {
                        // Moving down scrolls by one from any valid first-row index. Moving up
                        // scrolls only when the first displayed row is above 0, so the index never
                        // becomes negative.
                        if(dir == 1 && WiFiDGV.FirstDisplayedScrollingRowIndex >= 0)
                            WiFiDGV.FirstDisplayedScrollingRowIndex += dir;
                        else if(dir == -1 && WiFiDGV.FirstDisplayedScrollingRowIndex > 0)
                            WiFiDGV.FirstDisplayedScrollingRowIndex += dir;
                    }
                }
            }
        }
        private void EditWifiProfile_Click(object sender, EventArgs e)
        {
            // Edits the selected profile in place of its old position. A copy of the list without
            // it is built, the dialog runs, and on OK the result is reinserted at the same index,
            // so the profile keeps its priority.
            _802UpdaterFunc upWork;

            WiFiProfile wifi = (WiFiProfile) WiFiDGV.SelectedRows[0].DataBoundItem;

            List<WiFiProfile> wifiProfileList = new List<WiFiProfile>();

            //reinsert in the proper place - after the wifi removed
            foreach (WiFiProfile w in _wifiITProfileList)
            {
                wifiProfileList.Add(w);
            }

            int place = WiFiDGV.SelectedRows[0].Index;
            wifiProfileList.RemoveAt(place);

            upWork = UpdateAllWiFisWith802;

            // The over-limit flag comes from the row's position: the 8th row (index 7) or later.
            using (WiFiProfileForm wifiForm = new WiFiProfileForm(wifi, false, upWork, place >= MAX_WIFI_IT_PROFILES_ME9, GetWiFiNames()))
            {
                if (wifiForm.ShowDialog() == DialogResult.OK)
                {
                    wifiProfileList.Insert(place, wifiForm.WiFiProfile);

                    // The bound list is rebuilt by Clear and Add, which resets the grid rows, so
                    // the selection is restored afterwards.
                    _wifiITProfileList.Clear();
                    foreach (WiFiProfile w in wifiProfileList)
                    {
                        _wifiITProfileList.Add(w);
                    }
                    Fill8021XComboBox();
                    EACControlsEnabled();

                    WiFiDGV.ClearSelection();
                    WiFiDGV.Rows[place].Selected = true;
                    ValidateData();
                }
            }
            // Runs after both OK and Cancel, so the button states and EAC status are refreshed
            // either way.
            WiFiProfilesListBox_SelectedIndexChanged();
            EACControlsEnabled();
        }

        private void DeleteWifiProfile_Click(object sender, EventArgs e)
        {
            #region WARNING MESSAGE
            if (MessageManager.ShowWarningMessage(Localised.MSG_DELETE_PROFILE_APPROVE_WARNING, Localised.DELETE_CONFIRMATION, MessageBoxButtons.OKCancel) == DialogResult.Cancel)
                return;
            #endregion WARNING MESSAGE

            // ToList takes the selected rows before anything is removed. Removing items from the
            // bound list changes WiFiDGV.SelectedRows, so enumerating it live during the loop
            // would be unreliable.
            var selectedRows = WiFiDGV.SelectedRows.Cast<DataGridViewRow>().ToList().Select(
                 selectedRow => (WiFiProfile) selectedRow.DataBoundItem);

            foreach (WiFiProfile wifiProfile in selectedRows)
            {
                // Deleted profiles are removed from the profile's own list straight away, as well
                // as from the page's list.
                Program.WizardFlow.WIPProfile.WiFiProfiles.Remove(wifiProfile);
                _wifiITProfileList.Remove(wifiProfile);
            }

            WiFiDGV.ClearSelection();
            ValidateData();

            SetListBoxButtonsStatus();

            EACControlsEnabled();

            // Emptying the grid can make the connectionless option available again.
            SetProfilessWiFiEnabledOrDisabled();
        }

        /// <summary>
        /// When WiFi is enabled but the connectionless option is not, an icon explains that the
        /// option needs the home domain in the domain list.
        /// </summary>
        private void WiFiConnectionlessCheckbox_EnabledChanged(object sender, EventArgs e)
        {
            if (!rbtnProfilessWifi.Enabled && Program.WizardFlow.WIPProfile.WiFiEnabled)
                NetworkNotifications.SetError(rbtnProfilessWifi,Localised.AVAILABLE_ONLY_WHEN_DOMAIN_LIST_CONTAINS_HOME_DOMAIN);
            else
                NetworkNotifications.SetError(rbtnProfilessWifi, string.Empty);

        }
        #endregion

        #region IEEE 802.1x Profiles - data members
        /// <summary>
        /// 15 caps the Add button. 7 triggers the warning icon and the flag passed to
        /// WiFiProfileForm.
        /// </summary>
        const int MAX_WIFI_IT_PROFILES_ME8 = 15;
        const int MAX_WIFI_IT_PROFILES_ME9 = 7;
        #endregion

        #region IEEE 802.1x Profiles - methods

        /// <summary>
        /// Rebuilds the combo from the profile's 802.1x list and reselects the current profile only
        /// if the list contains it. Otherwise nothing is selected.
        /// </summary>
        private void Fill8021XComboBox()
        {
            _8021xProfilesList.DisplayMember = "Name";
            _8021xProfilesList.Items.Clear();

            foreach (Ieee8021xProfile profile8021X in Program.WizardFlow.WIPProfile._802Profiles)
            {
                _8021xProfilesList.Items.Add(profile8021X);
            }

            if (Program.WizardFlow.WIPProfile._8021xProfile != null && _8021xProfilesList.Items.Contains(Program.WizardFlow.WIPProfile._8021xProfile))
                _8021xProfilesList.SelectedItem = Program.WizardFlow.WIPProfile._8021xProfile;
        }

        /// <summary>
        /// Matches by Name, not reference. The result is passed to _8021xProfileForm when editing.
        /// </summary>
        private bool is802UsedByWiFi(Ieee8021xProfile _802)
        {
            foreach (WiFiProfile wifi in _wifiITProfileList)
            {
                if (!wifi.UsePassphrase &&
                    wifi.WiFi8021xProfile.Name == _802.Name)
                    return true;
            }
            return false;
        }
        #endregion

        #region IEEE 802.1x Profiles - event handlers
        private void btn802Add_Click(object sender, EventArgs e)
        {
            // The 802.1x form needs the CA list: a progress window waits for it, and if it is
            // still not loaded afterwards (the user closed the window) the add is abandoned.
            if(!Database.Me.TLSUpdated)
            {
                using(ProgressWindow prg = new ProgressWindow(new ProfileWizardForm.ProgressFunc(Database.WaitForCAs),null, Localised.LOADING_CA_LIST, string.Empty, true, false))
                {
                    prg.ShowDialog();
                }
                if (!Database.Me.TLSUpdated)
                    return;//user closed
            }
            // GetNewName picks a default name based on "802.1x Setup" against the existing 802.1x
            // profiles.
            Ieee8021xProfile prof = new Ieee8021xProfile
                                     {Name = SylaVex.Utils.Utils.GetNewName("802.1x Setup", Program.WizardFlow.WIPProfile._802Profiles)};

            using (_8021xProfileForm form = new _8021xProfileForm(prof, true, false))
            {
                if (form.ShowDialog() == DialogResult.OK)
                {
                    // On OK the new profile is added and becomes the selected 802.1x profile.
                    // Fill8021XComboBox then reselects it from the profile.
                    Program.WizardFlow.WIPProfile._802Profiles.Add(form.Profile);
                    Program.WizardFlow.WIPProfile._8021xProfile = form.Profile;
                    _8021xProfilesList.SelectedItem = form.Profile;
                    Fill8021XComboBox();
                    ValidateData();
                    EACControlsEnabled();
                    set802EACText();
                }
            }
        }

        private void btn802Edit_Click(object sender, EventArgs e)
        {
            if (!Database.Me.TLSUpdated)
            {
                using (ProgressWindow prg = new ProgressWindow(new ProfileWizardForm.ProgressFunc(Database.WaitForCAs), null, Localised.LOADING_CA_LIST, string.Empty, true, false))
                {
                    prg.ShowDialog();
                }
                if (!Database.Me.TLSUpdated)
                    return;//user closed
            }
            // Positions and the old name are read before the dialog, because the form may rename
            // the profile. The two indices can differ, so each list is updated at its own
            // position.
            int place = _8021xProfilesList.SelectedIndex;
            int profileplace = Program.WizardFlow.WIPProfile._802Profiles.IndexOf((Ieee8021xProfile) _8021xProfilesList.SelectedItem);
            string oldname = ((Ieee8021xProfile)_8021xProfilesList.SelectedItem).Name;
            using (_8021xProfileForm form = new _8021xProfileForm((Ieee8021xProfile)_8021xProfilesList.SelectedItem, false, is802UsedByWiFi((Ieee8021xProfile)_8021xProfilesList.SelectedItem)))
            {
                if(form.ShowDialog() == DialogResult.OK)
                {
                    _8021xProfilesList.Items.RemoveAt(place);
                    _8021xProfilesList.Items.Insert(place, form.Profile);
                    Program.WizardFlow.WIPProfile._802Profiles.RemoveAt(profileplace);
                    Program.WizardFlow.WIPProfile._802Profiles.Insert(profileplace, form.Profile);
                    Program.WizardFlow.WIPProfile._8021xProfile = form.Profile;
                    // Entries that referred to the profile by its old name are pointed at the
                    // edited one.
                    UpdateAllWiFisWith802(oldname, form.Profile);
                    Fill8021XComboBox();
                    ValidateData();
                    EACControlsEnabled();
                    set802EACText();
                }
            }
            // Refills after both OK and Cancel.
            Fill8021XComboBox();
        }

        /// <summary>
        /// Finds references by old name in three places: the selected 802.1x profile, the profile's
        /// WiFi list and the page's list. The page's list can hold different objects from the
        /// profile's list once GetData has stored clones.
        /// </summary>
        private void UpdateAllWiFisWith802(string oldName, Ieee8021xProfile p802)
        {
            if (Program.WizardFlow.WIPProfile._8021xProfile != null && Program.WizardFlow.WIPProfile._8021xProfile.Name == oldName)
            {
                Program.WizardFlow.WIPProfile._8021xProfile = p802;
            }
            foreach (WiFiProfile wifi in Program.WizardFlow.WIPProfile.WiFiProfiles)
            {
                if (wifi.WiFi8021xProfile != null && oldName == wifi.WiFi8021xProfile.Name)
                {
                    wifi.WiFi8021xProfile = p802;
                }
            }
            foreach (WiFiProfile wifi in _wifiITProfileList)
            {
                if (wifi.WiFi8021xProfile != null && oldName == wifi.WiFi8021xProfile.Name)
                {
                    wifi.WiFi8021xProfile = p802;
                }
            }
        }

        private void btn802Advanced_Click(object sender, EventArgs e)
        {
            // The form is seeded with the current PXE timeout. The S0 control, the PXE switch and
            // the timeout are stored only on OK, and the timeout is stored as 0 when PXE is off.
            using (_8021xAdvancedForm form = new _8021xAdvancedForm(Program.WizardFlow.WIPProfile._8021xPxeTimeout))
            {
                form.ShowDialog();
                if(form.DialogResult ==DialogResult.OK)
                {
                    Program.WizardFlow.WIPProfile._8021xS0Control = form.S0;
                    Program.WizardFlow.WIPProfile._8021xPxeEnable = form.PXE;
                    Program.WizardFlow.WIPProfile._8021xPxeTimeout = (uint) (Program.WizardFlow.WIPProfile._8021xPxeEnable ?  form.PXEVal : 0);
                }
            }
        }
        #endregion

        #region IEEE 802.1x Profiles - event handlers
        private void _8021xProfilesList_SelectedIndexChanged(object sender, EventArgs e)
        {
            // The selection becomes the profile's 802.1x profile only when it is a real
            // Ieee8021xProfile and 802.1x is enabled.
            btn802Edit.Enabled = Program.WizardFlow.WIPProfile._8021xEnabled && _8021xProfilesList.SelectedIndex != -1 && (_8021xProfilesList.SelectedItem.GetType() == typeof(Ieee8021xProfile));
            if (btn802Edit.Enabled)
                    Program.WizardFlow.WIPProfile._8021xProfile = (Ieee8021xProfile) _8021xProfilesList.SelectedItem;
            ValidateData();
            EACControlsEnabled();
        }

        #endregion

        #region ACV

        private void WiFiDGV_SelectionChanged(object sender, EventArgs e)
        {
            SetListBoxButtonsStatus();
        }

        #endregion

        #region EAC
        private void btnConfigureEAC_Click(object sender, EventArgs e)
        {
            // Same CA-list wait as the 802.1x buttons. The EAC form is opened with the vendor
            // support currently available.
            if (!Database.Me.TLSUpdated)
            {
                using (ProgressWindow prg = new ProgressWindow(new ProfileWizardForm.ProgressFunc(Database.WaitForCAs), null, Localised.LOADING_CA_LIST, string.Empty, true, false))
                {
                    prg.ShowDialog();
                }
                if (!Database.Me.TLSUpdated)
                    return;//user closed
            }
            
            bool nac = false, nap = false;
            WhichEACEnabled(ref nac, ref nap);
            using (var eac_form = new EACConfigureForm(nac, nap))
            {
                if (eac_form.ShowDialog() == DialogResult.OK)
                {
                    ValidateData();
                    EACControlsEnabled();
                }
            }
        }
        #endregion

        /// <summary>
        /// Sync and Sx changes only affect validity, so the handlers just revalidate.
        /// </summary>
        private void chbxWifiSynch_CheckedChanged(object sender, EventArgs e)
        {
            ValidateData();
        }

        private void chbxEnableWirelessInSx_CheckedChanged(object sender, EventArgs e)
        {
            ValidateData();
        }

        /// <summary>
        /// Sets the alert icons and very long blink intervals when the page loads, then computes
        /// the initial button states.
        /// </summary>
        private void ProfileNetworkPage_Load(object sender, EventArgs e)
        {
            SyncWiFiME9Error.Icon = Properties.Resources.scs_log_alert;
            TooManyWiFiME9Error.Icon = Properties.Resources.scs_log_alert;
            TooManyWiFiME9Error.BlinkRate = int.MaxValue;
            SyncWiFiME9Error.BlinkRate = int.MaxValue;
            NetworkNotifications.BlinkRate = int.MaxValue;

            SetListBoxButtonsStatus();
        }

        #region IProfilePage Members

        /// <summary>
        /// Help topic identifier returned for this page.
        /// </summary>
        public string HelpID
        {
            get { return "5090"; }
        }

        #endregion
    }
}
