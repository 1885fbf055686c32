namespace CLIParser
{
    /// <summary>
    /// Parser exception, thrown when there is a problem validating parameters or command
    /// </summary>
    public class ParserException : System.Exception
    {
        /// <summary>
        /// Constructor of the exception
        /// </summary>
        public ParserException() { }

        /// <summary>
        /// Constructor of the exception
        /// </summary>
        /// <param name="message">The message to display to the user</param>
        /// <param name="usage">The help on how to use the command/parameters</param>
        public ParserException(string message, string usage) : base(message) { this.Usage = usage; }

        /// <summary>
        /// Constructor of the exception
        /// </summary>
        /// <param name="message">The message to display to the user</param>
        /// <param name="usage">The help on how to use the command/parameters</param>
        /// <param name="innerException">Internal exception data</param>
        public ParserException(string message, string usage, System.Exception innerException) : base(message, innerException) { this.Usage = usage; }

        /// <summary>
        /// Help text on how to use the command/parameters
        /// </summary>
        public string Usage { get; set; }
    }
}
