/*
 * Class attribute whose two defaults are stored as nullable values, so readers can tell an unset
 * value from false.
 */
namespace ELMEVEX.UI.Attributes
{
    using System;

    [AttributeUsage(AttributeTargets.Class)]
    public class UIViewTemplate : Attribute
    {
        /// <summary>
        /// The bool properties report false when unset, while the Get methods return null.
        /// </summary>
        bool? m_hasLabelDefault;
        bool? m_verticalFillDefault;

        public bool HasLabelDefault
        {
            get => m_hasLabelDefault ?? false;
            set => m_hasLabelDefault = value;
        }

        public bool VerticalFillDefault
        {
            get => m_verticalFillDefault ?? false;
            set => m_verticalFillDefault = value;
        }

        public bool? GetHasLabelDefault() => m_hasLabelDefault;

        public bool? GetVerticalFillDefault() => m_verticalFillDefault;
    }
}
