namespace Vendo.API.DTO
{
    /// <summary>
    /// Odpowiedź metod Dodaj*: identyfikator nowego rekordu.
    /// </summary>
    public class UtworzonyRekordDTO
    {
        public int ID { get; set; }
        public int DataType { get; set; }
    }
}
