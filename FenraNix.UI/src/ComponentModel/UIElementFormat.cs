/*
 * Base for row and cell formats, holding the condition text, colors and font. Equality and hashing
 * use only these values, so two formats with the same text and styles compare equal even when
 * their compiled conditions are different delegates.
 */
namespace FenraNix.UI.ComponentModel
{
    internal abstract class UIElementFormat
    {
        public string ConditionExpression { get; }
        public UIColor Color { get; set; }
        public UIColor BackgroundColor { get; set; }
        public UIFont Font { get; set; }

        protected UIElementFormat(string conditionExpression)
        {
            ConditionExpression = conditionExpression;
        }

        public override int GetHashCode()
        {
            unchecked
            {
                var hash = ConditionExpression?.GetHashCode() ?? 0;
                hash = (hash * 397) ^ Color.GetHashCode();
                hash = (hash * 397) ^ BackgroundColor.GetHashCode();
                hash = (hash * 397) ^ Font.GetHashCode();
                return hash;
            }
        }
        public override bool Equals(object obj) => obj is UIElementFormat f && ConditionExpression == f.ConditionExpression && Color.Equals(f.Color) && BackgroundColor.Equals(f.BackgroundColor) && Font.Equals(f.Font);
    }
}
