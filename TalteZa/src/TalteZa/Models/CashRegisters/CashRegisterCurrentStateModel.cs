/*
 * Holds a decimal Sate with its PaymentForm and Currency strings.
 */
namespace TalteZa.Models.CashRegisters
{
	public class CashRegisterCurrentStateModel
	{
		#region Properties

		public string PaymentForm { get; set; }

		public decimal Sate { get; set; }

		public string Currency { get; set; }

		#endregion
	}
}
