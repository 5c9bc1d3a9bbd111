/*
 * A document position row: Index with an optional Subindex, article, quantity, prices, values, VAT
 * rate and DokumentPozycjaTyp, with the DocumentPosition loaded on first use of Model.
 */
using Allaren.API.DTO.Dokumenty;
using Allaren.Data.Repositories;
using Allaren.Entities;
using TalteZa.Data;
using TalteZa.Entities;

namespace TalteZa.Models.Documents
{
	public class DocumentPositionListItemModel : IEntityContainer<DocumentPosition>
	{
		#region Properties

		/// <summary>
		/// Cached after the first non-null lookup by Id.
		/// </summary>
		public DocumentPosition Model => _model ?? (_model = UnitOfWork.Instance.DocumentPositionRepository.Get(Id));

		public int Id { get; set; }

		public int Index { get; set; }

		public int? Subindex { get; set; }

		public string Name { get; set; }

		public int? ArticleID { get; set; }

		public string ArticleCode { get; set; }

		public decimal Quantity { get; set; }

		public string UnitCode { get; set; }

		/// <summary>
		/// Price, NetPrice and GrossPrice are separate settable values; none is computed from
		/// another here.
		/// </summary>
		public decimal Price { get; set; }

		public decimal NetValue { get; set; }

		public decimal GrossValue { get; set; }

		public string CurrencyCode { get; set; }

		public DokumentPozycjaTyp Type { get; set; }

		public string Group { get; set; }

		public decimal NetPrice { get; set; }

		public decimal GrossPrice { get; set; }

		public decimal VatRatePercent { get; set; }
		#endregion

		#region Fields

		private DocumentPosition _model;

		#endregion
	}
}
