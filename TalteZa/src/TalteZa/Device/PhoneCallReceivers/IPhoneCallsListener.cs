/*
 * Defines the contract for phone-call listeners: IsAvailable decides whether a listener reacts to
 * an event, and OnCallStateChanged reacts to it.
 */
using System;
using System.Threading.Tasks;

namespace TalteZa.Device.PhoneCallReceivers
{
    public interface IPhoneCallsListener
    {
        Task<Boolean> IsAvailable(PhoneCallEventArgs e);

        Task OnCallStateChanged(PhoneCallEventArgs e);
    }

    public enum PhoneCallEventType
    {
        IncomingCallStarted,
        IncomingCallAnswered,
        OutgoingCallStarted,
        IncomingCallEnded,
        OutgoingCallEnded,
        MissedCall
    }
}
