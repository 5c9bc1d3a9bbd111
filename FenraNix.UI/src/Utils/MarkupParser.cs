/*
 * Parses bracket markup such as "[b]bold[/] text" into a tree of Markup nodes. The Tokenizer
 * splits the text into Text, Open and Close tokens. Parse keeps a stack of MarkupBuilder objects:
 * it pushes one with the tag's attributes for each Open token and appends text to the top builder.
 * On Close it pops the top builder and adds its finished Markup to the parent as a format
 * placeholder. A close is always the bare "[/]" and ends the innermost open tag.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;

namespace FenraNix.UI.Utils
{
    internal static class MarkupParser
    {
        public static Markup Parse(string text)
        {
            if (text is null)
                throw new ArgumentNullException(nameof(text));

            using var tokenizer = new Tokenizer(text);

            var builders = new Stack<MarkupBuilder>();
            // The bottom builder is the root; it never receives attributes, so the returned Markup
            // has none.
            builders.Push(new MarkupBuilder());

            while (tokenizer.MoveNext() && tokenizer.Current is { } token)
            {
                switch (token.Kind)
                {
                    case TokenKind.Open:
                        var builder = new MarkupBuilder();
                        foreach (var x in SplitAttributes(token.Value))
                            builder.AddAttribute(x);
                        builders.Push(builder);
                        break;

                    case TokenKind.Close:
                        // A "[/]" with no open tag pops the root, and the following Peek on the
                        // now empty stack throws InvalidOperationException.
                        var src = builders.Pop();
                        var total = builders.Peek();
                        total.Append(src.Create());
                        break;

                    case TokenKind.Text:
                        var current = builders.Peek();
                        current.Append(token.Value);
                        break;

                    default:
                        throw new InvalidOperationException("Encountered unknown markup token.");
                }
            }

            // Tags still open at the end of the text are closed implicitly, innermost first.
            while (builders.Count > 1)
            {
                var src = builders.Pop();
                var total = builders.Peek();
                total.Append(src.Create());
            }

            return builders.Pop().Create();
        }

        /// <summary>
        /// Splits a tag body on whitespace outside double quotes and drops the quotes themselves,
        /// so url=x title="a b" yields "url=x" and "title=a b". A token is never empty.
        /// </summary>
        private static IEnumerable<string> SplitAttributes(string value)
        {
            var sb = new StringBuilder();
            var escape = false;

            foreach (var c in value)
            {
                if (Char.IsWhiteSpace(c))
                {
                    if (escape)
                        sb.Append(c);
                    else if (sb.Length > 0)
                    {
                        yield return sb.ToString();
                        sb.Clear();
                    }
                }
                else if (c == '"')
                    escape = !escape;
                else
                    sb.Append(c);
            }

            if (sb.Length > 0)
                yield return sb.ToString();
        }

        #region Tokenizer

        enum TokenKind
        {
            Text,
            Open,
            Close,
        }

        sealed class Token
        {
            public TokenKind Kind { get; }
            public string Value { get; }

            public Token(TokenKind kind, string value)
            {
                Kind = kind;
                Value = value ?? throw new ArgumentNullException(nameof(value));
            }
        }
        /// <summary>
        /// Reads the text one character at a time through a StringReader and counts consumed
        /// characters in Position. IsEnd compares that count with the text length, so Peek and Read
        /// never see the reader's -1 end marker.
        /// </summary>
        sealed class Tokenizer : IDisposable
        {
            private readonly StringReader _reader;
            private readonly int _length;

            private int Position { get; set; }

            private bool IsEnd => Position >= _length;

            public Token? Current { get; private set; }

            public Tokenizer(string text)
            {
                _reader = new StringReader(text);
                _length = text.Length;
            }

            public bool MoveNext()
            {
                if (IsEnd)
                    return false;

                // A token starting with '[' is markup or an escaped bracket; anything else is text
                // up to the next '['.
                return Peek() == '[' ? ReadMarkup() : ReadText();
            }
            private bool ReadText()
            {
                var sb = new StringBuilder();

                // escapeScope is set by a ']' in text. A second ']' makes "]]" a literal ']',
                // while any other character, or the end of the text, after a single ']' throws.
                var escapeScope = false;

                while (!IsEnd)
                {
                    var c = Peek();

                    if (c == '[')
                        break;

                    if (c == ']')
                    {
                        if (escapeScope)
                        {
                            // The first ']' was already appended, so the second one is read and
                            // discarded.
                            Read();
                            escapeScope = false;
                            continue;
                        }
                        else
                            escapeScope = true;
                    }
                    else if (escapeScope)
                        throw new InvalidOperationException($"Unescaped ']' token at position {Position}");

                    sb.Append(Read());
                }

                if (escapeScope)
                    throw new InvalidOperationException($"Unescaped ']' token at position {Position}");

                Current = new Token(TokenKind.Text, sb.ToString());
                return true;
            }
            private bool ReadMarkup()
            {
                Read();
                if (IsEnd)
                    throw CreateMalformedException(Position);

                char c;
                switch ((c = Peek()))
                {
                    // "[[" is an escaped '[' and becomes a one-character Text token.
                    case '[':
                        Read();
                        Current = new Token(TokenKind.Text, "[");
                        return true;

                    // Only "[/]" closes a tag; any character after the slash other than ']' is
                    // malformed.
                    case '/':
                        Read();
                        if (IsEnd)
                            throw CreateMalformedException(Position);
                        c = Peek();
                        if (c != ']')
                            throw CreateMalformedException(Position);
                        Read();
                        Current = new Token(TokenKind.Close, string.Empty);
                        return true;
                }

                var sb = new StringBuilder();

                // Inside a tag body, parenthesisOpened means a single ']' has just been read, and
                // squareBracketOpened means a single '[' has. Doubling either bracket gives it
                // literally, so "[url=a]]b]x" yields the body "url=a]b" followed by the text "x".
                var squareBracketOpened = false;
                var parenthesisOpened = false;
                while (!IsEnd)
                {
                    switch ((c = Peek()))
                    {
                        case ']':
                            if (squareBracketOpened)
                                break;
                            if (parenthesisOpened)
                            {
                                sb.Append(Read());
                                parenthesisOpened = false;
                                continue;
                            }

                            Read();
                            parenthesisOpened = true;
                            continue;

                        case '[':
                            if (parenthesisOpened)
                                break;
                            if (squareBracketOpened)
                            {
                                sb.Append(Read());
                                squareBracketOpened = false;
                                continue;
                            }

                            Read();
                            squareBracketOpened = true;
                            continue;
                    }

                    // A single ']' followed by any other character ends the tag, and that
                    // character is left unread for the next token.
                    if (parenthesisOpened)
                        break;
                    // A lone '[' inside a tag body is malformed; Position - 1 reports the index of
                    // that '['.
                    if (squareBracketOpened)
                        throw CreateMalformedException(Position - 1);

                    sb.Append(Read());
                }

                // Reaching the end of the text without a closing ']' is malformed, while a single
                // ']' as the very last character still completes the tag.
                if (!parenthesisOpened)
                    throw new InvalidOperationException($"Malformed markup tag at position {Position}.");

                Current = new Token(TokenKind.Open, sb.ToString());
                return true;
            }

            private char Peek()
            {
                if (IsEnd)
                    throw new InvalidOperationException();

                return (char)_reader.Peek();
            }
            private char Read()
            {
                if (IsEnd)
                    throw new InvalidOperationException();

                Position++;

                return (char)_reader.Read();
            }

            public void Dispose() => _reader.Dispose();
            internal static Exception CreateMalformedException(int position) => new InvalidOperationException($"Malformed markup tag at position {position}.");
        }

        #endregion
        #region MarkupBuilder

        /// <summary>
        /// Accumulates one node. Literal text goes into a composite format string with its braces
        /// doubled, and each child Markup becomes a {n} placeholder whose n is its index in the
        /// argument list; for example "a{" followed by a child gives "a{{{0}".
        /// </summary>
        sealed class MarkupBuilder
        {
            private readonly StringBuilder _format = new StringBuilder();
            private IList<(string Name, string? Value)>? _attributes;
            private IList<object>? _args;

            /// <summary>
            /// The lists are created lazily, and a node without attributes or children gets shared
            /// empty arrays.
            /// </summary>
            public Markup Create() => new Markup(_attributes ?? Array.Empty<(string, string?)>(), _format.ToString(), _args ?? Array.Empty<object>());

            public void Append(string text)
            {
                _format.Append(text.Replace("{", "{{").Replace("}", "}}"));
            }
            public void Append(Markup markup)
            {
                if (_args is null)
                    _args = new List<object>();

                _format.Append($"{{{_args.Count}}}");
                _args.Add(markup);
            }

            public void AddAttribute(string text)
            {
                // Splits at the first '='. "size=12px" gives ("size", "12px"), and "color=" gives
                // an empty value rather than null. Text starting with '=' stays whole as a name
                // with a null value.
                var pos = text.IndexOf('=');
                if (pos > 0)
                    AddAttribute(text.Substring(0, pos), text.Substring(pos + 1));
                else
                    AddAttribute(text, null);
            }
            private void AddAttribute(string name, string? value)
            {
                if (_attributes is null)
                    _attributes = new List<(string Name, string? Value)>();

                _attributes.Add((name, value));
            }
        }

        #endregion
    }
}
