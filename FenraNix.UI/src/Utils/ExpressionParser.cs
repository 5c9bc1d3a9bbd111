/*
 * Turns text into a LINQ expression tree. Tokenize splits the text into identifier, number,
 * string, char and symbol tokens ending with an End token, and Parser walks those tokens by
 * recursive descent, with one method per precedence level from ?: down to postfix member access,
 * building the tree bottom-up. Names resolve first to the option parameters, then to static
 * members of included or built-in types, then optionally to members of the first parameter, and a
 * caller-supplied resolver can replace any member lookup. The static helpers pick overloads, unify
 * operand types along a fixed numeric widening order and insert conversions. TryParse wraps the
 * result in a lambda over all option parameters and turns parse errors into a message, while
 * DetectIdentifiers only scans tokens to report which root names an expression uses.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Linq.Expressions;
using System.Reflection;
using System.Text;

namespace FenraNix.UI.Utils
{
    /// <summary>
    /// Parses a C#-like expression (literals, parameters, members, method calls, unary/binary operators, ?:, ??) into a lambda
    /// whose parameters are ExpressionParserOptions.Parameters.
    /// </summary>
    public static class ExpressionParser
    {
        /// <summary>
        /// Types whose static members can be used by their CLR name, e.g. Math.Round or
        /// DateTime.Now; FindType consults them after the included types.
        /// </summary>
        private static readonly Type[] s_builtInTypes = { typeof(Math), typeof(string), typeof(DateTime), typeof(TimeSpan), typeof(Convert), typeof(decimal), typeof(int), typeof(double) };
        /// <summary>
        /// Widening rank of numeric types, where a higher index is wider. Promote picks the operand
        /// type with the higher index, and CanConvert allows a conversion only toward an equal or
        /// higher index, so int with decimal becomes decimal and long never converts implicitly to
        /// int.
        /// </summary>
        private static readonly Type[] s_numericOrder = { typeof(sbyte), typeof(byte), typeof(short), typeof(ushort), typeof(int), typeof(uint), typeof(long), typeof(ulong), typeof(float), typeof(double), typeof(decimal) };

        /// <summary>
        /// On success, returns true with a lambda whose parameters are all option parameters in
        /// their given order, used or not; on a parse or type error, returns false with the
        /// exception message and a null lambda.
        /// </summary>
        public static bool TryParse(string expression, ExpressionParserOptions options, out LambdaExpression lambdaExpression, out string errorMessage)
        {
            // A null options object throws rather than returning false, because it is checked
            // before the try block.
            if (options == null)
                throw new ArgumentNullException(nameof(options));

            lambdaExpression = null;
            errorMessage = null;
            try
            {
                // A null expression is treated as empty text, which ParseAll rejects, so the
                // method returns false with the message that the expression is empty.
                var parser = new Parser(expression ?? string.Empty, options);
                var body = parser.ParseAll();
                // When a result type is set, the body is converted to it; a body with no
                // conversion to that type makes ConvertTo throw, and the method returns false.
                if (options.ResultType != null && body.Type != options.ResultType)
                    body = ConvertTo(body, options.ResultType);

                lambdaExpression = Expression.Lambda(body, parser.ParameterExpressions);
                return true;
            }
            catch (Exception ex) when (ex is FormatException || ex is InvalidOperationException || ex is ArgumentException || ex is AmbiguousMatchException)
            {
                errorMessage = ex.Message;
                return false;
            }
        }

        /// <summary>
        /// Root names the expression uses: those that are parameters (dependsOnIdentifiers) and those that are neither parameters nor known types (missingIdentifiers).
        /// </summary>
        public static (IList<string> missingIdentifiers, IList<string> dependsOnIdentifiers) DetectIdentifiers(string expression, ExpressionParserOptions options)
        {
            // Both lists keep first-seen order and hold no duplicates.
            var missing = new List<string>();
            var dependsOn = new List<string>();
            // Works on tokens only, without parsing, so it also reports names from expressions
            // that would not type-check; a FormatException from the tokenizer is not caught here.
            var tokens = Tokenize(expression ?? string.Empty);
            for (var i = 0; i < tokens.Count; i++)
            {
                var token = tokens[i];
                // Keywords and tokens that are not identifiers are never roots.
                if (token.Kind != TokenKind.Identifier || IsKeyword(token.Text))
                    continue;
                // A name right after '.' is a member name, not a root, e.g. in order.Total only
                // order is examined.
                if (i > 0 && tokens[i - 1].Kind == TokenKind.Symbol && tokens[i - 1].Text == ".")
                    continue;

                // Parameter names match case-sensitively. Any other name counts as missing when it
                // is not a known type, but never when UseFirstParameterAsThis is set, because the
                // parser could then resolve it as a member of the first parameter.
                if (options.Parameters.Any(x => x.Name == token.Text))
                {
                    if (!dependsOn.Contains(token.Text))
                        dependsOn.Add(token.Text);
                }
                else if (FindType(options, token.Text) == null && !options.UseFirstParameterAsThis && !missing.Contains(token.Text))
                    missing.Add(token.Text);
            }
            return (missing, dependsOn);
        }

        #region Tokenizer

        /// <summary>
        /// End is added once after the last token, so the parser's Current is always valid.
        /// </summary>
        private enum TokenKind { Identifier, Number, String, Char, Symbol, End }

        /// <summary>
        /// Text is the identifier without its '@', the symbol, or the raw literal source; Value
        /// holds the parsed literal for numbers, strings and chars; Position is the start index
        /// used in error messages.
        /// </summary>
        private readonly struct Token
        {
            public readonly TokenKind Kind;
            public readonly string Text;
            public readonly object Value;
            public readonly int Position;

            public Token(TokenKind kind, string text, object value, int position)
            {
                Kind = kind;
                Text = text;
                Value = value;
                Position = position;
            }

            public override string ToString() => Text;
        }

        /// <summary>
        /// Two-character symbols come before their one-character prefixes because Tokenize takes
        /// the first match, so '??', '?.' and '&lt;=' each become a single token.
        /// </summary>
        private static readonly string[] s_symbols = { "??", "?.", "==", "!=", "<=", ">=", "&&", "||", "=>", "(", ")", "[", "]", ",", ".", "?", ":", "+", "-", "*", "/", "%", "!", "<", ">" };

        /// <summary>
        /// Scans left to right and skips whitespace. It throws FormatException with the position on
        /// an unterminated string or on a character that no rule accepts.
        /// </summary>
        private static List<Token> Tokenize(string text)
        {
            var tokens = new List<Token>();
            var i = 0;
            while (i < text.Length)
            {
                var c = text[i];
                if (char.IsWhiteSpace(c)) { i++; continue; }

                var start = i;
                // A leading '@' is allowed and stripped, so @class yields the identifier class.
                if (char.IsLetter(c) || c == '_' || c == '@')
                {
                    i++;
                    while (i < text.Length && (char.IsLetterOrDigit(text[i]) || text[i] == '_')) i++;
                    var name = text.Substring(start, i - start).TrimStart('@');
                    tokens.Add(new Token(TokenKind.Identifier, name, null, start));
                }
                else if (char.IsDigit(c) || (c == '.' && i + 1 < text.Length && char.IsDigit(text[i + 1])))
                {
                    while (i < text.Length && (char.IsDigit(text[i]) || text[i] == '.')) i++;
                    // Digits and dots are taken together, so a number may start with a dot, as in
                    // .5, and a malformed one such as 1.2.3 reaches the Parse calls and fails
                    // there with FormatException.
                    var number = text.Substring(start, i - start);
                    // One letter right after the digits may be a case-insensitive suffix: m for
                    // decimal, d for double, f for float, l for long; any other letter is left for
                    // the next token.
                    var suffix = i < text.Length ? char.ToLowerInvariant(text[i]) : '\0';
                    object value;
                    switch (suffix)
                    {
                        case 'm': i++; value = decimal.Parse(number, CultureInfo.InvariantCulture); break;
                        case 'd': i++; value = double.Parse(number, CultureInfo.InvariantCulture); break;
                        case 'f': i++; value = float.Parse(number, CultureInfo.InvariantCulture); break;
                        case 'l': i++; value = long.Parse(number, CultureInfo.InvariantCulture); break;
                        default:
                            // Without a suffix, a number with a dot is decimal, not double, e.g.
                            // 1.5 becomes 1.5m; whole numbers are int when they fit and long
                            // otherwise, e.g. 3000000000 becomes long.
                            if (number.Contains('.'))
                                value = decimal.Parse(number, CultureInfo.InvariantCulture);
                            else if (int.TryParse(number, NumberStyles.None, CultureInfo.InvariantCulture, out var intValue))
                                value = intValue;
                            else
                                value = long.Parse(number, CultureInfo.InvariantCulture);
                            break;
                    }
                    // The token text includes the suffix letter.
                    tokens.Add(new Token(TokenKind.Number, text.Substring(start, i - start), value, start));
                }
                else if (c == '"' || c == '\'')
                {
                    // Both quote kinds delimit text; the closing quote must match the opening one,
                    // so the other quote kind may appear inside unescaped.
                    var quote = c;
                    var sb = new StringBuilder();
                    i++;
                    while (true)
                    {
                        if (i >= text.Length)
                            throw new FormatException($"Unterminated string at position {start}.");
                        var ch = text[i++];
                        if (ch == quote) break;
                        // A backslash maps n, r, t and 0 to control characters and any other
                        // character to itself, so a backslash before a quote or another backslash
                        // yields that character.
                        if (ch == '\\' && i < text.Length)
                        {
                            var esc = text[i++];
                            sb.Append(esc switch { 'n' => '\n', 'r' => '\r', 't' => '\t', '0' => '\0', _ => esc });
                        }
                        else sb.Append(ch);
                    }
                    var str = sb.ToString();
                    // A single-quoted literal of exactly one character is a char; any other
                    // single-quoted text, including an empty one, is a string.
                    if (quote == '\'' && str.Length == 1)
                        tokens.Add(new Token(TokenKind.Char, text.Substring(start, i - start), str[0], start));
                    else
                        tokens.Add(new Token(TokenKind.String, text.Substring(start, i - start), str, start));
                }
                else
                {
                    // string.CompareOrdinal with a length compares only the characters that
                    // remain, so a symbol longer than the rest of the text does not match.
                    var symbol = s_symbols.FirstOrDefault(s => string.CompareOrdinal(text, i, s, 0, s.Length) == 0);
                    if (symbol == null)
                        throw new FormatException($"Unexpected character '{c}' at position {i}.");
                    i += symbol.Length;
                    tokens.Add(new Token(TokenKind.Symbol, symbol, null, start));
                }
            }
            tokens.Add(new Token(TokenKind.End, string.Empty, null, text.Length));
            return tokens;
        }

        /// <summary>
        /// Names that DetectIdentifiers never reports; the parser itself gives special meaning only
        /// to true, false and null.
        /// </summary>
        private static bool IsKeyword(string name) => name is "true" or "false" or "null" or "is" or "as" or "typeof";

        #endregion

        #region Parser

        /// <summary>
        /// Each Parse method handles one precedence level and calls the next tighter one, so the
        /// call order from ParseConditional down to ParsePostfix is the operator precedence.
        /// </summary>
        private sealed class Parser
        {
            private readonly List<Token> _tokens;
            private readonly ExpressionParserOptions _options;
            /// <summary>
            /// Index of Current; it advances only past matched tokens, never past End.
            /// </summary>
            private int _index;

            public List<ParameterExpression> ParameterExpressions { get; }

            public Parser(string text, ExpressionParserOptions options)
            {
                _tokens = Tokenize(text);
                _options = options;
                // Created once per parse. The same instances serve identifier lookups, the lambda
                // and the resolver context, which Expression.Lambda needs so the body binds to the
                // lambda's own parameters.
                ParameterExpressions = options.Parameters.Select(x => Expression.Parameter(x.Type, x.Name)).ToList();
            }

            private Token Current => _tokens[_index];
            private bool IsSymbol(string symbol) => Current.Kind == TokenKind.Symbol && Current.Text == symbol;
            private bool Accept(string symbol)
            {
                if (!IsSymbol(symbol))
                    return false;
                _index++;
                return true;
            }
            /// <summary>
            /// Throws FormatException with the current token's position when the symbol is missing.
            /// </summary>
            private void Expect(string symbol)
            {
                if (!Accept(symbol))
                    throw new FormatException($"'{symbol}' expected at position {Current.Position}.");
            }

            /// <summary>
            /// After a full expression only End may remain, so trailing tokens, such as a second
            /// operand without an operator, are reported with their position.
            /// </summary>
            public Expression ParseAll()
            {
                if (Current.Kind == TokenKind.End)
                    throw new FormatException("Expression is empty.");

                var result = ParseConditional();
                if (Current.Kind != TokenKind.End)
                    throw new FormatException($"Unexpected '{Current.Text}' at position {Current.Position}.");
                return result;
            }

            /// <summary>
            /// Right-associative: both branches recurse into ParseConditional, so a ? b : c ? d : e
            /// groups as a ? b : (c ? d : e). The branches are converted to CommonType, e.g. flag ?
            /// 1 : 2.5 yields decimal and flag ? null : 5 yields int?.
            /// </summary>
            private Expression ParseConditional()
            {
                var condition = ParseCoalesce();
                if (!Accept("?"))
                    return condition;

                var ifTrue = ParseConditional();
                Expect(":");
                var ifFalse = ParseConditional();
                var type = CommonType(ifTrue, ifFalse);
                return Expression.Condition(ToBool(condition), ConvertTo(ifTrue, type), ConvertTo(ifFalse, type));
            }
            /// <summary>
            /// Right-associative like ?:, binding tighter than ?: and looser than ||.
            /// </summary>
            private Expression ParseCoalesce()
            {
                var left = ParseOr();
                if (!Accept("??"))
                    return left;

                var right = ParseCoalesce();
                // A left side of non-nullable value type can never be null, so the right side is
                // parsed but dropped, e.g. 5 ?? 3 is 5.
                if (left.Type.IsValueType && Nullable.GetUnderlyingType(left.Type) == null)
                    return left;

                var rightType = right.Type;
                var leftUnderlying = Nullable.GetUnderlyingType(left.Type);
                // A nullable left with a right of its underlying or any numeric type gives a
                // non-nullable result, with the right converted to the underlying type, e.g. count
                // ?? 0 with an int? count yields int.
                if (leftUnderlying != null && (rightType == leftUnderlying || IsNumeric(rightType)))
                    return Expression.Coalesce(left, ConvertTo(right, leftUnderlying));

                // Otherwise both sides are unified and the left is made nullable where it is a
                // value type, since Expression.Coalesce needs a left side that can be null.
                var type = CommonType(left, right);
                return Expression.Coalesce(ConvertTo(left, MakeNullable(type)), ConvertTo(right, type));
            }
            /// <summary>
            /// || and &amp;&amp; are left-associative and short-circuit through OrElse and AndAlso;
            /// operands go through ToBool, so bool? and object operands are accepted.
            /// </summary>
            private Expression ParseOr()
            {
                var left = ParseAnd();
                while (Accept("||"))
                    left = Expression.OrElse(ToBool(left), ToBool(ParseAnd()));
                return left;
            }
            private Expression ParseAnd()
            {
                var left = ParseEquality();
                while (Accept("&&"))
                    left = Expression.AndAlso(ToBool(left), ToBool(ParseEquality()));
                return left;
            }
            /// <summary>
            /// Chains of == and != are left-associative, and MakeEqual decides how each pair is
            /// compared.
            /// </summary>
            private Expression ParseEquality()
            {
                var left = ParseRelational();
                while (true)
                {
                    if (Accept("==")) left = MakeEqual(left, ParseRelational(), false);
                    else if (Accept("!=")) left = MakeEqual(left, ParseRelational(), true);
                    else return left;
                }
            }
            private Expression ParseRelational()
            {
                var left = ParseAdditive();
                while (true)
                {
                    ExpressionType type;
                    if (Accept("<")) type = ExpressionType.LessThan;
                    else if (Accept(">")) type = ExpressionType.GreaterThan;
                    else if (Accept("<=")) type = ExpressionType.LessThanOrEqual;
                    else if (Accept(">=")) type = ExpressionType.GreaterThanOrEqual;
                    else return left;

                    var right = ParseAdditive();
                    // Strings compare ordinally through string.CompareOrdinal against 0, e.g. "a"
                    // < "b" becomes CompareOrdinal("a", "b") < 0.
                    if (left.Type == typeof(string) && right.Type == typeof(string))
                    {
                        var compare = Expression.Call(typeof(string).GetMethod(nameof(string.CompareOrdinal), new[] { typeof(string), typeof(string) })!, left, right);
                        left = Expression.MakeBinary(type, compare, Expression.Constant(0));
                    }
                    else
                    {
                        // Other operands are unified first, e.g. int < decimal compares as
                        // decimal.
                        Promote(ref left, ref right);
                        left = Expression.MakeBinary(type, left, right);
                    }
                }
            }
            private Expression ParseAdditive()
            {
                var left = ParseMultiplicative();
                while (true)
                {
                    if (Accept("+"))
                    {
                        var right = ParseMultiplicative();
                        // + concatenates when either side is a string, boxing both to object, so
                        // "n=" + 5 gives "n=5"; otherwise it is numeric or date arithmetic.
                        if (left.Type == typeof(string) || right.Type == typeof(string))
                            left = Expression.Call(typeof(string).GetMethod(nameof(string.Concat), new[] { typeof(object), typeof(object) })!, ConvertTo(left, typeof(object)), ConvertTo(right, typeof(object)));
                        else
                            left = MakeArithmetic(ExpressionType.Add, left, right);
                    }
                    else if (Accept("-")) left = MakeArithmetic(ExpressionType.Subtract, left, ParseMultiplicative());
                    else return left;
                }
            }
            private Expression ParseMultiplicative()
            {
                var left = ParseUnary();
                while (true)
                {
                    if (Accept("*")) left = MakeArithmetic(ExpressionType.Multiply, left, ParseUnary());
                    else if (Accept("/")) left = MakeArithmetic(ExpressionType.Divide, left, ParseUnary());
                    else if (Accept("%")) left = MakeArithmetic(ExpressionType.Modulo, left, ParseUnary());
                    else return left;
                }
            }
            /// <summary>
            /// Prefix operators bind tighter than any binary one and may be stacked, e.g. !!x or -
            /// -1; unary + returns its operand unchanged.
            /// </summary>
            private Expression ParseUnary()
            {
                if (Accept("!"))
                    return Expression.Not(ToBool(ParseUnary()));
                if (Accept("-"))
                {
                    var operand = ParseUnary();
                    // A minus on a numeric literal is folded into a negative constant of the same
                    // type, so -5 is the int constant -5 rather than a Negate node.
                    if (operand is ConstantExpression c && c.Value != null && IsNumeric(c.Type))
                        return Expression.Constant(Negate(c.Value), c.Type);
                    return Expression.Negate(operand);
                }
                if (Accept("+"))
                    return ParseUnary();
                // The path is the dotted name from a parameter, e.g. order for the identifier
                // order; ParsePostfix extends it for the resolver.
                return ParsePostfix(ParsePrimary(out var path), path);
            }

            private Expression ParsePrimary(out string path)
            {
                path = null;
                var token = Current;
                switch (token.Kind)
                {
                    case TokenKind.Number:
                    case TokenKind.String:
                    case TokenKind.Char:
                        _index++;
                        // The literal keeps the CLR type of its parsed value, e.g. int, long,
                        // decimal, string or char.
                        return Expression.Constant(token.Value);

                    case TokenKind.Identifier:
                        _index++;
                        switch (token.Text)
                        {
                            case "true": return Expression.Constant(true);
                            case "false": return Expression.Constant(false);
                            // An untyped null is an object constant; the operator helpers
                            // recognize it with IsNullConstant and retype it to the other
                            // operand's type.
                            case "null": return Expression.Constant(null);
                        }
                        return ParseIdentifier(token, out path);

                    case TokenKind.Symbol when token.Text == "(":
                        _index++;
                        // Parentheses reset precedence; the path stays null, so members reached
                        // through a parenthesized expression get no full path.
                        var inner = ParseConditional();
                        Expect(")");
                        return inner;

                    default:
                        throw new FormatException($"Unexpected '{token.Text}' at position {token.Position}.");
                }
            }
            /// <summary>
            /// Resolution order is option parameters first, then a type from FindType, then a
            /// member of the first parameter when UseFirstParameterAsThis is set; a parameter
            /// therefore hides a type of the same name.
            /// </summary>
            private Expression ParseIdentifier(Token token, out string path)
            {
                var name = token.Text;
                path = null;

                var parameter = ParameterExpressions.FirstOrDefault(x => x.Name == name);
                if (parameter != null)
                {
                    path = name;
                    return parameter;
                }

                var type = FindType(_options, name);
                if (type != null)
                {
                    // Static member or method of an included type
                    Expect(".");
                    // A type name must be followed by '.' and a member name; a bare type name
                    // fails at Expect.
                    var member = Current;
                    if (member.Kind != TokenKind.Identifier)
                        throw new FormatException($"Member name expected at position {member.Position}.");
                    _index++;
                    // An opening parenthesis after the member name makes it a static method call;
                    // otherwise it must be a static property or field.
                    if (IsSymbol("("))
                        return MakeCall(null, type, member.Text, ParseArguments());
                    return MakeMember(null, type, member.Text) ?? throw new FormatException($"'{type.Name}' has no static member '{member.Text}'.");
                }

                // Any other name is taken as a member or method of the first parameter, e.g. Total
                // is read as p.Total with path p.Total, where p is that parameter's name.
                if (_options.UseFirstParameterAsThis && ParameterExpressions.Count > 0)
                {
                    var @this = ParameterExpressions[0];
                    if (IsSymbol("("))
                        return MakeCall(@this, @this.Type, name, ParseArguments());

                    path = @this.Name + "." + name;
                    return ResolveMember(@this, name, path);
                }

                throw new FormatException($"Unknown identifier '{name}' at position {token.Position}.");
            }
            /// <summary>
            /// Applies member access, null-conditional access, calls and indexers from left to
            /// right, e.g. a.b?.c[0].d.
            /// </summary>
            private Expression ParsePostfix(Expression expression, string path)
            {
                while (true)
                {
                    // Once a plain '.' is accepted, the following Accept of '?.' fails, so
                    // conditional is true only for '?.'.
                    if (Accept(".") || IsSymbol("?."))
                    {
                        var conditional = Accept("?.");
                        var member = Current;
                        if (member.Kind != TokenKind.Identifier)
                            throw new FormatException($"Member name expected at position {member.Position}.");
                        _index++;

                        Expression next;
                        if (IsSymbol("("))
                        {
                            // A method call ends the path, since its result no longer maps to a
                            // member chain.
                            next = MakeCall(expression, expression.Type, member.Text, ParseArguments());
                            path = null;
                        }
                        else
                        {
                            path = path != null ? path + "." + member.Text : null;
                            next = ResolveMember(expression, member.Text, path);
                        }

                        // ?. on a reference-type receiver becomes receiver == null ? null :
                        // member, with the member widened to nullable so that null can be
                        // returned, e.g. a string receiver with ?.Length yields int?. On a
                        // value-type receiver it acts as a plain '.'.
                        if (conditional && !expression.Type.IsValueType)
                        {
                            var type = MakeNullable(next.Type);
                            next = Expression.Condition(Expression.Equal(expression, Expression.Constant(null, expression.Type)), Expression.Constant(null, type), ConvertTo(next, type));
                        }
                        expression = next;
                    }
                    else if (Accept("["))
                    {
                        var arguments = new List<Expression> { ParseConditional() };
                        while (Accept(","))
                            arguments.Add(ParseConditional());
                        Expect("]");
                        path = null;
                        // Arrays use the first index, converted to int; other types call their
                        // get_Item accessor through MakeCall, which matches indexers by argument
                        // count and types.
                        expression = expression.Type.IsArray
                            ? Expression.ArrayIndex(expression, ConvertTo(arguments[0], typeof(int)))
                            : MakeCall(expression, expression.Type, "get_Item", arguments);
                    }
                    else return expression;
                }
            }
            /// <summary>
            /// Empty parentheses give no arguments; otherwise the arguments are comma-separated
            /// full expressions, and a trailing comma fails.
            /// </summary>
            private List<Expression> ParseArguments()
            {
                Expect("(");
                var arguments = new List<Expression>();
                if (!Accept(")"))
                {
                    do arguments.Add(ParseConditional());
                    while (Accept(","));
                    Expect(")");
                }
                return arguments;
            }

            /// <summary>
            /// The custom resolver is asked first and wins with any non-null result; otherwise a
            /// public property or field is looked up, and FormatException is thrown when none
            /// exists.
            /// </summary>
            private Expression ResolveMember(Expression instance, string name, string path)
            {
                if (_options.CustomPropertyResolver != null)
                {
                    var custom = _options.CustomPropertyResolver(new MemberResolverContext(this, instance, name, path));
                    if (custom != null)
                        return custom;
                }

                return MakeMember(instance, instance.Type, name) ?? throw new FormatException($"'{instance.Type.Name}' has no member '{name}'.");
            }

            /// <summary>
            /// Lookup by exact name that returns null when no parameter matches; resolvers reach it
            /// through MemberResolverContext.
            /// </summary>
            public ParameterExpression GetParameter(string name) => ParameterExpressions.FirstOrDefault(x => x.Name == name);
        }

        /// <summary>
        /// Gives a custom resolver the receiver expression, the member name, the dotted path from a
        /// parameter (null once a call, an indexer or parentheses broke the chain) and lookup of
        /// this parse's own parameter expressions, so a returned expression can bind to them.
        /// </summary>
        private sealed class MemberResolverContext : IExpressionParserMemberResolverContext
        {
            private readonly Parser _parser;

            public Expression Instance { get; }
            public string MemberName { get; }
            public string MemberFullPath { get; }

            public MemberResolverContext(Parser parser, Expression instance, string memberName, string memberFullPath)
            {
                _parser = parser;
                Instance = instance;
                MemberName = memberName;
                MemberFullPath = memberFullPath;
            }

            public ParameterExpression GetParameter(string name) => _parser.GetParameter(name);
        }

        #endregion

        #region Helpers

        /// <summary>
        /// Included types are searched first by their simple Name, case-sensitively, so they shadow
        /// built-ins. Built-ins match their CLR names, such as String or Int32, and the final
        /// switch adds lower-case C# aliases like string, int and double.
        /// </summary>
        private static Type FindType(ExpressionParserOptions options, string name)
        {
            return options.IncludedTypes.FirstOrDefault(x => x.Name == name)
                ?? s_builtInTypes.FirstOrDefault(x => x.Name == name)
                ?? name switch { "Math" => typeof(Math), "string" => typeof(string), "decimal" => typeof(decimal), "int" => typeof(int), "double" => typeof(double), _ => null };
        }

        /// <summary>
        /// Looks up a public property or field, ignoring case; the member is static when instance
        /// is null. Returns null when nothing matches.
        /// </summary>
        private static Expression MakeMember(Expression instance, Type type, string name)
        {
            var flags = BindingFlags.Public | BindingFlags.IgnoreCase | (instance == null ? BindingFlags.Static : BindingFlags.Instance);
            // Properties declared on the type itself are tried first, so a property redeclared in
            // a derived type is chosen without also matching the inherited one, which could
            // otherwise make GetProperty throw AmbiguousMatchException.
            var property = type.GetProperty(name, flags | BindingFlags.DeclaredOnly) ?? type.GetProperty(name, flags);
            // Indexed properties are skipped; indexers are reached through get_Item in
            // ParsePostfix.
            if (property != null && property.GetIndexParameters().Length == 0)
                return Expression.Property(instance, property);

            var field = type.GetField(name, flags);
            if (field != null)
                return field.IsLiteral ? Expression.Constant(field.GetValue(null), field.FieldType) : Expression.Field(instance, field);

            // Reflection on an interface type does not include members of the interfaces it
            // extends, so each base interface is searched in turn.
            if (type.IsInterface)
            {
                foreach (var baseInterface in type.GetInterfaces())
                {
                    var result = MakeMember(instance, baseInterface, name);
                    if (result != null)
                        return result;
                }
            }
            return null;
        }
        /// <summary>
        /// Picks a public overload, static when instance is null, whose name matches ignoring case
        /// and whose parameter count equals the argument count; generic method definitions are
        /// excluded.
        /// </summary>
        private static Expression MakeCall(Expression instance, Type type, string name, IList<Expression> arguments)
        {
            var flags = BindingFlags.Public | BindingFlags.IgnoreCase | (instance == null ? BindingFlags.Static : BindingFlags.Instance);
            var candidates = type.GetMethods(flags).Where(x => string.Equals(x.Name, name, StringComparison.OrdinalIgnoreCase) && !x.IsGenericMethodDefinition && x.GetParameters().Length == arguments.Count);
            // For an interface receiver, methods of the interfaces it extends are added as
            // candidates too.
            if (instance != null && type.IsInterface)
                candidates = candidates.Concat(type.GetInterfaces().SelectMany(x => x.GetMethods()).Where(x => x.Name == name && x.GetParameters().Length == arguments.Count));

            MethodInfo best = null;
            var bestScore = int.MaxValue;
            foreach (var method in candidates)
            {
                var parameters = method.GetParameters();
                // Each argument scores 0 when its type equals the parameter type, 1 when it is
                // assignable, and 2 when CanConvert allows a widening; any other argument rules
                // the overload out. The lowest total wins, and on a tie the first candidate found
                // is kept. E.g. for Math.Max(1, 2.5m), Max(decimal, decimal) scores 2, while the
                // int, long and double overloads are ruled out by the decimal argument.
                var score = 0;
                var ok = true;
                for (var i = 0; i < parameters.Length && ok; i++)
                {
                    var argumentType = arguments[i].Type;
                    var parameterType = parameters[i].ParameterType;
                    if (argumentType == parameterType) continue;
                    if (parameterType.IsAssignableFrom(argumentType)) score += 1;
                    else if (CanConvert(arguments[i], parameterType)) score += 2;
                    else ok = false;
                }
                if (ok && score < bestScore)
                {
                    best = method;
                    bestScore = score;
                }
            }

            if (best == null)
            {
                // With no match, a parameterless ToString on any receiver not typed object falls
                // back to object.ToString on the boxed value.
                if (instance != null && instance.Type != typeof(object) && name == "ToString" && arguments.Count == 0)
                    return Expression.Call(ConvertTo(instance, typeof(object)), typeof(object).GetMethod(nameof(ToString))!);
                throw new FormatException($"'{type.Name}' has no method '{name}' for {arguments.Count} argument(s).");
            }

            // Arguments are converted to the exact parameter types, and an instance receiver to
            // the method's declaring type, because Expression.Call requires matching types.
            var converted = best.GetParameters().Select((p, i) => ConvertTo(arguments[i], p.ParameterType)).ToArray();
            return best.IsStatic ? Expression.Call(best, converted) : Expression.Call(ConvertTo(instance, best.DeclaringType), best, converted);
        }

        /// <summary>
        /// Chooses how to compare by checking the operand types in order; the result is negated for
        /// !=.
        /// </summary>
        private static Expression MakeEqual(Expression left, Expression right, bool notEqual)
        {
            Expression result;
            // Value types of the same type, and strings, use Expression.Equal directly, so strings
            // compare by value.
            if (left.Type == right.Type && (left.Type.IsValueType || left.Type == typeof(string)))
                result = Expression.Equal(left, right);
            else if (IsNullConstant(left) || IsNullConstant(right))
            {
                var other = IsNullConstant(left) ? right : left;
                // Comparing a non-nullable value type with null is folded to false, so count ==
                // null is false and count != null is true; otherwise the other side is compared
                // with a null of its own type.
                result = other.Type.IsValueType && Nullable.GetUnderlyingType(other.Type) == null
                    ? Expression.Constant(false)
                    : Expression.Equal(other, Expression.Constant(null, other.Type));
            }
            else if (IsNumeric(UnderlyingType(left.Type)) && IsNumeric(UnderlyingType(right.Type)) || UnderlyingType(left.Type) == UnderlyingType(right.Type))
            {
                // Numeric pairs, nullable or not, and pairs with the same underlying type are
                // unified by Promote first, e.g. int? == long compares as long?. Two expressions
                // of the same reference type also land here and use Expression.Equal's reference
                // or operator equality.
                Promote(ref left, ref right);
                result = Expression.Equal(left, right);
            }
            else if (UnderlyingType(left.Type).IsEnum && right.Type == typeof(string) || UnderlyingType(right.Type).IsEnum && left.Type == typeof(string))
            {
                // An enum compared with a string compares the enum's name, e.g. Type == "Error".
                var toString = typeof(object).GetMethod(nameof(ToString))!;
                var l = left.Type == typeof(string) ? left : Expression.Call(ConvertTo(left, typeof(object)), toString);
                var r = right.Type == typeof(string) ? right : Expression.Call(ConvertTo(right, typeof(object)), toString);
                result = Expression.Equal(l, r);
            }
            else
                result = Expression.Call(typeof(object).GetMethod(nameof(Equals), new[] { typeof(object), typeof(object) })!, ConvertTo(left, typeof(object)), ConvertTo(right, typeof(object)));

            // Any other pair falls back to the static object.Equals on boxed operands, and !=
            // wraps whichever result was built in Not.
            return notEqual ? Expression.Not(result) : result;
        }
        /// <summary>
        /// DateTime minus DateTime yields TimeSpan, and a DateTime with a TimeSpan right operand
        /// keeps the operator as written; all other pairs are unified by Promote before the binary
        /// node is built.
        /// </summary>
        private static Expression MakeArithmetic(ExpressionType type, Expression left, Expression right)
        {
            if (left.Type == typeof(DateTime) && type == ExpressionType.Subtract && right.Type == typeof(DateTime))
                return Expression.Subtract(left, right);
            if (left.Type == typeof(DateTime) && right.Type == typeof(TimeSpan))
                return Expression.MakeBinary(type, left, right);

            Promote(ref left, ref right);
            return Expression.MakeBinary(type, left, right);
        }

        /// <summary>
        /// Converts both operands to one type. That type is the non-null side's type when the other
        /// is a null literal, the higher-ranked type in s_numericOrder for two numbers, the shared
        /// type for equal underlying types, or an enum's underlying type against a number; other
        /// pairs throw InvalidOperationException.
        /// </summary>
        private static void Promote(ref Expression left, ref Expression right)
        {
            if (left.Type == right.Type)
                return;

            var l = UnderlyingType(left.Type);
            var r = UnderlyingType(right.Type);
            // The result is nullable when either side is Nullable or a null literal, e.g. int?
            // with long gives long?, and null with int gives int?.
            var nullable = left.Type != l || right.Type != r || IsNullConstant(left) || IsNullConstant(right);

            Type target;
            if (IsNullConstant(left)) target = r;
            else if (IsNullConstant(right)) target = l;
            else if (IsNumeric(l) && IsNumeric(r)) target = Array.IndexOf(s_numericOrder, l) >= Array.IndexOf(s_numericOrder, r) ? l : r;
            else if (l == r) target = l;
            else if (l.IsEnum && IsNumeric(r)) target = Enum.GetUnderlyingType(l);
            else if (r.IsEnum && IsNumeric(l)) target = Enum.GetUnderlyingType(r);
            else throw new InvalidOperationException($"Operator can not be applied to '{left.Type.Name}' and '{right.Type.Name}'.");

            // Reference types are left as they are, so null with a string gives string.
            if (nullable && target.IsValueType)
                target = MakeNullable(target);

            left = ConvertTo(left, target);
            right = ConvertTo(right, target);
        }
        /// <summary>
        /// Gives the type that both branches of ?:, or both sides of ??, can share: the other side
        /// made nullable against a null literal, the Promote target when one exists, or object when
        /// Promote throws, e.g. flag ? "a" : 1 gives object.
        /// </summary>
        private static Type CommonType(Expression a, Expression b)
        {
            if (a.Type == b.Type) return a.Type;
            if (IsNullConstant(a)) return MakeNullable(b.Type);
            if (IsNullConstant(b)) return MakeNullable(a.Type);

            var l = a; var r = b;
            try
            {
                Promote(ref l, ref r);
                return l.Type;
            }
            catch (InvalidOperationException)
            {
                return typeof(object);
            }
        }

        /// <summary>
        /// Accepts bool as it is. A bool? counts as true only when it holds true, so null is false;
        /// an object is compared with a boxed true through object.Equals; any other type throws.
        /// </summary>
        private static Expression ToBool(Expression expression)
        {
            if (expression.Type == typeof(bool))
                return expression;
            if (expression.Type == typeof(bool?))
                return Expression.Equal(expression, Expression.Constant(true, typeof(bool?)));
            if (expression.Type == typeof(object))
                return Expression.Call(typeof(object).GetMethod(nameof(Equals), new[] { typeof(object), typeof(object) })!, expression, Expression.Constant(true, typeof(object)));
            throw new InvalidOperationException($"Boolean expected, found '{expression.Type.Name}'.");
        }
        /// <summary>
        /// A null literal becomes a null constant of the target type instead of a Convert node;
        /// other mismatches use Expression.Convert, which throws InvalidOperationException when no
        /// conversion exists.
        /// </summary>
        private static Expression ConvertTo(Expression expression, Type type)
        {
            if (expression.Type == type)
                return expression;
            if (expression is ConstantExpression c && c.Value == null)
                return Expression.Constant(null, type);
            return Expression.Convert(expression, type);
        }
        /// <summary>
        /// Implicit conversions that MakeCall accepts: null to reference or Nullable types,
        /// anything to object, numeric widening by s_numericOrder such as int to long, and the same
        /// underlying type, which covers both T to T? and T? to T.
        /// </summary>
        private static bool CanConvert(Expression expression, Type type)
        {
            if (IsNullConstant(expression))
                return !type.IsValueType || Nullable.GetUnderlyingType(type) != null;
            if (type == typeof(object))
                return true;

            var from = UnderlyingType(expression.Type);
            var to = UnderlyingType(type);
            return IsNumeric(from) && IsNumeric(to) && Array.IndexOf(s_numericOrder, from) <= Array.IndexOf(s_numericOrder, to) || from == to;
        }

        /// <summary>
        /// Matches any constant holding null, whatever its declared type.
        /// </summary>
        private static bool IsNullConstant(Expression expression) => expression is ConstantExpression { Value: null };
        private static bool IsNumeric(Type type) => Array.IndexOf(s_numericOrder, type) >= 0;
        private static Type UnderlyingType(Type type) => Nullable.GetUnderlyingType(type) ?? type;
        /// <summary>
        /// Wraps non-nullable value types in Nullable&lt;T&gt;; reference types and types already
        /// nullable are returned unchanged.
        /// </summary>
        private static Type MakeNullable(Type type) => type.IsValueType && Nullable.GetUnderlyingType(type) == null ? typeof(Nullable<>).MakeGenericType(type) : type;
        /// <summary>
        /// Folds a minus into a literal; supports only int, long, decimal, double and float values
        /// and throws for any other.
        /// </summary>
        private static object Negate(object value) => value switch
        {
            int i => -i,
            long l => -l,
            decimal m => -m,
            double d => -d,
            float f => -f,
            _ => throw new InvalidOperationException("Unary minus is not supported for " + value.GetType().Name + ".")
        };

        #endregion
    }
}
