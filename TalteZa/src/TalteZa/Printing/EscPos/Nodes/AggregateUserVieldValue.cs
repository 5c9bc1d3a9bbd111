/*
 * A user field value that also holds a list of child user field values, which starts out empty.
 */
using TalteZa.Entities;

namespace TalteZa.Printing.EscPos.Nodes
{
    [PrintReferenceResolver]
    public class AggregateUserVieldValue : UserFieldValue
    {
        public System.Collections.Generic.IList<UserFieldValue> Items { get; set; } = new System.Collections.Generic.List<UserFieldValue>();

    }
}
