/*
 * Pairs a control that can hold a context menu with the context menu source built for it. Only
 * code inside the assembly can create one, and both values stay fixed.
 */
using FenraNix.UI.Controls;
using FenraNix.UI.Controls.Menus;
using FenraNix.Utils;

namespace FenraNix.UI.Design.Views
{
    public sealed class UIViewContextMenuBinding
    {
        public IControlWithContextMenu Control { get; }
        public ContextMenuSource MenuSource { get; }

        internal UIViewContextMenuBinding(IControlWithContextMenu control, ContextMenuSource menuSource)
        {
            Control = control;
            MenuSource = menuSource;
        }
    }
}
