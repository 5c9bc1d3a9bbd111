using Vendo.API.DTO.PolaUzytkownika;

namespace Vendo.API.DTO
{
    /// <summary>
    /// Lista rekordów z podsumowaniem oraz definicjami i słownikami pól użytkownika.
    /// </summary>
    public class ListaRekordowDTO<T, TR> : ListaDTO<T>
    {
        public TR Podsumowanie { get; set; }
        public int[] BrakujaceID { get; set; }
        public PoleUzytkownikaDefinicjaDTO[] PolaUzytkownikaDefinicje { get; set; }
        public SlownikUzytkownikaDTO[] PolaUzytkownikaSlowniki { get; set; }
    }

    public class ListaRekordowDTO<T> : ListaRekordowDTO<T, object>
    {
    }
}
