namespace TalteZa.Entities
{
    /// <summary>Bity pola flag (kolumna flag) rekordu.</summary>
    public enum FlagClient
    {
        IsCertificated = 0
    }
}
