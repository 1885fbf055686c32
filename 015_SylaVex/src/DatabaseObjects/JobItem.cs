/*
 * Represents one system's entry within a job, with a per-item state and its display text, and
 * makes items sortable by a column chosen through static settings. setColumn and setDescending
 * change fields shared by every JobItem. They must be called before a sort and affect all later
 * comparisons in any thread.
 */
using System;

namespace SylaVex.DatabaseObjects
{
    public class JobItem : IComparable
    {
        /// <summary>
        /// The explicit numbers matter because the STATE sort subtracts them. Items are ordered by
        /// these values, not by how far their work has progressed.
        /// </summary>
        public enum State
        {
            WAITING = 0,
            INPROGRESS = 1,
            SUCCESS = 2,
            FAILED_INTERMEDIATE = 3,
            FAILED_FINAL = 4,
            ABORTED = 5,
            SUCCESS_WARNING = 6
        };
        
        public string UUID{ get; set; }
        public string FQDN { get; set; }
        public string WMIID { get; set; }
        public string JobID { get; set; }
        public State state { get; set; }

        public string stateString
        {
            get
            {
                return getStateString(state);
            }
        }
        
        public static string getStateString(State state)
        {
            switch (state)
            {
                case State.WAITING:
                    return ScsStrings.Properties.Localised.Waiting;
                case State.INPROGRESS:
                    return ScsStrings.Properties.Localised.In_Progress;
                case State.SUCCESS:
                    return ScsStrings.Properties.Localised.Completed_Successfully;
                case State.FAILED_INTERMEDIATE:
                    return ScsStrings.Properties.Localised.Pending_Retry;
                case State.FAILED_FINAL:
                    return ScsStrings.Properties.Localised.Failed;
                case State.ABORTED:
                    return ScsStrings.Properties.Localised.Aborted;
                case State.SUCCESS_WARNING:
                    return ScsStrings.Properties.Localised.Completed_with_warnings;
                default:
                    break;
            }
                return string.Empty;
        }

        /// <summary>
        /// A null or non-JobItem argument returns 1, placing this item after it. UUID and FQDN use
        /// string CompareTo, while STATE subtracts the numeric states. For example, SUCCESS (2)
        /// against WAITING (0) gives 2, or -2 once descending is -1. Any exception, such as this
        /// item's FQDN being null, makes the pair compare as equal.
        /// </summary>
        public int CompareTo(object obj)
        {
            JobItem other = obj as JobItem;
            if (other == null)
                return 1;
            try
            {
                switch (toCompare)
                {
                    case comparable.UUID:
                        return descending * this.UUID.CompareTo(other.UUID);
                    case comparable.FQDN:
                        return descending * this.FQDN.CompareTo(other.FQDN);
                    case comparable.STATE:
                        return descending * ((int)this.state - (int)other.state);
                    default:
                        break;
                }
            }
            catch
            {
                return 0;
            }
            return 0;
        }

        /// <summary>
        /// Static sort settings read by CompareTo; by default items sort by FQDN in natural order.
        /// </summary>
        private enum comparable { UUID, FQDN, STATE };
        private static comparable toCompare = comparable.FQDN;
        private static int descending = 1;

        /// <summary>
        /// Passing true sets the multiplier to -1 (reversed order) and false sets it to 1 (natural
        /// order).
        /// </summary>
        public static void setDescending(bool desc)
        {
            descending = desc ? -1 : 1;
        }

        /// <summary>
        /// "UUID" and "Status" select those columns; every other name, null included, falls back to
        /// FQDN.
        /// </summary>
        public static void setColumn(string colName)
        {
            switch (colName)
            {
                case "UUID":
                    toCompare = comparable.UUID;
                    break;
                case "Status":
                    toCompare = comparable.STATE;
                    break;
                default:
                    toCompare = comparable.FQDN;
                    break;                    
            }
        }
    }
}
