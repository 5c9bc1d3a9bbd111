/*
 * Names a section of a window and holds the visual model shown in it. Both values are checked in
 * the constructor and cannot change afterwards.
 */
using System;
using FenraNix.Utils;

namespace FenraNix.UI.Design.ViewModels
{
    public class UIViewSectionModel
    {
        // Properties

        public string Name { get; }
        public UIVisualModel View { get; }

        // Ctor

        public UIViewSectionModel(string name, UIVisualModel view)
        {
            // A name that NullIfEmpty maps to null is rejected with ArgumentException, matching
            // the "null or empty" message.
            Name = name.NullIfEmpty() ?? throw new ArgumentException("Value cannot be null or empty.", nameof(name));
            View = view ?? throw new ArgumentNullException(nameof(view));
        }
    }
}
