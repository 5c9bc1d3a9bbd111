/*
 * Page types with explicit numbers: five have scattered values and the rest run consecutively from
 * 1101 to 1115, so each value has to stay as written.
 */
namespace TalteZa.UI.ViewModels
{

    public enum TalteZaPageType
    {
        Events = 206,
        Articles = 10,
        Clients = 1,
        Orders = 32,
        Documents = 8,

        /// <summary>
        /// A member appended after Technology without a value would be numbered 1116.
        /// </summary>
        SaleDocuments = 1101,
        PurchaseDocuments = 1102,
        WarehouseDocuments = 1103,
        Emails = 1104,
        Reports = 1105,
        CashRegister = 1106,
        CustomOrders = 1107,
        EventsScheduler = 1108,
        PICOperations = 1109,
        ProcessOrders = 1110,
        ProductStructure = 1111,
        ProductionOrders = 1112,
        ProjectOrders = 1113,
        ServiceOrders = 1114,
        Technology = 1115

    }
}
