using System.Collections.Generic;
using CLIParser;
using DBToolErrors;
using Xunit;

namespace SCS.Tests
{
    /// <summary>
    /// The command-line parser (007) and the return codes (003) that the command-line tools rest on.
    /// </summary>
    public class ParserAndReturnCodesTests
    {
        private static Parser NewParser()
        {
            var create = new CLICommand("CreateDB", "Creates a database", "CreateDB DBServer= DBName=", new[]
            {
                new CLIParameter { Name = "DBServer", Mandatory = true, ValueRequired = true },
                new CLIParameter { Name = "DBName", Mandatory = false, ValueRequired = true },
                new CLIParameter { Name = "/Silent" }
            });
            return new Parser(new List<CLICommand> { create }, "Test tool");
        }

        [Fact]
        public void ParserMatchesTheCommandAndReadsBothParameterForms()
        {
            var parser = NewParser();

            parser.Parse(new[] { "createdb", "dbserver=srv1", "DBName", "db1", "/Silent" });

            Assert.Equal("CreateDB", parser.Command.Name);
            Assert.Equal("srv1", parser.Command.Parameters["DBServer"].Value);
            Assert.Equal("db1", parser.Command.Parameters["DBName"].Value);
            Assert.True(parser.Command.Parameters["/Silent"].HasValue);
            Assert.False(parser.Command.Parameters["/Silent"].HasNonEmptyValue);
        }

        [Fact]
        public void ParserRejectsUnknownCommandsAndParametersAndMissingMandatoryOnes()
        {
            var unknownCommand = Assert.Throws<ParserException>(() => NewParser().Parse(new[] { "DropDB" }));
            Assert.Contains("DropDB", unknownCommand.Message);
            Assert.Contains("CreateDB", unknownCommand.Usage);

            var unknownParameter = Assert.Throws<ParserException>(() => NewParser().Parse(new[] { "CreateDB", "DBServer=s", "Port=1" }));
            Assert.Contains("Port", unknownParameter.Message);

            var missing = Assert.Throws<ParserException>(() => NewParser().Parse(new[] { "CreateDB", "DBName=d" }));
            Assert.Contains("DBServer", missing.Message);

            Assert.Throws<ParserException>(() => NewParser().Parse(new string[0]));
        }

        [Fact]
        public void ParserAnswersUsageRequests()
        {
            var parser = NewParser();
            parser.Parse(new[] { "/?" });
            Assert.Equal("Usage", parser.Command.Name);
            Assert.Contains("CreateDB", parser.Command.Description);

            parser.Parse(new[] { "CreateDB", "/?" });
            Assert.Equal("Usage", parser.Command.Name);
            Assert.Contains("CreateDB DBServer= DBName=", parser.Command.Description);

            // a parameter that needs a value and has none left shows the command's usage
            parser.Parse(new[] { "CreateDB", "DBServer" });
            Assert.Equal("Usage", parser.Command.Name);
        }

        [Fact]
        public void SqlErrorNumbersMapToReturnCodes()
        {
            Assert.Equal(ReturnCodes.ERR_LOGIN_FAILED_TO_SQL, ReturnCodes.GetSQLErrorCode(18456));
            Assert.Equal(ReturnCodes.ERR_SQL_SERVER_ERROR, ReturnCodes.GetSQLErrorCode(12345));
        }
    }
}
