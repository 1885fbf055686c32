/*
 * Exception carrying a numeric code beside the message. DBToolAccessor sets it to the tool's exit
 * code, to -1 when the tool could not be run, or to 109 when the SQL Native Client check fails.
 */
using System;
using System.Runtime.Serialization;

namespace SCSInstallerWizard.Model.DAL
{
    [Serializable]
    public class DatabaseToolException : Exception
    {
        public DatabaseToolException()
        {
        }

        public DatabaseToolException(int error, string message)
            : base(message)
        {
            ErrorNumber = error;
        }

        public DatabaseToolException(int error, string message, Exception inner)
            : base(message, inner)
        {
            ErrorNumber = error;
        }
        protected DatabaseToolException(SerializationInfo info, StreamingContext context)
            : base(info, context)
        { }
        public int ErrorNumber { get; set; }
    }
}
