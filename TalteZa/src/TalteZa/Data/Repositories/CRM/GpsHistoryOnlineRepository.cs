/*
 * Sends and reads GPS positions through the remote MediaMapy controller of the current profile.
 * Upsert registers each GpsHistory as a location. GetGpsHistoryRelativeList asks for the position
 * history of one object relative to another and turns the answer into list models plus an optional
 * pin.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Vendo.API.DTO;
using Vendo.API.DTO.Media;
using Allaren.Data.Repositories;
using TalteZa.Data.Integration;
using TalteZa.Entities;
using TalteZa.Models.Gps;
using Allaren.Logic;

namespace TalteZa.Data.Repositories.CRM
{
    public class GpsHistoryOnlineRepository : Repository<GpsHistory>, IGpsHistoryRepository
    {
        public override int Upsert(IEnumerable<GpsHistory> entities)
        {
            var count = 0;
            // There is one ZarejestrujPolozenie call per entity, and the count is the number of
            // calls made. An exception partway through leaves earlier positions already sent.
            foreach (var entity in entities)
            {
                ProfileManager.Instance.Api.VendoUserContext.MediaMapy.ZarejestrujPolozenie(VendoMapper.CreateLocation(entity));
                count++;
            }
            return count;
        }
        
        public ((double, double)? pinPosition, IList<GpsHistoryItemModel> list) GetGpsHistoryRelativeList(TIDDTO objectTid, TIDDTO relativeObjectTid)
        {
            var result = ProfileManager.Instance.Api.VendoUserContext.MediaMapy.HistoriaPolozeniaWzgledem(new PolozenieWzgledemZapytanieDTO()
            {
                Obiekt = objectTid,
                ObiektWzgledem = relativeObjectTid
            });

            var items = result.HistoriaPolozenia.Select(x => new GpsHistoryItemModel()
            {
                Latitude = x.PolozenieDTO.Szerokosc,
                Longitude = x.PolozenieDTO.Dlugosc,
                DateTime = x.PolozenieDTO.Data,
                Id = x.PolozenieDTO.ID,
                Distance = x.Odleglosc,
                Visited = x.CzyOdwiedzono
            });

            // The pin is set only when both LokalizacjaWzgledemSzerokosc and
            // LokalizacjaWzgledemDlugosc have values. It uses the same Szerokosc-then-Dlugosc
            // order as Latitude and Longitude of the items, so 52.2 and 21.0 give (52.2, 21.0),
            // while a single missing value leaves it null.
            var centerLocation = ((double, double)?)null;
            if (result.LokalizacjaWzgledemDlugosc.HasValue && result.LokalizacjaWzgledemSzerokosc.HasValue)
            {
                centerLocation = (result.LokalizacjaWzgledemSzerokosc.Value, result.LokalizacjaWzgledemDlugosc.Value);
            }
            
            return (centerLocation, items.ToList());
        }
        
        public override GpsHistory Get(params object[] key)
        {
            throw new NotImplementedException();
        }

        public override bool Delete(GpsHistory entity)
        {
            throw new NotImplementedException();
        }
        
    }
}
