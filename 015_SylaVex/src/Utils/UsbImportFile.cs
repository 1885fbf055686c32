using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using ScsStrings.Properties;
using SylaVex.DatabaseObjects;

namespace SylaVex.Utils
{
    /// <summary>
    /// Reads the key pairs (PID and PPS) and MEBx passwords of a USB provisioning file (setup.bin):
    /// a header of 512-byte chunks, then data records of equal size, each a list of entries
    /// (module, variable, length, value). Records that are not valid data records are skipped.
    /// </summary>
    public static class UsbImportFile
    {
        private const int ChunkSize = 512;
        private const ushort ModuleKernel = 1, ModuleAMT = 2;
        private const ushort VariableCurrentPassword = 1, VariableNewPassword = 2, VariablePID = 1, VariablePPS = 2;

        public static bool ImportFile(string path, out SecurityKey[] keys, out string error)
        {
            keys = null;
            error = string.Empty;
            try
            {
                using (var reader = new BinaryReader(File.OpenRead(path)))
                {
                    reader.ReadBytes(16);                                   // file type
                    ushort headerChunks = reader.ReadUInt16();
                    reader.ReadUInt16();                                    // header byte count
                    reader.ReadUInt32();                                    // record number
                    reader.ReadBytes(4);                                    // version, flags
                    uint recordCount = reader.ReadUInt32();
                    reader.ReadUInt32();                                    // records consumed
                    ushort recordChunks = reader.ReadUInt16();
                    if (headerChunks == 0 || recordChunks == 0 || reader.BaseStream.Length < (long)(headerChunks + recordCount * recordChunks) * ChunkSize)
                    {
                        error = Localised.FILE_CORRUPTED;
                        return false;
                    }

                    var found = new List<SecurityKey>();
                    for (uint record = 0; record < recordCount; record++)
                    {
                        long start = (long)(headerChunks + record * recordChunks) * ChunkSize;
                        reader.BaseStream.Position = start;
                        uint type = reader.ReadUInt32();
                        uint flags = reader.ReadUInt32();
                        reader.ReadUInt64();                                // reserved
                        reader.ReadUInt16();                                // chunk count
                        ushort headerBytes = reader.ReadUInt16();
                        if (type != 1 || (flags & 1) == 0)
                            continue;
                        SecurityKey key = ReadEntries(reader, start + headerBytes, start + recordChunks * ChunkSize);
                        if (key.PID != null && key.PPS != null)
                            found.Add(key);
                    }
                    keys = found.ToArray();
                    if (keys.Length == 0)
                    {
                        error = Localised.FILE_CORRUPTED;
                        return false;
                    }
                    return true;
                }
            }
            catch (Exception ex)
            {
                error = Utils.GetErrorMessage(ex);
                return false;
            }
        }

        private static SecurityKey ReadEntries(BinaryReader reader, long position, long end)
        {
            var key = new SecurityKey();
            reader.BaseStream.Position = position;
            while (reader.BaseStream.Position + 8 <= end)
            {
                ushort module = reader.ReadUInt16();
                ushort variable = reader.ReadUInt16();
                ushort length = reader.ReadUInt16();
                reader.ReadUInt16();                                        // reserved
                if (module == 0 || reader.BaseStream.Position + length > end)
                    break;
                string value = Encoding.ASCII.GetString(reader.ReadBytes(length)).TrimEnd('\0');
                reader.BaseStream.Position += (4 - length % 4) % 4;          // values are padded to 4 bytes
                if (module == ModuleKernel && variable == VariableCurrentPassword)
                    key.CurrentPassword = SecureStringUtil.String2SecureStr(value);
                else if (module == ModuleKernel && variable == VariableNewPassword)
                    key.NewPassword = SecureStringUtil.String2SecureStr(value);
                else if (module == ModuleAMT && variable == VariablePID)
                    key.PID = value;
                else if (module == ModuleAMT && variable == VariablePPS)
                    key.PPS = value;
            }
            return key;
        }
    }
}
