using System;
using System.Collections;
using FenraNix.UI.Design;
using FenraNix.UI.Controls;
using Xamarin.Forms;

namespace ELMEVEX.UI.XamForms
{
    public class XamFormsDynamicViewContainer : IDynamicViewContainer, IControlWithClose
    {
        public event EventHandler ContentChanged;
        public event EventHandler CloseButtonClicked;
        public event EventHandler Closed;

        public IDynamicViewContainer ParentContainer => null;
        public IDynamicViewManager Manager { get; }

        public VisualElement Content { get; private set; }
        public IControlVisualController VisualController { get; private set; }

        public XamFormsDynamicViewContainer()
        {
            Manager = new DynamicViewManager(this);
        }

        public object GetChildLayoutInfo(object child) => null;

        public void InsertChild(object child, object childLayoutInfo)
        {
            Content = child as VisualElement;
            VisualController = Content != null ? new XamFormsControlInfo(Content) : null;
            ContentChanged?.Invoke(this, EventArgs.Empty);
        }

        public IList GetChildren() => Content != null ? new object[] { Content } : Array.Empty<object>();

        public bool RemoveChild(object child)
        {
            return child == Content;
        }

        public void Close() => Closed?.Invoke(this, EventArgs.Empty);
    }
}
