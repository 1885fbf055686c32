namespace RCSUtils
{
    internal static class Program
    {
        /// <summary>
        /// Parses and runs the command line, prints its outcome, and returns its status as the exit code.
        /// </summary>
        private static int Main(string[] args)
        {
            CmdLineParams cmdLineParams = new CmdLineParams(args);
            cmdLineParams.PrintError(cmdLineParams.Status, cmdLineParams.Message);
            return (int)cmdLineParams.Status;
        }
    }
}
