/*
 * Builds the map elements for an object's GPS history. The constructor stores a builder delegate
 * in _dataSource instead of querying at once, so the repository is read each time that delegate
 * runs. The result puts an optional red pin for the related object first, with ZIndex 0. It is
 * followed by every history point, ordered by descending Distance and numbered from ZIndex 1. The
 * two-argument converter wraps the one-argument one, which builds the HTML description and picks
 * green for visited points and yellow for the rest.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using ELMEVEX.UI.Attributes;
using Allaren.API.DTO;
using TalteZa.Data;
using TalteZa.Models.Gps;
using TalteZa.Resources;
using TalteZa.UI.Lists;
using TalteZa.UI.Models;
using TalteZa.UI.ViewModels;
using Allaren.UI;

namespace TalteZa.Modules.Gps.ViewModels
{
    /// <summary>
    /// ViewModel mapy historii GPS.
    /// </summary>
    [UIController]
    public class GpsHistoryMapVM : MapVM<MapElement>
    {
        /// <summary>
        /// The query captures the constructor argument rather than this property, so changing it
        /// later does not change which history is loaded.
        /// </summary>
        internal TIDDTO ObjectTid { get; set; }

        /// <summary>
        /// Unlike the query, the pin title reads this property when the builder runs, so a later
        /// change affects only the title.
        /// </summary>
        internal TIDDTO RelativeObjectTid { get; set; }

        /// <summary>
        /// Tworzy instancję ViewModela mapy historii GPS na podstawie <paramref name="objectTid"/> i <paramref name="relativeObjectTid"/>.
        /// </summary>
        /// <param name="objectTid">ID i typ rekordu.</param>
        /// <param name="relativeObjectTid">ID i typ relacji rekordu.</param>
        public GpsHistoryMapVM(TIDDTO objectTid, TIDDTO relativeObjectTid = default)
        {
            ObjectTid = objectTid;
            RelativeObjectTid = relativeObjectTid;
            _dataSource = () =>
            {
                // Declared inside the lambda, so numbering restarts at 1 on every run. The pin
                // keeps 0 below all points.
                var zIndex = 1;
                var res = UnitOfWork.Instance.GpsHistoryRepository.GetGpsHistoryRelativeList(objectTid, relativeObjectTid);
                var m = new List<MapElement>();
                // With no pin position the list stays empty and only history points are returned.
                if (res.pinPosition != null)
                {
                    m = new List<MapElement>()
                    {
                        ToRelativeObjectMapPointModel(res.pinPosition.Value, RelativeObjectTid)
                    };
                }
                // The inner ToList runs the Select, and with it each zIndex++. For distances 5, 2
                // and null, descending order places null last, giving z 1, 2 and 3.
                return m.Concat(res.list.OrderByDescending(x => x.Distance)
                  .Select(x => ToGpsHistoryMapPointModel(x, zIndex++))
                  .Cast<MapElement>()
                  .ToList())
                    .ToList();
            };
        }

        /// <inheritdoc />
        public override string ToString()
        {
            // Returns a resource string as the caption.
            return Names.EventGpsHistoryVM_ToString_Historia_GPS;
        }

        /// <summary>
        /// Tworzy pinezkę na podstawie <paramref name="model"/>.
        /// </summary>
        /// <param name="model">Element listy historii GPS.</param>
        /// <returns>Pinezka.</returns>
        protected virtual GpsHistoryMapItemVM ToGpsHistoryMapPointModel(GpsHistoryItemModel model)
        {
            // The "Długość" label carries Longitude and "Szerokość" carries Latitude. A null
            // DateTime prints as DateTime.MinValue.
            var description = string.Format("<div>Data: {0} {1}</div><div>Długość: {2}</div><div>Szerokość: {3}</div>",
                model.DateTime.GetValueOrDefault().ToShortDateString(), model.DateTime.GetValueOrDefault().ToShortTimeString(),
                model.Longitude,
                model.Latitude);
            // Both the distance and the visited line appear only when Distance is known. For
            // example, 3.456 rounds to 3.46 and prints as "3.46 [km]".
            if (model.Distance != null)
            {
                description += "<div>Odległość: " + Math.Round(model.Distance.Value, 2).ToString("0.00") + " [km]</div>"
                    + $"<div>Odwiedzono: {(model.Visited == true ? "tak" : "nie")}</div>";
            }
            // A Visited value of null or false gives yellow. Only true gives green.
            return new GpsHistoryMapItemVM(model)
            {
                Latitude = model.Latitude,
                Longitude = model.Longitude,
                Color = model.Visited == true ? Color.Green : Color.Yellow,
                Scale = 1,
                TryGeocodeAddressAndAppendToInfoWindow = true,
                EnableInfoWindow = true,
                Description = description
            };
        }

        /// <summary>
        /// Tworzy pinezkę na podstawie <paramref name="model"/>.
        /// </summary>
        /// <param name="model">Element listy historii GPS.</param>
        /// <returns>Pinezka.</returns>
        protected virtual GpsHistoryMapItemVM ToGpsHistoryMapPointModel(GpsHistoryItemModel model, int? zIndex)
        {
            // Reuses the single-argument builder, then overwrites ZIndex.
            var m = ToGpsHistoryMapPointModel(model);
            m.ZIndex = zIndex;
            return m;
        }

        /// <summary>
        /// Blocks synchronously on the lookup. The title is null when the lookup returns null.
        /// </summary>
        MapPoint ToRelativeObjectMapPointModel((double Lat, double Lng) coordinates, TIDDTO relativeObjectTid)
        {
            return new MapPoint
            {
                Latitude = coordinates.Lat,
                Longitude = coordinates.Lng,
                Color = Color.Red,
                Scale = 1.5,
                TryGeocodeAddressAndAppendToInfoWindow = true,
                EnableInfoWindow = true,
                Description = $"<div>Długość: {coordinates.Lng}</div><div>Szerokość: {coordinates.Lat}</div>",
                Title = ListLookupManager.Lookup(relativeObjectTid.DataType, relativeObjectTid.ID).GetAwaiter().GetResult()?.DisplayName,
                ZIndex = 0
            };
        }
    }
}
