/*
 * Obsolete property attribute that lists related command names and holds the array exactly as
 * passed.
 */
using System;
using System.ComponentModel;

namespace FenraNix.UI.Annotations
{
    [Obsolete("Please declare command with attribute UICommand(ContextProperty = nameof(MyProperty), UICommandSection.InPlace) instead.")]
    [EditorBrowsable(EditorBrowsableState.Never)]
    [AttributeUsage(AttributeTargets.Property)]
    public class UIRelatedCommandsAttribute : UIAttribute
    {
        public string[] CommandsNames { get; }

        public UIRelatedCommandsAttribute(params string[] commandsNames) => CommandsNames = commandsNames;
    }
}
