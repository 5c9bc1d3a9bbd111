/*
 * Holds the IDs of messages matching a search condition, plus a cursor over them that starts at
 * the first ID. The next and previous calls move CurrentIndex and wrap around at either end, and
 * CurrentMessageId reads the ID at that position.
 */
using System;
using System.Collections.Generic;
using Allaren.Utils;

namespace VPhone.ViewModels
{
    public class ConversationSearchContext
    {
        public IList<Int32> MessageIds { get; }
        public String Condition { get; }
        /// <summary>
        /// Splits on single spaces, so consecutive spaces yield empty entries.
        /// </summary>
        public String[] ConditionSplitted => Condition?.Split(' ');

        public Int32 CurrentIndex { get; private set; }
        public Int32 CurrentMessageId => MessageIds[CurrentIndex];


        public ConversationSearchContext(IList<Int32> messageIds, String condition)
        {
            VendoGuard.ArgumentNotNullOrEmpty((System.Collections.IEnumerable)messageIds, nameof(messageIds));
            VendoGuard.ArgumentNotNullOrEmpty(condition, nameof(condition));

            this.MessageIds = messageIds;
            this.Condition = condition;
        }


        public void SetNextMessage()
        {
            // With three IDs at index 2, Modulo(3, 3) returns 0, wrapping back to the first.
            this.CurrentIndex = this.MessageIds?.Count == 1 ? 0 : this.Modulo(this.CurrentIndex + 1, this.MessageIds.Count);
        }
        public void SetPreviousMessage()
        {
            // From index 0 with three IDs, Modulo(-1, 3) gives 2, the last ID.
            this.CurrentIndex = this.MessageIds?.Count == 1 ? 0 : this.Modulo(this.CurrentIndex - 1, this.MessageIds.Count);
        }


        /// <summary>
        /// Adds n before the second remainder because C# % keeps the dividend's sign, so -1 % 3 is
        /// -1, and (-1 + 3) % 3 is 2.
        /// </summary>
        private int Modulo(int a, int n)
        {
            return (a % n + n) % n;
        }
    }
}
