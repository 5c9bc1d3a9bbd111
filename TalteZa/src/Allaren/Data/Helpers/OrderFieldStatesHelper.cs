using TalteZa.Data.Helpers;
using Allaren.Modules.Orders.UI.ViewModels;

namespace Allaren.Data.Helpers
{
    /// <summary>
    /// The field states of an order's card by the order's type: the labels the dates, the client and the supervisor carry, and
    /// the creation date shown on service orders only.
    /// </summary>
    public class OrderFieldStatesHelper : FieldStatesHelper
    {
        private OrderFieldStatesHelper(OrderGeneralVM model) : base(model)
        {
            var type = model.Model.EType;
            var service = type == EOrderType.Service;
            Set(nameof(OrderGeneralVM.StartDate), () => new FieldSetting(EFieldState.Visible) { Display = service ? "Realizacja od" : "Data rozpoczęcia" });
            Set(nameof(OrderGeneralVM.EndDate), () => new FieldSetting(EFieldState.Visible) { Display = service ? "Realizacja do" : "Termin zakończenia" });
            Set(nameof(OrderGeneralVM.CreationDate), () => new FieldSetting(service ? new[] { EFieldState.Visible } : new EFieldState[0])
            {
                Display = service || type == EOrderType.Production ? "Data założenia" : "Data wpisu"
            });
            Set(nameof(OrderGeneralVM.Client), () => new FieldSetting(EFieldState.Visible)
            {
                Display = service ? "Zlecający" : type == EOrderType.Production ? "Odbiorca" : "Klient"
            });
            Set(nameof(OrderGeneralVM.Supervisor), () => new FieldSetting(EFieldState.Visible) { Display = type == EOrderType.Project ? "Kierownik" : "Odpowiedzialny" });
        }

        public static FieldStatesHelper GetHelperForOrderType(OrderGeneralVM model) => new OrderFieldStatesHelper(model);
    }
}
