/*
 * Class attribute holding navigation action names from a params list; the array cannot be replaced
 * after construction.
 */
namespace ELMEVEX.UI.Attributes
{
    using System;

    [AttributeUsage(AttributeTargets.Class)]
    public class UINavigationMenuAttribute : Attribute
    {
        public UINavigationMenuAttribute(params string[] actions)
        {
            Actions = actions;
        }

        public string[] Actions { get; private set; }
    }
}
