/*
 * Holds the built result of a view for one context descriptor and an optional section path. It
 * keeps the content object, menu source and logic, plus lists that tie generated controls to data
 * variants, tooltips, event handlers, commands, command groups, context menus and key shortcuts.
 * Only code inside the assembly can construct it, and only the context descriptor is required. The
 * collections start empty and are filled afterwards, while Content, Menu and Logic are set later
 * through internal setters. Diagnostic timings record how long the model, view-model and view
 * generation steps took.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Runtime.CompilerServices;
using FenraNix.UI.Annotations;
using FenraNix.UI.Components;
using FenraNix.UI.Controls;
using FenraNix.UI.Controls.Menus;
using FenraNix.UI.ComponentModel;
using FenraNix.UI.Design.Descriptors;
using FenraNix.UI.Design.Models;
using FenraNix.UI.Design.ViewModels;
using FenraNix.Utils;
using FenraNix.UI.Runtime;

namespace FenraNix.UI.Design.Views
{
    /// <summary>
    /// EditorBrowsableState.Never hides the type from editor completion lists while it stays
    /// public.
    /// </summary>
    [EditorBrowsable(EditorBrowsableState.Never)]
    public class UIView
    {
        // Properties

        public string SectionPath { get; }
        public object Content { get; internal set; }
        public UIContextDescriptor ContextDescriptor { get; }
        public MenuSource Menu { get; internal set; }
        public UIViewLogic Logic { get; internal set; }
        internal UIWindowOptions InitialWindowOptions { get; set; }
        internal bool ReadOnlyMode { get; set; }

        // Partial

        public IList<UIViewControl> Partials { get; } = new List<UIViewControl>();

        public IList<UIViewSection> Sections { get; } = new List<UIViewSection>();

        // Controls

        public IList<UIViewControl> Controls { get; } = new List<UIViewControl>();
        public IList<UIViewVariant> Variants { get; } = new List<UIViewVariant>();
        public IList<UIViewDataToolTip> ToolTips { get; } = new List<UIViewDataToolTip>();
        public IList<object> SuspendControls { get; } = new List<object>();
        public IList<UIViewControlEventBinding> ControlsEventsBindings { get; } = new List<UIViewControlEventBinding>();

        // Commands
        public IList<UIElementCommandBase> Commands { get; } = new List<UIElementCommandBase>();
        public IList<UIViewCommandBinding> CommandBindings { get; } = new List<UIViewCommandBinding>();
        public IList<UIViewCommandGroupBinding> CommandGroupBindings { get; } = new List<UIViewCommandGroupBinding>();
        public IList<UIViewContextMenuBinding> ContextMenuBindings { get; } = new List<UIViewContextMenuBinding>();
        /// <summary>
        /// Keyed by UIKey, so each key maps to at most one shortcut. Dictionary.Add throws on a
        /// repeated key, while the indexer replaces the entry.
        /// </summary>
        public Dictionary<UIKey, UIViewShortcut> Shortcuts { get; } = new Dictionary<UIKey, UIViewShortcut>();

        // Diagnostics

        internal TimeSpan ModelGenerationTime { get; set; }
        internal TimeSpan ViewModelGenerationTime { get; set; }
        internal TimeSpan ViewGenerationTime { get; set; }

        // Ctor

        internal UIView(UIContextDescriptor contextDescriptor, string sectionPath)
        {
            ContextDescriptor = contextDescriptor ?? throw new ArgumentNullException(nameof(contextDescriptor));
            // sectionPath is stored as given and may be null.
            SectionPath = sectionPath;
        }
    }
}
