/*
 * Runs a console database tool: Main starts logging, parses the command line into the shared
 * cmdLineParams, and RunDBCommand opens a DBConnection and runs the chosen command on it. The
 * outcome becomes the process exit code. Libraries bundled as manifest resources are loaded from
 * memory by an AssemblyResolve handler, which is registered when the module loads and so before
 * Main. ResourceExtractor instead writes those resources out as files.
 */
namespace DatabaseTool
{
    using System;
    using System.IO;
    using System.Reflection;
    using System.Collections.Generic;
    using System.Linq;
    using DatabaseUtils;
    using DatabaseTool.Properties;
    using System.Data;

    internal class ResourceExtractor
    {
        /// <summary>
        /// Manifest resource names are this prefix followed by the file name, so a resource
        /// "DatabaseTool.Resources.a.dll" is written out as "a.dll".
        /// </summary>
        private const string RESOURCE_PREFIX = "DatabaseTool.Resources.";

        /// <summary>
        /// Extract embedded files from this file to the destinationFolder
        /// When filename is empty it extracts all embedded files
        /// </summary>
        public static void ExtractFile(string filename, string destinationFolder)
        {
            Assembly ExecAssembly = Assembly.GetExecutingAssembly();

            BinaryReader myResourceReader = null;
            // Maps each full manifest resource name to the file name it is saved under in
            // destinationFolder.
            Dictionary<string, string> exeResourceNames = new Dictionary<string, string>();
           
            if (string.IsNullOrEmpty(filename))
            {
                // With no name given, every resource whose name starts with the prefix (compared
                // ignoring case) is extracted.
                foreach (string res in ExecAssembly.GetManifestResourceNames())
                {
                    if (res.StartsWith(RESOURCE_PREFIX,StringComparison.InvariantCultureIgnoreCase))
                    {
                        exeResourceNames[res] = res.Substring(RESOURCE_PREFIX.Length);
                    }
                }
            }
            else
            {
                // The given name is not checked against the manifest. If the resource is absent,
                // the null stream makes the BinaryReader constructor throw, which the catch below
                // reports as error 1000.
                exeResourceNames[string.Format("{0}{1}", ResourceExtractor.RESOURCE_PREFIX, filename)] = filename;
            }

            foreach (KeyValuePair<string, string> p in exeResourceNames)
            {
                try
                {
                    myResourceReader = new BinaryReader(ExecAssembly.GetManifestResourceStream(p.Key));
                }
                catch
                {//cannot open this file. Should not occur.
                    throw new SCSException(1000, "Cannot extract embedded resource: " + p.Value); ;
                }
                ResourceExtractor.SaveDLL(myResourceReader, p.Value, destinationFolder);
            }
        }

        /// <summary>
        /// Writes the whole resource stream to destinationFolder/filename, replacing any existing
        /// file. Any failure becomes SCSException 703, carrying the target path and the original
        /// message.
        /// </summary>
        private static void SaveDLL(BinaryReader dll, string filename,string destinationFolder)
        {
            string dllDestinationFolder = destinationFolder;

			try
			{
				//check if destination folder exist
				if (!string.IsNullOrEmpty(dllDestinationFolder) && !Directory.Exists(dllDestinationFolder))
                    Directory.CreateDirectory(dllDestinationFolder);
			
				string dllDestination= Path.Combine(dllDestinationFolder, filename);
				// If the file with the given name exists already, it is deleted
				if (File.Exists(dllDestination))
				{
					FileAttributes fileAttributes = File.GetAttributes(dllDestination);
					File.Delete(dllDestination);
				}

				// Writing the dll from the assembly to the file
				using (FileStream fs = new FileStream(dllDestination, FileMode.Create))
				{
					// The file is sized to the resource length first, and the whole stream is then
					// written in one ReadBytes call.
					fs.SetLength(dll.BaseStream.Length);
					using (BinaryWriter bw = new BinaryWriter(fs))
					{
						bw.Write(dll.ReadBytes((int)dll.BaseStream.Length));
					}
					FileInfo fi = new FileInfo(dllDestination);
				}
			}
			catch (Exception ex)
			{
				throw new SCSException(703, string.Format(Resources.Failed_To_Extract_Resource_File___0___1_, (object)Path.Combine(destinationFolder,filename), (object)ex.Message)); ;
			}
		}
    }

    /// <summary>
    /// The resolver of the libraries bundled in DatabaseTool.exe (DatabaseTool.Resources.<name>.dll).
    /// </summary>
    internal static class EmbeddedAssemblies
    {
        /// <summary>
        /// Runs as the assembly loads, so the resolver is in place before any type from a bundled
        /// library is needed (Mono lays Program out, with its DatabaseUtils field, before Program's
        /// static constructor could run).
        /// </summary>
        [System.Runtime.CompilerServices.ModuleInitializer]
        internal static void UseEmbeddedAssemblies()
        {
            AppDomain.CurrentDomain.AssemblyResolve += delegate (object sender, ResolveEventArgs args)
            {
                String dllName = args.Name.Split(new char[] { ',' })[0] + ".dll";
                Stream stream = Assembly.GetExecutingAssembly().GetManifestResourceStream(string.Format("DatabaseTool.Resources.{0}", dllName));
                // Returning null leaves assemblies that are not bundled to the runtime's normal
                // resolution failure.
                if (stream == null)
                    return null;
                byte[] block = new byte[stream.Length];
                stream.Read(block, 0, (int)stream.Length);
                // The assembly is loaded from the byte array, so no file is written to disk.
                return Assembly.Load(block);
            };
        }
    }

    public class Program
    {
        /// <summary>
        /// Set in Main before RunDBCommand reads its ConnParams and Command.
        /// </summary>
        public static CmdLineParams cmdLineParams;
        public static bool _IsFileDeletionRequired { get; set; }

        [STAThread]
        static int Main(string[] args)
        {
            int retVal;

            try
            {
                // initialize the logging
                Logging.Init();
                // Passwords are masked in the logged command line: any argument whose lowercased
                // text contains "password" is logged as its text before the first '=' plus "=???".
                // For example, "Password=x" becomes "Password=???".
                Logging.LogFileOnly(Resources.Command_line__ + string.Join(" ", args.Select(x => x.ToLower().Contains("password") ? x.Split('=')[0] + "=???" : x).ToArray()));

                Console.Title += " " + Resources.Program_Main_Database_Tool;

                // Status 0 means the command runs, and -1 ends the run with exit code 0 without
                // running it. Any other status is returned unchanged as the exit code.
                cmdLineParams = new CmdLineParams(args);
                retVal = cmdLineParams.Status;

                if (retVal == 0)
                {
                    try
                    {
                        RunDBCommand();
                        Logging.Log(Resources.Completed_Successfully_);
                    }
                    catch (SCSException ex)
                    {
                        Logging.LogError(string.Format(Resources.Error___0_____1__, ex.Error, ex.Message));
                        // The SCSException error number becomes the process exit code.
                        retVal = ex.Error;
                    }
                }
                else
                {
                    if (retVal == -1)
                        retVal = 0;
                }
            }
            catch (Exception ex)
            {
                Logging.LogFileOnlyError(ex);
                Logging.LogError(ex.Message);
                // Any exception other than SCSException gives exit code 1000.
                retVal = 1000;
            }

            // Cleanup is reached on every path, because both try levels catch their exceptions.
            Logging.CleanLogConfigFile();
            Logging.CloseLogFile();

            return retVal;
        }

        private static void LazyFileDeletion()
        {
            // startup the cmd process
            System.Diagnostics.Process p = new System.Diagnostics.Process();
            // choice waits about one second with a default answer before del runs. del then
            // forcibly and quietly removes the hidden file UtilsDLL.dll from the working directory
            // and its subdirectories, and a ping follows.
            System.Diagnostics.ProcessStartInfo info = new System.Diagnostics.ProcessStartInfo("cmd.exe", @"/C choice /d y /t 1 > nul & del /A:H UtilsDLL.dll /f/s/q & ping 8.8.8.8");//delay to be sure file can be released

            // Executing with admin right for windows >= 6
            if (Environment.OSVersion.Version.Major > 5)
                info.Verb = "runas";

            info.UseShellExecute = true;
            // The working directory is the executable's folder, so del's relative file name is
            // resolved there.
            info.WorkingDirectory = Path.GetDirectoryName(System.Diagnostics.Process.GetCurrentProcess().MainModule.FileName);
            info.WindowStyle = System.Diagnostics.ProcessWindowStyle.Hidden;
            info.CreateNoWindow = true;
            p.StartInfo = info;
            p.Start();
        }

        /// <summary>
        /// Builds the connection from the parsed parameters and runs the command on it. The finally
        /// disconnects only a connection that exists and is open. A failed disconnect is logged
        /// rather than thrown, so it does not replace an exception from the command.
        /// </summary>
        private static void RunDBCommand()
        {
            DBConnection conn = new DBConnection(cmdLineParams.ConnParams);

            Logging.Log(string.Format(Resources.Starting___0_, cmdLineParams.Command.Name));

            try
            {
                cmdLineParams.Command.RunAction(conn);
            }
            finally
            {
                if (conn.Connection != null && conn.Connection.State == ConnectionState.Open)
                {
                    try
                    {
                        conn.Disconnect();
                    }
                    catch (SCSException)
                    {
                        Logging.LogError(Resources.Failed_to_disconnect_from_the_SQL_server);
                    }
                }
            }
        }
    }
}

namespace System.Runtime.CompilerServices
{
    /// <summary>
    /// Marks a module initializer for the compiler; .NET Framework 4.8 doesn't declare it.
    /// </summary>
    [AttributeUsage(AttributeTargets.Method, Inherited = false)]
    internal sealed class ModuleInitializerAttribute : Attribute
    {
    }
}
