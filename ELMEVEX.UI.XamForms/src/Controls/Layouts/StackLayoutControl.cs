/*
 * A Xamarin.Forms StackLayout with zero spacing, exposed through IStackLayoutControl so shared UI
 * code can add and remove children as plain objects. Adding and removing cast each child to View
 * and work on the stack's own child collection, while the interface's Children list is built from
 * that same collection.
 */
using System.Collections.Generic;
using ELMEVEX.UI.Desktop.Controls;
using ELMEVEX.UI.Desktop.Controls.Layouts;
using Xamarin.Forms;

namespace ELMEVEX.UI.XamForms.Controls.Layouts
{
    /// <summary>
    /// The StackPanelLayout control is a class responsible for GUI implementation of the stack panel layout.
    /// </summary>
    public class StackLayoutControl : StackLayout, IStackLayoutControl
    {
        private readonly IControlLayout m_controlInfo;

        private readonly IList<object> _children;
        IList<object> IStackLayoutControl.Children => _children;
        
        public object Tag { get; set; }

        public StackLayoutControl()
        {
            // Children sit flush against each other unless their own margins add space.
            Spacing = 0;
            m_controlInfo = new XamFormsControlInfo(this);

            _children = ELMEVEX.CollectionHelper.CastList<View, object>(base.Children);
        }

        public IControlLayout GetControlInfo()
        {
            return m_controlInfo;
        }

        public object GetChildLayoutInfo(object child)
        {
            // The stack keeps no per-child layout data, so callers get null and it is ignored
            // again in InsertChild.
            return null;
        }

        public void InsertChild(object child, object childLayoutInfo)
        {
            // The child is appended after the existing children, and childLayoutInfo is ignored;
            // anything that is not a View throws InvalidCastException.
            Children.Add((View)child);
        }

        public void RemoveChild(object child)
        {
            Children.Remove((View)child);
        }
    }
}
