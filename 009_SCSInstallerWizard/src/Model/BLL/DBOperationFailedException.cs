using SCSInstallerWizard.Model.DAL;

namespace SCSInstallerWizard.Model.BLL
{
    using System;
    using System.Runtime.Serialization;

    /// <summary>
    /// Signals the failure of database checkin/checkout operation accurred.
    /// </summary>
    [Serializable]
    public class DBOperationFailedException : Exception
    {
        /// <summary>
        /// Creates the exception with a message and the inner database tool exception.
        /// </summary>
        public DBOperationFailedException(string message, DatabaseToolException inner) : base(message, inner) { }

        /// <summary>
        /// Standard serialization constructor for exceptions.
        /// </summary>
        /// <param name="info">Serialization info.</param>
        /// <param name="context">Serialization context.</param>
        protected DBOperationFailedException(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
        }
    }
}
