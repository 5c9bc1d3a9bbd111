namespace TalteZa.Data.Settings
{
    /// <summary>
    /// Widoczność rejestrów kasowo-bankowych (TalteZaUstawieniaDTO.WidocznoscRejestrowKasowoBankowych):
    /// 0 = tylko rejestr domyślny z profilu pracownika.
    /// </summary>
    public enum CashRegisterVisibility
    {
        TakenFromEmployeeProfile = 0
    }
}
