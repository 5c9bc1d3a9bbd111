/*
 * Lets a property carry one or more named arguments. Each argument's type is given either by a
 * CommandArgumentTypeSource value or by an explicit Type, and each constructor fills only one of
 * the two, leaving the other null.
 */
using System;

namespace FenraNix.UI.Design
{
    [AttributeUsage(AttributeTargets.Property, AllowMultiple = true)]
    class CommandArgumentAttribute : Attribute
    {
        public string Name { get; }
        public CommandArgumentTypeSource? TypeSource { get; }
        public Type? Type { get; }

        public CommandArgumentAttribute(string name, CommandArgumentTypeSource typeSource)
        {
            Name = name;
            TypeSource = typeSource;
        }
        public CommandArgumentAttribute(string name, Type type)
        {
            Name = name;
            Type = type;
        }
    }
}
