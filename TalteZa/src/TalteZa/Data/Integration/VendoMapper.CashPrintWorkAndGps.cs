/*
 * Converts between Vendo API DTOs and TalteZa entities for cash register payments, mobile print
 * templates, work time and GPS positions. Read methods build an entity from a received DTO, and
 * Create methods build a DTO to send from an entity. Each call stands alone and keeps no shared
 * state.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using ELMEVEX.UI;
using Vendo.API.DTO;
using Vendo.API.DTO.CRM;
using Vendo.API.DTO.Media;
using Vendo.API.DTO.PolaUzytkownika;
using Vendo.API.DTO.Pracownicy;
using Vendo.API.DTO.Program.TalteZa;
using Vendo.API.DTO.Raporty;
using Vendo.API.DTO.Wyszukiwarka;
using Vendo.API.DTO.WartosciDowolne;
using TalteZa.Data.Settings;
using TalteZa.Entities;
using TalteZa.Modules.CashRegisters.Controllers;
using BazoweEnums = Vendo.API.DTO.Bazowe;
using Pracownicy = Vendo.API.DTO.Pracownicy;

namespace TalteZa.Data.Integration
{
    public static partial class VendoMapper
    {
        #region CashRegister

        /// <summary>
        /// Builds a cash register entry from a payment DTO. dto must not be null, because its
        /// members are read directly. RejestrID must hold a value, or .Value throws
        /// InvalidOperationException. documentID is passed through unchanged.
        /// </summary>
        public static CashRegister ReadCashRegister(Vendo.API.DTO.Platnosci.PlatnoscDTO dto, int? documentID = null)
        {
            dto?.Rozliczenia?.Select(x => x.DokumentID);
            // Any payment type other than Wplata maps to Draw, and a client ID of 0 is stored as
            // null. Only the first settlement ID is kept: a null list gives null, and an empty one
            // gives the element type's default.
            return new CashRegister
            {
                Id = dto.ID,
                Number = dto.Numer,
                Amount = dto.Kwota,
                EType = dto.Typ == Vendo.API.DTO.Platnosci.PlatnosciTyp.Wplata ? eCashRegisterType.Contribution : eCashRegisterType.Draw,
                ClientId = dto.KlientID == 0 ? null : dto.KlientID,
                Description = dto.Opis,
                EntryDate = dto.DataOperacji,
                RegistryId = dto.RejestrID!.Value,
                CurrencyID = dto.WalutaID,
                PaymentFormId = dto.FormaPlatnosciID,
                Remained = dto.PozostaloDoRozliczenia,
                DocumentId = documentID,
                EState = dto.Stan,
                IsPosted = dto.Zaksiegowane,
#pragma warning disable CS0612
                SettlementID = dto.RozrachunkiID?.FirstOrDefault()
#pragma warning restore CS0612
            };
        }

        #endregion

        #region MobilePrintTemplate

        /// <summary>
        /// IsActive is always set to true, whatever the DTO holds, so every template read this way
        /// counts as active.
        /// </summary>
        public static MobilePrintTemplate ReadMobilePrintTemplate(TalteZaMobilnySzablonWydrukuDTO dto)
        {
            return new MobilePrintTemplate
            {
                Id = dto.ID,
                Name = dto.Nazwa,
                DataType = dto.TypDanych,
                Content = dto.Zawartosc,
                IsActive = true,
                IsDefault = dto.Domyslny,
                Kind = dto.TypDanychRodzaj,
                Subkind = dto.TypDanychPodrodzaj
            };
        }

        #endregion

        #region Work

        /// <summary>
        /// A missing Start becomes new DateTime(0), which is the zero-tick DateTime.MinValue.
        /// Missing real total hours become 0 before the cast to decimal. The connected object's
        /// data type is cast numerically to TypDanychRekordu, so entity values must follow that
        /// enum's numbering.
        /// </summary>
        public static PracaImportDTO CreateWork(Work entity)
        {
            return new PracaImportDTO
            {
                DataRozpoczecia = entity.Start ?? new DateTime(0),
                IloscRBH = (decimal)entity.GetRealTotalHours().GetValueOrDefault(),
                Pracownik = new Vendo.API.DTO.SzukanyRekordDTO { ID = entity.EmployeeID },
                ObiektPowiazanyTID = new Allaren.API.DTO.TIDDTO { DataType = (Allaren.API.DTO.TypDanychRekordu)entity.ConnectedObjectDataType, ID = entity.ConnectedObjectID }
            };
        }

        #endregion

        #region GpsHistory

        /// <summary>
        /// Copies a GPS entry field by field. The connected object is sent as a TIDDTO, using the
        /// same numeric cast of its data type as CreateWork.
        /// </summary>
        public static PolozenieNoweDTO CreateLocation(GpsHistory entity)
        {
            return new PolozenieNoweDTO
            {
                Dlugosc = entity.Longitude,
                Szerokosc = entity.Latitude,
                Predkosc = entity.Speed,
                Wysokosc = entity.Altitude,
                Kierunek = entity.Direction,
                Dokladnosc = entity.Accuracy,
                DokladnoscWysokosci = entity.AltitudeAccuracy,
                Data = entity.DateTime,
                Obiekt = new Allaren.API.DTO.TIDDTO { DataType = (Allaren.API.DTO.TypDanychRekordu)entity.ConnectedObjectDataType, ID = entity.ConnectedObjectID }
            };
        }

        #endregion
    }
}
