/*
 * Copies a file embedded in this assembly under DatabaseUtils.Resources.<filename> into a
 * destination folder and marks the copy hidden. A resource that cannot be opened makes ExtractFile
 * throw. Failures while writing are logged to the file log and reported as a false return.
 */
using System;
using System.IO;
using System.Reflection;

namespace DatabaseUtils 
{
    class ResourceExtractor
    {
        /// <summary>
        /// This function extract the file from the assembly and save it in the destination folder
        /// </summary>
        /// <param name="filename"></param>
        /// <param name="destinationFolder"></param>
        public static bool ExtractFile(string filename, string destinationFolder)
        {
            Assembly asm = System.Reflection.Assembly.GetExecutingAssembly();
            // Extract dll from resource.
            BinaryReader dll = null;
            try
            {
                // GetManifestResourceStream returns null for an unknown name, and the BinaryReader
                // constructor then throws. The catch turns that into a plain Exception naming the
                // file.
                dll = new System.IO.BinaryReader(asm.GetManifestResourceStream(
                "DatabaseUtils.Resources." + filename)); // [assembly namespace].Resources.[dll file name without ext]
            }
            catch
            {
                throw new System.Exception("Cannot extract embedded resource: " + filename);
            }
            // The result is whatever SaveDLL reports: true once the file is written and hidden,
            // false on any write failure.
            return SaveDLL(dll, filename, destinationFolder);
        }

         private static bool SaveDLL(BinaryReader dll, string filename, string destinationFolder)
         {
             var localPath = destinationFolder;
             try
             {
                 //create dir if it doesn't exist
                 if (!Directory.Exists(localPath))
                 {
                     Directory.CreateDirectory(localPath);
                 }
                 string path = Path.Combine(localPath, filename);
                 // An earlier copy is hidden, and FileMode.Create cannot open an existing hidden
                 // file on Windows, so the old copy is deleted first.
                 if (File.Exists(path))
                     File.Delete(path);

                 using (var dllFile = new FileStream(path, FileMode.Create))
                 {
                     // Pre-sizes the file, then writes the whole resource in one ReadBytes call
                     // from the freshly opened stream's start.
                     dllFile.SetLength(dll.BaseStream.Length);
                     using (var writer = new BinaryWriter(dllFile))
                     {
                         writer.Write(dll.ReadBytes((int)dll.BaseStream.Length));
                     }
                     //set file as hidden
                     var file = new FileInfo(path);
                     // Hidden is added to the existing attributes rather than replacing them.
                     file.Attributes |= FileAttributes.Hidden;
                 }
             }
             catch (Exception ex)
             {
                 Logging.LogFileOnlyError(ex);
                 return false;
             }
             return true;
         }
    }
}
