/*
 * Abstract base shared by the content view models that visitors dispatch to; it adds no members to
 * UIVisualModel.
 */
using FenraNix.UI.Annotations;
using FenraNix.UI.Components;
using FenraNix.UI.ComponentModel;
using FenraNix.UI.Controls;
using FenraNix.UI.Design.Models;
using FenraNix.UI.Runtime;
using UIView = FenraNix.UI.Design.Views.UIView;

namespace FenraNix.UI.Design.ViewModels
{
    public abstract class UIViewModel : UIVisualModel { }
}
