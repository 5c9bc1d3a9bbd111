/*
 * Two StringBuilder extensions that append text and then a line break, returning the same builder
 * so calls can be chained.
 */
using System.Text;

namespace ELMEVEX.Utils
{
    public static class StringBuilderExtensions
    {
        public static StringBuilder AppendFormatLine(this StringBuilder builder, string format, params object[] args)
        {
            return builder.AppendFormat(format, args).AppendLine();
        }

        /// <summary>
        /// Appends the line indented by <paramref name="tabs"/> tab characters.
        /// </summary>
        public static StringBuilder AppendTabLine(this StringBuilder builder, int tabs, string text)
        {
            // A tabs count of zero appends no indent, and a negative count makes Append throw.
            return builder.Append('\t', tabs).AppendLine(text);
        }
    }
}
