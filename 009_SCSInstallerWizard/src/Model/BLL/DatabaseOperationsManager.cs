/*
 * Creates or upgrades the product database through an IDBToolAccessor and then gives the
 * configured account access to it. The constructor fixes the account name and the storage key file
 * path. PrepareDB first tries the supplied SQL login when Windows authentication is off, and
 * otherwise, or when that login is rejected, repeats the work through accessor calls that pass no
 * username. PrepareDBWithSpecialCred does the same work with the static installer login instead.
 * Both methods return the key password the accessor produces. They wrap accessor failures in
 * DBOperationFailedException, and if adding the user fails they try to delete the database they
 * just created.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Sql;
using System.IO;
using System.Linq;
using System.Security;
using System.Windows.Threading;
using Intel.SCS.WizardUX;
using SCSInstallerWizard.Model.DAL;
using SCSInstallerWizard.Properties;
using RalleNix.Utils;

namespace SCSInstallerWizard.Model.BLL
{
    class DatabaseOperationsManager
    {
        private string _DBName;
        /// <summary>
        /// Defaults to a new DBToolAccessor when the constructor gets null, so callers may pass in
        /// any other IDBToolAccessor.
        /// </summary>
        private SCSInstallerWizard.Model.DAL.IDBToolAccessor _accessor;
        /// <summary>
        /// Reset to null at the start of each PrepareDB call and filled by whichever create or
        /// upgrade call succeeds.
        /// </summary>
        private System.Security.SecureString _keyPassword;
        private string _RCSUserName;
        private bool _RCSWinAuth;
        private System.Security.SecureString _RCSUserPassword;

        private string _SQLServer;
        /// <summary>
        /// Static, so every instance shares it; PrepareDBWithSpecialCred reads this and
        /// InstallerSQLPassword, so both must be set before it is called.
        /// </summary>
        public static string InstallerSQLUserName { get; set; }
        public static System.Security.SecureString InstallerSQLPassword { get; set; }

        /// <summary>
        /// True for every flow except Upgrade, including None, Modify and Remove, so all of those
        /// take the create path.
        /// </summary>
        private bool nonUpgradeFlow { get { return Program.Cmd != View.Infrastructure.InstallerFlow.Upgrade; } }

        /// <summary>
        /// Set in the constructor and computed again, with the same value, at the start of
        /// PrepareDBWithSpecialCred.
        /// </summary>
        public System.String StorageKeyPath { get; private set; }

        public DatabaseOperationsManager(System.String pSQLServer, System.String pDBName, System.String pUsername, System.Security.SecureString password, System.Boolean RCSwinauth, IDBToolAccessor accessor = null)
        {
            this._accessor = accessor ?? new SCSInstallerWizard.Model.DAL.DBToolAccessor();
            this._SQLServer = pSQLServer;
            this._DBName = pDBName;
            this._RCSUserName = pUsername;

            // Keeps only the host part, lower-cased; for example "DBHOST\\SQLEXPRESS" gives
            // "dbhost".
            System.String sqlServerName = pSQLServer.ToLower().Split('\\')[0];
            // Applies when the account name contains "networkservice" (case and spaces ignored, so
            // "NT AUTHORITY\\Network Service" matches) and the host is none of the local aliases
            // or this machine's name; the account is then rewritten to the computer account form
            // DOMAIN\\MACHINE$.
            if (this._RCSUserName.ToLower().Replace(" ", String.Empty).Contains("networkservice") && sqlServerName != "(local)" && sqlServerName != "." && sqlServerName != "localhost" && sqlServerName != System.Environment.MachineName.ToLower())
            {
                this._RCSUserName = System.Environment.UserDomainName + "\\" + System.Environment.MachineName + "$";
            }

            this._RCSUserPassword = password;
            this._RCSWinAuth = RCSwinauth;
            // The key file sits in the original execution folder and is named after the database;
            // for example database "RCSDB" gives "StorageKey_RCSDB.key".
            this.StorageKeyPath = Path.Combine(Model.DAL.InstallationCommons.OriginalExecutionPath, "StorageKey_" + this._DBName + ".key");
        }

        public SecureString PrepareDB()
        {
            this._keyPassword = null;
            System.Boolean useWindowsDomainCred = true; //We need at least one attempt
            if (!this._RCSWinAuth)
            {
                try
                {
                    if (this.nonUpgradeFlow)
                    {
                        // On the create path the supplied login is checked first; any code other
                        // than the two rejection codes below goes straight on to CreateDB with
                        // that login.
                        Int32 creationResult = this._accessor.CheckUserCredentials(this._SQLServer, this._RCSUserName, this._RCSUserPassword.ConvertToUnsecureString());
                        switch (creationResult)
                        {
                            case 250: //Checking the database credentials returned "no permissions"
                            case 254: //Checking the database credentials returned "bad credentials"
                                {                                    
                                    useWindowsDomainCred = false;
                                    break;
                                }
                            default:
                                {
                                    this._keyPassword = this._accessor.CreateDB(this.StorageKeyPath, this._SQLServer, this._DBName, this._RCSUserName, this._RCSUserPassword.ConvertToUnsecureString());
                                    break;
                                }
                        }
                    }
                    else
                    {
                        // The upgrade path runs UpgradeDB with the supplied login and does no
                        // credential check first.
                        this._keyPassword = this._accessor.UpgradeDB(this.StorageKeyPath, this._SQLServer, this._DBName, this._RCSUserName, this._RCSUserPassword.ConvertToUnsecureString());
                    }
                }
                catch (Model.DAL.DatabaseToolException ex)
                {
                    throw new DBOperationFailedException(nonUpgradeFlow? Properties.Resources.Failed_to_create_the_database : Properties.Resources.Failed_to_upgrade_the_database, ex);
                }

                // When the login was accepted, the method returns here without calling AddUser;
                // only the fallback path below adds the user.
                if (useWindowsDomainCred)
                {
                    return this._keyPassword;
                }
            }

            // Reached when Windows authentication was chosen or the SQL login was rejected; the
            // create or upgrade is repeated without a username or password.
            try
            {
                if (this.nonUpgradeFlow)
                {
                    Int32 creationResult = this._accessor.CheckUserCredentials(this._SQLServer);
                    switch (creationResult)
                    {
                        case 251: //Checking the database credentials returned "sysadmin" permissions
                            this._keyPassword = this._accessor.CreateDB(this.StorageKeyPath, this._SQLServer, this._DBName);
                            break;
                        default:
                            // Any result other than the one case above stops the create with
                            // NoSufficientCredentialsException, which carries the code and its
                            // message.
                            throw new NoSufficientCredentialsException(new Model.DAL.DatabaseToolException(creationResult, DBToolErrors.ReturnCodes.GetErrorMessage(creationResult)));
                    }
                }
                else
                {
                    this._keyPassword = this._accessor.UpgradeDB(this.StorageKeyPath, this._SQLServer, this._DBName);
                }
            }
            catch (Model.DAL.DatabaseToolException ex)
            {
                throw new DBOperationFailedException(nonUpgradeFlow ? Properties.Resources.Failed_to_create_the_database : Properties.Resources.Failed_to_upgrade_the_database, ex);
            }

            // Only the create flow grants the account, passing its own password and authentication
            // mode; an upgrade returns the key password with no grant.
            if (this.nonUpgradeFlow)
            {
                try
                {
                    this._accessor.AddUser(this._SQLServer, this._DBName, this._RCSUserName, this._RCSUserPassword.ConvertToUnsecureString(), this._RCSWinAuth);
                }
                catch (Model.DAL.DatabaseToolException ex)
                {
                    // Removes the new database and its key file; errors here are swallowed so that
                    // the caller sees the AddUser failure instead.
                    try
                    {
                        this._accessor.DeleteDB(this._SQLServer, this._DBName, this.StorageKeyPath);
                    }
                    catch (DatabaseToolException)
                    {
                    }

                    throw new DBOperationFailedException(Properties.Resources.Failed_to_add_the_RCS_user_to_the_database, ex);
                }
            }

            return this._keyPassword;
        }

        /// <summary>
        /// Works like the fallback path of PrepareDB but runs every call with InstallerSQLUserName
        /// and InstallerSQLPassword. On create, the check must return exactly 251, and any other
        /// code, rejections included, throws NoSufficientCredentialsException.
        /// </summary>
        public SecureString PrepareDBWithSpecialCred()
        {
            System.Security.SecureString dbPassword = null;
            this.StorageKeyPath = Path.Combine(Model.DAL.InstallationCommons.OriginalExecutionPath, "StorageKey_" + this._DBName + ".key");

            try
            {
                if (this.nonUpgradeFlow)
                {
                    Int32 creationResult = this._accessor.CheckUserCredentials(this._SQLServer, InstallerSQLUserName, InstallerSQLPassword.ConvertToUnsecureString());
                    if (creationResult != 251)
                    {
                        throw new NoSufficientCredentialsException(new Model.DAL.DatabaseToolException(creationResult, DBToolErrors.ReturnCodes.GetErrorMessage(creationResult)));
                    }

                    dbPassword = this._accessor.CreateDB(this.StorageKeyPath, this._SQLServer, this._DBName, InstallerSQLUserName, InstallerSQLPassword.ConvertToUnsecureString());
                }
                else
                {
                    dbPassword = this._accessor.UpgradeDB(this.StorageKeyPath, this._SQLServer, this._DBName, InstallerSQLUserName, InstallerSQLPassword.ConvertToUnsecureString());
                }
            }
            catch (Model.DAL.DatabaseToolException ex)
            {
                throw new DBOperationFailedException(nonUpgradeFlow ? Properties.Resources.Failed_to_create_the_database : Properties.Resources.Failed_to_upgrade_the_database, ex);
            }

            if (this.nonUpgradeFlow)
            {
                try
                {
                    // The installer login is passed as the creator, so the grant runs under it
                    // rather than under the account being added.
                    this._accessor.AddUser(this._SQLServer, this._DBName, this._RCSUserName, this._RCSUserPassword.ConvertToUnsecureString(), this._RCSWinAuth, InstallerSQLUserName, InstallerSQLPassword.ConvertToUnsecureString());
                }
                catch (Model.DAL.DatabaseToolException ex)
                {
                    try
                    {
                        // The cleanup delete also uses the installer login, and its errors are
                        // swallowed like those in PrepareDB.
                        this._accessor.DeleteDB(this._SQLServer, this._DBName, this.StorageKeyPath, InstallerSQLUserName, InstallerSQLPassword.ConvertToUnsecureString());
                    }
                    catch (DatabaseToolException)
                    {
                    }

                    throw new DBOperationFailedException(Properties.Resources.Failed_to_add_the_RCS_user_to_the_database, ex);
                }
            }

            return dbPassword;
        }

        /// <summary>
        /// Asks SqlDataSourceEnumerator for the SQL Server instances it can find and returns one
        /// display string for each.
        /// </summary>
        public static System.Collections.Generic.List<System.String> GetSQLServers()
        {
            System.Collections.Generic.List<System.String> sqlServersFound = new System.Collections.Generic.List<System.String>();

            foreach (DataRow row in System.Data.Sql.SqlDataSourceEnumerator.Instance.GetDataSources().Rows)
            {
                // A named instance gives "Server\\Instance"; a default instance has no string in
                // InstanceName (the cell holds DBNull), so only the server name is used.
                if (row["InstanceName"] is System.String)
                {
                    sqlServersFound.Add(row["ServerName"] + "\\" + row["InstanceName"]);
                }
                else
                {
                    sqlServersFound.Add(row["ServerName"].ToString());
                }
            }

            return sqlServersFound;
        }
    }
}
