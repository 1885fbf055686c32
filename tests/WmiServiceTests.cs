using System;
using System.Collections;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Collections.Generic;
using SylaVex.Utils;
using SylaVex.Common;
using SylaVex.Controls;
using SylaVex.DatabaseObjects;
using SylaVex.Model;
using Xunit;

namespace SCS.Tests
{
    /// <summary>
    /// The configuration service's stand-in with the systems of a data file that the fixture writes,
    /// logged in to as the console does. Every test class that reaches WMI is in this collection, so
    /// the file is named before the service starts.
    /// </summary>
    public sealed class WmiServiceFixture
    {
        public WmiServiceFixture()
        {
            string file = Path.Combine(ProgramRunner.NewTempDir(), "systems.xml");
            File.WriteAllText(file,
                "<Systems>" +
                "<RCS_AMT amtID='1' Name='UUID-1' AMTFqdn='pc1.lab.example' AMTIPv4='10.0.0.1' AMTPassword='P@ss1' ConfigurationStatus='3' />" +
                "<RCS_AMT amtID='2' Name='UUID-2' AMTFqdn='pc2.lab.example' AMTIPv4='10.0.0.2' ConfigurationStatus='3' />" +
                "<RCS_AMT amtID='3' Name='UUID-3' AMTFqdn='srv.office.example' AMTIPv4='10.0.1.3' ConfigurationStatus='0' />" +
                // UUID-1's log, not in the order of its entries' numbers and times
                "<RCS_AMTOperationLog InstanceID='2' AMTUUID='UUID-1' logTime='20261202100000.000000+000' Severity='2' operationType='1' operationResult='0' startOperation='false' serverName='rcs1' />" +
                "<RCS_AMTOperationLog InstanceID='3' AMTUUID='UUID-1' logTime='20261203100000.000000+000' Severity='2' operationType='15' operationResult='0' startOperation='false' serverName='rcs1' />" +
                "<RCS_AMTOperationLog InstanceID='1' AMTUUID='UUID-1' logTime='20261201100000.000000+000' Severity='4' operationType='2' operationResult='5' startOperation='false' serverName='rcs2' />" +
                "</Systems>");
            Environment.SetEnvironmentVariable("SCS_WMI_SYSTEMS", file);
            WMIManager.FQDN = "localhost";
        }
    }

    [CollectionDefinition("WMI")]
    public class WmiCollection : ICollectionFixture<WmiServiceFixture>
    {
    }

    [Collection("WMI")]
    public class WmiServiceTests
    {
        private static void LogIn()
        {
            string error;
            bool profiles, systems;
            Assert.True(WMIManager.Login(out error, out profiles, out systems), error);
            Assert.True(profiles && systems);
        }

        [Fact]
        public void AProfileStoredInTheServiceReadsBack()
        {
            LogIn();
            var profile = new WMIProfile { Name = "Service profile", Description = "kept by the service", IdleTimeout = 17, TargetSolution = KnownSolutions.AMT };
            string error = string.Empty;
            Assert.True(ProfileWMITableModel.SetProfile(ref profile, ProfileTableModel.SetOperation.ADD, ref error), error);
            Assert.NotEqual(0u, profile.Id);

            var read = new WMIProfile { Id = profile.Id };
            Assert.True(ProfileWMITableModel.GetProfile(ref read, true, out error), error);
            Assert.Equal("Service profile", read.Name);
            Assert.Equal(17, read.IdleTimeout);

            read.IdleTimeout = 5;
            Assert.True(ProfileWMITableModel.SetProfile(ref read, ProfileTableModel.SetOperation.EDIT, ref error), error);
            var all = new BindingList<WMIProfile>();
            Assert.True(ProfileWMITableModel.GetAllProfiles(all, out error), error);
            Assert.Contains(all, p => p.Id == profile.Id && p.Name == "Service profile" && p.IdleTimeout == 5);

            Assert.True(ProfileWMITableModel.DeleteProfile(read, ref error), error);
            Assert.False(ProfileWMITableModel.GetProfile(ref read, false, out error));
        }

        [Fact]
        public void ANewJobIsPreparedThenStartedAbortedAndDeleted()
        {
            LogIn();
            // written as the job form writes it, in its first state
            var job = new Job { Name = "Maintain lab", SQLQuery = "AMTFqdn LIKE '%.lab.example'", op = Job.Operation.MAINTENANCE, type = Job.StartType.MANUAL };
            string error;
            Assert.True(JobsTableModel.CreateJob(job, out error), error);

            var jobs = new BindingList<Job>();
            Assert.True(JobsTableModel.GetAllJobs(ref jobs, out error), error);
            Job stored = jobs.Single(j => j.Name == "Maintain lab");
            Assert.Equal(Job.State.IDLE, stored.state);
            var items = new List<JobItem>();
            Assert.True(JobsTableModel.GetJobItems(ref items, SQLConverter.GetJobSQLString(stored), out error), error);
            Assert.Equal(2, items.Count);

            Assert.True(JobsTableModel.StartJob(stored, out error), error);
            Assert.True(JobsTableModel.ViewState(ref stored, out error), error);
            Assert.Equal(2u, stored.AllSystemsCount);

            Assert.True(JobsTableModel.Abort(stored, out error), error);
            Assert.True(JobsTableModel.GetAllJobs(ref jobs, out error), error);
            Assert.Equal(Job.State.ABORTED, jobs.Single(j => j.Name == "Maintain lab").state);

            Assert.True(JobsTableModel.DeleteJob(stored, out error), error);
            // no job left reads as false with no error
            Assert.True(JobsTableModel.GetAllJobs(ref jobs, out error) || error.Length == 0, error);
            Assert.DoesNotContain(jobs, j => j.Name == "Maintain lab");
        }

        [Fact]
        public void ASystemsPasswordIsReadAndTheSystemMovesToManaged()
        {
            LogIn();
            var platform = new Platform();
            Assert.True(PlatformTableModel.GetPlatform("UUID-1", ref platform));
            System.Security.SecureString password;
            string error;
            Assert.True(PlatformTableModel.GetAdminPassword(platform, out password, out error), error);
            Assert.Equal("P@ss1", SylaVex.Utils.SecureStringUtil.SecureStr2String(password));

            Assert.True(PlatformTableModel.MovePlatformToManaged("UUID-3", out error), error);
            Assert.True(PlatformTableModel.GetPlatform("UUID-3", ref platform));
            Assert.Equal(Platform.GetManagedState(Platform.PlatformManagedState.MANAGED), platform.ManagedState);

            // a system that the service doesn't know
            Assert.False(PlatformTableModel.MovePlatformToManaged("UUID-9", out error));
        }

        [Fact]
        public void ACollectionSelectsTheSystemsOfItsFilter()
        {
            LogIn();
            string error, id;
            Assert.True(CollectionTableModel.CreateCollection(CollectionType.PLATFORM, "Lab", "AMTFqdn LIKE '%.lab.example' AND ConfigurationStatus = 3", out error, out id), error);

            var filters = new ArrayList();
            Assert.True(CollectionTableModel.GetCollectionsDefinitions(CollectionType.PLATFORM, ref filters, out error), error);
            Filter lab = filters.Cast<Filter>().Single(f => f.WMIID == id);

            uint count;
            Assert.True(PlatformTableModel.GetPlatformsCount(lab.SQLFilter, out count));
            Assert.Equal(2u, count);
            var systems = new ArrayList();
            Assert.True(PlatformTableModel.GetAllPlatformsIDs(ref systems, lab.SQLFilter, "AMTFqdn", out error), error);
            Assert.Equal(new[] { "UUID-1", "UUID-2" }, systems.Cast<Platform>().Select(p => p.UUID).ToArray());

            var platform = new Platform();
            Assert.True(PlatformTableModel.GetPlatform("UUID-3", ref platform));
            Assert.Equal("srv.office.example", platform.AMTFQDN);

            Assert.True(CollectionTableModel.DeleteCollection(CollectionType.PLATFORM, id, out error), error);
        }

        [Fact]
        public void TheSystemsOfAFilterExportToCsv()
        {
            LogIn();
            string csv = Path.Combine(ProgramRunner.NewTempDir(), "systems.csv");
            using (new Gui.Forms.PlatformsDGVViewer(new PlatformFilter { SQLFilter = "AMTFqdn LIKE '%.lab.example'" }, csv))
            {
            }

            string text = File.ReadAllText(csv);
            Assert.Contains("pc1.lab.example", text);
            Assert.Contains("pc2.lab.example", text);
            Assert.DoesNotContain("srv.office.example", text);
        }

        [Fact]
        public void AServiceProfileExportsToAnEncryptedXmlFile()
        {
            LogIn();
            var stored = new WMIProfile { Name = "Exported", IdleTimeout = 9, TargetSolution = KnownSolutions.AMT };
            string error = string.Empty;
            Assert.True(ProfileWMITableModel.SetProfile(ref stored, ProfileTableModel.SetOperation.ADD, ref error), error);

            // as the console's export does with what ExportRCSToXML asked for
            var profile = new WMIProfile { Id = stored.Id };
            Assert.True(ProfileWMITableModel.GetProfile(ref profile, false, out error), error);
            var xmlProfile = new XMLFileProfile();
            xmlProfile.LoadProfile(profile);
            xmlProfile.Path = Path.Combine(ProgramRunner.NewTempDir(), "Exported.xml");
            xmlProfile.Passsword2EncryptFile = SylaVex.Utils.SecureStringUtil.String2SecureStr("Exp0rt!pass");
            Assert.True(ProfileXMLTableModel.SetProfile(ref xmlProfile, ref error), error);

            var back = new XMLFileProfile { Path = xmlProfile.Path };
            string caption;
            Assert.True(ProfileXMLTableModel.GetProfile(ref back, true, SylaVex.Utils.SecureStringUtil.String2SecureStr("Exp0rt!pass"), (p, o) => false, out error, out caption), error);
            Assert.Equal("Exported", back.Name);
            Assert.Equal(9, back.IdleTimeout);
            ProfileWMITableModel.DeleteProfile(stored, ref error);
        }

        [Fact]
        public void PskKeysOfAUsbSetupFileAreImportedIntoTheService()
        {
            LogIn();
            // a setup file: one header chunk, then the USB records that the console writes
            string file = Path.Combine(ProgramRunner.NewTempDir(), "setup.bin");
            using (var writer = new BinaryWriter(File.Create(file)))
            {
                writer.Write(new byte[16]);
                writer.Write((ushort)1);
                writer.Write((ushort)32);
                writer.Write(0u);
                writer.Write(new byte[4]);
                writer.Write(2u);
                writer.Write(0u);
                writer.Write((ushort)1);
                writer.Write(new byte[512 - 38]);
                for (uint n = 1; n <= 2; n++)
                {
                    string pid, pps;
                    Assert.True(SylaVex.Utils.UsbRecord.GeneratePIDPPS(out pid, out pps));
                    new SylaVex.Utils.UsbRecord(n, SylaVex.Utils.SecureStringUtil.String2SecureStr("admin"), SylaVex.Utils.SecureStringUtil.String2SecureStr("N3w!Mebx"), pid, pps).Write(writer);
                }
            }

            SecurityKey[] keys;
            string error;
            Assert.True(SylaVex.Utils.UsbImportFile.ImportFile(file, out keys, out error), error);
            Assert.Equal(2, keys.Length);
            var imported = SecurityKeysTableModel.ImportToServicePSKPairs(keys, keys.Length, out error);
            Assert.True(imported == SecurityKeysTableModel.PSKStatus.ALL_GOOD, error);
            // the same keys again: the service already holds them
            Assert.Equal(SecurityKeysTableModel.PSKStatus.ALL_BAD, SecurityKeysTableModel.ImportToServicePSKPairs(keys, keys.Length, out error));
        }
    }
}
