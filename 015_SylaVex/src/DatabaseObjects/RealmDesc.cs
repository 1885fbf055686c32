/*
 * Describes one access realm by its RealmType and answers, through the RealmAccess indexer,
 * whether that realm allows a given access type. The constructor stamps the same realm into both
 * Type and the embedded RealmAccess struct, and Clone copies both, so the two stay in step.
 * Equality and IsEqual compare Type only. ToString gives a fixed English display name. AllRealms
 * builds a fresh list with one RealmDesc per enum value.
 */
using System;
using System.Collections;
using SylaVex.Utils;

namespace SylaVex.DatabaseObjects
{
    public class RealmDesc : IComparison
    {
        /// <summary>
        /// A struct field, so HasAccess hands callers a copy; writing that copy's type leaves this
        /// descriptor unchanged.
        /// </summary>
        private RealmAccess access;

        public RealmDesc(RealmType realm)
        {
            // Both assignments are needed because the indexer reads access.type, not Type;
            // skipping the first would leave the struct at the enum's zero value.
            access.type = Type = realm;
        }

        public RealmType Type { get; private set; }
        public RealmAccess HasAccess { get { return access; } }

        #region Realm Access

        public struct RealmAccess
        {
            public RealmType type;
            /// <summary>
            /// Realms in the first group allow every access type except ACCESS_REMOTE, and realms
            /// in the second group allow all. Any realm in neither group returns false for every
            /// access type. For example, REALM_EIT with ACCESS_REMOTE gives false, while
            /// REALM_ADMIN with ACCESS_REMOTE gives true.
            /// </summary>
            public bool this[AccessType access]
            {
                get
                {
                    switch (type)
                    {
                        case RealmType.REALM_AGENT_PRESENCE_LOCAL:
                        case RealmType.REALM_FIRMWARE_UPDATE:
                        case RealmType.REALM_EIT:
                        case RealmType.REALM_LOCAL_UN:
                        case RealmType.REALM_ENDPOINT_ACCESS_CONTROL:
                            return (access != AccessType.ACCESS_REMOTE);

                        case RealmType.REALM_REDIRECTION:
                        case RealmType.REALM_ADMIN:
                        case RealmType.REALM_HW_ASSET:
                        case RealmType.REALM_REMOTE_CONTROL:
                        case RealmType.REALM_STORAGE:
                        case RealmType.REALM_EVENT_MANAGER:
                        case RealmType.REALM_STORAGE_ADMIN:
                        case RealmType.REALM_AGENT_PRESENCE_REMOTE:
                        case RealmType.REALM_CIRCUIT_BREAKER:
                        case RealmType.REALM_TIME:
                        case RealmType.REALM_GENERAL_INFO:
                        case RealmType.REALM_ENDPOINT_ACCESS_CONTROL_ADMIN:
                        case RealmType.REALM_EVENT_LOG_READER:
                        case RealmType.REALM_SECURITY_AUDIT_LOG:
                        case RealmType.REALM_USER_ACCESS_CONTROL:
                            return true;
                    }

                    return false;
                }
            }
        }
        #endregion

        #region IComparison Members

        /// <summary>
        /// A null source leaves this descriptor unchanged; otherwise Type and the access struct are
        /// copied by value.
        /// </summary>
        public void Clone(RealmDesc o)
        {
            if (o == null)
            {
                return;
            }
            Type = o.Type;
            access = o.access;
        }

        /// <summary>
        /// Any object that is not a RealmDesc, null included, gives false; RealmDesc values match
        /// on Type alone.
        /// </summary>
        public bool IsEqual(IComparison o)
        {
            if (!(o is RealmDesc))
            {
                return false;
            }
            return ((RealmDesc)o).Type == Type;
        }

        #endregion

        public override int GetHashCode()
        {
            return base.GetHashCode();
        }

        /// <summary>
        /// DBNull and null are unequal; anything else is cast to RealmDesc and matched on Type.
        /// </summary>
        public override bool Equals(object obj)
        {
            if ((obj == DBNull.Value) || (obj == null))
            {
                return false;
            }
            return ((RealmDesc)obj).Type == Type;
        }

        /// <summary>
        /// Returns null for any RealmType not listed below.
        /// </summary>
        public override string ToString()
        {
            switch (Type)
            {
                case RealmType.REALM_REDIRECTION: return "Redirection";
                case RealmType.REALM_ADMIN: return "PT Administration";
                case RealmType.REALM_HW_ASSET: return "Hardware Asset";
                case RealmType.REALM_REMOTE_CONTROL: return "Remote Control";
                case RealmType.REALM_STORAGE: return "Storage";
                case RealmType.REALM_EVENT_MANAGER: return "Event Manager";
                case RealmType.REALM_STORAGE_ADMIN: return "Storage Administration";
                case RealmType.REALM_AGENT_PRESENCE_LOCAL: return "Agent Presence Local";
                case RealmType.REALM_AGENT_PRESENCE_REMOTE: return "Agent Presence Remote";
                case RealmType.REALM_CIRCUIT_BREAKER: return "Circuit Breaker";
                case RealmType.REALM_TIME: return "Network Time";
                case RealmType.REALM_GENERAL_INFO: return "General Info";
                case RealmType.REALM_FIRMWARE_UPDATE: return "Firmware Update";
                case RealmType.REALM_EIT: return "EIT";
                case RealmType.REALM_LOCAL_UN: return "Local User Notification";
                case RealmType.REALM_ENDPOINT_ACCESS_CONTROL: return "Endpoint Access Control";
                case RealmType.REALM_ENDPOINT_ACCESS_CONTROL_ADMIN: return "Endpoint Access Control Administrator";
                case RealmType.REALM_EVENT_LOG_READER: return "Event Log Reader";
                case RealmType.REALM_SECURITY_AUDIT_LOG: return "Access Monitor";
                case RealmType.REALM_USER_ACCESS_CONTROL: return "User Access Control";
            }
            return null;
        }

        /// <summary>
        /// Rebuilt on every read, unlike PowerPolicyType.AllPowerPolicies, so each caller gets an
        /// independent list with new instances.
        /// </summary>
        public static ArrayList AllRealms
        {
            get
            {
                ArrayList allRealms = new ArrayList();
                foreach (RealmType type in Enum.GetValues(typeof(RealmType)))
                {
                    allRealms.Add(new RealmDesc(type));
                }
                return allRealms;
            }
        }
    }
}
