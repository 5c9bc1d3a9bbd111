/*
 * Shows an object's properties as a lazily built tree so that one of them can be picked. The root
 * list comes from the Model object, and each Node builds its own children from its value on first
 * read of its Nodes. Each Node fetches its value, group name, root property and control type once
 * and caches it. Related properties are linked to the view property they extend by name prefix,
 * and group properties are linked to the siblings whose UI group names them. Select passes the
 * focused node to SelectDelegate and closes the editor.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using FenraNix.UI.Annotations;
using FenraNix.UI.Components;
using FenraNix.UI.ComponentModel;
using FenraNix.UI.Components.Styles;

namespace FenraNix.UI.Design
{
    internal class ObjectBrowserViewModel
    {
        private object _model;
        /// <summary>
        /// Cached root list. Null means it is rebuilt by CreateNodes(null) on the next read of
        /// Nodes.
        /// </summary>
        private IList<Node> _nodes;
        private bool _typeDescriptorOnlyForRoot;

        public object Model
        {
            get => _model;
            set
            {
                // A different model drops the cached tree so the next read of Nodes rebuilds it.
                // Assigning the same instance keeps the existing nodes and the values they have
                // already cached.
                if (_model != value)
                {
                    _model = value;
                    _nodes = null;
                }
            }
        }
        public bool TypeDescriptorOnlyForRoot
        {
            get => _typeDescriptorOnlyForRoot;
            set
            {
                // The flag decides which descriptor CreateNodes uses below the root, so nodes
                // built under the old setting are discarded.
                if (_typeDescriptorOnlyForRoot != value)
                {
                    _typeDescriptorOnlyForRoot = value;
                    _nodes = null;
                }
            }
        }
        public Action<Node> SelectDelegate { get; set; }

        [UITree(nameof(Nodes), EnterCommand = nameof(Select))]
        public IList<Node> Nodes => _nodes ?? (_nodes = CreateNodes(null));
        [UIInject]
        public UIPlatform Platform { get; set; }
        public Node NodesFocusedItem { get; set; }

        [UICommand(UICommandSection.EditorFooter, UIKey.None, 50)]
        public IUICommandResult Select()
        {
            // With no delegate set, the editor still closes, but nothing receives the selection.
            SelectDelegate?.Invoke(NodesFocusedItem);
            return UICommand.Close(true);
        }


        /// <summary>
        /// Availability check for Select: it is only enabled once a node is focused.
        /// </summary>
        public bool CanSelect() => NodesFocusedItem != null;
        /// <summary>
        /// Builds one level of the tree. A null node means the root, read from Model; otherwise it
        /// builds the children of that node. Each returned Node keeps the given node as its Parent.
        /// </summary>
        private IList<Node> CreateNodes(Node node)
        {
            var value = node != null ? node.Value : Model;
            // Children use the declared property type rather than the runtime type of their value.
            // The root has no property, so it uses the runtime type of the model, and a null model
            // gives a null type.
            var type = node?.Property.Type ?? value?.GetType();
            // Leaves have no children: value types, collections other than string, Type itself, or
            // an unknown type. For example, an int property or a List<T> property shows no expand
            // arrow.
            if (type == null || !(type.IsClass || type.IsInterface) || typeof(IEnumerable).IsAssignableFrom(type) && type != typeof(string) || type == typeof(Type))
                return Array.Empty<Node>();

            // A descriptor built from the object applies only when the type provides one and
            // either this is the root or TypeDescriptorOnlyForRoot is off. Otherwise the static
            // type's descriptor is used.
            var typeDescriptor = typeof(ICustomTypeDescriptorProvider).IsAssignableFrom(type) && (node == null || !TypeDescriptorOnlyForRoot)
                ? TypeDescriptorProvider.Default.CreateFromObject(value)
                : TypeDescriptorProvider.Default.CreateFromType(type);

            var list = new List<Node>();

            foreach (var descriptor in typeDescriptor.Properties.OrderBy(x => x.Name))
            {
                // Skips unnamed properties, those marked Browsable(false), and those whose
                // EditorBrowsable state is anything other than Always. A missing attribute counts
                // as visible.
                if (!String.IsNullOrEmpty(descriptor.Name) && (descriptor.GetAttribute<BrowsableAttribute>()?.Browsable ?? true) &&
                    (descriptor.GetAttribute<EditorBrowsableAttribute>()?.State ?? EditorBrowsableState.Always) == EditorBrowsableState.Always)
                {
                    var item = new Node(this, node, descriptor);
                    list.Add(item);
                }
            }

            return list;
        }

        /// <summary>
        /// One property in the tree. Most members are computed once on first access and then
        /// reused, so they do not follow later changes to the model.
        /// </summary>
        public class Node : IGridRowObjectStyleProvider
        {
            private string _parentGroupName;
            private bool _parentGroupNameLoaded;
            private object _value;
            private bool _valueLoaded;
            private Node _rootProperty;
            private bool _rootPropertyLoaded;
            private IList<Node> _relatedProperties;
            private IList<Node> _childrenProperties;
            private IList<Node> _nodes;
            private string _controlType;
            private bool _controlTypeLoaded;

            private ObjectBrowserViewModel Owner { get; }
            public Node Parent { get; }
            /// <summary>
            /// Siblings of this node: the parent's children, or the owner's root list for top-level
            /// nodes.
            /// </summary>
            protected IList<Node> ParentNodes => Parent?.Nodes ?? Owner.Nodes;
            public IPropertyDescriptor Property { get; }
            public string FullName { get; }


            public IList<Node> Nodes => _nodes ?? (_nodes = Owner.CreateNodes(this));
            public object Value
            {
                get
                {
                    if (!_valueLoaded)
                    {
                        // The value is read through the parent's value, so reading a deep node
                        // first reads every ancestor. A throwing getter or a null parent value
                        // leaves null, and that result is cached too.
                        try { _value = Parent != null
                            ? Parent.Value != null ? Property.Getter(Parent.Value) : null
                            : Owner.Model != null ? Property.Getter(Owner.Model) : null; }
                        catch { }
                        _valueLoaded = true;
                    }
                    return _value;
                }
            }
            public bool IsRelatedProperty { get; }
            public bool IsViewProperty => !IsRelatedProperty;
            public bool IsGroupProperty { get; }

            public string ParentGroupName
            {
                get
                {
                    if (!_parentGroupNameLoaded)
                    {
                        _parentGroupName = Property.GetAttribute<UIGroupAttribute>()?.GroupName;
                        _parentGroupNameLoaded = true;
                    }
                    return _parentGroupName;
                }
            }
            public Node RootProperty
            {
                get
                {
                    // Only related properties have a root; view properties always answer null.
                    if (!IsRelatedProperty)
                        return null;

                    if (!_rootPropertyLoaded)
                    {
                        var list = Parent?.Nodes ?? Owner.Nodes;
                        // Picks the visible sibling with the longest name that prefixes this name.
                        // For example, with siblings Customer and CustomerId, CustomerIdLookup
                        // resolves to CustomerId.
                        _rootProperty = list.Where(x => x != this && !String.IsNullOrEmpty(x.Name) && Name.StartsWith(x.Name, StringComparison.Ordinal) && x.IsViewProperty)
                            .OrderByDescending(x => x.Name.Length).FirstOrDefault();
                        _rootPropertyLoaded = true;
                    }

                    return _rootProperty;
                }
            }
            public IList<Node> RelatedProperties
            {
                get
                {
                    if (_relatedProperties == null)
                    {
                        if (!IsViewProperty)
                            _relatedProperties = Array.Empty<Node>();
                        else
                            _relatedProperties = ParentNodes.Where(x => x.RootProperty == this).ToList();
                    }
                    return _relatedProperties;
                }
            }
            public IList<Node> ChildrenProperties
            {
                get
                {
                    if (!IsGroupProperty)
                        return Array.Empty<Node>();

                    if (_childrenProperties == null)
                        _childrenProperties = ParentNodes.Where(x => x.ParentGroupName == Name).ToList();
                    return _childrenProperties;
                }
            }
            [UIListColumn(true, 199)]
            public string Name => Property.Name;
            [UIListColumn(202, Size = 100)]
            public string ControlType
            {
                get
                {
                    // Related properties show no control type.
                    if (!IsViewProperty)
                        return null;

                    if (!_controlTypeLoaded)
                    {
                        _controlType = DesignViewHelper.GetFriendlyControlName(Property);
                        _controlTypeLoaded = true;
                    }

                    return _controlType;
                }
            }

            public Node(ObjectBrowserViewModel owner, Node parent, IPropertyDescriptor property)
            {
                Owner = owner;
                Parent = parent;
                Property = property;
                // Dotted path from the root, for example Order.Customer.Name. It is also what
                // ToString returns.
                FullName = parent != null ? parent.FullName + "." + property.Name : property.Name;

                IsRelatedProperty = DesignViewHelper.IsRelatedProperty(property);
                IsGroupProperty = DesignViewHelper.IsGroupProperty(property);
            }

            IGridRowStyle IGridRowObjectStyleProvider.GetRowStyle()
            {
                // Group rows are bold, related rows blue italic, and a null return leaves other
                // rows at the grid's default style.
                if (IsGroupProperty)
                    return new GridRowStyle() { Font = UIFont.Bold };
                if (IsRelatedProperty)
                    return new GridRowStyle()
                    {
                        ForeColor = UIColors.Blue,
                        Font = IsRelatedProperty ? UIFont.Italic : UIFont.Default
                    };

                return null;
            }
            public override string ToString() => FullName;
        }
    }
}
