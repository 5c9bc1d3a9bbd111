/*
 * Describes a window: icon, caption, layout, root visual model, window type (Document unless
 * changed), menu, style, named sections, key shortcuts and commands. Its Logic object is created
 * with the window. StartupActiveMember and FocusedMember only forward to Logic, so reading or
 * writing them goes straight through to it.
 */
using System.Collections.Generic;
using FenraNix.UI.Annotations;
using FenraNix.UI.Controls;
using FenraNix.UI.Design.Models;
using FenraNix.UI.Design.Views;
using FenraNix.UI.Runtime;
using FenraNix.UI.Utils;

namespace FenraNix.UI.Design.ViewModels
{
    public class UIWindowModel
    {
        // Properties

        public UIElementIcon Icon { get; set; }
        public UIElementDisplay Caption { get; set; }

        public UIModelLayout Layout { get; set; }
        public UIVisualModel View { get; set; }
        public UIWindowType WindowType { get; set; } = UIWindowType.Document;

        /// <summary>
        /// Get-only and created once, so the forwarding properties below always reach the same
        /// instance.
        /// </summary>
        public UIViewLogic Logic { get; } = new UIViewLogic();
        public IList<UIViewSectionModel> Sections { get; } = new List<UIViewSectionModel>();

        internal IList<UIControlCustomSetting> CustomViewSettings { get; set; }

        public UIMenuModel Menu { get; set; }
        public IList<UISectionShortcut> Shortcuts { get; } = new List<UISectionShortcut>();

        public UIElementStyle Style { get; set; }

        // Older section-model members (UISectionModel): the commands of a custom view and its active/focused members
        public IList<UIElementCommandBase> Commands { get; set; } = new List<UIElementCommandBase>();
        public string StartupActiveMember { get => Logic.StartupActiveMemberName; set => Logic.StartupActiveMemberName = value; }
        public ComponentModel.IPropertyDescriptor FocusedMember { get => Logic.FocusedMember; set => Logic.FocusedMember = value; }
        internal ClassAttributeValue Class { get; set; }
    }
}
