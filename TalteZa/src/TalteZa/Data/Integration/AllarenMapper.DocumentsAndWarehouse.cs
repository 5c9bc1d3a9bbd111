/*
 * Converts between the API's document, position, order-progress, unit, article-group and currency
 * DTOs and the app's models. Read methods copy DTO fields into models, and ReadDocumentPosition
 * also derives an exchange rate and rounded values. Create and Update methods build request DTOs
 * from models and then clear the fields that the document kind does not send. CreateDocument maps
 * its positions through CreateDocumentPosition, which looks up the owning document in
 * UnitOfWork.Instance.DocumentRepository to choose between a net and a gross price. User fields
 * pass through ReadUserFieldValue and UpdateUserFieldValue from the Misc part of VendoMapper.
 */
using System.Collections.Generic;
using System.Linq;
using Allaren.API.DTO;
using Allaren.API.DTO.Dokumenty;
using Allaren.API.DTO.ExWejscie;
using Allaren.API.DTO.Magazyn;
using Allaren.API.DTO.Obsluga;
using Allaren.API.DTO.PolaUzytkownika;
using Allaren.Data.Repositories;
using TalteZa.Data.Integration;
using TalteZa.Data.Settings;
using TalteZa.Entities;
using TalteZa.Models;
using TalteZa.Models.Documents;

namespace TalteZa.Data.Integration
{
  /// <summary>
  /// Klasa służąca do mapowania obiektów DTO na modele zgodnie z definicją w Allaren.Json.Templates.Lite.
  /// </summary>
  public static partial class VendoMapper
  {
    #region Dokumenty

    /// <summary>
    /// Mapuje DTO pozycji dokumentu na model.
    /// </summary>
    /// <param name="dto">DTO pozycji dokumentu.</param>
    /// <returns>Model pozycji dokumentu.</returns>
    public static DocumentPosition ReadDocumentPosition(DokumentPozycjaDTO dto)
    {
      // Towar, Jednostka and WalutaPozycji are dereferenced without null checks, as StawkaVAT is
      // below. A DTO lacking any of them throws NullReferenceException here, whereas
      // ReadDocumentPositionListItem tolerates them being absent.
      var position = new DocumentPosition()
      {
        Id = dto.ElementID,
        DocumentId = dto.DokumentID,
        ArticleId = dto.Towar.ID,
        Name = dto.Nazwa,
        UnitId = dto.Jednostka.ID,
        Quantity = dto.Ilosc,
        NetPriceDocumentCurrency = dto.CenaNettoWalutaDok,
        GrossPriceDocumentCurrency = dto.CenaBruttoWalutaDok,
        CurrencyId = dto.WalutaPozycji.ID
      };
      // The rate is the document-currency net price divided by the position-currency net price,
      // rounded to 4 places: 430.00 / 100.00 gives 4.3. A zero position price would divide by
      // zero, so the rate falls back to 1.
      position.CurrencyExchange = dto.CenaNettoWalutaPoz != 0M ? decimal.Round(dto.CenaNettoWalutaDok / dto.CenaNettoWalutaPoz, 4) : 1M;
      position.DiscountPercent = dto.Upust;
      position.VatRatePercent = dto.StawkaVAT.Procent;
      position.NetBasePrice = dto.CenaWyjsciowa;
      position.NetPrice = dto.CenaNettoWalutaPoz;
      position.GrossPrice = dto.CenaBruttoWalutaPoz;
      position.SerialNumber = dto.NumerSeryjny;
      position.OrderNumber = dto.NumerZamowienia;
      position.ExpirationDate = dto.DataWaznosci;
      position.RealizationDate = dto.DataRealizacji;
      // Status and source are optional, so their ids become null when the DTO omits them.
      position.StatusId = dto.Status?.ID;
      position.SourceId = dto.Zrodlo?.ID;
      position.Description = dto.Cecha;
      // This is null when the DTO has no user-field list. Otherwise each value is stamped with
      // this position's ElementID and the Pozycja owner type.
      position.UserFields = dto.PolaUzytkownika?.Select(x => ReadUserFieldValue(x, dto.ElementID, TypDanychRekordu.Pozycja)).ToArray();
      // The values are recomputed from quantity and position price, not copied from the DTO. They
      // are rounded to 2 places with decimal.Round's default to-even rounding: 3 × 10.555 = 31.665
      // becomes 31.66.
      position.NetValue = decimal.Round(position.Quantity * position.NetPrice, 2);
      position.GrossValue = decimal.Round(position.Quantity * position.GrossPrice, 2);
      // Document-currency values scale the already rounded position values by the 4-place rate:
      // 31.66 × 4.3 = 136.138, stored as 136.14.
      position.NetValueDocumentCurrency = decimal.Round(position.NetValue * position.CurrencyExchange, 2);
      position.GrossValueDocumentCurrency = decimal.Round(position.GrossValue * position.CurrencyExchange, 2);

      return position;
    }

    /// <summary>
    /// Mapuje DTO pozycji dokumentu na model do wyświetlania w info page.
    /// </summary>
    /// <param name="dto">DTO pozycji dokumentu.</param>
    /// <returns>Model pozycji dokumentu.</returns>
    public static DocumentPosition ReadDocumentPositionDisplay(DokumentPozycjaDTO dto)
    {
      // Only the id, name and serial number are filled; every other property keeps its default.
      return new DocumentPosition()
      {
        Id = dto.ElementID,
        Name = dto.Nazwa,
        SerialNumber = dto.NumerSeryjny,
      };
    }

    /// <summary>
    /// Mapuje DTO pozycji dokumentu na model prezentowany na liscie pozycji dokumentu.
    /// </summary>
    /// <param name="dto">DTO pozycji na liscie.</param>
    /// <returns>Model.</returns>
    public static DocumentPositionListItemModel ReadDocumentPositionListItem(DokumentPozycjaDTO dto)
    {
      // Unlike ReadDocumentPosition, this tolerates missing nested records. Ids and codes become
      // null, and a missing VAT rate becomes 0. The values are position price times quantity,
      // rounded to 2 places.
      return new DocumentPositionListItemModel()
      {
        Id = dto.ElementID,
        ArticleID = dto.Towar?.ID,
        ArticleCode = dto.Towar?.Kod,
        Name = dto.Nazwa,
        Quantity = dto.Ilosc,
        UnitCode = dto.Jednostka?.Kod,
        Price = dto.CenaNettoWalutaPoz,
        NetValue = decimal.Round(dto.CenaNettoWalutaPoz * dto.Ilosc, 2),
        GrossValue = decimal.Round(dto.CenaBruttoWalutaPoz * dto.Ilosc, 2),
        CurrencyCode = dto.WalutaPozycji?.Kod,
        Type = dto.Typ,
        NetPrice = dto.CenaNettoWalutaPoz,
        GrossPrice = dto.CenaBruttoWalutaPoz,
        VatRatePercent = dto.StawkaVAT?.Procent ?? 0M
      };
    }

    /// <summary>
    /// Tworzy DTO pozycji dokumentu na podstawie modelu.
    /// </summary>
    /// <param name="model">Model pozycji dokumentu.</param>
    /// <returns>DTO pozycji dokumentu.</returns>
    public static DokumentPozycjaNowaDTO CreateDocumentPosition(DocumentPosition model)
    {
      // By default the position is sent with its document-currency net price, and PrzeliczenieTPP
      // is always set to true.
      DokumentPozycjaNowaDTO result = new DokumentPozycjaNowaDTO()
      {
        Towar = new DokumentPozycjaTowarSzukanyDTO()
        {
          ID = model.ArticleId
        },
        Nazwa = model.Name,
        Ilosc = model.Quantity,
        NumerSeryjny = model.SerialNumber,
        RabatProcentowy = model.DiscountPercent,
        CenaNetto = model.NetPriceDocumentCurrency,
        Rezerwacja = model.IsReserved,
        Cecha = model.Description,
        PolaUzytkownika = CreateUserFields(model.UserFields),
        PrzeliczenieTPP = true,
      };

      // Each mapped position performs one repository lookup by its DocumentId. When no document is
      // found, the position keeps the net price set above.
      Document document = UnitOfWork.Instance.DocumentRepository.Get(model.DocumentId);
      // For a receipt, the position is sent by gross price instead: both net price fields are
      // cleared, and CenaBrutto carries the document-currency gross price.
      if (document != null && document.EKindId == EDocumentKind.Receipt)
      {
        result.CenaNetto0 = null;
        result.CenaNetto = null;
        result.CenaBrutto = model.GrossPriceDocumentCurrency;
      }

      return result;
    }

    /// <summary>
    /// Tworzy DTO pozycji dokumentu na podstawie modelu.
    /// </summary>
    /// <param name="model">Model pozycji dokumentu.</param>
    /// <returns>DTO pozycji dokumentu.</returns>
    public static DokumentPozycjaAktualizacjaDTO UpdateDocumentPosition(DocumentPosition model)
    {
      // model.Id.Value throws InvalidOperationException when the position has no id, so only saved
      // positions can be updated. Only user fields whose definition is marked editable are sent; a
      // value without a definition is skipped.
      return new DokumentPozycjaAktualizacjaDTO()
      {
        PozycjaID = model.Id.Value,
        Cena0Brutto = model.GrossPrice,
        CenaBrutto = model.GrossPriceDocumentCurrency,
        Cena0Netto = model.NetBasePrice,
        CenaNetto = model.NetPriceDocumentCurrency,
        WartoscNetto = model.NetValue,
        Ilosc = model.Quantity,
        Waluta = new SzukanyRekordDTO()
        {
          ID = model.CurrencyId
        },
        Nazwa = model.Name,
        Cecha = model.Description,
        PolaUzytkownika = model.UserFields?.Where(x => x.Definition?.IsEditable == true).Select(UpdateUserFieldValue).ToArray(),
        PolaUzytkownikaTrybEdycji = PoleUzytkownikaTrybEdycji.Aktualizacja,
      };
    }

    /// <summary>
    /// Tworzy DTO dokumentu na podstawie modelu.
    /// </summary>
    /// <typeparam name="TDokumentNowyDTO">Typ DTO dokumentu</typeparam>
    /// <param name="model">Model dokumentu.</param>
    /// <returns>Dokument DTO dokumentu.</returns>
    public static TDokumentNowyDTO CreateDocument<TDokumentNowyDTO>(Document model, IEnumerable<DocumentPosition> positions)
      where TDokumentNowyDTO : DokumentNowyDTO, new()
    {
      // Buyer and receiver lookups are created only when their ids are set. Payment form, price
      // group, trader, currency, warehouse and branch are always sent as lookup records carrying
      // the model's ids. SposobRealizacji is the code of the realization document kind, and it is
      // null when no kind id is set or DbDictionaries returns no kind.
      TDokumentNowyDTO result = new TDokumentNowyDTO()
      {
        NumerObcy = model.StrangeNumber,
        Numer = model.Number,
        Seria = model.Series,
        NumerInfix = model.Infix,
        Data1 = model.Date1,
        Data2 = model.Date2,
        DataPlatnosci = model.PaymentDate,
        Klient1 = model.BuyerClientId.HasValue ? new KlientSzukanyDTO() { ID = model.BuyerClientId } : null,
        Klient1Nazwa = model.BuyerClientName,
        Klient1Nip = model.BuyerClientNip,
        Klient1Adres = model.BuyerClientAddress,
        Klient1Miasto = model.BuyerClientAddressCity,
        Klient1KodPocztowy = model.BuyerClientAddressPostalCode,
        Klient2 = model.ReceiverClientId.HasValue ? new KlientSzukanyDTO() { ID = model.ReceiverClientId } : null,
        Klient2Nazwa = model.ReceiverClientName,
        Klient2Nip = model.ReceiverClientNip,
        Klient2Adres = model.ReceiverClientAddress,
        Klient2Miasto = model.ReceiverClientAddressCity,
        Klient2KodPocztowy = model.ReceiverClientAddressPostalCode,
        FormaPlatnosci = new SzukanyRekordDTO() { ID = model.PaymentFormId },
        GrupaCen = new SzukanyRekordDTO() { ID = model.PriceGroupId },
        Handlowiec = new SzukanyRekordDTO() { ID = model.TraderId },
        Waluta = new SzukanyRekordDTO() { ID = model.CurrencyId },
        WalutaKurs = model.CurrencyExchange,
        Opis = model.Description,
        NumerZamowienia = model.OrderNumber,
        Magazyn = new SzukanyRekordDTO() { ID = model.WarehouseId },
        Oddzial = new SzukanyRekordDTO() { ID = model.BranchId },
        WystawionyOdBrutto = model.IsGrossIssued,
        Pozycje = positions.Select(CreateDocumentPosition).ToArray(),
        SposobRealizacji = model.RealizationDocumentKindId.HasValue ? DbDictionaries.GetDocumentKind(model.RealizationDocumentKindId.Value)?.Code : null,
        PolaUzytkownika = CreateUserFields(model.UserFields),
        Zlecenie = model.OrderId.HasValue ? new SzukanyRekordDTO() { ID = model.OrderId.Value } : null,
        ZdarzenieID = model.EventId
      };

      // Offers and receipts are sent without a receiver client, even if the model has one.
      if (model.EKindId == EDocumentKind.Offer || model.EKindId == EDocumentKind.Receipt)
      {
        result.Klient2 = null;
      }

      // Own orders, internal issues and internal receptions are sent without a price group.
      if (model.EKindId.In(EDocumentKind.OwnOrder, EDocumentKind.InternalIssue, EDocumentKind.InternalReception))
      {
        result.GrupaCen = null;
      }

      return result;
    }

    /// <summary>
    /// Tworzy DTO dokumentu na podstawie modelu.
    /// </summary>
    /// <param name="model">Model dokumentu.</param>
    /// <returns>Dokument DTO dokumentu.</returns>
    public static DokumentAktualizacjaDTO UpdateDocument(Document model)
    {
      // Id.Value throws for an unsaved document. Unlike CreateDocument, both client lookups are
      // always built, even with null ids, and are then pruned by kind below. Each of the following
      // checks only clears a field, so the checks can run in any order.
      var result = new DokumentAktualizacjaDTO()
      {
        DokumentID = model.Id.Value,
        Data1 = model.Date1,
        Data2 = model.Date2,
        DataPlatnosci = model.PaymentDate,
        Klient1 = new KlientSzukanyDTO() { ID = model.BuyerClientId },
        Klient2 = new KlientSzukanyDTO() { ID = model.ReceiverClientId },
        FormaPlatnosci = new SzukanyRekordDTO() { ID = model.PaymentFormId },
        GrupaCen = new SzukanyRekordDTO() { ID = model.PriceGroupId },
        Opis = model.Description,
        SposobRealizacji = model.RealizationDocumentKindId.HasValue ? DbDictionaries.GetDocumentKind(model.RealizationDocumentKindId.Value)?.Code : null,
        PolaUzytkownika = CreateUserFields(model.UserFields),
        PolaUzytkownikaTrybEdycji = PoleUzytkownikaTrybEdycji.Aktualizacja
      };

      // Receipts, offers, internal receptions and issues, and InternalOrderMinus documents are
      // sent without a receiver client.
      if (model.EKindId.In(EDocumentKind.Receipt, EDocumentKind.Offer, EDocumentKind.InternalReception, EDocumentKind.InternalIssue, EDocumentKind.InternalOrderMinus))
      {
        result.Klient2 = null;
      }

      // Receipts, internal receptions and internal issues are sent without a second date.
      if (model.EKindId.In(EDocumentKind.Receipt, EDocumentKind.InternalReception, EDocumentKind.InternalIssue))
      {
        result.Data2 = null;
      }

      // External issues also drop the second date, but only while the global WZInWarehousePrices
      // setting in SettingsManager.Current is on.
      if (model.EKindId == EDocumentKind.ExternalIssue && SettingsManager.Current.WZInWarehousePrices)
      {
        result.Data2 = null;
      }

      // Data3 is kept only for Order and NotificationOfIssue documents and is cleared for every
      // other kind.
      if (!model.EKindId.In(EDocumentKind.Order, EDocumentKind.NotificationOfIssue))
      {
        result.Data3 = null;
      }

      // Offers, internal receptions, InternalOrderMinus documents, internal issues and proforma
      // invoices are sent without a payment date.
      if (model.EKindId.In(EDocumentKind.Offer, EDocumentKind.InternalReception, EDocumentKind.InternalOrderMinus, EDocumentKind.InternalIssue, EDocumentKind.ProformaInvoice))
      {
        result.DataPlatnosci = null;
      }

      // These five kinds are sent without a price group. This set differs from CreateDocument's,
      // as it includes external receptions and notifications of reception.
      if (model.EKindId.In(EDocumentKind.InternalReception, EDocumentKind.ExternalReception, EDocumentKind.InternalIssue, EDocumentKind.OwnOrder, EDocumentKind.NotificationOfReception))
      {
        result.GrupaCen = null;
      }

      return result;
    }

    /// <summary>
    /// Mapuje DTO dokumentu na model.
    /// </summary>
    /// <param name="dto">DTO dokumentu.</param>
    /// <returns>Model dokumentu.</returns>
    public static Document ReadDocument(DokumentDTO dto)
    {
      // A StatusID of 0 is read as "no status", giving null. Address parts are null when the
      // client address record is absent, and user-field values are owned by the document id.
      var result = new Document()
      {
        Id = dto.ID,
        KindId = dto.RodzajID,
        IsClosed = dto.Zamkniety,
        WarehouseId = dto.MagazynID,
        Warehouse2Id = dto.Magazyn2ID,
        BranchId = dto.OddzialID,
        FullNumber = dto.NumerPelny,
        Number = dto.Numer,
        Series = dto.Seria,
        Infix = dto.Prefix,
        Year = dto.Rok,
        Date1 = dto.Data1,
        Date2 = dto.Data2,
        Date3 = dto.Data3,
        BuyerClientId = dto.Klient1ID,
        BuyerClientName = dto.Klient1Nazwa,
        BuyerClientNip = dto.Klient1Nip,
        BuyerClientAddress = dto.Klient1Adres?.Adres,
        BuyerClientAddressCity = dto.Klient1Adres?.Miasto,
        BuyerClientAddressPostalCode = dto.Klient1Adres?.KodPocztowy,
        ReceiverClientId = dto.Klient2ID,
        ReceiverClientName = dto.Klient2Nazwa,
        ReceiverClientNip = dto.Klient2Nip,
        ReceiverClientAddress = dto.Klient2Adres?.Adres,
        ReceiverClientAddressCity = dto.Klient2Adres?.Miasto,
        ReceiverClientAddressPostalCode = dto.Klient2Adres?.KodPocztowy,
        TraderId = dto.HandlowiecID,
        NetValue = dto.WartoscNetto,
        GrossValue = dto.WartoscBrutto,
        VatValue = dto.WartoscVat,
        CurrencyId = dto.WalutaID,
        IsGrossIssued = dto.WystawionyOdBrutto,
        VatCalculatedWithPositionsSum = dto.LiczenieVatProstaSuma,
        PaymentFormId = dto.FormaPlatnosciID,
        PaymentDate = dto.DataPlatnosci,
        PriceGroupId = dto.GrupaCenID,
        PaidValue = dto.Zaplacono,
        OrderNumber = dto.NumerZamowienia,
        StrangeNumber = dto.NumerObcy,
        Description = dto.Opis,
        StatusId = dto.StatusID == 0 ? (int?)null : dto.StatusID,
        RealizationDocumentKindId = dto.RealizacjaPrzez,
        UserFields = dto.PolaUzytkownika?.Select(x => ReadUserFieldValue(x, dto.ID, TypDanychRekordu.Dokument)).ToArray(),
      };

      return result;
    }

    /// <summary>
    /// Mapuje DTO dokumentu na model do wyświetlania w info page.
    /// </summary>
    /// <param name="dto">DTO dokumentu.</param>
    /// <returns>Model dokumentu.</returns>
    public static Document ReadDocumentDisplay(DokumentDTO dto)
    {
      // Only the id and numbers are filled, enough to identify the document on an info page.
      return new Document()
      {
        Id = dto.ID,
        Number = dto.Numer,
        FullNumber = dto.NumerPelny,
      };
    }

    /// <summary>
    /// Mapuje DTO dokumentu na model prezentowany na liscie dokumentów.
    /// </summary>
    /// <param name="dto">DTO dokumentu na liscie.</param>
    /// <returns>Model.</returns>
    public static DocumentListItemModel ReadDocumentListItem(DokumentDTO dto)
    {
      // KindId and EKindId both come from RodzajID.
      return new DocumentListItemModel()
      {
        Id = dto.ID,
        KindId = dto.RodzajID,
        FullNumber = dto.NumerPelny,
        Date1 = dto.Data1,
        Date2 = dto.Data2,
        NetValue = dto.WartoscNetto,
        GrossValue = dto.WartoscBrutto,
        CurrencyCode = dto.WalutaKod,
        ClientName = dto.Klient1Nazwa,
        IsClosed = dto.Zamkniety,
        Paid = dto.Zaplacono,
        EKindId = dto.RodzajID
      };
    }

    /// <summary>
    /// Mapuje DTO stanu realziacji zamówienia na model.
    /// </summary>
    /// <param name="dto">DTO stanu realizacji zamówienia</param>
    /// <returns>Model stanu realizacji zamówienia</returns>
    public static DocumentOrderInformationListItemModel ReadDocumentOrderInformationModel(ZamowienieInfoDTO dto)
    {
      // Towar, Waluta and Jednostka are dereferenced directly, so each must be present or a
      // NullReferenceException is thrown.
      return new DocumentOrderInformationListItemModel()
      {
        Code = dto.Towar.Kod,
        Name = dto.NazwaPozycji,
        Price = dto.WartoscZamowienia,
        CurrencyCode = dto.Waluta.Kod,
        UnitCode = dto.Jednostka.Kod,
        Adopted = dto.IloscZamowiona,
        Completed = dto.IloscZrealizowana,
        Canceled = dto.IloscAnulowana,
        Remained = dto.IloscPozostalaDoRealizacji,
      };
    }

    #endregion

    #region Magazyn
    public static Unit ReadUnit(JednostkaDTO dto)
    {
      return new Unit()
      {
        Id = dto.ID,
        Code = dto.Kod,
        Name = dto.Nazwa,
        Accuracy = dto.Dokladnosc
      };
    }

    /// <summary>
    /// The group kind comes from the caller because the DTO does not carry it. Name is filled from
    /// the code.
    /// </summary>
    public static ArticleGroup ReadArticleGroup(GrupaTowarowDTO dto, GrupaTowarowRodzaj kind)
    {
      return new ArticleGroup()
      {
        Id = dto.ID,
        Code = dto.Kod,
        Name = dto.Kod,
        ParentId = dto.RodzicID,
        EKindId = kind,
      };
    }

    /// <summary>
    /// Id and code come from the nested Waluta record and the rate from Kurs. Name also takes the
    /// currency code, and Waluta must not be null.
    /// </summary>
    public static Currency ReadCurrency(KursWalutyDTO dto)
    {
      return new Currency()
      {
        Id = dto.Waluta.ID,
        Name = dto.Waluta.Kod,
        Code = dto.Waluta.Kod,
        Exchange = dto.Kurs,
      };
    }

    #endregion
  }
}
