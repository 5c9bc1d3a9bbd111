namespace TalteZa.Entities
{
    /// <summary>Bity pola flag (kolumna flag) rekordu.</summary>
    public enum FlagClientPersonConnection
    {
        IsActive = 0
    }
}
