/*
 * Implements the control manager for Xamarin.Forms. It resolves controls to their VisualElement or
 * View, whether the control is passed directly or reached through an IControl's visual controller,
 * and creates an XamFormsControlInfo for each VisualElement. Child listing is supported for
 * Layout. Child insertion and removal are supported for ContentPage, RelativeLayout and
 * ContentView, and other containers throw NotSupportedException. Ids and focus state are not
 * supported here: the lookups return null and restore does nothing. One shared instance is held in
 * Default.
 */
using System;
using System.Collections;
using System.Linq;
using System.Runtime.CompilerServices;
using FenraNix.UI.Controls;
using FenraNix.Utils;
using Xamarin.Forms;

namespace FenraNix.UI.XamForms.Controls
{
    public class XamFormsControlManager : ControlManager
    {
        /// <summary>
        /// Default starts as a fresh manager and can be replaced, but never with null.
        /// </summary>
        private static XamFormsControlManager _default = new XamFormsControlManager();
        internal static XamFormsControlManager Default
        {
            get => _default;
            set
            {
                Guard.ArgumentNotNull(value, nameof(value));
                _default = value;
            }
        }

        public override object GetAsPlatformControl(object control)
        {
            // An IControl whose controller's Control is not a VisualElement makes the cast throw
            // InvalidCastException. A null control matches neither pattern, so GetType in the last
            // arm throws NullReferenceException.
            return control switch
            {
                VisualElement ve => ve,
                IControl c => (VisualElement)c.VisualController.Control,
                _ => throw new ArgumentException(control.GetType().Name + " does not inherit from VisualElement.")
            };
        }

        protected override IControlVisualController CreateControlInfo(object control)
        {
            // Controls that are not VisualElements get no control info; null is returned.
            return control is VisualElement ve ? new XamFormsControlInfo(ve) : null;
        }
        /// <summary>
        /// Reports success without ending any edit.
        /// </summary>
        public override bool EndEditOnActiveControl(object control)
        {
            return true;
        }

        public override string GetId(object control) => null;
        public override object FindById(object control, string id) => null;

        public override IViewFocusState GetFocusState(object container) => null;
        public override void RestoreFocusState(object container, IViewFocusState focusState)
        {

        }

        /// <summary>
        /// The parent is returned only when it is a View; pages and other parents give null.
        /// </summary>
        public override object GetParent(object control) => GetAsControl(control)?.Parent as View;
        protected override IList GetChildrenDefault(object control)
        {
            control = GetAsControl(control);
            if (control == null)
                return Array.Empty<object>();

            // Only Layout containers yield children. Anything else, including input that does not
            // resolve to a View, yields an empty array.
            return (IList)(control as Layout)?.Children ?? Array.Empty<object>();
        }

        public override object GetChildLayoutInfoDefault(object container, object child)
        {
            // A RelativeLayout child's constraints are packed as (X, Y, Width, Height).
            // InsertChildDefault unpacks them in that same order, so the two methods must stay in
            // step.
            if (container is RelativeLayout)
                return Tuple.Create(RelativeLayout.GetXConstraint((View)child), RelativeLayout.GetYConstraint((View)child), RelativeLayout.GetWidthConstraint((View)child), RelativeLayout.GetHeightConstraint((View)child));

            return null;
        }

        public override void InsertChildDefault(object container, object child, object childLayoutInfo)
        {
            if (container is ContentPage cp)
                cp.Content = (View)child;
            else if (container is RelativeLayout rl)
            {
                // If the layout info is missing or has another type, all four constraints are set
                // to null. BatchBegin and BatchCommit group the four property sets.
                var constraints = childLayoutInfo as Tuple<Constraint, Constraint, Constraint, Constraint>;
                ((View)child).BatchBegin();
                RelativeLayout.SetXConstraint((View)child, constraints?.Item1);
                RelativeLayout.SetYConstraint((View)child, constraints?.Item2);
                RelativeLayout.SetWidthConstraint((View)child, constraints?.Item3);
                RelativeLayout.SetHeightConstraint((View)child, constraints?.Item4);
                ((View)child).BatchCommit();
                // Inserting at index 0 places the new child first in Children.
                rl.Children.Insert(0, (View)child);
            }
            else if (container is ContentView sv)
                sv.Content = (View)child;
            else
                throw new NotSupportedException();
        }

        public override bool RemoveChildDefault(object container, object child)
        {
            if (container is ContentPage page)
            {
                // Single-content containers remove the child only when it is the current content,
                // compared by reference, and report false otherwise.
                if (page.Content == child)
                {
                    page.Content = null;
                    return true;
                }

                return false;
            }

            if (container is RelativeLayout rl)
                return rl.Children.Remove((View)child);

            if (container is ContentView sv)
            {
                if (sv.Content == child)
                {
                    sv.Content = null;
                    return true;
                }

                return false;
            }

            throw new NotSupportedException();
        }


        /// <summary>
        /// A View passes through unchanged. An IControl resolves through its visual controller's
        /// Control, which must be a View or the cast throws. Anything else gives null.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)] internal static View GetAsControl(object control)
        {
            var view = control as View;
            if (!(control is View))
                view = (View)(control as IControl)?.VisualController?.Control;

            return view;
        }
    }
}
