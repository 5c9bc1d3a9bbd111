/*
 * Adapts a Xamarin.Forms StackLayout with zero spacing to the platform stack layout interface. It
 * exposes the children as an object list and adds or removes them as View instances. It keeps no
 * per-child layout info, and an inserted child always goes at the end.
 */
using System.Collections;
using System.Collections.Generic;
using FenraNix.UI.Controls;
using FenraNix.UI.Controls.Layouts;
using FenraNix.Utils;
using Xamarin.Forms;

namespace FenraNix.UI.XamForms.Controls.Layouts
{
    public class StackLayoutControl : StackLayout, IStackLayoutControl
    {
        public IControlVisualController VisualController { get; }

        public object Tag { get; set; }

        private readonly IList<object> _children;
        IList<object> IStackLayoutControl.Children => _children;

        public StackLayoutControl()
        {
            Spacing = 0;

            VisualController = new XamFormsControlInfo(this);

            // Built once, in the constructor, from the layout's own children collection.
            _children = base.Children.ToCastList<View, object>();
        }

        public IList GetChildren()
        {
            return (IList)base.Children;
        }
        public object GetChildLayoutInfo(object child)
        {
            return null;
        }

        /// <summary>
        /// childLayoutInfo is ignored; a child that is not a View throws InvalidCastException at
        /// the cast.
        /// </summary>
        public void InsertChild(object child, object childLayoutInfo)
        {
            this.Children.Add((View)child);
        }
        public bool RemoveChild(object child)
        {
            return this.Children.Remove((View)child);
        }
    }
}
