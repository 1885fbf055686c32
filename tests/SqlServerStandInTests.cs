using System;
using System.Data.SqlClient;
using System.Diagnostics;
using System.IO;
using System.Net;
using System.Net.Sockets;
using DBToolErrors;
using Xunit;

namespace SCS.Tests
{
    /// <summary>
    /// Starts the SQL Server stand-in on a free port for the tests of one class, with a sysadmin login.
    /// </summary>
    public sealed class SqlServerFixture : IDisposable
    {
        public const string Admin = "sa";
        public const string AdminPassword = "Adm1n!pass";
        private readonly Process process;

        public int Port { get; private set; }

        public string Server
        {
            get { return "DBServer=127.0.0.1," + Port; }
        }

        public SqlServerFixture()
        {
            var probe = new TcpListener(IPAddress.Loopback, 0);
            probe.Start();
            Port = ((IPEndPoint)probe.LocalEndpoint).Port;
            probe.Stop();

            bool mono = Type.GetType("Mono.Runtime") != null;
            string exe = Path.Combine(ProgramRunner.BinDir, "SqlServerStandIn.exe");
            string args = Port + " " + Admin + " " + AdminPassword;
            process = Process.Start(new ProcessStartInfo(mono ? "mono" : exe, mono ? "\"" + exe + "\" " + args : args)
            {
                UseShellExecute = false,
                RedirectStandardOutput = true
            });
            process.StandardOutput.ReadLine(); // "listening on ..."
        }

        /// <summary>
        /// Runs one statement as the administrator would, for a state that no command makes.
        /// </summary>
        public object Query(string database, string sql)
        {
            using (var connection = new SqlConnection(string.Format("Data Source=127.0.0.1,{0};User ID={1};Password={2};Initial Catalog={3};Pooling=false", Port, Admin, AdminPassword, database)))
            {
                connection.Open();
                return new SqlCommand(sql, connection).ExecuteScalar();
            }
        }

        public void Dispose()
        {
            process.Kill();
            process.Dispose();
        }
    }

    /// <summary>
    /// DatabaseTool's commands against the SQL Server stand-in, as the installer runs them.
    /// </summary>
    public class SqlServerStandInTests : IClassFixture<SqlServerFixture>
    {
        private readonly SqlServerFixture sql;
        private readonly string dir = ProgramRunner.NewTempDir();

        public SqlServerStandInTests(SqlServerFixture sql)
        {
            this.sql = sql;
        }

        private int Tool(params string[] args)
        {
            string output;
            return ProgramRunner.Run("DatabaseTool.exe", out output, dir, args);
        }

        private string[] Admin(params string[] args)
        {
            var all = new string[args.Length + 2];
            args.CopyTo(all, 0);
            all[args.Length] = "Username=" + SqlServerFixture.Admin;
            all[args.Length + 1] = "Password=" + SqlServerFixture.AdminPassword;
            return all;
        }

        private int CheckConnection(string db, string user, string password)
        {
            return Tool(
                "checkscsdbconnection", sql.Server, "DBName=" + db, "RCSUserName=" + user, "RCSPassword=" + password, "RCSUserWinAuth=0");
        }

        [Fact]
        public void CreateDBMakesADatabaseThatTheConnectionCheckFinds()
        {
            Assert.Equal(0, Tool(Admin("CreateDB", sql.Server, "DBName=Created", "KeyFileName=created.pfx")));
            Assert.True(File.Exists(Path.Combine(dir, "created.pfx")));
            Assert.Equal("12.1.0.0", sql.Query("Created", "SELECT configuration_value FROM [dbo].[global_settings] WHERE configuration_name = 'scs_version'"));
            Assert.Equal(0, CheckConnection("Created", SqlServerFixture.Admin, SqlServerFixture.AdminPassword));

            // a second database of that name is refused, and its new key file removed
            Assert.Equal(ReturnCodes.ERR_DB_ALREADY_EXIST, Tool(Admin("CreateDB", sql.Server, "DBName=Created", "KeyFileName=again.pfx")));
            Assert.False(File.Exists(Path.Combine(dir, "again.pfx")));
        }

        [Fact]
        public void AddUserGivesTheServiceAccountTheDatabaseAndRemoveUserTakesItAway()
        {
            Assert.Equal(0, Tool(Admin("CreateDB", sql.Server, "DBName=Users", "KeyFileName=users.pfx")));
            Assert.Equal(0, Tool(Admin("AddUser", sql.Server, "DBName=Users", "RCSUserWinAuth=0", "RCSUsername=rcs", "RCSPassword=Rcs!pass1")));
            Assert.Equal(0, CheckConnection("Users", "rcs", "Rcs!pass1"));

            Assert.Equal(0, Tool(Admin("RemoveUser", sql.Server, "DBName=Users", "RCSUserWinAuth=0", "RCSUsername=rcs")));
            Assert.NotEqual(0, CheckConnection("Users", "rcs", "Rcs!pass1"));
            Assert.Equal(ReturnCodes.ERR_LOGIN_DOES_NOT_EXIST, Tool(Admin("RemoveUser", sql.Server, "DBName=Users", "RCSUserWinAuth=0", "RCSUsername=nobody")));
        }

        [Fact]
        public void CheckUserCredentailsTellsWhatTheLoginMayDo()
        {
            Assert.Equal(ReturnCodes.ERR_FULL_AUTHORIZED_USER, Tool(Admin("CheckUserCredentails", sql.Server)));

            Assert.Equal(0, Tool(Admin("CreateDB", sql.Server, "DBName=Creds", "KeyFileName=creds.pfx")));
            Assert.Equal(0, Tool(Admin("AddUser", sql.Server, "DBName=Creds", "RCSUserWinAuth=0", "RCSUsername=plain", "RCSPassword=Pl@in123")));
            Assert.Equal(ReturnCodes.ERR_UNAUTHORIZED_USER, Tool("CheckUserCredentails", sql.Server, "Username=plain", "Password=Pl@in123"));

            Assert.Equal(ReturnCodes.ERR_LOGIN_FAILED_TO_SQL, Tool("CheckUserCredentails", sql.Server, "Username=sa", "Password=wrong"));
        }

        [Fact]
        public void UpgradeDBBringsAnOlderDatabaseToTheCurrentVersion()
        {
            Assert.Equal(0, Tool(Admin("CreateDB", sql.Server, "DBName=Older", "KeyFileName=older.pfx")));
            sql.Query("Older", "UPDATE [dbo].[global_settings] SET [configuration_value] = N'9.0' WHERE [configuration_name] = N'scs_version'");

            Assert.Equal(0, Tool(Admin("UpgradeDB", "/RCSisDisabled", sql.Server, "DBName=Older")));
            Assert.Equal("12.1.0.0", sql.Query("Older", "SELECT configuration_value FROM [dbo].[global_settings] WHERE configuration_name = 'scs_version'"));

            // a database of version 9 keeps its storage key
            sql.Query("Older", "UPDATE [dbo].[global_settings] SET [configuration_value] = N'9.0' WHERE [configuration_name] = N'scs_version'");
            Assert.Equal(ReturnCodes.ERR_STORAGE_KEY_FILE_CANNOT_BE_CHANGED_IN_UPGRADE, Tool(Admin("UpgradeDB", "/RCSisDisabled", sql.Server, "DBName=Older", "KeyFileName=new.pfx")));

            // an upgrade that was started and not finished is refused (the code is over 255, which
            // only Windows keeps whole as an exit code, so its message line is read)
            sql.Query("Older", "UPDATE [dbo].[global_settings] SET [configuration_value] = N'started' WHERE [configuration_name] = N'upgrade_status'");
            string output;
            Assert.NotEqual(0, ProgramRunner.Run("DatabaseTool.exe", out output, dir, Admin("UpgradeDB", "/RCSisDisabled", sql.Server, "DBName=Older")));
            Assert.Contains("Error " + ReturnCodes.ERR_DB_IS_CORRUPTED_UPGRADE + ":", output);
        }

        [Fact]
        public void DeleteDBDropsTheDatabase()
        {
            Assert.Equal(0, Tool(Admin("CreateDB", sql.Server, "DBName=Doomed", "KeyFileName=doomed.pfx")));
            Assert.Equal(0, Tool(Admin("DeleteDB", sql.Server, "DBName=Doomed")));
            Assert.Equal(ReturnCodes.ERR_DB_DOES_NOT_EXIST, CheckConnection("Doomed", SqlServerFixture.Admin, SqlServerFixture.AdminPassword));
        }

        [Fact]
        public void CommandsReportAWrongPasswordAndTheRightsTheyLack()
        {
            Assert.Equal(ReturnCodes.ERR_LOGIN_FAILED_TO_SQL, Tool("CreateDB", sql.Server, "DBName=Never", "Username=sa", "Password=wrong", "KeyFileName=never.pfx"));
            Assert.Equal(ReturnCodes.ERR_DB_DOES_NOT_EXIST, Tool(Admin("UpgradeDB", "/RCSisDisabled", sql.Server, "DBName=Missing")));

            // a login without dbcreator can't create a database
            Assert.Equal(0, Tool(Admin("CreateDB", sql.Server, "DBName=Rights", "KeyFileName=rights.pfx")));
            Assert.Equal(0, Tool(Admin("AddUser", sql.Server, "DBName=Rights", "RCSUserWinAuth=0", "RCSUsername=weak", "RCSPassword=We@k1234")));
            Assert.Equal(ReturnCodes.ERR_NO_PERMISSIONS, Tool("CreateDB", sql.Server, "DBName=NotAllowed", "Username=weak", "Password=We@k1234", "KeyFileName=no.pfx"));
        }
    }
}
