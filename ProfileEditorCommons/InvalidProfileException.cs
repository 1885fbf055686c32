using System;
using System.Runtime.Serialization;

namespace ProfileEditorCommons
{
    /// <summary>
    /// A plug-in's profile is not valid; the message says why.
    /// </summary>
    [Serializable]
    public class InvalidProfileException : Exception
    {
        public InvalidProfileException()
        {
        }

        public InvalidProfileException(string message) : base(message)
        {
        }

        protected InvalidProfileException(SerializationInfo info, StreamingContext context) : base(info, context)
        {
        }
    }
}
