/*
 * Lets a view expose an address string.
 */
namespace TalteZa.UI.ViewModels
{
    public interface IViewWithAddress {
        string Address { get; }
    }
}
