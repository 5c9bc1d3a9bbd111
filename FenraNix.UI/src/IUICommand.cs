/*
 * A menu item that executes and has a status for availability and visibility.
 */
namespace FenraNix.UI;

public interface IUICommand : IUIMenuItem
{
    IUICommandStatus Status { get; }

    void Execute();
}
