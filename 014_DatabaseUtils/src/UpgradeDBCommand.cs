using System;
using System.Collections.Generic;
using System.Reflection;
using CLIParser;
using DBToolErrors;
using DatabaseUtils.Properties;

namespace DatabaseUtils
{
    /// <summary>
    /// "UpgradeDB": brings a database of an older version to the version of this tool, through the
    /// upgrade scripts of each version on the way. A database of version 8 also gets a new storage
    /// key, whose passphrase is printed. /RCSisDisabled says that the service was stopped first.
    /// </summary>
    public class UpgradeDBCommand : DBCommand
    {
        public const string CMD_UPGRADE_SCS_DB = "UpgradeDB";
        public const string RCSIsDisabledParam = "/RCSisDisabled";
        private const string UpgradeDB_syntax =
            "UpgradeDB /RCSisDisabled DBServer=<DB server> DBName=<DB Name>\n\t " +
            "[KeyFileName=<file name>] [Username=<SQL login name> Password=<SQL Login password>]";

        private static readonly List<CLIParameter> parameters = new List<CLIParameter>
        {
            new CLIParameter { Description = Resources.i_disabled_rcs_description, Mandatory = false, Name = RCSIsDisabledParam },
            new CLIParameter { Description = Resources.db_server_description, Mandatory = true, Name = DBServerParam },
            new CLIParameter { Description = Resources.db_name_description, Mandatory = true, Name = DBNameParam },
            new CLIParameter { Description = Resources.cert_file_name_description, Mandatory = false, ValueRequired = true, Name = "KeyFileName" },
            new CLIParameter { Description = Resources.username_description, Mandatory = false, Name = SqlUserParam },
            new CLIParameter { Description = Resources.sql_password_description, Mandatory = false, Name = SQLPwdParam }
        };

        public UpgradeDBCommand()
            : base(CMD_UPGRADE_SCS_DB, Resources.upgradedb_description, UpgradeDB_syntax, parameters, false, false)
        {
        }

        public override void Validate()
        {
            base.Validate();
            if (GetValue(RCSIsDisabledParam) == null)
            {
                throw new SCSException(ReturnCodes.ERR_I_DISABLED_RCS_FLAG_IS_MISSING);
            }
        }

        public override void RunAction(DBConnection connection)
        {
            Version toolVersion = Assembly.GetExecutingAssembly().GetName().Version;
            connection.ConnParams.dbVersion = toolVersion.ToString();
            DBOperations dbOps = new DBOperations(connection);

            Logging.Log(Resources.Verifying_user_permission_on_database___);
            dbOps.DBExists();
            dbOps.CheckUpgradePermissions();

            Logging.Log(Resources.Verifying_database_version___);
            dbOps.CheckUpgradeStatus();
            dbOps.GetDBVersion();
            Version dbVersion = DBOperations.GetSCSVersion();
            Version current = new Version(toolVersion.Major, toolVersion.Minor);

            if (dbVersion == current)
            {
                Logging.Log(Resources.No_changes_to_DB);
                return;
            }
            if (dbVersion > current)
            {
                throw new SCSException(ReturnCodes.ERR_HIGHER_DB_VERSION);
            }
            if (dbVersion.Major < 8)
            {
                throw new SCSException(ReturnCodes.ERR_CANT_UPGRADE_DB_VERSION);
            }

            string keyFile = GetValue("KeyFileName");
            if (dbVersion.Major > 8 && !string.IsNullOrEmpty(keyFile))
            {
                throw new SCSException(ReturnCodes.ERR_STORAGE_KEY_FILE_CANNOT_BE_CHANGED_IN_UPGRADE);
            }

            System.Security.SecureString keyPassword = null;
            if (dbVersion.Major == 8)
            {
                // Version 8 kept no storage key: the upgrade makes one.
                if (!string.IsNullOrEmpty(keyFile))
                {
                    CertificateCreator.Instance.RCSStorageFileName = keyFile;
                }
                keyPassword = CertificateCreator.Instance.MakeCertAction();
                if (keyPassword == null || keyPassword.Length == 0)
                {
                    Logging.LogError(Resources.Cannot_generate_encryption_key);
                    throw new SCSException(ReturnCodes.ERR_CANNOT_CREATE_CERT);
                }
            }

            try
            {
                if (dbVersion.Major == 8)
                {
                    dbOps.Upgrade8to9(dbVersion);
                }
                if (dbVersion.Major <= 9)
                {
                    dbOps.Upgrade9to10();
                }
                dbOps.UpgradeVersionInDB10Onwards();
                dbOps.CompareDBVersion(500 + (toolVersion.Major - 10) * 10 + toolVersion.Minor, false);
            }
            catch (SCSException)
            {
                Logging.LogError(Resources.DB_Upgrade_failed);
                Logging.LogError(Resources.Restore_DB_try_again);
                throw;
            }

            if (keyPassword != null)
            {
                CertificateCreator.DisplayCertPassword(keyPassword);
            }
        }
    }
}
