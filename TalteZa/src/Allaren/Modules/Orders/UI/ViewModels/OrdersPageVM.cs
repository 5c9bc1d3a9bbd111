/*
 * Backs an orders page whose order type is fixed once through SetInitializationParameters, before
 * InitializeAsync builds the child orders list with that same type. The page type, the page title
 * and the child list all derive from OrdersType, and a null type yields the generic orders page.
 * Availability does not depend on the instance and is evaluated by the static PageAvailable check.
 */
using System;
using System.ComponentModel;
using System.Threading.Tasks;
using FenraNix.UI.Annotations;
using Allaren.Data;
using Allaren.Data.Settings;
using Allaren.Framework;
using Allaren.Modules.Orders.Data.Entities;
using Allaren.Modules.Orders.UI.Controllers;
using Allaren.Modules.Profiles.Data.Entities;
using Allaren.Modules.Profiles.Logic;
using Allaren.UI.ViewModels;
using Allaren.Utils;

namespace Allaren.Modules.Orders.UI.ViewModels
{
    [UIController(typeof(OrdersPageController))]
    public class OrdersPageVM : AllarenPageVM, IInitializeAsync, IInitializeAsyncWithInitialParameters
    {
        #region Fields

        private ListVM _orders;

        #endregion
        #region Properties

        /// <summary>
        /// Set by SetInitializationParameters, and the setter is private, so a second call to that
        /// method throws InvalidOperationException.
        /// </summary>
        public bool ParametersInitializationDone { get; private set; }

        public override bool Available
        {
            get { return PageAvailable; }
        }

        public EOrderType? OrdersType { get; private set; }

        public override TalteZaPageType PageType
        {
            get
            {
                // A null type, or a value outside these four cases, falls through to the checks
                // below.
                switch (OrdersType)
                {
                    case EOrderType.Process:
                        return TalteZaPageType.ProcessOrders;
                    case EOrderType.Project:
                        return TalteZaPageType.ProjectOrders;
                    case EOrderType.Service:
                        return TalteZaPageType.ServiceOrders;
                    case EOrderType.Production:
                        return TalteZaPageType.ProductionOrders;
                }

                // A type whose settings mark it custom maps to CustomOrders, while null maps to
                // Orders.
                if (OrdersType.HasValue && OrdersType.Value.GetSettings().IsCustom)
                    return TalteZaPageType.CustomOrders;

                return TalteZaPageType.Orders;
            }
        }

        [UILayout(54)]
        [DisplayName("ZO")]
        public ListVM Orders { get; private set; }

        #endregion

        #region Construct

        /// <summary>
        /// Passing true to Obsolete makes direct construction a compile error, so instances come
        /// from AllarenAsyncClassFactory.
        /// </summary>
        [Obsolete("Initalize using AllarenAsyncClassFactory", true)]
        public OrdersPageVM()
        {
        }

        public Task SetInitializationParameters(EOrderType? type)
        {
            if (ParametersInitializationDone)
                throw new InvalidOperationException();

            OrdersType = type;

            ParametersInitializationDone = true;

            return Task.CompletedTask;
        }

        public async Task InitializeAsync()
        {
            // Reads OrdersType, so parameters must be set first, otherwise the child list receives
            // null.
            Orders = await AllarenAsyncClassFactory.Create<OrdersVM>(x => x.SetInitializationParameters(OrdersType));
            SetChild(Orders, true);
        }

        #endregion

        #region Static

        /// <summary>
        /// All four conditions must hold, and the checks stop at the first false one.
        /// </summary>
        internal static bool PageAvailable => ProfileManager.Instance.Profile.WorkMode != TalteZaMode.Warehouseman
                                              && AllarenUnitOfWork.Instance.IsOnline
                                              && AllarenPermissionManager.CanAccessOrdersModule
                                              && AllarenSettingsManager.Current.EnableOrders;

        #endregion

        public override string ToString()
        {
            // For custom types the settings DisplayName is used, but only when base.ToString()
            // returns null or empty.
            if (OrdersType.HasValue && OrdersType.Value.GetSettings() is var settings && settings.IsCustom)
                return AllarenDataHelper.FirstNotNullOrEmpty(base.ToString(), settings.DisplayName);

            // A null type or any unlisted type falls to the same default label as Production.
            return AllarenDataHelper.FirstNotNullOrEmpty(base.ToString(),
                OrdersType switch
                {
                    EOrderType.Process => NetTranslationsHelper._TX("Procesy"),
                    EOrderType.Project => NetTranslationsHelper._TX("Projekty"),
                    EOrderType.Service => NetTranslationsHelper._TX("Serwis"),
                    EOrderType.Production => NetTranslationsHelper._TX("Zlecenia"),
                    _ => NetTranslationsHelper._TX("Zlecenia"),
                });
        }
    }
}
