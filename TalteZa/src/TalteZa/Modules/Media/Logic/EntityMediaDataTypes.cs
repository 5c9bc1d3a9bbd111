/*
 * Two kinds of entity media data: Attachment is 0 and ObjectFile is 1.
 */
namespace TalteZa.Modules.Media.Logic
{
    public enum EntityMediaDataTypes
    {
        Attachment,
        ObjectFile
    }
}
