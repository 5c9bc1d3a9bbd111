/*
 * Collects SQL text and a numbered parameter list while query objects write into it. Expressions
 * call back into Write, WriteFormat and WriteArgument, so a single translator gathers a whole
 * nested query. Values never appear in the text; WriteArgument stores each one, converted by
 * SqlValueRule, under a placeholder name.
 */
namespace ELMEVEX.Sql.Translation
{
    using System.Collections.Generic;
    using System.Text;
    using ELMEVEX.Sql.Translation.Rules.Value;

    /// <summary>
    /// Writes a query as SQLite text; every value goes to a parameter.
    /// </summary>
    public class SqlTranslator
    {
        private readonly StringBuilder m_text = new StringBuilder();
        private readonly List<KeyValuePair<string, object>> m_parameters;

        public SqlTranslator()
        {
            m_parameters = new List<KeyValuePair<string, object>>();
        }

        /// <summary>Columns are written with their table name or alias (false in UPDATE and DELETE).</summary>
        public bool QualifyColumns { get; set; } = true;

        public string Text => m_text.ToString();

        public IList<KeyValuePair<string, object>> Parameters => m_parameters;

        /// <summary>
        /// Creates a new translator and lets the query write into it; Text and Parameters then hold
        /// the result.
        /// </summary>
        public static SqlTranslator Translate(IQuerySource query)
        {
            var translator = new SqlTranslator();
            query.Translate(translator);
            return translator;
        }

        public SqlTranslator Write(string text)
        {
            m_text.Append(text);
            return this;
        }

        public SqlTranslator Write(SqlExpression expression)
        {
            expression.Translate(this);
            return this;
        }

        public SqlTranslator WriteName(string name)
        {
            // Embedded double quotes are doubled, so a"b becomes "a""b".
            m_text.Append('"').Append(name.Replace("\"", "\"\"")).Append('"');
            return this;
        }

        public SqlTranslator WriteArgument(object value)
        {
            // Names come from the current count, so they are @p0, @p1 and so on, unique within
            // this translator and listed in writing order.
            var name = "@p" + m_parameters.Count;
            m_parameters.Add(new KeyValuePair<string, object>(name, SqlValueRule.ToDbValue(value)));
            m_text.Append(name);
            return this;
        }

        /// <summary>
        /// Writes a literal with {n} placeholders: tables give their name, expressions their text, other values go to parameters.
        /// </summary>
        public SqlTranslator WriteFormat(string format, IList<object> args)
        {
            for (int i = 0; i < format.Length; i++)
            {
                var c = format[i];
                // A doubled brace writes a single brace and skips the second character.
                if (c == '{' && i + 1 < format.Length && format[i + 1] == '{') { m_text.Append('{'); i++; continue; }
                if (c == '}' && i + 1 < format.Length && format[i + 1] == '}') { m_text.Append('}'); i++; continue; }
                if (c == '{')
                {
                    // The text up to the next closing brace is read as an index into args, so {1}
                    // writes args[1].
                    int end = format.IndexOf('}', i);
                    int index = int.Parse(format.Substring(i + 1, end - i - 1));
                    WriteObject(args[index]);
                    i = end;
                    continue;
                }
                m_text.Append(c);
            }
            return this;
        }

        private void WriteObject(object arg)
        {
            // A table writes its Reference, meaning the alias or else the name. An aliased item
            // writes only its expression, with no AS.
            if (arg is SqlTable table)
                m_text.Append(table.Reference);
            else if (arg is SqlExpression expression)
                expression.Translate(this);
            else if (arg is SqlExpressionWithAlias aliased)
                aliased.Expression.Translate(this);
            else
                WriteArgument(arg);
        }
    }
}
