/*
 * Hosts dynamically built content in a ContentView and hands Source and ReadOnly to a
 * DynamicViewManager that is created with this view as its host.
 */
using System.ComponentModel;
using FenraNix.UI.Controls;
using FenraNix.UI.Controls.Views;
using FenraNix.UI.Runtime;
using Xamarin.Forms;

namespace FenraNix.UI.XamForms.Controls.Views
{
    public class DynamicViewControl : ContentView, IDynamicViewControl
    {
        private IDynamicViewManager Manager { get; }

        public IControlVisualController VisualController { get; }

        public object Source { get => Manager.Source; set => Manager.Source = value; }
        /// <summary>
        /// ReadOnly reads and writes through Manager.Root, so it depends on the manager exposing a
        /// Root.
        /// </summary>
        public bool ReadOnly { get => Manager.Root.ReadOnly; set => Manager.Root.ReadOnly = value; }

        public DynamicViewControl()
        {
            VisualController = new XamFormsControlInfo(this);
            Manager = new DynamicViewManager(this);
        }
    }
}
