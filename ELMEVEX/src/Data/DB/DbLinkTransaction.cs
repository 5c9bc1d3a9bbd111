namespace ELMEVEX.Data.DB
{
    using System;

    /// <summary>
    /// A transaction of a link: <see cref="Commit"/> keeps the changes, disposing without it rolls them back.
    /// A transaction begun inside another one takes part in the outer one.
    /// </summary>
    public class DbLinkTransaction : IDisposable
    {
        private readonly Action m_commit;
        private readonly Action m_rollback;
        private bool m_done;

        public DbLinkTransaction(Action commit, Action rollback)
        {
            m_commit = commit;
            m_rollback = rollback;
        }

        public void Commit()
        {
            if (m_done)
                throw new InvalidOperationException("The transaction has already ended.");
            m_done = true;
            m_commit?.Invoke();
        }

        private void Rollback()
        {
            if (m_done)
                return;
            m_done = true;
            m_rollback?.Invoke();
        }

        public void Dispose() => Rollback();
    }
}
