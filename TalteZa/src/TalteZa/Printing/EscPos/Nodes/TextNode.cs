/*
 * Prints the element's trimmed text on open, normal or large, and resets the character size on
 * close. BreakText is a separate helper that splits a string into fixed-width lines.
 */
using System;
using System.Linq;
using System.Text;
using System.Xml;

namespace TalteZa.Printing.EscPos.Nodes
{
    public class TextNode : XMLNode
    {
        public TextNode(XmlAttributeCollection attributes, string content, XMLNode parentNode) : base(attributes, content, parentNode) { }

        public override IPrintResultBuilder Open(IPrintResultBuilder bufferBuilder)
        {
            // Only size="large" casts 1 to CharacterSize. Anything else, including no attribute,
            // casts 0.
            var characterSize = (CharacterSize)(TryParseDefault<string>("size") == "large" ? 1 : 0);
            bufferBuilder.SetCharacterSize(characterSize);

            // Whitespace is trimmed first, then every leading and trailing double quote. So '
            // "Hi"  ' prints Hi, while quotes inside the text stay.
            var trimmedText = Content.Trim().TrimStart(new char[] { '\"' }).TrimEnd(new char[] { '\"' });

            bufferBuilder.PrintText(trimmedText);

            return bufferBuilder;
        }

        public override IPrintResultBuilder Close(IPrintResultBuilder bufferBuilder)
        {
            bufferBuilder.ResetCharacterSize();

            return bufferBuilder;
        }

        public string BreakText(string text, int lineWidth)
        {
            var builder = new StringBuilder();

            // Each pass takes up to lineWidth characters and appends a newline, so "abcde" at
            // width 2 gives "ab\ncd\ne\n". Empty text returns an empty string, and lineWidth must
            // be positive for the loop to finish.
            while (text.Length > 0)
            {
                int count = Math.Min(text.Length, lineWidth);
                builder.Append(new string(text.Take(count).ToArray()));
                builder.Append("\n");
                text = new string(text.Skip(count).ToArray());
            }

            return builder.ToString();
        }
    }
}
