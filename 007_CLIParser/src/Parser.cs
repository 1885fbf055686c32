using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;

namespace CLIParser
{
    /// <summary>
    /// Command Line Parser
    /// </summary>
    public class Parser
    {
        /// <summary>
        /// List of all commands that the CLI accepts/offers
        /// </summary>
        public List<CLICommand> Commands { get; set; }

        /// <summary>
        /// Active command
        /// </summary>
        public CLICommand Command { get; set; }

        /// <summary>
        /// Description, usually a line declaring what the CLI is about
        /// </summary>
        public string Description { get; set; }

        /// <summary>
        /// Constructor. Creates a new instance of the parser with the following parameters
        /// </summary>
        /// <param name="commands">List of all commands available for use with this CLI</param>
        /// <param name="description">Description of the CLI functionality</param>
        public Parser(List<CLICommand> commands, string description)
        {
            this.Description = description;
            this.Commands = commands;
        }

        /// <summary>
        /// Prints out the CLI's available commands
        /// </summary>
        public string Usage
        {
            get
            {
                // Placeholders: {2} is the newline and {3} a tab, giving a blank line, the
                // description, two newlines, then the Commands heading followed by a tab.
                var result = new StringBuilder(string.Format("{2}{0}{2}{2}{1}{3}", Description, Properties.Resources.Commands, Environment.NewLine, "\t"));

                foreach (var cmd in Commands)
                {
                    if (!cmd.InternalCommand)
                    {
                        result.Append(cmd.Name);
                        result.AppendLine();
                        // The tabs go before the next name, so every listed name after the first
                        // starts with two tabs and the last line holds only those tabs.
                        result.Append("\t\t");
                    }
                }

                result.AppendLine();
                result.AppendLine(Properties.Resources.For_specific_syntax__type_the_command_name_followed_by_____);

                return result.ToString();
            }
        }

        /// <summary>
        /// Parses the command line, validating command and loading parameters into command
        /// </summary>
        /// <param name="cmdLineArgs">A list of strings representing the command line values</param>
        public void Parse(string[] cmdLineArgs)
        {
            // An empty argument list is an error, not a help request.
            if (cmdLineArgs == null || cmdLineArgs.Length == 0)
            {
                throw new ParserException(Properties.Resources.MissingCommand, this.Usage);
            }
            else if (cmdLineArgs[0] == "/?")
            {
                // Special usage request
                Command = new CLICommand("Usage", Usage, null, null);
                return;
            }

            // Check if this is a valid command
            Command = this.Commands.FirstOrDefault(c => cmdLineArgs[0].ToLower().Equals(c.Name.ToLower()));

            if (Command == null)
                throw new ParserException(Properties.Resources.InvalidCommand + cmdLineArgs[0], Usage);

            try
            {
                // Everything after the command name is handed to AddValues, including positional
                // arguments.
                Command.AddValues(cmdLineArgs.Skip(1).ToArray());
            }
            catch (ParserUsageException ex)
            {
                Command = new CLICommand("Usage", ex.Usage, null, null);
            }
        }
    }
}
