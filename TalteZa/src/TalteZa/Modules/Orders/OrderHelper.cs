/*
 * Maps an order's realization state to presentation values: a colour that replaces the caller's
 * base colour for finished orders, and a Polish display label for each state.
 */
using TalteZa.Entities;
using ELMEVEX.UI;

namespace TalteZa.Modules.Orders
{
    public static class OrderHelper
    {
        /// <summary>
        /// A null state, and any state other than Executed or Cancelled, falls back to
        /// basciStyleColor. Only finished orders get a colour of their own.
        /// </summary>
        public static StyleColor GetSpecialStyleColor(OrderRealizationState? realizationState, StyleColor basciStyleColor)
        {
            if(!realizationState.HasValue)
            {
                return basciStyleColor;
            }
            switch(realizationState.Value)
            {
                case OrderRealizationState.Executed: return AppColors.DarkGreen;
                case OrderRealizationState.Cancelled:  return AppColors.DarkGrey;
                default: return basciStyleColor;
            }
        }

        public static string GetRealizationStateDisplayName(OrderRealizationState realizationState)
        {
            switch (realizationState)
            {
                case OrderRealizationState.Preplanned: return "Edycja";
                case OrderRealizationState.Planned: return "Relizowane";
                case OrderRealizationState.Executed: return "Wykonane";
                case OrderRealizationState.Cancelled: return "Anulowane";
                case OrderRealizationState.Suspended: return "Zawieszone";
                // A state with no case here returns null instead of a label, so callers must
                // handle a missing name.
                default: return null;
            }
        }
    }
}
