/*
 * Property attribute, at most one per property, holding related command names from a params list;
 * the array is set once.
 */
namespace ELMEVEX.UI.Attributes
{
    using System;

    [AttributeUsage(AttributeTargets.Property, AllowMultiple = false)]
    public class UIRelatedCommandsAttribute : Attribute
    {
        public UIRelatedCommandsAttribute(params string[] commandsNames)
        {
            CommandsNames = commandsNames;
        }

        public string[] CommandsNames { get; private set; }
    }
}
