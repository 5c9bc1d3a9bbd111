/*
 * Pairs a name with a callback that takes one object. Both are stored as given, without checks,
 * and cannot change later.
 */
using System;
using FenraNix.UI.Components;
using FenraNix.UI.Controls;

namespace FenraNix.UI.Design.Views
{
    public sealed class UIViewControlAction
    {
        public string Name { get; }
        public Action<object> Action { get; }

        public UIViewControlAction(string name, Action<object> action)
        {
            Name = name;
            Action = action;
        }
    }
}
