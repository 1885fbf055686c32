using System.Collections.Generic;
using System.Text;

namespace DatabaseUtils
{
    /// <summary>
    /// The findings of profile validation: the messages of the profile being validated, and the text
    /// of all findings of the run.
    /// </summary>
    public static class ProfilesLog
    {
        private static readonly List<string> profileMessages = new List<string>();
        private static readonly StringBuilder logText = new StringBuilder();

        public static void WriteProfilesLog(string profileId, string profileName, string report, ProfileValidation.SeverityLog severity)
        {
            string line = string.Format("{0}: profile '{1}' ({2}): {3}", severity, profileName, profileId, report);
            profileMessages.Add(line);
            logText.AppendLine(line);
            Logging.LogFileOnly(line);
        }

        /// <summary>
        /// Starts the messages of the next profile.
        /// </summary>
        public static void ClearErrors()
        {
            profileMessages.Clear();
        }

        public static List<string> GetProfileValidationMsgs()
        {
            return new List<string>(profileMessages);
        }

        public static string GetProfilesLogText()
        {
            return logText.ToString();
        }
    }
}
