using System;
using System.Threading;
using System.Threading.Tasks;
using TalteZa.Data;

namespace TalteZa.Services
{
    /// <summary>
    /// Checks the API for the subscriber's unread chat messages, at once on start and then every <see cref="Interval"/>,
    /// and reports each check's messages (<see cref="MessagesReceived"/>).
    /// </summary>
    public class ChatService : IChatService
    {
        private readonly object m_locker = new object();
        private Timer m_timer;
        private int? m_subscriberId;
        private int m_checking;

        public event EventHandler<ChatMessagesReceivedEventArgs> MessagesReceived;

        public TimeSpan Interval { get; set; } = TimeSpan.FromSeconds(30);

        public bool Enabled => m_timer != null;

        public bool IsAvailable => UnitOfWork.Instance.IsOnline;

        public bool IsInitialized => m_subscriberId.HasValue;

        public DateTime? LastCheckDate { get; private set; }

        public void Subscribe(int subscriberId)
        {
            m_subscriberId = subscriberId;
        }

        public void Unsubscribe(int subscriberId)
        {
            if (m_subscriberId == subscriberId)
            {
                m_subscriberId = null;
                Stop();
            }
        }

        public void Start()
        {
            if (!m_subscriberId.HasValue)
                throw new InvalidOperationException("No subscriber ID");

            lock (m_locker)
            {
                m_timer?.Dispose();
                m_timer = new Timer(x => Check(), null, TimeSpan.Zero, Interval);
            }
        }

        public void Stop()
        {
            lock (m_locker)
            {
                m_timer?.Dispose();
                m_timer = null;
            }
        }

        public Task StopAsync()
        {
            Stop();
            return Task.CompletedTask;
        }

        /// <summary>Reads the subscriber's unread messages now (all of them, not only the new ones).</summary>
        public void Check()
        {
            var subscriberId = m_subscriberId;
            if (!subscriberId.HasValue || !IsAvailable || Interlocked.Exchange(ref m_checking, 1) == 1)
                return;

            try
            {
                var messages = UnitOfWork.Instance.ChatMessageRepository.GetUnreadList(subscriberId.Value);
                LastCheckDate = DateTime.Now;
                MessagesReceived?.Invoke(this, new ChatMessagesReceivedEventArgs(messages));
            }
            catch (Exception)
            {
                // a failed check (no network, server error) is repeated on the next tick
            }
            finally
            {
                Interlocked.Exchange(ref m_checking, 0);
            }
        }
    }
}
