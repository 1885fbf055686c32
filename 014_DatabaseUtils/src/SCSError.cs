using DBToolErrors;

namespace DatabaseUtils
{
    /// <summary>
    /// Why a profile failed validation. Each is reported to the tool's caller as invalid profiles.
    /// </summary>
    public static class SCSError
    {
        public const int VALIDATION_ERROR = ReturnCodes.ERR_INVALID_PROFILES;
        public const int INVALID_PROFILE_DATA = ReturnCodes.ERR_INVALID_PROFILES;
        public const int INVALID_PROFILE_NAME_FORMAT = ReturnCodes.ERR_INVALID_PROFILES;
        public const int INVALID_USERNAME_FORMAT = ReturnCodes.ERR_INVALID_PROFILES;
        public const int USERNAME_LENGTH_INVALID = ReturnCodes.ERR_INVALID_PROFILES;
        public const int INVALID_DIGEST_DATA = ReturnCodes.ERR_INVALID_PROFILES;
        public const int INVALID_SHARED_SECRET_FORMAT = ReturnCodes.ERR_INVALID_PROFILES;
        public const int WEAK_SHARED_SECRET = ReturnCodes.ERR_INVALID_PROFILES;
        public const int NO_8021X_PROFILES = ReturnCodes.ERR_INVALID_PROFILES;
        public const int TEMPLATE_CHANGED = ReturnCodes.ERR_INVALID_PROFILES;
        public const int UNKNOWN_CERT_TEMPLATE = ReturnCodes.ERR_INVALID_PROFILES;
        public const int VLAN_NOT_SUPPORTED = ReturnCodes.ERR_INVALID_PROFILES;
    }
}
