namespace CLIParser
{
    /// <summary>
    /// Command line optional parameter
    /// </summary>
    public class CLIParameter
    {
        /// <summary>
        /// Param identifier
        /// </summary>
        public string Name { get; set; }

        /// <summary>
        /// Param value
        /// </summary>
        public string Value { get; set; }

        /// <summary>
        /// Optional: parameter detailed explanation. Can have multiple lines.
        /// </summary>
        public string Description { get; set; }

        /// <summary>
        /// If this parameter is mandatory or not (optional)
        /// </summary>
        public bool Mandatory { get; set; }

        /// <summary>
        /// If the parameter requires a value
        /// </summary>
        public bool ValueRequired { get; set; }

        /// <summary>
        /// Assembles the usage to display to the user when he requests help on available parameters
        /// </summary>
        public string Usage
        {
            get
            {
                // Description may be null; string.Format then renders an empty string after "Name:
                // ".
                return string.Format("{0}: {1}", Name, Description);
            }
        }

        /// <summary>
        /// Indicates if the parameter has value
        /// </summary>
        public bool HasValue
        {
            get
            {
                // An empty string still counts as a value, so a flag given without a value (stored
                // as "") makes this true.
                return Value != null;
            }
        }

        /// <summary>
        /// Checks if the parameter has a value and is non-empty
        /// </summary>
        public bool HasNonEmptyValue
        {
            // False for both null and "", so a bare flag is reported as not having a value.
            get { return !string.IsNullOrEmpty(this.Value); }
        }
    }
}
