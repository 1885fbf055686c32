/*
 * Collects the names used to talk to the remote configuration service through WMI: class names,
 * property names, method names and parameter keys, plus query fragments and a timeout.
 * WMIConstants also converts between DateTime and the fixed-width WMI date text.
 * WMIPlatformConstants turns raw numeric platform values into display text by casting them to
 * Platform enums and delegating to Platform. The field classes are independent of each other, and
 * several repeat the same strings, noted where they occur.
 */
using System;
using System.Globalization;
using SylaVex.DatabaseObjects;

namespace SylaVex.Common.WMIConstants
{
    internal class WMIConstants
    {
        /// <summary>
        /// Expressed in seconds; convert before passing it to anything that takes milliseconds or a
        /// TimeSpan.
        /// </summary>
        public const int TimeoutInSeconds = 8;
        
        /// <summary>
        /// CIM association class names, and the PartComponent role that CIM_ConcreteComponent uses
        /// for the contained element.
        /// </summary>
        public static readonly string PROFILE_CONCRETE_ASSOCIATION = "CIM_ConcreteComponent";
        public static readonly string PROFILE_CREDENTIAL_ASSOCIATION = "CIM_CredentialContext";
        public static readonly string PROFILE_PART_COMPONENT = "PartComponent";

        /// <summary>
        /// Each fragment carries its own spaces, so SELECT_FROM + class + WHERE + condition +
        /// ORDER_BY + property concatenates into a WQL query without extra separators.
        /// </summary>
        public static readonly string SELECT_FROM = "SELECT * FROM ";
        public static readonly string ORDER_BY = " ORDER BY ";
        public static readonly string WHERE = " WHERE ";

        /// <summary>
        /// Reads a DMTF date string field by field from fixed positions: 0-3 year, 4-5 month, 6-7
        /// day, 8-9 hour, 10-11 minute, 12-13 second. The fraction and the UTC offset are ignored.
        /// </summary>
        public static DateTime GetDateTime(string WMIDateTime, bool local)
        {
            DateTime value;
            if (WMIDateTime != null && WMIDateTime.IndexOf('.') != -1)
            {
                // Cuts the text three characters past the dot. With the usual 14 digits before the
                // dot, the dot sits at index 14 and Substring(0, 18) keeps 18 characters, the
                // length checked next. Fewer than three characters after the dot make Substring
                // throw.
                WMIDateTime = WMIDateTime.Substring(0, WMIDateTime.IndexOf('.') + 4);
                if (WMIDateTime.Length == 18)
                {
                    int year = 0;
                    // A failed parse leaves 0; a zero year, month or day then makes the DateTime
                    // constructor throw, while a zero hour, minute or second is valid.
                    int.TryParse(WMIDateTime.Substring(0, 4), out year);
                    int month = 0;
                    int.TryParse(WMIDateTime.Substring(4, 2), out month);
                    int day = 0;
                    int.TryParse(WMIDateTime.Substring(6, 2), out day);
                    int hour = 0;
                    int.TryParse(WMIDateTime.Substring(8, 2), out hour);
                    int minute = 0;
                    int.TryParse(WMIDateTime.Substring(10, 2), out minute);
                    int second = 0;
                    int.TryParse(WMIDateTime.Substring(12, 2), out second);
                    value = new DateTime(year, month, day, hour, minute, second);
                    if (local)
                    {
                        // The value built above has Kind Unspecified, which ToLocalTime treats as
                        // UTC. So local true converts from UTC to the machine's zone, and
                        // GetWMIDateTime with local true reverses this.
                        value = value.ToLocalTime();
                    }
                    return value;
                }
            }
            // Null, text without a dot, or any length other than 18 yields default(DateTime), that
            // is DateTime.MinValue, rather than an exception.
            return new DateTime();
        }

        /// <summary>
        /// Builds the same fixed-width layout GetDateTime reads: year, then month, day, hour,
        /// minute and second padded to two digits, then a constant fraction and offset. Any part of
        /// a second is dropped.
        /// </summary>
        public static string GetWMIDateTime(DateTime dt, bool local)
        {
            string result = "";
            if (local)
            {
                // ToUniversalTime treats an Unspecified value as local time, so a value
                // round-trips through GetDateTime and this method when both use the same flag.
                dt = dt.ToUniversalTime();
            }
            // The year is not padded, so years below 1000 give a shorter string, which GetDateTime
            // rejects through its 18-character check.
            result += dt.Year; 
            result += dt.Month.ToString("D2", CultureInfo.InvariantCulture);
            result += dt.Day.ToString("D2", CultureInfo.InvariantCulture);
            result += dt.Hour.ToString("D2", CultureInfo.InvariantCulture);
            result += dt.Minute.ToString("D2", CultureInfo.InvariantCulture);
            result += dt.Second.ToString("D2", CultureInfo.InvariantCulture);
            // The suffix writes zero microseconds and a +000 offset; with local false the value is
            // written as given, so callers pass UTC in that case.
            result += ".000000+000";
            return result;
        }
    }

    /// <summary>
    /// WMI CLASSES REFERENCES
    /// </summary>
    public class WMISCSClassesConstants
    {
        /// <summary>
        /// PLATFORM_MOF_OBJ, JOB_MOF_OBJ and OP_LOG_MOF_OBJ hold the same strings as
        /// PLATFORM_MOF_CLASS, JOB_MOF_CLASS and OP_LOG_MOF_CLASS in WMISCSStaticClassesConstants,
        /// so a renamed class must change both places.
        /// </summary>
        public static readonly string PROFILE_MOF_OBJ      = "RCS_Profile";
        public static readonly string PSK_MOF_OBJ          = "RCS_PSKCredential";
        public static readonly string PLATFORM_MOF_OBJ     = "RCS_AMT";
        public static readonly string JOB_MOF_OBJ          = "RCS_Job";
        public static readonly string JOB_ITEM_MOF_OBJ     = "RCS_JobItem";
        public static readonly string OP_LOG_MOF_OBJ       = "RCS_AMTOperationLog";        
        public static readonly string PLATFORM_COLLECTION_CLASS = "RCS_AMTFilter";
        public static readonly string SOLUTION_DATA_MOF_OBJ = "RCS_SolutionDiscovery";
        public static readonly string SOLUTION_MOF_OBJ = "RCS_Solution";
    }

    /// <summary>
    /// WMI STATIC CLASS REFERENCES
    /// </summary>
    internal class WMISCSStaticClassesConstants
    {
        public static readonly string ADMIN_FUNCTIONS_CLASS = "RCS_Admin_RemoteConfigurationService";
        public static readonly string BASIC_FUNCTIONS_CLASS = "RCS_Systems_RemoteConfigurationService";
        public static readonly string PLATFORM_MOF_CLASS        = "RCS_AMT";
        public static readonly string JOB_MOF_CLASS             = "RCS_Job";
        public static readonly string OP_LOG_MOF_CLASS          = "RCS_AMTOperationLog";
    }

    /// <summary>
    /// COLLECTION ITEM FIELDS
    /// </summary>
    internal class WMICollectionConstants
    {
        public static readonly string INSTANCE_ID = "InstanceID";
        /// <summary>
        /// ElementName is the display-name key here and also TITLE in WMISolutionConstants,
        /// ELEMENT_NAME in WMIProfileConstants and NAME in WMIJobConstants.
        /// </summary>
        public static readonly string NAME = "ElementName";
        public static readonly string SQL_STRING = "FilterDefinition"; 
    }

    /// <summary>
    /// SOLUTION ITEM FIELDS
    /// </summary>
    internal class WMISolutionConstants
    {
        public static readonly string INSTANCE_ID = "InstanceID";
        public static readonly string TITLE = "ElementName";
        public static readonly string GUID = "Guid";
    }

    /// <summary>
    /// WMI ADMIN FUNCTIONS
    /// </summary>
    internal class WMIServiceFuncs
    {
        public static readonly string CHECK_CONNECTION = "CheckConnection";
        public static readonly string GET_RCS_VERSION  = "GetRCSVersion";
    }

    /// <summary>
    /// Service settings for 'GetSet' and 'PSK' Keys for functions.
    /// </summary>
    internal class WMIPSKKeysConstants
    {
        /// <summary>
        /// CURRENT_PWD and NEW_PWD repeat the values of the same-named fields in the nested
        /// CreatePSKs class.
        /// </summary>
        public static readonly string CURRENT_PWD = "CurrentMEbxPWD";
        public static readonly string NEW_PWD     = "NewMEbxPWD";
        public static readonly string PID         = "PID";
        public static readonly string PPS         = "PPS";


        /// <summary>
        /// Service keys
        /// </summary>
        public class ServiceFuncs
        {
            public static readonly string SET_SETTINGS = "SetRCSServiceSettings";
            public static readonly string GET_SETTINGS = "GetRCSServiceSettings";
            public static readonly string GET_STORAGE_SETTINGS = "GetStorageSettings";
            public static readonly string SET_STORAGE_SETTINGS = "SetStorageSettings";
        }

        /// <summary>
        /// DMP keys
        /// </summary>
        public class DMPFuncs
        {
            public static readonly string IS_DMP = "IsMasterPasswordExist";
            public static readonly string SET_DMP = "SetActiveMasterPassword";
        }

        /// <summary>
        /// PSK USE CREDENTIALS keys
        /// </summary>
        public class PSKFuncs
        {
            public static readonly string CREATE_PSKS = "CreatePSKCredentialList";
            public static readonly string IMPORT_PSKS = "ImportPSKCredentialList";
        }

        /// <summary>
        /// KEYS FOR CREATE_PSK FUNCTION
        /// </summary>
        public class CreatePSKs
        {
            public static readonly string CURRENT_PWD   = "CurrentMEbxPWD";                
            /// <summary>
            /// This key writes Mebx where its neighbours write MEbx; copy values exactly rather
            /// than by pattern.
            /// </summary>
            public static readonly string RAND_PWD      = "GenRandomMebxPWD";            
            public static readonly string NEW_PWD       = "NewMEbxPWD";
            public static readonly string NUM_INSTANCES = "NumInstances";            
        }

        /// <summary>
        /// KEYS FOR IMPORT_PSK FUNCTION
        /// </summary>
        public class ImportPSKs
        {
            public static readonly string PSKS = "ImportedPSKCredentialsList";            
        }
    }

    /// <summary>
    /// Service defined fields
    /// </summary>
    internal class ServiceConstants
    {
        public class GetSetServiceSettings
        {
            /// <summary>
            /// These setting keys are const, so unlike the static readonly fields elsewhere they
            /// can serve as switch labels; GetSetStorageSettings below uses static readonly and
            /// cannot.
            /// </summary>
            public const string LISTENER_ENABLED                = "BareMetalListenerEnabled";
            public const string LISTENER_PORT                   = "BareMetalListenerPort";
            public const string LISTENER_EXE_PATH               = "BareMetalExePath";
            public const string OTP_REQUIRED                    = "OTPRequired";
            public const string TCP_TIMEOUT                     = "TCPTimeout";
            public const string RCS_CAPABILITIES = "RCSCapabilities";
            public const string POST_CONFIG_SCRIPT              = "FileToRunPostConfig";
            public const string PRE_UNCONFIG_SCRIPT = "FileToRunPreUnconfig";
            public const string POST_UNCONFIG_SCRIPT            = "FileToRunPostUnconfig";
            public const string POST_CONFIG_UNCONFIGURE_ON_FALIURE = "UnconfigureOnScriptFailure";
            public const string AUTHENTICATE_SCRIPTS  = "AuthenticateFilesToRun";
            public const string SCRIPTS_TIMEOUT                 = "FileToRunTimeout";
            public const string CA_MEDIATION = "MediationCA";
        }

        public class GetSetStorageSettings
        {
            public static readonly string DATABASE_SERVER       = "DatabaseServer";
            public static readonly string DATABASE_NAME         = "DatabaseName";
            public static readonly string WINDOWS_AUTHENTICATION = "WindowsAuthentication";
            public static readonly string SQL_USER_NAME         = "SQLUserName";
            public static readonly string SQL_PASSWORD          = "SQLPassword";
            public static readonly string STORAGE_KEY           = "StorageKey";
        }

        /// <summary>
        /// Values combine with bitwise OR, for example ProfilesBit | CAMediationBit is 0x05.
        /// Reserved is -8, which in two's complement sets every bit above the three defined ones,
        /// so value &amp; Reserved is nonzero exactly when an undefined bit is set.
        /// </summary>
        [Flags]
        public enum RCSCapabilitiesBitMap
        {
            /// <summary>
            /// Because None is 0, HasFlag(None) is true for every value; test for it with equality
            /// instead.
            /// </summary>
            None = 0,
            ProfilesBit = 0x01,
            StoreAMTBit = 0x02,
            CAMediationBit = 0x04,
            Reserved = -8
        }
    }

    /// <summary>
    /// DMP SET PAGE CONSTANTS
    /// </summary>
    internal class DMPConstants
    {
        /// <summary>
        /// IS DMP EXIST KEYS
        /// </summary>
        public class IsDMPSet
        {
            public static readonly string IS_EXIST = "IsExist";
        }

        /// <summary>
        /// SET DMP DECLARATIONS
        /// </summary>
        public class SetDMP
        {
            public static readonly string NEW_DMP = "NewMasterPassword";
        }
    }

    /// <summary>
    /// PROFILE ITEM FIELDS
    /// </summary>
    internal class WMIProfileConstants
    {
        /// <summary>
        /// SOLUTION_GUID spells GUID in capitals while WMISolutionConstants.GUID is Guid; the two
        /// strings differ.
        /// </summary>
        public static readonly string INSTANCE_ID = "InstanceID";
        public static readonly string TEXT = "Text";
        public static readonly string SOLUTION_GUID = "SolutionGUID";
        public static readonly string SOLUTION_NAME = "SolutionName";
        public static readonly string PROFILE_DESCRIPTION = "ProfileDescription";
        public static readonly string ELEMENT_NAME = "ElementName";
    }

    /// <summary>
    /// JOB ITEM FIELDS
    /// </summary>
    internal class WMIJobConstants
    {
        public static readonly string INSTANCE_ID = "InstanceID";
        public static readonly string NAME = "ElementName";
        public static readonly string QUERY = "Query";
        public static readonly string FILTER_NAME = "FilterName";
        public static readonly string DESCRIPTION = "Description";
        public static readonly string OP = "OperationType";
        public static readonly string START_TYPE = "StartType";
        public static readonly string START_TIME = "NextStartTime";
        public static readonly string PREV_TIME = "LastStartTime";
        public static readonly string IS_RECURRENT = "Recurrent";
        public static readonly string RECURENCE_INTERVAL = "RecInterval";
        public static readonly string PARAMS = "OperationParameters";
        public static readonly string STATE = "State";

        public class JobItem
        {
            /// <summary>
            /// ITEM_ID and STATE have the same values as the outer INSTANCE_ID and STATE, and FQDN
            /// matches WMIOpLogConstants.AMT_FQDN.
            /// </summary>
            public static readonly string ITEM_ID = "InstanceID";
            public static readonly string UUID = "UUID";
            public static readonly string AMT_ID = "AMTInstanceID";
            public static readonly string FQDN = "AMTFqdn";
            public static readonly string JOB_ID = "JobID";
            public static readonly string STATE = "State";
        }

        /// <summary>
        /// Every nested class below defines JOB_ID as JobID; GetState adds the keys for its
        /// per-state system counts.
        /// </summary>
        public class JobFuncs
        {
            public static readonly string START = "Start";
            public static readonly string ABORT = "Abort";
            public static readonly string DELETE = "Delete";
            public static readonly string VIEW_STATE = "ViewState";

            public class Start
            {
                public static readonly string JOB_ID = "JobID";
            }

            public class Delete
            {
                public static readonly string JOB_ID = "JobID";
            }

            public class Abort
            {
                public static readonly string JOB_ID = "JobID";
            }

            public class GetState
            {
                public static readonly string JOB_ID = "JobID";
                public static readonly string ALL_SYSTEMS = "AllSystemsCount";
                public static readonly string SUCC_SYSTEMS = "SuccessCount";
                public static readonly string FAIL_SYSTEMS = "FailCount";
                public static readonly string IN_PROGRESS_SYSTEMS = "InProgressCount";
                public static readonly string IN_RETRY_SYSTEMS = "InRetryCount";
                public static readonly string ABORTED_SYSTEMS = "AbortCount";
                public static readonly string SUCC_WARN_SYSTEMS = "SuccessWarningCount";
            }
        }
    }

    /// <summary>
    /// LOG ITERM FIELDS
    /// </summary>
    internal class WMILogConstants
    {
        /// <summary>
        /// SERVER and TIME begin with a lower-case letter while the others do not; keep each string
        /// exactly as written.
        /// </summary>
        public static readonly string INSTANCE_ID = "InstanceID";
        public static readonly string DESCRIPTION = "Description";
        public static readonly string SERVER = "serverName";
        public static readonly string TIME = "logTime";
        public static readonly string SEVERITY = "Severity";
    }

    /// <summary>
    /// OPERATION LOG ITEM FIELDS
    /// </summary>
    internal class WMIOpLogConstants : WMILogConstants
    {
        /// <summary>
        /// As a subclass, WMIOpLogConstants also exposes the base log fields, so
        /// WMIOpLogConstants.INSTANCE_ID resolves to WMILogConstants.INSTANCE_ID; these fields add
        /// the operation-specific names.
        /// </summary>
        public static readonly string OP_TYPE = "operationType";
        public static readonly string IS_START = "startOperation";
        public static readonly string OP_RESULT = "operationResult";
        public static readonly string UUID = "AMTUUID";
        public static readonly string AMT_FQDN = "AMTFqdn";
        public static readonly string AMT_IPV4 = "AMTIP";
    }

    internal class WMISolutionDataConstants
    {
        /// <summary>
        /// These are const, so they can serve as switch labels when reading solution data
        /// properties.
        /// </summary>
        public const string SOLUTION_NAME = "SolutionName";
        public const string COMPONENT_ID = "ComponentID";
        public const string SOLUTION_UUID = "SolutionUUID";
        public const string LAST_UPDATE_TIME = "LastUpdateTime";
        public const string DATA = "Data";
        public const string DATA_TYPE = "DataType";
        public const string SYSTEM_UUID = "SystemUUID";
    }

    /// <summary>
    /// PLATFORM ITEM FIELDS
    /// </summary>
    internal class WMIPlatformConstants
    {
        /// <summary>
        /// INSTANCE_ID and AMT_ID both hold amtID, SKU and AMT_SKU both hold AMTSku, and UUID holds
        /// Name, so UUID lookups use the Name property.
        /// </summary>
        public const string INSTANCE_ID = "amtID";
        public const string UUID = "Name";
        public const string AMT_VERSION = "AMTVersion";
        public const string SKU = "AMTSku";
        public const string PROFILE_ID = "ProfileID";
        public const string ADOU = "ADOU";
        public const string ADO_TYPE = "adObjType";
        public const string AMT_FQDN = "AMTFqdn";
        public const string AMT_IPV4 = "AMTIPv4";
        public const string AMT_IPV6 = "AMTIPv6";
        public const string PSK_ID = "pskID";
        public const string CONFIG_STATUS = "ConfigurationStatus";
        public const string CONNECTION_STATUS = "ConnectionStatus";
        public const string ERROR_STATUS = "errorStatus";
        public const string LAST_CONFIG_TIME = "ConfigurationTime";
        public const string LAST_CONECTION_TIME = "LastConnectionTime";
        public const string CRYPTO_ENABLED = "CryptoEnabled";
        public const string NEW_ADOU = "NewADOU";
        public const string NEW_AMT_FQDN = "NewAMTFqdn";
        public const string NEW_AMT_IPV4 = "NewAMTIPv4";
        public const string NEW_AMT_IPV6 = "NewAMTIPv6";

        //fields in Detailed Platform Info
        public const string AMT_ID = "amtID";
        public const string AMT_SKU = "AMTSku";
        public const string AMT_RCS_DISCOERY_TIME = "LastRCSDiscovery";
        public const string AMT_RCS_DISCOVERY = "RCSDiscoveryInfo";
        public const string AMT_AUX_DATA_TIME = "LastAuxMachineInfo";
        public const string AMT_AUX_DATA = "AuxMachineInfo";
        public const string MANAGED_STATE = "ManagedState";
        public const string HOST_MISMATCH = "HostMismatch";
        public const string ADMIN_PWD = "AMTPassword";
        public const string NEW_ADMIN_PWD = "NewAMTPassword";
        public const string CONNECTION_TYPE = "ConnectionType";
        public const string CERT_EXPIRY_DATE = "certsExpiryDate";
        public const string MEBX_PWD = "MebxPassword";
        public const string RFB_PWD = "RfbPassword";
        public const string ADO_PWD = "AdObjPassword";
        public const string OTP = "Otp";

        /// <summary>
        /// Each helper casts the raw uint to a Platform enum and lets Platform produce the text.
        /// The cast does no range check, so an unknown number reaches Platform as an undefined enum
        /// value.
        /// </summary>
        public static string GetSKU(uint sku)
        {
            return Platform.GetSKU((Platform.PlatformSKU)sku);
        }

        public static string GetConnectionStatus(uint status)
        {
            return Platform.GetConnectionStatus((Platform.PlatformConnectionStatus)status);
        }

        public static string GetManagedState(uint state)
        {
            return Platform.GetManagedState((Platform.PlatformManagedState)state);
        }

        public static string GetNetworkSettingsState(uint state)
        {
            return Platform.GetNetworkSettingsState((Platform.PlatformNetworkSettingsState)state);
        }

        /// <summary>
        /// PLATFORM ITEM FUNCTIONS
        /// </summary>
        public class PlatformFuncs
        {
            public static readonly string GET_PASSWORD = "GetConfiguredPassword";
            public static readonly string RUN_DISCOVERY = "DiscoverSystem";
            public static readonly string MOVE_TO_MANAGED = "MoveToManaged";

            /// <summary>
            /// GET_PASSWORD FUNCTION KEYS
            /// </summary>
            public class GetPassword
            {
                public static readonly string UUID = "UUID";
                public static readonly string AMTFQDN = "AMTFQDN";
                public static readonly string AMTIP = "AMTIP";
                public static readonly string Password = "Password";
            }

            /// <summary>
            /// RUN_DISCOVERY FUNCTION KEYS
            /// </summary>
            public class RunDiscovery
            {
                public static readonly string UUID = "UUID";
                public static readonly string AMTFQDN = "AMTFQDN";
                public static readonly string AMTIP = "AMTIP";
                /// <summary>
                /// GetPassword and RunDiscovery share the UUID, AMTFQDN and AMTIP keys but name the
                /// password differently: Password there, AdminPassword here.
                /// </summary>
                public static readonly string Password = "AdminPassword";
                public static readonly string Discovery_xml = "xmlDiscovery";
            }

            /// <summary>
            /// MOVE_TO_MANAGED KEYS
            /// </summary>
            public class MoveToManaged
            {
                public static readonly string UUID = "UUID";
            }
        }
    }
}
