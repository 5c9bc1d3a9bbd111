/*
 * Stack layout whose children sit in a get-only IList<object>.
 */
using System.Collections.Generic;

namespace FenraNix.UI.Controls.Layouts
{
    public interface IStackLayoutControl : ILayoutControl
    {
        IList<object> Children { get; }
    }
}
