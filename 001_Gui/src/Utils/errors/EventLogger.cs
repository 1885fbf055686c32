using System;
using System.Diagnostics;

/// <summary>
/// Event Logger to log errors to system event logs
/// </summary>
namespace Gui.Utils.errors
{

    /// <summary>
    /// Writes error entries to the system event log under a fixed source name, with the Error type
    /// and a fixed event ID.
    /// </summary>
    class EventLogger
    {
        /// <summary>
        /// If there is error while writing error in the event log, then whether to ignore the error or to throw it.
        /// </summary>
        /// <param name="ignoreExceptions">
        /// true to ignore logging errors; otherwise, false to throw them. Default is true.</param>
        /// <param name="message">
        /// The string to write to the event log.
        /// </param>
        /// <returns>void</returns>
        internal static void Error(String message, bool ignoreExceptions = true)
        {
            const String xApplicationName = "Intel® SCS Console";            
            try
            {
                EventLog.WriteEntry(xApplicationName, message,
                EventLogEntryType.Error, 28672);
            }
            catch (Exception)
            {
                // By default a failure to write the log never reaches the caller. With
                // ignoreExceptions false, the bare throw rethrows with the original stack trace.
                if (!ignoreExceptions)
                    throw;
            }
        }
    }
}
