/*
 * Maps each view, window, menu and refresh event of a controller to the method descriptor to call;
 * every slot stays null until a method is assigned.
 */
using System;
using FenraNix.UI.ComponentModel;

namespace FenraNix.UI.Design.Models
{
    /// <summary>
    /// Controller methods called on view, window and menu events (UIViewEventsAttribute, UIWindowEventsAttribute, UIControllerEventsAttribute, UIAutoRefreshAttribute).
    /// </summary>
    public class UIModelEvents
    {
        // View
        public IMethodDescriptor OnViewCreating { get; set; }
        public IMethodDescriptor OnViewCreated { get; set; }
        public IMethodDescriptor OnViewAttached { get; set; }
        public IMethodDescriptor OnViewDetached { get; set; }
        public IMethodDescriptor OnViewDestroyed { get; set; }

        // Window
        public IMethodDescriptor OnShowing { get; set; }
        public IMethodDescriptor OnShown { get; set; }
        public IMethodDescriptor OnApply { get; set; }
        public IMethodDescriptor OnClosing { get; set; }
        public IMethodDescriptor OnClosed { get; set; }

        // Controller
        public IMethodDescriptor OnMenuAttaching { get; set; }
        public IMethodDescriptor OnMenuAttached { get; set; }
        public IMethodDescriptor OnMenuDetached { get; set; }

        // Auto refresh
        public TimeSpan? AutoRefreshInterval { get; set; }
        /// <summary>
        /// Goes with AutoRefreshInterval, a nullable TimeSpan, so having no interval is expressed
        /// as null rather than as TimeSpan.Zero.
        /// </summary>
        public IMethodDescriptor OnRefresh { get; set; }
    }
}
