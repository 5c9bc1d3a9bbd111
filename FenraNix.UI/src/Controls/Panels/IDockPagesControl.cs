/*
 * Page host for dock elements with a get-only page list, a read-only ActivePage, Changing and
 * Changed events and a close permission.
 */
using System;
using System.Collections.Generic;

namespace FenraNix.UI.Controls.Panels
{
    public interface IDockPagesControl : IVisualControl
    {
        event EventHandler ActivePageChanging;
        event EventHandler ActivePageChanged;

        IList<IDockElement> Pages { get; }
        IDockElement ActivePage { get; }

        bool AllowPageClose { get; set; }

        /// <summary>
        /// The page id is passed at creation because IDockElement.Id cannot be set through the
        /// interface.
        /// </summary>
        IDockElement CreatePage(string id);
    }
}
