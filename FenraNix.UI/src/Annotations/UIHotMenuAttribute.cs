/*
 * Obsolete class attribute that holds the command names exactly as passed, with no normalization.
 */
using System;

namespace FenraNix.UI.Annotations
{
    [Obsolete("Please use UISectionInstead instead", false)]
    [AttributeUsage(AttributeTargets.Class)]
    public class UIHotMenuAttribute : UIAttribute
    {
        public string[] HotCommands { get; set; }

        public UIHotMenuAttribute(params string[] hotCommands) => HotCommands = hotCommands;
    }
}
