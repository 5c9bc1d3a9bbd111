/*
 * Defines a view state type that has no members.
 */
using FenraNix.UI.Components;
using FenraNix.UI.ComponentModel;
using FenraNix.UI.Controls;
using FenraNix.Utils;

namespace FenraNix.UI.Design.Views
{
    public class UIViewState
    {
    }
}
