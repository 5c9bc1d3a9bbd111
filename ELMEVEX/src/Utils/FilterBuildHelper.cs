/*
 * Turns free-text search input into parsed terms and a string predicate. ParseFilter runs the
 * stages in order. ToSearchString collapses whitespace outside quotes. CorrectFilter tokenizes and
 * can strip column prefixes or force + on later terms. ParseArguments pulls out name:value pairs
 * through a callback. Remaining tokens become FilterPart values typed by a leading + (And), -
 * (AndNot) or neither (Or), and CreateFilter turns them into case-insensitive substring checks.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;

namespace ELMEVEX.Utils
{
	public static class FilterBuildHelper
	{
		/// <summary>
		/// Outside quotes, whitespace runs become one space, leading whitespace is dropped, and
		/// characters may be lowercased and passed to ToEnglishLetter. Quoted text, quotes
		/// included, is copied unchanged. Example: '  Foo   "a  B" ' with toLower gives 'foo "a
		/// B"'.
		/// </summary>
		public static string ToSearchString(string query, bool toLower, bool toEnglishLetters)
		{
			if (string.IsNullOrEmpty(query))
			{
				return query;
			}
			StringBuilder stringBuilder = new StringBuilder(query.Length);
			bool inQuotes = false;
			foreach (char c in query)
			{
				if (inQuotes)
				{
					stringBuilder.Append(c);
					if (c == '"')
					{
						inQuotes = false;
					}
				}
				else if (c == '"')
				{
					stringBuilder.Append(c);
					inQuotes = true;
				}
				else if (char.IsWhiteSpace(c))
				{
					if (stringBuilder.Length > 0 && !char.IsWhiteSpace(stringBuilder[stringBuilder.Length - 1]))
					{
						stringBuilder.Append(' ');
					}
				}
				else
				{
					char normalized = toLower ? char.ToLower(c) : c;
					if (toEnglishLetters)
					{
						normalized = normalized.ToEnglishLetter();
					}
					stringBuilder.Append(normalized);
				}
			}
			// Trailing space is trimmed only when no quote is left open, so whitespace inside an
			// unclosed quote stays.
			if (!inQuotes && stringBuilder.Length > 0 && char.IsWhiteSpace(stringBuilder[stringBuilder.Length - 1]))
			{
				stringBuilder.Remove(stringBuilder.Length - 1, 1);
			}
			return stringBuilder.ToString();
		}

		public static string CorrectFilter(string searchText, bool replaceOrWithAnd, bool ignoreColumns)
		{
			if (string.IsNullOrWhiteSpace(searchText))
			{
				return string.Empty;
			}
			string[] filterParts = GetFilterParts(searchText);
			// Cuts a column prefix up to the first colon but keeps a leading sign, so '+name:foo'
			// becomes '+foo'. A colon at index 0 is left alone, and 'name:' becomes empty, which
			// the final join drops.
			if (ignoreColumns)
			{
				for (int i = 0; i < filterParts.Length; i++)
				{
					char c = filterParts[i][0];
					int colonIndex = filterParts[i].IndexOf(':');
					if (colonIndex > 0)
					{
						filterParts[i] = filterParts[i].Substring(colonIndex + 1);
						if (c == '+' || c == '-')
						{
							filterParts[i] = c + filterParts[i];
						}
					}
				}
			}
			// The first term keeps its type and each later unsigned term gets '+', so 'a b -c'
			// becomes 'a +b -c'. ParseFilter then reads 'a' as Or and 'b' as And, and CreateFilter
			// ends up requiring both.
			if (replaceOrWithAnd)
			{
				for (int j = 1; j < filterParts.Length; j++)
				{
					if (filterParts[j].Length > 0 && filterParts[j][0] != '+' && filterParts[j][0] != '-')
					{
						filterParts[j] = "+" + filterParts[j];
					}
				}
			}
			return string.Join(" ", filterParts.Where((string x) => x.Length > 0));
		}

		/// <summary>
		/// The first colon after a non-empty token turns that token into the argument name; from
		/// then on, quoted text and IsArgumentValueChar punctuation extend the value. When
		/// whitespace follows, the pair is reported if the name has no quotes and the value has at
		/// most two; the value is trimmed of quotes first, and anything else is written back.
		/// Example: 'abc author:"john doe" x' reports (author, john doe) and returns 'abc x'.
		/// </summary>
		public static string ParseArguments(string query, Action<string, string> onArgumentValue)
		{
			StringBuilder stringBuilder = new StringBuilder();
			bool inQuotes = false;
			string argumentName = null;
			string token = "";
			foreach (char c in query)
			{
				if (inQuotes)
				{
					if (c == '"')
					{
						inQuotes = false;
					}
					token += c;
				}
				else if (c == '"')
				{
					inQuotes = true;
					token += c;
				}
				else if (c == ':' && argumentName == null)
				{
					if (token.Length == 0)
					{
						stringBuilder.Append(c);
					}
					else
					{
						argumentName = token;
						token = string.Empty;
					}
				}
				else if (char.IsLetterOrDigit(c) || (argumentName != null && IsArgumentValueChar(c)))
				{
					token += c;
				}
				else
				{
					if (char.IsWhiteSpace(c) && argumentName != null && token.Length > 0 && StringUtils.Count(argumentName, '"') == 0 && StringUtils.Count(token, '"') <= 2)
					{
						onArgumentValue(argumentName, token.Trim().Trim('"'));
					}
					else
					{
						if (argumentName != null)
						{
							stringBuilder.Append(argumentName);
							stringBuilder.Append(':');
						}
						if (token.Length > 0)
						{
							stringBuilder.Append(token);
						}
						stringBuilder.Append(c);
					}
					argumentName = null;
					token = string.Empty;
				}
			}
			// The last token has no whitespace after it, so the same test runs once more at the
			// end of input.
			if (argumentName != null && token.Length > 0 && StringUtils.Count(argumentName, '"') == 0 && StringUtils.Count(token, '"') <= 2)
			{
				onArgumentValue(argumentName, token.Trim().Trim('"'));
			}
			else
			{
				if (argumentName != null)
				{
					stringBuilder.Append(argumentName);
					stringBuilder.Append(':');
				}
				if (token.Length > 0)
				{
					stringBuilder.Append(token);
				}
			}
			return stringBuilder.ToString().Trim();
		}

		private static bool IsArgumentValueChar(char c)
		{
			switch (c)
			{
			case '/':
			case '\\':
			case '.':
			case '_':
			case '-':
			case '@':
			case '#':
			case '&':
			case '+':
			case '=':
			case '!':
			case '$':
			case '%':
			case '*':
			case '(':
			case ')':
				return true;
			default:
				return false;
			}
		}

		/// <summary>
		/// Arguments go into a dictionary, so a repeated name keeps its last value, and each is
		/// yielded first as an And part. ignoreArguments also makes CorrectFilter strip column
		/// prefixes, so those terms match as plain text. As an iterator, none of this runs until
		/// the result is enumerated.
		/// </summary>
		public static IEnumerable<FilterPart> ParseFilter(string searchText, bool whitespaceAsAndOperator, bool toLower, bool toEnglishLetters, bool ignoreArguments)
		{
			searchText = ToSearchString(searchText, toLower, toEnglishLetters);
			searchText = CorrectFilter(searchText, whitespaceAsAndOperator, ignoreArguments);
			if (!ignoreArguments)
			{
				Dictionary<string, string> arguments = new Dictionary<string, string>();
				searchText = ParseArguments(searchText, delegate(string a, string v)
				{
					arguments[a] = v;
				});
				foreach (KeyValuePair<string, string> argument in arguments)
				{
					yield return new FilterPart(argument.Key, argument.Value, FilterPartType.And);
				}
			}
			if (string.IsNullOrWhiteSpace(searchText))
			{
				yield break;
			}
			string[] filterParts = GetFilterParts(searchText);
			foreach (string filterPart in filterParts)
			{
				string value = filterPart;
				// One leading sign sets the type and is removed, then one quote at each end. A
				// term that becomes empty at any step is skipped; for example '-"foo bar"' yields
				// AndNot 'foo bar'.
				FilterPartType type = (value[0] == '+') ? FilterPartType.And : ((value[0] == '-') ? FilterPartType.AndNot : FilterPartType.Or);
				if (type != FilterPartType.Or)
				{
					value = value.Substring(1);
					if (value.Length == 0)
					{
						continue;
					}
				}
				if (value[0] == '"')
				{
					value = value.Substring(1);
					if (value.Length == 0)
					{
						continue;
					}
				}
				if (value[value.Length - 1] == '"')
				{
					value = value.Substring(0, value.Length - 1);
					if (value.Length == 0)
					{
						continue;
					}
				}
				yield return new FilterPart(value, type);
			}
		}

		private static string[] GetFilterParts(string searchText)
		{
			Guard.ArgumentNotNullOrWhiteSpace(searchText, "searchText");
			// Matches either a quoted phrase with optional leading signs or a run of
			// non-whitespace, so '+"a b" c' splits into '+"a b"' and 'c'.
			return (from x in new Regex("(?<Text>(?:[+-]*\"[^\"]+?\")|(?:\\S+))").Matches(searchText.Trim()).Cast<Match>()
				select x.Value.Trim()).ToArray();
		}

		public static Func<string, bool> CreateFilter(string searchText, bool whitespaceAsAndOperator)
		{
			if (string.IsNullOrWhiteSpace(searchText))
			{
				return (string x) => true;
			}
			// searchParts is a lazy sequence, so each of the three queries below reruns the parse.
			IEnumerable<FilterPart> searchParts = ParseFilter(searchText, whitespaceAsAndOperator, toLower: false, toEnglishLetters: false, ignoreArguments: true);
			List<Func<string, bool>> conditionals = new List<Func<string, bool>>();
			string[] orValues = (from x in searchParts
				where x.Type == FilterPartType.Or
				select x.Value).ToArray();
			if (orValues.Length != 0)
			{
				// Or terms pass when any one appears, And terms when all appear, and AndNot terms
				// when none appear, each by current-culture case-insensitive substring. The groups
				// present are combined with AND.
				conditionals.Add((string x) => orValues.Any((string y) => x.IndexOf(y, StringComparison.CurrentCultureIgnoreCase) != -1));
			}
			string[] andValues = (from x in searchParts
				where x.Type == FilterPartType.And
				select x.Value).ToArray();
			if (andValues.Length != 0)
			{
				conditionals.Add((string x) => andValues.All((string y) => x.IndexOf(y, StringComparison.CurrentCultureIgnoreCase) != -1));
			}
			string[] andNotValues = (from x in searchParts
				where x.Type == FilterPartType.AndNot
				select x.Value).ToArray();
			if (andNotValues.Length != 0)
			{
				conditionals.Add((string x) => andNotValues.All((string y) => x.IndexOf(y, StringComparison.CurrentCultureIgnoreCase) == -1));
			}
			if (conditionals.Count == 0)
			{
				return (string x) => true;
			}
			if (conditionals.Count == 1)
			{
				return conditionals[0];
			}
			return (string x) => conditionals.All((Func<string, bool> y) => y(x));
		}
	}
}
