/*
 * One GPS history point with coordinates, plus an optional time, Visited flag and Distance.
 */
using System;
namespace TalteZa.Models.Gps
{
	public class GpsHistoryItemModel
	{
		#region Properties

		public int Id { get; set; }

		public DateTime? DateTime { get; set; }

		public double Latitude { get; set; }

		public double Longitude { get; set; }

		public bool? Visited { get; set; }

		public double? Distance { get; set; }

		#endregion
	}
}
