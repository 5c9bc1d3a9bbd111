using Allaren.API.DTO;
using Allaren.Logic;
using TalteZa.Entities.Core;
using System;
using System.Collections.Generic;
using ELMEVEX;
using ELMEVEX.Data.DB.Entity.Schema;

namespace TalteZa.Entities
{
	/// <summary>
	/// LogicEntity dla zlecenia (tab pozycji zlec.)
	/// </summary>
	public class OrderPosition : LogicEntity, ILogicEntityWithUserFields
	{
		/// <summary>
		/// Id pozycji zlecenia.
		/// </summary>
		public int? Id { get; set; }

		/// <summary>
		/// Kolejność pozycji na zleceniu.
		/// </summary>
		public int OrderNumber { get; set; }

		/// <summary>
		/// Numer pozycji zlecenia w technologii strukturalnej.
		/// </summary>
		public string StructureOrderNumber { get; set; }

		/// <summary>
		/// Typ zlecenia do którego należy pozycja.
		/// </summary>
		public int OrderType { get; set; }

		/// <summary>
		/// Identyfikator zlecenia do którego należy pozycja.
		/// </summary>
		public int OrderId { get; set; }

		/// <summary>
		/// Ilość z jeką należy wykonać pozycję.
		/// </summary>
		public decimal? Quantity { get; set; }

		/// <summary>
		/// Surowiec wybrany do ręcznego zdjęcia na pozycji
		/// </summary>
		public int? MaterialId { get; set; }

		/// <summary>
		/// Nazwa pozycji zlecenia.
		/// </summary>
		public string Name { get; set; }

		/// <summary>
		/// Kod pozycji zlecenia.
		/// </summary>
		public string Code { get; set; }

		/// <summary>
		/// Dodatkowe informację dotyczące pozycji zlecenia.
		/// </summary>
		public string Description { get; set; }

		/// <summary>
		/// Identyfikator artykułu do wykonania pozycji.
		/// </summary>
		public int? ArticleId { get; set; }

		/// <summary>
		/// Nazwa artykułu do wykonania pozycji.
		/// </summary>
		public string ArticleName { get; set; }

		/// <summary>
		/// Kod artykułu do wykonania pozycji.
		/// </summary>
		public string ArticleCode { get; set; }

		/// <summary>
		/// Jednostka miary w jakiej wprowadzona została ilość na pozycji.
		/// </summary>
		public int? ArticleUnitId { get; set; }

		/// <summary>
		/// Identyfikator obiektu powiązanego do wykonania pozycji.
		/// </summary>
		public int ObjectId { get; set; }

		/// <summary>
		/// Identyfikator powodu zlecenia.
		/// </summary>
		public int ReasonId { get; set; }

		/// <summary>
		/// Identyfikator klienta od którego pochodzi zlecenie.
		/// </summary>
		public int? CustomerId { get; set; }

		/// <summary>
		/// Identyfikator pracownika odpowiedzialnego za pozycję.
		/// </summary>
		public int? SupervisorId { get; set; }

		/// <summary>
		/// Termin wykonania pozycji.
		/// </summary>
		public System.DateTime? Deadline { get; set; }

		/// <summary>
		/// Szerokość pozycji (dane wymiarowe).
		/// </summary>
		public decimal? DimensionX { get; set; }

		/// <summary>
		/// Wysokość pozycji (dane wymiarowe).
		/// </summary>
		public decimal? DimensionY { get; set; }

		/// <summary>
		/// Grubość pozycji (dane wymiarowe).
		/// </summary>
		public decimal? DimensionZ { get; set; }

		/// <summary>
		/// Nadmiar szerokości dla pozycji zlecenia.
		/// </summary>
		public decimal? SurplusX { get; set; }

		/// <summary>
		/// Nadmiar wysokości dla pozycji zlecenia.
		/// </summary>
		public decimal? SurplusY { get; set; }

		/// <summary>
		/// Nadmiar grubości dla pozycji zlecenia.
		/// </summary>
		public decimal? SurplusZ { get; set; }

		/// <summary>
		/// Typ element pozycji w technologii strukturalnej.
		/// </summary>
		public int ConstructionStructureType { get; set; }

		/// <summary>
		/// Konwerter ustawiony na elemencie docelowym w rozbiciu operacji wykonania pozycji.
		/// </summary>
		public decimal? ParentPositionConverter { get; set; }

		/// <summary>
		/// Identyfikator pozycji zlecenia pochodzącej z pozycji bufora technologicznego.
		/// </summary>
		public int? ParentPositionId { get; set; }

		public EOrderType EOrderType
		{
			get => (EOrderType)OrderType;
			set => OrderType = (int)value;
		}

		public EConstructionStructureType EConstructionStructureType
		{
			get => (EConstructionStructureType)ConstructionStructureType;
			set => ConstructionStructureType = (int)value;
		}

		/// <summary>
		/// Kod pozycji bufora technologicznego
		/// </summary>
		public string ParentPositionCode { get; set; }

		public string SerialNumber { get; set; }

		public Vendo.API.DTO.Produkcja.PozycjaZleceniaKanban? Kanban { get; set; }
		public System.Collections.Generic.IList<UserFieldValue> UserFields { get; set; }

		public override TypDanychRekordu GetDataType() => TypDanychRekordu.pozycja_zlecenia;
		public override string ToString()
		{
			return DataHelper.FirstNotNullOrEmpty(Name, Code);
		}
	}
}
