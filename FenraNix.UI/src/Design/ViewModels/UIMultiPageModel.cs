/*
 * Page model that holds child pages and a display type; the tree walk yields the Pages list as is,
 * and Accept sends the model to a different visitor method for each display type.
 */
using System;
using System.Collections.Generic;
using FenraNix.UI.ComponentModel;
using FenraNix.UI.Design.Models;

namespace FenraNix.UI.Design.ViewModels
{
    /// <summary>
    /// A page made of pages (tabs, navigation tabs, carousel, workspace or widgets).
    /// </summary>
    public class UIMultiPageModel : UIPageModel
    {
        // Properties

        public UIMultiPageType Type { get; set; }
        public IList<UIPageModel> Pages { get; } = new List<UIPageModel>();
        public IPropertyDescriptor ActivePageMember { get; set; }

        // Tree

        public override IEnumerable<UIVisualModel> GetChildren() => Pages;

        // Accept

        protected internal override object Accept(IUIViewModelVisitor visitor)
        {
            // The switch on Type picks the visitor method, so one model class serves every display
            // type; a Type value outside the five named cases, such as an integer cast to the
            // enum, throws NotSupportedException.
            switch (Type)
            {
                case UIMultiPageType.Tabs: return visitor.VisitTabbedPageModel(this);
                case UIMultiPageType.NavigationTabs: return visitor.VisitNavigationTabbedPageModel(this);
                case UIMultiPageType.Carousel: return visitor.VisitCarouselPageModel(this);
                case UIMultiPageType.Workspace: return visitor.VisitWorkspacePageModel(this);
                case UIMultiPageType.Widgets: return visitor.VisitWidgetsPageModel(this);
                default: throw new NotSupportedException("Multi page type " + Type + " is not supported.");
            }
        }

        public override string ToString() => Type + ": " + Name + " (" + Pages.Count + ")";
    }
}
