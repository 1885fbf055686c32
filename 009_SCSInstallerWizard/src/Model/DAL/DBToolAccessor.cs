/*
 * Drives a command-line database tool. Each public method builds one command string, logs a copy
 * with the password shown as question marks, and runs the tool through RunDBTool. A failing exit
 * code becomes a DatabaseToolException carrying that code and the captured error text. CreateDB,
 * GenerateStorageKey, and UpgradeDB for installed major version 8 parse the storage key passphrase
 * from the tool's standard output and return it as a SecureString. The class keeps no state
 * between calls. UpgradeDB reads the installed version from SCSInstaller.ProductFactory, so that
 * product must already have an InstalledVersion.
 */
using System;
using System.Diagnostics;
using System.Security;
using RalleNix.Utils;
namespace SCSInstallerWizard.Model.DAL
{
    class DBToolAccessor:IDBToolAccessor
    {
        /// <summary>
        /// Bare name with no folder or extension. The process runs with WorkingDirectory set to the
        /// execution path, and the catch message assumes the tool sits there as DatabaseTool.exe.
        /// </summary>
        const string DBToolPath = @"DatabaseTool";
        /// <summary>
        /// Returns the tool's exit code. If the process cannot be started or read, it returns -1
        /// with the exception message plus the expected tool path. Output and error text are read
        /// while the process runs.
        /// </summary>
        int RunDBTool(string param, out string output, out string error)
        {
            output = "";
            error = "";
            int exitCode;
           
            try
            {
                ProcessStartInfo psi = new ProcessStartInfo(DBToolPath, param)
                {
                    CreateNoWindow = true,
                    WindowStyle = ProcessWindowStyle.Hidden,
                    WorkingDirectory = InstallationCommons.GetCurrentExecutionPath(),
                    UseShellExecute = false,
                    RedirectStandardOutput = true,
                    RedirectStandardError = true
                };


            Process dbtool = new Process {StartInfo = psi};
            using (dbtool)
            {
                System.Text.StringBuilder errorText = new System.Text.StringBuilder();
                // Standard error is collected asynchronously here while standard output is read
                // synchronously below. Reading both pipes synchronously could block if the tool
                // filled the error pipe while this code waited on output. A null Data marks end of
                // stream and is skipped.
                dbtool.ErrorDataReceived += (s, a) => { if (a.Data != null) errorText.AppendLine(a.Data); };
                dbtool.Start();
                dbtool.BeginErrorReadLine();
                output = dbtool.StandardOutput.ReadToEnd();
                // Runs after ReadToEnd, so output is complete. The parameterless WaitForExit also
                // waits for the asynchronous error reads to finish, so errorText is whole when
                // copied.
                dbtool.WaitForExit();
                exitCode = dbtool.ExitCode;
                error = errorText.ToString();
            }
            }
            catch(Exception e)
            {
                exitCode = -1;
                // Covers any failure to start or read the tool. Every caller treats -1 as a
                // failure and throws with this message.
                error = e.Message +  " (" + InstallationCommons.GetCurrentExecutionPath() + @"\DatabaseTool.exe)";
            }
            return exitCode;
        }

        static SecureString GetPassFromOutput(string output)
        {

            // Takes the text after the first "Encryption Key Passphrase: " up to the next newline.
            // For output "...Encryption Key Passphrase: abc\r\nDone" this gives "abc". If the
            // marker is absent, indexing [1] throws.
            string pwd = output.Split(new[] { "Encryption Key Passphrase: " }, StringSplitOptions.None)[1].Split(new[] {Environment.NewLine},StringSplitOptions.None)[0];
            return SecureStringUtilities.ConvertToSecureString(pwd);
        }

        public void CheckDBConnection(string pSQLServer, string pDBName, string pUsername, string password, bool windowsAuth)
        {
 
            //First check if SQLNCLI is installed
            string[] files = null;
            try
            {
                // SQL Native Client is treated as present if any sqlncli*.dll sits directly in the
                // system folder. An error while listing the folder is rethrown with code 109, the
                // same code used for a missing client.
                files = System.IO.Directory.GetFiles(Environment.GetFolderPath(Environment.SpecialFolder.System), "sqlncli*.dll", System.IO.SearchOption.TopDirectoryOnly);
            }
            catch (Exception e)
            {
                throw new DatabaseToolException(109, "Error occurred during validation of prerequisite installation of SQL Native Client: " + e.Message);
            }    

            if (files.Length == 0)
            {
                // SQLNCLI11.DLL not exists - SQLNCLI was not installed
                throw new DatabaseToolException(109, "SQL Native Client must be installed.");
            }

            string error;
            string passwordTemplate;

            // The dbname value is left without a closing quote; the next segment appended supplies
            // it. For server "srv", db "db", user "u", password "p" and SQL auth, the tool gets:
            // checkscsdbconnection dbserver="srv" dbname="db" RCSUserName="u" RCSPassword="p"
            // RCSUserWinAuth="0".
            string param = passwordTemplate = "checkscsdbconnection dbserver=\"" + pSQLServer 
                                              + "\" dbname=\"" 
                                              + pDBName;
            if (!String.IsNullOrEmpty(pUsername))
            {
                passwordTemplate +=  "\" RCSUserName=\"" + pUsername + "\" RCSPassword=\"";
                if (!String.IsNullOrEmpty(password))
                {
                    passwordTemplate += password;
                }
                param += "\" RCSUserName=\"" + pUsername + "\" RCSPassword=\"??????";
            }
            passwordTemplate += "\" RCSUserWinAuth=" + (windowsAuth ? "\"1\"" : "\"0\"");
            param += "\" RCSUserWinAuth=" + (windowsAuth ? "\"1\"" : "\"0\"");

            // In this method the masked copy is param, which is logged, while passwordTemplate
            // carries the real password and is the one passed to the tool. This is the opposite of
            // the other methods.
            Logger.Log("DatabaseTool: " + param);
            string output;

            int result = RunDBTool(passwordTemplate, out output, out error);

            if (result != 0)
            {
                throw new DatabaseToolException(result, error);
            }
        }

        public SecureString GenerateStorageKey(string path)
        {

            string output;
            string error;
            string param = "CreateStorageKey KeyFileName=\"" + path+"\"";

            // Only the key file path is passed. The passphrase comes back on standard output and
            // is parsed after a zero exit code.
            int result = RunDBTool(param,out output,out error);
            
            if (result != 0)
            {
                throw new DatabaseToolException(result, error);
            }

            return GetPassFromOutput(output);
        }

        public SecureString UpgradeDB(string keyPath, string pSQLServer, string pDBName, string pUsername = "", string password = "")
        {
            string output;
            string error;

            string param = string.Empty;
            string passwordTemplate = string.Empty;
            
           
            // Throws if the factory has no product or InstalledVersion yet.
            int majorVersion = SCSInstaller.ProductFactory.Installer.Product.InstalledVersion.Major;

            // Only an installed major version 8 passes the key file name. Versions 9 and 10 or
            // later build the same command without it.
            switch (majorVersion)
            {
                case 8:                    
                    param = passwordTemplate = String.Format("UpgradeDB /RCSisDisabled DBServer=\"{0}\" DBName=\"{1}\" KeyFileName=\"{2}\"", pSQLServer, pDBName, keyPath);
                    break;
                case 9:
                    param = passwordTemplate = String.Format("UpgradeDB /RCSisDisabled DBServer=\"{0}\" DBName=\"{1}\"", pSQLServer, pDBName);
                    break;
                default:
                    if (majorVersion >= 10)
                        param = passwordTemplate = string.Format("UpgradeDB /RCSisDisabled DBServer=\"{0}\" DBName=\"{1}\"", pSQLServer, pDBName);
                    break;
            }

            // The username is unquoted in the logged copy, and the password appears only in param.
            if (!String.IsNullOrEmpty(pUsername))
            {
                param += String.Format(" Username=\"{0}\" Password=\"{1}\"",pUsername,password);
                passwordTemplate += string.Format(" Username={0} Password=??????", pUsername);
            }


            Logger.Log("DatabaseTool: " + passwordTemplate);


            int result = RunDBTool(param, out output, out error);

            if (result != 0)
            {
                Logger.Log("DatabaseTool: RunDBTool returned exitcode: " + result + "output:  " + output + "error: " + error);
                throw new DatabaseToolException(result, error);
            }

            //variable needed for 8.0 Only
            SecureString stgKeyPassphrase = new SecureString();

            // For any major version other than 8, the returned SecureString is new and empty.
            if (majorVersion == 8)
            {
                // Getting the Storage Key Passphrase from the stdout
                stgKeyPassphrase = GetPassFromOutput(output);

            }
            return stgKeyPassphrase;
        }





        public int CheckUserCredentials(string pSQLServer, string pUsername = "", string password = "")
        {
           
            string output;
            string error;

            string param = string.Empty;
            string passwordTemplate = string.Empty;


            // The command name is spelled as the tool receives it here.
            param = passwordTemplate = string.Format("CheckUserCredentails  DBServer=\"{0}\"", pSQLServer);

            if (!String.IsNullOrEmpty(pUsername))
            {
                param += String.Format(" Username=\"{0}\" Password=\"{1}\"", pUsername, password);
                passwordTemplate += string.Format(" Username={0} Password=??????", pUsername);
            }

            Logger.Log("DatabaseTool: " + passwordTemplate);

            int result = RunDBTool(param, out output, out error);

            // This check succeeds only on exit codes 254, 107, 250, 249 or 251, and returns that
            // code for the caller to branch on. Any other code, including -1 from a failed start,
            // throws.
            if (result != 254
                && result != 107
                && result != 250
                && result != 249
                && result != 251)
            {
                throw new DatabaseToolException(result, error);
            }

            return result;
        }


        public SecureString CreateDB(string keyPath, string pSQLServer, string pDBName, string pUsername = "", string password = "")
        {

            string output;
            string error;

            string param = string.Empty;
            string passwordTemplate = string.Empty;


            // Always passes the key file, and on success always parses a passphrase from output.
            // Output without the marker makes GetPassFromOutput throw.
            param = passwordTemplate = string.Format("CreateDB DBServer=\"{0}\" DBName=\"{1}\" KeyFileName=\"{2}\"", pSQLServer, pDBName, keyPath);

            if (!String.IsNullOrEmpty(pUsername))
            {
                param += String.Format(" Username=\"{0}\" Password=\"{1}\"", pUsername, password);
                passwordTemplate += string.Format(" Username={0} Password=??????", pUsername);
            }

            Logger.Log("DatabaseTool: " + passwordTemplate);

            int result = RunDBTool(param, out output, out error);

            if (result != 0)
            {
                throw new DatabaseToolException(result, error);
            }

            // Getting the Storage Key Passphrase from the stdout
            SecureString stgKeyPassphrase = GetPassFromOutput(output);

            return stgKeyPassphrase;
        }

        public void DeleteDB(string pSQLServer, string pDBName, string StorageKeyPath, string pUsername = "", string password = "")
        {
            //Cleaning KeyFile Here
            try
            {
                // The key file is removed before the tool runs and regardless of its result, so a
                // failed delete still leaves the key gone. Errors from the file deletion are
                // swallowed.
                if (System.IO.File.Exists(StorageKeyPath))
                {
                    System.IO.File.Delete(StorageKeyPath);
                }
            }
            catch{//Not there or access denied.
            }

            string output;
            string error;

            string param = string.Format("DeleteDB DBServer=\"{0}\" DBName=\"{1}\"", pSQLServer, pDBName);
            string passwordTemplate = string.Format("DeleteDB DBServer=\"{0}\" DBName=\"{1}\"", pSQLServer, pDBName);
            if (!String.IsNullOrEmpty(pUsername))
            {
                param += String.Format(" Username=\"{0}\" Password=\"{1}\"", pUsername, password);
                passwordTemplate += string.Format(" Username={0} Password=??????", pUsername);
            }
         
            Logger.Log("DatabaseTool: " + passwordTemplate);
            int result = RunDBTool(param, out output, out error);

            if (result != 0)
            {
                throw new DatabaseToolException(result, error);
            }
        }


        public void AddUser(string pSQLServer, string pDBName, string pUsername, string password, bool windowsAuth, string creatorUserName="", string creatorPassword="")
        {

            string output;
            string error;

            // RCSUsername/RCSPassword is the account being added. The optional
            // creatorUserName/creatorPassword pair, appended as Username/Password, is the account
            // the tool connects with.
            string param = string.Format("AddUser DBServer=\"{0}\" DBName=\"{1}\" RCSUserWinAuth=\"{2}\" RCSUsername=\"{3}\" RCSPassword=\"{4}\"", 
                                                                            pSQLServer, pDBName,(windowsAuth ? "1": "0"), pUsername, password);
            string passwordTemplate = string.Format("AddUser DBServer={0} DBName={1} RCSUserWinAuth={2} RCSUsername={3} RCSPassword=??????", 
                                                                            pSQLServer, pDBName,(windowsAuth ? "1": "0"), pUsername);
            if (!String.IsNullOrEmpty(creatorUserName))
            {
                param += String.Format(" Username=\"{0}\" Password=\"{1}\"", creatorUserName, creatorPassword);
                passwordTemplate += string.Format(" Username={0} Password=??????", creatorUserName);
            }

            Logger.Log("DatabaseTool: " + passwordTemplate);

            int result = RunDBTool(param, out output, out error);

            if (result != 0)
            {
                throw new DatabaseToolException(result, error);
            }

        }
    }
}
