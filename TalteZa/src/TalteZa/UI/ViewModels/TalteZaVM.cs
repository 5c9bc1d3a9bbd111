/*
 * Shared base for this app's view models, adding the Names display attribute to VendoBaseVM.
 */
using Allaren.UI.ViewModels;
using Allaren.UI;
using TalteZa.Resources;
using ELMEVEX.UI.Attributes;
using TalteZa.Data;

namespace TalteZa.UI.ViewModels
{
    [UIDisplay(typeof(Names))]
    public class TalteZaVM : VendoBaseVM
    {
        public TalteZaVM()
        {
        }
    }
}
