/*
 * An exception that carries a caption string alongside its base message.
 */
using System;

namespace Gui.Utils
{

    class MessageableException : Exception
    {
        public string Caption { set; get; }

        public MessageableException(string message, string caption) : base(message)
        {
            Caption = caption;
        }
    }

}
