using System;
using ELMEVEX.UI.Design;
using ELMEVEX.UI.Design.Targets;
using ELMEVEX.UI.Desktop.Controls;
using Xamarin.Forms;

namespace ELMEVEX.UI.XamForms
{
    public class XamFormsDynamicViewContainer : IDynamicViewContainer
    {
        public event EventHandler ContentChanged;

        public IDynamicViewContainer ParentContainer => null;
        public IDynamicViewManager Manager { get; }

        public VisualElement Content { get; private set; }

        public XamFormsDynamicViewContainer()
        {
            Manager = UIViewGenerator.Default.ControlFactory.CreateDynamicViewManager(this);
        }

        public object GetChildLayoutInfo(object child) => null;

        public void InsertChild(object child, object childLayoutInfo)
        {
            Content = child as VisualElement;
            ContentChanged?.Invoke(this, EventArgs.Empty);
        }

        public void RemoveChild(object child)
        {
        }
    }
}
