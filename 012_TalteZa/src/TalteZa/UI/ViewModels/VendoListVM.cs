using Allaren.UI.ViewModels;
using TalteZa.Data;
using ELMEVEX.ComponentModel;
using ELMEVEX.UI.Attributes;
using ELMEVEX.Data.Queries;
using ELMEVEX;
using ELMEVEX.UI;
using ELMEVEX.UI.Controls.Lists;
using ELMEVEX.Data;
using ELMEVEX.UI.Databinding;
using ELMEVEX.UI.Desktop.Controls.Lists.Items;
using ELMEVEX.Data.Repositories;
using ELMEVEX.UI.Desktop.Controls;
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
