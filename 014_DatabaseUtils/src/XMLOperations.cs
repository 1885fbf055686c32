/*
 * Loads four DPAPI-protected data files from one directory: a tab-separated key list, an XML
 * profile file, a newline-separated list and a tab-separated list of UUIDs with passwords. Each
 * public method joins the directory with a fixed file name, decrypts the bytes with
 * ProtectedData.Unprotect under the current user's scope, and parses the plain text into objects,
 * turning sensitive strings into SecureString through SecureStringUtil. Problems are reported
 * through the out error string, and a failure that stops the whole read returns null; GetPSKs and
 * GetPasswords can also return a list together with a non-empty error. Only GetPSKs keeps state
 * between calls: a static byte offset lets repeated calls walk the key file in blocks. A
 * System.Security failure whose message contains "Key not valid" gets an extra prefix saying
 * decryption failed with the provided user.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Security;
using System.Text;
using System.Security.Cryptography;
using System.Xml.Serialization;
using SylaVex.Common.XMLConstants;
using SylaVex.DatabaseObjects;
using SylaVex.Utils;

namespace DatabaseUtils
{
    public class XMLOperations
    {
        /// <summary>
        /// Each name starts with a backslash and is appended directly to the caller's directory, so
        /// a path "dir" becomes "dir\PSKsStorage.dat"; a path that already ends in a separator gets
        /// a doubled one.
        /// </summary>
        private const string pskFile = "\\PSKsStorage.dat";
        private const string profilesFile = "\\Profile.xml";
        private const string dmpsFile = "\\dmp.dat";
        private const string passwordsFile = "\\scsadmin.dat";

        /// <summary>
        /// Maximum number of keys one GetPSKs call returns.
        /// </summary>
        private const int BLOCK_SIZE = 1000;
        /// <summary>
        /// Byte offset where the next GetPSKs call resumes reading; it is static, so all instances
        /// share it, and nothing in this class sets it back to zero.
        /// </summary>
        private static long pskPos;

        /// <summary>
        /// Reads from a file containing PSKs
        /// </summary>
        /// <param name="path"></param>
        /// <param name="error"></param>
        /// <returns></returns>
        public List<SecurityKey> GetPSKs(string path, out string error)
        {
            // Reads one line at a time from the saved offset, splits it into four tab-separated
            // Base64 fields, decrypts the last three and adds a SecurityKey, stopping after
            // BLOCK_SIZE keys or at end of file.
            error = string.Empty;
            List<SecurityKey> res;
            try
            {
                res = new List<SecurityKey>();
                using (FileStream fr = new FileStream(path + pskFile, FileMode.Open))
                {
                    fr.Position = pskPos;
                    // Example: a file of 2500 valid LF-terminated lines gives 1000 keys, then
                    // 1000, then 500, and every later call gives an empty list because the offset
                    // equals the file length.
                    while (fr.CanRead && res.Count < BLOCK_SIZE && fr.Position < fr.Length)
                    {
                        SecurityKey sk = new SecurityKey();
                        try
                        {
                            List<byte> tmparr = new List<byte>();
                            while (fr.CanRead && fr.Position < fr.Length)
                            {
                                tmparr.Add((byte)fr.ReadByte());
                                // The delimiter byte is kept in the line. With CRLF endings the CR
                                // ends the line, and the LF is then read as a one-byte line that
                                // yields a single field and is skipped at the field-count check.
                                if (tmparr[tmparr.Count - 1] == 0x0A || tmparr[tmparr.Count - 1] == 0x0D) break; // Windows or Unix line delimiter
                            }
                            if (tmparr.Count == 0)
                            {
                                continue;
                            }
                            // The offset moves on before parsing, so a line that is malformed or
                            // fails to decrypt is passed over and not retried by later calls.
                            pskPos += tmparr.Count;
                            // The last field still carries the line delimiter, which
                            // Convert.FromBase64String ignores as whitespace.
                            string[] secInfo = Encoding.UTF8.GetString(tmparr.ToArray()).Split('\t');
                            // Lines without exactly four fields, such as a lone delimiter, are
                            // skipped without any error.
                            if (secInfo.Length != 4) continue;
                            sk.PID = secInfo[0].Trim();
                            byte[] encrPPS = Convert.FromBase64String(secInfo[1]);
                            // The field order in the file is PID, PPS, current password, new
                            // password. The decrypted values are stored below: field 2
                            // goes into CurrentPassword and field 3 goes into NewPassword.
                            byte[] encrNewPassword = Convert.FromBase64String(secInfo[3]);
                            byte[] encrCurrentPassword = Convert.FromBase64String(secInfo[2]);
                            // Decrypted bytes are read as UTF-16, and the final character of each
                            // value is dropped; if a decrypted value is empty, Remove(-1) throws
                            // and the inner catch records that line.
                            sk.PPS = Encoding.Unicode.GetString(ProtectedData.Unprotect(encrPPS, null, DataProtectionScope.CurrentUser));
                            sk.PPS = sk.PPS.Remove(sk.PPS.Length - 1);
                            string sstr = Encoding.Unicode.GetString(ProtectedData.Unprotect(encrCurrentPassword, null, DataProtectionScope.CurrentUser));
                            sstr = sstr.Remove(sstr.Length - 1);
                            sk.CurrentPassword = SecureStringUtil.String2SecureStr(sstr);
                            sstr = Encoding.Unicode.GetString(ProtectedData.Unprotect(encrNewPassword, null, DataProtectionScope.CurrentUser));
                            sstr = sstr.Remove(sstr.Length - 1);
                            sk.NewPassword = SecureStringUtil.String2SecureStr(sstr);
                            res.Add(sk);
                        }
                        catch (Exception ex)
                        {
                            // Errors from several lines are appended one after another, each led
                            // by the PID when it was already parsed, and the loop goes on with the
                            // next line.
                            error += (string.IsNullOrEmpty(sk.PID) ? string.Empty : sk.PID + ", ") + ex.Message;
                            Logging.LogError("Failed to decrypt a PSK: " + ex.Message + "\n");

                            // Check for the specific case when different user is provided and it fails at DataProtectionScope.CurrentUser
                            if (!string.IsNullOrEmpty(ex.Source) && ex.Source.Contains("System.Security") && ex.Message.Contains("Key not valid")
                                && !error.Contains("Data decryption failed"))
                            {
                                error = "Data decryption failed with the provided user.\n " + error;
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                // A failure outside the per-line handling, such as opening the file, discards keys
                // already read and returns null.
                error = ex.Message;
                Logging.WriteErrorLog("Failed to decrypt the PSK file: " + ex.Message + "\n");
                return null;
            }
            return res;
        }

        /// <summary>
        /// Reads most of the Profile.xml file
        /// </summary>
        /// <param name="path"></param>
        /// <param name="error"></param>
        /// <returns></returns>
        public List<Profile> GetProfiles(string path, out string error)
        {
            // Decrypts the whole file as one blob, deserializes it as SCS8ProfilesFile and returns
            // its profiles list; returns null with the error set on any failure.
            error = string.Empty;
            try
            {
                // Read file
                SCS8ProfilesFile scsProfilesFile = new SCS8ProfilesFile();
                XmlSerializer xsFile = new XmlSerializer(typeof(SCS8ProfilesFile));
                using (FileStream fr = new FileStream(path + profilesFile, FileMode.Open))
                {
                    // Decrypt and deserialize
                    byte[] encryptedData = new byte[fr.Length];
                    // Copies the file byte by byte into an array sized to the file length before
                    // decrypting.
                    for (int ch = 0; ch < fr.Length; ch++)
                    {
                        encryptedData[ch] = ((byte)fr.ReadByte());
                    }
                    using (MemoryStream xmlStr = new MemoryStream(ProtectedData.Unprotect(encryptedData, null, DataProtectionScope.CurrentUser)))
                    {
                        scsProfilesFile = (SCS8ProfilesFile)xsFile.Deserialize(xmlStr);
                    }
                }
                return scsProfilesFile.profiles;
            }
            catch (Exception ex)
            {
                error = ex.Message;
                // When the exception two levels down is a ProfileXMLException, its message leads
                // and the outer message follows in parentheses.
                if (ex.InnerException != null && ex.InnerException.InnerException is ProfileXMLException)
                {
                    error = ex.InnerException.InnerException.Message + " (" + ex.Message + ")";
                }

                // Check for the specific case when different user is provided and it fails at DataProtectionScope.CurrentUser
                if (!string.IsNullOrEmpty(ex.Source) && ex.Source.Contains("System.Security") && ex.Message.Contains("Key not valid"))
                {
                    error = "Data decryption failed with the provided user.\n " + error;
                }
                return null;
            }
        }

        /// <summary>
        /// Reads the dmp.dat file
        /// </summary>
        /// <param name="path"></param>
        /// <param name="error"></param>
        /// <returns></returns>
        public List<SecureString> GetDMPs(string path, out string error)
        {
            error = string.Empty;
            try
            {
                // Read dmp file
                List<SecureString> res = new List<SecureString>();
                string decrData;
                using (FileStream fr = new FileStream(path + dmpsFile, FileMode.Open))
                {
                    // An empty file gives an empty list without calling Unprotect.
                    if (fr.Length == 0)
                    {
                        return res;
                    }
                    // Decrypt
                    byte[] encryptedData = new byte[fr.Length];
                    for (int ch = 0; ch < fr.Length; ch++)
                    {
                        encryptedData[ch] = ((byte)fr.ReadByte());
                    }
                    decrData = Encoding.UTF8.GetString(ProtectedData.Unprotect(encryptedData, null, DataProtectionScope.CurrentUser));
                }
                // Keep all strings as SecureStrings here, no sensitive data in memory
                foreach (string dmps in decrData.Split('\n'))
                {
                    // Empty entries are skipped, and Insert(0) puts each new entry first,
                    // reversing file order: "a\nb\n" gives [b, a].
                    if (dmps.CompareTo(string.Empty) != 0)
                        res.Insert(0, SecureStringUtil.String2SecureStr(dmps));
                }
                return res;
            }
            catch (Exception ex)
            {
                error = string.Empty + ex.Message;
                if (ex.InnerException != null && ex.InnerException.InnerException is ProfileXMLException)
                {
                    error = ex.InnerException.InnerException.Message + " (" + ex.Message + ")";
                }

                // Check for the specific case when different user is provided and it fails at DataProtectionScope.CurrentUser
                if (!string.IsNullOrEmpty(ex.Source) && ex.Source.Contains("System.Security") && ex.Message.Contains("Key not valid")
                    && !error.Contains("Data decryption failed"))
                {
                    // The prefix here ends with "Detail: " rather than the newline and space used
                    // in the other methods.
                    error = "Data decryption failed with the provided user.\nDetail: " + error;
                }
                return null;
            }
        }

        /// <summary>
        /// Read the scsadmin.dat file
        /// </summary>
        /// <param name="path"></param>
        /// <param name="error"></param>
        /// <returns></returns>
        public List<adminPasswords> GetPasswords(string path, out string error)
        {
            // Decrypts the file when possible, otherwise parses the raw bytes as text, and returns
            // one adminPasswords per line that has a UUID and at least one more field.
            error = string.Empty;
            try
            {
                // Read passwords file
                List<adminPasswords> res = new List<adminPasswords>();
                byte[] decrData = null;
                bool invalidData = false;

                using (FileStream fr = new FileStream(path + passwordsFile, FileMode.Open))
                {
                    // Decrypt
                    byte[] encryptedData = new byte[fr.Length];
                    for (long ch = 0; ch < fr.Length; ch++)
                    {
                        encryptedData[ch] = ((byte)fr.ReadByte());
                    }
                    try
                    {
                        decrData = ProtectedData.Unprotect(encryptedData, null, DataProtectionScope.CurrentUser);

                        // Detect whether the file has been decrypted successfully. Not successful decryption might result in empty byte array
                        if (decrData.Length < 8)
                        {
                            decrData = encryptedData;
                            invalidData = true;
                        }
                    }
                    catch (Exception)
                    {
                        // Any decryption exception also falls back to the raw bytes, so a file in
                        // the same layout that was never encrypted can still be read.
                        decrData = encryptedData;
                        invalidData = true;
                    }
                }
                // Keep all strings as SecureStrings here, no sensitive data in memory
                foreach (string line in Encoding.UTF8.GetString(decrData).Split('\n', '\r'))
                {
                    adminPasswords currPass = new adminPasswords();
                    if (line.CompareTo(string.Empty) != 0)
                    {
                        string[] uuidPassArray = line.Split('\t');
                        // if UUID and at least one passwords is present
                        if (uuidPassArray.Length >= 2 && !string.IsNullOrEmpty(uuidPassArray[0]))
                        {
                            // The file contains different non-empty data and should not be used
                            if (invalidData && uuidPassArray[0].Length != 36)
                            {
                                if (string.IsNullOrEmpty(error))
                                {
                                    error = "Admin passwords file data corrupted. \n";
                                }
                                continue;
                            }

                            currPass.uuid = uuidPassArray[0];
                            
                            // Empty password fields are skipped: "id\t\tpw" gives uuid "id" with
                            // one password, and "id\t" gives uuid "id" with an empty list that is
                            // still added.
                            for (int i = 1; i < uuidPassArray.Length; i++)
                            {
                                if (!uuidPassArray[i].Equals(string.Empty))
                                {
                                    currPass.passwords.Add(SecureStringUtil.String2SecureStr(uuidPassArray[i]));
                                }
                            }
                            res.Add(currPass);
                        }
                    }
                }
                return res;
            }
            catch (Exception ex)
            {
                error = ex.Message;
                if (ex.InnerException != null)
                {
                    error = ex.InnerException.InnerException.Message + " (" + ex.Message + ")";
                }
                return null;
            }
        }
    }

    //For Backup PKI use with List
    public class adminPasswords
    {
        /// <summary>
        /// The constructor starts each instance with an empty list, so passwords can be added at
        /// once without a null check.
        /// </summary>
        public adminPasswords()
        {
            passwords = new List<SecureString>();
        }

        /// <summary>
        /// Holds the first tab-separated field of a line, which GetPasswords requires to be
        /// non-empty.
        /// </summary>
        public string uuid { get; set; }
        public List<SecureString> passwords { get; set; }
    }
}
