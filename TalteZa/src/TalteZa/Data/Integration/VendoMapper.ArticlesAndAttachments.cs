using System;
using System.Collections.Generic;
using System.Linq;

using Vendo.API.DTO;
using Vendo.API.DTO.Media;
using Vendo.API.DTO.Platnosci;
using Vendo.API.DTO.WartosciDowolne;
using TalteZa.Data.Settings;
using TalteZa.Entities;
using TalteZa.Models;
using TalteZa.Models.Articles;
using TalteZa.Models.Media;
using Zalledor.Internal.Enums;
using TalteZa.Modules.Articles;
using Vendo.API.DTO.Magazyn;
using Vendo.API.DTO.PolaUzytkownika;

namespace TalteZa.Data.Integration
{
	public static partial class VendoMapper
	{
		#region Warehouse

		/// <summary>
		/// Copies a warehouse DTO field for field, including its default and availability flags.
		/// </summary>
		public static Warehouse ReadWarehouse(MagazynDTO dto)
		{
			return new Warehouse()
			{
				Id = dto.ID,
				Code = dto.Kod,
				Name = dto.Nazwa,
				Description = dto.Opis,
				IsDefault = dto.Domyslny,
				IsAvailable = dto.Dostepny
			};
		}

		#endregion Warehouse

		#region ArticlePriceGroup

		/// <summary>
		/// Exposes a price group as generic BasicData. The DTO's Nazwa fills both Code and Name,
		/// and EDataType marks the record as GrupaCen.
		/// </summary>
		public static BasicData ReadArticlePriceGroup(GrupaCenDTO dto)
		{
			return new BasicData()
			{
				Id = dto.ID,
				Code = dto.Nazwa,
				Name = dto.Nazwa,
				EDataType = TypDanychRekordu.GrupaCen
			};
		}

		#endregion ArticlePriceGroup

		#region ArticleCharacteristic

		/// <summary>
		/// Builds client-specific article data: the client's own code and name plus an alternative
		/// unit ID.
		/// </summary>
		public static ArticleCharacteristic ReadArticleCharacteristic(TowarCharakterystykaKlientaDTO dto)
		{
			return new ArticleCharacteristic()
			{
				Id = dto.ID,
				ArticleId = dto.TowarID,
				ClientId = dto.KlientID,
				UnitId = dto.JednostkaAlternatywnaID,
				Code = dto.KoduKlienta,
				Name = dto.NazwaUKlienta
			};
		}

		#endregion ArticleCharacteristic

		#region Read/crate article base

		/// <summary>
		/// Fills the fields common to new and update article DTOs. Group and unit references are
		/// always wrapped in SzukanyRekordDTO, even when the ID is null. Nadindeks, by contrast, is
		/// set only when IndexId has a value and is null otherwise. User fields go through
		/// CreateUserFields2, which groups the values per definition.
		/// </summary>
		public static TTowarBaseDTO CreateArticleBase<TTowarBaseDTO>(Article entity)
			where TTowarBaseDTO : TowarBaseDTO, new()
		{
			var dto = new TTowarBaseDTO();

			dto.Kod = entity.Code;
			dto.NazwaUDostawcy = entity.SupplierName;
			dto.KodUDostawcy = entity.SupplierCode;
			dto.EAN = entity.Ean;
			dto.Grupa1 = new SzukanyRekordDTO { ID = entity.Group1Id };
			dto.Grupa2 = new SzukanyRekordDTO { ID = entity.Group2Id };
			dto.Nadindeks = (entity.IndexId.HasValue) ? new SzukanyRekordDTO() { ID = entity.IndexId } : null;
			dto.Rodzaj1 = entity.EKind;
			dto.Jednostka = new SzukanyRekordDTO { ID = entity.UnitId };
			dto.Opis = entity.Description;

			dto.WartosciDowolne = CreateUserFields2(entity.UserFields);
			dto.PKWiU = entity.PKWiU;

			return dto;
		}

		public static TowarNowyDTO CreateArticle(Article entity)
		{
			var dto = CreateArticleBase<TowarNowyDTO>(entity);

			dto.Nazwa = entity.Name;
			// The sell rate is sent as text only when UseDefaultSellVatRatePercent compares equal
			// to false; otherwise null is sent. InvariantCulture keeps the decimal point
			// regardless of the thread culture, so 8.5 is sent as "8.5" and never as "8,5".
			dto.VATSprzedaz = (entity.UseDefaultSellVatRatePercent == false) ? entity.SellVatRatePercent.ToString(System.Globalization.CultureInfo.InvariantCulture) : null;
			// The purchase rate follows the same rule, driven by UseDefaultBuyRatePercent.
			dto.VATZakup = (entity.UseDefaultBuyRatePercent == false) ? entity.BuyVatRatePercent.ToString(System.Globalization.CultureInfo.InvariantCulture) : null;

			return dto;
		}

		/// <summary>
		/// Update variant. Besides the nested references set by CreateArticleBase, it fills the
		/// flat Grupa1ID, Grupa2ID and JednostkaID with the same IDs. It sends user fields in two
		/// forms: grouped through CreateUserFields2, and as a flat list of editable fields through
		/// CreateUserFields.
		/// </summary>
		public static TowarAktualizacjaDTO UpdateArticle(Article entity)
		{
			var dto = CreateArticleBase<TowarAktualizacjaDTO>(entity);

			dto.Nazwa = entity.Name;
			dto.Grupa1ID = entity.Group1Id;
			dto.Grupa2ID = entity.Group2Id;
			// An entity without an Id yields ID 0.
			dto.ID = entity.Id.GetValueOrDefault();
			dto.JednostkaID = entity.UnitId;
			dto.PolaUzytkownika = CreateUserFields(entity.UserFields);

			return dto;
		}

		/// <summary>
		/// Builds the full article entity. VATSprzedaz and VATZakup are dereferenced without a null
		/// check, so the DTO must carry both. Nadindeks and the six Cecha entries are optional, and
		/// their fields stay default or null when missing. User fields are tagged with the article
		/// ID and the Towar record type.
		/// </summary>
		public static Article ReadArticle(TowarDTO dto)
		{
			var entity = new Article()
			{
				Id = dto.ID,
				Name = dto.Nazwa,
				Code = dto.Kod,
				SupplierName = dto.NazwaUDostawcy,
				SupplierCode = dto.KodUDostawcy,
				Ean = dto.EAN,
				Group1Id = dto.Grupa1ID,
				Group2Id = dto.Grupa2ID,
				EIndexType = (dto.Nadindeks != null) ? dto.Nadindeks.Rodzaj : default,
				IndexId = dto.Nadindeks?.NadindeksID,
				IndexSufix = dto.Nadindeks?.Sufix,
				ESellVatRateType = dto.VATSprzedaz.Typ,
				SellVatRatePercent = dto.VATSprzedaz.Procent,
				EBuyVatRateType = dto.VATZakup.Typ,
				BuyVatRatePercent = dto.VATZakup.Procent,
				EKind = dto.Rodzaj1,
				UnitId = dto.JednostkaID,
				Description = dto.Opis,
				IsCertificated = dto.Certyfikowany,
				UserFields = dto.PolaUzytkownika?.Select(x => ReadUserFieldValue(x, dto.ID, TypDanychRekordu.Towar)).ToArray(),
				PKWiU = dto.PKWiU,
				ContainsProductionExcel = dto.ZawieraExcelaProdukcyjnego,
				KgoNetPrice = dto.CenaKgoNetto,
				AveragePrice = dto.CenaSrednia,
				LastPurchasePrice = dto.OstatniaCenaZakupu,
				LastPurchasePriceCurrencyId = dto.OstatniaCenaZakupuWalutaID,
				LastAcquirePrice = dto.OstatniaCenaNabycia,
				BasePrice = dto.CenaBazowa,
				BasePriceCurrencyId = dto.CenaBazowaWalutaID,
				DefaultPrice = dto.CenaDomyslna,
				DefaultPriceCurrencyId = dto.CenaDomyslnaWalutaID,
				Feature1Name = dto.Cecha1?.Nazwa,
				Feature1Value = dto.Cecha1?.Wartosc,
				Feature2Name = dto.Cecha2?.Nazwa,
				Feature2Value = dto.Cecha2?.Wartosc,
				Feature3Name = dto.Cecha3?.Nazwa,
				Feature3Value = dto.Cecha3?.Wartosc,
				Feature4Name = dto.Cecha4?.Nazwa,
				Feature4Value = dto.Cecha4?.Wartosc,
				Feature5Name = dto.Cecha5?.Nazwa,
				Feature5Value = dto.Cecha5?.Wartosc,
				Feature6Name = dto.Cecha6?.Nazwa,
				Feature6Value = dto.Cecha6?.Wartosc
			};

			return entity;
		}

		/// <summary>
		/// Builds a light article with only Id, Name and Code.
		/// </summary>
		public static Article ReadArticleDisplay(TowarDTO dto)
		{
			return new Article()
			{
				Id = dto.ID,
				Name = dto.Nazwa,
				Code = dto.Kod
			};
		}
		#endregion Read/crate article base

		#region ArticlePrice

		/// <summary>
		/// Copies one price row; net and gross are taken as given, not computed from each other.
		/// </summary>
		public static ArticlePrice ReadArticlePrice(TowarCenaDTO dto)
		{
			return new ArticlePrice()
			{
				Id = dto.ID,
				ArticleId = dto.TowarID,
				PriceGroupId = dto.GrupaCenID,
				Net = dto.CenaNetto,
				Gross = dto.CenaBrutto,
				CurrencyId = dto.WalutaID,
				IsDefault = dto.Domyslny
			};
		}

		#endregion ArticlePrice

		#region ArticleState

		/// <summary>
		/// Builds a stock row for one article in one warehouse, keeping both stock figures as well
		/// as Request and Expected.
		/// </summary>
		public static ArticleState ReadArticleState(TowarStanDTO dto)
		{
			return new ArticleState()
			{
				Id = dto.ID,
				ArticleId = dto.TowarID,
				WarehouseId = dto.MagazynID,
				QuantityReal = dto.StanRzeczywisty,
				QuantityTrader = dto.StanHandlowy,
				Request = dto.Zapotrzebowanie,
				Expected = dto.Oczekiwane
			};
		}

		#endregion ArticleState

		#region IndividualPrice

		/// <summary>
		/// Copies an individual price rule. dto.Waluta must be non-null because its ID is read
		/// directly. The Rodzaj and Typ enums are stored as their numeric values.
		/// </summary>
		public static IndividualPrice ReadIndividualPrice(CenaIndywidualnaDTO dto)
		{
			return new IndividualPrice()
			{
				Id = dto.ID,
				ArticleId = dto.TowarID,
				ClientId = dto.KlientID,
				ClientGroupId = dto.RodzajKlientaID,
				ArticleGroupId = dto.Grupa1,
				IsForSale = dto.DlaSprzedazy,
				Discount = dto.Upust,
				DiscountPercent = dto.UpustProcent,
				CurrencyId = dto.Waluta.ID,
				FromDate = dto.CzasOd,
				ToDate = dto.CzasDo,
				MarketingCampainId = dto.AkcjaID,
				PriceGroupId = dto.GrupaCenID,
				UnitId = dto.JednostkaID,
				PackageUnitId = dto.JednostkaAlternatywnaOpakowaniaID,
				PaymentFormId = dto.FormaPlatnosciID,
				Level = dto.Poziom,
				CreatedDate = dto.DataUtworzenia,
				DiscountType = (int)dto.Rodzaj,
				MinimalAmount = dto.OdIlosci,
				DiscountUsageType = (int)dto.Typ,
				IsPromotion = dto.CzyPromocja,
				IsOnlyForMarketingCampaingnClients = dto.CzyTylkoDlaKlientowAkcjiMarketingowej,
				SaleOrPurchaseTypeId = dto.TypSprzedazyZakupu,
				ApplicationType = dto.TypAplikacji
			};
		}

		#endregion IndividualPrice

		#region AlternativeUnit

		/// <summary>
		/// Converts Numerator and Denominator to decimal with explicit casts.
		/// </summary>
		public static AlternativeUnit ReadAlternativeUnit(TowarJednostkaAlternatywnaDTO dto)
		{
			return new AlternativeUnit()
			{
				Id = dto.ID,
				UnitId = dto.JednostkaID,
				ArticleId = dto.TowarID,
				Numerator = (decimal)dto.Licznik,
				Denominator = (decimal)dto.Mianownik
			};
		}

		#endregion AlternativeUnit

		#region ArticleStatesListItemModel

		/// <summary>
		/// Builds one article list row with price, stock quantity and, optionally, the stock in a
		/// second warehouse. When warehouseId is given, it overrides the warehouse chosen by
		/// settings. When destinationWarehouse is given, it fills QuantityDestination.
		/// </summary>
		public static ArticleListItemModel ReadArticleListItem(TowarDTO dto, int? warehouseId = null, int? destinationWarehouse = null)
		{
			// Takes the price and currency code from the first entry of Ceny; the price block
			// below may replace them.
			var model = new ArticleListItemModel
			{
				Id = dto.ID,
				Code = dto.Kod,
				Name = dto.Nazwa,
				UnitCode = dto.JednostkaKod,
				EAN = dto.EAN,
				NetPrice = dto.Ceny?.FirstOrDefault()?.CenaNetto,
				CurrencyCode = dto.Ceny?.FirstOrDefault()?.WalutaKod
			};

			// Stock is computed only when RestrictStates() is true for the article kind; otherwise
			// Quantity and QuantityDestination keep their defaults.
			if (dto.Rodzaj1.RestrictStates())
			{
				//jeżeli kolumna z ustawieniem wskazuje za muciny domyślny użyj ID z ustawień - jeżeli nie użyj tego podanego w prametrze
				var default_magazine = SettingsManager.Current.ArticlesListMagazineState == TalteZaArticlesListMagazineState.DefaultTraderMagazine;
				// Chooses the figure to sum: StanHandlowy when the setting is Trader,
				// StanRzeczywisty otherwise.
				var traderStates = SettingsManager.Current.ArticlesListMagazineStateValue == TalteZaArticlesListMagazineStateValues.Trader;
				IEnumerable<TowarStanDTO> states = dto.Stany;

				int? warehouseFilter = null;

				//jeżeli user ustawił, że ma się pokazywać stan na domślnym magazynie - obliczamy z niego ilości, jeżeli nie bierzemy MagazynID z parametru, jeżeli ID magazynu jest null, dane zostaną wyliczone dla wszystkich
				if (warehouseId.HasValue)
					warehouseFilter = warehouseId.Value;
				else if (default_magazine)
					warehouseFilter = SettingsManager.Current.WarehouseId;

				//filtrowanie stanów magazynowych w zależności od wybranej opcji
				if (warehouseFilter.HasValue)
					states = states?.Where(x => x.MagazynID == warehouseFilter.Value);

				// Sums the chosen figure over the filtered rows, and null Stany gives 0. Rows of
				// warehouse 1 = 5 and warehouse 2 = 3 sum to 8 with no filter and to 3 with filter
				// 2.
				model.Quantity = states?.Sum(x => traderStates ? x.StanHandlowy : x.StanRzeczywisty) ?? 0;

				//STAN NA MAGAZYNIE DOCELOWYM -analogicznie dla magazynu docelowego (transfery)
				if (destinationWarehouse.HasValue)
				{
					// Uses the unfiltered Stany, so the main warehouse filter does not affect this
					// sum. Null Stany leaves QuantityDestination null, and no matching rows give
					// 0.
					model.QuantityDestination = dto.Stany?.Where(x => x.MagazynID == destinationWarehouse.Value)?.Sum(x => traderStates ? x.StanHandlowy : x.StanRzeczywisty);
				}
			}

			// Result prices, when present, take precedence over the first list price and also
			// supply GrossPrice. The currency code is looked up by ID and stays null when
			// GetCurrency finds nothing.
			if (dto.CenyWynikowe != null)
			{
				model.NetPrice = dto.CenyWynikowe.CenaNetto;
				model.GrossPrice = dto.CenyWynikowe.CenaBrutto;
				model.CurrencyCode = DbDictionaries.GetCurrency(dto.CenyWynikowe.WalutaID)?.Code;
			}
			else if (dto.Ceny?.FirstOrDefault() is TowarCenaDTO priceDto)
			{
				// Falls back to the first list price; GrossPrice is set only in these two
				// branches.
				var activePrice = dto.Ceny.FirstOrDefault();

				model.NetPrice = activePrice.CenaNetto;
				model.GrossPrice = activePrice.CenaBrutto;
				model.CurrencyCode = DbDictionaries.GetCurrency(activePrice.WalutaID)?.Code;
			}

			return model;
		}

		/// <summary>
		/// Builds a stock list row with warehouse name, both quantities and unit code.
		/// </summary>
		public static ArticleStateListItemModel ReadArticleStateListItem(TowarStanDTO dto)
		{
			return new ArticleStateListItemModel
			{
				Id = dto.ID,
				WarehouseName = dto.MagazynNazwa,
				QuantityReal = dto.StanRzeczywisty,
				QuantityTrader = dto.StanHandlowy,
				UnitCode = dto.JednostkaKod
			};
		}

		#endregion ArticleStatesListItemModel

		#region ArticlePriceListItemModel

		/// <summary>
		/// Builds a price list row; GroupName takes the group's code, GrupaCenKod, not its name.
		/// </summary>
		public static ArticlePriceListItemModel ReadArticlePriceListItem(TowarCenaDTO dto)
		{
			return new ArticlePriceListItemModel
			{
				Id = dto.ID,
				GroupName = dto.GrupaCenKod,
				NetPrice = dto.CenaNetto,
				GrossPrice = dto.CenaBrutto,
				CurrencyCode = dto.WalutaKod
			};
		}

		#endregion ArticlePriceListItemModel

		#region BankRegister

		/// <summary>
		/// Copies a bank or cash register, with its type and default flag, as it is.
		/// </summary>
		public static BankRegister ReadBankRegister(BankKasaDTO dto)
		{
			return new BankRegister()
			{
				Id = dto.ID,
				Name = dto.Nazwa,
				EType = dto.Typ,
				Code = dto.Kod,
				IsDefault = dto.Domyslny
			};
		}

		#endregion BankRegister

		#region Attachment

		/// <summary>
		/// Obiekt and Wlasciciel must both be non-null, because their ID and DataType are read
		/// directly; the same holds for ReadAttachmentListItem.
		/// </summary>
		public static Attachment ReadAttachment(ZalacznikDTO dto)
		{
			return new Attachment()
			{
				Id = dto.ID,
				Name = dto.Nazwa,
				EType = dto.Typ,
				ObjectId = dto.Obiekt.ID,
				EObjectDataType = dto.Obiekt.DataType,
				OwnerId = dto.Wlasciciel.ID,
				EOwnerDataType = dto.Wlasciciel.DataType
			};
		}

		public static AttachmentListItemModel ReadAttachmentListItem(ZalacznikDTO dto)
		{
			return new AttachmentListItemModel
			{
				Id = dto.ID,
				Name = dto.Nazwa,
				Type = dto.Typ,
				OwnerDataType = dto.Wlasciciel.DataType,
				OwnerId = dto.Wlasciciel.ID,
				ObjectId = dto.Obiekt.ID,
				ObjectDataType = dto.Obiekt.DataType
			};
		}

		/// <summary>
		/// Builds the DTO for a new attachment file. It carries name, content and the main flag,
		/// and links the file to its owner by ID and data type.
		/// </summary>
		public static ZalacznikPlikNowyDTO CreateAttachmentFile(Attachment model)
		{
			return new ZalacznikPlikNowyDTO
			{
				Nazwa = model.Name,
				Zawartosc = model.Content,
				CzyGlowny = model.IsMain,
				Wlasciciel = new TIDDTO
				{
					ID = model.OwnerId,
					DataType = model.EOwnerDataType
				}
			};
		}

		/// <summary>
		/// Builds the DTO for attaching an existing object instead of a file. It has no name or
		/// content, only references to the object and the owner, each as ID plus data type.
		/// </summary>
		public static ZalacznikObiektNowyDTO CreateAttachmentObject(Attachment model)
		{
			return new ZalacznikObiektNowyDTO
			{
				Obiekt = new TIDDTO
				{
					ID = model.ObjectId,
					DataType = model.EObjectDataType
				},
				CzyGlowny = model.IsMain,
				Wlasciciel = new TIDDTO
				{
					ID = model.OwnerId,
					DataType = model.EOwnerDataType
				}
			};
		}

		#endregion Attachment

		#region ObjectFile

		/// <summary>
		/// Builds a file list row; ParentId keeps the link to the parent entry.
		/// </summary>
		public static ObjectFileListItemModel ReadObjectFileListItemModel(PlikObiektuDTO dto)
		{
			return new ObjectFileListItemModel
			{
				Id = dto.ID,
				Name = dto.Nazwa,
				ParentId = dto.RodzicID,
				Type = dto.Typ
			};
		}

		/// <summary>
		/// The owner's data type and ID come from the parameters, not from the DTO. The DTO's Typ
		/// is stored as an int, and no content is read here.
		/// </summary>
		public static ObjectFile ReadObjectFile(PlikObiektuDTO dto, TypDanychRekordu ownerDataType, int ownerId)
		{
			return new ObjectFile
			{
				Id = dto.ID,
				Name = dto.Nazwa,
				Description = dto.Opis,
				Extension = dto.Rozszerzenie,
				Type = (int)dto.Typ,
				EObjectDataType = ownerDataType,
				ObjectId = ownerId
			};
		}

		/// <summary>
		/// Builds an outgoing object file. Typ is always Plik and Znaczenie is always PLUjemny,
		/// whatever the entity holds, so the numeric Type that ReadObjectFile fills is not sent
		/// back.
		/// </summary>
		public static PlikObiektuNowyDTO_v2 CreateObjectFile(ObjectFile objectFile)
		{
			return new PlikObiektuNowyDTO_v2
			{
				Nazwa = objectFile.Name,
				Opis = objectFile.Description,
				Typ = PlikObiektuTyp.Plik,
				ObiektID = objectFile.ObjectId,
				ObiektTypDanych = objectFile.EObjectDataType,
				Rozszerzenie = objectFile.Extension,
				Zawartosc = objectFile.Content,
				Znaczenie = ZnaczeniePlikow.PLUjemny
			};
		}


		#endregion ObjectFile

		#region UserFields

		/// <summary>
		/// Returns only editable user fields, each mapped by UpdateUserFieldValue; a field whose
		/// Definition is null is dropped.
		/// </summary>
		public static PoleUzytkownikaWartoscDTO[] CreateUserFields(IList<UserFieldValue> userFields)
		{
			// An empty list gives null rather than an empty array. For a null list this test is
			// false, because null == 0 is false, and the next check handles it.
			if(userFields?.Count == 0)
				return null;

			if (userFields == null)
				return null;

			return userFields.Where(x => x.Definition?.IsEditable == true).Select(UpdateUserFieldValue).ToArray();
		}

		/// <summary>
		/// Builds the grouped form. Editable values are grouped by definition ID, and each group
		/// becomes one entry through CreateUserField, which receives the first value's definition
		/// and all values of the group. Null results are dropped. A null list gives null, but an
		/// empty list gives an empty array, unlike CreateUserFields.
		/// </summary>
		public static UstawianaWartoscDowolnaDTO[] CreateUserFields2(IList<UserFieldValue> userFields)
		{
			if (userFields == null)
				return null;

			return userFields.Where(x => x.Definition?.IsEditable == true).GroupBy(x=> x.Definition.Id)
				.Select(x => CreateUserField((x.First().Definition, x.ToArray())))
				.Where(x=> x != null)
				.ToArray();
		}


		#endregion
	}
}
