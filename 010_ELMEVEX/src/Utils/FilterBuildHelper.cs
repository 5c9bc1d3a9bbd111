using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;

namespace ELMEVEX.Utils
{
	public static class FilterBuildHelper
	{
		public static string ToSearchString(string query, bool toLower, bool toEnglishLetters)
		{
			if (string.IsNullOrEmpty(query))
			{
				return query;
			}
			StringBuilder stringBuilder = new StringBuilder(query.Length);
			bool flag = false;
			foreach (char c in query)
			{
				if (flag)
				{
					stringBuilder.Append(c);
					if (c == '"')
					{
						flag = false;
					}
				}
				else if (c == '"')
				{
					stringBuilder.Append(c);
					flag = true;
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
					char c2 = toLower ? char.ToLower(c) : c;
					if (toEnglishLetters)
					{
						c2 = c2.ToEnglishLetter();
					}
					stringBuilder.Append(c2);
				}
			}
			if (!flag && stringBuilder.Length > 0 && char.IsWhiteSpace(stringBuilder[stringBuilder.Length - 1]))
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
			if (ignoreColumns)
			{
				for (int i = 0; i < filterParts.Length; i++)
				{
					char c = filterParts[i][0];
					int num = filterParts[i].IndexOf(':');
					if (num > 0)
					{
						filterParts[i] = filterParts[i].Substring(num + 1);
						if (c == '+' || c == '-')
						{
							filterParts[i] = c + filterParts[i];
						}
					}
				}
			}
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

		public static string ParseArguments(string query, Action<string, string> onArgumentValue)
		{
			StringBuilder stringBuilder = new StringBuilder();
			bool flag = false;
			string text = null;
			string text2 = "";
			foreach (char c in query)
			{
				if (flag)
				{
					if (c == '"')
					{
						flag = false;
					}
					text2 += c;
				}
				else if (c == '"')
				{
					flag = true;
					text2 += c;
				}
				else if (c == ':' && text == null)
				{
					if (text2.Length == 0)
					{
						stringBuilder.Append(c);
					}
					else
					{
						text = text2;
						text2 = string.Empty;
					}
				}
				else if (char.IsLetterOrDigit(c) || (text != null && IsArgumentValueChar(c)))
				{
					text2 += c;
				}
				else
				{
					if (char.IsWhiteSpace(c) && text != null && text2.Length > 0 && StringUtils.Count(text, '"') == 0 && StringUtils.Count(text2, '"') <= 2)
					{
						onArgumentValue(text, text2.Trim().Trim('"'));
					}
					else
					{
						if (text != null)
						{
							stringBuilder.Append(text);
							stringBuilder.Append(':');
						}
						if (text2.Length > 0)
						{
							stringBuilder.Append(text2);
						}
						stringBuilder.Append(c);
					}
					text = null;
					text2 = string.Empty;
				}
			}
			if (text != null && text2.Length > 0 && StringUtils.Count(text, '"') == 0 && StringUtils.Count(text2, '"') <= 2)
			{
				onArgumentValue(text, text2.Trim().Trim('"'));
			}
			else
			{
				if (text != null)
				{
					stringBuilder.Append(text);
					stringBuilder.Append(':');
				}
				if (text2.Length > 0)
				{
					stringBuilder.Append(text2);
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
			string[] array = GetFilterParts(searchText);
			foreach (string text in array)
			{
				string text2 = text;
				FilterPartType type = (text2[0] == '+') ? FilterPartType.And : ((text2[0] == '-') ? FilterPartType.AndNot : FilterPartType.Or);
				if (type != FilterPartType.Or)
				{
					text2 = text2.Substring(1);
					if (text2.Length == 0)
					{
						continue;
					}
				}
				if (text2[0] == '"')
				{
					text2 = text2.Substring(1);
					if (text2.Length == 0)
					{
						continue;
					}
				}
				if (text2[text2.Length - 1] == '"')
				{
					text2 = text2.Substring(0, text2.Length - 1);
					if (text2.Length == 0)
					{
						continue;
					}
				}
				yield return new FilterPart(text2, type);
			}
		}

		private static string[] GetFilterParts(string searchText)
		{
			Guard.ArgumentNotNullOrWhiteSpace(searchText, "searchText");
			Regex regex = new Regex("(?<Text>(?:[+-]*\"[^\"]+?\")|(?:\\S+))");
			MatchCollection source = regex.Matches(searchText.Trim());
			return (from x in source.Cast<Match>()
				select x.Value.Trim()).ToArray();
		}

		public static Func<string, bool> CreateFilter(string searchText, bool whitespaceAsAndOperator)
		{
			if (string.IsNullOrWhiteSpace(searchText))
			{
				return (string x) => true;
			}
			IEnumerable<FilterPart> searchParts = ParseFilter(searchText, whitespaceAsAndOperator, toLower: false, toEnglishLetters: false, ignoreArguments: true);
			List<Func<string, bool>> conditionals = new List<Func<string, bool>>();
			string[] array = (from x in searchParts
				where x.Type == FilterPartType.Or
				select x.Value).ToArray();
			if (array.Length != 0)
			{
				conditionals.Add((string x) => array.Any((string y) => x.IndexOf(y, StringComparison.CurrentCultureIgnoreCase) != -1));
			}
			string[] array2 = (from x in searchParts
				where x.Type == FilterPartType.And
				select x.Value).ToArray();
			if (array2.Length != 0)
			{
				conditionals.Add((string x) => array2.All((string y) => x.IndexOf(y, StringComparison.CurrentCultureIgnoreCase) != -1));
			}
			string[] array3 = (from x in searchParts
				where x.Type == FilterPartType.AndNot
				select x.Value).ToArray();
			if (array3.Length != 0)
			{
				conditionals.Add((string x) => array3.All((string y) => x.IndexOf(y, StringComparison.CurrentCultureIgnoreCase) == -1));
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
