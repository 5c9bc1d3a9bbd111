namespace TalteZa.Data.Repositories
{
    /// <summary>
    /// Repozytorium, które zwraca rekordy do wyświetlenia (nazwy, kody) dla podanych kluczy.
    /// </summary>
    public interface IDisplayRepository<T>
    {
        T[] GetDisplays(params object[] keys);
    }
}
