/*
 * Loads dependencies from assemblies embedded as manifest resources and writes embedded resources
 * out to disk. UseEmbeddedAssemblies hooks the current domain's resolve event, while
 * ExtractResourceToFile reports failures as an ExtractResultException carrying an ExtractResult
 * code.
 */
using System;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Security.Cryptography;

namespace UseEmbeddedAsseblies
{
    class ResourceHelper
    {
        internal static void UseEmbeddedAssemblies(string assemblyNamespace)
        {
            AppDomain.CurrentDomain.AssemblyResolve += (x, y) =>
            {
                string resourceName = y.Name.Split(',')[0] + ".dll";

                var resource = Assembly.GetExecutingAssembly().GetManifestResourceStream($"{assemblyNamespace}.Resources.{resourceName}");
                if (resource == null)
                {
                    return null;
                }

                var assemblyData = new Byte[resource.Length];
                resource.Read(assemblyData, 0, (int)resource.Length);
                
                return Assembly.Load(assemblyData);
            };
        }

        internal class ExtractResultException:Exception{
            private ExtractResult m_result;

            public ExtractResult Result{
                get{
                    return m_result;
                }
            }
            public ExtractResultException(ExtractResult result) : base(){
                m_result=result;
            }
            public ExtractResultException(ExtractResult result,Exception e) : base("",e){
                m_result=result;
            }
        }

        internal enum ExtractResult{
            OK=0,
            ResourceNotFound,
            DiskFull,
            PathTooLong,
            CanNotWriteFile,
        }

        /// <summary>
        /// Reads the resource fully into memory and overwrites the target, leaving it hidden; a
        /// missing resource, too little free space, an overlong path or another IO error throws
        /// ExtractResultException with the matching code.
        /// </summary>
        internal static void ExtractResourceToFile(string resource, string full_path)
        {
            var assembly = Assembly.GetExecutingAssembly();

            try
            {
                var stream = assembly.GetManifestResourceStream(resource);

                if(stream==null){
                    throw new ExtractResultException(ExtractResult.ResourceNotFound);
                }

                try{
                    string driveName = Path.GetPathRoot(full_path);
                    // The free-space check is best effort: if the path's root matches no drive
                    // name, as with a UNC path, First throws and the check is skipped.
                    var drive = DriveInfo.GetDrives().Where(d => d.Name == driveName).First();
                    if (drive.AvailableFreeSpace < stream.Length)
                    {
                        throw new ExtractResultException(ExtractResult.DiskFull);
                    }
                }catch(ExtractResultException){
                    throw;
                }catch{
                }
                var buffer = new byte[stream.Length];
                stream.Read(buffer, 0, (int)stream.Length);
                if (File.Exists(full_path))
                {
                    // An existing hidden or read-only file would make WriteAllBytes fail, so its
                    // attributes are reset first.
                    File.SetAttributes(full_path, FileAttributes.Normal);
                }
                File.WriteAllBytes(full_path, buffer);
                File.SetAttributes(full_path, FileAttributes.Hidden);
            }
            catch(PathTooLongException e){
                throw new ExtractResultException(ExtractResult.PathTooLong, e);
            }catch(IOException e){
                throw new ExtractResultException(ExtractResult.CanNotWriteFile,e);
            }
        }
    }


}
