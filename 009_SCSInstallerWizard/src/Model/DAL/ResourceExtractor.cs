using System;
using System.Security.AccessControl;
using System.Security.Principal;
using System.IO;
using System.Reflection;
using SCSInstallerWizard.Properties;

namespace SCSInstallerWizard.Model.DAL
{
    /// <summary>
    /// Class support to extract file from installer resources folder 
    /// </summary>
    internal class ResourceExtractor
    {
        /// <summary>
        /// Extract a specific file from assembly resources folder
        /// </summary>
        /// <param name="filename">The filename to extract</param>
        /// <param name="destinationFolder">The folder to extract the file into</param>
        public static void ExtractFile(string filename, string destinationFolder)
        {
            Assembly ass = Assembly.GetExecutingAssembly();
            try
            {
                // The resource name is the default namespace plus "Resources." plus the file name,
                // and matching is case-sensitive. A missing resource gives a null stream, so
                // BinaryReader throws and the catch below reports the file name.
                SaveBinFileToDisk(new BinaryReader(ass.GetManifestResourceStream(string.Format("SCSInstallerWizard.Resources.{0}", filename))), filename, destinationFolder);
            } 
            catch(Exception e) 
            {
                // Only the message of the caught exception is carried into the new one.
                throw new Exception(Resources.Cannot_extract_embedded_resource__ + filename + Environment.NewLine + e.Message);
            }

        }

        /// <summary>
        /// Save bin file from installer resources to custom path
        /// </summary>
        /// <param name="dll">reader of the embedded file</param>
        /// <param name="filename">file name with extenstion</param>
        /// <param name="destinationFolder">the folder to save the file into</param>
        private static void SaveBinFileToDisk(BinaryReader dll, string filename, string destinationFolder)
        {
            string destFolder = destinationFolder;
            string filePath = Path.Combine(destFolder, filename);
            try
            {
                if (!Directory.Exists(destFolder))
                {
                    Directory.CreateDirectory(destFolder);
                }
                // FileMode.Create overwrites an existing file of the same name.
                using (FileStream fileStream = new FileStream(filePath, FileMode.Create))
                {
                    fileStream.SetLength(dll.BaseStream.Length);
                    using (BinaryWriter binaryWriter = new BinaryWriter(fileStream))
                    {
                        // The whole resource is read into memory in one call, and the int cast
                        // limits it to 2 GB.
                        binaryWriter.Write(dll.ReadBytes((int)dll.BaseStream.Length));
                    }
                }
            }
            catch (Exception e)
            {
                // A partial file is removed on failure. Errors during the delete are ignored so
                // that the original exception surfaces.
                try
                {
                    File.Delete(filePath);
                }
                catch { }
                throw e;
            }
        }
    }
}
