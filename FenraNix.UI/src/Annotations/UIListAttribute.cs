/*
 * Property list attribute; the second constructor sets ViewType, which is inherited from
 * UIListBaseAttribute.
 */
using System;
using FenraNix.UI.ViewModels;

namespace FenraNix.UI.Annotations
{
    [AttributeUsage(AttributeTargets.Property)]
    public class UIListAttribute : UIListBaseAttribute
    {
        public UIListAttribute() { }
        public UIListAttribute(UIListViewType viewType) => ViewType = viewType;
    }
}
