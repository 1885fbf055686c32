using System;
using System.IO;
using System.Linq;
using System.Management;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Security;
using System.Security.Cryptography.X509Certificates;
using DBToolErrors;
using Intel.SCS.WizardUX.Model;
using RalleNix.Utils;
using SCSInstallerWizard;
using SCSInstallerWizard.Model;
using SCSInstallerWizard.Model.BLL;
using SCSInstallerWizard.Model.DAL;
using SCSInstallerWizard.View.Infrastructure;
using Xunit;

namespace SCS.Tests
{
    /// <summary>
    /// The installer's logic that runs without WPF and Windows Installer. DatabaseTool is started by
    /// its bare name, as the installer does, through a launcher put first on PATH under Mono.
    /// </summary>
    [Collection("WMI")]
    public class InstallerTests : IClassFixture<SqlServerFixture>
    {
        private readonly SqlServerFixture sql;

        static InstallerTests()
        {
            if (Type.GetType("Mono.Runtime") == null)
                return;
            string dir = ProgramRunner.NewTempDir();
            string launcher = Path.Combine(dir, "DatabaseTool");
            File.WriteAllText(launcher, "#!/bin/sh\nexec mono \"" + Path.Combine(ProgramRunner.BinDir, "DatabaseTool.exe") + "\" \"$@\"\n");
            System.Diagnostics.Process.Start("chmod", "+x \"" + launcher + "\"").WaitForExit();
            Environment.SetEnvironmentVariable("PATH", dir + Path.PathSeparator + Environment.GetEnvironmentVariable("PATH"));
        }

        public InstallerTests(SqlServerFixture sql)
        {
            this.sql = sql;
            Program.Cmd = InstallerFlow.None;
        }

        private static SCSProduct NewProduct()
        {
            // The payload is unpacked beside the installer once; its placeholder package is then
            // taken away, so that the product uses the identity that it has without one.
            RuntimeHelpers.RunClassConstructor(typeof(SCSProduct).TypeHandle);
            File.Delete(Path.Combine(InstallationCommons.GetCurrentExecutionPath(), "NorlaZa.msi"));
            return new SCSProduct();
        }

        private static SecureString Secure(string text)
        {
            return SecureStringUtilities.ConvertToSecureString(text);
        }

        [Fact]
        public void FreshInstallModifyAndRemoveAskWindowsInstallerForTheirFeatures()
        {
            SCSProduct product = NewProduct();
            Assert.True(File.Exists(Path.Combine(InstallationCommons.GetCurrentExecutionPath(), "DatabaseTool.exe")));
            Assert.Equal(InstallerTask.Install, product.Features["Service"].Task);
            Assert.Equal(InstallerTask.Preserve, product.Features["TlsOptIn"].Task);
            string install = product.GetCMDParameters();
            Assert.StartsWith("ADDLOCAL=Service,Console INSTALLDIR=\"", install);
            Assert.Contains(" START_SERVICE=1", install);

            // modify: the console is removed, the service kept
            foreach (IFeature feature in product.Features.Values)
            {
                feature.IsInstalled = true;
                feature.Task = InstallerTask.Preserve;
            }
            product.Features["Console"].Task = InstallerTask.Remove;
            Assert.StartsWith("REMOVE=Console INSTALLDIR=", product.GetCMDParameters().Trim());

            // remove: every installed feature
            foreach (IFeature feature in product.Features.Values)
                feature.Task = InstallerTask.Remove;
            Assert.StartsWith("REMOVE=Service,TlsOptIn,Console", product.GetCMDParameters().Trim());
        }

        [Fact]
        public void TheFlowFollowsTheInstalledAndThePackedVersions()
        {
            SCSProduct product = NewProduct();
            MethodInfo flow = typeof(SCSProduct).GetMethod("WhatInstallerFlow", BindingFlags.NonPublic | BindingFlags.Instance);
            Func<string, string, object> of = (installed, packed) => flow.Invoke(product, new object[] { new Version(installed), new Version(packed) });
            Assert.Equal(InstallerFlow.Upgrade, of("11.2.0.0", "12.1.0.0"));
            Assert.Equal(InstallerFlow.Upgrade, of("12.0.0.0", "12.1.0.0"));
            Assert.Equal(InstallerFlow.None, of("12.1.5.0", "12.1.0.0"));
            Assert.Equal(InstallerFlow.UpgradeNotSupported, of("13.0.0.0", "12.1.0.0"));
            Assert.Equal(InstallerFlow.UpgradeNotSupported, of("12.2.0.0", "12.1.0.0"));
        }

        [Fact]
        public void ProgressMessagesFromWindowsInstallerMoveTheProgress()
        {
            var manager = (InstallationManager)System.Runtime.Serialization.FormatterServices.GetUninitializedObject(typeof(InstallationManager));
            GC.SuppressFinalize(manager);
            manager.ForwardProgress = true;
            var sent = new System.Collections.Generic.List<string>();
            manager.InstallationProgressEvent += e => sent.Add(e.MaxTicks + "/" + e.CurrentTick);
            MethodInfo handle = typeof(InstallationManager).GetMethod("HandleMessage", BindingFlags.NonPublic | BindingFlags.Instance);
            Action<string> progress = message => handle.Invoke(manager, new object[] { IntPtr.Zero, 0x0A000000u, message });

            progress("1: 2 2: 50");          // an increment before any total is ignored
            progress("1: 0 2: 1000 3: 0 4: 0");
            progress("1: 2 2: 300");
            progress("1: 2 2: 50");
            progress("1: x 2: 50");          // malformed
            Assert.Equal(new[] { "1000/0", "1000/300", "1000/350" }, sent.ToArray());
            Assert.Equal(350, manager.CurPos);
        }

        [Fact]
        public void PrepareDBCreatesTheMissingDatabaseOrTellsWhyItCannot()
        {
            string keyFile = Path.Combine(InstallationCommons.OriginalExecutionPath, "StorageKey_Installed.key");
            File.Delete(keyFile);
            var manager = new DatabaseOperationsManager("127.0.0.1," + sql.Port, "Installed", SqlServerFixture.Admin, Secure(SqlServerFixture.AdminPassword), false);
            SecureString passphrase = manager.PrepareDB();
            Assert.Equal("12.1.0.0", sql.Query("Installed", "SELECT configuration_value FROM [dbo].[global_settings] WHERE configuration_name = 'scs_version'"));
            Assert.NotNull(new X509Certificate2(keyFile, passphrase.ConvertToUnsecureString(), X509KeyStorageFlags.Exportable));
            File.Delete(keyFile);

            // the database is there now
            var again = Assert.Throws<DBOperationFailedException>(() => manager.PrepareDB());
            Assert.Equal(ReturnCodes.ERR_DB_ALREADY_EXIST, ((DatabaseToolException)again.InnerException).ErrorNumber);

            // the database creator's second try, with a login that may not create it
            DatabaseOperationsManager.InstallerSQLUserName = SqlServerFixture.Admin;
            DatabaseOperationsManager.InstallerSQLPassword = Secure("wrong");
            var denied = new DatabaseOperationsManager("127.0.0.1," + sql.Port, "Other", SqlServerFixture.Admin, Secure(SqlServerFixture.AdminPassword), false);
            var refused = Assert.Throws<NoSufficientCredentialsException>(() => denied.PrepareDBWithSpecialCred());
            Assert.Equal(ReturnCodes.ERR_LOGIN_FAILED_TO_SQL, ((DatabaseToolException)refused.InnerException).ErrorNumber);
            Assert.False(File.Exists(Path.Combine(InstallationCommons.OriginalExecutionPath, "StorageKey_Other.key")));
        }

        [Fact]
        public void StorageKeyIsReadFromTheService()
        {
            var client = new WMIClient();
            Assert.True(client.CheckConnection());
            // the service object is read from its path, as the installer reads it
            Assert.False(InstallationCommons.IsRCSServiceDisabled());
            var service = new ManagementClass(new ManagementScope(@"\\localhost\root\Intel_RCS_Editor"), new ManagementPath("RCS_Admin_RemoteConfigurationService"), null);
            ManagementBaseObject settings = service.GetMethodParameters("SetStorageSettings");
            settings["StorageKey"] = "";
            service.InvokeMethod("SetStorageSettings", settings, null);
            Assert.Throws<Exception>(() => client.GetEncryptionKey());
            string stored = Convert.ToBase64String(new byte[] { 0x30, 0x82, 0x01, 0x02 });
            settings["StorageKey"] = stored;
            service.InvokeMethod("SetStorageSettings", settings, null);
            Assert.Equal(stored, client.GetEncryptionKey().ConvertToUnsecureString());
        }

    }
}
