using System;
using System.Collections.Generic;
using CLIParser;
using DBToolErrors;
using DatabaseUtils.Properties;

namespace DatabaseUtils
{
    /// <summary>
    /// Parses the tool's command line over its commands. Status is 0 when Command is ready to run on
    /// ConnParams, -1 when only the usage was asked for and printed, else the return code of the
    /// error, whose text is printed with the usage.
    /// </summary>
    public class CmdLineParams
    {
        public int Status { get; private set; }
        public ConnectionParams ConnParams { get; private set; }
        public DBCommand Command { get; private set; }

        public CmdLineParams(string[] args)
        {
            List<CLICommand> commands = new List<CLICommand>
            {
                new CreateDBCommand(),
                new DeleteDBCommand(),
                new AddUserCommand(),
                new RemoveUserCommand(),
                new UpgradeDBCommand(),
                new CheckUserCredentialsCommand(),
                new CheckDBConnectionCommand(),
                new CreateKeyCommand()
            };
            Parser parser = new Parser(commands, Resources.Database_tool_description);

            try
            {
                parser.Parse(args);
            }
            catch (ParserException ex)
            {
                Logging.LogError(ex.Message);
                Console.WriteLine(ex.Usage);
                Status = parser.Command == null ? ReturnCodes.ERR_INVALID_COMMAND : ReturnCodes.ERR_INVALID_PARAM;
                return;
            }

            Command = parser.Command as DBCommand;
            if (Command == null)
            {
                // "/?" alone or after a command
                Console.WriteLine(parser.Command.Description);
                Status = -1;
                return;
            }

            try
            {
                Command.Validate();
            }
            catch (SCSException ex)
            {
                Logging.LogError(ex.Message);
                Console.WriteLine(Command.Usage);
                Status = ex.Error;
                return;
            }
            ConnParams = Command.GetConnectionParams();
        }
    }
}
