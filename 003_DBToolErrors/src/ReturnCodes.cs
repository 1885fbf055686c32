/*
 * Defines the numeric return codes and fixed English error texts used by the database tools, and
 * converts between three kinds of values: SQL Server error numbers, these return codes, and
 * message text. GetSQLErrorCode folds an error number into one return code, and GetErrorMessage
 * turns a return code into text, mostly taken from Properties.Resources, so a number can be passed
 * through both in turn. The file's headers group the codes into bands: general and parameter
 * errors near 100, SQL errors from 150 to 263, database and version errors from 300 to 521, and
 * mostly file errors in the 700s. The class holds only constants, so the two methods share no
 * state and need no call order.
 */
using System;

namespace DBToolErrors
{
    /// <summary>
    /// Has no instance and no field that changes, so each method's result depends only on its
    /// argument and, for messages, on the resource lookup.
    /// </summary>
    public static class ReturnCodes
    {
        //***********************************
        //******* General Return Codes ******
        //***********************************
        public const int ERR_USAGE = -1;
        /// <summary>
        /// ERR_SUCCESS is the only zero code, and GetErrorMessage has a case for it. ERR_USAGE,
        /// just above, is -1 and has no case, so its message is an empty string.
        /// </summary>
        public const int ERR_SUCCESS = 0;
        /// <summary>
        /// ERR_INVALID_CMD (99) and ERR_INVALID_COMMAND (105) are separate values. Only 105 has a
        /// case in GetErrorMessage, so 99 comes back as an empty message.
        /// </summary>
        public const int ERR_INVALID_CMD = 99;
        public const int ERR_INVALID_PARAM = 100;
        public const int ERR_INVALID_SERVER_NAME = 101;
        public const int ERR_INVALID_DB_NAME = 102;
        public const int ERR_DIRECTORY_DOES_NOT_EXIST = 104;
        public const int ERR_INVALID_COMMAND = 105;
        public const int ERR_MISSING_MANDATORY_PARAM = 106;
        public const int ERR_INVALID_LOGIN = 107;
        public const int ERR_INVALID_PARAM_LENGTH = 108;
        /// <summary>
        /// ERR_EXCEEDED_MAX_LIMIT_PARAM_COUNT (109) has no message case either and also returns an
        /// empty string.
        /// </summary>
        public const int ERR_EXCEEDED_MAX_LIMIT_PARAM_COUNT = 109;
        public const int ERR_DUPLICATE_DATA = 110;
        public const int ERR_MISSING_VALUES = 111;
        public const int ERR_INVALID_FILE_PATH= 112;
        public const int ERR_STORAGE_KEY_FILE_ALREADY_EXIST=113;
        public const int ERR_MISSING_WRITE_PERMISSION_ON_FOLDER=114;
        public const int ERR_I_DISABLED_RCS_FLAG_IS_MISSING = 115;
        public const int ERR_STORAGE_KEY_FILE_CANNOT_BE_CHANGED_IN_UPGRADE = 116;

        public const int ERR_INVALID_PROFILES = 120;
        /// <summary>
        /// The text for ERR_CANNOT_CREATE_CERT is the constant S_ERR_CANNOT_CREATE_CERT below, not
        /// a resource entry.
        /// </summary>
        public const int ERR_CANNOT_CREATE_CERT = 130;

        //***********************************
        //******* SQL Error Return Codes ****
        //***********************************

        public const int ERR_SQL_FILE_DOES_NOT_EXIST = 150;
        /// <summary>
        /// GetSQLErrorCode returns ERR_SQL_SERVER_ERROR for any error number it does not list, and
        /// DB_GEN_ERROR aliases it. GetErrorMessage has no case for 199, and 199 lies outside its
        /// version band, so the message for this code is empty.
        /// </summary>
        public const int ERR_SQL_SERVER_ERROR = 199;
        public const int ERR_SQL_SERVER_CONNECTION = 200;
        public const int ERR_SQL_DB_CONNECTION = 201;
        public const int ERR_SQL_EXECUTE = 202;
        public const int ERR_UNEXPECTED_QUERY_RESULT = 203;
        public const int ERR_LOGIN_DOES_NOT_EXIST = 204;
        public const int ERR_DB_DOES_NOT_EXIST = 205;
        public const int ERR_USER_DOES_NOT_EXIST = 206;
        public const int ERR_DB_CANNOT_BE_OPENED = 207;
        public const int ERR_DB_INVALID_OBJECT = 208;
        public const int ERR_EMPTY_RESULTS      = 209;
        public const int ERR_DB_ALREADY_EXIST = 210;
        public const int ERR_DB_CREATION_FILE = 211;
        public const int ERR_CANNOT_OPEN_USER_DEFAULT_DB = 212;
        public const int ERR_SQL_USER_DOES_NOT_EXIST = 213;

        public const int ERR_USER_UNAUTHORISED_FOR_UPGRADE = 247;
        public const int ERR_NO_PERMISSIONS = 248;
        /// <summary>
        /// ERR_CREATE_AUTHORIZED_USER (249) and ERR_FULL_AUTHORIZED_USER (251) have no message
        /// case, so they and the alias SUFFICIENT_DB_ROLES_APPROX get an empty string.
        /// </summary>
        public const int ERR_CREATE_AUTHORIZED_USER = 249;
        public const int ERR_UNAUTHORIZED_USER = 250;
        public const int ERR_FULL_AUTHORIZED_USER = 251;
        public const int ERR_LOGIN_FAILED_TO_DB = 252;
        public const int ERR_PASSWORD_NOT_COMPLEX_ENOUGH = 253;
        public const int ERR_LOGIN_FAILED_TO_SQL = 254;
        public const int ERR_PASSWORD_MUST_CHANGE = 255;

        /// <summary>
        /// Of this group, 260, 261 and 262 have message cases. ERR_COMPLETED_RUN_AS_SYSTEM (259)
        /// and ERR_DATAFORMAT_FAILED (263) do not, so they get an empty message.
        /// </summary>
        public const int ERR_COMPLETED_RUN_AS_SYSTEM = 259;
        public const int ERR_IMPERSONATION_LOGIN_FAILED = 260;
        public const int ERR_IMPERSONATION_TOKEN_FAILED = 261;
        public const int ERR_ENCRYPT_FAILED = 262;
        public const int ERR_DATAFORMAT_FAILED = 263;

        //***********************************
        //******* DB Version Error Return Codes ****
        //***********************************

        public const int ERR_UNKNOWN_SQL_VERSION = 300;
        /// <summary>
        /// ERR_DB_IS_USED (350) has a message case. ERR_FOUND_HEARTBEAT (351) does not, and it lies
        /// below the version band, so its text is empty.
        /// </summary>
        public const int ERR_DB_IS_USED = 350;
        public const int ERR_FOUND_HEARTBEAT = 351;
        
        /// <summary>
        /// ERR_HIGHER_DB_VERSION (399) sits below the band that GetErrorMessage treats as
        /// unsupported versions, which starts above 400, so it gets no text.
        /// </summary>
        public const int ERR_HIGHER_DB_VERSION                                  = 399;
        public const int ERR_UNKNOWN_DB_VERSION                                 = 400;
        public const int ERR_DIFFERENT_DB_VERSION                               = 401;
        public const int ERR_DB_IS_CORRUPTED_UPGRADE                            = 402;
        public const int ERR_DB_IS_ALREADY_UPGRADED                             = 403;
        /// <summary>
        /// Each version code is 400 plus ten times the major number plus the minor number. For
        /// example, 3.0 gives 400 + 30 + 0 = 430, 4.5 gives 445, and 12.1 gives 400 + 120 + 1 =
        /// 521. A minor number of 10 or more would land on the next major's code, so the scheme
        /// holds only for single-digit minors.
        /// </summary>
        public const int ERR_DB_VERSION_3_0                                     = 430;
        public const int ERR_DB_VERSION_3_1                                     = 431;
        public const int ERR_DB_VERSION_3_2                                     = 432;
        public const int ERR_DB_VERSION_4_5                                     = 445;
        public const int ERR_DB_VERSION_5_0                                     = 450;
        public const int ERR_DB_VERSION_5_1                                     = 451;
        public const int ERR_DB_VERSION_5_2                                     = 452;
        public const int ERR_DB_VERSION_5_3                                     = 453;
        public const int ERR_DB_VERSION_5_4                                     = 454;
        public const int ERR_DB_VERSION_5_5                                     = 455;
        public const int ERR_DB_VERSION_6_0                                     = 460;
        public const int ERR_DB_VERSION_8_0                                     = 480;
        public const int ERR_DB_VERSION_8_1                                     = 481;
        /// <summary>
        /// ERR_DB_VERSION_8_2 (482) has no case in GetErrorMessage, so it falls into the band check
        /// there and gets the not-supported text instead of a text naming 8.2.
        /// </summary>
        public const int ERR_DB_VERSION_8_2                                     = 482;
        public const int ERR_DB_VERSION_9_0                                     = 490;
        public const int ERR_DB_VERSION_9_1                                     = 491;
        public const int ERR_DB_VERSION_10_0                                    = 500;
        public const int ERR_DB_VERSION_11_0                                    = 510;
        public const int ERR_DB_VERSION_11_1                                    = 511;
        public const int ERR_DB_VERSION_11_2                                    = 512;
        public const int ERR_DB_VERSION_11_3                                    = 513;
        public const int ERR_DB_VERSION_12_0                                    = 520;
        public const int ERR_DB_VERSION_12_1                                    = 521;
        /// <summary>
        /// GetErrorMessage uses this value as the inclusive top of its fallback band, covering
        /// codes above 400 up to this value. A version code added above 521 without raising this
        /// value, and without its own case, would get an empty message. It shares 521 with
        /// ERR_DB_VERSION_12_1, so at runtime the two are the same value.
        /// </summary>
        public const int ERR_DB_MAX_VERSION = 521; // This should be maintained as we add new versions.
        /// <summary>
        /// Codes 570 and 571 sit above ERR_DB_MAX_VERSION, so the version band never catches them.
        /// They have no case of their own either, so their message is empty.
        /// </summary>
        public const int ERR_IDENTITY_NOT_MAPPED                                = 570;
        public const int ERR_AD_CANNOT_LOAD_CA                                  = 571;
        
        
        /// <summary>
        /// ERR_USER_CANCELLED (600) and ERR_UPGRADE_IS_BLOCKED (620) have no message case and
        /// return an empty string.
        /// </summary>
        public const int ERR_USER_CANCELLED                                     = 600;
        public const int ERR_UPGRADE_IS_BLOCKED                                 = 620;
        /// <summary>
        /// In the 700s group, only ERR_CANT_UPGRADE_DB_VERSION (707) has a message case. Codes 700
        /// to 706 and ERR_WMI_PSK (901) all return empty text.
        /// </summary>
        public const int ERR_INVALID_OUTFILE = 700;
        public const int ERR_FOLDER_PERISSIONS = 701;
        public const int ERR_FILE_DELETE = 702;
        public const int ERR_FILE_CREATE = 703;
        public const int ERR_FILE_WRITE = 704;
        public const int ERR_LOG_FILE_PATH = 705;
        public const int ERR_FILE_PERMISSIONS = 706;
        public const int ERR_CANT_UPGRADE_DB_VERSION = 707;
        public const int ERR_WMI_PSK = 901;

        //***********************************
        //*** User presented Error codes ****
        //***********************************
        public const int ERR_UNKNOWN                                  = 1000;

        //***********************************
        //*** Names the database tools use for the codes above ****
        //***********************************
        public const int DB_GEN_ERROR = ERR_SQL_SERVER_ERROR;
        /// <summary>
        /// Each alias here is the same int as its target, so the two names cannot be told apart at
        /// runtime, and GetErrorMessage answers them alike. OTHER_ERROR is 1000 and gets the
        /// unknown-error text, while SCS_CANNOT_LOOKUP_SID is 570 and gets empty text. For the same
        /// reason, an alias and its target cannot both be case labels in one switch.
        /// </summary>
        public const int DB_UNSUPORTED_DB_VER = ERR_UNKNOWN_SQL_VERSION;
        public const int DB_CANNOT_ADD_LOGIN = ERR_SQL_USER_DOES_NOT_EXIST;
        public const int DB_INVALID_WINDOWS_SERVICE_ACCOUNT = ERR_INVALID_LOGIN;
        public const int SUFFICIENT_DB_ROLES_APPROX = ERR_CREATE_AUTHORIZED_USER;
        public const int CLI_NULL_OR_SPACE_VALUE_NOT_SUPPORTED = ERR_MISSING_VALUES;
        public const int USER_DOESNT_EXIST = ERR_USER_DOES_NOT_EXIST;
        public const int UNEXPECTED_PARAMETER = ERR_INVALID_PARAM;
        public const int SCS_CANNOT_LOOKUP_SID = ERR_IDENTITY_NOT_MAPPED;
        public const int OTHER_ERROR = ERR_UNKNOWN;

        

        #region Error strings
        /// <summary>
        /// These texts are compile-time constants, not Properties.Resources entries, so unlike
        /// resource lookups they do not vary with culture. Within this class, only
        /// S_ERR_CANNOT_CREATE_CERT is used.
        /// </summary>
        public const string S_ERR_EMPTY_PROFILE_NAME = "Profile Name field can not be empty";
        public const string S_ERR_STRONG_PASSWORD = "Password must be at least 8 characters long, must have at least 1 digit, at least 1 non alpha-numeric character and both lower-case and upper-case Latin letters.";
        public const string S_ERR_MISSING_CLIENT_CERT = "The requested protocol requires a client certificate template.";
        public const string S_ERR_TOO_MANY_TRIGGERS = "Too many triggers";
        public const string S_ERR_DUPLICATE_TRIGGER = "Each trigger should appear only once";
        public const string S_ERR_DOAMIN_ALREADY_EXISTS = "A domain by this name already exists";
        public const string S_ERR_INVALID_TRUSTED_ROOT = "A trusted root certificate must be issued by itself";
        public const string S_ERR_CERT_ALREADY_EXIST = "Certificate already exists";
        public const string S_ERR_CRL_NOT_LEGAL = "The Certificate Revocation List (CRL) is empty or not in the required format.";
        public const string S_ERR_AVAILABLE_ONLY_WHEN_DOMAIN_LIST_CONTAINS_HOME_DOMAIN = "In order to set Remote Access there must be a home domain in the domain list.";
        public const string S_ERR_INVALID_AMT_USERNAME = "The username is invalid. The username must contain up to 16 7-bit ASCII characters, in the range of 33-126, excluding ':', ',', '<', '>', '&', and '\"' characters. The username can not be \"admin\" or begin with \"$\".";
        public const string S_ERR_EAC_MISSING_TEMPLATE = "EAC configuration data is invalid. Select a Certificate Template for server EAC.";
        public const string S_ERR_UP_TO_4_T_DOMAINS = "A maximum of 4 trusted domains can be selected.";
        public const string S_ERR_CANNOT_SET_EAC = "In order to set EAC there must be a 802.1x profile with FAST or PEAP protocol, for wired or wireless connections.";
        public const string S_ERR_UP_TO_3_CERTS = "The value of the following settings is limited to 3 different combinations per profile: 1. Certificate Authority. 2. Certificate Template. 3. Common Names (CN) in certificate subject name. Currently the profile contains more than 3 such combinations. To correct this, check the value of these settings in the following areas of the profile: 1. Management Presence Servers used for Remote Access 2. Transport Layer Security (TLS) 3. 802.1x Setups 4. End-Point Access Control (EAC)";
        public const string S_ERR_UP_TO_4_T_ROOT_CERTS = "Profile contains more than 4 unique Trusted Root Certificates. Trusted Root Certificates are part of the settings used in TLS (Mutual) and 802.1x setups.";
        public const string S_ERR_MUTUAL_TLS_CERT_MISSING = "TLS configuration data is invalid. Select a trusted root certificate for mutual TLS.";
        public const string S_ERR_SERVER_TLS_CERT_TEMPLATE_MISSING = "TLS configuration data is invalid. Select a certificate template for server TLS.";
        public const string S_ERR_GTC_IS_NOT_ALLOWED = "802.1x setup used for authentication in WiFi must not use EAP (GTC) protocol.";
        public const string S_ERR_INVALID_ACTIVE_POWER_STATES = "An invalid active power state was provided. Power state must be 0 (S0) or 5 (S5).";
        /// <summary>
        /// The three texts with numbered placeholders are format strings for string.Format. This
        /// one takes one argument, and the next two take four, {0} to {3}. Passing fewer arguments
        /// than the highest index plus one throws FormatException. For example, the range text
        /// filled with ("Timeout", 0, 65535, 70000) reads "The parameter Timeout is out of range.
        /// The value must be between 0 and 65535. The current value is 70000."
        /// </summary>
        public const string S_ERR_F_INVALID_IDLE_TIMEOUT = "The Idle Timeout {0} is invalid. Timeout must be between 0 and 65535 minutes and must be 0 when the chosen power state is S0.";
        public const string S_ERR_F_PARAM_OUT_OF_RANGE = "The parameter {0} is out of range. The value must be between {1} and {2}. The current value is {3}.";
        public const string S_ERR_F_BAD_PARAM_SIZE = "Invalid parameter size: The length of {0} must be between {1} and {2}. The current value is {3}.";
        public const string S_ERR_NO_CN = "The parameter first certificate CN is missing";
        public const string S_ERR_INVALID_TLS_SETTINGS = "The TLS authentication settings are invalid. If TLS is enabled (disabled) for network access, it must be enabled (disabled) for local access as well.";
        public const string S_ERR_NO_CERT_TEMPLATES = "Cannot retrieve certificate templates. Certificate templates are part of the settings used in TLS, 802.1x, EAC and CIRA setups.";
        /// <summary>
        /// GetErrorMessage returns this text for ERR_CANNOT_CREATE_CERT (130).
        /// </summary>
        public const string S_ERR_CANNOT_CREATE_CERT = "Cannot create certificate";
        
        #endregion //Error strings

        /// <summary>
        /// Maps a SQL Server error number to a return code through one switch. Consecutive case
        /// labels share a body, so several numbers collapse into one code. Every path assigns res,
        /// so the result is never ERR_UNKNOWN: unlisted numbers, including 0 and negatives, yield
        /// ERR_SQL_SERVER_ERROR (199). For example, 18456 matches the login group and returns
        /// ERR_LOGIN_FAILED_TO_SQL (254). Inputs and outputs share one int range but mean different
        /// things. Input 208 returns ERR_DB_INVALID_OBJECT, which is also 208, while input 400
        /// returns 202, not ERR_UNKNOWN_DB_VERSION.
        /// </summary>
        public static int GetSQLErrorCode(int number)
        {
            // This starting value is overwritten on every path, because the default branch also
            // assigns res.
            int res = ERR_UNKNOWN;
            switch (number)
            {
                // Both connection failures, 2 and 53, return ERR_SQL_SERVER_CONNECTION (200).
                case (2):// SQL Server does not exist or access denied.
                case (53):// A network-related or instance-specific error occurred while establishing a connection to SQL Server. The server was not found or was not accessible.
                    res = ERR_SQL_SERVER_CONNECTION;
                    break;
                case (207):// Invalid column name
                case (208):// sql object does not exist
                    res = ERR_DB_INVALID_OBJECT;
                    break;
                // The comments between the labels do not stop fall-through, so 262, 916, 5011 and
                // 15247 all reach ERR_NO_PERMISSIONS (248).
                case (262):// does not have permissions
                case (916):// The server principal is not able to access the database under the current security context.
                case (5011)://User does not have permission to alter database '%.*ls', the database does not exist, or the database is not in a state that allows access checks
                        // should be handled when using buddy service account in any action (e.g - alter and read)
                case (15247):// User does not have permission to perform this action.
                    res = ERR_NO_PERMISSIONS;
                    break;
                case (4060):// DB authentication
                    res = ERR_LOGIN_FAILED_TO_DB;
                    break;
                // The label for 5120 has no body of its own, so it shares the 15010 branch below
                // and returns 205.
                case(5120)://Unable to open the physical file
                    //occurs when using -FILENAME with not existing db in SQL server
                    //RCS returns ERR_DB_DOES_NOT_EXIST instead of ERR_DB_CANNOT_BE_OPENED when log-file is not exist
                case (15010): // DB does not exist
                    res = ERR_DB_DOES_NOT_EXIST;
                    break;
                // Here 400 is a SQL Server error number, unrelated to the return code 400. It and
                // 500, further down, both produce ERR_SQL_EXECUTE (202) from separate branches.
                case (400):// UDT is used before assembly was uploaded - SQL set is incorrect
                    res = ERR_SQL_EXECUTE;
                    break;
                // Number 401 gives ERR_UNAUTHORIZED_USER (250), which GetErrorMessage maps to the
                // not-authorized resource text.
                case (401):// Not authorized user -> create_authorized_user.sql  
                    res = ERR_UNAUTHORIZED_USER;
                    break;
                case (4064):// user default DB does not exist
                    res = ERR_CANNOT_OPEN_USER_DEFAULT_DB;
                    break;
                
                case (500):// collation does not exist
                    res = ERR_SQL_EXECUTE;
                    break;
                // The pipe, login-failed and untrusted-user errors all become 254, so the specific
                // reason is lost at this step.
                case (233):// no process is on other end of pipe.  
                case (18456):// Login failed for user  with specific error message in next line
                case (18452):// user not trusted, specified windows user was not created locally
                    res = ERR_LOGIN_FAILED_TO_SQL;
                    break;
                // Only these two password-policy numbers are mapped. Any other policy number goes
                // to the default, 199.
                case (15116):// Password using this policy can not include the name of the principal."
                case (15118):// Password using this policy must have at least one non-alphanumeric character
                    res = ERR_PASSWORD_NOT_COMPLEX_ENOUGH;
                    break;
                case (15401):// sql user not exists
                    res = ERR_SQL_USER_DOES_NOT_EXIST;
                    break;
                // Numbers 926, 927, 929 and 945 each give ERR_DB_CANNOT_BE_OPENED (207).
                case (926): // Database cannot be opened due to inaccessible files or insufficient memory or disk space
                case (927): //  The database <dbname> has not been recovered yet.) // DB is restoring
                case (929):// Skipping undo of incomplete logged operation in database %.*ls
                case (945):// database '%.*ls' cannot be opened due to inaccessible files or insufficient memory or disk space
                    res = ERR_DB_CANNOT_BE_OPENED;
                    break;
                // Number 1802 gives ERR_DB_CREATION_FILE (211).
                case (1802): // The current database object has an invalid owner. This was detected by the Resource Governor when it tried to determine if the object is a system object or a user object.
                    res = ERR_DB_CREATION_FILE;
                    break;
                case (18488): //The password for the login must be changed.
                    res = ERR_PASSWORD_MUST_CHANGE;
                    break;
                // Any number without a label, for example 9999, lands here and yields 199, which
                // GetErrorMessage maps to an empty string.
                default:
                    res = ERR_SQL_SERVER_ERROR;
                    break;
            }

            return res;
        }

        /// <summary>
        /// Returns the text for a return code. The switch returns as soon as a case matches, mostly
        /// with a Properties.Resources string and once with the S_ERR_CANNOT_CREATE_CERT constant,
        /// so no case needs a break. Codes with no case fall through to a band check: any value
        /// above 400 and up to ERR_DB_MAX_VERSION gets the not-supported-version text, and
        /// everything else gets an empty string. For example, 445 returns its own version text, 482
        /// has no case and returns the not-supported text, and 399 and 199 return an empty string.
        /// </summary>
        public static string GetErrorMessage(int errorCode)
        {
            // Case labels must be distinct constants. So ERR_DB_MAX_VERSION (521) could not be
            // added as a label beside ERR_DB_VERSION_12_1, and no alias could be added beside its
            // target.
            switch (errorCode)
            {
                case ERR_SUCCESS:
                    return Properties.Resources.Success_;
                case ERR_INVALID_PARAM:
                    return Properties.Resources.Invalid_parameter_;
                case ERR_INVALID_DB_NAME:
                    return Properties.Resources.Invalid_database_name_;
                case ERR_DIRECTORY_DOES_NOT_EXIST:
                    return Properties.Resources.Folder_does_not_exist_;
                case ERR_INVALID_COMMAND:
                    return Properties.Resources.Invalid_command_;
                case ERR_MISSING_MANDATORY_PARAM:
                    return Properties.Resources.Mandatory_information_is_missing_;
                case ERR_INVALID_SERVER_NAME:
                    return Properties.Resources.Database_server_name_is_invalid_;
                case ERR_INVALID_LOGIN:
                    return Properties.Resources.Invalid_Login_ID_;
                case ERR_INVALID_PARAM_LENGTH:
                    return Properties.Resources.Invalid_parameter_length_;
                case ERR_DUPLICATE_DATA:
                    return Properties.Resources.Duplicate_data_;
                case ERR_MISSING_VALUES:
                    return Properties.Resources.Missing_values_;
                case ERR_INVALID_PROFILES:
                    return Properties.Resources.Invalid_profiles_;

                // SQL files errors
                case ERR_SQL_FILE_DOES_NOT_EXIST:
                    return Properties.Resources.SQL_files_does_not_exist_;

                // SQL Erros
                case ERR_SQL_SERVER_CONNECTION:
                    return Properties.Resources.Could_not_connect_to_the_database_server_;
                case ERR_SQL_EXECUTE:
                    return Properties.Resources.Error_occurred_while_executing_command_;
                case ERR_CANNOT_OPEN_USER_DEFAULT_DB:
                    return Properties.Resources.Error_cannot_open_user_default_DB;
                case ERR_SQL_DB_CONNECTION:
                    return Properties.Resources.Could_not_connect_to_the_database_;
                case ERR_UNEXPECTED_QUERY_RESULT:
                    return Properties.Resources.Query_returned_unexpected_results_;
                case ERR_LOGIN_DOES_NOT_EXIST:
                    return Properties.Resources.RCSUserLoginNotFound;
                case ERR_DB_DOES_NOT_EXIST:
                    return Properties.Resources.Database_does_not_exist_;
                case ERR_DB_ALREADY_EXIST:
                    return Properties.Resources.Database_already_exists_;
                case ERR_DB_CREATION_FILE:
                    return Properties.Resources.Create_db_failed_file_creation_problem;
                case ERR_USER_DOES_NOT_EXIST:
                    return Properties.Resources.User_does_not_exist_;
                case ERR_SQL_USER_DOES_NOT_EXIST:
                    return Properties.Resources.SQL_user_does_not_exist_;
                case ERR_DB_CANNOT_BE_OPENED:
                    return Properties.Resources.Database_cannot_be_opened_;
                case ERR_PASSWORD_MUST_CHANGE:
                    return Properties.Resources.Password_must_be_changed;
                case ERR_DB_INVALID_OBJECT:
                    return Properties.Resources.Invalid_object_;
                case ERR_CANNOT_CREATE_CERT:
                    // This is the only case that returns a constant from this class instead of a
                    // resource lookup, so its text does not follow the resource culture.
                    return S_ERR_CANNOT_CREATE_CERT;
                case ERR_EMPTY_RESULTS:
                    return Properties.Resources.Data_was_not_found_;

                case ERR_USER_UNAUTHORISED_FOR_UPGRADE:
                    return Properties.Resources.Upgrade_user_unauthorised_upgrade;
                case ERR_UNAUTHORIZED_USER:
                    return Properties.Resources.User_is_not_authorized_;
                case ERR_LOGIN_FAILED_TO_DB:
                    return Properties.Resources.Database_login_failure__The_user_has_no_credentials_or_the_DB_does_not_exists_;
                case ERR_LOGIN_FAILED_TO_SQL:
                    return Properties.Resources.an_error_occurred_during_the_login_process_;
                case (ERR_PASSWORD_NOT_COMPLEX_ENOUGH):
                    return Properties.Resources.Password_is_not_complex_enough_;
                case (ERR_IMPERSONATION_LOGIN_FAILED):
                    return Properties.Resources.Impersonation_failed_;
                case (ERR_IMPERSONATION_TOKEN_FAILED):
                    return Properties.Resources.Impersonation_failed__bad_token__;
                case ERR_ENCRYPT_FAILED:
                    return Properties.Resources.File_Encryption_failed_;
                case ERR_UNKNOWN_SQL_VERSION:
                    return Properties.Resources.Database_version_could_not_be_identified_;
                case ERR_DB_IS_USED:
                    return Properties.Resources.SCS_Database_is_being_used_;

                case (ERR_UNKNOWN_DB_VERSION):
                    return Properties.Resources.SCS_version_could_not_be_identified_;
                // ERR_DIFFERENT_DB_VERSION is 401 and returns the same not-supported text that the
                // band check below gives to other codes in its range.
                case (ERR_DIFFERENT_DB_VERSION):
                    return Properties.Resources.SCS_version_is_not_supported_;
                case (ERR_DB_IS_CORRUPTED_UPGRADE):
                    return Properties.Resources.DB_is_cuorrupted_upgrade;
                case (ERR_DB_IS_ALREADY_UPGRADED):
                    return Properties.Resources.DB_is_upgraded;

                // Each version case returns a text naming that version. The order of cases does
                // not matter, which is why ERR_CANT_UPGRADE_DB_VERSION (707) can sit among them.
                case (ERR_DB_VERSION_3_0):
                    return Properties.Resources.SCS_database_version_is_3_0_;
                case (ERR_DB_VERSION_3_1):
                    return Properties.Resources.SCS_database_version_is_3_1_;
                case (ERR_DB_VERSION_3_2):
                    return Properties.Resources.SCS_database_version_is_3_2_;

                case (ERR_DB_VERSION_4_5):
                    return Properties.Resources.SCS_database_version_is_4_5_;
                case (ERR_DB_VERSION_5_0):
                    return Properties.Resources.SCS_database_version_is_5_0_;
                case (ERR_DB_VERSION_5_1):
                    return Properties.Resources.SCS_database_version_is_5_1_;
                case (ERR_DB_VERSION_5_2):
                    return Properties.Resources.SCS_database_version_is_5_2_;
                case (ERR_DB_VERSION_5_3):
                    return Properties.Resources.SCS_database_version_is_5_3_;
                case (ERR_DB_VERSION_5_4):
                    return Properties.Resources.SCS_database_version_is_5_4_;
                case (ERR_DB_VERSION_5_5):
                    return Properties.Resources.SCS_database_version_is_5_5_;
                case (ERR_DB_VERSION_6_0):
                    return Properties.Resources.SCS_database_version_is_6_0_;
                case (ERR_DB_VERSION_8_0):
                    return Properties.Resources.SCS_database_version_is_8_0_;
                case (ERR_DB_VERSION_8_1):
                    return Properties.Resources.SCS_database_version_is_8_1_;
                case (ERR_CANT_UPGRADE_DB_VERSION):
                    return Properties.Resources.Db_version_upgrade_is_unsupported;   
                
                case (ERR_DB_VERSION_9_0):
                    return Properties.Resources.SCS_database_version_is_9_0_;
                case (ERR_DB_VERSION_9_1):
                    return Properties.Resources.SCS_database_version_is_9_1_;
                case (ERR_DB_VERSION_10_0):
                    return Properties.Resources.SCS_database_version_is_10_0_;
                case (ERR_DB_VERSION_11_0):
                    return Properties.Resources.SCS_database_version_is_11_0_;
                case (ERR_DB_VERSION_11_1):
                    return Properties.Resources.SCS_database_version_is_11_1_;
                case (ERR_DB_VERSION_11_2):
                    return Properties.Resources.SCS_database_version_is_11_2_;
                case (ERR_DB_VERSION_11_3):
                    return Properties.Resources.SCS_database_version_is_11_3_;
                case (ERR_DB_VERSION_12_0):
                    return Properties.Resources.SCS_database_version_is_12_0_;
                case (ERR_DB_VERSION_12_1):
                    return Properties.Resources.SCS_database_version_is_12_1_;
                case (ERR_INVALID_FILE_PATH):
                    return Properties.Resources.Invalid_file_path_;
                case (ERR_STORAGE_KEY_FILE_ALREADY_EXIST):
                    return Properties.Resources.The_storage_key_file_already_exist_;
                case (ERR_STORAGE_KEY_FILE_CANNOT_BE_CHANGED_IN_UPGRADE):
                    return Properties.Resources.The_storage_key_file_already_cannot_be_changed_in_upgrade;
                case (ERR_MISSING_WRITE_PERMISSION_ON_FOLDER):
                    return Properties.Resources.Can_not_write_to_the_specified_folder__Check_the_folder_permissions_;

                case (ERR_NO_PERMISSIONS):
                    return Properties.Resources.The_user_does_not_have_permissions_to_perform_the_requested_operation;
                
                // Code 115 is handled here, apart from the other general codes above. That
                // placement is harmless, because matching does not depend on order.
                case (ERR_I_DISABLED_RCS_FLAG_IS_MISSING):
                    return Properties.Resources.rcs_is_disabled_flag_is_missing;
                

                // Unknown erorr
                case (ERR_UNKNOWN):
                    // Only ERR_UNKNOWN (1000), and so also its alias OTHER_ERROR, reaches this
                    // case.
                    return Properties.Resources.Unknown_error_occurred_;
            }

            // The strict greater-than excludes 400, which has its own case above, and the
            // less-or-equal keeps 521 inside the band. Only codes the switch missed reach this
            // check. For example, 404 or 482 get the not-supported text, while 399, 522 and 570
            // skip it.
            if ((errorCode > ERR_UNKNOWN_DB_VERSION) && (errorCode <= ERR_DB_MAX_VERSION))
                return Properties.Resources.SCS_version_is_not_supported_;

            // Codes outside the band with no case, such as -1, 99, 109, 199, 249, 259, 600 or 901,
            // get an empty string rather than null or the unknown-error text.
            return "";
        }
    }
}
