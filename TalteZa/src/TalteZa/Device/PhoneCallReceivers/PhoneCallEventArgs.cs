using System;

namespace TalteZa.Device.PhoneCallReceivers
{
    /// <summary>
    /// A change of a phone call's state that the device's call receiver hands to each <see cref="IPhoneCallsListener"/>.
    /// </summary>
    public class PhoneCallEventArgs : EventArgs
    {
        public PhoneCallEventType Type { get; set; }

        /// <summary>The other party's number as the device gives it.</summary>
        public string Number { get; set; }

        /// <summary>The number's digits alone (as the phone book's search takes it), or null.</summary>
        public string NormalizedNumber { get; set; }

        public DateTime StartDate { get; set; }

        public DateTime EndDate { get; set; }
    }
}
