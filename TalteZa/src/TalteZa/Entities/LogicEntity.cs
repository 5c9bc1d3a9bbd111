using Vendo.API.DTO;

namespace TalteZa.Entities
{
    /// <summary>
    /// The base of the records (<see cref="ILogicEntity"/>): the data type, the kind, the status, and the synchronization state:
    /// the ID the record had before (a temporary negative ID replaced by the server's) and whether the user changed it.
    /// </summary>
    public abstract class LogicEntity
    {
        private int? m_oldId;
        private bool m_userChanged;

        public abstract TypDanychRekordu GetDataType();

        public virtual int? GetKind()
        {
            return null;
        }

        public virtual int? StatusId { get; set; }

        /// <summary>A shallow copy of the record.</summary>
        public object Clone() => MemberwiseClone();

        public int? GetOldId()
        {
            return m_oldId;
        }

        public void SetOldId(int? id)
        {
            m_oldId = id;
        }

        public bool GetUserChanged()
        {
            return m_userChanged;
        }

        public void SetUserChanged(bool changed)
        {
            m_userChanged = changed;
        }

        /// <summary>Marks the record as changed by the user (the offline repository then records it for synchronization).</summary>
        public void SetUserChanged()
        {
            SetUserChanged(true);
        }
    }
}
