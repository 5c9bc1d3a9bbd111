/*
 * Builds an order position's general page. It declares titled groups and, in InitializeAsync,
 * creates the basic-data child and registers it. Base initialization runs first, and then the
 * child is built and handed the Model as it stands at that moment.
 */
using System;
using System.ComponentModel;
using System.Threading.Tasks;
using FenraNix.UI.Annotations;
using Allaren.Framework;
using Allaren.Modules.Orders.Data.Entities;
using Allaren.UI.ViewModels;
using TalteZa.UI.ViewModels;

namespace Allaren.Modules.Orders.UI.ViewModels
{
    public class OrderPositionGeneralVM : LogicEntityGeneralElementVM<OrderPosition>
    {
        /// <summary>
        /// Write access is read through the parent OrderPositionVM, and the basic child in turn
        /// reads this property.
        /// </summary>
        public bool CanWrite => (Parent as OrderPositionVM)?.CanWrite ?? false;

        #region Groups

        [UILayout(19), UIGroup]
        public string GroupBasic => _TX("Dane podstawowe");

        [UILayout(21), UIGroup]
        public string GroupElementData => _TX("Dane elementu");

        /// <summary>
        /// This group is declared but marked not browsable.
        /// </summary>
        [UILayout(23), UIGroup]
        [UIBrowsable(false)]
        public string GroupSummary => _TX("Podsumowanie");

        #endregion

        #region Phases

        [UILayout(27), UIGroup(nameof(GroupBasic)), UILabel(Show = false)]
        [DisplayName("Dane podstawowe")]
        public OrderPositionBasicVM Basic { get; private set; }

        #endregion

        [Obsolete("Initalize using VendoAsyncClassFactory", true)]
        public OrderPositionGeneralVM()
        {
        }

        public override async Task InitializeAsync()
        {
            await base.InitializeAsync();

            Basic = await VendoAsyncClassFactory.Create<OrderPositionBasicVM>(x => x.SetInitializationParameters(Model));
            SetChild(Basic, true);
        }
    }
}
