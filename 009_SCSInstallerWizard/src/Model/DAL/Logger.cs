using System;
using System.IO;
using System.Text;
using SCSInstallerWizard.Properties;
using log4net;
using log4net.Appender;
using log4net.Config;

namespace SCSInstallerWizard.Model.DAL
{
    /// <summary>
    /// Class to support the log engine
    /// </summary>
    internal static class Logger
    {
        /// <summary>
        /// Log for the installer
        /// </summary>
        private static ILog _log;

        /// <summary>
        /// Initialize the static members before we use them
        /// </summary>
        internal static void Init()
        {
            // The relative path resolves against the current working directory, not the
            // executable's folder, and the watch re-reads the file whenever it changes.
            XmlConfigurator.ConfigureAndWatch(new FileInfo("InstallerLogger.config"));
            // Get and set the log file's target
            foreach (var appender in LogManager.GetRepository().GetAppenders())
            {
                // Only rolling file appenders are redirected; any other appender keeps the target
                // from the config file.
                if (appender is RollingFileAppender)
                {
                    var roll = appender as RollingFileAppender;
                    string logPath = InstallationCommons.OriginalExecutionPath +
                                     @"\NorlaZa.log";
                    roll.File = logPath;
                    // Setting File alone does not reopen the log; ActivateOptions applies the new
                    // path.
                    roll.ActivateOptions();
                }
            }

            // The logger name must match a logger in the config file for its level and appenders
            // to apply.
            _log = LogManager.GetLogger("SCSInstaller");
        }

        /// <summary>
        /// Log into the SCS Installer's log file with "INFO" severity
        /// </summary>
        /// <param name="Text">The text to log</param>
        public static void Log(string Text)
        {
            // Init runs on first use, so callers need not initialize the logger beforehand.
            if (_log == null)
            {
                Init();
            }
            _log.Info(Text);
        }

        /// <summary>
        /// Log into the SCS Installer's log file with indecated severity
        /// </summary>
        /// <param name="Text">The text to log</param>
        /// <param name="Severity">The severity to log the text with</param>
        public static void Log(string Text, LogSeverity Severity)
        {
            if (_log == null)
            {
                Init();
            }
            // Any severity other than these three writes nothing.
            switch (Severity)
            {
                case LogSeverity.Info:
                    {
                        Log(Text);
                        break;
                    }
                case LogSeverity.Warning:
                    {
                        _log.Warn(Text);
                        break;
                    }
                case LogSeverity.Error:
                    {
                        _log.Error(Text);
                        break;
                    }
            }
        }

        /// <summary>
        /// Log a text with an attached exception
        /// </summary>
        /// <param name="Text">The text to log</param>
        /// <param name="ex">The exception to attach</param>
        public static void Log(string Text, Exception ex)
        {
            // The exception text is always written with INFO severity. A null exception adds only
            // a line break after the text.
            string toLog = RecursiveExceptionAttacher(ex);
            Log(Text + @" " + toLog);
        }

        /// <summary>
        /// Attach an exception's messages, stack trsce, ect into string
        /// </summary>
        /// <param name="ex">The exception to attach and log</param>
        /// <returns></returns>
        public static string RecursiveExceptionAttacher(Exception ex)
        {
            return RecursiveExceptionAttacher(ex, string.Empty, 0);
        }

        /// <summary>
        /// Recursiv means to attach the exception's inner exception attributes in-loop
        /// </summary>
        /// <param name="ex">The exception to attach to string</param>
        /// <param name="toReturn">The string to return</param>
        /// <param name="level">The depth of the current level recursive sequence</param>
        /// <returns>Return string the exception content</returns>
        private static string RecursiveExceptionAttacher(Exception ex, string toReturn, int level)
        {
            // Each level starts with the text gathered so far, so the first call begins with an
            // empty line. An exception with one inner exception yields blocks for depth levels 0
            // and 1.
            StringBuilder sb = new StringBuilder();
            sb.AppendLine(toReturn);
            if (ex == null)
            {
                return sb.ToString();
            }
            sb.AppendLine(Resources.Exception_depth_level_ + level);
            sb.AppendLine(Resources.Message__ + ex.Message);
            sb.AppendLine(Resources.Stack_Trace__ + ex.StackTrace);
            sb.AppendLine(Resources.Source__ + ex.Source);
            sb.AppendLine(Resources.Target_site__ + ex.TargetSite.Name);
            // The recursion ends when InnerException is null, so the depth equals the length of
            // the inner-exception chain.
            return RecursiveExceptionAttacher(ex.InnerException, sb.ToString(), level + 1);
        }
    }
}
