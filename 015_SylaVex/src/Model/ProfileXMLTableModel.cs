/*
 * Saves and loads profile objects as XML files on disk, either as plain XML or as an encrypted
 * blob whose decrypted bytes begin with a fixed comment marker followed by the serialized XML.
 * Saving goes through SetProfile, which picks the format from whether the profile carries a
 * non-empty password. Loading goes through GetProfile, which checks that the file exists and then
 * calls ReadProfileFromXMLFile. That method screens the file with isNotXMLProfile, detects
 * encryption and, when needed, asks for a password through a caller-supplied delegate. Decryption
 * reads the password from the shared Database.Me.WIPEncryptPassword field, so that field must be
 * set before DecryptXMLFile runs.
 */
using System;
using System.Globalization; // CultureInfo
using System.IO;
using System.Text;
using System.Xml; // XMLWriter/XMLReader/XmlTextReader
using System.Xml.Serialization;
using SylaVex.Common.XMLConstants;
using SylaVex.DatabaseObjects;
using SylaVex.Utils;
using ScsStrings.Properties;

namespace SylaVex.Model
{
    public class ProfileXMLTableModel
    {
        /// <summary>
        /// Written in UTF-8 just before the serialized XML inside encrypted files; as 29 ASCII
        /// characters it takes 29 bytes, which getXMLHeaderPosition skips when reading back.
        /// </summary>
        private const string XMLHeaderString = "<!--This file is Encrypted-->";

        // return false when there's a fatal error. true when it went well or minor errors has occurred.
        public static bool SaveProfileAsXML(ref XMLFileProfile newProfile, System.Security.SecureString XMLFilePassword, ref string message)
        {
            if (newProfile == null)
                return false;

            // Setting the password here is what makes SetProfile choose the encrypted format; an
            // empty password produces a plain XML file instead.
            newProfile.Passsword2EncryptFile = XMLFilePassword;
            return SetProfile(ref newProfile, ref message);
        }

        // return false when there's a fatal error. true when it went well or minor errors has occurred.
        public static bool SetProfile(ref XMLFileProfile newProfile, ref string message)
        {
            try
            {
                if (newProfile == null)
                    return false;

                // These writer settings apply only to the plain XML branch; the encrypted branch
                // serializes straight into the memory stream.
                XmlWriterSettings settings = new XmlWriterSettings();
                settings.Indent = true;
                settings.OmitXmlDeclaration = true;
                settings.NewLineOnAttributes = true;
                var serializer = new XmlSerializer(typeof(XMLFileProfile));

                // The password is turned into a plain string only to test it for emptiness; null
                // or empty selects the unencrypted branch.
                if (!string.IsNullOrEmpty(SecureStringUtil.SecureStr2String(newProfile.Passsword2EncryptFile)))
                {
                    // Encrypt the XML file. 
                    {
                        // The marker bytes go in first so the decrypted data starts with them;
                        // readers find the XML by skipping exactly that many bytes.
                        using (var ms = new MemoryStream())
                        {
                            var output = System.Text.Encoding.UTF8.GetBytes(XMLHeaderString);
                            ms.Write(output, 0, output.Length);
                            serializer.Serialize(ms, newProfile);

                            var data = ms.ToArray();

                            SCSEncryption.WriteText2EncryptFile(newProfile.Path, data, newProfile.Passsword2EncryptFile);
                        }

                        // When the profile was saved under a new path, the file at the previous
                        // path is deleted only after WriteText2EncryptFile has returned.
                        var oldPath = newProfile.PathBeforeEdit;
                        if (!string.IsNullOrEmpty(oldPath))
                        {
                            // Both paths are made absolute and compared without regard to case,
                            // so a relative or differently cased Path to the same file keeps it.
                            oldPath = Path.GetFullPath(oldPath);
                            if (!string.Equals(oldPath, Path.GetFullPath(newProfile.Path), StringComparison.OrdinalIgnoreCase))
                            {
                                File.Delete(oldPath);
                            }
                        }
                    }
                }
                else
                {
                    // Not Encrypted XML file
                    using (var writer = XmlWriter.Create(newProfile.Path, settings))
                    {
                        serializer.Serialize(writer, newProfile);
                    }
                }
                return true;
            }
            catch (Exception ex)
            {
                // Any exception, including one from deleting the old file, becomes a message and a
                // false result; the new file may already have been written by then.
                message = Utils.Utils.GetErrorMessage(ex);
                return false;
            }
        }


        // Try without password, if fails call openPassForm to ask
        // for a password and returns false if the user abort (or if an error occur)
        // profile must be completed with Path
        public delegate bool openEnterPasswordForm(string path, bool overwrite);
        public static bool GetProfile(ref XMLFileProfile profile, bool verbose, openEnterPasswordForm openPassForm, out string error, out string errorCaption)
        {
            // An empty password makes the overload below prompt through openPassForm whenever the
            // file is encrypted.
            return GetProfile(ref profile, verbose, Utils.SecureStringUtil.String2SecureStr(string.Empty), openPassForm, out error, out errorCaption);
        }

        // Try a 'password' to unecrypt the file. if fails call openPassForm to ask
        // a new password and returns false if the user abort (or if an error occur)
        // profile must be completed with Path
        // it is the caller responsability to zero and delete 'password' if not used anymore
        public static bool GetProfile(ref XMLFileProfile profile, bool verbose, System.Security.SecureString password, openEnterPasswordForm openPassForm, out string error, out string errorCaption)
        {
            // Both outputs stay empty on success, on a user cancel and whenever verbose is false,
            // so only failures reported with verbose set carry text.
            error = errorCaption = string.Empty;

            try
            {
                if (profile == null)
                    return false;

                string path = profile.Path;
                // check File exist
                if (!File.Exists(path))
                {
                    error = Localised.ERROR_FILE_DOES_NOT_EXIST;
                    errorCaption = Localised.ERROR_FILE_DOES_NOT_EXIST_CAP;
                    return false;
                }
                return ReadProfileFromXMLFile(ref profile, password, openPassForm, path);
            }
            catch (Exception ex)
            {
                // XmlSerializer wraps exceptions raised while deserializing in an
                // InvalidOperationException, so the profile and version errors are found through
                // InnerException.
                if (ex.InnerException is ProfileXMLException)
                {
                    ProfileXMLException errorException = (ProfileXMLException)ex.InnerException;
                    if (verbose)
                    {
                        error = errorException.Message;
                        errorCaption = Localised.Invalid_content;
                    }
                }
                else if (ex.InnerException is InvalidXMLVersionException)
                {
                    Exception errorException = ex.InnerException;
                    if (verbose)
                    {
                        error = errorException.Message;
                        errorCaption = Localised.Invalid_version;
                    }
                }
                else if(verbose)
                {
                    error = Localised.XML_file_not_in_correct_format + Environment.NewLine + Utils.Utils.GetErrorMessage(ex);
                    errorCaption = Localised.FILE_CORRUPTED;
                }
                return false;
            }
        }

        // returns false on canceled
        public static bool ReadProfileFromXMLFile(ref XMLFileProfile profile, System.Security.SecureString password, openEnterPasswordForm openPassForm, string path)
        {
            // Files that parse as XML without a top-level Profile node are rejected before any
            // decryption is tried.
            if (isNotXMLProfile(path)) 
                return false;

            // Without a prompt delegate the method returns false, even for unencrypted files.
            if (openPassForm == null)
                return false;

            if (File.Exists(path))
            {
                XmlSerializer serializer = new XmlSerializer(typeof(XMLFileProfile));

                if (SCSEncryption.isProfileXMLFileEncrypted(path))
                {
                    // With no password supplied the user is prompted, and a false from
                    // openPassForm means cancel; DecryptXMLFile then uses whatever
                    // Database.Me.WIPEncryptPassword holds at that point.
                    if (string.IsNullOrEmpty(SecureStringUtil.SecureStr2String(password)))
                    {
                        if (!openPassForm(path, false))
                            return false;

                        DecryptXMLFile(ref profile, path, serializer);

                        profile.Passsword2EncryptFile = DatabaseObjects.Database.Me.WIPEncryptPassword;
                    }
                    else
                    {
                        // DecryptXMLFile takes its password from this shared field, so it must be
                        // assigned before the call; the value stays there after loading.
                        DatabaseObjects.Database.Me.WIPEncryptPassword = password;
                        DecryptXMLFile(ref profile, path, serializer);

                        profile.Passsword2EncryptFile = DatabaseObjects.Database.Me.WIPEncryptPassword;
                        // Only the branch with a caller-supplied password sets ProfileWasLoaded.
                        profile.ProfileWasLoaded = true;
                    }
                }
                else
                {
                    // Read an Unencrypted file
                    using (XmlReader reader = new XmlTextReader(path) { ProhibitDtd = true })
                    {
                        profile = (XMLFileProfile)serializer.Deserialize(reader);
                    }
                }

                // Deserialization replaces the caller's object, so Path is set again from the
                // argument; every other field holds whatever the file contained.
                profile.Path = path;
                return true;
            }
            return false;
        }
        private static void DecryptXMLFile(ref XMLFileProfile profile, string path, XmlSerializer serializer)
        {
            // Decrypt the xml
            using (MemoryStream decryptedMemory = new MemoryStream(SCSEncryption.ReadTextFromEncryptedFile(path, DatabaseObjects.Database.Me.WIPEncryptPassword)))
            {
                // get the starting position of real xml data
                int headStartPos = getXMLHeaderPosition(decryptedMemory);
                // The header check advances the stream, so the position is set explicitly: 29 when
                // the marker is present, otherwise 0 so the whole buffer is parsed as XML.
                decryptedMemory.Position = headStartPos;

                profile = (XMLFileProfile)serializer.Deserialize(decryptedMemory);
            }
        }

        // returns true when files is not an XMLProfile
        public static bool isNotXMLProfile(string path)
        {
            XmlDocument tempXmlDocument = new XmlDocument();
            // With no resolver, loading fetches no external resources.
            tempXmlDocument.XmlResolver = null;
            try
            {
                tempXmlDocument.Load(path);
                foreach (XmlNode node in tempXmlDocument.ChildNodes)
                {
                    if (node.Name.ToUpper(CultureInfo.InvariantCulture) == "Profile".ToUpper(CultureInfo.InvariantCulture))
                    {
                        return false;
                    }
                }
                return true;
            }
            catch (XmlException ex)
            {
                return (ex.LineNumber != 1 || ex.LinePosition != 1);
            }
        }


        public static DatabaseObjects.Version GetProfileVersion(string path)
        {
            XmlDocument tempXmlDocument = new XmlDocument();
            tempXmlDocument.XmlResolver = null;

            try
            {
                tempXmlDocument.Load(path);
                foreach (XmlNode node in tempXmlDocument.ChildNodes)
                {
                    if (node.Name.ToUpper(CultureInfo.InvariantCulture) == "Profile".ToUpper(CultureInfo.InvariantCulture))
                    {
                        foreach (XmlNode childNode in node.ChildNodes)
                        {
                            if (childNode.Name.ToUpper(CultureInfo.InvariantCulture) == "SCSVersion".ToUpper(CultureInfo.InvariantCulture))
                            {
                                return new DatabaseObjects.Version(childNode.InnerText);
                            }
                        }
                    }
                }

                return new DatabaseObjects.Version("7.0.0.0");
            }
            catch (XmlException)
            {
                return new DatabaseObjects.Version("7.0.0.0");
            }
        }

        /// <summary>
        /// Reads as many bytes as the marker has, from the stream's current position, and returns
        /// the marker length on a match, 0 on a mismatch or a stream too short to hold the marker,
        /// and -1 for null; the position is left advanced in every case but null.
        /// </summary>
        public static int getXMLHeaderPosition(MemoryStream ms)
        {
            if (ms == null)
                return -1;

            bool isHeaderCorrect = true;
            var headerBytes = System.Text.Encoding.UTF8.GetBytes(XMLHeaderString);
            var dataBytes = new byte[headerBytes.Length];

            ms.Read(dataBytes, 0, dataBytes.Length);

            for (int i = 0; i < headerBytes.Length; ++i)
            {
                if (headerBytes[i] != dataBytes[i])
                {
                    isHeaderCorrect = false;
                    break;
                }
            }

            if (!isHeaderCorrect)
                return 0;
            else
                return headerBytes.Length;
        }
    }
}
