using FenraNix.UI.Annotations;

namespace FenraNix.UI.Design.Models
{
    /// <summary>
    /// A menu element of a model: a command or a group of commands, declared by a controller.
    /// </summary>
    public abstract class UIElementCommandBase
    {
        // Properties

        public UIModelController Controller { get; }
        public string Name { get; set; }
        public string FullName => ParentGroup != null ? ParentGroup.FullName + "/" + Name : Name;
        public UIElementCommandGroup ParentGroup { get; set; }
        public string ParentGroupName { get; set; }
        public string ContextMemberName { get; set; }

        public UICommandSection Section { get; set; }
        public bool IsPrimary { get; set; }
        public string Subgroup { get; set; }
        public int Order { get; set; } = -1;
        public UIKey Shortcut { get; set; }

        public abstract IUIMenuItem Item { get; }
        public bool HasCommand => Item != null;

        // Ctor

        protected UIElementCommandBase(UIModelController controller)
        {
            Controller = controller;
        }

        // Object

        public override string ToString() => GetType().Name + ": " + FullName;
    }
}
