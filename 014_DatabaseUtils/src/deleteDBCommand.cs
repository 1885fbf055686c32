/*
 * Defines the DeleteDB command-line command, which drops a database through DBOperations.DropDB on
 * the connection it is handed.
 */
using System.Collections.Generic;
using DBToolErrors;
using System.Data.SqlClient;

namespace DatabaseUtils
{
    public class DeleteDBCommand:DBCommand
    {
        /// <summary>
        /// Usage text passed to the base command; the bracketed pair matches the two non-mandatory
        /// parameters below.
        /// </summary>
        private const string DeleteDB_syntax = "DeleteDB DBServer=<DB server> DBName=<DB Name>\n\t " +
                                                     "[Username=<SQL login name> Password=<SQL Login password>]";

        #region parameters
        /// <summary>
        /// DBServer and DBName are required; Username and Password may be left out.
        /// </summary>
        static readonly List<CLIParser.CLIParameter> parameters
            = new List<CLIParser.CLIParameter>()
        {
            new CLIParser.CLIParameter()
            {
                Description = Properties.Resources.db_server_description,
                Mandatory = true,
                Name = "DBServer"
            },
            new CLIParser.CLIParameter()
            {
                Description = Properties.Resources.db_name_description_removeDB,
                Mandatory = true,
                Name = "DBName"
            },
            new CLIParser.CLIParameter()
            {
                Description = Properties.Resources.username_description,
                Mandatory = false,
                Name = "Username"
            },
            new CLIParser.CLIParameter()
            {
                Description = Properties.Resources.sql_password_description,
                Mandatory = false,
                Name = "Password"
            },

        };
        #endregion

        /// <summary>
        /// Name typed on the command line, also handed to the base class.
        /// </summary>
        public const string CMD_DROP_SCS_DB = "DeleteDB";

        public DeleteDBCommand():base(CMD_DROP_SCS_DB,
            Properties.Resources.deletedb_description, DeleteDB_syntax, parameters, false, false)
        {
            
        }

        /// <summary>
        /// Works only through the connection passed in; any failure from DropDB propagates to the
        /// caller unchanged.
        /// </summary>
        public override void RunAction(DBConnection connection)
        {
            DBOperations dbOp = new DBOperations(connection);
            dbOp.DropDB();
        }
    }
}
