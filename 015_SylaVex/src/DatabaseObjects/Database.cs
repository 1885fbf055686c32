using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Net;
using System.Windows.Forms;
using SylaVex.Controls;
using SylaVex.DatabaseObjects;
using System.DirectoryServices;
using System.ComponentModel;
using SylaVex.Model;
using SylaVex.Utils;
using System.Security;

namespace SylaVex.DatabaseObjects
{
    /// <summary>
    /// This class supplies the in memory cache of the data stored in the DB
    /// The data is stored explicitly for optimization - we don't want to reconstruct the structures time and again
    /// </summary>
    public class Database
    {
        #region Public Members

        /// <summary>
        /// Keyed by the integer value of Error, so each error kind holds at most one message (see
        /// SetError).
        /// </summary>
        public SortedList errors;
        public SecureString WIPEncryptPassword;
        public BindingList<WMIProfile> WMIProfiles;
        public BindingList<XMLFileProfile> XMLProfiles;
        public BindingList<CertificateAuthority> CertificateAuthorities;
        public Dictionary<string, string> SecurityGroups { get; set; }
        public Dictionary<string, string> Domains { get; set; }
        public bool Workgroup { get; private set; }
        public BindingList<TreeNode> DomainsNodes;
        public TimeSpan CATime;
        private DateTime before;
        public BindingList<DisplayCertificate> RootCertificates;
        private bool TLSUpdateCompleted;
        private bool domainsUpdateCompleted;
        private bool securityGroupsUpdateCompleted;
        private bool adDomainsUpdateCompleted;
        public string UserSettingsPath { get { return userSettingsPath; }}
        public BindingList<DriveInfo> USBDrives { get; private set; }
        public USBData usbData {get;set;}
        private string userSettingsPath;
        public ServiceSettings serviceSettings {get; set;}
        public static bool firstTime;

        #endregion

        #region Private Members

        /// <summary>
        /// Private so instances come only through Me. The static finished flag is false while a
        /// construction is in progress.
        /// </summary>
        private Database()
        {
            if(!finished)
                return;
            // Cleared during construction so that a re-entrant call to Me before the end returns
            // an object that skips initialisation.
            finished = false; // preventing the creation of another Singleton if this one was not done
            WIPEncryptPassword = null;
            errors = new SortedList();
            WMIProfiles = new BindingList<WMIProfile>();
            XMLProfiles = new BindingList<XMLFileProfile>();
            CertificateAuthorities = new BindingList<CertificateAuthority>();
            DomainsNodes = new BindingList<TreeNode>();
            RootCertificates = new BindingList<DisplayCertificate>();
            TLSUpdateCompleted = false;
            domainsUpdateCompleted = false;
            Workgroup = false;
            AMTData = new SystemData();
            usbData = new USBData();
            userSettingsPath = GetLocalUserAppPath();
            // The synchronous pass loads only service settings; CAs, roots and domains come from
            // the background thread started next.
            InitPartial(true);

            OfflineUpdateThread = new System.Threading.Thread(updateData);
            // Background so a still-running update thread does not keep the process alive at exit.
            OfflineUpdateThread.IsBackground = true;
            OfflineUpdateThread.Start();
            finished = true;
        }

        /// <summary>
        /// Returns a fixed user path for user settings
        /// </summary>
        /// <returns> complete xml path - does not create the directory or the file, only string </returns>
        public static string GetLocalUserAppPath()
        {
            // Builds the path string only; the folder and the file may not exist.
            return Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData)
                                + "\\Intel_Corporation\\SCSConsole\\settings.xml";
        }

        /// <summary>
        /// Updates the required information, only after login
        /// The reason for the betch update is that certain system parameters have to be valid for some of the data manipulations
        /// Mainly - TLSUpdate has to occur before all LoadAcl functions
        /// </summary>
        private void updateData()
        {
            InitPartial(false);
        }

        /// <summary>
        /// Loads the service settings on the initial call, otherwise loads the CAs, the trusted roots and the domains
        /// </summary>
        public bool InitPartial(bool initial)
        {
            if (initial)
            {
                // Service settings are loaded only when already logged in; otherwise
                // serviceSettings stays null.
                if (WMIManager.EditorMeForStatus.LoggedIn)
                {
                    string errorStr;
                    ServiceSettings settings;
                    ServiceSettingsTableModel.GetServiceSettings(out settings, out errorStr);
                    bool masterPasswordSet;
                    ServiceSettingsTableModel.IsMasterPasswordSet(out masterPasswordSet, out errorStr);
                    // The master-password flag comes from a separate query and overrides whatever
                    // GetServiceSettings returned.
                    settings.MasterPasswordEnabled = masterPasswordSet;
                    serviceSettings = settings;
                }
                return true;
            }

            // ProgramIsDone is checked between the slow steps so shutdown ends the background load
            // early.
            if (ProgramIsDone)
                return true;

            before = DateTime.Now;
            Workgroup = false;
            // The lists are reused by ref so the bound UI lists are filled in place rather than
            // replaced.
            RootCertificates = RootCertificates ?? new BindingList<DisplayCertificate>();
            CertificateAuthorities = CertificateAuthorities ?? new BindingList<CertificateAuthority>();
            CertificateTemplateTableModel.GetAllCAsAndTrustedRoots(ref CertificateAuthorities, ref RootCertificates);
            // On a local (non-domain) logon with no certificates, the CA query may have run before
            // login finished, so it is repeated once login ends.
            if (IsLocalLogon() && RootCertificates.Count == 0 && CertificateAuthorities.Count == 0)
            {
                // Wait for the login to end, the certificates may be available only afterwards
                while (WMIManager.InLogin)
                {
                    System.Threading.Thread.Sleep(500);
                }
                if (!string.IsNullOrEmpty(WMIManager.FQDN) && !string.IsNullOrEmpty(WMIManager.Username))
                {
                    CertificateTemplateTableModel.GetAllCAsAndTrustedRoots(ref CertificateAuthorities, ref RootCertificates);
                    if (IsLocalLogon() && RootCertificates.Count == 0 && CertificateAuthorities.Count == 0)
                    {
                        Workgroup = true;
                    }
                }
                else
                {
                    // No FQDN or user name after login means there is no domain to query, so the
                    // host is treated as a workgroup.
                    Workgroup = true;
                }
            }
            DateTime after = DateTime.Now;
            CATime = after - before;
            // Set before the domain query so the CA wait loops can end while domains are still
            // loading.
            TLSUpdateCompleted = true;
            if (ProgramIsDone)
                return true;

            try
            {
                // Domain enumeration is skipped for workgroups, so DomainsNodes stays as it was.
                if (!Workgroup)
                {
                    ActiveDirectoryManager.GetDomains(ref DomainsNodes);
                }
                if (ProgramIsDone)
                    return true;
            }
            catch (System.DirectoryServices.ActiveDirectory.ActiveDirectoryOperationException)
            {
                // An Active Directory error counts as a workgroup only for a local logon; for a
                // domain logon Workgroup stays false and the domain list may be incomplete.
                if (IsLocalLogon())
                {
                    Workgroup = true;
                }
            }
            // Also reached after the handled exception, so WaitForDomains does not wait forever.
            domainsUpdateCompleted = true;
            return true;
        }

        /// <summary>
        /// Checks whether the user domain is the local computer
        /// </summary>
        private static bool IsLocalLogon()
        {
            // The comparison is case-insensitive; equal names mean the user logged on with a local
            // machine account.
            return SystemInformation.UserDomainName.ToLower(CultureInfo.InvariantCulture) ==
                   SystemInformation.ComputerName.ToLower(CultureInfo.InvariantCulture);
        }

        /// <summary>
        /// Reloads the CAs and trusted roots into new lists and swaps them in only when complete,
        /// so readers never see a half-filled list.
        /// </summary>
        public void GetCAs()
        {
            TLSUpdateCompleted = false;
            BindingList<CertificateAuthority> authorities = new BindingList<CertificateAuthority>();
            BindingList<DisplayCertificate> rootCertificates = new BindingList<DisplayCertificate>();
            // Each call stamps the shared "before"; if another call starts meanwhile, the stamp no
            // longer matches and this older result is dropped.
            DateTime tempBefore = before = DateTime.Now;
            CertificateTemplateTableModel.GetAllCAsAndTrustedRoots(ref authorities, ref rootCertificates);
            if (tempBefore != before) // The if is to prevent override of the "before" information, which is sensitive, if the
                return; // update was called twice during the Now() clock, if so we don't want to save the changes
            DateTime after = DateTime.Now;
            CATime = after - before;
            CertificateAuthorities = authorities;
            RootCertificates = rootCertificates;
            TLSUpdateCompleted = true;
        }

        /// <summary>
        /// This function is the method pointer supplied to the BackgroundWorker of the LoginWizard (true when logged in)
        /// It retreive the data of the system, checks which AMT support and supply relevant error messages
        /// It also copies the data into the Database class for future referances
        /// 
        /// In general this function recieve information about the host - what version of AMT it sports, what configuration options and
        /// what is the current states of the system
        /// </summary>
        public static void WaitForGetHostAndMe(BackgroundWorker worker, DoWorkEventArgs e, object[] obj)
        {
            // obj layout: [0] success flag (out), [1] SystemData, [2] USBData, [3] error message
            // (out). A failure writes obj[3], so the array needs four entries even though only
            // three are checked here.
            if (obj == null || obj.Length < 3)
                return;
            SystemData data = (SystemData)obj[1];
            obj[0] = false;
            USBData usbData = (USBData)obj[2];
            if (data == null || usbData == null)
                return;
            try
            {
                ActivatorTableModel activator = new ActivatorTableModel();
                bool isAMT, isAMTEnabled, isCCMEnabled, isEHBCEnabled, isLANLess;
                SystemData.Supported isHBPSupport;
                SystemData.AMTConfigMode configMode;
                SystemData.ProvisioningTLSMode provisioningTLS;
                SystemData.ConfigurationState state;
                string uuidString, fqdn, errorStr;
                Version amtVer;
                bool isMobile;
                if (!activator.GetHostAndMEInfo(
                    out isAMT, out isAMTEnabled, out isCCMEnabled, out isHBPSupport, out isEHBCEnabled, out isLANLess,
                    out configMode, out provisioningTLS, out state, out amtVer, out isMobile, out uuidString, out fqdn, out errorStr))
                {
                    // On failure only IsAMT is cleared; the other SystemData fields keep their
                    // earlier values.
                    data.IsAMT = false;
                    obj[0] = false;
                    obj[3] = errorStr;
                    return;
                }
                data.VersionOfAMT = amtVer;
                data.FQDN = fqdn;
                data.IsAMT = isAMT;
                data.IsAMTEnabled = isAMTEnabled;
                data.ConfigMode = configMode;
                data.ProvTLSMode = provisioningTLS;
                data.State = state;
                data.UUID = uuidString;
                data.isCCMEnabled = isCCMEnabled;
                data.HBPSupport = isHBPSupport;
                data.isMobile = isMobile;
                data.isEHBCEnabled = isEHBCEnabled;
                data.isLANLess = isLANLess;
                // Network lookup failures are swallowed inside, so they never change the success
                // flag.
                LoadNetworkInformation(usbData);
                obj[0] = true;
            }
            catch (Exception ex)
            {
                data.IsAMT = false;
                obj[0] = false;
                obj[3] = ex.Message;
            }
        }

        /// <summary>
        /// Loads local network information (dns suffix and hostname).
        /// </summary>
        /// <param name="usbData"></param>
        private static void LoadNetworkInformation(USBData usbData)
        {
            try
            {
                // Hostname
                usbData.hostName = System.Net.Dns.GetHostName();

                // DNS
                try
                {
                    // ADSI is a COM class of Windows. Elsewhere there is no COM, and Mono's
                    // runtime aborts instead of throwing, so the host counts as not joined.
                    if (Environment.OSVersion.Platform == PlatformID.Win32NT)
                    {
                        ActiveDs.ADSystemInfo sysInfo = (ActiveDs.ADSystemInfo)Activator.CreateInstance(
                            Type.GetTypeFromCLSID(new Guid("50B6327F-AFD1-11D2-9CB9-0000F87A369E")));
                        usbData.domainName = sysInfo.DomainDNSName;
                    }
                }
                catch
                {
                    // Host not joined to a domain: no domain name, continue with DHCP detection.
                }
                IPAddress defaultAddr = new IPAddress(UInt32.MaxValue);
                System.Net.NetworkInformation.NetworkInterface[] interfaces =
                    System.Net.NetworkInformation.NetworkInterface.GetAllNetworkInterfaces();
                System.Net.NetworkInformation.IPInterfaceProperties prop;
                foreach (System.Net.NetworkInformation.NetworkInterface addr in interfaces)
                {
                    prop = addr.GetIPProperties();
                    if (prop.DhcpServerAddresses.Count > 0)
                    {
                        if (prop.DhcpServerAddresses.Count != 1 ||
                            !prop.DhcpServerAddresses[0].Equals(defaultAddr))
                        {
                            usbData.usingDHCP = true;
                            // One interface with a real DHCP server is enough to mark the host as
                            // using DHCP.
                            break;
                        }
                    }
                }
            }
            catch
            {
            }
        }

        /// <summary>
        /// Returns the USB drives connected to the system and raises an event to indicate any new connection of removal
        /// of a storage device
        /// </summary>
        public void UpdateUSBDrives()
        {
            if (USBDrives == null)
            {
                USBDrives = new BindingList<DriveInfo>();
            }
            else
            {
                // Cleared in place so controls bound to the list see the change.
                USBDrives.Clear();
            }
            foreach (DriveInfo drive in DriveInfo.GetDrives())
            {
                // Excludes the drive the program runs from. TotalSize is in bytes, so 2000000 is
                // about 2 MB, not 2 GB.
                if (drive.DriveType == DriveType.Removable && !Application.ExecutablePath.StartsWith(drive.Name) &&
                    drive.IsReady && drive.TotalSize > 2000000) // Remove the DVD drives && ProcNMI and smaller than 2 GB
                {
                    USBDrives.Add(drive);
                }
            }
        }

        /// <summary>
        /// Helper methor, sets the error - either add it or remove it
        /// </summary>
        ///<returns>void</returns>
        public void SetError(Error e, string error)
        {
            // Removing first makes the call a replace; a null or empty message clears the error.
            Me.errors.Remove((int)e);
            if (!string.IsNullOrEmpty(error))
            {
                int pos = error.IndexOf("\r");
                int pos2 = error.IndexOf("\n");
                // Index of the first line break, or -1 if there is none. Example:
                // "Failed.\r\nMore" gives 7, and the result is "Failed".
                int min = pos < 0 ? pos2 : (pos2 < 0 ? pos : Math.Min(pos, pos2));
                // A message starting with a line break (min 0) is kept whole.
                if (min > 0)
                {
                    error = error.Substring(0, min);
                }
                // One trailing period is dropped. If the text begins with a line break and ends
                // with a period, only the period is removed.
                if (error[error.Length - 1] == '.')
                {
                    error = error.Substring(0, error.Length - 1);
                }
                Me.errors.Add((int)e, error);
            }
        }

        /// <summary>
        /// Returns the current version of AMT, if supported, null otherwise
        /// </summary>
        public SystemData AMTData { get; set; }
        public bool TLSUpdated { get { return TLSUpdateCompleted; } }

        #region Singleton

        private static readonly object instanceLock = new object();
        private static Database dbInstance;

        public static Database Me
        {
            get
            {
                // The lock makes concurrent first calls create a single instance.
                lock (instanceLock)
                {
                    return dbInstance ?? (dbInstance = new Database());
                }
            }
        }

        /// <summary>
        /// Initializes the database singleton instance
        /// </summary>
        public void Init()
        {
            // Only clears the reference; the next Me builds a new instance and starts another
            // update thread, and the old thread is not stopped.
            dbInstance = null;
        }

        #endregion

        public bool DomainsUpdated { get { return domainsUpdateCompleted; } }
        public bool SecGroupsUpdated { get { return securityGroupsUpdateCompleted; } }

        private static bool finished = true;
        private static bool programIsDone;

        public static bool ProgramIsDone
        {
            get { return Database.programIsDone; }
            set
            {
                Database.programIsDone = value;
                // Setting true aborts the running update thread; false only clears the flag.
                if (value && dbInstance != null) // this is actually a KILL thing, it will abort the update thread immediately
                {
                    dbInstance.OfflineUpdateThread.Abort();
                }
            }
        }
        private System.Threading.Thread OfflineUpdateThread;

        #endregion

        /// <summary>
        /// This function is the method pointer supplied to the BackgroundWorker of the LoginWizard (true when logged in)
        /// It retreive the CA's of the system, if any exists, list the certificates and supply relevant error messages in case
        /// something is wrong
        /// </summary>
        public static void WaitForCAsUpdate(BackgroundWorker worker, DoWorkEventArgs e, object[] obj)
        {
            try
            {
                int j = 0; // Just to show a slow progress - in case the FW is faster than expected
                while (!Database.Me.TLSUpdated)
                {
                    if (worker.CancellationPending)
                    {
                        e.Cancel = true;
                        break;
                    }
                    // Report once per second according to initial estimated time
                    // Last report should be less than 100 in case of time variations
                    var _cAsUpdateProgress = (j * 100) / ((int)Database.Me.CATime.TotalSeconds + 1);
                    _cAsUpdateProgress = Math.Min(_cAsUpdateProgress, 100);
                    var userState = (object)j; // Boxing for reporting progress
                    // The loop counter is passed as user state so the UI can show elapsed seconds.
                    worker.ReportProgress(_cAsUpdateProgress, userState);
                    j++;
                    System.Threading.Thread.Sleep(1000);
                }
            }
            catch
            {

            }
        }

        /// <summary>
        /// Waits for the CAs to update in the Database, does not report status
        /// </summary>
        public static void WaitForCAs(BackgroundWorker worker, DoWorkEventArgs e, object[] obj)
        {
            try
            {
                while (!Database.Me.TLSUpdated)
                {
                    if (worker.CancellationPending)
                    {
                        e.Cancel = true;
                        break;
                    }
                    System.Threading.Thread.Sleep(1500);
                }
            }
            catch
            {

            }
        }

        /// <summary>
        /// This function is the method pointer supplied to the BackgroundWorker of the LoginWizard (true when logged in)
        /// It retreive the domains and groups in each of the domains in the network, if exists and are permitted
        /// </summary>
        public static void WaitForDomains(BackgroundWorker worker, DoWorkEventArgs e, object[] obj)
        {
            try
            {
                while (!Database.Me.domainsUpdateCompleted)
                {
                    if (worker.CancellationPending)
                    {
                        e.Cancel = true;
                        break;
                    }
                    System.Threading.Thread.Sleep(1500);
                }
            }
            catch
            {

            }
        }

        /// <summary>
        /// Creates a thread to get all the AD groups
        /// </summary>
        /// <param name="domain">The selected domain name</param>
        public void GetSecurityGroups(string domain)
        {
            securityGroupsUpdateCompleted = false;
            System.Threading.Thread getGroups = new System.Threading.Thread(() =>
            {
                // If GetSecurityGroups throws, the completion flag is never set and
                // WaitForSecurityGroups loops until it is cancelled.
                SecurityGroups = ActiveDirectoryManager.GetSecurityGroups(domain);
                securityGroupsUpdateCompleted = true;
            });
            getGroups.Start();
        }

        /// <summary>
        /// This function is the method pointer supplied to the BackgroundWorker of the LoginWizard
        /// It retreives the security groups from the AD
        /// </summary>
        public static void WaitForSecurityGroups(BackgroundWorker worker, DoWorkEventArgs e, object[] obj)
        {
            try
            {
                while (!Database.Me.securityGroupsUpdateCompleted)
                {
                    if (worker.CancellationPending)
                    {
                        e.Cancel = true;
                        break;
                    }
                    System.Threading.Thread.Sleep(500);
                }
            }
            catch
            {

            }
        }

        /// <summary>
        /// Creates a thread to get the AD domains
        /// </summary>
        public void GetDomains(string domain)
        {
            adDomainsUpdateCompleted = false;
            new System.Threading.Thread(() =>
            {
                // Same rule: an exception here leaves WaitForADDomains waiting until it is
                // cancelled.
                Domains = ActiveDirectoryManager.GetDomains(domain);
                adDomainsUpdateCompleted = true;
            }).Start();
        }

        /// <summary>
        /// This function is the method pointer supplied to the BackgroundWorker.
        /// It retreives the AD domains.
        /// </summary>
        public static void WaitForADDomains(BackgroundWorker worker, DoWorkEventArgs e, object[] obj)
        {
            try
            {
                while (!Database.Me.adDomainsUpdateCompleted)
                {
                    if (worker.CancellationPending)
                    {
                        e.Cancel = true;
                        break;
                    }
                    System.Threading.Thread.Sleep(500);
                }
            }
            catch
            {

            }
        }
    }
}
