/*
 * Represents one log record with its operation, severity, time and origin, and supplies the
 * localised text and icons that log views show for it. Sorting goes through CompareTo, which reads
 * two static fields shared by every instance. setColumn picks the field to compare and
 * setDescending picks the direction, so both must be set before a sort, and they affect every sort
 * that follows. Operation codes pass between numbers and display text through GetLogOperation and
 * GetOperationText. The severity text from GetSeverityText is the same text GetLogImage matches to
 * pick an icon.
 */
using System;
using System.Linq;
using ScsStrings.Properties;
using System.Drawing;

namespace SylaVex.DatabaseObjects
{
    public class LogItem : IComparable
    {
        #region LogItemComparison
        /// <summary>
        /// Fields CompareTo can order by; setColumn only ever selects UUID, TIME, OPERATION, SERVER
        /// or SEVERITY.
        /// </summary>
        private enum comparable
        {
            ERROR_CODE,
            TIME,
            STATUS,
            OPERATION,
            SERVER,
            FQDN,
            UUID,
            SEVERITY
        };
        /// <summary>
        /// Shared by all instances, so setting it changes the order of every later sort; it stays
        /// UUID until setColumn is called.
        /// </summary>
        private static comparable toCompare = comparable.UUID; // default
        /// <summary>
        /// Multiplier applied to each comparison result: 1 keeps the natural order and -1 reverses
        /// it.
        /// </summary>
        private static int descending = 1; // default
        /// <summary>
        /// Compares on the field in toCompare and scales the result by descending. A null or
        /// non-LogItem argument gives 1 before any multiplier, so that argument sorts after this
        /// item in either direction. For example, with SEVERITY selected and descending at -1,
        /// WARNING against ERROR gives a negative compare, which becomes positive, so the ERROR
        /// item comes first.
        /// </summary>
        public int CompareTo(object obj)
        {
            LogItem otherLogItem = obj as LogItem;
            if (otherLogItem == null)
                return 1;
            try
            {
                switch (toCompare)
                {
                    case comparable.ERROR_CODE:
                        return descending * ErrorCode.CompareTo(otherLogItem.ErrorCode);
                    case comparable.TIME:
                        // Orders by WMIID parsed as a 32-bit integer; an unparsable or
                        // out-of-range WMIID throws and lands in the catch below.
                        return descending * (Convert.ToInt32(this.WMIID).CompareTo(Convert.ToInt32(otherLogItem.WMIID)));
                    case comparable.OPERATION:
                        return descending * OperationEx.CompareTo(otherLogItem.OperationEx);
                    case comparable.SERVER:
                        return descending * OriginatorServer.CompareTo(otherLogItem.OriginatorServer);
                    case comparable.FQDN:
                        return descending * PlatformFQDN.CompareTo(otherLogItem.PlatformFQDN);
                    case comparable.UUID:
                        return descending * UUID.CompareTo(otherLogItem.UUID);
                    case comparable.SEVERITY:
                        return descending * Severity.CompareTo(otherLogItem.Severity);
                    default:
                        break;
                }
            }
            catch
            {
                // Any exception, such as a null string field on either item, makes the pair
                // compare as equal instead of stopping the sort.
                return 0;
            }
            // Reached for a field without a case above, which also compares as equal.
            return 0;
        }
        /// <summary>
        /// true gives a multiplier of -1, which reverses every comparison. false gives 1, which
        /// keeps each column's natural order.
        /// </summary>
        public static void setDescending(bool desc)
        {
            descending = desc == true ? -1 : 1;
        }
        /// <summary>
        /// Maps a grid column name to the comparison field; any unrecognised name, including null,
        /// falls back to UUID.
        /// </summary>
        public static void setColumn(string colName)
        {
            switch (colName)
            {
                case "UUID":
                    toCompare = comparable.UUID;
                    break;
                case "DATE_AND_TIME":
                    toCompare = comparable.TIME;
                    break;
                case "OPERATION":
                    toCompare = comparable.OPERATION;
                    break;
                case "ORIGINATOR_SERVER":
                    toCompare = comparable.SERVER;
                    break;
                case "SEVERITY":
                    toCompare = comparable.SEVERITY;
                    break;
                default:
                    toCompare = comparable.UUID;
                    break;
            }
        }
        #endregion
        #region Logging enums
        // IMPORTANT NOTE: these numbers have to be the same, as in the database

        public enum LogOperation
        {
            CONFIGURATION_REQUEST        = 1,
            UNCONFIGURATION_REQUEST      = 2,
            CA_REQUEST                   = 3,
            RECONFIGURATION_REQUEST      = 4,
            HELLO                        = 5,
            MAINTENANCE                  = 6,
            SETUP                        = 7,
            SET_AD_OBJECT                = 8,
            DELETE_AD_OBJECT             = 9,
            RESTORE_AD_OBJECT            = 10,
            RE_SYNC_AMT                  = 11,
            EXTEND_CONF_TIME             = 12,
            AMT_PROFILE_CHANGE           = 13,
            ADD_SYSTEM                   = 14,
            TEST_CONNECTION              = 15,
            MOVE_TO_MANAGED              = 16,
            UNSUPPORTED                  = 100
        };

        /// <summary>
        /// Declared in increasing order, so sorting by SEVERITY follows these underlying values, 0
        /// for DETAIL up to 5 for FATAL.
        /// </summary>
        public enum LogSeverity
        {
            DETAIL,
            INFORMATION,
            SUCCESS,
            WARNING,
            ERROR,
            FATAL
        };

        /// <summary>
        /// Reverse of GetOperationText: it matches the localised display text exactly and returns
        /// the LogOperation number, or 0 when nothing matches. Operations that have no display
        /// text, such as RE_SYNC_AMT, are never returned.
        /// </summary>
        public static uint GetLogOperation(string op)
        {
            if (op == Localised.OPERATION_CONFIGURATION) return 1;
            if (op == Localised.OPERATION_CA_REQUEST) return 3;
            if (op == Localised.OPERATION_DELETE_AD_OBJECT) return 9;
            if (op == Localised.OPERATION_RECONFIGURE) return 4;
            if (op == Localised.OPERATION_RESTORE_AD_OBJECT) return 10;
            if (op == Localised.OPERATION_SET_AD_OBJECT) return 8;
            if (op == Localised.OPERATION_SETUP) return 7;
            if (op == Localised.OPERATION_UNCONFIGURE) return 2;
            if (op == Localised.OPERATION_PROCESS_HELLO) return 5;
            if (op == Localised.OPERATION_UNSUPPORTED) return 100;
            if (op == Localised.Maintenance) return 6;
            if (op == Localised.OPERATION_NOTIFY) return 14;
            if (op == Localised.OPERATION_TEST_CONNECTION) return 15;
            if (op == Localised.OPERATION_MANAGE) return 16;
            return 0;

        }
        #endregion

        public LogOperation Operation { get; set; }
        public string Description { get; set; }
        public DateTime InsertTime { get; set; }

        // this method is used from the log GridView control
        public static Bitmap GetLogImage(string status)
        {
            // Trims the status, then matches it against the texts GetSeverityText gives for FATAL
            // and ERROR (error icon) and WARNING (alert icon); any other text, including empty,
            // gets the info icon. A null status throws on Trim.
            status = status.Trim();
            if ((status == Localised.Fatal_error) ||
                (status == Localised.STATUS_FAILED))
            {
                return SCSResources.Log_Error;
            }
            else if (status == Localised.STATUS_WARNINGS)
            {
                return SCSResources.Log_Alert;
            }
            return SCSResources.scs_log_info;
        }
        
        // this method is used from the Log Report control (for NAP logs)
        public Bitmap LogImage
        {
            get
            {
                // Same icon mapping as GetLogImage but taken from the Severity enum, so DETAIL,
                // INFORMATION and SUCCESS all fall through to the info icon.
                switch (Severity)
                {
                    case LogSeverity.WARNING:
                        return SCSResources.Log_Alert;
                       
                    case LogSeverity.FATAL:
                    case LogSeverity.ERROR:
                        return SCSResources.Log_Error;
                    
                }
                return SCSResources.scs_log_info;
            }
        }

        public LogSeverity Severity { get; set; }

        public bool IsStartOperation { get; set; }

        public string UUID { get; set; }

        public string IP { get; set; }

        public uint ErrorCode { get; set; }

        public string PlatformFQDN { get; set; }

        public string OriginatorServer { get; set; }

        /// <summary>
        /// CompareTo parses this as an integer when sorting by the TIME column.
        /// </summary>
        public string WMIID { get; set; }



        /// <summary>
        /// Returns the localised display text for an operation, or an empty string for values
        /// without a case, such as RE_SYNC_AMT, EXTEND_CONF_TIME and AMT_PROFILE_CHANGE.
        /// </summary>
        public static string GetOperationText(LogOperation Operation)
        {
            switch (Operation)
            {
                case LogOperation.CA_REQUEST:
                    return Localised.OPERATION_CA_REQUEST;
                case LogOperation.CONFIGURATION_REQUEST:
                    return Localised.OPERATION_CONFIGURATION;
                case LogOperation.DELETE_AD_OBJECT:
                    return Localised.OPERATION_DELETE_AD_OBJECT;
                case LogOperation.RECONFIGURATION_REQUEST:
                    return Localised.OPERATION_RECONFIGURE;
                case LogOperation.RESTORE_AD_OBJECT:
                    return Localised.OPERATION_RESTORE_AD_OBJECT;
                case LogOperation.SET_AD_OBJECT:
                    return Localised.OPERATION_SET_AD_OBJECT;
                case LogOperation.SETUP:
                    return Localised.OPERATION_SETUP;
                case LogOperation.UNCONFIGURATION_REQUEST:
                    return Localised.OPERATION_UNCONFIGURE;
                case LogOperation.HELLO:
                    return Localised.OPERATION_PROCESS_HELLO;
                case LogOperation.UNSUPPORTED:
                    return Localised.OPERATION_UNSUPPORTED;
                case LogOperation.MAINTENANCE:
                    return Localised.Maintenance;
                case LogOperation.ADD_SYSTEM:
                    return Localised.OPERATION_NOTIFY;
                case LogOperation.TEST_CONNECTION:
                    return Localised.OPERATION_TEST_CONNECTION;
                case LogOperation.MOVE_TO_MANAGED:
                    return Localised.OPERATION_MANAGE;
                default:
                    return "";
            }
        }

        public string OperationText
        {
            get
            {
                return GetOperationText(Operation);
            }
        }

        public string OperationEx
        {
            get
            {
                // For a start entry the text becomes "{operation text} - ({localised Start})".
                // CompareTo sorts the OPERATION column on this combined text.
                if (IsStartOperation) return string.Format("{0} - ({1})", OperationText, ScsStrings.Properties.Localised.Start);
                else return OperationText;
            }
        }

        /// <summary>
        /// The WARNING, ERROR and FATAL texts are the same strings GetLogImage compares against, so
        /// the two methods must stay in step.
        /// </summary>
        public static string GetSeverityText(LogSeverity severity)
        {
            switch (severity)
            {
                case LogSeverity.DETAIL:
                    return Localised.Detail;
                case LogSeverity.INFORMATION:
                    return Localised.Information;
                case LogSeverity.SUCCESS:
                    return Localised.Success;
                case LogSeverity.WARNING:
                    return Localised.STATUS_WARNINGS;
                case LogSeverity.ERROR:
                    return Localised.STATUS_FAILED;
                case LogSeverity.FATAL:
                    return Localised.Fatal_error;
                default:
                    return "";
            }
        }

        public string OperationTimeTextPlus
        {
            get
            {
                // Formats InsertTime with the current culture's default DateTime format and
                // appends a fixed run of spaces.
                return InsertTime + "                 ";
            }
        }

        public string SeverityTextPlus
        {
            get
            {
                // Appends a fixed run of spaces to the severity text; an unknown severity gives
                // only the spaces.
                return LogItem.GetSeverityText(Severity) + "        ";
            }
        }
    }
}
