/*
 * List view model that passes its search-filter flag, true by default, unchanged to the ListVM
 * constructor and adds nothing else.
 */
using Allaren.UI.ViewModels;
using TalteZa.Data;
using ELMEVEX.ComponentModel;
using ELMEVEX.UI.Attributes;
using ELMEVEX;
using ELMEVEX.UI;
using ELMEVEX.Data;
using TalteZa.Entities;
using TalteZa.Resources;
using TalteZa.UI.Attributes;

namespace TalteZa.UI.ViewModels
{
    public class VendoListVM : ListVM
    {
        #region Ctor
        public VendoListVM(bool customSupportSearchFilter = true) : base(customSupportSearchFilter) { }

        #endregion
    }
}
