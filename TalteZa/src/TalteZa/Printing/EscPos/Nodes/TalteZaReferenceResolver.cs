/*
 * Supplies the ESC/POS print nodes with named lookups that turn the id fields of events,
 * documents, document positions, clients, client persons, articles, user field values, orders,
 * order positions, cash register payments and settlements into related objects and computed
 * values. The constructor builds one TypeReferencesResolver per entity type, attaches named
 * lambdas to it and hands it to the base class through Register. Related entities are read through
 * TryGetEntityDefault and GetEntity, which share an entity cache keyed by data type and id.
 * Position lists, settlements and user fields go through GetOrCacheCollectionForParent and its
 * collection cache. Both caches live as long as the resolver instance and are never cleared here,
 * so repeated lookups within one instance reuse what was loaded first. Document VAT figures are
 * derived from the cached position list by the static GetVatRatesInfosForDocument.
 */
using System;
using System.Collections;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using Allaren.API.DTO;
using Allaren.API.DTO.PolaUzytkownika;
using TalteZa.Data;
using TalteZa.Entities;
using TalteZa.Entities.Core;
using TalteZa.Helpers;
using TalteZa.Models.Documents;
using TalteZa.Modules.CashRegisters.ViewModels;
using TalteZa.Modules.Documents.Logic;
using TalteZa.Modules.UserFields;
using TalteZa.UI.Lists;
using Allaren.UI;

namespace TalteZa.Printing.EscPos.Nodes
{
	public class TalteZaReferenceResolver : ReferenceResolver
	{
		/// <summary>
		/// Entity cache filled by GetEntity. The first key is the data type passed by the caller,
		/// not one read from the entity, so the same id under two different data types gives two
		/// separate entries.
		/// </summary>
		private readonly ELMEVEX.Collections.DoubleDictionary<TypDanychRekordu, int, ILogicEntity> m_entitiesCache =
			new ELMEVEX.Collections.DoubleDictionary<TypDanychRekordu, int, ILogicEntity>();

		/// <summary>
		/// Collection cache keyed by parent type, parent id and child list type; user field
		/// collections use (TypDanychRekordu)(-1) as the third part. Values are stored as
		/// IEnumerable and cast back by the reader with as, so a key must always be read with the
		/// list type it was stored with.
		/// </summary>
		private readonly IDictionary<(TypDanychRekordu Type, int Id, TypDanychRekordu Subtype), IEnumerable>
			m_collectionsCache = new ConcurrentDictionary<(TypDanychRekordu Type, int Id, TypDanychRekordu Subtype), IEnumerable>();

		/// <summary>
		/// Every registration runs once here, so AppContext.IsOnline is read at construction and a
		/// later change does not affect this instance.
		/// </summary>
		public TalteZaReferenceResolver()
		{
			RegisterEventResolver();
			RegisterDocumentResolver();
			RegisterDocumentPositionResolver();
			RegisterClientResolver();
			RegisterClientPersonResolver();
			RegisterArticleResolver();
			RegisterUserFieldResolver();
			RegisterOrderResolver();
			RegisterOrderPositionResolver();
			RegisterPaymentResolver();
			RegisterSettlementResolver();
		}

		public void RegisterEventResolver()
		{
			var resolver = new TypeReferencesResolver<Event>();
			// Case and Parent both resolve to events through the entity cache. OwnerEmployee is
			// null-checked because its id is nullable, while CreatorId goes straight to the
			// employee dictionary.
			resolver.RegisterExtending<Event>(nameof(Event.Case), x => TryGetEntityDefault<Event>(TypDanychRekordu.cdnZdarzenie, x.CaseId));
			resolver.RegisterExtending<Event>(nameof(Event.Parent), x => TryGetEntityDefault<Event>(TypDanychRekordu.cdnZdarzenie, x.ParentId));
			resolver.RegisterExtending<Client>("Client", x => TryGetEntityDefault<Client>(TypDanychRekordu.cdnKontrahent, x.ClientId));
			resolver.RegisterExtending<ClientPerson>("ClientPerson", x => TryGetEntityDefault<ClientPerson>(TypDanychRekordu.cdnOsobyKontakt, x.ClientPersonId));
			resolver.RegisterExtending<IBasicData>("Creator", x => DbDictionaries.GetEmployee(x.CreatorId));
			resolver.RegisterExtending<IBasicData>("OwnerEmployee", x => x.OwnerEmployeeId != null ? DbDictionaries.GetEmployee((int)x.OwnerEmployeeId) : null);
			resolver.RegisterExtending<IEventKind>("Kind", x => DbDictionaries.GetEventKind(x.KindId));

			// Offline, no UserFields entry is registered for events.
			if (AppContext.IsOnline)
			{
				resolver.RegisterReplacing<UserFieldsCollection>(nameof(Event.UserFields),
					GetOrCacheUserFieldsForParent);
			}

			Register(resolver);
		}

		public void RegisterDocumentResolver()
		{
			var resolver = new TypeReferencesResolver<Document>();
			resolver.RegisterExtending<IDocumentKind>("Kind", x => DbDictionaries.GetDocumentKind(x.KindId));
			resolver.RegisterExtending<IWarehouse>("Warehouse", x => DbDictionaries.GetWarehouse(x.WarehouseId));
			resolver.RegisterExtending<Client>("BuyerClient", x => TryGetEntityDefault<Client>(TypDanychRekordu.cdnKontrahent, x.BuyerClientId));
			resolver.RegisterExtending<Client>("ReceiverClient", x => TryGetEntityDefault<Client>(TypDanychRekordu.cdnKontrahent, x.ReceiverClientId));
			resolver.RegisterExtending("PaymentForm", (Document x) => DbDictionaries.GetPaymentForm(x.PaymentFormId) as PaymentForm);
			resolver.RegisterExtending<IBasicData>("PriceGroup", x => DbDictionaries.GetDocumentPriceGroup(x.PriceGroupId));
			resolver.RegisterExtending<ICurrency>("Currency", x => DbDictionaries.GetCurrency(x.CurrencyId));
			resolver.RegisterExtending<Order>("Order", x => TryGetEntityDefault<Order>(TypDanychRekordu.cdnZamowienie, x.OrderId));
			resolver.RegisterExtending<IStatus>("Status", x => x.StatusId != null ? DbDictionaries.GetStatus(TypDanychRekordu.cdnDokument, (int)x.StatusId) : null);
			// Positions, VatRates, VatRatesSummary and PositionsSumQuantity all read the same
			// cached list (cdnDokument, id, cdnPozycjaDokumentu), so positions are loaded and
			// recalculated once per document. Positions reads Id.Value, while the other entries
			// use GetValueOrDefault, which turns a missing id into 0.
			resolver.RegisterExtending<IList<DocumentPositionListItemModel>>("Positions", x => GetDocumentPositionsForDocument(x.Id.Value));
			resolver.RegisterExtending<IBasicData>("Trader", x => DbDictionaries.GetEmployee(x.TraderId));

			if (AppContext.IsOnline)
			{
				resolver.RegisterReplacing<UserFieldsCollection>(nameof(Document.UserFields), GetOrCacheUserFieldsForParent);
			}

			resolver.RegisterExtending("VatRates", (Document x) => GetVatRatesInfosForDocument(x.Id.GetValueOrDefault()));
			resolver.RegisterExtending("VatRatesSummary", (Document x) => GetVatRatesSummaryForDocument(x.Id.GetValueOrDefault()));
			resolver.RegisterExtending("PositionsSumQuantity", (Document x) => GetDocumentPositionsForDocument(x.Id.GetValueOrDefault()).Sum(p => p.Quantity));
			// The in-words entries look up the Currency entry registered above through
			// TryResolveDefault and pass its Code; when no currency resolves, the code passed is
			// null.
			resolver.RegisterExtending("GrossValueInWords", (Document x) => LanguageHelper.NumberToWords(x.GrossValue, TryResolveDefault<ICurrency>(x, "Currency")?.Code));
			resolver.RegisterExtending("NetValueInWords", (Document x) => LanguageHelper.NumberToWords(x.NetValue, TryResolveDefault<ICurrency>(x, "Currency")?.Code));
			resolver.RegisterExtending("VatValueInWords", (Document x) => LanguageHelper.NumberToWords(x.VatValue, TryResolveDefault<ICurrency>(x, "Currency")?.Code));
			resolver.RegisterExtending("PaidValueInWords", (Document x) => LanguageHelper.NumberToWords(x.PaidValue, TryResolveDefault<ICurrency>(x, "Currency")?.Code));

			Register(resolver);
		}

		public void RegisterDocumentPositionResolver()
		{
			var resolver = new TypeReferencesResolver<DocumentPosition>();
			resolver.RegisterExtending<Document>("Document", x => TryGetEntityDefault<Document>(TypDanychRekordu.cdnDokument, x.DocumentId));
			resolver.RegisterExtending<Article>("Article", x => TryGetEntityDefault<Article>(TypDanychRekordu.cdnTowar, x.ArticleId));
			resolver.RegisterExtending<ICurrency>("Currency", x => DbDictionaries.GetCurrency(x.CurrencyId));
			resolver.RegisterExtending<IStatus>("Status", x => x.StatusId != null ? DbDictionaries.GetStatus(TypDanychRekordu.cdnPozycjaDokumentu, (int)x.StatusId) : null);
			resolver.RegisterExtending<IUnit>("Unit", x => DbDictionaries.GetUnit(x.UnitId));

			if (AppContext.IsOnline)
			{
				resolver.RegisterReplacing<UserFieldsCollection>(nameof(DocumentPosition.UserFields), GetOrCacheUserFieldsForParent);
			}

			Register(resolver);
		}

		/// <summary>
		/// Reads the document and its cached positions and hands both to the static overload, which
		/// holds the VAT arithmetic.
		/// </summary>
		private IList<VatRateInfo> GetVatRatesInfosForDocument(int documentId)
		{
			var document = TryGetEntityDefault<Document>(TypDanychRekordu.cdnDokument, documentId);
			var positions = GetDocumentPositionsForDocument(documentId);
			return GetVatRatesInfosForDocument(document, positions);
		}

		/// <summary>
		/// Same inputs as above, reduced to document totals by GetDocumentValuesSummary.
		/// </summary>
		private DocumentValuesInfo GetVatRatesSummaryForDocument(int documentId)
		{
			var document = TryGetEntityDefault<Document>(TypDanychRekordu.cdnDokument, documentId);
			var positions = GetDocumentPositionsForDocument(documentId);
			return GetDocumentValuesSummary(document, positions);
		}

		/// <summary>
		/// Loads a document's positions once per document id. On that first load each position's
		/// values are recomputed from price and quantity according to how the document is issued.
		/// The list returned by DocumentHelper.ToVisibleOnCardDocumentPositions is what gets
		/// cached, so later callers see the recomputed values without repeating the work.
		/// </summary>
		private IList<DocumentPositionListItemModel> GetDocumentPositionsForDocument(int documentId)
		{
			return GetOrCacheCollectionForParent<IList<DocumentPositionListItemModel>, DocumentPositionListItemModel>(
				(TypDanychRekordu.cdnDokument, documentId, TypDanychRekordu.cdnPozycjaDokumentu),
				x =>
				{
					// The document comes from the entity cache; the lambda's x is the same id,
					// taken from the cache key.
					var document = TryGetEntityDefault<Document>(TypDanychRekordu.cdnDokument, documentId);
					var positions = UnitOfWork.Instance.DocumentPositionRepository.GetDocumentPositionList(x);
					foreach (var position in positions)
					{
						// Gross-issued documents derive net from gross. Gross price 12.30 ×
						// quantity 2 gives 24.60; at 23% the divisor is 1.23, so net is 20.00. The
						// divisor is itself rounded to two places before dividing.
						if (document.IsGrossIssued)
						{
							position.Model.GrossValue = Math.Round(position.Model.GrossPrice * position.Model.Quantity, 2);
							position.Model.NetValue = Math.Round(position.Model.GrossValue / Math.Round(1 + position.Model.VatRatePercent / 100, 2), 2);
							position.GrossValue = position.Model.GrossValue;
							position.NetValue = position.Model.NetValue;
						}
						else
						{
							// Net-issued documents go the other way: net price 10.00 × quantity 3
							// gives 30.00, and × 1.23 gives gross 36.90. In this branch only the
							// list item values are set, not the Model values.
							position.NetValue = Math.Round(position.Model.NetPrice * position.Model.Quantity, 2);
							position.GrossValue = Math.Round(position.NetValue * Math.Round(1 + position.Model.VatRatePercent / 100, 2), 2);
						}

						// Document-currency figures use the model's exchange rate, e.g. gross
						// price 12.30 at rate 4.00 gives 49.20. The value uses the gross value
						// just recomputed in either branch.
						position.Model.GrossPriceDocumentCurrency = Math.Round(position.Model.GrossPrice * position.Model.CurrencyExchange, 2);
						position.Model.GrossValueDocumentCurrency = Math.Round(position.GrossValue * position.Model.CurrencyExchange, 2);
					}

					return DocumentHelper.ToVisibleOnCardDocumentPositions(positions);
				});
		}

		/// <summary>
		/// Builds one VatRateInfo per distinct VAT rate, in order of first appearance. Four
		/// branches cover gross- or net-issued documents and VAT taken from the group total or
		/// summed per position. An empty position list gives an empty list.
		/// </summary>
		private static IList<VatRateInfo> GetVatRatesInfosForDocument(Document document, IList<DocumentPositionListItemModel> positions)
		{
			IList<VatRateInfo> list = new List<VatRateInfo>();
			// Net, group total: rounded line nets are summed, then VAT is computed once on the
			// group's net. Three lines of 0.10 at 23% give net 0.30 and VAT round(0.069) = 0.07.
			if (!document.IsGrossIssued && !document.VatCalculatedWithPositionsSum)
			{
				foreach (IGrouping<decimal, DocumentPositionListItemModel> group in positions.GroupBy(x => x.VatRatePercent))
				{
					VatRateInfo vatRate = new VatRateInfo();
					list.Add(vatRate);

					vatRate.NetValue = group.Sum(position => Math.Round(position.Quantity * position.NetPrice, 2));
					vatRate.VatValue = Math.Round(vatRate.NetValue * Math.Round(group.Key / 100, 2), 2);
					vatRate.GrossValue = vatRate.NetValue + vatRate.VatValue;
				}
			}
			else if (!document.IsGrossIssued && document.VatCalculatedWithPositionsSum)
			{
				// Net, summed per position: VAT is rounded per line and added up, so the same
				// three lines give 0.02 each, VAT 0.06 against 0.07 in the branch above.
				foreach (IGrouping<decimal, DocumentPositionListItemModel> group in positions.GroupBy(x => x.VatRatePercent))
				{
					VatRateInfo vatRate = new VatRateInfo();
					list.Add(vatRate);
					foreach (var position in group)
					{
						decimal netValue = Math.Round(position.Quantity * position.NetPrice, 2);
						decimal vatValue = Math.Round(netValue * Math.Round(group.Key / 100, 2), 2);
						decimal grossValue = netValue + vatValue;
						vatRate.NetValue += netValue;
						vatRate.VatValue += vatValue;
						vatRate.GrossValue += grossValue;
					}
				}
			}
			else if (document.IsGrossIssued && !document.VatCalculatedWithPositionsSum)
			{
				// Gross, group total: line grosses are summed, net is that sum divided by 1 plus
				// the rate rounded to two places, and VAT is the difference, so net plus VAT
				// always equals gross for each rate.
				foreach (IGrouping<decimal, DocumentPositionListItemModel> group in positions.GroupBy(x => x.VatRatePercent))
				{
					VatRateInfo vatRate = new VatRateInfo();
					list.Add(vatRate);

					vatRate.GrossValue = group.Sum(position => Math.Round(position.Quantity * position.GrossPrice, 2));
					vatRate.NetValue = Math.Round(vatRate.GrossValue / Math.Round(1 + group.Key / 100, 2), 2);
					vatRate.VatValue = vatRate.GrossValue - vatRate.NetValue;
				}
			}
			else if (document.IsGrossIssued && document.VatCalculatedWithPositionsSum)
			{
				// Gross, summed per position: each line's gross is split into net and VAT before
				// summing, so rounding happens per line and the group totals are sums of those
				// parts.
				foreach (IGrouping<decimal, DocumentPositionListItemModel> group in positions.GroupBy(x => x.VatRatePercent))
				{
					VatRateInfo vatRate = new VatRateInfo();
					list.Add(vatRate);
					foreach (var position in group)
					{
						decimal grossValue = Math.Round(position.Quantity * position.GrossPrice, 2);
						decimal netValue = Math.Round(grossValue / Math.Round(1 + group.Key / 100, 2), 2);
						decimal vatValue = grossValue - netValue;
						vatRate.NetValue += netValue;
						vatRate.VatValue += vatValue;
						vatRate.GrossValue += grossValue;
					}
				}
			}

			return list;
		}

		/// <summary>
		/// Adds the per-rate net, VAT and gross values into document totals. It is internal and
		/// static, so it can be called with a document and positions obtained elsewhere.
		/// </summary>
		internal static DocumentValuesInfo GetDocumentValuesSummary(Document document, IList<DocumentPositionListItemModel> positions)
		{
			var vatRates = GetVatRatesInfosForDocument(document, positions);
			return new DocumentValuesInfo
			{
				NetValue = Math.Round(vatRates.Sum(x => x.NetValue), 2),
				VatValue = Math.Round(vatRates.Sum(x => x.VatValue), 2),
				GrossValue = Math.Round(vatRates.Sum(x => x.GrossValue), 2)
			};
		}

		public void RegisterClientResolver()
		{
			var resolver = new TypeReferencesResolver<Client>();
			resolver.RegisterExtending<IBasicData>("Country", x => DbDictionaries.GetCountry(x.AddressCountryId));
			resolver.RegisterExtending<IBasicData>("PriceGroup", x => DbDictionaries.GetClientPriceGroup(x.PriceGroupId));
			resolver.RegisterExtending<IPaymentForm>("PaymentForm", x => DbDictionaries.GetPaymentForm(x.PaymentFormId));
			resolver.RegisterExtending<IBasicData>("EmployeeFound", x => DbDictionaries.GetEmployee(x.EmployeeFoundId));
			resolver.RegisterExtending<IBasicData>("EmployeeAttendant", x => DbDictionaries.GetEmployee(x.EmployeeAttendantId));

			// CurrencyId is nullable here and yields null when missing. Payer and Receiver resolve
			// to other clients through the entity cache.
			resolver.RegisterExtending<ICurrency>("Currency", x => x.CurrencyId == null ? null : DbDictionaries.GetCurrency((int)x.CurrencyId));
			resolver.RegisterExtending<Client>("Payer", x => TryGetEntityDefault<Client>(TypDanychRekordu.cdnKontrahent, x.PayerId));
			resolver.RegisterExtending<Client>("Receiver", x => TryGetEntityDefault<Client>(TypDanychRekordu.cdnKontrahent, x.ReceiverId));

			if (AppContext.IsOnline)
			{
				resolver.RegisterReplacing<UserFieldsCollection>(nameof(Client.UserFields), GetOrCacheUserFieldsForParent);
			}

			Register(resolver);
		}

		public void RegisterClientPersonResolver()
		{
			var resolver = new TypeReferencesResolver<ClientPerson>();
			resolver.RegisterExtending<Client>("DefaultClient",
				x => TryGetEntityDefault<Client>(TypDanychRekordu.cdnKontrahent, x.DefaultClientId));

			Register(resolver);
		}

		public void RegisterArticleResolver()
		{
			var resolver = new TypeReferencesResolver<Article>();
			resolver.RegisterExtending<IUnit>("Unit", x => DbDictionaries.GetUnit(x.UnitId));
			resolver.RegisterExtending<IArticleGroup>("Group1", x => DbDictionaries.GetArticleGroupI(x.Group1Id));
			resolver.RegisterExtending<IArticleGroup>("Group2", x => DbDictionaries.GetArticleGroupII(x.Group2Id));

			if (AppContext.IsOnline)
			{
				resolver.RegisterReplacing<UserFieldsCollection>(nameof(Article.UserFields), GetOrCacheUserFieldsForParent);
			}

			Register(resolver);
		}

		public void RegisterOrderResolver()
		{
			var resolver = new TypeReferencesResolver<Order>();
			resolver.RegisterExtending<Client>("Client", x => TryGetEntityDefault<Client>(TypDanychRekordu.cdnKontrahent, x.ClientId));
			resolver.RegisterExtending<IBasicData>("Supervisor", x => x.SupervisorId == null ? null : DbDictionaries.GetEmployee((int)x.SupervisorId));
			resolver.RegisterExtending<IBasicData>("Responsible", x => x.ResponsibleId == null ? null : DbDictionaries.GetEmployee((int)x.ResponsibleId));
			resolver.RegisterExtending<IOrderKind>("OrderKind", x => x.OrderKindId == null ? null : DbDictionaries.GetOrderKind((int)x.OrderKindId));
			resolver.RegisterExtending<IStatus>("Status", x => x.StatusId == null ? null : DbDictionaries.GetStatus(TypDanychRekordu.cdnZamowienie, (int)x.StatusId));

			if (AppContext.IsOnline)
			{
				resolver.RegisterReplacing<UserFieldsCollection>(nameof(Order.UserFields), GetOrCacheUserFieldsForParent);
			}

			Register(resolver);
		}

		public void RegisterOrderPositionResolver()
		{
			var resolver = new TypeReferencesResolver<OrderPosition>();
			resolver.RegisterExtending<Order>("Order", x => TryGetEntityDefault<Order>(TypDanychRekordu.cdnZamowienie, x.OrderId));
			resolver.RegisterExtending<Article>("Article", x => TryGetEntityDefault<Article>(TypDanychRekordu.cdnTowar, x.ArticleId));
			// ArticleUnitId and SupervisorId fall back to 0 through GetValueOrDefault, so a
			// missing id is looked up as 0 rather than yielding null as in the order resolver.
			resolver.RegisterExtending<IUnit>("ArticleUnit", x => DbDictionaries.GetUnit(x.ArticleUnitId.GetValueOrDefault()));
			resolver.RegisterExtending<Client>("Customer", x => TryGetEntityDefault<Client>(TypDanychRekordu.cdnKontrahent, x.CustomerId));
			resolver.RegisterExtending<IBasicData>("Supervisor", x => DbDictionaries.GetEmployee(x.SupervisorId.GetValueOrDefault()));
			// ParentPosition resolves to another order position through the same entity cache, so
			// each lookup loads one level of a parent chain.
			resolver.RegisterExtending<OrderPosition>("ParentPosition", x => TryGetEntityDefault<OrderPosition>(TypDanychRekordu.cdnPozycjaZamowienia, x.ParentPositionId));

			if (AppContext.IsOnline)
			{
				resolver.RegisterReplacing<UserFieldsCollection>(nameof(OrderPosition.UserFields), GetOrCacheUserFieldsForParent);
			}

			Register(resolver);
		}

		public void RegisterPaymentResolver()
		{
			// Payments are registered on the CashRegister type.
			var resolver = new TypeReferencesResolver<CashRegister>();
			resolver.RegisterExtending<BankRegister>("Registry", x => TryGetEntityDefault<BankRegister>(TypDanychRekordu.cdnBankRejestr, x.RegistryId));
			resolver.RegisterExtending<Client>("Client", x => TryGetEntityDefault<Client>(TypDanychRekordu.cdnKontrahent, x.ClientId));
			resolver.RegisterExtending<ICurrency>("Currency", x => DbDictionaries.GetCurrency(x.CurrencyID));
			resolver.RegisterExtending<IPaymentForm>("PaymentForm", x => DbDictionaries.GetPaymentForm(x.PaymentFormId));
			resolver.RegisterExtending<Document>("Document", x => TryGetEntityDefault<Document>(TypDanychRekordu.cdnDokument, x.DocumentId));
			resolver.RegisterExtending<IBasicData>("Creator", x => DbDictionaries.GetEmployee(x.CreatorId));

			if (AppContext.IsOnline)
			{
				// Settlements are loaded and cached per cash register id, and only registered when
				// online.
				resolver.RegisterReplacing(nameof(CashRegister.Settlements), (CashRegister x) => GetSettlementsForCashRegister(x.Id.GetValueOrDefault()));
				resolver.RegisterReplacing<UserFieldsCollection>(nameof(CashRegister.UserFields), GetOrCacheUserFieldsForParent);
			}

			Register(resolver);
		}

		public void RegisterSettlementResolver()
		{
			var resolver = new TypeReferencesResolver<Settlement>();
			resolver.RegisterExtending<Document>("Document", x => TryGetEntityDefault<Document>(TypDanychRekordu.cdnDokument, x.DocumentId));

			Register(resolver);
		}

		private IList<SettlementListItemModel> GetSettlementsForCashRegister(int cashRegisterId)
		{
			// Settlement lists are cached under the cash register type and id with
			// cdnPlatnoscRozrachunu as the list slot.
			return GetOrCacheCollectionForParent<IList<SettlementListItemModel>, SettlementListItemModel>(
				(TypDanychRekordu.cdnPlatnoscRejestr, cashRegisterId, TypDanychRekordu.cdnPlatnoscRozrachunu),
				id => UnitOfWork.Instance.SettlementRepository.GetSettlementList(id, null, null)
			);
		}

		public void RegisterUserFieldResolver()
		{
			var resolver = new TypeReferencesResolver<UserFieldValue>();
			// RawValue keeps the stored string, while Value is replaced by the typed result of
			// GetUserFieldValue.
			resolver.RegisterExtending<string>("RawValue", x => x.Value);
			resolver.RegisterReplacing<object>(nameof(UserFieldValue.Value), x => GetUserFieldValue(x));
			Register(resolver);
		}

		/// <summary>
		/// Caches user fields per entity under its data type and id with the fixed
		/// (TypDanychRekordu)(-1) list slot; an entity with no Id is keyed with 0.
		/// </summary>
		private UserFieldsCollection GetOrCacheUserFieldsForParent<TLogicEntity>(TLogicEntity logicEntity) where TLogicEntity : ILogicEntity, ILogicEntityWithUserFields
		{
			return GetOrCacheCollectionForParent<UserFieldsCollection, UserFieldValue>(
				(logicEntity.GetDataType(), logicEntity.Id.GetValueOrDefault(), (TypDanychRekordu)(-1)),
				x => RegisterUserFields(logicEntity)
			);
		}

		/// <summary>
		/// Builds the printable user field set for an entity. Definitions come from
		/// UserFieldsLookupManager for the entity's data type and kind; stored values come from a
		/// fresh repository read of the entity, grouped by field id.
		/// </summary>
		private UserFieldsCollection RegisterUserFields<TLogicEntity>(TLogicEntity logicEntity) where TLogicEntity : ILogicEntity, ILogicEntityWithUserFields
		{
			// ForceEnabled is switched on only around the definition lookup and the entity reload,
			// and switched off before the values are assembled.
			UserFieldsLookupManager.ForceEnabled = true;
			var definitions = UserFieldsLookupManager.Get(logicEntity.GetDataType(), logicEntity.GetKind());
			// When the reload gives no entity with user fields, or its UserFields is null, an
			// empty dictionary is used, so every field falls to the default handling below.
			IDictionary<int, List<UserFieldValue>> existingFields = (UnitOfWork.Instance.GetRepositoryByDataType(logicEntity.GetDataType())
				.Get(logicEntity.Id)
				is ILogicEntityWithUserFields logicEntityWithUserFields
				? logicEntityWithUserFields.UserFields?
					.GroupBy(f => f.Id)
					.ToDictionary(
						f => f.Key,
						f => f.ToList()
					)
				: null)
			  ?? new Dictionary<int, List<UserFieldValue>>();
			UserFieldsLookupManager.ForceEnabled = false;

			var values = new List<UserFieldValue>();
			foreach (var field in definitions.Item1)
			{
				// A field with no stored values, or an empty list of them, takes its defaults. A
				// field with neither defaults nor IsDefaultShown is left out of the result.
				if (!existingFields.TryGetValue(field.Id, out var fieldValues) || fieldValues?.Count == 0)
				{
					if (field.DefaultValues?.Length > 0)
					{
						// Defaults get consecutive indexes, so two defaults become items 0 and 1.
						// Multiple fields keep them together in one aggregate; single fields add
						// them as separate values.
						var defaultIndex = 0;
						var aggregation = new AggregateUserVieldValue { Definition = field };
						foreach (var defaultValue in field.DefaultValues)
						{
							aggregation.Items.Add(new UserFieldValue
							{
								Id = field.Id,
								Definition = field,
								Index = defaultIndex++,
								Value = defaultValue
							});
						}

						if (field.IsMultiple)
						{
							values.Add(aggregation);
						}
						else
						{
							values.AddRange(aggregation.Items);
						}
					}
					else if (field.IsDefaultShown)
					{
						// IsDefaultShown without defaults adds one empty value at index 0, so the
						// field still appears.
						values.Add(new UserFieldValue
						{
							Id = field.Id,
							Definition = field,
							Index = 0
						});
					}
				}
				else
				{
					var aggregation = new AggregateUserVieldValue { Definition = field };
					foreach (var value in fieldValues ?? new List<UserFieldValue>())
					{
						// Stored null values become empty strings. Each value gets the current
						// definition attached, which GetUserFieldValue later needs to pick its
						// type.
						value.Value = value.Value ?? "";
						value.Definition = field;
						aggregation.Items.Add(value);
					}

					if (field.IsMultiple)
					{
						values.Add(aggregation);
					}
					else
					{
						values.AddRange(aggregation.Items);
					}
				}
			}

			// Each entry is keyed through DataHelper.FirstNotNullOrEmpty over the definition's
			// InternalName and its Id as text, so the key follows the definition rather than the
			// value index.
			return new UserFieldsCollection(values.ToDictionary(x => DataHelper.FirstNotNullOrEmpty(x.Definition.InternalName, x.Definition.Id.ToString())));
		}

		private object GetAggregateUserFieldValue(AggregateUserVieldValue userField)
		{
			return GetUserFieldValue(userField);
		}

		/// <summary>
		/// Converts a stored user field string into a typed print value based on the definition's
		/// EType.
		/// </summary>
		private object GetUserFieldValue(UserFieldValue userField)
		{
			Allaren.API.DTO.PolaUzytkownika.PoleUzytkownikaTyp valueType = userField.Definition.EType;
			var stringValue = userField.Value;
			// Aggregates are handled before the type checks. One item is unwrapped to that item's
			// own value; otherwise a deferred sequence of item values is returned and evaluated
			// when enumerated. An empty aggregate gives an empty sequence.
			if (userField is AggregateUserVieldValue aggregation)
			{
				if (aggregation.Items.Count == 1)
				{
					return GetUserFieldValue(aggregation.Items.First());
				}

				return aggregation.Items.Select(GetUserFieldValue);
			}

			if (valueType == PoleUzytkownikaTyp.cdnl2Typ_Date)
			{
				return new ValueWithFormat(DataHelper.TryParseDefault<DateTime?>(stringValue), "yyyy-MM-dd");
			}

			if (valueType == PoleUzytkownikaTyp.cdnl2Typ_DateTime)
			{
				return new ValueWithFormat(DataHelper.TryParseDefault<DateTime?>(stringValue), "yyyy-MM-dd hh:mm");
			}

			if (valueType == PoleUzytkownikaTyp.cdnl2Typ_Number)
			{
				// With NumberDecimalPlaces set, the format is 0 and a point followed by that many
				// zeros, so 2 gives "0.00". Without it, the parsed double is returned unformatted.
				string format = userField.Definition.NumberDecimalPlaces != null
					? $"0.{"".PadRight(userField.Definition.NumberDecimalPlaces.Value, '0')}"
					: null;

				double typedValue = DataHelper.TryParseDefault<double>(stringValue);
				return format == null
					? (object)typedValue
					: new ValueWithFormat(typedValue, format);
			}

			if (valueType == PoleUzytkownikaTyp.cdnl2Typ_Bool)
			{
				return DataHelper.TryParseDefault<bool?>(stringValue);
			}

			if (valueType == PoleUzytkownikaTyp.cdnl2Typ_Object)
			{
				// Object fields return a display text looked up by the stored id.
				return GetObjectUserFieldValue(userField);
			}

			return stringValue?.ToString();
		}

		/// <summary>
		/// Resolves an object-type user field to text. The checks run in order: a list type known
		/// to VendoListManager, then an enumeration from the owner's dictionaries, then templates,
		/// then the general dictionaries.
		/// </summary>
		private string GetObjectUserFieldValue(UserFieldValue userField)
		{
			if (string.IsNullOrEmpty(userField.Value))
			{
				return null;
			}

			if (VendoListManager.GetListType(userField.Definition.EObjectDataType) != null)
			{
				// The asynchronous lookup is waited on synchronously, and only the first match's
				// DisplayName is used.
				var all = ListLookupManager.Lookup(userField.Definition.EObjectDataType, new List<object> { DataHelper.TryParseDefault<int>(userField.Value) }).GetAwaiter().GetResult();
				return all.FirstOrDefault()?.DisplayName;
			}

			if (userField.Definition.EObjectDataType == TypDanychRekordu.cdnWyliczenie)
			{
				// An enumeration value needs the owner data type to find its dictionary; without
				// it nothing is returned.
				if (userField.Definition.EOwnerDataType == null)
				{
					return null;
				}

				// Item2 of the owner's lookup holds the dictionaries. The one matching
				// DictionaryId is searched for the item whose Id equals the stored value.
				var dictionary =
					UserFieldsLookupManager.Get(userField.Definition.EOwnerDataType.Value)
						.Item2.FirstOrDefault(x => x.Id == userField.Definition.DictionaryId);
				return dictionary?.Items?.FirstOrDefault(x => x.Id == DataHelper.TryParseDefault<int>(userField.Value))?.Text;
			}

			if (userField.Definition.EObjectDataType == TypDanychRekordu.cdnSzablon)
			{
				return null;
			}

			// Any other object type is cast to DbDictionaryType, and the entry with the stored id
			// gives its Name. A missing dictionary or entry gives null.
			return DbDictionaries.GetDictionaryByType((DbDictionaryType)userField.Definition.EObjectDataType)?
				.FirstOrDefault(x => x.Id == DataHelper.TryParseDefault<int>(userField.Value))
				?.Name;
		}

		/// <summary>
		/// Returns the cached collection for the key, or builds it with collectionGetter from the
		/// key's id and stores it. The stored value is cast back with as, so reading a key with a
		/// list type other than the one stored returns null.
		/// </summary>
		private TList GetOrCacheCollectionForParent<TList, TListItemModel>((TypDanychRekordu Type, int id, TypDanychRekordu ListType) key, Func<int, TList> collectionGetter) where TList : class, IList<TListItemModel>
		{
			if (!m_collectionsCache.TryGetValue(key, out var list))
			{
				m_collectionsCache[key] = list = (IEnumerable)collectionGetter(key.id);
			}

			return list as TList;
		}

		/// <summary>
		/// A null id returns null without touching the cache or the repository; the optional links
		/// above rely on this.
		/// </summary>
		private TLogicEntity TryGetEntityDefault<TLogicEntity>(TypDanychRekordu type, int? id) where TLogicEntity : class, ILogicEntity
		{
			if (id == null)
			{
				return default;
			}

			return GetEntity<TLogicEntity>(type, (int)id);
		}

		/// <summary>
		/// The repository is chosen from TLogicEntity, while the cache key uses the type argument.
		/// Callers must pass the data type that matches the entity class for cached entries to be
		/// found again.
		/// </summary>
		private TLogicEntity GetEntity<TLogicEntity>(TypDanychRekordu type, int id) where TLogicEntity : class, ILogicEntity
		{
			if (m_entitiesCache.TryGetValue(type, id, out var entity))
			{
				return entity as TLogicEntity;
			}

			var logicEntity = UnitOfWork.Instance.GetRepositoryByEntity<TLogicEntity>().Get(id);
			// The loaded entity is stored as returned, so later lookups for the same key reuse it.
			m_entitiesCache[type, id] = logicEntity;
			return logicEntity;
		}
	}
}
