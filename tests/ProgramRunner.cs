using System;
using System.Diagnostics;
using System.IO;

namespace SCS.Tests
{
    /// <summary>
    /// Runs one of the built programs from the shared bin/ folder, as a user would, and keeps its exit code and output.
    /// </summary>
    internal static class ProgramRunner
    {
        public static readonly string BinDir = Path.GetFullPath(Path.Combine(Path.GetDirectoryName(typeof(ProgramRunner).Assembly.Location), ".."));

        public static int Run(string exe, out string output, string workDir, params string[] args)
        {
            bool mono = Type.GetType("Mono.Runtime") != null;
            string exePath = Path.Combine(BinDir, exe);
            string argLine = string.Join(" ", Array.ConvertAll(args, a => "\"" + System.Text.RegularExpressions.Regex.Replace(a, @"(\\+)$", "$1$1") + "\""));
            var info = new ProcessStartInfo(mono ? "mono" : exePath, mono ? "\"" + exePath + "\" " + argLine : argLine)
            {
                UseShellExecute = false,
                RedirectStandardOutput = true,
                RedirectStandardError = true,
                RedirectStandardInput = true,
                WorkingDirectory = workDir ?? BinDir
            };
            using (var process = Process.Start(info))
            {
                process.StandardInput.Close();
                var stderr = process.StandardError.ReadToEndAsync();
                output = process.StandardOutput.ReadToEnd() + stderr.Result;
                process.WaitForExit();
                return process.ExitCode;
            }
        }

        /// <summary>This run's folder in the temporary folder: it holds every folder that the tests make, and goes when they end.</summary>
        private static readonly string TempRoot = Path.Combine(Path.GetTempPath(), "scs-tests-" + Guid.NewGuid().ToString("N"));

        static ProgramRunner()
        {
            AppDomain.CurrentDomain.ProcessExit += (sender, e) =>
            {
                if (Directory.Exists(TempRoot))
                    Directory.Delete(TempRoot, true);
            };
        }

        public static string NewTempDir()
        {
            string dir = Path.Combine(TempRoot, Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(dir);
            return dir;
        }
    }
}
