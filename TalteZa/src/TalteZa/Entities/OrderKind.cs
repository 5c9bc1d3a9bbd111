/*
 * Holds an order kind whose OrderType integer is also exposed as the EOrderType enum through
 * direct casts.
 */
using Allaren.API.DTO;

namespace TalteZa.Entities
{
	public class OrderKind : IOrderKind
	{
		public int Id { get; set; }
		public int OrderType { get; set; }
		public string Name { get; set; }

		public EOrderType EorderType
		{
			get => (EOrderType) OrderType;
			set => OrderType = (int) value;
		}
	}
}
