// Stand-in for WMI: the WQL queries that the project builds, evaluated on the provider's objects.
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;

namespace System.Management
{
    /// <summary>
    /// SELECT * | COUNT(*) FROM Class [WHERE condition] [ORDER BY property [ASC|DESC]]; conditions
    /// of comparisons and LIKE joined by AND, OR and NOT, with parentheses.
    /// </summary>
    internal class Wql
    {
        private readonly List<string> tokens = new List<string>();
        private readonly List<bool> literal = new List<bool>();
        private int pos;
        private readonly Func<Dictionary<string, object>, ClassDef, object> condition;

        public string ClassName { get; private set; }
        public string OrderBy { get; private set; }
        public bool Descending { get; private set; }

        public Wql(string query)
        {
            Tokenize(query ?? string.Empty);
            Expect("SELECT");
            if (Accept("COUNT"))
            {
                Expect("(");
                Expect("*");
                Expect(")");
            }
            else if (!Accept("*"))
            {
                do Next(); while (Accept(","));
            }
            Expect("FROM");
            ClassName = Next();
            if (Accept("WHERE"))
                condition = Or();
            if (Accept("ORDER"))
            {
                Expect("BY");
                OrderBy = Next();
                if (Accept("DESC") || Accept("DES"))
                    Descending = true;
                else
                    Accept("ASC");
            }
            if (pos < tokens.Count)
                throw Invalid();
        }

        public bool Matches(Dictionary<string, object> row, ClassDef classDef)
        {
            return condition == null || Truth(condition(row, classDef));
        }

        private static ManagementException Invalid()
        {
            return new ManagementException(ManagementStatus.InvalidQuery, "Invalid query ");
        }

        private void Tokenize(string text)
        {
            int i = 0;
            while (i < text.Length)
            {
                char c = text[i];
                if (char.IsWhiteSpace(c))
                {
                    i++;
                }
                else if (c == '\'' || c == '"')
                {
                    StringBuilder value = new StringBuilder();
                    i++;
                    while (true)
                    {
                        if (i >= text.Length)
                            throw Invalid();
                        if (text[i] == '\\' && i + 1 < text.Length)
                        {
                            value.Append(text[i + 1]);
                            i += 2;
                            continue;
                        }
                        if (text[i] == c)
                        {
                            if (i + 1 < text.Length && text[i + 1] == c)
                            {
                                value.Append(c);
                                i += 2;
                                continue;
                            }
                            i++;
                            break;
                        }
                        value.Append(text[i++]);
                    }
                    tokens.Add(value.ToString());
                    literal.Add(true);
                }
                else if (char.IsLetterOrDigit(c) || c == '_' || c == '.' || c == '-' && i + 1 < text.Length && char.IsDigit(text[i + 1]))
                {
                    int start = i++;
                    while (i < text.Length && (char.IsLetterOrDigit(text[i]) || text[i] == '_' || text[i] == '.'))
                        i++;
                    tokens.Add(text.Substring(start, i - start));
                    literal.Add(false);
                }
                else
                {
                    string two = i + 1 < text.Length ? text.Substring(i, 2) : null;
                    bool pair = two == "<>" || two == "!=" || two == "<=" || two == ">=";
                    tokens.Add(pair ? two : c.ToString());
                    literal.Add(false);
                    i += pair ? 2 : 1;
                }
            }
        }

        private bool Accept(string word)
        {
            if (pos < tokens.Count && !literal[pos] && string.Equals(tokens[pos], word, StringComparison.OrdinalIgnoreCase))
            {
                pos++;
                return true;
            }
            return false;
        }

        private void Expect(string word)
        {
            if (!Accept(word))
                throw Invalid();
        }

        private string Next()
        {
            if (pos >= tokens.Count)
                throw Invalid();
            return tokens[pos++];
        }

        private Func<Dictionary<string, object>, ClassDef, object> Or()
        {
            var left = And();
            while (Accept("OR"))
            {
                var l = left;
                var r = And();
                left = (row, c) => Truth(l(row, c)) || Truth(r(row, c));
            }
            return left;
        }

        private Func<Dictionary<string, object>, ClassDef, object> And()
        {
            var left = Not();
            while (Accept("AND"))
            {
                var l = left;
                var r = Not();
                left = (row, c) => Truth(l(row, c)) && Truth(r(row, c));
            }
            return left;
        }

        private Func<Dictionary<string, object>, ClassDef, object> Not()
        {
            if (Accept("NOT"))
            {
                var inner = Not();
                return (row, c) => !Truth(inner(row, c));
            }
            if (Accept("("))
            {
                var inner = Or();
                Expect(")");
                return inner;
            }
            return Comparison();
        }

        private Func<Dictionary<string, object>, ClassDef, object> Comparison()
        {
            var left = Operand();
            if (pos >= tokens.Count)
                throw Invalid();
            bool not = Accept("NOT");
            if (Accept("LIKE"))
            {
                var pattern = Operand();
                return (row, c) =>
                {
                    object value = left(row, c), p = pattern(row, c);
                    if (value == null || p == null)
                        return false;
                    return Like(Convert.ToString(value, CultureInfo.InvariantCulture), Convert.ToString(p, CultureInfo.InvariantCulture)) != not;
                };
            }
            if (Accept("IS"))
            {
                bool isNot = Accept("NOT");
                Expect("NULL");
                return (row, c) => (left(row, c) == null) != isNot;
            }
            if (not)
                throw Invalid();
            string op = Next();
            if (op != "=" && op != "<>" && op != "!=" && op != "<" && op != ">" && op != "<=" && op != ">=")
                throw Invalid();
            var right = Operand();
            return (row, c) =>
            {
                object a = left(row, c), b = right(row, c);
                if (a == null || b == null)
                    return op == "=" ? a == b : op == "<>" || op == "!=" ? a != b : false;
                int result = Compare(a, b);
                switch (op)
                {
                    case "=": return result == 0;
                    case "<": return result < 0;
                    case ">": return result > 0;
                    case "<=": return result <= 0;
                    case ">=": return result >= 0;
                    default: return result != 0;
                }
            };
        }

        private Func<Dictionary<string, object>, ClassDef, object> Operand()
        {
            if (pos >= tokens.Count)
                throw Invalid();
            bool isLiteral = literal[pos];
            string token = tokens[pos++];
            if (isLiteral)
                return (row, c) => token;
            if (string.Equals(token, "NULL", StringComparison.OrdinalIgnoreCase))
                return (row, c) => null;
            if (string.Equals(token, "TRUE", StringComparison.OrdinalIgnoreCase))
                return (row, c) => true;
            if (string.Equals(token, "FALSE", StringComparison.OrdinalIgnoreCase))
                return (row, c) => false;
            long number;
            if (long.TryParse(token, NumberStyles.Integer, CultureInfo.InvariantCulture, out number))
                return (row, c) => number;
            return (row, c) =>
            {
                if (!c.Properties.ContainsKey(token))
                    throw Invalid();
                return row[token];
            };
        }

        private static bool Truth(object value)
        {
            return value is bool && (bool)value;
        }

        internal static int Compare(object a, object b)
        {
            if (a == null || b == null)
                return a == null ? (b == null ? 0 : -1) : 1;
            if (a is bool || b is bool)
                return Convert.ToBoolean(a, CultureInfo.InvariantCulture).CompareTo(Convert.ToBoolean(b, CultureInfo.InvariantCulture));
            decimal x, y;
            if (!(a is string && b is string)
                && decimal.TryParse(Convert.ToString(a, CultureInfo.InvariantCulture), NumberStyles.Any, CultureInfo.InvariantCulture, out x)
                && decimal.TryParse(Convert.ToString(b, CultureInfo.InvariantCulture), NumberStyles.Any, CultureInfo.InvariantCulture, out y))
                return x.CompareTo(y);
            return string.Compare(Convert.ToString(a, CultureInfo.InvariantCulture), Convert.ToString(b, CultureInfo.InvariantCulture), StringComparison.OrdinalIgnoreCase);
        }

        /// <summary>
        /// WQL's LIKE: % any run, _ one character, [abc] and [^abc] one of a set; case-insensitive.
        /// </summary>
        private static bool Like(string value, string pattern)
        {
            StringBuilder regex = new StringBuilder("^");
            for (int i = 0; i < pattern.Length; i++)
            {
                char c = pattern[i];
                if (c == '%') regex.Append(".*");
                else if (c == '_') regex.Append('.');
                else if (c == '[')
                {
                    int end = pattern.IndexOf(']', i + 1);
                    if (end < 0) throw Invalid();
                    string set = pattern.Substring(i + 1, end - i - 1);
                    regex.Append('[').Append(set.StartsWith("^") ? "^" + Regex.Escape(set.Substring(1)) : Regex.Escape(set)).Append(']');
                    i = end;
                }
                else regex.Append(Regex.Escape(c.ToString()));
            }
            return Regex.IsMatch(value, regex.Append('$').ToString(), RegexOptions.IgnoreCase | RegexOptions.Singleline);
        }
    }
}
