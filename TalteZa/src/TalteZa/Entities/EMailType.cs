/*
 * Mail direction; Inbox is 0 and Outbox is 2, with no member for 1.
 */
namespace TalteZa.Entities
{
    public enum EMailType
    {
        Inbox,
        Outbox = 2
	}
}
