/*
 * Names the two email pages, inbox and outbox, with explicit integer values.
 */
namespace Allaren.Modules.CRM.Emails.UI.ViewModels
{
    public enum EmailsPageType
    {
        Inbox = 0,
        Outbox = 1
    }
}
