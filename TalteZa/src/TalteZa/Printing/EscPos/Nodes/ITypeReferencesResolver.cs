/*
 * Exposes a string-keyed dictionary of PropertyResolver instances for a type.
 */
using System.Collections.Generic;

namespace TalteZa.Printing.EscPos.Nodes
{
    public interface ITypeReferencesResolver {
        IDictionary<string, PropertyResolver> PropertyResolvers { get; }
    }
}
