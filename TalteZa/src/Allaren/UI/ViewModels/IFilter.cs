/*
 * Lets a filter report through IsActive whether it currently applies.
 */
namespace Allaren.UI.ViewModels
{
    public interface IFilter
    {
        bool IsActive { get; }
    }
}
