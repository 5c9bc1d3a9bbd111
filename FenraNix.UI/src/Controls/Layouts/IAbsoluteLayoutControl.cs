/*
 * Absolute layout whose children sit in an IList<object> with only a getter, so callers change its
 * contents rather than replace it.
 */
using System.Collections.Generic;

namespace FenraNix.UI.Controls.Layouts
{
    public interface IAbsoluteLayoutControl : ILayoutControl
    {
        IList<object> Children { get; }
    }
}
