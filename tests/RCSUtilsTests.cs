using System;
using System.IO;
using System.Security.Cryptography.X509Certificates;
using System.Text.RegularExpressions;
using RCSUtils;
using Xunit;

namespace SCS.Tests
{
    /// <summary>
    /// RCSutils (012) with PermissionsUtils (010): the commands that reach the service run in this
    /// process, against the WMI stand-in; the others run as the exe.
    /// </summary>
    [Collection("WMI")]
    public class RCSUtilsTests
    {
        /// <summary>
        /// A PKCS#12 file with its password, made by DatabaseTool's CreateStorageKey.
        /// </summary>
        private static string MakePfx(string dir, out string password)
        {
            string output;
            // a passphrase that starts with '/' would be read as a switch by the tools
            do
            {
                File.Delete(Path.Combine(dir, "cert.pfx"));
                Assert.Equal(0, ProgramRunner.Run("DatabaseTool.exe", out output, dir, "CreateStorageKey", "KeyFileName=cert.pfx"));
                password = Regex.Match(output, "Encryption Key Passphrase: (.*)").Groups[1].Value.TrimEnd('\r');
            } while (password.StartsWith("/"));
            return Path.Combine(dir, "cert.pfx");
        }

        private static int Tool(out string output, params string[] args)
        {
            return ProgramRunner.Run("RCSutils.exe", out output, ProgramRunner.NewTempDir(), args);
        }

        [Fact]
        public void CertificateAddSendsTheCertificateToTheServiceAndInstallsItsRoot()
        {
            string password;
            string file = MakePfx(ProgramRunner.NewTempDir(), out password);
            string thumbprint = new X509Certificate2(file, password).Thumbprint;

            // a path that starts with '/' is a switch to the tool, so it gets the file by a relative path
            string relative = Uri.UnescapeDataString(new Uri(Environment.CurrentDirectory + "/").MakeRelativeUri(new Uri(file)).ToString());
            var command = new CmdLineParams(new[] { "/Certificate", "Add", relative, password });

            Assert.Equal(CmdLineParams.ReturnStatus.Success, command.Status);
            var root = new X509Store(StoreName.Root, StoreLocation.LocalMachine);
            root.Open(OpenFlags.ReadWrite);
            try
            {
                var installed = root.Certificates.Find(X509FindType.FindByThumbprint, thumbprint, false);
                Assert.Equal(1, installed.Count);
                root.Remove(installed[0]);
            }
            finally
            {
                root.Close();
            }

            // a wrong password stops it before the service
            Assert.Equal(CmdLineParams.ReturnStatus.FailedAddingCertificateToStore, new CmdLineParams(new[] { "/Certificate", "Add", relative, "wrong" }).Status);
        }

        [Fact]
        public void ACertificateAddedInOneRunIsViewedValidatedAndRemovedInTheNext()
        {
            string password, output;
            string dir = ProgramRunner.NewTempDir();
            var certificate = new X509Certificate2(MakePfx(dir, out password), password);
            Assert.Equal(0, ProgramRunner.Run("RCSutils.exe", out output, dir, "/Certificate", "Add", "cert.pfx", password));

            // each in a run of its own
            Assert.Equal(0, Tool(out output, "/Certificate", "View"));
            Assert.Contains("Thumbprint: " + certificate.Thumbprint + ", Contains private key: Yes", output);
            Assert.Equal(0, Tool(out output, "/Certificate", "Validate", certificate.Thumbprint));

            Assert.Equal(0, Tool(out output, "/Certificate", "Remove", certificate.Thumbprint));
            Tool(out output, "/Certificate", "View");
            Assert.DoesNotContain(certificate.Thumbprint, output);

            Assert.Equal((int)CmdLineParams.ReturnStatus.FailedValidatingCertificate, Tool(out output, "/Certificate", "Validate", certificate.Thumbprint));
            Assert.Contains("Couldn't find", output);
        }

        [Fact]
        public void PermissionsAddGivesTheUserTheChosenNamespaces()
        {
            var command = new CmdLineParams(new[] { "/Permissions", "Add", @"NT AUTHORITY\NETWORK SERVICE", "/RCSNamespace", "Systems", "Editor" });
            Assert.Equal(CmdLineParams.ReturnStatus.Success, command.Status);

            string acls, error;
            Assert.Equal(0, PermissionsUtils.PermissionsUtils.GetRCSACLs(out acls, out error));
            string[] lines = acls.Split(new[] { Environment.NewLine }, StringSplitOptions.RemoveEmptyEntries);
            Assert.Contains(lines, line => line.StartsWith(@"root\Intel_RCS_Systems:") && line.Contains(";;;NS)"));
            Assert.Contains(lines, line => line.StartsWith(@"root\Intel_RCS_Editor:") && line.Contains(";;;NS)"));
            Assert.DoesNotContain(lines, line => line.StartsWith(@"root\Intel_RCS:") && line.Contains(";;;NS)"));

            // a name that no account has
            Assert.Equal(CmdLineParams.ReturnStatus.FailedAddUser, new CmdLineParams(new[] { "/Permissions", "Add", "no-such-account-anywhere" }).Status);
        }

        [Fact]
        public void LogFileWritesOnlyTheFileAndSilentPrintsNothing()
        {
            string dir = ProgramRunner.NewTempDir();
            string output;
            Assert.Equal(0, ProgramRunner.Run("RCSutils.exe", out output, dir, "/Certificate", "Remove", "ABCDEF", "/Log", "File", "rcs.log"));
            Assert.Equal(string.Empty, output.Trim());
            Assert.Contains("Couldn't find abcdef", File.ReadAllText(Path.Combine(dir, "rcs.log")));

            Assert.Equal(0, ProgramRunner.Run("RCSutils.exe", out output, dir, "/Certificate", "Remove", "ABCDEF", "/Log", "Silent"));
            Assert.Equal(string.Empty, output.Trim());
        }

        [Theory]
        [InlineData(CmdLineParams.ReturnStatus.MissingMandatoryParam, new string[0])]
        [InlineData(CmdLineParams.ReturnStatus.InvalidInputDuplicate, new[] { "/Certificate", "View", "/Certificate", "View" })]
        [InlineData(CmdLineParams.ReturnStatus.InvalidParam, new[] { "/Certificate", "View", "/Permissions", "Add", "x" })]
        [InlineData(CmdLineParams.ReturnStatus.InvalidParam, new[] { "/Permissions", "Add", "x", "/RCSUser", "u", "p" })]
        [InlineData(CmdLineParams.ReturnStatus.Usage, new[] { "/Certificate", "/?" })]
        public void TheArgumentRulesGiveTheirStatuses(CmdLineParams.ReturnStatus expected, string[] args)
        {
            string output;
            Assert.Equal((int)expected, Tool(out output, args));
        }
    }
}
