namespace Vendo.API.DTO
{
    /// <summary>
    /// Zapytanie o listę: strona, kursor i zwracane pola.
    /// </summary>
    public class ListaZapytanieDTO
    {
        public PorcjaListyDTO Strona { get; set; }
        public bool Cursor { get; set; }
        public string CursorNazwa { get; set; }
        public string[] ZwracanePola { get; set; }
    }
}
