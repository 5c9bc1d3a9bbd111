using System.ComponentModel;

namespace FenraNix.UI;

/// <summary>
/// A menu item whose caption, icon or status are computed; Refresh recomputes them and raises PropertyChanged.
/// </summary>
public interface IUIMenuItemWithRefresh : IUIMenuItem, INotifyPropertyChanged
{
    void Refresh();
}
