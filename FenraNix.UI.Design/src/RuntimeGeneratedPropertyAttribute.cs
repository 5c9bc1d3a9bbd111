using System;

namespace FenraNix.UI.Design
{
    /// <summary>
    /// Marks a designed property that is generated at run time: the designer shows it but does not let its source or type be changed.
    /// </summary>
    [AttributeUsage(AttributeTargets.Property)]
    public sealed class RuntimeGeneratedPropertyAttribute : Attribute
    {
    }
}
