using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Management;
using System.Runtime.InteropServices;
using System.Security.AccessControl;
using System.Security.Principal;
using System.Text;
using System.Text.RegularExpressions;
using System.Threading;
using System.Windows;
using Intel.SCS.WizardUX.Model;
using Intel.SCSUICommons.Controls;
using Microsoft.Win32;
using static SCSInstaller.ProductFactory;
using SCSInstallerWizard.View.Infrastructure;
using System.Diagnostics;
using RalleNix;
using Debugger = System.Diagnostics.Debugger;

namespace SCSInstallerWizard.Model.DAL
{
    /// <summary>
    /// Instances hold one product code; the static members need no instance and share the
    /// per-process temp subfolder and logon-type table that the static constructor sets up.
    /// </summary>
    internal class InstallationCommons
    {
        /// <summary>
        /// The braced form of this GUID names the product's subkey under the Uninstall key; it is
        /// set only through ProductCode.
        /// </summary>
        private Guid _productCode;
        /// <summary>
        /// Packed form of _productCode, recomputed on every ProductCode set; it names the key under
        /// Installer\Products that AlterWindowsInstallerRegKey edits.
        /// </summary>
        private string _transformedProductCode;
        /// <summary>
        /// Names of embedded resources that UnPackEmbeddedFiles extracts and DeleteUnpackedFiles
        /// removes; both walk this same list, so a name added here affects both.
        /// </summary>
        private List<string> _filesToUnpack;
        /// <summary>
        /// A fresh GUID string per process, so every GetTempPath call in one run returns the same
        /// folder while separate runs never share one.
        /// </summary>
        private static readonly string _RandomSubFolder;
        private static int LOGON32_LOGON_INTERACTIVE;
        private static int LOGON32_LOGON_NETWORK;
        private static int LOGON32_LOGON_BATCH;
        private static int LOGON32_LOGON_SERVICE;
        private static int LOGON32_LOGON_NEW_CREDENTIALS;
        /// <summary>
        /// Logon types CheckUserCredentials tries, in this order; the new-credentials type is
        /// defined but is not in the list.
        /// </summary>
        private static int[] LOGON_TYPES;
        /// <summary>
        /// Optional override for OriginalExecutionPath; null or empty means fall back to the
        /// current assembly folder.
        /// </summary>
        static string _OriginalExecutionPath;

        #region external functions

        /// <summary>
        /// SetLastError keeps the Win32 error readable through Marshal.GetLastWin32Error after a
        /// failed logon; a token returned on success has to be released with CloseHandle.
        /// </summary>
        [DllImport("advapi32.dll", SetLastError = true)]
        public static extern bool LogonUser(string lpszUsername, string lpszDomain, string lpszPassword,
            int dwLogonType, int dwLogonProvider, out IntPtr phToken);

        /// <summary>
        /// Releases the token that LogonUser hands back.
        /// </summary>
        [DllImport("kernel32.dll")]
        private static extern bool CloseHandle(IntPtr userTkn);

        #endregion

        #region Registry

        /// <summary>
        /// Process ProductCode registry key name transformation
        /// </summary>
        /// 
        private static string PerformDTransform(Guid code)
        {
            // Packs a GUID into the registry-key form Windows Installer uses: the default ToString
            // gives five lower-case hex groups, e.g. 12345678-9abc-def0-1234-56789abcdef0; the
            // first three groups are reversed whole and the last two have each pair of characters
            // swapped, giving 87654321cba90fed21436587a9cbed0f.
            string[] oArr = code.ToString().Split('-');
            StringBuilder tProCodeTFormSbr = new StringBuilder();
            for (int i = 0; i < 3; ++i)
                tProCodeTFormSbr.Append(oArr[i].ToCharArray().Reverse().ToArray());

            for (int i = 3; i < 5; ++i)
                for (int j = 0; j < oArr[i].Length; j += 2)
                {
                    // Appending j+1 before j turns 1234 into 2143; the groups have 4 and 12
                    // characters, both even, so j+1 never runs past the end.
                    tProCodeTFormSbr.Append(oArr[i][j + 1]);
                    tProCodeTFormSbr.Append(oArr[i][j]);
                }
            return tProCodeTFormSbr.ToString();
        }

        /// <summary>
        /// Inverse of PerformDTransform: takes 32 hex characters, e.g.
        /// 87654321cba90fed21436587a9cbed0f, and rebuilds 12345678-9abc-def0-1234-56789abcdef0, so
        /// the two round-trip; any other input raises FormatException, which TryGetProductCodes
        /// turns into failure.
        /// </summary>
        private static Guid PerformNegativeDTransform(string code)
        {
            // The \A and \Z anchors with + make the whole string hex, so together with the length
            // check exactly 32 hex digits pass.
            if (string.IsNullOrEmpty(code) || code.Length != 32 || !Regex.IsMatch(code, @"\A\b[0-9a-fA-F]+\b\Z"))
                throw new FormatException("product code doesn't meet the standard darwin transform");

            string tProCodeTFormSbr = "";
            //fisrt chunk
            for (int i = 7; i >= 0; i--)
                tProCodeTFormSbr += code[i];

            tProCodeTFormSbr += "-";

            //second,third chunks
            for (int i = 0; i < 2; i++)
            {
                // Characters 11 down to 8, then 15 down to 12, rebuild the second and third
                // groups.
                for (int j = 11; j >= 8; j--)
                    tProCodeTFormSbr += code[j+(i*4)];
                tProCodeTFormSbr += "-";
            }
            //fourth,fifth chunks
            for (int i = 0; i < 8; i++)
            {
                // Each pass appends one swapped pair, starting with characters 17,16 and ending
                // with 31,30.
                for (int j = 17; j >= 16; j--)
                    tProCodeTFormSbr += code[j + (2 * i)];
                // After two pairs the text holds 8+1+4+1+4+1+4 = 23 characters, which closes the
                // fourth group; the remaining six pairs form the fifth.
                if (tProCodeTFormSbr.Length == 23)
                    tProCodeTFormSbr += "-";
            }
            return new Guid(tProCodeTFormSbr);

        }

        /// <summary>
        /// Must be set before any instance method reads the uninstall entry or the
        /// Installer\Products key, because both key names derive from it.
        /// </summary>
        public Guid ProductCode
        {
            get
            {
                return _productCode;
            }
            set
            {
                _productCode = value;
                // Keeps the packed form in step with the GUID.
                _transformedProductCode = PerformDTransform(value);
                if (_transformedProductCode==null)
                    throw new ArgumentException(Properties.Resources.InstallationCommons_Invalid_Code_format, "ProductCode");
            }
        }

        #endregion Registry

        public bool SCS8IsInstalled
        {
            get
            {
                return false;
            }
        }
        /// <summary>
        /// Returns the stored path when one was set, otherwise the folder of the executing
        /// assembly, evaluated again on each read.
        /// </summary>
        public static string OriginalExecutionPath
        {
            get
            {
                if (!string.IsNullOrEmpty(_OriginalExecutionPath))
                    return _OriginalExecutionPath;
                return GetCurrentExecutionPath();
            }
            set
            {
                _OriginalExecutionPath = value;
            }
        }

        /// <summary>
        /// Runs once per process before the class is first used; the numbers are the Win32
        /// LOGON32_LOGON_* values that LogonUser expects.
        /// </summary>
        static InstallationCommons()
        {
            LOGON32_LOGON_INTERACTIVE = 2;
            LOGON32_LOGON_NETWORK = 3;
            LOGON32_LOGON_BATCH = 4;
            LOGON32_LOGON_SERVICE = 5;
            LOGON32_LOGON_NEW_CREDENTIALS = 9;
            LOGON_TYPES = new[] { LOGON32_LOGON_INTERACTIVE, LOGON32_LOGON_SERVICE, LOGON32_LOGON_NETWORK, LOGON32_LOGON_BATCH };
            _RandomSubFolder = Guid.NewGuid().ToString();
        }

        /// <summary>
        /// Lists the resources to extract; the list is fixed and does not depend on any installed
        /// version.
        /// </summary>
        public InstallationCommons()
        {          
            _filesToUnpack = new List<string>{
                    "NorlaZa.msi",
                    "InstallerLogger.config",
                    "DatabaseTool.exe",
                    "DatabaseTool.exe.config",
                    "IAMT_MP_InstallDll.dll"
                    };
        }

        /// <summary>
        /// Used by GetInstallationCommonsForCurrentInstalledVersion when building an instance for
        /// an already installed product.
        /// </summary>
        private InstallationCommons(Version version)
        {
            _filesToUnpack = new List<string>{
                    "NorlaZa.msi",
                    "InstallerLogger.config",
                    "DatabaseTool.exe",
                    "DatabaseTool.exe.config",
                    "IAMT_MP_InstallDll.dll"};
        }
        /// <summary>
        /// Points the product's Add/Remove Programs entry at a copy of this executable inside
        /// installerPath: Modify runs it with the argument change, Uninstall with remove, and the
        /// icon comes from the same file. Returns false when the uninstall key is missing or any
        /// write throws, e.g. without rights to HKLM. CopyInstallerToUninstallPath places the
        /// executable at the path these values name.
        /// </summary>
        public bool ChangeUninstallPath(string installerPath)
        {
            try
            {
                var regKey = Registry.LocalMachine.OpenSubKey(UninstallRegKeyPath, true);
                if (regKey == null)
                    return false;
                // Quotes keep a path with spaces as one argument, e.g. "C:\Program
                // Files\X\Setup.exe" change.
                regKey.SetValue("ModifyPath", "\"" + GetUninstallInstallerEXEPath(installerPath) + "\" change");
                regKey.SetValue("UninstallString", "\"" + GetUninstallInstallerEXEPath(installerPath) + "\" remove");
                // A zero WindowsInstaller value makes Windows run these UninstallString and
                // ModifyPath commands for the entry rather than msiexec.
                regKey.SetValue("WindowsInstaller", 0);
                regKey.SetValue("DisplayIcon", GetUninstallInstallerEXEPath(installerPath));
            }
            catch
            {
                return false;
            }
            return true;

        }

        private string UninstallRegKeyPath
        {
            get
            {
                return GetUninstallRegKeyPath(_productCode);
            }
        }

        /// <summary>
        /// The GUID's default format is lower case with hyphens, e.g.
        /// ...\Uninstall\{12345678-9abc-...}; registry names ignore case, so it still matches an
        /// entry written in upper case.
        /// </summary>
        private static string GetUninstallRegKeyPath(Guid productCode)
        {
            return @"Software\Microsoft\Windows\CurrentVersion\Uninstall\{" + productCode + "}";
        }
        /// <summary>
        /// Uses the caller's client when one is given, otherwise a new WMIClient; the result is
        /// whatever its CheckConnection reports.
        /// </summary>
        public bool IsRCSRunnig(IWMIClient client = null)
        {
            if (client == null)
            {
                client = new WMIClient();
            }
            return client.CheckConnection();
        }       

        /// <summary>
        /// Joins installerPath with the entry executable's file name only, e.g. C:\Dest plus
        /// Setup.exe gives C:\Dest\Setup.exe.
        /// </summary>
        public static string GetUninstallInstallerEXEPath(string installerPath)
        {
            return Path.Combine(installerPath, GetEXEnoPath());
        }

        /// <summary>
        /// Creates %temp%\&lt;per-run GUID&gt; on first use and returns it; later calls in the same
        /// process find it already there. The temp variable is read on every call.
        /// </summary>
        public static string GetTempPath()
        {
            var tempSCSPath = Path.Combine(Environment.GetEnvironmentVariable("temp"), _RandomSubFolder);
            if (!Directory.Exists(tempSCSPath))
                Directory.CreateDirectory(tempSCSPath);
            return Path.Combine(Environment.GetEnvironmentVariable("temp"), _RandomSubFolder);
        }
        public static string GetEXEnoPath()
        {
            return Path.GetFileName(GetEXEFullPath());
        }

        /// <summary>
        /// Location of the process's entry assembly, the running installer executable, whereas
        /// GetCurrentExecutionPath uses the assembly that holds this code.
        /// </summary>
        public static string GetEXEFullPath()
        {
            return System.Reflection.Assembly.GetEntryAssembly().Location;
        }

        /// <summary>
        /// Removes the installer executable and its .config from the product installation folder;
        /// failures are only logged, so the caller carries on.
        /// </summary>
        public void CleanAfterYourself()
        {
            try
            {
                File.Delete(Path.Combine(SCSInstaller.ProductFactory.Installer.Product.ProductInstallationFolder, GetEXEnoPath()));
                File.Delete(Path.Combine(SCSInstaller.ProductFactory.Installer.Product.ProductInstallationFolder, GetEXEnoPath() + ".config"));
            }
            catch (Exception ex)
            {
                Logger.Log(Properties.Resources.Exception_in_CleanAfterYourself__ + ex.Message + Environment.NewLine + ex.StackTrace);
            }
        }

        /// <summary>
        /// Relaunches this installer from the per-run temp folder with args and then ends the
        /// current process. The executable and its .config are copied first; a copy failure shows a
        /// dialog and returns without launching, and a missing config also shuts the application
        /// down. Running from the copy means no process keeps the file in the installation folder
        /// open while that folder changes.
        /// </summary>
        public void RunInstallerFromTemp(string args)
        {
            var uninstallEXEpath = Path.Combine(GetTempPath(), GetEXEnoPath());
            var uninstallConfigPath = Path.Combine(GetTempPath(), GetEXEnoPath() + ".config");
            try
            {
                File.Copy(GetEXEFullPath(), uninstallEXEpath, true);
            }
            catch (IOException ex)
            {
                ShowErrorDialog( ex.Message);
                return;
            }
            try
            {
                File.Copy(GetEXEFullPath() + ".config", uninstallConfigPath, true);
            }
            catch (IOException ex)
            {
                ShowMissingConfigFileDialog(ex.Message);
                return;
            }
            try
            {
                var process = new Process();
                var startInfo = new ProcessStartInfo(uninstallEXEpath, args) { UseShellExecute = true };
                // Windows with major version 6 or later gets an elevation prompt through runas;
                // the verb only works with UseShellExecute, set above.
                if (Environment.OSVersion.Version.Major > 5)
                    startInfo.Verb = "runas";
                process.StartInfo = startInfo;
                process.Start();
            }
            catch
            {
                ShowErrorDialog( Properties.Resources.ErrorCannotCopyEXEtoTemp);
            }
            // Reached whether the launch succeeded or failed, so once both copies succeed the
            // original process always exits here.
            Environment.Exit(0);

        }

        private void ShowErrorDialog(string pMsg)
        {
            MessageBoxView.Error(pMsg);
        }

        /// <summary>
        /// Removes the folder this assembly runs from by handing the work to a hidden cmd.exe, then
        /// ends the application. choice with a 3-second timeout and default y waits so this process
        /// can exit and release its files first; del *.* /f/s/q then clears the working directory
        /// and all subfolders, cd.. steps out and rd removes the folder itself. The working
        /// directory decides what del wipes, so it has to stay the execution folder.
        /// </summary>
        public void DeleteYourself()
        {
            var installer = new Process();
            var startInfo = new ProcessStartInfo("cmd.exe", string.Format("/C choice /d y /t 3 > nul & del *.* /f/s/q & cd.. & rd \"{0}\" /s/q ", GetCurrentExecutionPath()));
            if (Environment.OSVersion.Version.Major > 5)
                startInfo.Verb = "runas";
            startInfo.UseShellExecute = true;
            startInfo.WorkingDirectory = GetCurrentExecutionPath();
            startInfo.WindowStyle = ProcessWindowStyle.Hidden;
            startInfo.CreateNoWindow = true;
            installer.StartInfo = startInfo;
            installer.Start();
            // Without a WPF Application, e.g. a command-line run, the process exits directly;
            // otherwise the normal shutdown runs.
            if (Application.Current == null)
            {
                Environment.Exit(0);
                return;
            }
            Application.Current.Shutdown();
        }

        #region Installer Flow

        /// <summary>
        /// Remove and Modify runs always answer true and a None run false. For any other flow the
        /// answer is true only when no feature remains after the pending tasks: none is installed
        /// and left untouched (task None) and none is queued for Install. E.g. one installed
        /// feature queued for removal plus an absent feature with task None gives true.
        /// </summary>
        public bool ShouldRemoveItself()
        {
            if (Program.Cmd == InstallerFlow.Remove)
                return true;
            if (Program.Cmd == InstallerFlow.None)
                return false;
            if (Program.Cmd == InstallerFlow.Modify)
                return true;
            return !Installer.Product.Features.Any(x => (x.Value.IsInstalled && x.Value.Task == InstallerTask.None) || x.Value.Task == InstallerTask.Install);
        }

        #endregion Installer Flow

        #region Version

        /// <summary>
        /// Reads DisplayVersion from the product's uninstall entry; a missing key, a missing value
        /// or unparsable text all yield Version 0.0.
        /// </summary>
        public Version GetInstalledVersion()
        {
            try
            {
                RegistryKey uninstallRegKey = Registry.LocalMachine.OpenSubKey(UninstallRegKeyPath);
                if (uninstallRegKey != null)
                    return new Version(uninstallRegKey.GetValue("DisplayVersion").ToString());
                return new Version();
            }
            catch
            {
                return new Version();
            }
        }

        #endregion Version

        /// <summary>
        /// Reads one value from the StorageSettings key for a version given as major.minor. For
        /// 9.0, 9.1, 10.0 and 11.0 only the major number names the key, e.g. 9.1 gives
        /// ...\9\RCS\StorageSettings\; any other text is used whole, e.g. 12.0 gives ...\12.0\....
        /// The native path is tried first, Wow6432Node only when that key is absent.
        /// </summary>
        private string GetStorageValue(string storageValueName, string version)
        {
            string tValue = String.Empty;
            string tRootKey, tRootKeyWow64;
            if (version == "9.0" || version == "9.1" || version == "10.0" || version == "11.0")
            {
                var tVerSplitArr = version.Split('.');
                tRootKey = string.Format(@"SOFTWARE\Intel\Intel(R) Setup and Configuration Software\{0}\RCS\StorageSettings\", tVerSplitArr[0]);
                tRootKeyWow64 = string.Format(@"SOFTWARE\Wow6432Node\Intel\Intel(R) Setup and Configuration Software\{0}\RCS\StorageSettings\", tVerSplitArr[0]);
            }
            else
            {
                tRootKey = string.Format(@"SOFTWARE\Intel\Intel(R) Setup and Configuration Software\{0}\RCS\StorageSettings\", version);
                tRootKeyWow64 = string.Format(@"SOFTWARE\Wow6432Node\Intel\Intel(R) Setup and Configuration Software\{0}\RCS\StorageSettings\", version);
            }
            try
            {
                // GetRegValue returns null only for a missing key; a missing value under an
                // existing key throws and lands in the catch below without trying Wow6432Node.
                tValue = GetRegValue(tRootKey, storageValueName);
                if (tValue == null)
                    tValue = GetRegValue(tRootKeyWow64, storageValueName);
                return tValue;
            }
            catch
            {
                // Every failure is reported as ArgumentException, with the version text passed as
                // the parameter name.
                throw new ArgumentException("Version value incorrect", version);
            }
        }

        /// <summary>
        /// Same lookup rules as GetStorageValue, against the GeneralSettings key.
        /// </summary>
        private string GetGeneralValue(string generalValueName, string version)
        {
            string tValue = String.Empty;
            string tRootKey, tRootKeyWow64;
            if (version == "9.0" || version == "9.1" || version == "10.0" || version == "11.0")
            {
                var tVerSplitArr = version.Split('.');
                tRootKey = string.Format(@"SOFTWARE\Intel\Intel(R) Setup and Configuration Software\{0}\RCS\GeneralSettings\", tVerSplitArr[0]);
                tRootKeyWow64 = string.Format(@"SOFTWARE\Wow6432Node\Intel\Intel(R) Setup and Configuration Software\{0}\RCS\GeneralSettings\", tVerSplitArr[0]);
            }
            else
            {
                tRootKey = string.Format(@"SOFTWARE\Intel\Intel(R) Setup and Configuration Software\{0}\RCS\GeneralSettings\", version);
                tRootKeyWow64 = string.Format(@"SOFTWARE\Wow6432Node\Intel\Intel(R) Setup and Configuration Software\{0}\RCS\GeneralSettings\", version);
            }
            try
            {
                tValue = GetRegValue(tRootKey, generalValueName);
                if (tValue == null)
                    tValue = GetRegValue(tRootKeyWow64, generalValueName);
                return tValue;
            }
            catch
            {
                throw new ArgumentException("Version value incorrect", version);
            }
        }

        /// <summary>
        /// True only for the text 1; when neither storage key exists the value is null and the
        /// Equals call throws, which IsSCSInstalled catches.
        /// </summary>
        public bool IsDBModeSCS(string version)
        {
            if (GetStorageValue("DBMode", version).Equals("1")) return true;
            return false;
        }

        public string GetSQLUserName(string version)
        {
            return GetStorageValue("DB_U", version);
        }

        public string GetDBPathSCS(string version)
        {
            return GetStorageValue("DBPath", version);
        }

        public string GetDBNameSCS(string version)
        {
            return GetStorageValue("DBName", version);
        }

        public string GetLogOnUserSCS(string version)
        {
            return GetGeneralValue("ServiceLogonUser", version);
        }

        /// <summary>
        /// Same rule as IsDBModeSCS, applied to the WindowsAuthentication value.
        /// </summary>
        public bool IsWinAuthSCS(string version)
        {
            if (GetStorageValue("WindowsAuthentication", version).Equals("1")) return true;
            return false;
        }

        /// <summary>
        /// Asks Windows Installer, through MsiHandler, for the braced product code's VersionString;
        /// a nonzero status becomes an empty string. 11512 serves as both the buffer capacity and
        /// the size passed by reference.
        /// </summary>
        private static string GetInstalledProductInfoVersionString(Guid pCode)
        {
            string tCode = "{" + pCode + "}";
            int tValueSize = 11512;
            StringBuilder tVersionString = new StringBuilder(tValueSize);

            if (MsiHandler.MsiGetProductInfo(tCode, "VersionString", tVersionString, ref tValueSize) != 0)
                return "";
            return tVersionString.ToString();
        }

        /// <summary>
        /// Same query for InstallLocation; an empty string means the call failed.
        /// </summary>
        private static string GetInstalledProductInfoInstallLocation(Guid pCode)
        {
            string tCode = "{" + pCode + "}";
            int tValueSize = 11512;
            StringBuilder tVersionString = new StringBuilder(tValueSize);
            if (MsiHandler.MsiGetProductInfo(tCode, "InstallLocation", tVersionString, ref tValueSize) != 0)
                return "";
            return tVersionString.ToString();
        }

        /// <summary>
        /// Finds the installed product for an upgrade code. The upgrade code is packed and
        /// upper-cased to match key names under Installer\UpgradeCodes, its registered product
        /// codes are unpacked, and the first with a readable VersionString is taken. Returns null
        /// when a step finds nothing; otherwise marks features whose state reads 3 as installed and
        /// returns an instance with ProductCode set.
        /// </summary>
        private static InstallationCommons GetInstallationCommonsForCurrentInstalledVersion(Guid upgradeCode, out string version, out string installationPath, ref Dictionary<string, IFeature> features)
        {
            string tTransformedUpgradeCode = PerformDTransform(upgradeCode).ToUpper();
            version = "";
            installationPath = "";
            Guid[] tProductCodes;
            Guid tProductCode;
            if (!TryGetProductCodes(tTransformedUpgradeCode, out tProductCodes) || !TryGetInstalledProductCode(tProductCodes, out tProductCode))
                return null;
            version = GetInstalledProductInfoVersionString(tProductCode);
            if (version == "")
                return null;
            installationPath = GetInstalledProductInfoInstallLocation(tProductCode);
            //update features from registry
            foreach (string tFeatureName in features.Keys)
            {
                var featureState = MsiHandler.MsiQueryFeatureState("{" + tProductCode + "}", tFeatureName);
                // Feature names are the dictionary keys; a feature whose state is not 3 keeps
                // whatever IsInstalled value it already had.
                if (featureState == 3)
                    features[tFeatureName].IsInstalled = true;
            }
            return new InstallationCommons(new Version(version))
            {
                ProductCode = tProductCode,
            };
        }

        /// <summary>
        /// Reports whether a product with this upgrade code is installed, filling version,
        /// installationPath and the features dictionary along the way. When the Service feature is
        /// installed, its mode, database settings and logon user are read from the keys for the
        /// installed major.minor version. Any exception, including a missing Service entry or one
        /// that is not a ServiceFeature, is logged and yields false, though version and
        /// installationPath may already hold values.
        /// </summary>
        public static bool IsSCSInstalled(
            Guid upgradeCode,
            [Out]Dictionary<string, IFeature> features,
            out string version,
            out string installationPath)
        {
            Logger.Log(Properties.Resources.IsInstalled_start);
            installationPath = "";
            version = "";
            try
            {
                InstallationCommons tInstallComm = GetInstallationCommonsForCurrentInstalledVersion(upgradeCode, out version, out installationPath, ref features);
                if (tInstallComm == null) return false;

                Version tVersion = new Version(version);
                if (features["Service"].IsInstalled)
                {
                    if (tInstallComm.IsDBModeSCS(tVersion.Major + "." + tVersion.Minor))
                    {
                        // The mode is picked by display name from PossibleModes; when no mode
                        // carries that name, Find leaves CurrentMode null.
                        features["Service"].CurrentMode = features["Service"].PossibleModes.Find(x => x.Name == Properties.Resources.FeatureSelectServiceDBMode);
                        ((ServiceFeature)(features["Service"])).DBName = tInstallComm.GetDBNameSCS(tVersion.Major + "." + tVersion.Minor);
                        ((ServiceFeature)(features["Service"])).SQLServer = tInstallComm.GetDBPathSCS(tVersion.Major + "." + tVersion.Minor);
                        // With Windows authentication no SQL user name is read; otherwise DB_U
                        // supplies it.
                        if (tInstallComm.IsWinAuthSCS(tVersion.Major + "." + tVersion.Minor))
                        {
                            ((ServiceFeature)(features["Service"])).WinAuth = true;
                        }
                        else
                        {
                            ((ServiceFeature)(features["Service"])).WinAuth = false;
                            ((ServiceFeature)(features["Service"])).SQLUsername = tInstallComm.GetSQLUserName(tVersion.Major + "." + tVersion.Minor);

                        }
                    }
                    else
                    {
                        // Non-database mode reads no database values and clears DBAltered.
                        features["Service"].CurrentMode = features["Service"].PossibleModes.Find(x => x.Name == Properties.Resources.FeatureSelectServiceNonDBMode);
                        ((ServiceFeature)(features["Service"])).DBAltered = false;
                    }
                    ((ServiceFeature)(features["Service"])).LogonUserName = tInstallComm.GetLogOnUserSCS(tVersion.Major + "." + tVersion.Minor);
                }

                return true;
            }
            catch (Exception ex)
            {
                Logger.Log(Properties.Resources.IsInstalled_exception__ + Logger.RecursiveExceptionAttacher(ex));
            }
            finally
            {
                Logger.Log(Properties.Resources.IsInstalled_end);
            }
            return false;
        }

        /// <summary>
        /// Returns the first code, in the order given, that Windows Installer reports a
        /// VersionString for; an empty array or no match gives false and Guid.Empty.
        /// </summary>
        private static bool TryGetInstalledProductCode(Guid[] pCodes, out Guid pCode)
        {
            pCode = Guid.Empty;
            foreach (Guid tCode in pCodes)
            {
                int tValueSize = 11512;
                StringBuilder tVersionString = new StringBuilder(tValueSize);
                if (MsiHandler.MsiGetProductInfo("{" + tCode + "}", "VersionString", tVersionString, ref tValueSize) == 0)
                {
                    pCode = tCode;
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Reads the value list of HKCR\Installer\UpgradeCodes\&lt;packed upgrade code&gt; and
        /// unpacks each entry into a product code. A null list, or any exception, including an
        /// entry that is not 32 hex characters, gives false.
        /// </summary>
        private static bool TryGetProductCodes(string transformedGUID, out Guid[] pCodes)
        {

            pCodes = null;
            try
            {
                var rx = new RegistryX64Accessor(RegistryHive.ClassesRoot, @"Installer\UpgradeCodes\" + transformedGUID, (int)RegistryRights.FullControl);
                List<string> lst = rx.EnumValueWithoutContent();
                if (lst != null)
                {
                    pCodes = new Guid[lst.Count];
                    for (int i = 0; i < lst.Count; i++)
                        pCodes[i] = PerformNegativeDTransform(lst[i]);
                    return true;
                }
            }
            catch
            {
                return false;
            }
            return false;
        }

        /// <summary>
        /// Reads under HKLM. Returns null when the key is missing; a missing value makes GetValue
        /// return null and ToString throw, so callers have to handle both outcomes.
        /// </summary>
        public static string GetRegValue(string registryStr, string valueName)
        {
            RegistryKey rk = null;
            rk = Registry.LocalMachine.OpenSubKey(registryStr);
            if (rk != null)
                return rk.GetValue(valueName).ToString();
            else
                return null;
        }

        public bool CheckUserCredentials(string username, string password)
        {
            var credentialParts = username.Split(new[] { "\\" }, StringSplitOptions.None);
            var isDomainUser = credentialParts.Length == 2;
            var domainName = isDomainUser ? credentialParts[0] : Environment.MachineName;
            var userName = isDomainUser ? credentialParts[1] : username;
            IntPtr tokenHandle;
            foreach (var logonType in LOGON_TYPES)
                if (LogonUser(userName, domainName, password, logonType, 0, out tokenHandle))
                {
                    CloseHandle(tokenHandle);
                    return true;
                }
            return false;
        }

        /// <summary>
        /// Extracts every listed resource into this assembly's folder. An existing file of that
        /// name is first renamed to .bak so DeleteUnpackedFiles can restore it. An IOException,
        /// such as a .bak already existing, is logged and that file skipped; any other error shows
        /// a dialog and exits the process.
        /// </summary>
        internal void UnPackEmbeddedFiles()
        {
            foreach (var f in _filesToUnpack)
            {
                try
                {
                    Logger.Log(string.Format("Extracting file '{0}'", f));
                    var fullPath = Path.Combine(GetCurrentExecutionPath(), f);
                    if (File.Exists(fullPath))
                    {
                        File.Move(Path.Combine(fullPath), fullPath + ".bak");
                    }
                    ResourceExtractor.ExtractFile(f, GetCurrentExecutionPath());
                }
                catch (IOException ex)
                {
                    Logger.Log(string.Format("Cannot extract file: '{0}'", f), ex);
                }
                catch (Exception e)
                {
                    Logger.Log(string.Format("Cannot extract file: '{0}'", f), e);
                    ShowErrorDialog(e.Message);
                    Environment.Exit(0);
                }
            }

        }

        /// <summary>
        /// Undoes UnPackEmbeddedFiles for every listed file: deletes the extracted copy and moves
        /// any .bak back into place. Errors are logged per file and the loop moves on.
        /// </summary>
        public void DeleteUnpackedFiles()
        {
            foreach (var f in _filesToUnpack)
            {
                try
                {
                    string orig = Path.Combine(GetCurrentExecutionPath(), f) + ".bak";
                    // Deleting first keeps the move below from colliding with the extracted copy.
                    File.Delete(Path.Combine(GetCurrentExecutionPath(), f));
                    if (File.Exists(orig))
                    {
                        File.Move(orig, Path.Combine(GetCurrentExecutionPath(), f));
                    }
                }
                catch (Exception e)
                {
                    Logger.Log(string.Format("Cannot delete extracted file: '{0}'", f), e);
                }
            }
        }

        /// <summary>
        /// Cleans SCS installation's leftovers in InstallationPath folder, like
        /// NorlaZa.msi, NorlaZa.exe.config.
        /// Leaves user files (logs) as they are.
        /// </summary>
        /// <param name="path">Path to installation folder.</param>
        static internal void CleanFilesAfterRemove(string path)
        {
            // Besides the documented leftovers this also removes the installer executable, its
            // .config and the .bak copies UnPackEmbeddedFiles leaves; names match
            // case-insensitively and only files directly in path are checked.
            var toBeDeletedFiles = new List<string> { 
                    GetEXEnoPath(),
                    GetEXEnoPath() + ".config",
                    "NorlaZa.msi",
                    "NorlaZaMSI.log",
                    "InstallerLogger.config",
                    "DatabaseTool.exe",
                    "DatabaseTool.exe.config",
                    "IAMT_MP_InstallDll.dll",
                    "NorlaZa.msi" + ".bak",
                    "InstallerLogger.config"+ ".bak",
                    "DatabaseTool.exe"+ ".bak",
                    "DatabaseTool.exe.config"+ ".bak",
                    "IAMT_MP_InstallDll.dll"+ ".bak"
                    };
            if (!Directory.Exists(path))
            {
                return;
            }
            foreach (var filePath in Directory.GetFiles(path))
            {
                if (toBeDeletedFiles.Contains(Path.GetFileName(filePath), StringComparer.OrdinalIgnoreCase))
                    if (File.Exists(filePath))
                        File.Delete(filePath);
            }
            // The folder itself goes only when neither a file nor a subfolder is left in it, so
            // remaining logs keep it in place.
            var thisFolder = new DirectoryInfo(path);
            if (thisFolder.GetFiles().Length == 0 &&
                thisFolder.GetDirectories().Length == 0)
            {
                Directory.Delete(path);
            }
        }

        //Copy Installer to Uninstall path from temp since deleting self is no longer possible.
        static internal void CopyInstallerToUninstallPath(string installPath)
        {
            // Copies the running executable and its .config to the path that ChangeUninstallPath
            // writes into the uninstall entry, creating the folder and overwriting older copies; a
            // missing source is skipped and any error is only logged.
            var exe = GetEXEFullPath();
            var configExe = GetEXEFullPath() + ".config";
            try
            {
                var fullPath = GetUninstallInstallerEXEPath(installPath);
                var FI = new FileInfo(fullPath);
                if (File.Exists(exe))
                {
                    if (!Directory.Exists(FI.Directory.FullName))
                    {
                        Directory.CreateDirectory(FI.Directory.FullName);
                    }
                    File.Copy(exe, fullPath, true);
                }
                if (File.Exists(configExe))
                {
                    if (!Directory.Exists(FI.Directory.FullName))
                    {
                        Directory.CreateDirectory(FI.Directory.FullName);
                    }
                    File.Copy(configExe, fullPath + ".config", true);
                }
            }
            catch (Exception ex)
            {
                Logger.Log(ex.Message);
            }
        }

        /// <summary>
        /// Folder of the assembly containing this class; UnPackEmbeddedFiles, DeleteUnpackedFiles
        /// and DeleteYourself all work there.
        /// </summary>
        public static string GetCurrentExecutionPath()
        {
            return Path.GetDirectoryName(System.Reflection.Assembly.GetExecutingAssembly().Location);
        }

        #region Application Lock
        /// <summary>
        /// Checks up to six times, 500 ms apart, for another process with this process's name.
        /// Returns false as soon as this is the only one, or at once under a debugger, and true if
        /// others remain after about three seconds. The wait gives an instance that just launched a
        /// copy, as RunInstallerFromTemp does before exiting, time to end; the copy keeps the same
        /// file name and so the same process name.
        /// </summary>
        internal static bool IsRunning()
        {

            for (int i = 0; i < 6; ++i)
            {
                if (Process.GetProcesses().Where(x => x.ProcessName.Equals(Process.GetCurrentProcess().ProcessName)).ToList().Count() > 1 && !Debugger.IsAttached)
                {
                    Thread.Sleep(500);
                    continue;
                }
                return false;
            }
            return true;
        }

        internal static void ShowIsRunningDialog(string extend)
        {
            // The extend text is appended in parentheses only when given; the application then
            // shuts down, or the process exits at once without a WPF Application.
            MessageBoxView.Error(Properties.Resources.ApplicationAlreadyRunningErrorMessage + (string.IsNullOrEmpty(extend) ? string.Empty : " (" + extend + ")"));
            if (Application.Current == null)
            {
                Environment.Exit(0);
                return;
            }
            Application.Current.Shutdown();
        }

        internal static void ShowMissingConfigFileDialog(string extend)
        {
            // Same pattern as ShowIsRunningDialog, for a missing .config file.
            MessageBoxView.Error(Properties.Resources.ApplicationMissingConfigFileErrorMessage + (string.IsNullOrEmpty(extend) ? string.Empty : " (" + extend + ")"));
            if (Application.Current == null)
            {
                Environment.Exit(0);
                return;
            }
            Application.Current.Shutdown();
        }

        //Normalizes a path for quick comparisons
        internal static string NormalizePath(string path)
        {
            return Path.GetFullPath(new Uri(path).LocalPath)
                       .TrimEnd(Path.DirectorySeparatorChar, Path.AltDirectorySeparatorChar)
                       .ToUpperInvariant();
        }

        internal static bool IsRunningFromTempFolder()
        {
            // Case-insensitive substring test against %temp%, so any location under the temp
            // folder counts, not only the per-run subfolder.
            return InstallationCommons.GetEXEFullPath().ToLower().Contains(Environment.GetEnvironmentVariable("temp").ToLower());
        }

        #endregion Application Lock
        #region Run as administrator
        internal static bool IsAdmin()
        {
            // Checks the current token; under UAC an unelevated administrator reports false.
            var ident = WindowsIdentity.GetCurrent();
            var prin = new WindowsPrincipal(ident);
            return prin.IsInRole(WindowsBuiltInRole.Administrator);
        }

        internal static void ShowNotAdminDialog()
        {
            // Fatal error, then shutdown as in the other dialog helpers.
            MessageBoxView.FatalError(Properties.Resources.ApplicationIsNotRunningWithAdmin);
            if (Application.Current == null)
            {
                Environment.Exit(0);
                return;
            }
            Application.Current.Shutdown();
        }

        #endregion Run As Administrator
        #region Obsolete Registry keys
        /// <summary>
        /// Add/Delete the obsolete registry key containing DisplayName attribute.
        /// </summary>
        /// <param name="toAdd">Set true to readd, false to delete.</param>
        internal void AlterWindowsInstallerRegKey(bool toAdd)
        {
            //Logs
            Logger.Log("AlterWindowsInstallerRegKey Start");
            // The packed product code names the key, so ProductCode must be set first; the key is
            // opened writable.
            var registrySubKey = Registry.ClassesRoot.OpenSubKey(@"Installer\Products\" + _transformedProductCode,
                true);
            Logger.Log("AlterWindowsInstallerRegKey Start  For tProdCode = " + _transformedProductCode + " toAdd = " + toAdd);

            if (registrySubKey != null)
            {
                if (toAdd)
                {
                    Logger.Log("Recreating obsolete registry key...");
                    //Recreating the key
                    registrySubKey.SetValue("ProductName", "Intel® Setup and Configuration Software");
                }
                else
                {
                    Logger.Log("Deleting obsolete registry key...");
                    // Removing a ProductName that is absent raises ArgumentException, caught
                    // below, so a repeated removal does nothing further.
                    try
                    {
                        registrySubKey.DeleteValue("ProductName");
                        Logger.Log("Deleted successfully.");
                    }
                    catch (ArgumentException)
                    {
                        //value doesnt exist
                    }
                }
            }
            else
            {
                try
                {
                    // Reached when the usual registry view lacks the key; every failure on this
                    // path is swallowed, and the method reports nothing back either way.
                    var regaccs = new RegistryX64Accessor(RegistryHive.ClassesRoot, @"Installer\Products\" + _transformedProductCode, (int)RegistryRights.FullControl);
                    if (toAdd)
                    {
                        Logger.Log("Recreating obsolete registry key x64...");
                        //Recreating the key
                        regaccs.SetValue("ProductName", "Intel (R) Setup and Configuration Software");
                    }
                    else
                    {
                        Logger.Log("Deleting obsolete registry key x64...");
                        try
                        {
                            regaccs.DeleteValue("ProductName");
                            Logger.Log("Deleted successfully.");
                        }
                        catch (ArgumentException)
                        {
                            //value doesnt exist
                        }

                    }
                }
                catch
                {
                    //Cannot Read it from the Installer node of registry
                }
            }
        }

        #endregion
        internal static void DeleteRCSLogFiles(string logsLocation)
        {
            // Deletes *.log files directly in logsLocation, then the folder if nothing is left;
            // there is no existence check, so a missing folder throws to the caller.
            foreach (var filePath in Directory.GetFiles(logsLocation, "*.log"))
            {
                File.Delete(filePath);
            }
            var thisFolder = new DirectoryInfo(logsLocation);
            if (thisFolder.GetFiles().Length == 0 &&
                thisFolder.GetDirectories().Length == 0)
            {
                Directory.Delete(logsLocation);
            }
        }

        internal static void DeleteFilesFromInstallationFolder()
        {
            // Removes two leftovers from the product installation folder and then the folder if
            // empty; unlike CleanFilesAfterRemove, names here match case-sensitively.
            var installPath = SCSInstaller.ProductFactory.Installer.Product.ProductInstallationFolder;
            var filesToBeDeleted = new[]{
                    "NorlaZaMSI.log",
                    "InstallerLogger.config"
                    };
            if (!Directory.Exists(installPath))
            {
                return;
            }
            foreach (var filePath in Directory.GetFiles(installPath))
            {
                if (filesToBeDeleted.Contains(Path.GetFileName(filePath)))
                    if (File.Exists(filePath))
                        File.Delete(filePath);
            }
            var thisFolder = new DirectoryInfo(installPath);
            if (thisFolder.GetFiles().Length == 0 &&
                thisFolder.GetDirectories().Length == 0)
            {
                Directory.Delete(installPath);
            }
        }

        internal static bool IsRCSServiceDisabled()
        {
            try
            {
                // Looks up the RCSServer service through WMI; true only when it is both Disabled
                // and Stopped. A ManagementException, e.g. when no such service exists, also
                // counts as disabled; other exceptions propagate.
                var service = new ManagementObject(@"\root\cimv2:win32_Service.Name='" + "RCSServer" + "'");
                if ((string)service["StartMode"] == "Disabled" && (string)service["State"] == "Stopped")
                    return true;
                else
                    return false;
            }
            catch (ManagementException)
            {
                return true;
            }
        }

        public void RemoveUninstallRegKey()
        {
            // Deletes the product's {GUID} subkey under Uninstall; the doubled braces in the
            // format string produce literal braces. Nothing is caught here, so failures surface to
            // the caller.
            var regKey = Registry.LocalMachine.OpenSubKey(@"Software\Microsoft\Windows\CurrentVersion\Uninstall", true);
            regKey.DeleteSubKey(string.Format("{{{0}}}", _productCode));
        }
    }
}
