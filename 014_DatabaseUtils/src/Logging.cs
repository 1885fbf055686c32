/*
 * Provides two logging channels. One is a plain append-only StreamWriter opened by InitErrorLog
 * and closed by CloseLogFile. The other is a pair of log4net loggers set up by Init from a
 * configuration file it writes to the working folder. The wrapper methods send to the
 * console-and-file logger or to the file-only one, and do nothing until Init has run.
 * WriteErrorLog is the exception, since it has no such check.
 */
using DBToolErrors;
using System;
using System.IO;
using SylaVex.Utils;

using DatabaseUtils.Properties;
namespace DatabaseUtils
{
    public static class Logging
    {
        static StreamWriter ErrorLog;
        /// <summary>
        /// True only between a successful InitErrorLog and CloseLogFile.
        /// </summary>
        static bool bLog = false;
        private static string _configFileName = "DBCommandLog.config";
        private static log4net.ILog _log;
        private static log4net.ILog _logFileOnly;
        public static string FullPathLogFile { get; private set; }

        public static bool InitErrorLog(string fileName)
        {
            // Opens the error log once; later calls return true without looking at fileName. An
            // empty name selects a fixed log file under the common application data folder. A name
            // without a folder part gives an empty directory, so no folder is created and the file
            // opens relative to the working folder.
            if (ErrorLog == null)
            {
                string errorLogDir;
                if (string.IsNullOrEmpty(fileName))
                {
                    errorLogDir = Environment.GetFolderPath(
                    Environment.SpecialFolder.CommonApplicationData) + "\\Intel_Corporation\\RCSConfServer";
                    fileName = errorLogDir + "\\SCSMigrationWizard.log";
                }
                else
                {
                    errorLogDir = Path.GetDirectoryName(fileName);
                }


                if (!string.IsNullOrEmpty(errorLogDir) && !Directory.Exists(errorLogDir))
                {
                    try
                    {
                        Directory.CreateDirectory(errorLogDir);
                    }
                    catch
                    {
                        // Failing to create the folder or open the file returns false and leaves
                        // bLog false.
                        return false;
                    }
                }
                try
                {
                    // AppendText keeps earlier content and creates the file if it is absent.
                    ErrorLog = File.AppendText(fileName);
                }
                catch
                {
                    return false;
                }
                bLog = true;
            }
            return true;
        }

        /// <summary>
        /// Sets up the two loggers through a log4net configuration written to DBCommandLog.config in
        /// the working folder (CleanLogConfigFile removes it): DBTool writes to the console, errors to
        /// the error stream, and to the log file beside the program; DBToolFileOnly to the log file only.
        /// </summary>
        public static void Init()
        {
            FullPathLogFile = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "DatabaseTool.log");
            // The two console appenders split by level: WARN and below go to standard output,
            // ERROR and above to standard error, so a DBTool message appears on only one console
            // stream. The log path is XML-escaped so characters such as & in the folder name keep
            // the configuration valid.
            string config = @"<log4net>
  <appender name=""File"" type=""log4net.Appender.FileAppender"">
    <file value=""" + System.Security.SecurityElement.Escape(FullPathLogFile) + @""" />
    <appendToFile value=""true"" />
    <layout type=""log4net.Layout.PatternLayout""><conversionPattern value=""%date %-5level %message%newline"" /></layout>
  </appender>
  <appender name=""Console"" type=""log4net.Appender.ConsoleAppender"">
    <filter type=""log4net.Filter.LevelRangeFilter""><levelMax value=""WARN"" /></filter>
    <layout type=""log4net.Layout.PatternLayout""><conversionPattern value=""%message%newline"" /></layout>
  </appender>
  <appender name=""ConsoleError"" type=""log4net.Appender.ConsoleAppender"">
    <target value=""Console.Error"" />
    <filter type=""log4net.Filter.LevelRangeFilter""><levelMin value=""ERROR"" /></filter>
    <layout type=""log4net.Layout.PatternLayout""><conversionPattern value=""%message%newline"" /></layout>
  </appender>
  <logger name=""DBTool""><level value=""ALL"" /><appender-ref ref=""File"" /><appender-ref ref=""Console"" /><appender-ref ref=""ConsoleError"" /></logger>
  <logger name=""DBToolFileOnly""><level value=""ALL"" /><appender-ref ref=""File"" /></logger>
</log4net>";
            // The name is relative, so the file lands in the current working directory, which need
            // not be the program folder; Configure reads it straight back.
            File.WriteAllText(_configFileName, config);
            log4net.Config.XmlConfigurator.Configure(new FileInfo(_configFileName));
            _log = log4net.LogManager.GetLogger("DBTool");
            _logFileOnly = log4net.LogManager.GetLogger("DBToolFileOnly");
        }

        public static void InitConsoleLog()
        {
            Logging.Log("Intel® SCS Migration starting: ");
        }


        /// <summary>
        /// Has no null check, so it must not be called before Init.
        /// </summary>
        public static void WriteErrorLog(string Message)
        {
            _logFileOnly.Error(Message);
        }

        public static void CloseLogFile()
        {
            // Nothing to close if InitErrorLog never succeeded; errors while closing are ignored.
            if (!bLog)
                return;

            if (ErrorLog != null)
            {
                try
                {
                    ErrorLog.Close();
                }
                catch
                {
                }
            }
            bLog = false;
        }

        #region Update Log

        internal static string RecursiveExceptionAttacher(Exception ex)
        {
            return RecursiveExceptionAttacher(ex, string.Empty, 0);
        }

        /// <summary>
        /// Each call appends one block for ex to the text so far and recurses on the inner
        /// exception with level + 1, ending at null. An exception with one inner exception yields a
        /// level 0 block followed by a level 1 block. AppendLine on the carried text starts the
        /// result with a blank line and separates the levels with blank lines.
        /// </summary>
        static string RecursiveExceptionAttacher(Exception ex, string toReturn, int level)
        {
            var builder = new System.Text.StringBuilder();
            builder.AppendLine(toReturn);
            if (ex == null)
                return builder.ToString();
            builder.AppendLine(Resources.Exception_depth_level_ + level);
            builder.AppendLine(Resources.Message__ + ex.Message);
            builder.AppendLine(Resources.Stack_Trace__ + ex.StackTrace);
            builder.AppendLine(Resources.Source__ + ex.Source);
            builder.AppendLine(Resources.Target_site__ + ex.TargetSite.Name);

            return RecursiveExceptionAttacher(ex.InnerException, builder.ToString(), level + 1);
        }

        #endregion


        #region clean update log



        /// <summary>
        /// Removes the file written by Init; log4net keeps the configuration it already loaded,
        /// since Configure read it only once.
        /// </summary>
        public static void CleanLogConfigFile()
        {
            if (File.Exists(_configFileName))
            {
                File.Delete(_configFileName);
            }
        }


        #endregion

        #region Log wrappers
        public static void Log(string x)
        {
            if (_log != null) _log.Info(x);
        }

        public static void LogFileOnly(string p)
        {
            if (_logFileOnly != null) _logFileOnly.Info(p);
        }

        public static void LogFileOnlyError(Exception ex)
        {
            if (_logFileOnly != null) _logFileOnly.Error(ex.Message);
        }

        public static void LogFileOnlyError(int errorCode)
        {
            // Logs the code together with the text ReturnCodes gives for it, using the
            // Error___0_____1_ format.
            if (_logFileOnly != null) _logFileOnly.Error(string.Format(Resources.Error___0_____1_, errorCode,
                                                                          ReturnCodes.GetErrorMessage(errorCode)));
        }

        public static void LogError(string p)
        {
            if (_log != null) _log.Error(p);
        }

        internal static void LogErrorCode(int exitCode)
        {
            // Same format as LogFileOnlyError(int), but sent to the console-and-file logger, so it
            // reaches standard error too.
            if (_log != null) _log.Error(string.Format(Resources.Error___0_____1_, exitCode,
                                                                          ReturnCodes.GetErrorMessage(exitCode)));
        }

        internal static void LogErrorFileOnly(string p)
        {
            if (_logFileOnly != null) _logFileOnly.Error(p);
        }
        #endregion
    }
}
