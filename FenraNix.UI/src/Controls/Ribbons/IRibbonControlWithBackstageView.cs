/*
 * Ribbon with show and hide calls for application button content, one show overload taking the
 * content directly and a Func<object> provider next to them.
 */
using System;

namespace FenraNix.UI.Controls.Ribbons
{
    public interface IRibbonControlWithBackstageView : IRibbonControl
    {
        Func<object> ApplicationButtonContentProvider { get; set; }

        void ShowApplicationButtonContent();
        void ShowApplicationButtonContent(object content);
        void HideApplicationButtonContent();
    }
}
