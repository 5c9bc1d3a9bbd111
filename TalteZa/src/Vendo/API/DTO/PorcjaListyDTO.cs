/*
 * A slice of a list: start index and number of records.
 */
namespace Vendo.API.DTO
{
    public class PorcjaListyDTO
    {
        public int Indeks { get; set; }
        public int LiczbaRekordow { get; set; }
    }
}
