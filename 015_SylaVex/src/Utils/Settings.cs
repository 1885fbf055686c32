using System;
using System.Globalization;
using System.IO;

namespace SylaVex.Utils
{
    /// <summary>
    /// Logging settings handed to the activator library, read from the application's configuration
    /// (appSettings LogLocation and LogLevel).
    /// </summary>
    public static class Settings
    {
        /// <summary>
        /// The log file; by default the activator's log beside the program.
        /// </summary>
        public static string LogLocation
        {
            get
            {
                string location = ConfigManager.Me.GetParam("LogLocation");
                return string.IsNullOrEmpty(location)
                    ? Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "ACU.log")
                    : location;
            }
        }

        /// <summary>
        /// The log level; 1 (errors only) when none is set.
        /// </summary>
        public static int LogLevel
        {
            get
            {
                int level;
                return int.TryParse(ConfigManager.Me.GetParam("LogLevel"), NumberStyles.Integer, CultureInfo.InvariantCulture, out level) ? level : 1;
            }
        }
    }
}
