/*
 * Service feature that holds the logon, SQL Server, database and storage key settings the
 * installer needs. It turns them into quoted installer properties. It offers two modes, with and
 * without a database, and starts in database mode with Windows authentication. GetCMDParameters
 * emits properties only when Task is Install. GetUpgradeCMDParameters ignores Task: it always
 * emits logon credentials, and emits database and storage key settings only when upgrading from a
 * major version below 9.
 */
using System;
using System.Collections.Generic;
using System.Security;
using System.Text;

using Intel.SCS.WizardUX.Model;

using SCSInstallerWizard.Properties;

namespace SCSInstallerWizard.Model
{
    internal class ServiceFeature : IFeature
    {
        public bool DBAltered { get; set; }

        public ServiceFeature()
        {
            // With WinAuth true, no SERVICE_SQL_USER or SERVICE_SQL_PASSWORD is emitted.
            WinAuth = true;
            Task = InstallerTask.Preserve;
            Connected = false;
            PossibleModes = new List<FeatureMode>
                      { new FeatureMode(Resources.FeatureSelectServiceDBMode, "..."),
                        new FeatureMode(Resources.FeatureSelectServiceNonDBMode, "...")
                      };
            // Must run after PossibleModes is filled. If no mode name matches the DB-mode
            // resource, CurrentMode stays null, and the parameter builders would throw when they
            // read CurrentMode.Name.
            SetDefaultMode();
        }

        public void SetDefaultMode()
        {
            CurrentMode = PossibleModes.Find(x => x.Name == Resources.FeatureSelectServiceDBMode);
        }


        public string FeatureName
        {
            get
            {
                return Resources.ServiceFeature_FeatureName_;
            }
        }

        public string FeatureDescription
        {
            get
            {
                return Resources.ServiceFeature_FeatureDescription_;
            }
        }


        public InstallerTask Task { get; set; }

        public bool Connected { get; set; }

        public bool RemoveLogsWhenFinished { get; set; }

        public string LogonUserName { get; set; }

        public string LogonUserPassword { get; set; }

        public string SQLServer { get; set; }

        public string DBName { get; set; }



        public bool WinAuth { get; set; }

        public string SQLUsername { get; set; }

        public string SQLPassword { get; set; }

        public string StorageKey { get; set; }

        public SecureString StorageKeyPassword { get; set; }

        public bool IsInstalled { get; set; }

        public List<FeatureMode> PossibleModes { get; set; }

        public FeatureMode CurrentMode { get; set; }

        public string GetCMDParameters()
        {
            // Remove and Preserve contribute nothing, so only Install reaches the builder below.
            if (Task == InstallerTask.Remove || Task == InstallerTask.Preserve)
                return "";
            StringBuilder sb = new StringBuilder();
            if (Task == InstallerTask.Install)
            {
                if (!String.IsNullOrEmpty(LogonUserName))
                {
                    sb.Append(" LOGON_USERNAME=\"" + LogonUserName + "\"");
                }
                if (!String.IsNullOrEmpty(LogonUserPassword))
                {
                    sb.Append(" LOGON_PASSWORD=\"" + LogonUserPassword + "\"");
                }

                // Each fragment starts with a space so the caller can join fragments directly. For
                // Install with LogonUserName "svc", DB mode, SQLServer "srv", DBName "db" and
                // WinAuth true, the result is: LOGON_USERNAME="svc" DB_MODE=1 SQL_SERVER="srv"
                // DB_NAME="db" STORAGE_KEY="k" START_SERVICE=1, for StorageKey "k".
                sb.Append(" DB_MODE=" + (CurrentMode.Name == Resources.FeatureSelectServiceDBMode ? "1" : "0"));

                if (CurrentMode.Name == Resources.FeatureSelectServiceDBMode)
                {
                    if (!String.IsNullOrEmpty(SQLServer))
                    {
                        sb.Append(" SQL_SERVER=\"" + SQLServer + "\"");
                    }

                    if (!String.IsNullOrEmpty(DBName))
                    {
                        sb.Append(" DB_NAME=\"" + DBName + "\"");
                    }

                    if (!WinAuth)
                    {
                        // Both values are emitted even if empty, unlike the server and database
                        // fields, which are skipped when empty.
                        sb.Append(" SERVICE_SQL_USER=\"" + SQLUsername + "\"");
                        sb.Append(" SERVICE_SQL_PASSWORD=\"" + SQLPassword + "\"");
                    }


                }

                // Emitted in both modes, and quoted even when StorageKey is null, which gives
                // STORAGE_KEY="".
                sb.Append(" STORAGE_KEY=\"" + StorageKey + "\"");


                // Start the service after install (make it less human intervention dependant)
                sb.Append(" START_SERVICE=1");



            }

            return sb.ToString();

        }



        public string GetUpgradeCMDParameters(int majorVersion)
        {
            StringBuilder sb = new StringBuilder();

            if (!String.IsNullOrEmpty(LogonUserName))
            {
                sb.Append(" LOGON_USERNAME=\"" + LogonUserName + "\"");
            }
            if (!String.IsNullOrEmpty(LogonUserPassword))
            {
                sb.Append(" LOGON_PASSWORD=\"" + LogonUserPassword + "\"");
            }

            // From major version 9 upward, only the logon fragments are returned, so upgrading
            // from 9 passes no DB_MODE, SQL or storage key settings.
            if (majorVersion < 9)
            {
                sb.Append(" DB_MODE=" + (CurrentMode.Name == Resources.FeatureSelectServiceDBMode ? "1" : "0"));

                if (CurrentMode.Name == Resources.FeatureSelectServiceDBMode)
                {
                    if (!String.IsNullOrEmpty(SQLServer))
                    {
                        sb.Append(" SQL_SERVER=\"" + SQLServer + "\"");
                    }

                    if (!String.IsNullOrEmpty(DBName))
                    {
                        sb.Append(" DB_NAME=\"" + DBName + "\"");
                    }

                    if (!WinAuth)
                    {
                        sb.Append(" SERVICE_SQL_USER=\"" + SQLUsername + "\"");
                        sb.Append(" SERVICE_SQL_PASSWORD=\"" + SQLPassword + "\"");
                    }
                }

                sb.Append(" STORAGE_KEY=\"" + StorageKey + "\"");

                // Start the service after install (make it less human intervention dependant)
                sb.Append(" START_SERVICE=1");

            }
            return sb.ToString();

        }


    }
}
