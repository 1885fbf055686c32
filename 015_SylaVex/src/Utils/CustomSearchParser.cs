using System;
using System.Collections.Generic;
using System.Text;

namespace SylaVex.Utils
{
    /// <summary>
    /// Walks a search expression: operands joined by AND and OR, grouped by brackets. The same walk
    /// serves both ways: from the panel's letters ("A AND (B OR C)") to WQL, and from WQL back to
    /// letters, with each operand replaced by what the given function returns for it.
    /// </summary>
    public static class CustomSearchParser
    {
        /// <summary>
        /// Gives the replacement of one operand; postBrackets is set when the operand follows a
        /// bracket, prevOperator is the operator before it ("" for none). "" marks the operand as
        /// illegal; "skipMe" drops it with the operator before it.
        /// </summary>
        public delegate string SQLFunc(string operand, bool postBrackets, string prevOperator);

        private const string Skip = "skipMe";

        /// <summary>
        /// result is the expression with each operand replaced, or "" when the expression or an
        /// operand is illegal.
        /// </summary>
        public static bool ParseFilter(string filter, SQLFunc func, out string result)
        {
            result = string.Empty;
            List<string> tokens = Tokenize(filter ?? string.Empty);
            if (tokens == null || tokens.Count == 0)
                return false;

            var output = new List<string>();
            int depth = 0;
            bool expectOperand = true;
            string prevOperator = string.Empty;
            bool postBrackets = false;
            foreach (string token in tokens)
            {
                if (token == "(")
                {
                    if (!expectOperand)
                        return false;
                    depth++;
                    output.Add(token);
                    postBrackets = true;
                }
                else if (token == ")")
                {
                    if (expectOperand || --depth < 0)
                        return false;
                    output.Add(token);
                    postBrackets = true;
                }
                else if (IsOperator(token))
                {
                    if (expectOperand)
                        return false;
                    prevOperator = token.ToUpperInvariant();
                    output.Add(prevOperator);
                    expectOperand = true;
                }
                else
                {
                    if (!expectOperand)
                        return false;
                    string replaced = func(token, postBrackets, prevOperator);
                    if (string.IsNullOrEmpty(replaced))
                        return false;
                    if (replaced == Skip)
                    {
                        if (output.Count > 0 && IsOperator(output[output.Count - 1]))
                            output.RemoveAt(output.Count - 1);
                    }
                    else
                    {
                        output.Add(replaced);
                    }
                    expectOperand = false;
                    postBrackets = false;
                }
            }
            if (expectOperand || depth != 0)
                return false;

            var text = new StringBuilder();
            for (int i = 0; i < output.Count; i++)
            {
                if (i > 0 && output[i] != ")" && output[i - 1] != "(")
                    text.Append(' ');
                text.Append(output[i]);
            }
            result = text.ToString();
            return true;
        }

        /// <summary>
        /// The index of the bracket that closes the one at open, or -1.
        /// </summary>
        public static int GetClosingBracketPosition(string text, int open)
        {
            int depth = 0;
            bool quoted = false;
            for (int i = open; i < text.Length; i++)
            {
                char c = text[i];
                if (quoted)
                {
                    if (c == '\\')
                        i++;
                    else if (c == '\'')
                        quoted = false;
                }
                else if (c == '\'')
                    quoted = true;
                else if (c == '(')
                    depth++;
                else if (c == ')' && --depth == 0)
                    return i;
            }
            return -1;
        }

        private static bool IsOperator(string token)
        {
            return string.Equals(token, "AND", StringComparison.OrdinalIgnoreCase) || string.Equals(token, "OR", StringComparison.OrdinalIgnoreCase);
        }

        /// <summary>
        /// Brackets, the words AND and OR, and the operands between them; quoted text is kept whole.
        /// </summary>
        private static List<string> Tokenize(string text)
        {
            var tokens = new List<string>();
            var operand = new StringBuilder();
            Action flush = () =>
            {
                string value = operand.ToString().Trim();
                if (value.Length > 0)
                    tokens.Add(value);
                operand.Clear();
            };
            for (int i = 0; i < text.Length; i++)
            {
                char c = text[i];
                int wordEnd;
                if (c == '\'')
                {
                    int end = i + 1;
                    while (end < text.Length && text[end] != '\'')
                        end += text[end] == '\\' ? 2 : 1;
                    if (end >= text.Length)
                        return null;
                    operand.Append(text, i, end - i + 1);
                    i = end;
                }
                else if (c == '(' || c == ')')
                {
                    flush();
                    tokens.Add(c.ToString());
                }
                else if (IsOperatorAt(text, i, out wordEnd))
                {
                    flush();
                    tokens.Add(text.Substring(i, wordEnd - i));
                    i = wordEnd - 1;
                }
                else
                {
                    operand.Append(c);
                }
            }
            flush();
            return tokens;
        }

        private static bool IsOperatorAt(string text, int i, out int end)
        {
            end = i;
            while (end < text.Length && char.IsLetter(text[end]))
                end++;
            bool start = i == 0 || char.IsWhiteSpace(text[i - 1]) || text[i - 1] == ')' || text[i - 1] == '(';
            bool bounded = end == text.Length || char.IsWhiteSpace(text[end]) || text[end] == '(';
            return start && bounded && IsOperator(text.Substring(i, end - i));
        }
    }
}
