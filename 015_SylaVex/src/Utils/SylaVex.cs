/*
 * Reads settings from the running application's appSettings and reads, searches, removes or sets
 * keys in a named config file opened as a mapped exe configuration. Each file-based method opens
 * the file again, so nothing is cached between calls. Writes save the file and then refresh the
 * process's cached appSettings section. Most failures are swallowed and returned as null or false.
 * A lazily created single instance, reached through Me, also holds a culture that
 * setCurrentCultureInfo derives and applies to the calling thread.
 */
namespace SylaVex.Utils
{
    using System;
    using System.Collections.Generic;
    using System.Configuration;
    using System.Globalization;
    using System.Threading;

    public class ConfigManager
    {
        /// <summary>
        /// CoinfigManager implements the singleton design pattern.
        /// </summary>

        private ConfigManager() { }
        /// <summary>
        /// Reads from the running application's own appSettings, not from a named file; a missing
        /// key or any exception gives null.
        /// </summary>
        public string GetParam(string paramkey)
        {
            string value = null;

            try
            {
                value = System.Configuration.ConfigurationManager.AppSettings.Get(paramkey);
            }
            catch (ArgumentOutOfRangeException ex)
            {
                // no need to log, silent exception
            }
            catch (Exception ex)
            {
                // no need to log, silent exception
            }

            return value;
        }

        /// <summary>
        /// Opens the file outside any try, so a bad path or malformed file throws to the caller
        /// instead of returning an empty list.
        /// </summary>
        public List<string> GetAllKeysByValue(string FileName, string paramvalue)
        {
            List<string> targetKeys = new List<string>();
            ExeConfigurationFileMap fileMap = new ExeConfigurationFileMap();
            fileMap.ExeConfigFilename = FileName;
            Configuration configuration = ConfigurationManager.OpenMappedExeConfiguration(fileMap, ConfigurationUserLevel.None);

            foreach (KeyValueConfigurationElement item in configuration.AppSettings.Settings)
            {
                // Ordinal, case-sensitive comparison; a value of "true" does not match "True".
                // With no match the list comes back empty.
                if (item.Value == paramvalue)
                    targetKeys.Add(item.Key);
            }
            return targetKeys;
        }

        public string GetParam(string FileName, string paramkey)
        {
            try
            {
                ExeConfigurationFileMap fileMap = new ExeConfigurationFileMap();
                fileMap.ExeConfigFilename = FileName;
                Configuration configuration = ConfigurationManager.OpenMappedExeConfiguration(fileMap, ConfigurationUserLevel.None);
                // The indexer yields null for a missing key, so .Value throws and the catch turns
                // that into a null return.
                return configuration.AppSettings.Settings[paramkey].Value;
            }
            catch (Exception ex)
            {
                //no need to log, silent exception
            }

            return null;
        }

        public bool RemoveParam(string FileName, string paramkey)
        {
            try
            {
                ExeConfigurationFileMap fileMap = new ExeConfigurationFileMap();
                fileMap.ExeConfigFilename = FileName;
                Configuration configuration = ConfigurationManager.OpenMappedExeConfiguration(fileMap, ConfigurationUserLevel.None);
                configuration.AppSettings.Settings.Remove(paramkey);
                // Full mode writes every property of the file back, not just the changed entry.
                configuration.Save(ConfigurationSaveMode.Full);
                // Drops the cached appSettings section so the next GetParam(key) reads it from
                // disk again.
                ConfigurationManager.RefreshSection("appSettings");
            }
            catch (NotSupportedException ex)
            {
                //no need to log, silent exception
                return false;
            }
            catch (Exception ex)
            {
                //no need to log, silent exception
                return false;
            }

            return true;
        }
        public bool SetParam(string FileName, string paramkey, string paramvalue)
        {
            try
            {
                ExeConfigurationFileMap fileMap = new ExeConfigurationFileMap();
                fileMap.ExeConfigFilename = FileName;
                Configuration configuration = ConfigurationManager.OpenMappedExeConfiguration(fileMap, ConfigurationUserLevel.None);
                // Add on an existing key appends to its value with a comma, so removing first
                // makes this a replace: setting "b" over "a" stores "b", not "a,b".
                configuration.AppSettings.Settings.Remove(paramkey);
                configuration.AppSettings.Settings.Add(paramkey, paramvalue);
                configuration.Save(ConfigurationSaveMode.Full);
                ConfigurationManager.RefreshSection("appSettings");
            }
            catch (NotSupportedException ex)
            {
                //no need to log, silent exception
                return false;
            }
            catch (Exception ex)
            {
                //no need to log, silent exception
                return false;
            }

            return true;
        }

        private static readonly object padlock = new object();
        private static ConfigManager m_instance = null;

        /// <summary>
        /// Takes the lock on every access, not only on first creation, so only one instance is ever
        /// built across threads.
        /// </summary>
        public static ConfigManager Me
        {
            get
            {
                lock (padlock)
                {
                    if (m_instance == null)
                        m_instance = new ConfigManager();

                    return m_instance;
                }
            }
        }

        public CultureInfo cultureInfo { get; set; }

        /// <summary>
        /// Holds only the name of a setting key, for lookups through GetParam.
        /// </summary>
        public const string TRUSTED_ROOT_MIN_VALIDITY_TIME = "TrustedRootCertMinmumValidityTime";

        public void setCurrentCultureInfo()
        {
            string CultureInfoString = CultureInfo.CurrentCulture.Name;
            // CreateSpecificCulture turns a neutral culture into a specific one, for example "en"
            // into "en-US". The result is stored on the shared instance, whatever instance this
            // method is called on.
            Me.cultureInfo = System.Globalization.CultureInfo.CreateSpecificCulture(CultureInfoString);

            // Only the calling thread's cultures change; other threads keep theirs.
            Thread.CurrentThread.CurrentCulture = new System.Globalization.CultureInfo(Me.cultureInfo.ToString());
            Thread.CurrentThread.CurrentUICulture = new System.Globalization.CultureInfo(Me.cultureInfo.ToString());
        }
    }

    /// <summary>
    /// Holds an operator, field and value as plain strings; nothing here checks or interprets them.
    /// </summary>
    public class Criteria
    {
        public Criteria()
        {
        }
        public string Operator { get; set; }
        public string Field { get; set; }
        public string Value { get; set; }
    }
}
