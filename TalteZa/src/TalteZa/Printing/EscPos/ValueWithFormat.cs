/*
 * Pairs a value with the format string that MacroResolver applies instead of a macro's format=
 * option.
 */
namespace TalteZa.Printing.EscPos
{
    public class ValueWithFormat
    {
        public object Value { get; }
        public string Format { get; }

        public ValueWithFormat(object value, string format)
        {
            Value = value;
            Format = format;
        }
    }
}
