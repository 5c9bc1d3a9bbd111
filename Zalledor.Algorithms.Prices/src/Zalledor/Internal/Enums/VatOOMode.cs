namespace Zalledor.Internal.Enums
{
	/// <summary>
	/// Mechanizmy rozliczeń podatków
	/// </summary>
	public enum VatOOMode
	{
		/// <summary>
		/// Brak
		/// </summary>
		None = 0,

		/// <summary>
		/// Odwrócone obciążenie
		/// </summary>
		ReverseCharge = 1,

		/// <summary>
		/// Import
		/// </summary>
		Import = 2,
	}
}
