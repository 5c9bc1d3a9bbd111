/*
 * Lists order positions, filtered by an order id or a parent position id that come from delegates
 * read at every query. Items come from the order position repository and are wrapped into list
 * item view models. Pressing Enter opens the focused position and then refreshes the list.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using FenraNix.UI.Annotations;
using Allaren.Collections.ObjectModel;
using Allaren.Data;
using Allaren.Modules.Orders.Data.Entities;
using Allaren.Modules.Orders.Data.Models;
using Allaren.Modules.Orders.Data.Repositories;
using Allaren.Modules.Production;
using Allaren.UI.ViewModels;

namespace Allaren.Modules.Orders.UI.ViewModels
{
    [UIController(typeof(OrderPositionsController))]
    public class OrderPositionsVM : ListVM, IListLayoutProvider
    {
        #region Fields

        private readonly Func<int> _orderIdProvider;
        private readonly Func<int> _parentOrderPositionIdProvider;

        #endregion
        #region Properties

        public int OrderId
        {
            // Tries the order provider, then the parent position provider, then 0. OrderPositionVM
            // passes a null order provider, so there this returns the parent position id.
            get { return _orderIdProvider?.Invoke() ?? _parentOrderPositionIdProvider?.Invoke() ?? 0; }
        }

        public override bool PersistListSettings
        {
            get { return true; }
        }

        #endregion

        #region Construct

        public OrderPositionsVM(Func<int> orderIdProvider, Func<int> parentOrderPositionIdProvider)
            : base(true)
        {
            _orderIdProvider = orderIdProvider;
            _parentOrderPositionIdProvider = parentOrderPositionIdProvider;

            Items = new ReportSource<OrderPositionListItemModel, OrderPositionListItemVM>(
                (filter, selectedProperties) => Task.FromResult<IList<OrderPositionListItemModel>>(AllarenUnitOfWork.Instance.GetRepository<IOrderPositionRepository>().GetList(new OrderPositionsArgs(_orderIdProvider?.Invoke(), _parentOrderPositionIdProvider?.Invoke(), filter, null, selectedProperties))),
                x => new OrderPositionListItemVM(x));

            EnterAction = async () =>
            {
                await AllarenEntityUIManager.ShowAsync<OrderPosition>(FocusedItemKey);
                TryRefresh(true);
            };
        }

        #endregion

        #region IListLayoutProvider

        /// <summary>
        /// Always WithoutHeader, so OrderPositionListItemVM.CanUseOrderNumber returns false for
        /// this list.
        /// </summary>
        public ListLayoutType LayoutType() => ListLayoutType.WithoutHeader;

        #endregion
    }
}
