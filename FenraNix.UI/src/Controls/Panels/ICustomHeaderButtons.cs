/*
 * Owner of header buttons, with a get-only list and a factory for new ones.
 */
using System.Collections.Generic;

namespace FenraNix.UI.Controls.Panels
{
    public interface ICustomHeaderButtons
    {
        IList<ICustomHeaderButton> CustomHeaderButtons { get; }

        ICustomHeaderButton CreateCustomHeaderButton();
    }
}
