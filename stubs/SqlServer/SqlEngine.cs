// Stand-in for SQL Server: reads the T-SQL statement forms that the database tools and their
// scripts send, and runs them on the in-memory state. Any other form is a syntax error.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;

namespace SqlServerStandIn
{
    /// <summary>
    /// What a statement sends back: a result set, a row count, or an error.
    /// </summary>
    internal class ResultSet
    {
        public readonly List<string> Names = new List<string>();
        public readonly List<bool> IsInt = new List<bool>();
        public readonly List<object[]> Rows = new List<object[]>();
    }

    internal class Outcome
    {
        public ResultSet Result;
        public long? RowCount;
        public SqlError Error;
        public string NewDatabase;
    }

    /// <summary>
    /// The session's side of a batch: who runs it, in which database, with which parameters.
    /// </summary>
    internal class ExecutionContext
    {
        public Server Server;
        public Login Login;
        public string Database;
        public Dictionary<string, object> Parameters = new Dictionary<string, object>(StringComparer.OrdinalIgnoreCase);
        public readonly List<Outcome> Outcomes = new List<Outcome>();
        public List<TdsSession> Sessions;

        public Database CurrentDatabase
        {
            get { return Server.GetDatabase(Database); }
        }
    }

    internal class Token
    {
        public string Text;       // identifier or keyword as written, without brackets
        public bool Quoted;       // a [bracketed] identifier
        public bool IsString;
        public bool IsNumber;
        public bool IsSymbol;

        public bool Is(string word)
        {
            return !Quoted && !IsString && string.Equals(Text, word, StringComparison.OrdinalIgnoreCase);
        }

        public override string ToString()
        {
            return Text;
        }
    }

    internal delegate object Expr(object[] row, Func<string, int> column, ExecutionContext ctx);

    internal class SqlEngine
    {
        private readonly List<Token> tokens;
        private int pos;

        private SqlEngine(string sql)
        {
            tokens = Tokenize(sql);
        }

        /// <summary>
        /// Runs a batch. A batch that doesn't parse runs nothing and answers error 102; an error of a
        /// statement ends that statement and the batch goes on, as on SQL Server.
        /// </summary>
        public static void Execute(string sql, ExecutionContext ctx)
        {
            List<Action<ExecutionContext>> statements;
            try
            {
                SqlEngine parser = new SqlEngine(sql);
                statements = parser.ParseBatch();
            }
            catch (SqlError error)
            {
                ctx.Outcomes.Add(new Outcome { Error = error });
                return;
            }

            foreach (Action<ExecutionContext> statement in statements)
            {
                try
                {
                    lock (ctx.Server.Lock)
                    {
                        statement(ctx);
                    }
                }
                catch (SqlError error)
                {
                    ctx.Outcomes.Add(new Outcome { Error = error });
                }
            }
        }

        #region Tokens

        private static List<Token> Tokenize(string sql)
        {
            List<Token> list = new List<Token>();
            int i = 0;
            while (i < sql.Length)
            {
                char c = sql[i];
                if (char.IsWhiteSpace(c))
                {
                    i++;
                }
                else if (c == '-' && i + 1 < sql.Length && sql[i + 1] == '-')
                {
                    while (i < sql.Length && sql[i] != '\n') i++;
                }
                else if (c == '/' && i + 1 < sql.Length && sql[i + 1] == '*')
                {
                    int end = sql.IndexOf("*/", i + 2, StringComparison.Ordinal);
                    i = end < 0 ? sql.Length : end + 2;
                }
                else if (c == '[')
                {
                    StringBuilder text = new StringBuilder();
                    i++;
                    while (i < sql.Length && !(sql[i] == ']' && (i + 1 >= sql.Length || sql[i + 1] != ']')))
                    {
                        if (sql[i] == ']') i++;
                        text.Append(sql[i++]);
                    }
                    i++;
                    list.Add(new Token { Text = text.ToString(), Quoted = true });
                }
                else if (c == '\'' || ((c == 'N' || c == 'n') && i + 1 < sql.Length && sql[i + 1] == '\''))
                {
                    if (c != '\'') i++;
                    StringBuilder text = new StringBuilder();
                    i++;
                    while (true)
                    {
                        if (i >= sql.Length)
                            throw new SqlError(105, "Unclosed quotation mark after the character string '" + text + "'.", 15);
                        if (sql[i] == '\'')
                        {
                            if (i + 1 < sql.Length && sql[i + 1] == '\'')
                            {
                                text.Append('\'');
                                i += 2;
                                continue;
                            }
                            i++;
                            break;
                        }
                        text.Append(sql[i++]);
                    }
                    list.Add(new Token { Text = text.ToString(), IsString = true });
                }
                else if (char.IsDigit(c))
                {
                    int start = i;
                    while (i < sql.Length && char.IsDigit(sql[i])) i++;
                    list.Add(new Token { Text = sql.Substring(start, i - start), IsNumber = true });
                }
                else if (char.IsLetter(c) || c == '_' || c == '@' || c == '#')
                {
                    int start = i;
                    while (i < sql.Length && (char.IsLetterOrDigit(sql[i]) || sql[i] == '_' || sql[i] == '@' || sql[i] == '#' || sql[i] == '$')) i++;
                    list.Add(new Token { Text = sql.Substring(start, i - start) });
                }
                else
                {
                    string two = i + 1 < sql.Length ? sql.Substring(i, 2) : null;
                    if (two == "<>" || two == "!=" || two == "<=" || two == ">=")
                    {
                        list.Add(new Token { Text = two, IsSymbol = true });
                        i += 2;
                    }
                    else
                    {
                        list.Add(new Token { Text = c.ToString(), IsSymbol = true });
                        i++;
                    }
                }
            }
            return list;
        }

        private Token Peek(int ahead = 0)
        {
            return pos + ahead < tokens.Count ? tokens[pos + ahead] : null;
        }

        private bool AtEnd
        {
            get { return pos >= tokens.Count; }
        }

        private Token Next()
        {
            if (AtEnd)
                throw Syntax("end of the batch");
            return tokens[pos++];
        }

        private bool Accept(string word)
        {
            Token token = Peek();
            if (token != null && (token.Is(word) || (token.IsSymbol && token.Text == word)))
            {
                pos++;
                return true;
            }
            return false;
        }

        private void Expect(string word)
        {
            if (!Accept(word))
                throw Syntax(AtEnd ? "end of the batch" : Peek().Text);
        }

        private static SqlError Syntax(string near)
        {
            return new SqlError(102, "Incorrect syntax near '" + near + "'.", 15);
        }

        private string Name()
        {
            Token token = Next();
            if (token.IsString || token.IsNumber || token.IsSymbol)
                throw Syntax(token.Text);
            return token.Text;
        }

        /// <summary>
        /// A possibly qualified object name ("[master].[dbo].[t]", "sys.databases"): its parts.
        /// </summary>
        private List<string> QualifiedName()
        {
            List<string> parts = new List<string> { Name() };
            while (Peek() != null && Peek().IsSymbol && Peek().Text == ".")
            {
                pos++;
                parts.Add(Name());
            }
            return parts;
        }

        private string StringOrName()
        {
            Token token = Next();
            if (token.IsNumber || token.IsSymbol)
                throw Syntax(token.Text);
            return token.Text;
        }

        #endregion

        #region Statements

        private List<Action<ExecutionContext>> ParseBatch()
        {
            List<Action<ExecutionContext>> statements = new List<Action<ExecutionContext>>();
            while (!AtEnd)
            {
                if (Accept(";"))
                    continue;
                statements.Add(ParseStatement());
            }
            return statements;
        }

        private Action<ExecutionContext> ParseStatement()
        {
            Token token = Next();
            if (token.Is("USE"))
            {
                string name = Name();
                return ctx =>
                {
                    Database database = ctx.Server.GetDatabase(name);
                    CheckAccess(ctx, database);
                    ctx.Database = database.Name;
                    ctx.Outcomes.Add(new Outcome { NewDatabase = database.Name });
                };
            }
            if (token.Is("SELECT"))
            {
                Func<ExecutionContext, ResultSet> select = ParseSelect();
                return ctx => ctx.Outcomes.Add(new Outcome { Result = select(ctx) });
            }
            if (token.Is("CREATE"))
                return ParseCreate();
            if (token.Is("DROP"))
                return ParseDrop();
            if (token.Is("ALTER"))
                return ParseAlterDatabase();
            if (token.Is("INSERT"))
                return ParseInsert();
            if (token.Is("UPDATE"))
                return ParseUpdate();
            if (token.Is("DELETE"))
                return ParseDelete();
            if (token.Is("IF"))
                return ParseIf();
            if (token.Is("BEGIN"))
            {
                List<Action<ExecutionContext>> block = new List<Action<ExecutionContext>>();
                while (!Accept("END"))
                {
                    if (!Accept(";"))
                        block.Add(ParseStatement());
                }
                return ctx => block.ForEach(statement => statement(ctx));
            }
            if (token.Is("EXEC") || token.Is("EXECUTE"))
                return ParseExec();
            if (token.Is("GRANT"))
                return ParseGrant();
            if (token.Is("KILL"))
            {
                Token spid = Next();
                return ctx =>
                {
                    int id = int.Parse(spid.Text, CultureInfo.InvariantCulture);
                    if (!ctx.Login.Is("processadmin"))
                        throw new SqlError(6102, "User does not have permission to use the KILL statement.", 14);
                    TdsSession session = ctx.Sessions.FirstOrDefault(s => s.SessionId == id);
                    if (session == null)
                        throw new SqlError(6106, "Process ID " + id + " is not an active process ID.");
                    session.Kill();
                };
            }
            if (token.Is("sp_who"))
                return ParseProcedure("sp_who");
            throw Syntax(token.Text);
        }

        private Action<ExecutionContext> ParseCreate()
        {
            if (Accept("DATABASE"))
            {
                string name = Name();
                return ctx =>
                {
                    if (!ctx.Login.Is("dbcreator"))
                        throw new SqlError(262, "CREATE DATABASE permission denied in database 'master'.", 14);
                    if (ctx.Server.Databases.ContainsKey(name))
                        throw new SqlError(1801, "Database '" + name + "' already exists. Choose a different database name.");
                    ctx.Server.AddDatabase(name, ctx.Login.Name);
                };
            }
            if (Accept("LOGIN"))
            {
                string name = Name();
                bool windows = false;
                string password = null;
                string defaultDatabase = "master";
                if (Accept("FROM"))
                {
                    Expect("WINDOWS");
                    windows = true;
                }
                else
                {
                    Expect("WITH");
                    do
                    {
                        string option = Name();
                        Expect("=");
                        string value = StringOrName();
                        if (option.Equals("PASSWORD", StringComparison.OrdinalIgnoreCase))
                            password = value;
                        else if (option.Equals("DEFAULT_DATABASE", StringComparison.OrdinalIgnoreCase))
                            defaultDatabase = value;
                    } while (Accept(","));
                }
                return ctx =>
                {
                    if (!ctx.Login.Is("securityadmin"))
                        throw new SqlError(15247, "User does not have permission to perform this action.");
                    if (ctx.Server.Logins.ContainsKey(name))
                        throw new SqlError(15025, "The server principal '" + name + "' already exists.");
                    if (windows && !name.Contains("\\"))
                        throw new SqlError(15401, "Windows NT user or group '" + name + "' not found. Check the name again.");
                    ctx.Server.Logins.Add(name, new Login { Name = name, Password = password, IsWindows = windows, DefaultDatabase = defaultDatabase });
                };
            }
            if (Accept("USER"))
            {
                string name = Name();
                string login = name;
                if (Accept("FOR") || Accept("FROM"))
                {
                    Expect("LOGIN");
                    login = Name();
                }
                return ctx => AddUser(ctx, name, login);
            }
            if (Accept("TABLE"))
            {
                List<string> parts = QualifiedName();
                Table table = new Table { Name = parts.Last() };
                Expect("(");
                do
                {
                    Column column = new Column { Name = Name() };
                    string type = Name();
                    column.IsInt = type.Equals("INT", StringComparison.OrdinalIgnoreCase) || type.Equals("BIGINT", StringComparison.OrdinalIgnoreCase)
                        || type.Equals("BIT", StringComparison.OrdinalIgnoreCase) || type.Equals("SMALLINT", StringComparison.OrdinalIgnoreCase);
                    // the rest of the column's definition: size, IDENTITY, NULL, NOT NULL, PRIMARY KEY
                    int depth = 0;
                    while (depth > 0 || !(Peek().IsSymbol && (Peek().Text == "," || Peek().Text == ")")))
                    {
                        Token token = Next();
                        if (token.Is("IDENTITY")) column.Identity = true;
                        if (token.IsSymbol && token.Text == "(") depth++;
                        if (token.IsSymbol && token.Text == ")") depth--;
                    }
                    table.Columns.Add(column);
                } while (Accept(","));
                Expect(")");
                return ctx =>
                {
                    Database database = ctx.CurrentDatabase;
                    if (!database.IsMember(ctx.Login, "db_ddladmin"))
                        throw new SqlError(262, "CREATE TABLE permission denied in database '" + database.Name + "'.", 14);
                    if (database.Tables.ContainsKey(table.Name))
                        throw new SqlError(2714, "There is already an object named '" + table.Name + "' in the database.");
                    Table created = new Table { Name = table.Name };
                    created.Columns.AddRange(table.Columns);
                    database.Tables.Add(created.Name, created);
                };
            }
            throw Syntax(AtEnd ? "CREATE" : Peek().Text);
        }

        private Action<ExecutionContext> ParseDrop()
        {
            if (Accept("DATABASE"))
            {
                string name = Name();
                return ctx =>
                {
                    Database database;
                    if (!ctx.Server.Databases.TryGetValue(name, out database) || !database.IsDbo(ctx.Login))
                        throw new SqlError(3701, "Cannot drop the database '" + name + "', because it does not exist or you do not have permission.", 11);
                    if (string.Equals(ctx.Database, name, StringComparison.OrdinalIgnoreCase))
                        throw new SqlError(3702, "Cannot drop database \"" + name + "\" because it is currently in use.");
                    ctx.Server.Databases.Remove(name);
                };
            }
            if (Accept("LOGIN"))
            {
                string name = Name();
                return ctx => DropLogin(ctx, name);
            }
            if (Accept("USER"))
            {
                string name = Name();
                return ctx => RemoveUser(ctx, name);
            }
            throw Syntax(AtEnd ? "DROP" : Peek().Text);
        }

        private Action<ExecutionContext> ParseAlterDatabase()
        {
            Expect("DATABASE");
            string name = Name();
            Expect("SET");
            string mode = Name();
            if (Accept("WITH"))
            {
                Expect("ROLLBACK");
                Name();
            }
            return ctx =>
            {
                Database database = ctx.Server.GetDatabase(name);
                if (!database.IsDbo(ctx.Login))
                    throw new SqlError(5011, "User does not have permission to alter database '" + name + "', the database does not exist, or the database is not in a state that allows access checks.", 14);
                if (mode.Equals("SINGLE_USER", StringComparison.OrdinalIgnoreCase))
                    database.SingleUser = true;
                else if (mode.Equals("MULTI_USER", StringComparison.OrdinalIgnoreCase))
                    database.SingleUser = false;
                else
                    throw new SqlError(102, "Incorrect syntax near '" + mode + "'.", 15);
            };
        }

        private Action<ExecutionContext> ParseInsert()
        {
            Accept("INTO");
            string tableName = QualifiedName().Last();
            List<string> columns = new List<string>();
            if (Accept("("))
            {
                do columns.Add(Name()); while (Accept(","));
                Expect(")");
            }
            Expect("VALUES");
            Expect("(");
            List<Expr> values = new List<Expr>();
            do values.Add(ParseExpression()); while (Accept(","));
            Expect(")");
            return ctx =>
            {
                Table table = GetTable(ctx, tableName);
                object[] row = new object[table.Columns.Count];
                List<string> names = columns.Count > 0 ? columns : table.Columns.Where(c => !c.Identity).Select(c => c.Name).ToList();
                if (names.Count != values.Count)
                    throw new SqlError(110, "There are fewer columns in the INSERT statement than values specified in the VALUES clause.");
                for (int i = 0; i < names.Count; i++)
                {
                    int index = table.IndexOf(names[i]);
                    row[index] = Store(table.Columns[index], values[i](null, null, ctx));
                }
                for (int i = 0; i < row.Length; i++)
                {
                    if (table.Columns[i].Identity)
                        row[i] = table.NextIdentity++;
                }
                table.Rows.Add(row);
                ctx.Outcomes.Add(new Outcome { RowCount = 1 });
            };
        }

        private Action<ExecutionContext> ParseUpdate()
        {
            string tableName = QualifiedName().Last();
            Expect("SET");
            List<KeyValuePair<string, Expr>> assignments = new List<KeyValuePair<string, Expr>>();
            do
            {
                string column = Name();
                Expect("=");
                assignments.Add(new KeyValuePair<string, Expr>(column, ParseExpression()));
            } while (Accept(","));
            Expr where = Accept("WHERE") ? ParseExpression() : null;
            return ctx =>
            {
                Table table = GetTable(ctx, tableName);
                int count = 0;
                foreach (object[] row in table.Rows)
                {
                    if (where != null && !Truth(where(row, table.IndexOf, ctx)))
                        continue;
                    foreach (KeyValuePair<string, Expr> assignment in assignments)
                    {
                        int index = table.IndexOf(assignment.Key);
                        row[index] = Store(table.Columns[index], assignment.Value(row, table.IndexOf, ctx));
                    }
                    count++;
                }
                ctx.Outcomes.Add(new Outcome { RowCount = count });
            };
        }

        private Action<ExecutionContext> ParseDelete()
        {
            Accept("FROM");
            string tableName = QualifiedName().Last();
            Expr where = Accept("WHERE") ? ParseExpression() : null;
            return ctx =>
            {
                Table table = GetTable(ctx, tableName);
                int count = table.Rows.RemoveAll(row => where == null || Truth(where(row, table.IndexOf, ctx)));
                ctx.Outcomes.Add(new Outcome { RowCount = count });
            };
        }

        private Action<ExecutionContext> ParseIf()
        {
            Expr condition = ParseExpression();
            Action<ExecutionContext> then = ParseStatement();
            Action<ExecutionContext> otherwise = Accept("ELSE") ? ParseStatement() : null;
            return ctx =>
            {
                if (Truth(condition(null, null, ctx)))
                    then(ctx);
                else if (otherwise != null)
                    otherwise(ctx);
            };
        }

        private Action<ExecutionContext> ParseGrant()
        {
            Expect("ALL");
            Expect("TO");
            string user = Name();
            return ctx =>
            {
                Database database = ctx.CurrentDatabase;
                CheckDbo(ctx, database);
                DbUser dbUser;
                if (!database.Users.TryGetValue(user, out dbUser))
                    throw new SqlError(15151, "Cannot find the user '" + user + "', because it does not exist or you do not have permission.");
                dbUser.GrantedAll = true;
            };
        }

        private Action<ExecutionContext> ParseExec()
        {
            List<string> name = QualifiedName();
            return ParseProcedure(name.Last());
        }

        /// <summary>
        /// The system procedures that the tools call, with their arguments by position or by name.
        /// </summary>
        private Action<ExecutionContext> ParseProcedure(string procedure)
        {
            List<KeyValuePair<string, Expr>> args = new List<KeyValuePair<string, Expr>>();
            while (!AtEnd)
            {
                Token token = Peek();
                if ((token.IsSymbol && token.Text != "-") || token.Is("EXEC") || token.Is("SELECT") || token.Is("USE") || token.Is("END") || token.Is("IF") || token.Is("GRANT")
                    || token.Is("CREATE") || token.Is("DROP") || token.Is("INSERT") || token.Is("UPDATE") || token.Is("ELSE"))
                    break;
                string argName = null;
                if (!token.IsString && token.Text.StartsWith("@") && Peek(1) != null && Peek(1).Text == "=")
                {
                    argName = token.Text;
                    pos += 2;
                }
                args.Add(new KeyValuePair<string, Expr>(argName, ParsePrimary()));
                if (!Accept(","))
                    break;
            }
            Func<ExecutionContext, int, string, string> arg = (ctx, index, parameter) =>
            {
                KeyValuePair<string, Expr> named = args.FirstOrDefault(a => string.Equals(a.Key, parameter, StringComparison.OrdinalIgnoreCase));
                Expr value = named.Value ?? (index < args.Count && args[index].Key == null ? args[index].Value : null);
                return value == null ? null : Convert.ToString(value(null, null, ctx), CultureInfo.InvariantCulture);
            };

            switch (procedure.ToLowerInvariant())
            {
                case "sp_grantdbaccess":
                    return ctx =>
                    {
                        string login = arg(ctx, 0, "@loginame");
                        AddUser(ctx, arg(ctx, 1, "@name_in_db") ?? login, login);
                    };
                case "sp_revokedbaccess":
                    return ctx => RemoveUser(ctx, arg(ctx, 0, "@name_in_db"));
                case "sp_addrolemember":
                    return ctx =>
                    {
                        Database database = ctx.CurrentDatabase;
                        CheckDbo(ctx, database);
                        string role = arg(ctx, 0, "@rolename");
                        string member = arg(ctx, 1, "@membername");
                        DbUser user;
                        if (!database.Users.TryGetValue(member, out user))
                            throw new SqlError(15410, "User or role '" + member + "' does not exist in this database.", 11);
                        user.Roles.Add(role);
                    };
                case "sp_droplogin":
                    return ctx => DropLogin(ctx, arg(ctx, 0, "@loginame"));
                case "sp_who":
                    return ctx =>
                    {
                        ResultSet result = new ResultSet();
                        foreach (string column in new[] { "spid", "ecid", "status", "loginame", "hostname", "blk", "dbname", "cmd", "request_id" })
                        {
                            result.Names.Add(column);
                            result.IsInt.Add(column == "spid" || column == "ecid" || column == "request_id");
                        }
                        foreach (TdsSession session in ctx.Sessions)
                        {
                            result.Rows.Add(new object[] { session.SessionId, 0, "sleeping", session.LoginName, "", "0", session.DatabaseName, "AWAITING COMMAND", 0 });
                        }
                        ctx.Outcomes.Add(new Outcome { Result = result });
                    };
                default:
                    return ctx => { throw new SqlError(2812, "Could not find stored procedure '" + procedure + "'."); };
            }
        }

        #endregion

        #region Principals

        private static void CheckAccess(ExecutionContext ctx, Database database)
        {
            if (!database.CanUse(ctx.Login))
                throw new SqlError(916, "The server principal \"" + ctx.Login.Name + "\" is not able to access the database \"" + database.Name + "\" under the current security context.", 14);
        }

        private static void CheckDbo(ExecutionContext ctx, Database database)
        {
            if (!database.IsMember(ctx.Login, "db_owner") && !database.IsMember(ctx.Login, "db_accessadmin"))
                throw new SqlError(15247, "User does not have permission to perform this action.");
        }

        private static void AddUser(ExecutionContext ctx, string name, string loginName)
        {
            Database database = ctx.CurrentDatabase;
            CheckDbo(ctx, database);
            Login login;
            if (!ctx.Server.Logins.TryGetValue(loginName ?? string.Empty, out login))
                throw new SqlError(15007, "'" + loginName + "' is not a valid login or you do not have permission.");
            if (database.Users.ContainsKey(name) || database.UserOf(login) != null)
                throw new SqlError(15023, "User, group, or role '" + name + "' already exists in the current database.");
            database.Users.Add(name, new DbUser { Name = name, LoginName = login.Name });
        }

        private static void RemoveUser(ExecutionContext ctx, string name)
        {
            Database database = ctx.CurrentDatabase;
            CheckDbo(ctx, database);
            if (name == null || !database.Users.Remove(name))
                throw new SqlError(15151, "Cannot drop the user '" + name + "', because it does not exist or you do not have permission.");
        }

        private static void DropLogin(ExecutionContext ctx, string name)
        {
            if (!ctx.Login.Is("securityadmin"))
                throw new SqlError(15247, "User does not have permission to perform this action.");
            if (name == null || !ctx.Server.Logins.Remove(name))
                throw new SqlError(15151, "Cannot drop the login '" + name + "', because it does not exist or you do not have permission.");
        }

        #endregion

        #region Queries

        /// <summary>
        /// SELECT [TOP n] columns [FROM table] [WHERE condition] [ORDER BY ...].
        /// </summary>
        private Func<ExecutionContext, ResultSet> ParseSelect()
        {
            Expr top = null;
            if (Accept("TOP"))
                top = ParsePrimary();
            List<KeyValuePair<string, Expr>> columns = new List<KeyValuePair<string, Expr>>();
            bool star = false;
            do
            {
                if (Accept("*"))
                {
                    star = true;
                    continue;
                }
                int start = pos;
                Expr expr = ParseExpression();
                string name = pos == start + 1 && !tokens[start].IsString && !tokens[start].IsNumber ? tokens[start].Text : string.Empty;
                if (pos == start + 3 && tokens[start + 1].Text == ".")
                    name = tokens[start + 2].Text;
                if (Accept("AS"))
                    name = Name();
                columns.Add(new KeyValuePair<string, Expr>(name, expr));
            } while (Accept(","));

            List<string> source = Accept("FROM") ? QualifiedName() : null;
            if (source != null && Peek() != null && !Peek().IsSymbol && !Peek().Is("WHERE") && !Peek().Is("ORDER"))
            {
                Accept("AS");
                Name();
            }
            Expr where = Accept("WHERE") ? ParseExpression() : null;
            if (Accept("ORDER"))
            {
                Expect("BY");
                do
                {
                    Name();
                    if (!Accept("ASC")) Accept("DESC");
                } while (Accept(","));
            }

            return ctx =>
            {
                Table table = source == null ? null : Source(ctx, source);
                ResultSet result = new ResultSet();
                IEnumerable<object[]> rows = table == null ? new List<object[]> { new object[0] } : table.Rows;
                Func<string, int> column = table == null ? (Func<string, int>)(n => { throw new SqlError(207, "Invalid column name '" + n + "'."); }) : table.IndexOf;
                if (star)
                {
                    foreach (Column c in table.Columns)
                    {
                        result.Names.Add(c.Name);
                        result.IsInt.Add(c.IsInt);
                    }
                }
                foreach (KeyValuePair<string, Expr> c in columns)
                {
                    result.Names.Add(c.Key);
                    int index = table == null || c.Key == string.Empty ? -1 : table.Columns.FindIndex(tc => string.Equals(tc.Name, c.Key, StringComparison.OrdinalIgnoreCase));
                    result.IsInt.Add(index >= 0 ? table.Columns[index].IsInt : c.Value(new object[table == null ? 0 : table.Columns.Count], n => -1, ctx) is int);
                }
                int limit = top == null ? int.MaxValue : Convert.ToInt32(top(null, null, ctx), CultureInfo.InvariantCulture);
                foreach (object[] row in rows)
                {
                    if (result.Rows.Count >= limit)
                        break;
                    if (where != null && !Truth(where(row, column, ctx)))
                        continue;
                    List<object> values = new List<object>();
                    if (star)
                        values.AddRange(row);
                    values.AddRange(columns.Select(c => c.Value(row, column, ctx)));
                    result.Rows.Add(values.ToArray());
                }
                return result;
            };
        }

        private static Table GetTable(ExecutionContext ctx, string name)
        {
            Database database = ctx.CurrentDatabase;
            Table table;
            if (!database.Tables.TryGetValue(name, out table))
                throw new SqlError(208, "Invalid object name '" + name + "'.");
            return table;
        }

        /// <summary>
        /// A table of the current database, or one of the catalog views made from the server's state.
        /// </summary>
        private static Table Source(ExecutionContext ctx, List<string> parts)
        {
            string name = parts.Last().ToLowerInvariant();
            Database database = parts.Count == 3 ? ctx.Server.GetDatabase(parts[0]) : ctx.CurrentDatabase;
            Table view = new Table { Name = name };
            switch (name)
            {
                case "sysdatabases":
                case "databases":
                    AddColumns(view, "name", false, "dbid", true, "database_id", true);
                    foreach (Database d in ctx.Server.Databases.Values)
                        view.Rows.Add(new object[] { d.Name, d.Id, d.Id });
                    return view;
                case "syslogins":
                case "server_principals":
                    AddColumns(view, "name", false, "loginname", false, "sysadmin", true, "securityadmin", true, "dbcreator", true,
                        "isntgroup", true, "isntname", true, "type", false, "dbname", false);
                    foreach (Login l in ctx.Server.Logins.Values)
                        view.Rows.Add(new object[] { l.Name, l.Name, Bit(l.ServerRoles.Contains("sysadmin")), Bit(l.ServerRoles.Contains("securityadmin")),
                            Bit(l.ServerRoles.Contains("dbcreator")), 0, Bit(l.IsWindows), l.IsWindows ? "U" : "S", l.DefaultDatabase });
                    return view;
                case "sysusers":
                case "database_principals":
                    CheckAccess(ctx, database);
                    AddColumns(view, "name", false, "type", false);
                    view.Rows.Add(new object[] { "dbo", "S" });
                    foreach (DbUser u in database.Users.Values)
                        view.Rows.Add(new object[] { u.Name, "S" });
                    return view;
                default:
                    CheckAccess(ctx, database);
                    Table table;
                    if (!database.Tables.TryGetValue(parts.Last(), out table))
                        throw new SqlError(208, "Invalid object name '" + string.Join(".", parts) + "'.");
                    return table;
            }
        }

        private static void AddColumns(Table table, params object[] columns)
        {
            for (int i = 0; i < columns.Length; i += 2)
                table.Columns.Add(new Column { Name = (string)columns[i], IsInt = (bool)columns[i + 1] });
        }

        private static int Bit(bool value)
        {
            return value ? 1 : 0;
        }

        #endregion

        #region Expressions

        private Expr ParseExpression()
        {
            Expr left = ParseAnd();
            while (Accept("OR"))
            {
                Expr l = left, r = ParseAnd();
                left = (row, col, ctx) => Truth(l(row, col, ctx)) || Truth(r(row, col, ctx)) ? 1 : 0;
            }
            return left;
        }

        private Expr ParseAnd()
        {
            Expr left = ParseNot();
            while (Accept("AND"))
            {
                Expr l = left, r = ParseNot();
                left = (row, col, ctx) => Truth(l(row, col, ctx)) && Truth(r(row, col, ctx)) ? 1 : 0;
            }
            return left;
        }

        private Expr ParseNot()
        {
            if (Accept("NOT"))
            {
                Expr inner = ParseNot();
                return (row, col, ctx) => Truth(inner(row, col, ctx)) ? 0 : 1;
            }
            return ParsePredicate();
        }

        private Expr ParsePredicate()
        {
            if (Accept("EXISTS"))
            {
                Expect("(");
                Expect("SELECT");
                Func<ExecutionContext, ResultSet> query = ParseSelect();
                Expect(")");
                return (row, col, ctx) => query(ctx).Rows.Count > 0 ? 1 : 0;
            }
            Expr left = ParseAdditive();
            Token op = Peek();
            if (op == null)
                return left;
            if (op.IsSymbol && (op.Text == "=" || op.Text == "<>" || op.Text == "!=" || op.Text == "<" || op.Text == ">" || op.Text == "<=" || op.Text == ">="))
            {
                pos++;
                Expr right = ParseAdditive();
                string o = op.Text;
                return (row, col, ctx) =>
                {
                    object a = left(row, col, ctx), b = right(row, col, ctx);
                    if (a == null || b == null)
                        return 0;
                    int c = Compare(a, b);
                    bool result = o == "=" ? c == 0 : o == "<" ? c < 0 : o == ">" ? c > 0 : o == "<=" ? c <= 0 : o == ">=" ? c >= 0 : c != 0;
                    return result ? 1 : 0;
                };
            }
            bool not = false;
            if (op.Is("NOT") && Peek(1) != null && Peek(1).Is("LIKE"))
            {
                pos++;
                not = true;
            }
            if (Accept("LIKE"))
            {
                Expr pattern = ParseAdditive();
                return (row, col, ctx) =>
                {
                    object a = left(row, col, ctx), p = pattern(row, col, ctx);
                    if (a == null || p == null)
                        return 0;
                    string regex = "^" + Regex.Escape(Convert.ToString(p, CultureInfo.InvariantCulture)).Replace("%", ".*").Replace("_", ".") + "$";
                    return Regex.IsMatch(Convert.ToString(a, CultureInfo.InvariantCulture), regex, RegexOptions.IgnoreCase | RegexOptions.Singleline) != not ? 1 : 0;
                };
            }
            if (Accept("IS"))
            {
                bool isNot = Accept("NOT");
                Expect("NULL");
                return (row, col, ctx) => (left(row, col, ctx) == null) != isNot ? 1 : 0;
            }
            return left;
        }

        private Expr ParseAdditive()
        {
            Expr left = ParsePrimary();
            while (Peek() != null && Peek().IsSymbol && (Peek().Text == "+" || Peek().Text == "-"))
            {
                string op = Next().Text;
                Expr l = left, r = ParsePrimary();
                left = (row, col, ctx) =>
                {
                    object a = l(row, col, ctx), b = r(row, col, ctx);
                    if (a == null || b == null)
                        return null;
                    if (a is int && b is int)
                        return op == "+" ? (int)a + (int)b : (int)a - (int)b;
                    if (op == "-")
                        throw new SqlError(8117, "Operand data type nvarchar is invalid for subtract operator.");
                    return Convert.ToString(a, CultureInfo.InvariantCulture) + Convert.ToString(b, CultureInfo.InvariantCulture);
                };
            }
            return left;
        }

        private Expr ParsePrimary()
        {
            Token token = Next();
            if (token.IsNumber)
            {
                int value = int.Parse(token.Text, CultureInfo.InvariantCulture);
                return (row, col, ctx) => value;
            }
            if (token.IsString)
            {
                string value = token.Text;
                return (row, col, ctx) => value;
            }
            if (token.IsSymbol && token.Text == "-" && Peek() != null && Peek().IsNumber)
            {
                int value = -int.Parse(Next().Text, CultureInfo.InvariantCulture);
                return (row, col, ctx) => value;
            }
            if (token.IsSymbol && token.Text == "(")
            {
                if (Accept("SELECT"))
                {
                    Func<ExecutionContext, ResultSet> query = ParseSelect();
                    Expect(")");
                    return (row, col, ctx) =>
                    {
                        ResultSet result = query(ctx);
                        return result.Rows.Count == 0 ? null : result.Rows[0][0];
                    };
                }
                Expr inner = ParseExpression();
                Expect(")");
                return inner;
            }
            if (token.IsSymbol)
                throw Syntax(token.Text);
            if (token.Is("NULL"))
                return (row, col, ctx) => null;
            if (!token.Quoted && token.Text.StartsWith("@"))
            {
                string name = token.Text;
                return (row, col, ctx) =>
                {
                    object value;
                    if (!ctx.Parameters.TryGetValue(name, out value))
                        throw new SqlError(137, "Must declare the scalar variable \"" + name + "\".", 15);
                    return value;
                };
            }
            if (!token.Quoted && Peek() != null && Peek().IsSymbol && Peek().Text == "(")
            {
                pos++;
                List<Expr> args = new List<Expr>();
                if (!Accept(")"))
                {
                    do args.Add(ParseExpression()); while (Accept(","));
                    Expect(")");
                }
                return Function(token.Text, args);
            }
            // a column, perhaps qualified: the last part names it
            string column = token.Text;
            while (Peek() != null && Peek().IsSymbol && Peek().Text == ".")
            {
                pos++;
                column = Name();
            }
            return (row, col, ctx) =>
            {
                if (col == null)
                    throw new SqlError(207, "Invalid column name '" + column + "'.");
                int index = col(column);
                return index < 0 || index >= row.Length ? null : row[index];
            };
        }

        private static Expr Function(string name, List<Expr> args)
        {
            Func<ExecutionContext, object[], string> text = (ctx, row) => Convert.ToString(args[0](row, null, ctx), CultureInfo.InvariantCulture);
            switch (name.ToUpperInvariant())
            {
                case "SERVERPROPERTY":
                    return (row, col, ctx) =>
                    {
                        string property = text(ctx, row);
                        if (property.Equals("ProductVersion", StringComparison.OrdinalIgnoreCase)) return Server.Version;
                        return null;
                    };
                case "IS_SRVROLEMEMBER":
                    return (row, col, ctx) => Bit(ctx.Login.Is(text(ctx, row)));
                case "IS_MEMBER":
                    return (row, col, ctx) => Bit(ctx.CurrentDatabase.IsMember(ctx.Login, text(ctx, row)));
                default:
                    throw new SqlError(195, "'" + name + "' is not a recognized built-in function name.", 15);
            }
        }

        private static bool Truth(object value)
        {
            return value != null && Convert.ToInt32(value, CultureInfo.InvariantCulture) != 0;
        }

        private static int Compare(object a, object b)
        {
            if (a is int && b is int)
                return ((int)a).CompareTo((int)b);
            if (a is int || b is int)
            {
                int x, y;
                if (int.TryParse(Convert.ToString(a, CultureInfo.InvariantCulture), out x) && int.TryParse(Convert.ToString(b, CultureInfo.InvariantCulture), out y))
                    return x.CompareTo(y);
                throw new SqlError(245, "Conversion failed when converting the nvarchar value to data type int.");
            }
            return string.Compare(Convert.ToString(a, CultureInfo.InvariantCulture).TrimEnd(), Convert.ToString(b, CultureInfo.InvariantCulture).TrimEnd(), StringComparison.OrdinalIgnoreCase);
        }

        private static object Store(Column column, object value)
        {
            if (value == null)
                return null;
            if (column.IsInt)
            {
                int number;
                if (value is int)
                    return value;
                if (!int.TryParse(Convert.ToString(value, CultureInfo.InvariantCulture), NumberStyles.Integer, CultureInfo.InvariantCulture, out number))
                    throw new SqlError(245, "Conversion failed when converting the nvarchar value '" + value + "' to data type int.");
                return number;
            }
            return Convert.ToString(value, CultureInfo.InvariantCulture);
        }

        #endregion
    }
}
