using System;
using System.IO;

namespace RCSUtils
{
    /// <summary>
    /// Where the tool's messages go: the console, and a log file when one is open.
    /// </summary>
    public static class Logging
    {
        private static StreamWriter logFile;
        private static string logFileName;
        private static bool console = true;
        private static bool configured;

        /// <summary>
        /// Once the /Log switches are applied (configured), the console shows messages only when
        /// they chose it (on); before that, every message shows on the console.
        /// </summary>
        public static void InitConsoleLog(bool configured, bool on = true)
        {
            if (configured)
            {
                Logging.configured = true;
                console = on;
            }
            else if (!Logging.configured)
            {
                console = true;
            }
        }

        /// <summary>
        /// Opens the log file (null: the one opened last), emptied first when newFile is set, else
        /// appended to. False when it can't be opened.
        /// </summary>
        public static bool InitErrorLog(string fileName, bool newFile)
        {
            CloseLogFile();
            string name = fileName ?? logFileName;
            if (string.IsNullOrEmpty(name))
                return false;
            try
            {
                logFile = new StreamWriter(name, !newFile) { AutoFlush = true };
                logFileName = name;
                return true;
            }
            catch (Exception)
            {
                return false;
            }
        }

        public static void CloseLogFile()
        {
            if (logFile != null)
            {
                logFile.Close();
                logFile = null;
            }
        }

        /// <summary>
        /// A message for the console and the log file.
        /// </summary>
        public static void WriteErrorLog(string message)
        {
            string stamped = DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss ") + message;
            if (console)
                Console.WriteLine(message);
            if (logFile != null)
                logFile.WriteLine(stamped);
        }

        /// <summary>
        /// A message for the console only.
        /// </summary>
        public static void WriteConsoleLog(string message)
        {
            if (console)
                Console.WriteLine(message);
        }
    }
}
