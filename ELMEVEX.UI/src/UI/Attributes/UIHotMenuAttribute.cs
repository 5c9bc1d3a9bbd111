/*
 * Class attribute holding hot command names from a params list; the array stays publicly settable.
 */
namespace ELMEVEX.UI.Attributes
{
    using System;

    [AttributeUsage(AttributeTargets.Class)]
    public class UIHotMenuAttribute : Attribute
    {
        public UIHotMenuAttribute(params string[] hotCommands)
        {
            HotCommands = hotCommands;
        }

        public string[] HotCommands { get; set; }
    }
}
