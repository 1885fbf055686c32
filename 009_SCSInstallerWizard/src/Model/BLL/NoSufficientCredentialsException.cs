using SCSInstallerWizard.Model.DAL;

namespace SCSInstallerWizard.Model.BLL
{
    using System;
    using System.Runtime.Serialization;
    using SCSInstallerWizard.Properties;

    /// <summary>
    /// The exception to describe the event in which the storage user does not have sufficient DB privileges to complete the operation.
    /// </summary>
    [Serializable]
    public class NoSufficientCredentialsException : Exception
    {
        /// <summary>
        /// Creates the exception with the inner database tool exception.
        /// </summary>
        public NoSufficientCredentialsException(DatabaseToolException inner)
            : base(Resources.Failed_to_add_the_RCS_user_to_the_database, inner)
        {
        }

        /// <summary>
        /// Standard serialization constructor for exceptions.
        /// </summary>
        /// <param name="info">Serialization info.</param>
        /// <param name="context">Serialization context.</param>
        protected NoSufficientCredentialsException(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
        }
    }
}
