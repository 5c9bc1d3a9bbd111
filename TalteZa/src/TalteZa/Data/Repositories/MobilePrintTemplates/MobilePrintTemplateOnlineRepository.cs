/*
 * Fetches mobile print templates from the remote API through MobilneSzablonyWydruku on
 * ProfileManager's user context. Each record is mapped with VendoMapper.ReadMobilePrintTemplate.
 * List and Find send the same filters, with Aktywne and Domyslne set to true. Find also sets
 * NajlepszeDopasowanie and returns only the first mapped record. Get queries by ID alone.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Vendo.API.DTO;
using Vendo.API.DTO.Program.TalteZa;
using Allaren.Data.Integration;
using Allaren.Data.Repositories;
using TalteZa.Data.Integration;
using TalteZa.Entities;
using Allaren.Logic;

namespace TalteZa.Data.Repositories.MobilePrintTemplates
{
    public class MobilePrintTemplateOnlineRepository : Repository<MobilePrintTemplate>, IMobilePrintTemplateRepository
    {
        public override MobilePrintTemplate Get(params object[] key)
        {
            // The key must hold an int as its first element: any other type throws
            // InvalidCastException, and an empty key throws IndexOutOfRangeException.
            var id = (int)key[0];

            var apiResult = ProfileManager.Instance.Api.VendoUserContext.ProgramTalteZa.MobilneSzablonyWydruku(new TalteZaMobilnySzablonWydrukuZapytanieDTO
            {
                ID = id
            });

            // Returns null when the API sends back no records.
            return apiResult.Rekordy
                .Select(VendoMapper.ReadMobilePrintTemplate)
                .FirstOrDefault();
        }

        public IList<MobilePrintTemplate> List(TypDanychRekordu? dataType, int? kind, int? subkind)
        {
            // Null arguments are copied into the DTO as null, with no IS NULL handling as in the
            // offline List.
            var query = new TalteZaMobilnySzablonWydrukuZapytanieDTO
            {
                TypDanych = dataType,
                Rodzaj = kind,
                Podrodzaj = subkind,
                Aktywne = true,
                Domyslne = true,
            };

            var apiResult = ProfileManager.Instance.Api.VendoUserContext.ProgramTalteZa.MobilneSzablonyWydruku(query);

            return apiResult.Rekordy.Select(VendoMapper.ReadMobilePrintTemplate).ToList();
        }

        public MobilePrintTemplate Find(TypDanychRekordu dataType, int? kind, int? subkind)
        {
            var query = new TalteZaMobilnySzablonWydrukuZapytanieDTO
            {
                TypDanych = dataType,
                Rodzaj = kind,
                Podrodzaj = subkind,
                Aktywne = true,
                Domyslne = true,
                NajlepszeDopasowanie = true,
            };

            var apiResult = ProfileManager.Instance.Api.VendoUserContext.ProgramTalteZa.MobilneSzablonyWydruku(query);

            // Only the first record is used, and null is returned when there are none.
            return apiResult.Rekordy.Select(VendoMapper.ReadMobilePrintTemplate).FirstOrDefault();
        }

        public override int Upsert(IEnumerable<MobilePrintTemplate> entities)
        {
            throw new NotImplementedException();
        }

        public override bool Delete(MobilePrintTemplate entity)
        {
            throw new NotImplementedException();
        }
    }
}
