using System;
using System.IO;
using System.Security.Cryptography;
using System.Text;
using Xunit;

namespace SCS.Tests
{
    /// <summary>
    /// The two small programs, SHA256 and SCSEncryption, run as their users run them.
    /// </summary>
    public class ToolsTests
    {
        [Fact]
        public void Sha256PrintsTheHashOfAFile()
        {
            string dir = ProgramRunner.NewTempDir();
            string file = Path.Combine(dir, "data.bin");
            File.WriteAllText(file, "the quick brown fox");
            string expected;
            using (var sha = System.Security.Cryptography.SHA256.Create())
            {
                expected = BitConverter.ToString(sha.ComputeHash(File.ReadAllBytes(file))).Replace("-", "");
            }

            string output;
            ProgramRunner.Run("SHA256.exe", out output, dir, "data.bin");

            Assert.Contains(expected, output);
        }

        [Fact]
        public void ScsEncryptionEncryptsAndDecryptsBackToTheSameBytes()
        {
            string dir = ProgramRunner.NewTempDir();
            byte[] original = Encoding.UTF8.GetBytes("<?xml version=\"1.0\"?><Profile><Name>p1</Name></Profile>");
            File.WriteAllBytes(Path.Combine(dir, "profile.xml"), original);
            string output;

            Assert.Equal(0, ProgramRunner.Run("SCSEncryption.exe", out output, dir, "Encrypt", "profile.xml", "P@ssw0rd1", "/Output", "profile.enc"));
            Assert.NotEqual(original, File.ReadAllBytes(Path.Combine(dir, "profile.enc")));
            Assert.Equal(0, ProgramRunner.Run("SCSEncryption.exe", out output, dir, "Decrypt", "profile.enc", "P@ssw0rd1", "/Output", "profile.dec"));
            Assert.Equal(original, File.ReadAllBytes(Path.Combine(dir, "profile.dec")));
        }

        [Fact]
        public void ScsEncryptionReportsItsErrorStatuses()
        {
            string dir = ProgramRunner.NewTempDir();
            string output;

            // MissedInputFile
            Assert.Equal(9, ProgramRunner.Run("SCSEncryption.exe", out output, dir, "Decrypt", "missing.xml", "P@ssw0rd1"));
            // MissingMandatoryParam: no password
            Assert.Equal(2, ProgramRunner.Run("SCSEncryption.exe", out output, dir, "Encrypt", "missing.xml"));
            // Usage
            Assert.Equal(1, ProgramRunner.Run("SCSEncryption.exe", out output, dir));

            // InvalidInputFile: a wrong password decrypts nothing
            File.WriteAllText(Path.Combine(dir, "profile.xml"), "<Profile/>");
            Assert.Equal(0, ProgramRunner.Run("SCSEncryption.exe", out output, dir, "Encrypt", "profile.xml", "P@ssw0rd1", "/Output", "profile.enc"));
            Assert.Equal(8, ProgramRunner.Run("SCSEncryption.exe", out output, dir, "Decrypt", "profile.enc", "wrong", "/Output", "profile.dec"));
            Assert.False(File.Exists(Path.Combine(dir, "profile.dec")));
        }
    }
}
