/*
 * Wrap layout with a UIWrapDirection, a UIAlignment and a get-only child list.
 */
using System.Collections.Generic;
using FenraNix.UI.Annotations;

namespace FenraNix.UI.Controls.Layouts
{
    public interface IWrapLayoutControl : ILayoutControl
    {
        UIWrapDirection Direction { get; set; }
        IList<object> Children { get; }
        UIAlignment Alignment { get; set; }

        /// <summary>
        /// Flow breaks are set per child through this call, taking the child object and a bool,
        /// rather than through a property on the child.
        /// </summary>
        void SetFlowBreak(object child, bool flowBreak);
    }
}
