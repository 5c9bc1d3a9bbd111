using Vendo.API.DTO;

namespace TalteZa.Entities
{
    /// <summary>
    /// A record of the program's data (a client, an event, a document, ...): its ID, its data type and kind, and the state
    /// that the offline repositories keep for synchronization (the temporary ID it had before, changed by the user).
    /// </summary>
    public interface ILogicEntity
    {
        int? Id { get; set; }

        TypDanychRekordu GetDataType();

        int? GetKind();

        int? GetOldId();

        void SetOldId(int? id);

        bool GetUserChanged();

        void SetUserChanged(bool changed);
    }
}
