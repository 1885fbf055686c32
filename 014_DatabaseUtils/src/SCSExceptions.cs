using System;
using System.Runtime.Serialization;
using DBToolErrors;

namespace DatabaseUtils
{
    [Serializable]
    public class SCSException : Exception
    {
        public SCSException()
        {

        }

        /// <summary>
        /// Message comes from the return-code table, so the code alone is enough to report a
        /// failure.
        /// </summary>
        public SCSException(int error)
            : base(ReturnCodes.GetErrorMessage(error))
        {
            Error = error;
        }

        /// <summary>
        /// An empty message falls back to the table text; a given message gets the SQL error number
        /// appended only when it is nonzero.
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
        /// Same message rules as the overload above, but keeps the original exception as the inner
        /// one.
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
        /// Numeric code that callers can use as the process exit code.
        /// </summary>
        public int Error { get; set; }

    }

    [Serializable]
    public class UnexpectedQueryResultException : SCSException
    {
        /// <summary>
        /// Code 203 is used when a scalar query returns null or a value that is neither int nor
        /// string.
        /// </summary>
        public UnexpectedQueryResultException()
            : base(203)
        {

        }

        protected UnexpectedQueryResultException(SerializationInfo info, StreamingContext context) : base(info, context)
        {
        }
    }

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
