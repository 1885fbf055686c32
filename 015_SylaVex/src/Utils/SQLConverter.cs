using System;
using System.Collections.Generic;
using System.Linq;
using ScsStrings.Properties;
using SylaVex.Common.WMIConstants;
using SylaVex.DatabaseObjects;

namespace SylaVex.Utils
{
    /// <summary>
    /// Turns the console's search criteria into WQL conditions on the service's systems, jobs and
    /// logs, and a system condition back into its criteria.
    /// </summary>
    public static class SQLConverter
    {
        /// <summary>
        /// The values of a criteria that picks several values of one field are joined by this.
        /// </summary>
        public const string ValueSeparator = "; ";

        private static readonly string[] TextOperators = { Localised.STR_EQUALS, Localised.STARTS_WITH, Localised.ENDS_WITH, Localised.STR_CONTAINS };
        private static readonly string[] TimeOperators = { Localised.STR_BEFORE, Localised.STR_AFTER };

        /// <summary>
        /// The searchable fields of a system (their titles in the search panel) and their WMI properties.
        /// </summary>
        private static Dictionary<string, string> SystemFields
        {
            get
            {
                return new Dictionary<string, string>
                {
                    { Localised.UUID, WMIPlatformConstants.UUID },
                    { "Intel AMT FQDN", WMIPlatformConstants.AMT_FQDN },
                    { "Intel AMT IPv4", WMIPlatformConstants.AMT_IPV4 },
                    { Localised.LAST_CONFIG_TIME, WMIPlatformConstants.LAST_CONFIG_TIME },
                    { Localised.LAST_CONNECTION_TIME, WMIPlatformConstants.LAST_CONECTION_TIME },
                    { Localised.LAST_ACTION, WMIPlatformConstants.CONFIG_STATUS },
                    { "Version", WMIPlatformConstants.AMT_VERSION },
                    { Localised.PROFILE, WMIPlatformConstants.PROFILE_ID },
                    { Localised.MANAGED_STATE, WMIPlatformConstants.MANAGED_STATE },
                    { Localised.NETWORK_SETTING_STATE, WMIPlatformConstants.HOST_MISMATCH }
                };
            }
        }

        /// <summary>
        /// The fields whose values are states, each state's text mapped to its number.
        /// </summary>
        private static Dictionary<string, uint> StateValues(string field)
        {
            if (field == Localised.LAST_ACTION)
                return Enum.GetValues(typeof(Platform.PlatformConfigurationStatus)).Cast<Platform.PlatformConfigurationStatus>()
                    .GroupBy(s => Platform.GetConfigStatus(s)).ToDictionary(g => g.Key, g => (uint)g.First());
            if (field == Localised.MANAGED_STATE)
                return Enum.GetValues(typeof(Platform.PlatformManagedState)).Cast<Platform.PlatformManagedState>()
                    .ToDictionary(s => Platform.GetManagedState(s), s => (uint)s);
            if (field == Localised.NETWORK_SETTING_STATE)
                return Enum.GetValues(typeof(Platform.PlatformNetworkSettingsState)).Cast<Platform.PlatformNetworkSettingsState>()
                    .ToDictionary(s => Platform.GetNetworkSettingsState(s), s => (uint)s);
            return null;
        }

        private static string Quote(string value)
        {
            return "'" + (value ?? string.Empty).Replace("\\", "\\\\").Replace("'", "\\'") + "'";
        }

        private static string Unquote(string value)
        {
            value = value.Trim();
            if (value.Length >= 2 && value[0] == '\'' && value[value.Length - 1] == '\'')
                value = value.Substring(1, value.Length - 2).Replace("\\'", "'").Replace("\\\\", "\\");
            return value;
        }

        private static string Condition(string property, string op, string value)
        {
            if (op == Localised.STARTS_WITH)
                return property + " LIKE " + Quote(value + "%");
            if (op == Localised.ENDS_WITH)
                return property + " LIKE " + Quote("%" + value);
            if (op == Localised.STR_CONTAINS)
                return property + " LIKE " + Quote("%" + value + "%");
            if (op == Localised.STR_BEFORE)
                return property + " < " + Quote(value);
            if (op == Localised.STR_AFTER)
                return property + " > " + Quote(value);
            return property + " = " + Quote(value);
        }

        /// <summary>
        /// The WQL condition of one criteria on the systems; "" when its field is unknown. A state
        /// field with several values gives their alternatives in brackets.
        /// </summary>
        public static string GetSystemsSQLQueryString(Criteria criteria)
        {
            string property;
            if (criteria == null || criteria.Field == null || !SystemFields.TryGetValue(criteria.Field, out property))
                return string.Empty;
            Dictionary<string, uint> states = StateValues(criteria.Field);
            if (states == null)
                return Condition(property, criteria.Operator, criteria.Value);
            string[] values = (criteria.Value ?? string.Empty).Split(new[] { ValueSeparator }, StringSplitOptions.RemoveEmptyEntries);
            var conditions = values.Where(states.ContainsKey).Select(v => property + " = " + states[v]).ToArray();
            if (conditions.Length == 0)
                return string.Empty;
            return conditions.Length == 1 ? conditions[0] : "(" + string.Join(" OR ", conditions) + ")";
        }

        /// <summary>
        /// Reads one system condition into criteria: 0 when read, 1 when it can't be read, 2 when it
        /// is one more value of lastCriteria's state field (it is then added to lastCriteria).
        /// </summary>
        public static int GetSystemsSearchCriteria(string sql, ref Criteria criteria, Criteria lastCriteria)
        {
            if (criteria == null)
                criteria = new Criteria();
            string[] parts = (sql ?? string.Empty).Trim().Split(new[] { ' ' }, 3, StringSplitOptions.RemoveEmptyEntries);
            if (parts.Length != 3)
                return 1;
            KeyValuePair<string, string> field = SystemFields.FirstOrDefault(f => string.Equals(f.Value, parts[0], StringComparison.OrdinalIgnoreCase));
            if (field.Key == null)
                return 1;
            string op = parts[1].ToUpperInvariant();
            string value = Unquote(parts[2]);
            Dictionary<string, uint> states = StateValues(field.Key);
            if (states != null)
            {
                uint number;
                if (op != "=" || !uint.TryParse(value, out number) || !states.ContainsValue(number))
                    return 1;
                string text = states.First(s => s.Value == number).Key;
                if (lastCriteria != null && lastCriteria.Field == field.Key)
                {
                    lastCriteria.Value += ValueSeparator + text;
                    return 2;
                }
                criteria.Field = field.Key;
                criteria.Operator = Localised.STR_EQUALS;
                criteria.Value = text;
                return 0;
            }
            criteria.Field = field.Key;
            if (op == "LIKE")
            {
                bool starts = value.EndsWith("%"), ends = value.StartsWith("%");
                criteria.Operator = starts && ends ? Localised.STR_CONTAINS : starts ? Localised.STARTS_WITH : Localised.ENDS_WITH;
                criteria.Value = value.Trim('%');
            }
            else
            {
                criteria.Operator = op == "<" ? Localised.STR_BEFORE : op == ">" ? Localised.STR_AFTER : Localised.STR_EQUALS;
                criteria.Value = value;
            }
            return 0;
        }

        /// <summary>
        /// The operators that a field of the given type offers.
        /// </summary>
        public static string[] GetOperators(bool dateTime)
        {
            return dateTime ? TimeOperators : TextOperators;
        }

        /// <summary>
        /// The systems whose UUID, FQDN and IPv4 contain the given texts (empty ones are ignored).
        /// </summary>
        public static string GetSystemSearchSQLString(string uuid, string fqdn, string ip)
        {
            string filter = string.Empty;
            if (!string.IsNullOrEmpty(uuid))
                filter = AndSQLStrings(filter, Condition(WMIPlatformConstants.UUID, Localised.STR_CONTAINS, uuid));
            if (!string.IsNullOrEmpty(fqdn))
                filter = AndSQLStrings(filter, Condition(WMIPlatformConstants.AMT_FQDN, Localised.STR_CONTAINS, fqdn));
            if (!string.IsNullOrEmpty(ip))
                filter = AndSQLStrings(filter, Condition(WMIPlatformConstants.AMT_IPV4, Localised.STR_CONTAINS, ip));
            return filter;
        }

        /// <summary>
        /// The systems of a job.
        /// </summary>
        public static string GetJobSQLString(Job job)
        {
            return WMIJobConstants.JobItem.JOB_ID + " = " + Quote(job.WMIID);
        }

        /// <summary>
        /// A job's systems in the checked states; "" when none is checked.
        /// </summary>
        public static string GetJobStateSQLString(bool waiting, bool inProgress, bool success, bool failed, bool failedOnce, bool aborted, bool successWarning)
        {
            var states = new List<JobItem.State>();
            if (waiting) states.Add(JobItem.State.WAITING);
            if (inProgress) states.Add(JobItem.State.INPROGRESS);
            if (success) states.Add(JobItem.State.SUCCESS);
            if (failed) states.Add(JobItem.State.FAILED_FINAL);
            if (failedOnce) states.Add(JobItem.State.FAILED_INTERMEDIATE);
            if (aborted) states.Add(JobItem.State.ABORTED);
            if (successWarning) states.Add(JobItem.State.SUCCESS_WARNING);
            if (states.Count == 0)
                return string.Empty;
            return "(" + string.Join(" OR ", states.Select(s => WMIJobConstants.JobItem.STATE + " = " + (int)s)) + ")";
        }

        /// <summary>
        /// The operation logs of the system whose UUID the criteria holds.
        /// </summary>
        public static string GetLogsSQLQueryString(Criteria criteria)
        {
            return Condition(WMIOpLogConstants.UUID, Localised.STR_EQUALS, criteria.Value);
        }

        public static string AndSQLStrings(string a, string b)
        {
            return string.IsNullOrEmpty(a) ? b : string.IsNullOrEmpty(b) ? a : a + " AND " + b;
        }

        public static string OrSQLStrings(string a, string b)
        {
            return string.IsNullOrEmpty(a) ? b : string.IsNullOrEmpty(b) ? a : a + " OR " + b;
        }
    }
}
