/*
 * Gives the name and type of one method parameter.
 */
using System;

namespace FenraNix.UI.ComponentModel;

public interface IParameterDescriptor
{
    string Name { get; }
    Type ParameterType { get; }
}
