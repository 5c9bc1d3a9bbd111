using System;
using TalteZa.Models.Chat;

namespace TalteZa.Services
{
    /// <summary>
    /// Raised by <see cref="ChatNotifier"/> before it shows a notification of unread messages: a handler may leave out
    /// messages (<see cref="UnreadMessages"/>) or cancel the notification (<see cref="Handled"/>).
    /// </summary>
    public class NotificationShowingEventArgs : EventArgs
    {
        public ChatMessageModel[] UnreadMessages { get; set; }

        public bool Handled { get; set; }
    }
}
