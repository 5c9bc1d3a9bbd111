/*
 * Empty list view model: a TreeRelationModel with only a parameterless constructor and no members
 * of its own.
 */
using ELMEVEX;
using ELMEVEX.ComponentModel;
using ELMEVEX.Data;
using ELMEVEX.UI;
using ELMEVEX.UI.Attributes;
using TalteZa.Data;
using TalteZa.Resources;
using TalteZa.UI.Attributes;
using TalteZa.UI.Enums;
using Allaren.UI.Attributes;

namespace TalteZa.UI.ViewModels
{
    public class SummaryListVM : TreeRelationModel
    {



        #region Ctor
        public SummaryListVM()
        {
        }



        #endregion
    }
}
