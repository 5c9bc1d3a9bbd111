/*
 * Obsolete class attribute that holds action names exactly as passed, with no copy or
 * normalization.
 */
using System;

namespace FenraNix.UI.Annotations
{
    [Obsolete("Please use UICommand.Section at command level.", false)]
    [AttributeUsage(AttributeTargets.Class)]
    public class UINavigationMenuAttribute : UIAttribute
    {
        public string[] Actions { get; }

        public UINavigationMenuAttribute(params string[] actions) => Actions = actions;
    }
}
