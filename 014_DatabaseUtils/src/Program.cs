/*
 * Hooks assembly resolution in a static constructor so that dependent DLLs load from embedded
 * resources. Main then builds CmdLineParams from the arguments, uses its Status as the exit code,
 * and closes the log file before exiting.
 */
using System;
using System.IO;
using System.Reflection;

namespace DatabaseUtils
{
    class Program
    {
        private static CmdLineParams cmdLineParams;
        static Program()
        {
            UseEmbeddedAssemblies();
        }

        private static void UseEmbeddedAssemblies()
        {
            AppDomain.CurrentDomain.AssemblyResolve += (x, y) =>
            {
                string assemblyName = y.Name.Split(',')[0] + ".dll";

                Stream assembly = Assembly.GetExecutingAssembly().GetManifestResourceStream(
                    $"DatabaseUtils.Resources.{assemblyName}");

                if (assembly == null)
                {
                    // Returning null hands resolution back to the runtime, which then reports its
                    // usual load failure.
                    return null;
                }

                byte[] array = new byte[assembly.Length];
                assembly.Read(array, 0, (int)assembly.Length);

                return Assembly.Load(array);
            };
        }

        [STAThread]
        static void Main(string[] args)
        {
            int exitCode = 0;
            try
            {
                Console.Title = @"SCS5Extract";
                cmdLineParams = new CmdLineParams(args);
                exitCode = cmdLineParams.Status;
            }
            catch (Exception ex)
            {
                Logging.LogError(ex.Message);
                // If the parser already set a nonzero Status, that code is kept. If CmdLineParams
                // threw while being built, the field is still null and the exit code becomes 1000.
                exitCode =  cmdLineParams != null && cmdLineParams.Status!= 0 ? cmdLineParams.Status : 1000;
            }
            finally
            {
                Logging.CloseLogFile();
            }
            Environment.Exit(exitCode);
        }
    }
}
