/*
 * Defines the exception family for database failures. SCSException carries an integer Error code,
 * and its message comes from ReturnCodes.GetErrorMessage unless a caller supplies one. Each
 * subclass fixes one numeric code. The protected SerializationInfo constructors let the types be
 * rebuilt when deserialized.
 */
using System;
using System.Runtime.Serialization;
using DBToolErrors;

namespace DatabaseUtils
{
    [Serializable]
    public class SCSException : Exception
    {
        /// <summary>
        /// These constants alias ReturnCodes values under this class's names, so callers can write
        /// SCSException.ERR_SQL_EXCEPTION when using the int constructors.
        /// </summary>
        public const int ERR_SQL_EXCEPTION = ReturnCodes.ERR_SQL_SERVER_ERROR;
        public const int ERR_UNSUPPORTED_SQL = ReturnCodes.ERR_UNKNOWN_SQL_VERSION;
        public const int ERR_UNKNOWN_DB_VERSION = ReturnCodes.ERR_UNKNOWN_DB_VERSION;
        public const int ERR_UNEXPECTED = ReturnCodes.ERR_UNKNOWN;
        public const int ERR_INVALID_OBJECT_NAME = ReturnCodes.ERR_DB_INVALID_OBJECT;
        public const int INCOMPATIBLE_DATABASE_VERSION = ReturnCodes.ERR_CANT_UPGRADE_DB_VERSION;
        public const int ERR_ACTIVE_SERVERS_ON_DB = ReturnCodes.ERR_DB_IS_USED;
        public const int ERR_DB_ALREADY_EXIST = ReturnCodes.ERR_DB_ALREADY_EXIST;
        public const int ERR_PROFILE_VALIDATION_FAILED = ReturnCodes.ERR_INVALID_PROFILES;
        public const int ERR_SCS_UPGRADE_CAN_NOT_BE_DONE = ReturnCodes.ERR_DB_IS_CORRUPTED_UPGRADE;
        public const int ERR_SCS_UPGRADE_IN_PROGRESS = ReturnCodes.ERR_UPGRADE_IS_BLOCKED;
        /// <summary>
        /// What CheckLoginPermissions throws for a login with full rights.
        /// </summary>
        public const int ERR_ACCESS_SCS_DB = ReturnCodes.ERR_FULL_AUTHORIZED_USER;
        public const int ERR_ACCESS_UPGRADE_DB_VERSION = ReturnCodes.ERR_USER_UNAUTHORISED_FOR_UPGRADE;

        /// <summary>
        /// This constructor leaves Error at 0 and uses the default Exception message.
        /// </summary>
        public SCSException()
        {

        }

        public SCSException(int error)
            : base(ReturnCodes.GetErrorMessage(error))
        {
            Error = error;
        }

        /// <summary>
        /// A null or empty message falls back to the code's ReturnCodes text, and sqlError is then
        /// ignored. Otherwise a nonzero sqlError is appended: message "Login failed" with sqlError
        /// 1234 becomes "Login failed (SQL error code: 1234)".
        /// </summary>
        public SCSException(int error, string message, int sqlError = 0) 
            : base(
                    string.IsNullOrEmpty(message) 
                        ? ReturnCodes.GetErrorMessage(error) 
                        : message+(sqlError != 0 ? string.Format(" (SQL error code: {0})", sqlError) : "")
            )
        {
            Error = error;
        }

        /// <summary>
        /// This constructor follows the same message rules as the one above and also stores inner
        /// as InnerException.
        /// </summary>
        public SCSException(int error, string message, Exception inner, int sqlError = 0)
            : base(
                    string.IsNullOrEmpty(message) 
                        ? ReturnCodes.GetErrorMessage(error) 
                        : message + (sqlError != 0 ? string.Format(" (SQL error code: {0})", sqlError) : ""), inner
            )
        {
            Error = error;
        }

        /// <summary>
        /// Constructor needed for serialization 
        /// when exception propagates from a remoting server to the client. 
        /// </summary>
        /// <param name="info"></param>
        /// <param name="context"></param>
        protected SCSException(SerializationInfo info, StreamingContext context) : base(info, context)
        {
        }
        /// <summary>
        /// The int-taking constructors set this code. It stays 0 after the parameterless
        /// constructor and after deserialization, since nothing restores it from SerializationInfo.
        /// </summary>
        public int Error { get; set; }

    }

    /// <summary>
    /// Each subclass below passes a fixed number to SCSException(int), so both its Error and its
    /// message come from ReturnCodes for that number. SqlUtils.ExecuteSQLGetInt throws this type
    /// when a scalar is null or is neither an int nor a string.
    /// </summary>
    [Serializable]
    public class UnexpectedQueryResultException : SCSException
    {
        public UnexpectedQueryResultException()
            : base(203)
        {

        }

        protected UnexpectedQueryResultException(SerializationInfo info, StreamingContext context) : base(info, context)
        {
        }
    }

    /// <summary>
    /// Has fixed code 204 and, unlike UnexpectedQueryResultException, carries no Serializable
    /// attribute.
    /// </summary>
    public class LoginDoesntExistException : SCSException
    {
        public LoginDoesntExistException()
            : base(204)
        {
            
        }

        protected LoginDoesntExistException(SerializationInfo info, StreamingContext context) : base(info, context)
        {
        }
    }

    /// <summary>
    /// Has fixed code 350.
    /// </summary>
    public class DBInUseException : SCSException
    {
        public DBInUseException()
            : base(350)
        {
        }

        protected DBInUseException(SerializationInfo info, StreamingContext context) : base(info, context)
        {
        }
    }


    /// <summary>
    /// Has fixed code 209.
    /// </summary>
    public class EmptyResultsException : SCSException
    {
        public EmptyResultsException()
            : base(209)
        {
        }

        protected EmptyResultsException(SerializationInfo info, StreamingContext context) : base(info, context)
        {
        }
    }

    /// <summary>
    /// Has fixed code 205.
    /// </summary>
    public class DBDoesntExistException : SCSException
    {
        public DBDoesntExistException()
            : base(205)
        {
        }

        protected DBDoesntExistException(SerializationInfo info, StreamingContext context) : base(info, context)
        {
        }
    }
}
