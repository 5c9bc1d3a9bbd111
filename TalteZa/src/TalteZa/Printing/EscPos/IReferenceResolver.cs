/*
 * IsApplicable tests a parent type and property name, and Resolve returns a value for that
 * property name from an object.
 */
using System;

namespace TalteZa.Printing.EscPos
{
    public interface IReferenceResolver
    {
        bool IsApplicable(Type parentType, string propertyName);
        object Resolve(object obj, string propertyName);
    }
}
