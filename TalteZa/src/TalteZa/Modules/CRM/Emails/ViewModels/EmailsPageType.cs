/*
 * Email page kinds; Outbox is 1 here but 2 in EMailType, so casting between the two enums does not
 * map Outbox to Outbox.
 */
namespace TalteZa.Modules.CRM.Emails.ViewModels
{
    public enum EmailsPageType
    {
        Inbox = 0,
        Outbox = 1
    }
}
