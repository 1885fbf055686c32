using System;
using System.Collections.Generic;
using System.Text;
using System.IO;
using System.Text.RegularExpressions;
using System.Security;
using System.Security.Cryptography;

namespace SylaVex.Utils
{
    /// <summary>
    /// class to hold the USB parameters with added functions for relevant management
    /// </summary>
    public class UsbRecord
    {
        #region Constants
        private static readonly uint RecordTypeIdentifier = 0x00000001;
        private static readonly uint RecordFlags = 0x00000001;
        private static readonly ulong Reserved = 0x0000000000000000;
        private static readonly UInt16 RecordChunkCount = 1;
        private static readonly UInt16 RecordHeaderByteCount = 24;
        private static readonly UInt16 ModuleIdentifier0 = 0x0001;
        private static readonly UInt16 VariableIdentifier0 = 0x0001;
        private static readonly UInt16 Reserved0 = 0x0000;
        private static readonly UInt16 ModuleIdentifier1 = 0x0001;
        private static readonly UInt16 VariableIdentifier1 = 0x0002;
        private static readonly UInt16 Reserved1 = 0x0000;
        private static readonly UInt16 ModuleIdentifier2 = 0x0002;
        private static readonly UInt16 VariableIdentifier2 = 0x0001;
        private static readonly UInt16 PidLength = 8;
        private static readonly UInt16 Reserved2 = 0x0000;
        private static readonly UInt16 ModuleIdentifier3 = 0x0002;
        private static readonly UInt16 VariableIdentifier3 = 0x0002;
        private static readonly UInt16 PpsLength = 32;
        private static readonly UInt16 Reserved3 = 0x0000;
        private static char[] alphabet = "0123456789ABCDEFGHIJKLMNOPQRSTUVWXYZ".ToCharArray();
        #endregion

        #region Data Members
        private UInt32 RecordNumber;
        private UInt16 OldPasswordLength;
        private byte[] OldPassword;
        private UInt16 NewPasswordLength;
        private byte[] NewPassword;
        private byte[] PID;
        private byte[] PPS;
        private byte[] Padding;
        #endregion

        #region Getters/Setters
        public SecureString GetOldPassword()
        {
            return SecureStringUtil.String2SecureStr(ByteArrayToString(OldPassword));
        }
        public SecureString GetNewPassword()
        {
            return SecureStringUtil.String2SecureStr(ByteArrayToString(NewPassword));
        }
        public string GetPID()
        {
            return ByteArrayToHyphenatedString(PID);
        }
        public string GetPPS()
        {
            return ByteArrayToHyphenatedString(PPS);
        }
        #endregion

        #region Functions

        public UsbRecord()
        {
        }

        public UsbRecord(UInt32 recordNumber, SecureString oldPassword, SecureString newPassword, string pid, string pps)
        {
            if (oldPassword != null && newPassword != null)
            {
                //Record Number
                RecordNumber = recordNumber;

                //Old Password
                OldPasswordLength = (UInt16)oldPassword.Length;
                // The length field keeps the unpadded character count while the stored bytes are
                // padded to a multiple of 4.
                OldPassword = StringToByteArray(SecureStringUtil.SecureStr2String(oldPassword));

                //New Password
                NewPasswordLength = (UInt16)newPassword.Length;
                NewPassword = StringToByteArray(SecureStringUtil.SecureStr2String(newPassword));

                //PID
                PID = StringToByteArray(Regex.Replace(pid, "-", ""));

                //PPS
                PPS = StringToByteArray(Regex.Replace(pps, "-", ""));

                //Padding Calculation
                int paddingCalc = 456 - OldPassword.Length - NewPassword.Length - PID.Length - PPS.Length;
                // 456 is 512 minus the 24-byte header and four 8-byte field headers, so the record
                // totals one 512-byte chunk; a negative result throws here.
                Padding = new byte[paddingCalc];
            }
        }


        private static string ByteArrayToString(byte[] array)
        {
            ASCIIEncoding enc = new ASCIIEncoding();
            return enc.GetString(array, 0, array.Length);
        }

        private static string ByteArrayToHyphenatedString(byte[] array)
        {
            // Inserts a hyphen after every 4 characters and strips a trailing one, so "ABCD1234"
            // becomes "ABCD-1234".
            return Regex.Replace(Regex.Replace(ByteArrayToString(array), ".{4}", "$&-"), "-$", "");
        }

        private static byte[] StringToByteArray(string str)
        {
            // Rounds each field up to a multiple of 4 bytes, zero-filled, e.g. a 9-character
            // password takes 12 bytes.
            byte[] newArray = new byte[((str.Length + 3) / 4) * 4];
            ASCIIEncoding enc = new ASCIIEncoding();
            enc.GetBytes(str).CopyTo(newArray, 0);
            return newArray;
        }

        //Writer
        public void Write(BinaryWriter writer)
        {
            if (writer == null)
            {
                return;
            }

            //Write Contents
            writer.Write(RecordTypeIdentifier);
            writer.Write(RecordFlags);
            writer.Write(Reserved);
            writer.Write(RecordChunkCount);
            writer.Write(RecordHeaderByteCount);
            writer.Write(RecordNumber);

            writer.Write(ModuleIdentifier0);
            writer.Write(VariableIdentifier0);
            writer.Write(OldPasswordLength);
            writer.Write(Reserved0);
            writer.Write(OldPassword);

            writer.Write(ModuleIdentifier1);
            writer.Write(VariableIdentifier1);
            writer.Write(NewPasswordLength);
            writer.Write(Reserved1);
            writer.Write(NewPassword);

            writer.Write(ModuleIdentifier2);
            writer.Write(VariableIdentifier2);
            // The PID field is declared as 8 bytes, the hyphen-stripped length of a generated PID.
            writer.Write(PidLength);
            writer.Write(Reserved2);
            writer.Write(PID);

            writer.Write(ModuleIdentifier3);
            writer.Write(VariableIdentifier3);
            // The PPS field is declared as 32 bytes, the hyphen-stripped length of a generated
            // PPS.
            writer.Write(PpsLength);
            writer.Write(Reserved3);
            writer.Write(PPS);

            // Fills the record out to 512 bytes.
            writer.Write(Padding);
        }

        //Reader
        public UsbStatus Read(BinaryReader reader)
        {
            if (reader == null)
            {
                return UsbStatus.error;
            }

            int bytesRead = 0;

            //Read Header
            reader.ReadUInt32();
            reader.ReadUInt32();
            reader.ReadUInt64();
            // The chunk count in the header sets the record size in 512-byte units.
            int RecordBytes = 512 * reader.ReadUInt16();
            reader.ReadUInt16();
            reader.ReadUInt32();
            bytesRead += 24;

            // Exactly four known fields must be found; unknown module and variable pairs are
            // skipped and do not count.
            for (int found = 0; found < 4; found++)
            {
                if (bytesRead >= RecordBytes)
                {
                    return UsbStatus.error;
                }

                UInt16 moduleIdentifier = reader.ReadUInt16();
                UInt16 variableIdentifier = reader.ReadUInt16();
                UInt16 dataLen = reader.ReadUInt16();
                reader.ReadUInt16();
                bytesRead += 8;

                if (moduleIdentifier == ModuleIdentifier0 && variableIdentifier == VariableIdentifier0)
                {
                    OldPassword = reader.ReadBytes(dataLen);
                }
                else if (moduleIdentifier == ModuleIdentifier1 && variableIdentifier == VariableIdentifier1)
                {
                    NewPassword = reader.ReadBytes(dataLen);
                }
                else if (moduleIdentifier == ModuleIdentifier2 && variableIdentifier == VariableIdentifier2)
                {
                    PID = reader.ReadBytes(dataLen);
                }
                else if (moduleIdentifier == ModuleIdentifier3 && variableIdentifier == VariableIdentifier3)
                {
                    PPS = reader.ReadBytes(dataLen);
                }
                else
                {
                    reader.ReadBytes(dataLen);
                    // Undoes the loop increment so a skipped field does not count toward the four.
                    found--;
                }

                // Skips the zero fill that rounds each field to 4 bytes, e.g. a length of 9 reads
                // 3 more bytes.
                int paddingBytes = ((dataLen + 3) / 4) * 4 - dataLen;

                if (paddingBytes != 0)
                {
                    reader.ReadBytes(paddingBytes);
                }

                bytesRead += dataLen + paddingBytes;
            }

            // Fields running past the declared record size mean a malformed record.
            if (bytesRead > RecordBytes)
            {
                return UsbStatus.error;
            }

            if (bytesRead < RecordBytes)
            {
                // Consumes the trailing padding so the reader ends at the record boundary.
                reader.ReadBytes(RecordBytes - bytesRead);
            }

            return UsbStatus.ok;
        }

        /// <summary>
        /// Builds a PID as "XXXX-XXXC" and a PPS of eight "XXXC" groups joined by hyphens, where C
        /// is the sum of the three or seven preceding character codes modulo 36.
        /// </summary>
        public static bool GeneratePIDPPS(out string strpid, out string strpps)
        {
            char[] pid = new char[9];
            char[] pps = new char[39];

            RNGCryptoServiceProvider provider = new RNGCryptoServiceProvider();
            byte[] pidBytes = new byte[8];

            provider.GetBytes(pidBytes);

            int XOR = 0;
            for (int i = 0; i < 8; i++)
            {
                // Position 4 holds the hyphen, so it gets no random character and is left out of
                // the check sum.
                if (i == 4)
                {
                    continue;
                }
                pid[i] = alphabet[pidBytes[i] % alphabet.Length];
                XOR += pid[i];
            }

            pid[4] = '-';
            XOR %= alphabet.Length;

            // Position 8 is the check character for the seven characters before it.
            pid[8] = alphabet[XOR];

            strpid = new string(pid);

            byte[] ppsBytes = new byte[39];

            provider.GetBytes(ppsBytes);

            // Each group is 3 random characters, a check character and a hyphen, 5 positions,
            // giving 8 groups in 39 characters.
            for (int i = 0; i < 39; i += 5)
            {
                XOR = 0;
                for (int j = 0; j < 3; j++)
                {
                    pps[i + j] = alphabet[ppsBytes[i + j] % alphabet.Length];
                    XOR += pps[i + j];
                }
                XOR %= alphabet.Length;
                pps[i + 3] = alphabet[XOR];
                // The last group at index 35 gets no trailing hyphen, since it would fall outside
                // the 39-character array.
                if (i < 35)
                {
                    pps[i + 4] = '-';
                }
            }
            strpps = new string(pps);
            return true;
        }
        #endregion
    };

}
