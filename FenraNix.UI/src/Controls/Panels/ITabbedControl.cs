/*
 * Tab control with a get-only page list, a CreatePage factory, a settable ActivePage with its
 * change event, and a read-only IsActivePageChanging flag.
 */
using System;
using System.Collections.Generic;

namespace FenraNix.UI.Controls.Panels
{
    public interface ITabbedControl : IVisualControl
    {
        event EventHandler ActivePageChanged;

        bool IsActivePageChanging { get; }
        ITabbedPage ActivePage { get; set; }
        IList<ITabbedPage> Pages { get; }

        ITabbedPage CreatePage();
    }
}
