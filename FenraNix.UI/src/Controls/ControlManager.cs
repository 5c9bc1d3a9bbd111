/*
 * Base class that gives each platform a common way to walk and change its control tree. Each
 * public method first handles the library's own control interfaces (content, wrapped, window and
 * layout containers, and controls with layout suspend or batch update), and otherwise defers to an
 * abstract Default method that a platform subclass implements. FindByType and GetAllChildren walk
 * the tree through GetChildren, and GetControlInterface searches from a control through its visual
 * controller to a wrapping parent. The nested ref structs pair BeginUpdate with EndUpdate and
 * SuspendLayout with ResumeLayout over a using scope.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using FenraNix.UI.Controls.Layouts;
using FenraNix.UI.Windows;
using FenraNix.Utils;

namespace FenraNix.UI.Controls
{
    public abstract class ControlManager
    {
        public IControlVisualController GetControlInfo(object control)
        {
            // Lookup order: the object itself as a controller, then an IControl's
            // VisualController, and only then a controller built by the subclass.
            return control as IControlVisualController ?? (control as IControl)?.VisualController ?? CreateControlInfo(control);
        }
        protected abstract IControlVisualController CreateControlInfo(object control);

        public abstract bool EndEditOnActiveControl(object control);
        public abstract string GetId(object control);
        public abstract object FindById(object control, string id);

        public virtual T FindByType<T>(object control)
        {
            return (T)FindByType(control, typeof(T));
        }
        /// <summary>
        /// Depth-first search that checks the control, then its platform counterpart, before its
        /// children; the first match wins and null means no match anywhere below.
        /// </summary>
        public virtual object FindByType(object control, Type type)
        {
            if (type.IsAssignableFrom(control.GetType()))
                return control;

            var platformControl = GetAsPlatformControl(control);
            if (type.IsInstanceOfType(platformControl))
                return platformControl;

            var children = GetChildren(control);
            for (var i = 0; i < children.Count; i++)
            {
                var finded = FindByType(children[i], type);
                if (finded != null)
                    return finded;
            }

            return null;
        }

        internal IEnumerable<object> GetAllChildren(object control)
        {
            // Collects the descendants by feeding each child's own GetChildren result to the
            // Recursive helper.
            return GetChildren(control).Cast<object>().Recursive(x => GetChildren(x).Cast<object>());
        }

        public abstract IViewFocusState GetFocusState(object container);
        public abstract void RestoreFocusState(object container, IViewFocusState focusState);

        public abstract object GetParent(object control);

        protected abstract IList GetChildrenDefault(object control);
        public IList GetChildren(object control)
        {
            // The first matching case wins for a control that implements several interfaces.
            // Single-child kinds return a one-element array, or an empty one when there is no
            // child.
            return control switch
            {
                IContentControl singleChild => singleChild.Content != null ? new[] { singleChild.Content } : Array.Empty<object>(),
                IWrappedControl wrapped => wrapped.Content != null ? new[] { wrapped.Content } : Array.Empty<object>(),
                IWindowContainer windows => windows.Window != null ? new[] { windows.Window } : Array.Empty<object>(),
                ILayoutControl layout => layout.GetChildren(),
                _ => GetChildrenDefault(control)
            };
        }
        public object GetChildLayoutInfo(object container, object child)
        {
            if (container is IContainerControl containerControl)
                return containerControl.GetChildLayoutInfo(child);

            return GetChildLayoutInfoDefault(container, child);
        }

        public abstract object GetChildLayoutInfoDefault(object container, object child);

        public void InsertChild(object container, object child, object childLayoutInfo)
        {
            // Content and window containers simply replace their current content, so
            // childLayoutInfo is ignored for them.
            switch (container)
            {
                case IContainerControl containerControl:
                    containerControl.InsertChild(child, childLayoutInfo);
                    break;

                case IContentControl contentControl:
                    contentControl.Content = child;
                    break;

                case WindowContainer windowContainer:
                    windowContainer.Content = child;
                    break;

                default:
                    InsertChildDefault(container, child, childLayoutInfo);
                    break;
            }
        }
        public bool RemoveChild(object container, object child)
        {
            switch (container)
            {
                case IContainerControl containerControl:
                    return containerControl.RemoveChild(child);

                case IContentControl contentControl:
                    // The child is cleared only if it is the current content by reference;
                    // otherwise the method reports false and changes nothing.
                    if (contentControl.Content == child)
                    {
                        contentControl.Content = null;
                        return true;
                    }
                    return false;

                case WindowContainer windowContainer:
                    if (windowContainer.Content == child)
                    {
                        windowContainer.Content = null;
                        return true;
                    }
                    return false;

                default:
                    return RemoveChildDefault(container, child);
            }
        }

        public abstract bool RemoveChildDefault(object container, object child);
        public abstract void InsertChildDefault(object container, object child, object childLayoutInfo);

        /// <summary>
        /// Both return false unless a platform overrides them, which reports the move as not done.
        /// </summary>
        public virtual bool TryInsert(object container, object child, int newIndex) => false;
        public virtual bool TryChangeChildIndex(object container, object child, int newIndex) => false;

        public abstract object GetAsPlatformControl(object control);

        /// <summary>
        /// The return value tells whether the control supported suspending; unsupported controls
        /// are left alone.
        /// </summary>
        public virtual bool SuspendLayout(object control)
        {
            if (control is IControlWithLayoutSuspend layoutSuspendControl)
            {
                layoutSuspendControl.SuspendLayout();
                return true;
            }
            return false;
        }
        public virtual bool ResumeLayout(object control, bool performLayout)
        {
            if (control is IControlWithLayoutSuspend layoutSuspendControl)
            {
                layoutSuspendControl.ResumeLayout(performLayout);
                return true;
            }
            return false;
        }

        /// <summary>
        /// Unsupported controls get a default section whose Dispose does nothing because its
        /// control field is null.
        /// </summary>
        internal static BatchUpdateSection CreateBatchUpdateSection(object control)
        {
            return control is IControlWithBatchUpdate withBatchUpdate
                ? new BatchUpdateSection(withBatchUpdate)
                : default;
        }
        internal static LayoutUpdateSection CreateLayoutUpdateSection(object control, bool performLayout = true)
        {
            return control is IControlWithLayoutSuspend withLayoutSuspend
                ? new LayoutUpdateSection(withLayoutSuspend, performLayout)
                : default;
        }

        /// <summary>
        /// A ref struct with a public Dispose, so it works in a using statement. Dispose clears the
        /// field, so a second Dispose does not call EndUpdate twice.
        /// </summary>
        internal ref struct BatchUpdateSection
        {
            private IControlWithBatchUpdate _control;

            public BatchUpdateSection(IControlWithBatchUpdate control)
            {
                _control = control;
                _control.BeginUpdate();
            }

            public void Dispose()
            {
                if (_control != null)
                {
                    _control.EndUpdate();
                    _control = null;
                }
            }
        }
        /// <summary>
        /// Same pattern as BatchUpdateSection; the stored performLayout flag is passed to
        /// ResumeLayout when the section ends.
        /// </summary>
        internal ref struct LayoutUpdateSection
        {
            private IControlWithLayoutSuspend _control;
            private readonly bool _performLayout;

            public LayoutUpdateSection(IControlWithLayoutSuspend control, bool performLayout)
            {
                _control = control;
                _control.SuspendLayout();
                _performLayout = performLayout;
            }

            public void Dispose()
            {
                if (_control != null)
                {
                    _control.ResumeLayout(_performLayout);
                    _control = null;
                }
            }
        }

        /// <summary>
        /// Lookup order: the control itself, then its visual controller, then the controller's
        /// Control. After that the search moves one step up, to the controller's parent or to
        /// GetParent when there is no controller. Only a parent that is an IWrappedControl is
        /// searched further; any other parent gives null.
        /// </summary>
        public T GetControlInterface<T>(object control) where T : class
        {
            if (control is T result)
                return result;

            IControlVisualController controlInfo = control is IControlVisualController visualController
                ? visualController
                : (control as IControl)?.VisualController;

            if (controlInfo != null)
            {
                if (controlInfo is T fromInfo)
                    return fromInfo;
                if (controlInfo.Control is T fromControlInfo)
                    return fromControlInfo;

                control = controlInfo.Parent;
            }
            else
                control = GetParent(control);

            if (control is IWrappedControl wrappedControl)
            {
                if (control is T fromWrappedControl)
                    return fromWrappedControl;
                if (wrappedControl.VisualController is T fromWrappedControlVisual)
                    return fromWrappedControlVisual;

                // The wrapper's own controller's Control is the last place checked before giving
                // up.
                control = wrappedControl.VisualController.Control;
                if (control is T fromWrappedControlParent)
                    return fromWrappedControlParent;
            }

            return null;
        }
    }
}
