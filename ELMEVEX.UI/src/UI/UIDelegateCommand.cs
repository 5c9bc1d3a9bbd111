namespace ELMEVEX.UI
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using FenraNix.UI;

    /// <summary>
    /// A named command registered in code (see <see cref="UIDelegateCommand{T}"/>): what the model resolver reads of it.
    /// </summary>
    public abstract class UIDelegateCommand : IUICommand, IUIMenuItemWithOwner, IUICommandInternal
    {
        public string Name { get; }
        public string Caption { get; set; }
        public object Image { get; set; }
        public StyleColor Color { get; set; }
        public bool IsPrimary { get; set; }
        public IList<Attribute> Attributes { get; }
        public UIActionBehavior Behavior { get; }
        public object Owner { get; set; }

        object IUIMenuItem.Icon => Image;
        bool? IUICommandInternal.IsForWindow => null;

        public abstract IUICommandStatus Status { get; }

        protected UIDelegateCommand(string name, string displayName, IEnumerable<Attribute> attributes, UIActionBehavior display)
        {
            Name = name ?? throw new ArgumentNullException(nameof(name));
            Caption = displayName;
            Attributes = attributes?.ToList() ?? new List<Attribute>();
            Behavior = display;
        }

        public abstract void Execute();

        /// <summary>
        /// The model or controller of the view the command runs in (the owner the view sets) that is of the given type.
        /// </summary>
        protected object GetArgument(Type type)
        {
            switch (Owner)
            {
                case UIControllerCommandContext context:
                    return type.IsInstanceOfType(context.Model) ? context.Model : type.IsInstanceOfType(context.Controller) ? context.Controller : null;
                default:
                    return type.IsInstanceOfType(Owner) ? Owner : null;
            }
        }

        public override string ToString() => Name;
    }
}
