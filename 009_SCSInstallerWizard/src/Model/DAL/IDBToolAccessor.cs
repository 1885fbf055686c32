/*
 * Database operations that DatabaseOperationsManager calls through this interface. The optional
 * username and password default to empty strings, and DatabaseOperationsManager leaves them empty
 * when it calls without a SQL login. CreateDB and UpgradeDB return the storage key password, and
 * CheckUserCredentials returns a numeric result code.
 */
using System;
using System.Security;

namespace SCSInstallerWizard.Model.DAL
{
    public interface IDBToolAccessor
    {
        void CheckDBConnection(String pSQLServer, String pDBName, String pUsername, String password, Boolean windowsAuth);
        SecureString GenerateStorageKey(String path);
        SecureString CreateDB(String keyPath, String pSQLServer, String pDBName, String pUsername = "", String password = "");
        SecureString UpgradeDB(String keyPath, String pSQLServer, String pDBName, String pUsername = "", String password = "");
        void DeleteDB(String pSQLServer, String pDBName, String StorageKeyPath, String pUsername = "", String password = "");
        void AddUser(String pSQLServer, String pDBName, String pUsername, String password, Boolean windowsAuth, String creatorUserName = "", String creatorPassword = "");
        Int32 CheckUserCredentials(String pSQLServer, String pUsername = "", String password = "");
    }
}
