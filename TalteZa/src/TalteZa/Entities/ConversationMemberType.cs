/*
 * Kind of conversation member, explicitly numbered from 0 to 2.
 */
namespace TalteZa.Entities
{
    public enum ConversationMemberType
    {
        Person = 0,
        Group = 1,
        All = 2,
    }
}
