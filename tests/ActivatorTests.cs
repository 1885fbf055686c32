using System;
using System.IO;
using System.Windows.Forms;
using Gui.Forms.ConfigurationWizard;
using Gui.Program;
using SylaVex.DatabaseObjects;
using SylaVex.Model;
using SylaVex.Utils;
using Xunit;

namespace SCS.Tests
{
    /// <summary>
    /// The configuration wizard's jobs through ActivatorTableModel, against the activator library's
    /// stand-in (stubs/Activator) on a firmware settings file that each test writes. The wizard's
    /// windows run in the console tests' collection, one at a time, as Mono's WinForms needs.
    /// </summary>
    [Collection("WMI")]
    public class ActivatorTests
    {
        private static string Firmware(string lines)
        {
            string file = Path.Combine(ProgramRunner.NewTempDir(), "acu.settings");
            File.WriteAllText(file, lines);
            Environment.SetEnvironmentVariable("SCS_ACU_SETTINGS", file);
            return file;
        }

        private static SystemData.ConfigurationState State(out string fqdn)
        {
            bool isAMT, enabled, ccm, ehbc, lanLess, mobile;
            SystemData.Supported hbp;
            SystemData.AMTConfigMode mode;
            SystemData.ProvisioningTLSMode tls;
            SystemData.ConfigurationState state;
            SylaVex.DatabaseObjects.Version version;
            string uuid, error;
            Assert.True(new ActivatorTableModel().GetHostAndMEInfo(out isAMT, out enabled, out ccm, out hbp, out ehbc, out lanLess, out mode, out tls,
                out state, out version, out mobile, out uuid, out fqdn, out error), error);
            return state;
        }

        [Fact]
        public void ThisComputerIsConfiguredFromItsProfileFileAndUnconfigured()
        {
            Firmware("FQDN=pc1.lab.example\nState=0\n");
            string fqdn;
            Assert.Equal(SystemData.ConfigurationState.PRE_CONFIGURE, State(out fqdn));
            Assert.Equal("pc1.lab.example", fqdn);

            string profile = Path.Combine(ProgramRunner.NewTempDir(), "profile.xml");
            string error;
            var password = SecureStringUtil.String2SecureStr("Adm1n!Password");
            // a profile file that isn't there
            Assert.Equal(SystemData.ACUDLLResult.DLL_INTERFACE_ERROR, new ActivatorTableModel().ClientControlConfiguration(profile, password, password,
                SystemData.ConfigurationState.PRE_CONFIGURE, SystemData.AMTConfigMode.CLIENT, SystemData.ProvisioningTLSMode.NA, true, true, false, false,
                "UUID-1", "12.0.45.1509", string.Empty, out error));
            Assert.Contains("profile.xml", error);

            File.WriteAllText(profile, "<Profile/>");
            Assert.Equal(SystemData.ACUDLLResult.DLL_NO_ERROR, new ActivatorTableModel().ClientControlConfiguration(profile, password, password,
                SystemData.ConfigurationState.PRE_CONFIGURE, SystemData.AMTConfigMode.CLIENT, SystemData.ProvisioningTLSMode.NA, true, true, false, false,
                "UUID-1", "12.0.45.1509", string.Empty, out error));
            Assert.Equal(SystemData.ConfigurationState.POST_CONFIGURE, State(out fqdn));

            Assert.True(new ActivatorTableModel().UnConfigure(out error, password, SystemData.AMTConfigMode.CLIENT, true, "12.0.45.1509", string.Empty), error);
            Assert.Equal(SystemData.ConfigurationState.PRE_CONFIGURE, State(out fqdn));
            Assert.False(new ActivatorTableModel().UnConfigure(out error, password, SystemData.AMTConfigMode.CLIENT, true, "12.0.45.1509", string.Empty));
        }

        [Fact]
        public void APlainProfileIsConfiguredOnceAfterItsEncryptionPasswordIsGiven()
        {
            string settings = Firmware("State=0\n");
            string path = Path.Combine(ProgramRunner.NewTempDir(), "profile.xml");
            var profile = new XMLFileProfile { Path = path, Name = "local", TargetSolution = SylaVex.Common.KnownSolutions.AMT, AdminPassword = SecureStringUtil.String2SecureStr("Adm1n!Password") };
            string message = string.Empty;
            Assert.True(ProfileXMLTableModel.SaveProfileAsXML(ref profile, SecureStringUtil.String2SecureStr(string.Empty), ref message), message);

            // as the start opens the wizard, after an encrypted profile has set the encryption
            string error;
            Assert.True(Gui.Utils.AccessorUtils.InitAMTData(out error), error);
            WizardFlow.FilePath = path;
            WizardFlow.FileEncryption = Gui.WizardState.EncryptionOptions.ENCRYPT;
            var flags = System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance;
            try
            {
                using (var wizard = new Gui.WizardForm())
                {
                    Func<object> current = () => typeof(Gui.WizardForm).GetField("current", flags).GetValue(wizard);
                    Action next = () => ((Button)typeof(Gui.WizardForm).GetField("btnNext", flags).GetValue(wizard)).PerformClick();
                    wizard.Show();
                    Application.DoEvents();
                    next();
                    Assert.IsType<HBPPage>(current());
                    next();
                    Assert.IsType<EncryptionPage>(current());
                    Assert.Contains("State=0", File.ReadAllText(settings));

                    ((TextBox)typeof(EncryptionPage).GetField("txbPassword", flags).GetValue(current())).Text = "Enc!Pass12";
                    ((TextBox)typeof(EncryptionPage).GetField("txbPasswordConfirm", flags).GetValue(current())).Text = "Enc!Pass12";
                    next();
                    Assert.IsType<FinishPage>(current());
                    Assert.Contains("State=2", File.ReadAllText(settings));
                    Assert.True(SCSEncryption.isProfileXMLFileEncrypted(path));
                }
            }
            finally
            {
                LocalOptionsPage.DisposeMe();
                HBPPage.DisposeMe();
                EncryptionPage.DisposeMe();
                FinishPage.DisposeMe();
            }
        }

        [Fact]
        public void UsbSetupFilesAreWrittenFromTheirSettings()
        {
            Firmware(string.Empty);
            string dir = ProgramRunner.NewTempDir();
            string error;
            Assert.True(new ActivatorTableModel().CreateUSBFile(SecureStringUtil.String2SecureStr("admin"), SecureStringUtil.String2SecureStr("N3w!Mebx"),
                Path.Combine(dir, "setup.bin"), string.Empty, "pc1", "lab.example", false, "10.0.0.1", "255.255.255.0", "10.0.0.254", "10.0.0.2", string.Empty,
                true, true, USBData.UserConsent.KVM, false, out error), error);
            string setup = File.ReadAllText(Path.Combine(dir, "setup.bin"));
            Assert.Contains("NewMEBxPassword=N3w!Mebx", setup);
            Assert.Contains("IP=10.0.0.1", setup);

            Assert.True(new ActivatorTableModel().CreateUSBFileForMultipleSystems(SecureStringUtil.String2SecureStr("admin"),
                SecureStringUtil.String2SecureStr("N3w!Mebx"), Path.Combine(dir, "many.bin"), string.Empty, true, (int)USBData.UserConsent.ALL, out error), error);
            Assert.Contains("UserConsent=255", File.ReadAllText(Path.Combine(dir, "many.bin")));

            // a folder that doesn't exist
            Assert.False(new ActivatorTableModel().CreateUSBFileForMultipleSystems(SecureStringUtil.String2SecureStr("admin"),
                SecureStringUtil.String2SecureStr("N3w!Mebx"), Path.Combine(dir, "none", "many.bin"), string.Empty, true, 0, out error));
            Assert.NotEmpty(error);
        }
    }
}
