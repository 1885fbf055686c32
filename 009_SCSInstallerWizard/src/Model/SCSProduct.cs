using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;

using Intel.SCS.WizardUX.Model;

using SCSInstallerWizard.Model.DAL;
using SCSInstallerWizard.View.Infrastructure;
using SCSInstallerWizard.Properties;

namespace SCSInstallerWizard.Model
{
    /// <summary>
    /// Reads the MSI next to the executable and detects an installed copy through its upgrade code.
    /// From the two versions it decides whether this run installs, upgrades or refuses.
    /// </summary>
    public class SCSProduct : IProduct
    {

        public const string ScsName = "Example® Setup and Configuration Software";
        public const string ScsDescription = "The Example SCS lets you automatically configure computers that contain Example® Active Management Technology (Example(R) AMT).";

        //static properties
        public static readonly Version ScsVersion;
        private static string oldPath;
        
        //static constructor
        static SCSProduct()
        {
            // Getting the current executable version (*System Assembly* not the file)
            ScsVersion = Assembly.GetExecutingAssembly().GetName().Version;

            // Fills the embedded files from installer into temp directory.
            InstallationCommons commons = new InstallationCommons();
            // Runs once before the first instance is built, so unpacking happens before any
            // constructor code runs.
            commons.UnPackEmbeddedFiles();
        }

        //constructor
        public SCSProduct()
        {
            Logger.Log(Resources.SCSProduct_start);
       
            // Reads all needed fields from the MSI
            FullPathToMSI = Path.Combine(InstallationCommons.GetCurrentExecutionPath(), "NorlaZa.msi");
            MSI msi = new MSI(FullPathToMSI);
            ProductVersion = msi.ProductVersion;
            ProductName = msi.ProductName;
            ProductCode = msi.ProductCode;
            UpgradeCode = msi.UpgradeCode;

            // Initializing the features WITHOUT adding any directory path for every one of the features
            Features = new Dictionary<string, IFeature>
                           {
                               { "Service", new ServiceFeature() },
                               { "TlsOptIn", new TlsOptInFeature() },
                               { "Console", new ConsoleFeature() }
                           };

            // Extracting out the property inside the constructor, for source code readability
            Logger.Log(Resources.SCSProduct_intialize_license);
            // Loading the licence from resources
            License = Resources.Intel_R__SCS_License_Agreement;
            string version = "";
            bool isInstalled = false;
            // if already installed (analyze the registry)
            if (InstallationCommons.IsSCSInstalled(UpgradeCode, Features, out version, out oldPath))
            {
                isInstalled = true;
            }

            InstallationCommons commons = new InstallationCommons();





            if (isInstalled)
            {
                Logger.Log(Resources.SCSProduct_initialize_product_info);
                // Setting the properties from registry
                InstalledVersion = new Version(version);
                ProductInstallationFolder = oldPath;


                // Find the InstallerFlow of the current action according the analysis of the installed versions with MSI's version.
                Program.Cmd = WhatInstallerFlow(InstalledVersion, msi.ProductVersion);

                // Folder adjustment applies only to installed majors above 9. Older installs keep
                // their folder.
                if (InstalledVersion.Major > 9)
                {
                    //in case of upgrade (not upgrade not supported)
                    if (Program.Cmd == InstallerFlow.Upgrade)
                    {
                        //modify the installation directory if needed because of v11 and v11.1
                        AdjustInstallationFolder(InstalledVersion);
                        //after the chanes in the folder name, set the command for upgrade again
                        Program.Cmd = InstallerFlow.Upgrade;
                    }
                }

            }
            else
            {
                Logger.Log(Resources.SCSProduct_initialize_features_to_be_installed);
                // tag all the features as Install!
                foreach (var feature in Features)
                {
                    // TLS feature defaults to Preserve
                    if (feature.Value.FeatureName == Resources.TlsOptInFeature_FeatureName_)
                        continue;
                    // A fresh install therefore puts Service and Console in ADDLOCAL.
                    feature.Value.Task = InstallerTask.Install;
                }

                Logger.Log(Resources.initialize_default_installation_folder);
                // Determine installation drive
                string root = Environment.GetFolderPath(Environment.SpecialFolder.ProgramFiles);
                // Example: assembly version 12.3.x.y with Program Files at C:\Program Files gives
                // C:\Program Files\Example\SCS12.3. Build and revision are not part of the folder
                // name.
                ProductInstallationFolder = String.Format(@"{0}\Example\SCS{1}.{2}", root, ScsVersion.Major, ScsVersion.Minor);
            }



            Logger.Log(Resources.SCSProduct_end);

        }

   
        #region properties

        #region static properties

     
        /// <summary>
        /// Assigned by the instance constructor from the registry lookup of an installed copy.
        /// </summary>
        public static string OldPath
        {
            get { return oldPath; }
        }


        #endregion properties

        #endregion static properties


        #region IProduct implementation

        public Dictionary<string, IFeature> Features { get; private set; }

        public string FullPathToMSI { get; set; }

        public Guid ProductCode { get; private set; }

        public Guid UpgradeCode { get; private set; }


        public string License { get; set; }

        public string ProductName { get; set; }

        public string ProductDescription
        {
            get { return ScsDescription; }
        }

        public string ProductInstallationFolder { get; set; }

        public Version ProductVersion { get; set; }


        public bool SuccessfullyInstalled { get; set; }

        public bool Installing { get; set; }


        public Version InstalledVersion { get; set; }

       
        #endregion IProduct implementation

        #region private methods

 
        /// <summary>
        /// Only major and minor count; build and revision are ignored. Installed 9.0 with 9.1
        /// offered gives Upgrade, and 9.5 with 10.0 gives Upgrade. 10.0 with 9.x gives
        /// UpgradeNotSupported, and 9.1.100 with 9.1.200 gives None. 9.2 with 9.1 falls through to
        /// UpgradeNotSupported.
        /// </summary>
        private InstallerFlow WhatInstallerFlow(Version installedVersion, Version versionToBeInstalled)
        {
       
            // Notice: SCS 9.0 SECOND RELEASE was designate as 9.0.35334 and is now causing the following
            //  logic to behave unexpectedly.  The expected logic would be to claim version 9.0.35334 (35464)
            //  as already installed.  Instead it performs an unwanted upgrade.  The remedy here would be
            //  have the candidate setup package release engineering to version the SCS 9.0 MSI as SCS 9.0.35464.

            // upgrade is now only possible if major Version changes or major identical and minor is a rising Value
            //(9.0 -> 9.1 for example)
            if (versionToBeInstalled.Major > installedVersion.Major)
            {
                return InstallerFlow.Upgrade;
            }
            
            if (versionToBeInstalled.Major == installedVersion.Major && versionToBeInstalled.Minor > installedVersion.Minor)
            {
                return InstallerFlow.Upgrade;
            }

            if (versionToBeInstalled.Major < installedVersion.Major)
            {
                return InstallerFlow.UpgradeNotSupported;
            }

            // same version - no upgrade (maybe repair or remove)
            if (versionToBeInstalled.Major == installedVersion.Major && versionToBeInstalled.Minor == installedVersion.Minor)
            {
                return InstallerFlow.None;
            }

            // when the installedVersion is newer - upgrade not supported
            return InstallerFlow.UpgradeNotSupported;
            
        }

        /// <summary>
        /// Moves the target to a sibling folder named after this version, but only when the current
        /// folder carries the installed version's default name; a custom name is kept. Installed
        /// 11.0 expects "SCS11", 11.2 expects "SCS11.2" and 10.x expects "SCS10", compared ignoring
        /// case. So ...\Example\SCS11 becomes ...\Example\SCS12.3 for version 12.3.
        /// </summary>
        private void AdjustInstallationFolder(Version installedVersion)
        {

            string versionString;
            if (installedVersion.Major == 8 || installedVersion.Major > 11 || (installedVersion.Major == 11 && installedVersion.Minor > 0))
                
                versionString = installedVersion.ToString(2);
            else
            {
                versionString = installedVersion.Major.ToString();
            }

            DirectoryInfo directory = new DirectoryInfo(ProductInstallationFolder);


            if (directory.Name.Equals("SCS" + versionString, StringComparison.InvariantCultureIgnoreCase))
            {
                ProductInstallationFolder = Path.Combine(directory.Parent.FullName, "SCS" + ScsVersion.Major + "." + ScsVersion.Minor);
            }

            Logger.Log(" Upgrading SCS from " + installedVersion + " to " + ScsVersion, LogSeverity.Info);
            Logger.Log(" Installation will be in:  " + ProductInstallationFolder, LogSeverity.Info);

        }

        public string GetCMDParameters()
        {

            // InstalledVersion.Major is needed below to pick upgrade values. Without both
            // versions, a reinstall of all features is requested instead.
            if ( Program.Cmd == InstallerFlow.Upgrade && (ScsVersion == null || InstalledVersion == null))
            {
                return "REINSTALL=ALL REINSTALLMODE=vos";
            }
            
            StringBuilder sb = new StringBuilder();
       
            StringBuilder addLocal = new StringBuilder();
            StringBuilder remove = new StringBuilder();

            // Passes the to-be-installed features to ADDLOCAL cmdline parameter
            addLocal.Append(
                String.Join(",",
                        Features
                        .Where(x => x.Value.Task == InstallerTask.Install)
                        .Select(y => y.Key)
                        .ToArray()
                    )
                );
            // Passes the to-be-removable features to REMOVE cmdline parameter
            remove.Append(
                String.Join(",",
                        Features
                        .Where(x => x.Value.Task == InstallerTask.Remove)
                        .Select(y => y.Key)
                        .ToArray()
                    )
                );

            // Features left at Preserve appear in neither list. Empty lists are omitted rather
            // than passed as empty properties.
            if (addLocal.Length > 0)
                sb.Append("ADDLOCAL=" + addLocal);

            if (remove.Length > 0)
                sb.Append(" REMOVE=" + remove);


            if (!String.IsNullOrEmpty(ProductInstallationFolder))
                sb.Append(" INSTALLDIR=\"" + ProductInstallationFolder + "\"");
            
            // Fill the Upgrade-needed params of the features
            if (Program.Cmd == InstallerFlow.Upgrade)
            {
                // Only features already installed add upgrade values.
                foreach (var mfeature in Features.Where(f => f.Value != null && f.Value.IsInstalled == true))
                {
                    string par = mfeature.Value.GetUpgradeCMDParameters(InstalledVersion.Major);
                    if (par.Length > 0)
                    {
                        // AppendLine puts a line break after each fragment. The final Trim removes
                        // only leading and trailing whitespace, so breaks between fragments
                        // remain.
                        sb.AppendLine(par);
                    }
                }

                // Only an upgrade from major 8 adds UPGRADE=1.
                switch(InstalledVersion.Major)
                {
                    case 9:
                        break;
                    case 8:
                        sb.Append(" UPGRADE=1");
                        break;
                }
            }
            else
            {
                foreach (var mfeature in Features.Where(f => f.Value != null))
                {
                    string par = mfeature.Value.GetCMDParameters();
                    if (par.Length > 0)
                    {
                        sb.AppendLine(par);
                    }
                }
            }

            return sb.ToString().Trim();

        }
        #endregion methods

        public string ErrorOccuredMsg { get; set; }
    }
}
