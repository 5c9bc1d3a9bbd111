/*
 * Fifteen document tabs numbered 0 to 14 by declaration order, so inserting a member shifts the
 * value of every member after it, for example Drafts from 4 to 5.
 */
namespace TalteZa.Modules.Documents.ViewModels 
{
    public enum DocumentsPageTab
    {
        Invoices,
        Receipts,
        Offers,
        Orders,
        Drafts,
        ExternalReceptions,
        InternalReceptions,
        ExternalIssues,
        InternalIssues,
        OwnOrders,
        ProformaInvoices,
        NotificationsOfReceptions,
        NotificationsOfIssues,
        InterWarehouseShifts,
        InternalOrderMinuses,
    }
}
