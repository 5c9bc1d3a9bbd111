/*
 * Passes the search-filter flag, true by default, to the base ListVM.
 */
using FenraNix.UI.ViewModels;

namespace Allaren.UI.ViewModels;

public class AllarenListVM : ListVM
{
    public AllarenListVM(bool customSupportSearchFilter = true) : base(customSupportSearchFilter)
    {
    }
}
