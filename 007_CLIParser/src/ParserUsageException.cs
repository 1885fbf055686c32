namespace CLIParser
{
    /// <summary>
    /// Throw when parser must show usage
    /// </summary>
    public class ParserUsageException : ParserException
    {
        /// <summary>
        /// Parser throws this exception when he must just show the command line usage
        /// </summary>
        /// <param name="usage">Usage text</param>
        public ParserUsageException(string usage) { this.Usage = usage; }
    }
}
