/*
 * Holds a view's behaviour settings: the startup active member name, the focused, instance,
 * state-container and read-only members, and read/write access. It also lists controllers and
 * feature controller types and members. UIWindowModel forwards two of its properties here.
 */
using System;
using System.Collections.Generic;
using FenraNix.UI.Components;
using FenraNix.UI.ComponentModel;
using FenraNix.UI.Design.Descriptors;
using FenraNix.UI.Design.ViewModels;
using FenraNix.UI.Design.Models;
using FenraNix.UI.Runtime;
using FenraNix.Utils;

namespace FenraNix.UI.Design.Views
{
    public class UIViewLogic
    {
        // Properties

        public string StartupActiveMemberName { get; set; }
        public IPropertyDescriptor FocusedMember { get; set; }
        public IPropertyDescriptor InstanceMember { get; set; }
        public IPropertyDescriptor StateContainerMember { get; set; }
        public bool PropagateStateContainer { get; set; }

        public UIElementAccess ReadAccess { get; set; }
        public UIElementAccess WriteAccess { get; set; }

        public IPropertyDescriptor ReadOnlyMember { get; set; }

        public IList<UIViewLogicController> Controllers { get; } = new List<UIViewLogicController>();

        public IList<Type> DefaultFeatureControllerTypes { get; } = new List<Type>();
        public IList<IPropertyDescriptor> FeatureControllerMembers { get; } = new List<IPropertyDescriptor>();

        /// <summary>
        /// Internal and replaceable; each logic object starts with its own fresh cache.
        /// </summary>
        internal DynamicViewDataCache ViewDataCache { get; set; } = new DynamicViewDataCache();

        internal ICollection<string> ExperimentalFlags { get; set; }
    }
}
