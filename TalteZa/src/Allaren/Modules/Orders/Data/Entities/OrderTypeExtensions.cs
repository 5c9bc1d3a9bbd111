using System.Linq;
using TalteZa.Data.Settings;

namespace Allaren.Modules.Orders.Data.Entities
{
    /// <summary>
    /// The settings of an order type: the profile's settings for the type, or the type's defaults when the settings name it not.
    /// </summary>
    public static class OrderTypeExtensions
    {
        public static OrderTypeSettingsModel GetSettings(this EOrderType type) =>
            SettingsManager.Current?.SupportedOrdersSettings?.FirstOrDefault(x => x.Type == type) ?? new OrderTypeSettingsModel { Type = type };
    }
}
