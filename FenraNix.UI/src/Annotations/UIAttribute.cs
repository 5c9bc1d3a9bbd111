/*
 * Declares the attribute classes that annotate view models and their members with UI settings:
 * browsability, display resources, platform support, layout-state keys, string settings for view
 * and window events, window type and window layout. Most derive from the abstract UIAttribute,
 * whose JetBrains MeansImplicitUse marker keeps members carrying them from being reported as
 * unused; UIStateAttribute derives from Attribute directly. They hold data only, and their only
 * logic is in how unset values read.
 */
using JetBrains.Annotations;
using System;
using System.ComponentModel;
using FenraNix.UI.Design;

namespace FenraNix.UI.Annotations
{
    /// <exclude />
    [MeansImplicitUse]
    public abstract class UIAttribute : Attribute
    {
        /// <exclude />
        protected UIAttribute() { }
    }

    /// <exclude />
    [AttributeUsage(AttributeTargets.Method | AttributeTargets.Property)]
    public class UIBrowsableAttribute : UIAttribute
    {
        /// <summary>
        /// Browsable is true from the parameterless constructor and false only when false is
        /// passed; the DefaultValue marker records that default.
        /// </summary>
        [DefaultValue(true)]
        public bool Browsable { get; }

        /// <exclude />
        public UIBrowsableAttribute()
        {
            Browsable = true;
        }
        /// <exclude />
        public UIBrowsableAttribute(bool browsable)
        {
            Browsable = browsable;
        }
    }

    /// <exclude />
    [AttributeUsage(AttributeTargets.All)]
    public class UIDisplayAttribute : UIAttribute
    {
        /// <summary>
        /// ResourceName stays null when only the resource type is given.
        /// </summary>
        public string ResourceName { get; }
        public Type ResourceType { get; }

        /// <exclude />
        public UIDisplayAttribute(Type resourceType)
        {
            ResourceType = resourceType;
        }
        /// <exclude />
        public UIDisplayAttribute(Type resourceType, string resourceName)
        {
            ResourceType = resourceType;
            ResourceName = resourceName;
        }
    }

    /// <summary>
    /// Without an AttributeUsage marker, this attribute takes the language defaults: any target,
    /// one use per target, inherited.
    /// </summary>
    public class UISupportedOnAttribute : UIAttribute
    {
        public bool Except { get; set; }
        public UIPlatformKind PlatformKind { get; set; }
        public string SystemName { get; set; }

        public UISupportedOnAttribute() { }
        public UISupportedOnAttribute(UIPlatformKind platformKind) => PlatformKind = platformKind;
    }

    /// <exclude />
    [AttributeUsage(AttributeTargets.Property)]
    public class UILayoutStateAttribute : UIAttribute
    {
        /// <summary>
        /// Use starts true through the initializer, so only the bool constructor or the setter can
        /// turn it off.
        /// </summary>
        [DefaultValue(true)]
        public bool Use { get; set; } = true;
        public bool UseLayoutStateKeyPrefix { get; set; }
        public string LayoutStateKey { get; set; }

        [RelatedProperty(typeof(string), Suffix = "LayoutStateKey", IsOneWay = true)]
        public string LayoutStateKeyProperty { get; set; }

        /// <exclude />
        public UILayoutStateAttribute() { }
        /// <exclude />
        public UILayoutStateAttribute(bool use)
        {
            Use = use;
        }
    }

    /// <exclude />
    [AttributeUsage(AttributeTargets.Class)]
    public class UIPrepareAttribute : UIAttribute
    {
        public string OnPrepare { get; set; }

        /// <exclude />
        public UIPrepareAttribute() { }
    }

    /// <exclude />
    [AttributeUsage(AttributeTargets.Class)]
    public class UIStateAttribute : Attribute
    {
        [RelatedProperty(typeof(System.Collections.Generic.IDictionary<string, object>), IsOneWay = true)]
        public string StateContainerProperty { get; }
        public bool PropagateStateContainer { get; }

        /// <exclude />
        public UIStateAttribute(string stateContainerProperty, bool propagateStateContainer = true)
        {
            // Both properties are read-only, so these constructor arguments are their only source;
            // propagation stays on unless false is passed.
            StateContainerProperty = stateContainerProperty;
            PropagateStateContainer = propagateStateContainer;
        }
    }

    /// <exclude />
    [AttributeUsage(AttributeTargets.Class)]
    public class UIViewEventsAttribute : UIAttribute
    {
        public string OnViewCreating { get; set; }
        public string OnViewCreated { get; set; }
        public string OnViewAttached { get; set; }
        public string OnViewDetached { get; set; }
        public string OnViewDestroyed { get; set; }

        /// <exclude />
        public UIViewEventsAttribute() { }
    }

    /// <exclude />
    [AttributeUsage(AttributeTargets.Class)]
    public class UIWindowAttribute : UIAttribute
    {
        public UIWindowType Type { get; set; }

        /// <exclude />
        public UIWindowAttribute() { }
        /// <exclude />
        public UIWindowAttribute(UIWindowType type)
        {
            Type = type;
        }
    }

    /// <exclude />
    [AttributeUsage(AttributeTargets.Class)]
    public class UIWindowEventsAttribute : UIAttribute
    {
        public string OnShowing { get; set; }
        public string OnShown { get; set; }
        public string OnApply { get; set; }
        public string OnClosing { get; set; }
        public string OnClosed { get; set; }

        /// <exclude />
        public UIWindowEventsAttribute() { }
    }

    /// <exclude />
    [AttributeUsage(AttributeTargets.Class)]
    public class UIWindowLayoutAttribute : UIAttribute
    {
        /// <summary>
        /// Unset sizes stay 0; the two-argument constructor sets only Width and Height.
        /// </summary>
        public double Width { get; set; }
        public double Height { get; set; }
        public double MinWidth { get; set; }
        public double MinHeight { get; set; }
        public double MaxHeight { get; set; }

        public bool CenterCardView { get; set; }

        /// <summary>
        /// Null means LabelsOnTop was never set; it then reads false, and HasLabelsOnTop tells this
        /// case apart from an explicit false.
        /// </summary>
        private bool? _labelsOnTop;
        public bool LabelsOnTop
        {
            get => _labelsOnTop.GetValueOrDefault();
            set => _labelsOnTop = value;
        }
        [EditorBrowsable(EditorBrowsableState.Never)]
        public bool HasLabelsOnTop => _labelsOnTop.HasValue;

        /// <summary>
        /// LayoutType keeps its enum default unless it is set.
        /// </summary>
        public UILayoutEngineType LayoutType { get; set; }

        /// <exclude />
        public UIWindowLayoutAttribute() { }
        /// <exclude />
        public UIWindowLayoutAttribute(double width, double height)
        {
            Width = width;
            Height = height;
        }
    }
}
