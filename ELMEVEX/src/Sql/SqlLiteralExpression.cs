namespace ELMEVEX.Sql
{
    using ELMEVEX.Sql.Translation;

    /// <summary>
    /// An expression written from a format with {n} placeholders (tables, expressions or values).
    /// </summary>
    public class SqlLiteralExpression : SqlExpression
    {
        private readonly string m_format;
        private readonly object[] m_args;

        public SqlLiteralExpression(string format, params object[] args)
        {
            m_format = format;
            m_args = args ?? new object[] { null };
        }

        public override void Translate(SqlTranslator translator)
        {
            translator.WriteFormat(m_format, m_args);
        }
    }
}
