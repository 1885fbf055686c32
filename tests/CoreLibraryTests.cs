using System;
using System.IO;
using SylaVex.DatabaseObjects;
using SylaVex.Model;
using SylaVex.Utils;
using Xunit;

namespace SCS.Tests
{
    /// <summary>
    /// The core library (015) as the console uses it: profile files, encryption, keys, USB records and settings.
    /// </summary>
    public class CoreLibraryTests
    {
        private static XMLFileProfile NewProfile(string path)
        {
            return new XMLFileProfile
            {
                Path = path,
                Name = "Office",
                Description = "profile of the office",
                IdleTimeout = 42,
                TargetSolution = SylaVex.Common.KnownSolutions.AMT
            };
        }

        private static XMLFileProfile Read(string path, string password, out bool read, out string error)
        {
            var profile = new XMLFileProfile { Path = path };
            string caption;
            read = ProfileXMLTableModel.GetProfile(ref profile, true, SecureStringUtil.String2SecureStr(password), (p, o) => false, out error, out caption);
            return profile;
        }

        [Fact]
        public void ProfileWrittenToXmlReadsBackWithWhatWasSet()
        {
            string path = Path.Combine(ProgramRunner.NewTempDir(), "office.xml");
            var profile = NewProfile(path);
            string message = string.Empty;

            Assert.True(ProfileXMLTableModel.SaveProfileAsXML(ref profile, SecureStringUtil.String2SecureStr(string.Empty), ref message), message);
            Assert.False(SCSEncryption.isProfileXMLFileEncrypted(path));

            bool read;
            string error;
            var back = Read(path, string.Empty, out read, out error);
            Assert.True(read, error);
            Assert.Equal("Office", back.Name);
            Assert.Equal("profile of the office", back.Description);
            Assert.Equal(42, back.IdleTimeout);
            Assert.Equal(path, back.Path);
        }

        [Fact]
        public void AnEncryptedProfileHidesItsTextAndOpensWithItsPassword()
        {
            string path = Path.Combine(ProgramRunner.NewTempDir(), "secret.xml");
            var profile = NewProfile(path);
            string message = string.Empty;

            Assert.True(ProfileXMLTableModel.SaveProfileAsXML(ref profile, SecureStringUtil.String2SecureStr("P@ssw0rd1"), ref message), message);
            Assert.True(SCSEncryption.isProfileXMLFileEncrypted(path));
            Assert.DoesNotContain("Office", File.ReadAllText(path));

            bool read;
            string error;
            var back = Read(path, "P@ssw0rd1", out read, out error);
            Assert.True(read, error);
            Assert.Equal("Office", back.Name);
        }

        [Fact]
        public void MalformedProfileXmlIsRefusedWithItsError()
        {
            string dir = ProgramRunner.NewTempDir();
            string path = Path.Combine(dir, "bad.xml");
            var profile = NewProfile(path);
            string message = string.Empty;
            Assert.True(ProfileXMLTableModel.SaveProfileAsXML(ref profile, SecureStringUtil.String2SecureStr(string.Empty), ref message), message);
            File.WriteAllText(path, File.ReadAllText(path).Replace("<WakeOnNetAccessSleepTimer>42<", "<WakeOnNetAccessSleepTimer>many<"));

            bool read;
            string error;
            Read(path, string.Empty, out read, out error);

            Assert.False(read);
            Assert.Contains("WakeOnNetAccessSleepTimer", error);

            // a file that isn't a profile at all
            File.WriteAllText(path, "<Other/>");
            Read(path, string.Empty, out read, out error);
            Assert.False(read);
        }

        [Fact]
        public void AUsbRecordWhoseHeaderDeclaresNoChunksIsRefused()
        {
            string pid, pps;
            Assert.True(UsbRecord.GeneratePIDPPS(out pid, out pps));
            var stream = new MemoryStream();
            new UsbRecord(1, SecureStringUtil.String2SecureStr("admin"), SecureStringUtil.String2SecureStr("N3w!passw"), pid, pps).Write(new BinaryWriter(stream));

            // a header that declares no chunks holds no room for the fields
            byte[] bytes = stream.ToArray();
            bytes[16] = bytes[17] = 0;
            Assert.Equal(UsbStatus.error, new UsbRecord().Read(new BinaryReader(new MemoryStream(bytes))));
        }
    }
}
