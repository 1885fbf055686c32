using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;

namespace CLIParser
{
    /// <summary>
    /// A single command available to type from the command line. It has a name, a list of parameters and a description.
    /// </summary>
    public class CLICommand
    {
        /// <summary>
        /// Command name
        /// </summary>
        public string Name { get; set; }

        /// <summary>
        /// List of all possible parameters for this command
        /// </summary>
        public Dictionary<string, CLIParameter> Parameters { get; set; }

        /// <summary>
        /// Description, used to explain the behavior of this particular command
        /// </summary>
        public string Description { get; set; }

        /// <summary>
        /// Syntax, used to explain the syntax of this particular command
        /// </summary>
        public string Syntax { get; set; }

        /// <summary>
        /// Usage example
        /// </summary>
        public string Example { get; set; }

        /// <summary>
        /// Internal commands are for internal use only within the Wizard code
        /// </summary>
        public bool InternalCommand { get; set; }

        /// <summary>
        /// Code implementation
        /// </summary>
        public Action Implementation { get; set; }

        /// <summary>
        /// Boolean that reflects of the command object allow positional arguments
        /// </summary>
        public bool AcceptsPositionalArguments { get; set; }

        /// <summary>
        /// Positional arguments list passed with the command
        /// </summary>
        public List<string> Arguments { get; set; }

        /// <summary>
        /// Constructor. Creates a new instance of the Command object, with the following parameters
        /// </summary>
        /// <param name="name">The command name</param>
        /// <param name="description">A description of what this command does</param>
        /// <param name="syntax">Syntax for the command</param>
        /// <param name="parameters">List of all possible parameters for this command</param>
        /// <param name="internalCmd">True if command is internal only</param>
        public CLICommand(string name, string description, string syntax, IEnumerable<CLIParameter> parameters, bool internalCmd = false, bool caseSensitiveNames = false)
        {
            Name = name;
            Description = description;
            Syntax = syntax;
            InternalCommand = internalCmd;
            // The dictionary comparer decides how typed parameter names match: culture-aware
            // ignore-case by default, exact invariant comparison when caseSensitiveNames is true.
            // A duplicate parameter name makes the Add below throw ArgumentException.
            Parameters = new Dictionary<string, CLIParameter>(caseSensitiveNames ? StringComparer.InvariantCulture : StringComparer.CurrentCultureIgnoreCase);

            if (parameters != null)
                foreach (var item in parameters) Parameters.Add(item.Name, item);
        }

        /// <summary>
        /// Usage text for the command: includes command description, syntax and parameters with help on how to use the command
        /// </summary>
        public string Usage
        {
            get
            {
                var result = new StringBuilder();

                result.AppendLine(string.Format("{0}: {1}", Properties.Resources.CommandName, Name));
                result.AppendLine();

                // Description
                if (!string.IsNullOrEmpty(Description))
                {
                    result.AppendLine(Description);
                    result.AppendLine();
                }

                // Syntax
                if (!string.IsNullOrEmpty(Syntax))
                {
                    result.Append(string.Format("{0}:  ", Properties.Resources.Syntax));
                    result.Append(this.Syntax);
                    result.AppendLine();
                    result.AppendLine();
                }

                // Parameters
                if (Parameters != null)
                {
                    // The Parameters header is written even when the command has no parameters,
                    // because the constructor always creates the dictionary.
                    result.AppendLine(Properties.Resources.Parameters);
                    result.AppendLine();

                    foreach (var item in this.Parameters.Values)
                    {
                        result.AppendLine("  " + item.Usage);
                    }
                }

                return result.ToString();
            }
        }

        /// <summary>
        /// Adds parameters and values to the command
        /// </summary>
        /// <param name="arguments">List of arguments and values passed in the command line, everything after the command name</param>
        public void AddValues(string[] arguments)
        {
            Arguments = new List<string>();
            // Tokens are consumed in order, so a parameter that needs a value can take the next
            // token from the queue.
            Queue<string> queue = new Queue<string>(arguments);

            while (queue.Count > 0)
            {
                // Splits on the first '=' only, so "/Path=a=b" gives name "/Path" and value "a=b".
                var arg = queue.Dequeue().Split(new char[] { '=' }, 2);

                // Help is only recognised as a bare "/?" token; it stops parsing and lets Parser
                // show this command's usage.
                if (arg[0] == "/?")
                {
                    throw new ParserUsageException(Usage);
                }

                // Check if a CLIParameter was defined before adding values 
                if (Parameters.ContainsKey(arg[0]))
                {
                    var param = Parameters[arg[0]];

                    // the following uses the new two-language syntax (“/Param Value”). The old /Param=Value syntax still works for backward compatibility.
                    if (arg.Length < 2 && param.ValueRequired)
                    {
                        // A required value with no tokens left is reported as a usage request, not
                        // as a ParserException.
                        if (queue.Count < 1)
                            throw new ParserUsageException(Usage);

                        arg = new string[] { arg[0], queue.Dequeue() };
                    }

                    // A flag given without a value becomes "" rather than null, so it counts as
                    // supplied for the mandatory check below.
                    param.Value = arg.Length > 1 ? arg[1] : "";
                }
                else if (AcceptsPositionalArguments && arg.Length < 2)
                {
                    // if not a defined parameter, check if command accepts positional arguments after passing all the defined parameters
                    Arguments.Add(arg[0]);
                }
                else
                {
                    throw new ParserException(Properties.Resources.InvalidParam + arg[0], Usage);
                }
            }

            // Checks if missing mandatory parameters
            var notFound = Parameters.Values.FirstOrDefault(p => p.Value == null && p.Mandatory);
            if (notFound != null)
                throw new ParserException(Properties.Resources.MissingMandatoryParam + notFound.Name, Usage);
        }
    }
}
