/*
 * Property attribute, at most one per property, that stores the command names from a params list;
 * called with no names it holds an empty array.
 */
namespace ELMEVEX.UI.Attributes
{
    using System;

    [AttributeUsage(AttributeTargets.Property, AllowMultiple = false)]
    public class UIContextCommandsAttribute : Attribute
    {
        public UIContextCommandsAttribute(params string[] commandsNames)
        {
            CommandsNames = commandsNames;
        }

        public string[] CommandsNames { get; private set; }
    }
}
