/*
 * Plain id-and-name pair that RegistersVM builds from bank registers and RegisterModelVM shows as
 * a list row.
 */
namespace Allaren.Modules.CashRegisters.UI.ViewModels
{
    public class RegisterModel
    {
        public int Id { get; set; }

        public string DisplayName { get; set; }
    }
}
