/*
 * Holds one parsed search term: its text, how it combines with the other terms, and the argument
 * name for name:value terms.
 */
namespace ELMEVEX.Utils
{
	public class FilterPart
	{
		public FilterPartType Type { get; }

		public string Argument { get; }

		public string Value { get; }

		public FilterPart(string value)
		{
			Value = value;
		}

		public FilterPart(string value, FilterPartType type)
		{
			Type = type;
			Value = value;
		}

		public FilterPart(string argument, string value, FilterPartType type)
		{
			Type = type;
			Argument = argument;
			Value = value;
		}
	}
}
