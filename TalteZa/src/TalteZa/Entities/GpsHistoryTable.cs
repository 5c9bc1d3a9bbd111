using System;
using TalteZa.Entities.Core;
using ELMEVEX.Data.DB.Entity.Schema;
using ELMEVEX.Sql;
using TalteZa.Data;

namespace TalteZa.Entities
{
	/// <summary>
	/// Definicja tabeli GpsHistory
	/// </summary>
	public class GpsHistoryTable : VendoTable
	{
        /// <summary>
        /// Nazwa tabeli w bazie danych
        /// </summary>
		public GpsHistoryTable() : base("tb_map_gps_history")
		{
		}

        /// <summary>
        /// Nazwa kolumny klucza
        /// </summary>
		public override string GetIdColumnName()
		{
			return "id";
		}

        /// <summary>
        /// Definicja kolumny Id
        /// </summary>
        public SqlColumn Id { get {return Column("id");} }
        /// <summary>
        /// Definicja kolumny ConnectedObjectType
        /// </summary>
        public SqlColumn ConnectedObjectType { get {return Column("connected_object_data_type");} }
        /// <summary>
        /// Definicja kolumny ConnectedObjectID
        /// </summary>
        public SqlColumn ConnectedObjectID { get {return Column("connected_object_id");} }
        /// <summary>
        /// Definicja kolumny DateTime
        /// </summary>
        public SqlColumn DateTime { get {return Column("date_time");} }
        /// <summary>
        /// Definicja kolumny Latitude
        /// </summary>
        public SqlColumn Latitude { get {return Column("latitude");} }
        /// <summary>
        /// Definicja kolumny Longitude
        /// </summary>
        public SqlColumn Longitude { get {return Column("longitude");} }
        /// <summary>
        /// Definicja kolumny Altitude
        /// </summary>
        public SqlColumn Altitude { get {return Column("altitude");} }
        /// <summary>
        /// Definicja kolumny Accuracy
        /// </summary>
        public SqlColumn Accuracy { get {return Column("accuracy");} }
        /// <summary>
        /// Definicja kolumny AltitudeAccuracy
        /// </summary>
        public SqlColumn AltitudeAccuracy { get {return Column("altitude_accuracy");} }
        /// <summary>
        /// Definicja kolumny Speed
        /// </summary>
        public SqlColumn Speed { get {return Column("speed");} }
        /// <summary>
        /// Definicja kolumny Direction
        /// </summary>
        public SqlColumn Direction { get {return Column("direction");} }
        }
}
