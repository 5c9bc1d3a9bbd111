/*
 * Names one menu item exposed by a logic controller, with a short name, a full name and the
 * context property it relates to. Only the item is required, and ToString returns the short name.
 */
using System;

namespace FenraNix.UI.Design.Views
{
    public class UIViewLogicCommand
    {
        // Properties

        public IUIMenuItem Item { get; }
        public string Name { get; }
        public string FullName { get; }
        public string ContextPropertyName { get; }

        internal bool NeedClearOwnerOnViewRelease { get; set; }

        // Ctor

        public UIViewLogicCommand(IUIMenuItem item, string name, string fullName, string contextPropertyName)
        {
            Item = item ?? throw new ArgumentNullException(nameof(item));
            Name = name;
            FullName = fullName;
            ContextPropertyName = contextPropertyName;
        }

        // Object
        
        public override string ToString() => Name;
    }
}
