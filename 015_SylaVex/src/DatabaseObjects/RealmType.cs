namespace SylaVex.DatabaseObjects
{
    /// <summary>
    /// The firmware's access realms; stored in the profile as their numbers.
    /// </summary>
    public enum RealmType
    {
        REALM_REDIRECTION = 2,
        REALM_ADMIN = 3,
        REALM_HW_ASSET = 4,
        REALM_REMOTE_CONTROL = 5,
        REALM_STORAGE = 6,
        REALM_EVENT_MANAGER = 7,
        REALM_STORAGE_ADMIN = 8,
        REALM_AGENT_PRESENCE_LOCAL = 9,
        REALM_AGENT_PRESENCE_REMOTE = 10,
        REALM_CIRCUIT_BREAKER = 11,
        REALM_TIME = 12,
        REALM_GENERAL_INFO = 13,
        REALM_FIRMWARE_UPDATE = 14,
        REALM_EIT = 15,
        REALM_LOCAL_UN = 16,
        REALM_ENDPOINT_ACCESS_CONTROL = 17,
        REALM_ENDPOINT_ACCESS_CONTROL_ADMIN = 18,
        REALM_EVENT_LOG_READER = 19,
        REALM_SECURITY_AUDIT_LOG = 20,
        REALM_USER_ACCESS_CONTROL = 21
    }
}
