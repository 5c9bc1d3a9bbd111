/*
 * Wraps one generated control object with its data bindings, named actions, layout-state info,
 * read-only flag and read/write condition values. It also holds internal caches for visibility,
 * read-only state, section and pending layout. The AddBinding overloads resolve a member path on a
 * control's runtime type through ReflectionMemberDescriptor. All of them end in
 * AddBindingWithDifferentTarget, which creates the UIViewDataBinding and appends it to Bindings.
 * The current Control and RootProperty are captured at that moment, so RootProperty must be set
 * before bindings are added for them to carry it.
 */
using System;
using System.Collections.Generic;
using FenraNix.UI.Controls;
using FenraNix.UI.Components;
using FenraNix.UI.ComponentModel;
using FenraNix.UI.Design.ViewModels;
using FenraNix.Utils;
using FenraNix.UI.Runtime;

namespace FenraNix.UI.Design.Views
{
    public sealed class UIViewControl
    {
        // Properties

        public object Control { get; internal set; }
        public IPropertyDescriptor RootProperty { get; set; }
        public IPropertyDescriptor CaptureControlInstanceProperty { get; set; }
        public UIViewControlLayoutStateInfo LayoutInfo { get; set; }
        public bool IsReadOnly { get; set; }
        public object CanReadConditionValue { get; set; }
        public object CanWriteConditionValue { get; set; }

        public IList<UIViewDataBinding> Bindings { get; } = new List<UIViewDataBinding>();
        public IList<UIViewControlAction> Actions { get; } = new List<UIViewControlAction>();

        // Cache

        internal bool IsReadOnlyCache { get; set; }
        internal DynamicViewSection SectionCache { get; set; }
        /// <summary>
        /// Starts true, unlike the other caches, which start false or null.
        /// </summary>
        internal bool IsVisibleCache { get; set; } = true;
        internal object PendingLayout { get; set; }
        internal UIViewSection ContainerSection { get; set; }

        // Ctor

        public UIViewControl(object control)
        {
            Control = control;
        }

        // Binding

        public UIViewDataBinding AddBinding(string controlMember, IPropertyDescriptor sourceProperty, bool oneWayBinding = false)
        {
            // The path is resolved against the wrapped Control's runtime type, so Control must be
            // non-null here.
            var controlProperty = ReflectionMemberDescriptor.CreateChainProperty(Control.GetType(), controlMember);
            return AddBinding(controlProperty, sourceProperty, oneWayBinding);
        }
        public UIViewDataBinding AddBinding(IPropertyDescriptor controlMember, IPropertyDescriptor sourceProperty, bool oneWayBinding)
        {
            // Targets the wrapped control itself by passing Control as the target.
            return AddBindingWithDifferentTarget(Control, controlMember, sourceProperty, oneWayBinding);
        }

        public UIViewDataBinding AddBindingWithDifferentTarget(object control, string controlMember, IPropertyDescriptor sourceProperty, bool oneWayBinding)
        {
            // The path is resolved on the given target's type, not on the wrapped Control's type.
            var controlProperty = ReflectionMemberDescriptor.CreateChainProperty(control.GetType(), controlMember);
            return AddBindingWithDifferentTarget(control, controlProperty, sourceProperty, oneWayBinding);
        }
        public UIViewDataBinding AddBindingWithDifferentTarget(object control, IPropertyDescriptor controlMember, IPropertyDescriptor sourceProperty, bool oneWayBinding)
        {
            // Argument order: Control becomes the related control, the passed control becomes the
            // target, and RootProperty becomes the related member. The binding constructor rejects
            // a null source or control member.
            var item = new UIViewDataBinding(Control, control, sourceProperty, controlMember, RootProperty, oneWayBinding);
            Bindings.Add(item);
            return item;
        }

        // Helpers

        public UIViewControlAction AddAction(string name, Action<object> action)
        {
            var item = new UIViewControlAction(name, action);
            Actions.Add(item);
            return item;
        }

        // Object

        public override string ToString()
        {
            var r = Control.GetType().Name;
            // For example, a TextBox wrapper with RootProperty Name prints "TextBox - Name".
            return RootProperty != null ? r + " - " + RootProperty.Name : r;
        }
    }
}
