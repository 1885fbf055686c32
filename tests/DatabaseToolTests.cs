using System.IO;
using System.Security.Cryptography.X509Certificates;
using System.Text.RegularExpressions;
using DBToolErrors;
using Xunit;

namespace SCS.Tests
{
    /// <summary>
    /// DatabaseTool.exe (002 over 014) run as the installer runs it; the commands that need a
    /// database server are in SqlServerStandInTests.
    /// </summary>
    public class DatabaseToolTests
    {
        [Fact]
        public void CreateStorageKeyWritesAKeyFileThatOpensWithThePrintedPassphrase()
        {
            // as the installer unpacks it: the exe and its config alone, its libraries inside it
            string dir = ProgramRunner.NewTempDir();
            foreach (string file in new[] { "DatabaseTool.exe", "DatabaseTool.exe.config" })
                File.Copy(Path.Combine(ProgramRunner.BinDir, file), Path.Combine(dir, file));
            string output;

            Assert.Equal(0, ProgramRunner.Run(Path.Combine(dir, "DatabaseTool.exe"), out output, dir, "CreateStorageKey", "KeyFileName=storage.pfx"));

            string passphrase = Regex.Match(output, "Encryption Key Passphrase: (.*)").Groups[1].Value.TrimEnd('\r');
            Assert.NotEmpty(passphrase);
            var key = new X509Certificate2(Path.Combine(dir, "storage.pfx"), passphrase, X509KeyStorageFlags.Exportable);
            Assert.True(key.HasPrivateKey);

            // the key file is not overwritten
            Assert.Equal(ReturnCodes.ERR_STORAGE_KEY_FILE_ALREADY_EXIST, ProgramRunner.Run(Path.Combine(dir, "DatabaseTool.exe"), out output, dir, "CreateStorageKey", "KeyFileName=storage.pfx"));
        }

        [Fact]
        public void UsageListsTheCommandsAndExitsWithZero()
        {
            string output;
            Assert.Equal(0, ProgramRunner.Run("DatabaseTool.exe", out output, ProgramRunner.NewTempDir(), "/?"));
            foreach (string command in new[] { "CreateDB", "DeleteDB", "AddUser", "RemoveUser", "UpgradeDB", "CheckUserCredentails", "checkscsdbconnection", "CreateStorageKey" })
            {
                Assert.Contains(command, output);
            }

            Assert.Equal(0, ProgramRunner.Run("DatabaseTool.exe", out output, ProgramRunner.NewTempDir(), "deletedb", "/?"));
            Assert.Contains("DeleteDB DBServer=<DB server>", output);
        }

        [Theory]
        [InlineData(ReturnCodes.ERR_INVALID_COMMAND, new[] { "DropEverything" })]
        [InlineData(ReturnCodes.ERR_INVALID_PARAM, new[] { "DeleteDB", "DBServer=s", "DBName=d", "Port=1" })]
        // RemoveUser without RCSUsername
        [InlineData(ReturnCodes.ERR_INVALID_PARAM, new[] { "RemoveUser", "DBServer=s", "DBName=d", "RCSUserWinAuth=1" })]
        [InlineData(ReturnCodes.ERR_INVALID_PARAM, new[] { "RemoveUser", "DBServer=s", "DBName=d", "RCSUserWinAuth=2", "RCSUsername=u" })]
        [InlineData(ReturnCodes.ERR_MISSING_MANDATORY_PARAM, new[] { "DeleteDB", "DBServer=s", "DBName=d", "Username=sa" })]
        [InlineData(ReturnCodes.ERR_MISSING_MANDATORY_PARAM, new[] { "AddUser", "DBServer=s", "DBName=d", "RCSUserWinAuth=0", "RCSUsername=rcs" })]
        [InlineData(ReturnCodes.ERR_I_DISABLED_RCS_FLAG_IS_MISSING, new[] { "UpgradeDB", "DBServer=s", "DBName=d" })]
        public void WrongCommandLinesExitWithTheirCodes(int expected, string[] args)
        {
            string output;
            Assert.Equal(expected, ProgramRunner.Run("DatabaseTool.exe", out output, ProgramRunner.NewTempDir(), args));
        }
    }
}
