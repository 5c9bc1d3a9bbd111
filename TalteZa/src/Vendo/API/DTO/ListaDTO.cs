namespace Vendo.API.DTO
{
    /// <summary>
    /// Strona listy rekordów zwrócona przez API.
    /// </summary>
    public class ListaDTO<T>
    {
        public T[] Rekordy { get; set; }
        public PorcjaListyDTO Strona { get; set; }
        public CursorDTO Cursor { get; set; }
    }
}
