/*
 * Names a list cursor and the total record count it covers; ListaDTO carries it.
 */
namespace Vendo.API.DTO
{
    public class CursorDTO
    {
        public string Nazwa { get; set; }
        public int LiczbaWszystkichRekordow { get; set; }
    }
}
