/*
 * Is the record window for one order position, with pages for general data, element data and
 * subpositions. InitializeAsync runs base initialization, then creates the General and Data
 * children, each given a delegate to Model. Last, it computes CanWrite from the plan-edit
 * permission for the model's order type. Children read CanWrite through their parent at the time
 * they ask, so setting it after they are created still reaches them.
 */
using System;
using System.ComponentModel;
using System.Threading.Tasks;
using FenraNix.UI.Annotations;
using Allaren.API.DTO.Pracownicy.Uprawnienia;
using Allaren.Data;
using Allaren.Framework;
using Allaren.Modules.Orders.Data.Entities;
using Allaren.Modules.Orders.UI.Controllers;
using Allaren.UI.ViewModels;
using Allaren.Utils;

namespace Allaren.Modules.Orders.UI.ViewModels
{
    [UIController(typeof(Controllers.OrderPositionController))]
    [UIWindow(UIWindowType.Window)]
    public class OrderPositionVM : RecordVM<OrderPosition>
    {
        #region Fields

        private OrderPositionGeneralVM _general;
        private OrderPositionsVM _subpositions;
        private OrderPositionDataVM _data;

        #endregion
        #region Properties

        protected override RecordVMMode ViewMode
        {
            get { return RecordVMMode.Workspace; }
        }

        public bool CanWrite { get; private set; }

        [RecordPage(33)]
        [DisplayName("Dane podstawowe")]
        public OrderPositionGeneralVM General { get; private set; }

        [RecordPage(37)]
        [DisplayName("Dane elementu")]
        public OrderPositionDataVM Data { get; set; }

        [RecordPage(46)]
        [DisplayName("Pozycje podrzędne")]
        public OrderPositionsVM Subpositions => GetOrCreateChild(ref _subpositions, () => new OrderPositionsVM(null, () => Model.Id.GetValueOrDefault()));

        #endregion

        #region Construct

        [Obsolete("Initalize using AllarenAsyncClassFactory", true)]
        public OrderPositionVM()
        {
        }

        public override async Task InitializeAsync()
        {
            await base.InitializeAsync();

            General = await AllarenAsyncClassFactory.Create<OrderPositionGeneralVM>(x => x.SetInitializationParameters(() => Model));
            SetChild(General, true);

            Data = await AllarenAsyncClassFactory.Create<OrderPositionDataVM>(x => x.SetInitializationParameters(() => Model));
            SetChild(Data, true);

            Initialize();
        }

        public override string ToString()
        {
            // Prefers structure number plus name, then structure number plus code, then a
            // translated generic title. For example, "1.2" with an empty name and code "X1" gives
            // "1.2 X1".
            return DataHelper.FirstNotNullOrEmpty(string.IsNullOrEmpty(Model.Name) ? null : Model.StructureOrderNumber + " " + Model.Name,
                string.IsNullOrEmpty(Model.Code) ? null : Model.StructureOrderNumber + " " + Model.Code,
                NetTranslationsHelper._TX("Pozycja zlecenia"));
        }

        private void Initialize()
        {
            this.CanWrite = AllarenPermissionManager.HasPermission(UprawnienieTyp.ZleceniaPlanEdycja, Model.OrderType);
        }

        #endregion
    }
}
