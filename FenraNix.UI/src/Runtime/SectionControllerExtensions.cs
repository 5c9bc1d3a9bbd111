/*
 * Opens a batched menu edit for a section. A DynamicViewSection whose MenuController is a
 * MenuController gets BeginEdit now and EndEdit when the returned object is disposed. Any other
 * controller gets DelegateDispose.Empty, which does nothing.
 */
using System;
using FenraNix.UI.Controls.Menus;
using FenraNix.Utils;

namespace FenraNix.UI.Runtime
{
    internal static class SectionControllerExtensions
    {
        public static IDisposable BeginUpdate(this ISectionController controller)
        {
            if (controller is DynamicViewSection s && s.MenuController is MenuController c)
            {
                c.BeginEdit();
                return new DelegateDispose(c.EndEdit);
            }

            return DelegateDispose.Empty;
        }
    }
}
