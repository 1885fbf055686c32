/*
 * Implements the CreateDB command. It first creates a storage encryption key through the shared
 * CertificateCreator. It then stamps the connection parameters with this assembly's version and
 * builds the database through DBOperations, and only then shows the key password. The KeyFileName
 * value is read back from the same static parameter list handed to the base class. A missing or
 * empty key password stops the command with error code 130 before any database work starts.
 */
using System;
using System.Collections.Generic;
using CLIParser;
using System.Reflection;
using System.Linq;
using DatabaseUtils.Properties;

namespace DatabaseUtils
{
    public class CreateDBCommand : DBCommand
    {

        private const string CreateDB_syntax =
              "CreateDB DBServer=<DB server> DBName=<DB Name>\n\t [Username=<SQL login name> Password=<SQL Login password>]\n\t [KeyFileName=<file name>]";

        /// <summary>
        /// Static list shared by every instance. Only DBServer and DBName are mandatory, and
        /// KeyFileName must carry a value when it is given.
        /// </summary>
        private static readonly List<CLIParameter> parameters = new List<CLIParameter>()
                                          {
                                              new CLIParameter { Description = Resources.db_server_description,Mandatory =true, Name = "DBServer"},
                                              new CLIParameter { Description = Resources.db_name_description,Mandatory =true, Name = "DBName"},
                                              new CLIParameter { Description = Resources.username_description,Mandatory =false, Name = "Username"},
                                              new CLIParameter { Description = Resources.sql_password_description,Mandatory =false, Name = "Password"},
                                              new CLIParameter { Description = Resources.cert_file_name_description,Mandatory =false, ValueRequired = true, Name = "KeyFileName"}
                                          };

        public const string CMD_BUILD_SCS_DB = "CreateDB";

        public CreateDBCommand()
            : base(CMD_BUILD_SCS_DB, Resources.createdb_description, CreateDB_syntax, parameters, false, false)
        {
        }

        private string GetPFXfileNameFromCLI()
        {
            // Reads the Value stored on the KeyFileName entry of the static list, which is the
            // list passed to the base constructor.
            return parameters.FirstOrDefault(x => x.Name == "KeyFileName").Value;
        }

        public override void RunAction(DBConnection connection)
        {

            Logging.Log(Resources.Creating_encryption_key_for_database___);
            // Without a KeyFileName, the creator keeps whatever storage file name it already
            // holds.
            if (!string.IsNullOrEmpty(GetPFXfileNameFromCLI()))
            {
                CertificateCreator.Instance.RCSStorageFileName = GetPFXfileNameFromCLI();
            }
            var certPassword = CertificateCreator.Instance.MakeCertAction();
            if (certPassword == null || certPassword.Length == 0)
            {
                Logging.LogError(Resources.Cannot_generate_encryption_key);
                throw new SCSException(130);
            }


            var version = Assembly.GetExecutingAssembly().GetName().Version.ToString();
            connection.ConnParams.dbVersion = version;
            var dbOps = new DBOperations(connection);
            dbOps.BuildDB();

            // The password is shown last, so if BuildDB throws it is never displayed.
            CertificateCreator.DisplayCertPassword(certPassword);

        }

    }
}
