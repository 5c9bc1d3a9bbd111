using System;
using TalteZa.Entities.Core;
using ELMEVEX.Data.DB.Entity.Schema;
using Vendo.API.DTO;

namespace TalteZa.Entities
{
    /// <summary>
    /// Historia ustaleń lokalizacji
    /// </summary>
    [Table("tb_map_gps_history", Schema = "main")]
    public class GpsHistory : LogicEntity, ILogicEntity
    {
    #region Properties

		/// <summary>
		/// Id
		/// </summary>
		[Key]
		[Column("id")]
		[DatabaseGenerated(DatabaseGeneratedOption.None)]
		public int? Id { get; set; }

		/// <summary>
		/// Typ odniesienia
		/// </summary>
		[Column("connected_object_data_type")]
		public int ConnectedObjectDataType { get; set; }

		public TypDanychRekordu EConnectedObjectType
		{
			get { return (TypDanychRekordu)ConnectedObjectDataType; }
			set { ConnectedObjectDataType = (int)value; }
		}

		/// <summary>
		/// Id odniesienia
		/// </summary>
		[Column("connected_object_id")]
		public int ConnectedObjectID { get; set; }

		/// <summary>
		/// Data i czas
		/// </summary>
		[Column("date_time")]
		public DateTime? DateTime { get; set; }

		/// <summary>
		/// Szerokość geograficzna
		/// </summary>
		[Column("latitude")]
		public double Latitude { get; set; }

		/// <summary>
		/// Długość geograficzna
		/// </summary>
		[Column("longitude")]
		public double Longitude { get; set; }

		/// <summary>
		/// Wysokość
		/// </summary>
		[Column("altitude")]
		public int? Altitude { get; set; }

		/// <summary>
		/// Dokładność
		/// </summary>
		[Column("accuracy")]
		public int? Accuracy { get; set; }

		/// <summary>
		/// Dokładność wysokości
		/// </summary>
		[Column("altitude_accuracy")]
		public int? AltitudeAccuracy { get; set; }

		/// <summary>
		/// Szybkość
		/// </summary>
		[Column("speed")]
		public int? Speed { get; set; }

		/// <summary>
		/// Kierunek
		/// </summary>
		[Column("direction")]
		public double? Direction { get; set; }

    #endregion
        
    #region Methods
		/// <summary>
		/// Zwraca rodzaj tabeli danych
		/// </summary>
		public override TypDanychRekordu GetDataType()
		{
			return TypDanychRekordu.GpsHistoria;
		}
    #endregion
    }
}
