/*
 * View model for the payments page, bound to PaymentsPageController through its UIController
 * attribute.
 */
using TalteZa.UI.ViewModels;
using Vendo.Entities;
using TalteZa.Entities;
using TalteZa.Modules.Payments.Controllers;
using ELMEVEX.UI.Attributes;
using Allaren.Collections.ObjectModel;
using TalteZa.Resources;
using Allaren.Logic;

namespace TalteZa.Modules.Payments.ViewModels
{
    [UIController(typeof(PaymentsPageController))]
    public class PaymentsPageVM : VendoPageVM
    {
        /// <summary>
        /// Always false. PaymentsWindow reads this for its own Available, so the window reports
        /// itself unavailable even though the page's Available is true.
        /// </summary>
        static internal bool PageAvailable 
        {
            get
            {
               return false;
            }
        }

        public override bool Available => true;

        /// <summary>
        /// Getter-only with no initializer, so it keeps its default value.
        /// </summary>
        public override TalteZaPageType PageType { get; }

        public override string ToString() => Names.Payments;
    }
}
