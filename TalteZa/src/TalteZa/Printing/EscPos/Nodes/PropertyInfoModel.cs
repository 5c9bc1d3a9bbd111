/*
 * Describes one property for ESC/POS print templates: its name, its type and an optional
 * enumeration type. Nested properties are fetched from the reference resolver on each access.
 */
using System;
using System.Diagnostics;
using TalteZa.Printing.XML;
using TalteZa.Printing.XML.Nodes;

namespace TalteZa.Printing.EscPos.Nodes
{
    [DebuggerDisplay("{PropertyName} ({PropertyType}[{EnumarationType]})")]
    public class PropertyInfoModel
    {
        private readonly ReferenceResolver m_referenceResolver;
        public Type PropertyType { get; set; }

        public string PropertyName { get; set; }

        public PropertyInfoModel[] Children
        {
            get
            {
                // EnumarationType is used instead of PropertyType when it is set, and the result
                // is not cached.
                return m_referenceResolver.GetPropertiesForType(EnumarationType ?? PropertyType, false);
            }
        }

        public Type EnumarationType { get; set; }

        public PropertyInfoModel(ReferenceResolver referenceResolver)
        {
            ELMEVEX.Utils.Guard.ArgumentNotNull(referenceResolver, "referenceResolver");
            m_referenceResolver = referenceResolver;
        }

        public override string ToString()
        {
            // For example, name Lines, type List`1 and enumeration type Line give "Lines (List`1)
            // [Line]".
            return PropertyName + " (" + PropertyType.Name + ")" + (EnumarationType != null ? " [" + EnumarationType.Name + "]" : "");
        }
    }
}
