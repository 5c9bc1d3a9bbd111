/*
 * Reads and writes document positions through the Vendo API. Lists are lazy API-backed
 * collections, while GetByDocument and Get fetch full positions one card at a time. Upsert splits
 * entities into new ones, added in a single batch call, and existing ones, updated with one call
 * each. GetArticleInfo and GetTemplate prepare data for a new position of a given article on a
 * given document.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Vendo.API.DTO.Polaczenia;
using Vendo.API.DTO.Podmioty;
using Allaren.Data.Integration;
using Allaren.Data.Repositories;
using TalteZa.Data.Integration;
using TalteZa.Entities;
using TalteZa.Logic.Models;
using TalteZa.Models.Documents;
using Allaren.Logic;

namespace TalteZa.Data.Repositories
{
	public class DocumentPositionOnlineRepository : Repository<DocumentPosition>, IDocumentPositionRepository
	{
		public IList<DocumentPositionListItemModel> GetDocumentPositionList(int documentId)
		{
			return VendoApiLazyList.Create(
				VendoQueryHelper.GetDocumentPositionOnlineListQuery(documentId),
				ProfileManager.Instance.Api.VendoUserContext.DokumentyDokumenty.Pozycje,
				VendoMapper.ReadDocumentPositionListItem);
		}

		public IEnumerable<DocumentPosition> GetByDocument(int documentId)
		{
			// Makes one Get call per listed position. Positions that Get cannot find appear as
			// null entries in the result.
			return GetDocumentPositionList(documentId).Select(x => Get(x.Id)).ToList();
		}

		public override DocumentPosition Get(params object[] key)
		{
			// The key is unboxed directly, so key[0] must be a boxed int; any other type throws
			// InvalidCastException.
			var id = (int)key[0];

			var documentPositionDTO = ProfileManager.Instance.Api.VendoUserContext.DokumentyDokumenty
				.Pozycje(VendoQueryHelper.GetDocumentPositionCardQuery(id), null).Rekordy.FirstOrDefault();

			if (documentPositionDTO == null)
				return null;

			return VendoMapper.ReadDocumentPosition(documentPositionDTO);
		}

		public override int Upsert(IEnumerable<DocumentPosition> entities)
		{
			if (entities.Count() == 0)
				return 0;

			var newPositions = entities.Where(x => !x.IsInVendo()).ToList();

			if (newPositions.Count > 0)
			{
				var newPositionsResult = ProfileManager.Instance.Api.VendoUserContext.DokumentyDokumenty
					.DodajPozycjeTID(new Allaren.API.DTO.Dokumenty.DokumentPozycjeNoweDTO
					{
						DokumentID = newPositions.FirstOrDefault().DocumentId,
						Pozycje = newPositions.Select(x => VendoMapper.CreateDocumentPosition(x)).ToArray()
					});

				// IDs are copied back by index only when the API returned one result per position.
				// On any count mismatch, none of the new positions gets an Id.
				if (newPositionsResult.Length == newPositions.Count)
				{
					for (int i = 0; i < newPositions.Count; i++)
						newPositions[i].Id = newPositionsResult[i].ID;
				}
			}

			// Except depends on the entities' equality and also drops duplicates, so a position
			// listed twice is updated only once.
			var oldPositions = entities.Except(newPositions).ToList();

			if (oldPositions.Count > 0)
			{
				foreach (var position in oldPositions)
				{
					var newPosition = VendoMapper.UpdateDocumentPosition(position);

					ProfileManager.Instance.Api.VendoUserContext.DokumentyDokumenty.AktualizujPozycje(newPosition);
				}
			}

			// The count covers new and existing positions alike, whether or not new IDs were
			// assigned.
			return entities.Count();
		}

		public override bool Delete(DocumentPosition entity)
		{
			ProfileManager.Instance.Api.VendoUserContext.DokumentyDokumenty.UsunieciePozycji(new Allaren.API.DTO.Dokumenty.DokumentPozycjaUsuniecieDTO
			{
				PozycjaID = entity.Id.Value
			});

			return true;
		}

		public DocumentPositionArticleInfo GetArticleInfo(int? documentId, int articleId)
		{
			var query = new Allaren.API.DTO.Magazyn.TowarZapytanieDTO {
				TowaryID = new int[] { articleId },
				CenyWynikoweZapytanie = new Allaren.API.DTO.Magazyn.TowarCenyWynikoweZapytanieDTO { DokumentID = documentId },
				Limit = 1,
				ZwracanePola = new string[] { "CenyWynikowe", "Nazwa", "JednostkaID", "VATSprzedaz" }
			};

			var article = ProfileManager.Instance.Api.VendoUserContext.MagazynTowary.Lista(query).Rekordy?.FirstOrDefault();

			if (article == null)
				throw new Exception("Nie znaleziono towaru");

			if (article.CenyWynikowe == null)
				throw new Exception("Nie wyliczono cen dla towaru");

			return new DocumentPositionArticleInfo
			{
				Name = article.Nazwa,
				UnitId = article.JednostkaID,
				VatRatePercent = (int)article.VATSprzedaz.Procent,
				CurrencyId = article.CenyWynikowe.WalutaID,
				CurrencyExchange = DbDictionaries.GetCurrency(article.CenyWynikowe.WalutaID)?.Exchange,
				NetBasePrice = Math.Round(article.CenyWynikowe.CenaNetto0, 2),
				NetPrice = Math.Round(article.CenyWynikowe.CenaNetto, 2),
				GrossPrice = Math.Round(article.CenyWynikowe.CenaBrutto, 2),
				DiscountPercent = article.CenyWynikowe.Upust
			};
		}

		public DocumentPosition GetTemplate(int documentId, int articleId)
		{
			var position = new DocumentPosition()
			{
				ArticleId = articleId,
				DocumentId = documentId
			};

			if (Settings.SettingsManager.Current.UserFieldsEnabled(Allaren.API.DTO.TypDanychRekordu.DokumentPozycja))
			{
				var template = ProfileManager.Instance.Api.VendoUserContext.DokumentyDokumenty.PrzygotujPozycje(new Allaren.API.DTO.Dokumenty.DokumentPozycjaPrzygotujZapytanieDTO
				{
					DokumentID = documentId,
					TowarID = articleId
				});

				// A new position has no Id yet, so its user field values are built with owner Id
				// 0.
				position.UserFields = template.PolaUzytkownika.Select(x => VendoMapper.ReadUserFieldValue(x, position.Id ?? 0, Allaren.API.DTO.TypDanychRekordu.DokumentPozycja)).ToArray();
			}
			else
			{
				position.UserFields = new List<UserFieldValue>();
			}

			return position;
		}

		public DocumentPosition[] GetDisplays(params object[] keys)
		{
			// Cast<int> requires every key to be a boxed int; any other type throws while the
			// array is built.
			var query = VendoQueryHelper.GetDocumentPositionDisplayQuery(keys.Cast<int>().ToArray());

			return ProfileManager.Instance.Api.VendoUserContext.DokumentyDokumenty.Pozycje(query).Rekordy.Select(x => VendoMapper.ReadDocumentPositionDisplay(x)).ToArray();
		}
	}
}
