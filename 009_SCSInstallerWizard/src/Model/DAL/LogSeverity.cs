namespace SCSInstallerWizard.Model.DAL
{
    /// <summary>
    /// Enumeration of severities for logging.
    /// </summary>
    enum LogSeverity
    {
        /// <summary>
        /// Ordered by rising severity: Info 0, Warning 1, Error 2.
        /// </summary>
        Info,
        Warning,
        Error
    }
}
