/*
 * Holds an ordered group of view elements and keeps each child's ParentGroup pointing at the group
 * that contains it. A group reports a control when any child does, so nested groups are checked
 * down to their properties. It is built either from a descriptor or from a bare name with no
 * descriptor.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using FenraNix.UI.Annotations;
using FenraNix.UI.ComponentModel;
using FenraNix.UI.Design.Descriptors;

namespace FenraNix.UI.Design.Models
{
    /// <summary>
    /// A group of view elements (UIGroupAttribute); its children know it as their ParentGroup.
    /// </summary>
    public class UIPropertyGroup : UIElementBase
    {
        // Properties

        public IList<UIElementBase> Children { get; }
        public IEnumerable<UIElementBase> ChildrenWithControls => Children.Where(x => x.HasControl);
        /// <summary>
        /// An empty group reports false, as does a group whose child groups hold no controls.
        /// </summary>
        public override bool HasControl => Children.Any(x => x.HasControl);
        public IPropertyDescriptor ActiveGroupMember { get; set; }
        public UILayoutEngineType LayoutType { get; set; }

        // Ctor

        public UIPropertyGroup(UIModel parentModel, UIModelPropertyDescriptor descriptor)
            : base(parentModel, descriptor ?? throw new ArgumentNullException(nameof(descriptor)))
        {
            Children = new ChildCollection(this);
        }
        /// <summary>
        /// A group with no descriptor, identified only by the given name.
        /// </summary>
        public UIPropertyGroup(UIModel parentModel, string name)
            : base(parentModel, null)
        {
            Name = name;
            Children = new ChildCollection(this);
        }

        // Nested

        private class ChildCollection : Collection<UIElementBase>
        {
            private readonly UIPropertyGroup _owner;

            public ChildCollection(UIPropertyGroup owner) => _owner = owner;

            protected override void InsertItem(int index, UIElementBase item)
            {
                base.InsertItem(index, item);
                // Set after the base insert, so both Add and Insert attach the item; adding an
                // item to a second group moves its ParentGroup there.
                item.ParentGroup = _owner;
            }
            protected override void SetItem(int index, UIElementBase item)
            {
                // Clears the link only if it still points here, so an item already moved to
                // another group keeps that group.
                if (this[index].ParentGroup == _owner)
                    this[index].ParentGroup = null;
                base.SetItem(index, item);
                item.ParentGroup = _owner;
            }
            protected override void RemoveItem(int index)
            {
                if (this[index].ParentGroup == _owner)
                    this[index].ParentGroup = null;
                base.RemoveItem(index);
            }
            protected override void ClearItems()
            {
                // Unlinks before clearing, because the items can no longer be reached once
                // base.ClearItems has run.
                foreach (var item in this.Where(x => x.ParentGroup == _owner))
                    item.ParentGroup = null;
                base.ClearItems();
            }
        }
    }
}
