using System;

namespace Gui.Utils.errors
{
    /// <summary>
    /// Carries only a message. No constructor takes an inner exception.
    /// </summary>
    public class TextParsingException : Exception 
    {
        public TextParsingException(string message)
            : base(message)
        {
        }
    }
    
}
