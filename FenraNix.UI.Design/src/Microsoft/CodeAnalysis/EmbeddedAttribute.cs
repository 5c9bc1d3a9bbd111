using System;

namespace Microsoft.CodeAnalysis
{
    /// <summary>
    /// Indicates that the syntax element(s) to which this attribute is applied should be embedded into
    /// downstream compilation outputs.
    /// </summary>
    /// <remarks>Note: This attribute should not be encoded into the file metadata of consuming assemblies, which
    /// some compilers do automatically.</remarks>
    [AttributeUsage(AttributeTargets.Assembly | AttributeTargets.Class | AttributeTargets.Struct | AttributeTargets.Enum | AttributeTargets.Constructor | AttributeTargets.Method | AttributeTargets.Property | AttributeTargets.Field | AttributeTargets.Event | AttributeTargets.Interface | AttributeTargets.Delegate)]
    internal sealed class EmbeddedAttribute : Attribute { }
}
