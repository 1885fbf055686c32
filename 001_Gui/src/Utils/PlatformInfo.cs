using SylaVex.DatabaseObjects;

namespace Gui.Utils
{
    /// <summary>
    /// The values of the systems' status columns that the console filters on, in the service's
    /// numbering (015's Platform enums).
    /// </summary>
    public static class PlatformInfo
    {
        public enum ConfigurationStatusConsole
        {
            TLS_PSK_COMPLETED = (int)Platform.PlatformConfigurationStatus.CONFIGURED,
            TLS_ADMIN_CONTROL = (int)Platform.PlatformConfigurationStatus.CONFIGURED,
            KERBIROS_CONFIGURED = (int)Platform.PlatformConfigurationStatus.CONFIGURED,
            CIRA_CONFIGURED = (int)Platform.PlatformConfigurationStatus.CONFIGURED,
            CONFIG_ERROR = (int)Platform.PlatformConfigurationStatus.FAILED_CONFIG,
            CRL_ERROR = (int)Platform.PlatformConfigurationStatus.FAILED_RECONFIG,
            NO_POWER_RETRY = (int)Platform.PlatformConfigurationStatus.PENDING_HELLO,
            RM_ERROR = (int)Platform.PlatformConfigurationStatus.MAINTENANCE_FAILED,
            CONN_RETRY = (int)Platform.PlatformConfigurationStatus.CONN_CHECK_FAILED,
            COMMUNICATION_ERROR = (int)Platform.PlatformConfigurationStatus.CONN_CHECK_FAILED
        }

        public enum ConnectionStatusConsole
        {
            LOST = (int)Platform.PlatformConnectionStatus.DISCONNECTED
        }

        public enum ManagedStateConsole
        {
            UNCONFIGURED = (int)Platform.PlatformManagedState.UNMANAGED,
            PKI = (int)Platform.PlatformManagedState.MANAGED
        }

        public enum HostMistmatch
        {
            HOST_MISMATCH = (int)Platform.PlatformNetworkSettingsState.MISMATCH
        }
    }
}
