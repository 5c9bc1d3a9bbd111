/*
 * Opens record "cards" (modal views) for entities. A record kind or CLR type plus an id is loaded
 * from a repository behind a progress window and handed to ShowCardCore. ShowCardCore either
 * routes the entity to a custom presenter (attachment, chat conversation, object file) or builds
 * the view model mapped to its type, raises CardShowing and shows the dialog, whose OK result
 * returns the view model's model to the caller. The ShowCreate* helpers check module settings and
 * permissions, may first ask the operator to pick a kind in a select dialog, build a new entity
 * and pass it down the same path. Draft documents and draft positions are read from the offline
 * unit of work and shown with draft view models directly.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using ELMEVEX;
using ELMEVEX.UI;
using Allaren.API.DTO;
using Allaren.API.DTO.Magazyn;
using Allaren.API.DTO.Pracownicy.Uprawnienia;
using Allaren.Entities;
using TalteZa.Data;
using TalteZa.Data.Settings;
using TalteZa.Entities;
using TalteZa.Modules.ApplicationShortcuts.ViewModels;
using TalteZa.Modules.Articles.ViewModels;
using TalteZa.Modules.CashRegisters.Controllers;
using TalteZa.Modules.CashRegisters.ViewModels;
using TalteZa.Modules.CRM.ClientPeople.ViewModels;
using TalteZa.Modules.CRM.Clients.ViewModels;
using TalteZa.Modules.CRM.EmailAddresses;
using TalteZa.Modules.CRM.Events.Logic;
using TalteZa.Modules.CRM.Events.ViewModels;
using TalteZa.Modules.CRM.PhoneNumbers.ViewModels;
using TalteZa.Modules.CRM.Questionnaires.ViewModels;
using TalteZa.Modules.Documents.ViewModels;
using TalteZa.Modules.Media.Logic;
using TalteZa.Modules.Orders;
using TalteZa.Modules.Orders.ViewModels;
using TalteZa.Resources;
using TalteZa.UI.ViewModels;
using Allaren.Modules.Profiles;
using Allaren.UI;
using Allaren.UI.ViewModels;

namespace TalteZa.Modules.Documents.Logic
{
    public static class CardManager
	{
		/// <summary>
		/// Raised with a null sender just before a card dialog opens, from ShowCardCore and the
		/// draft methods. Type and Id are null when the entity is not an ILogicEntity. Any
		/// exception thrown while building the arguments or inside a handler is discarded, so a
		/// subscriber can never stop the dialog from opening.
		/// </summary>
		public static event EventHandler<CardShowingEventArgs> CardShowing;

		/// <summary>
		/// Used only by ShowCard(TypDanychRekordu, ...) to turn a record kind into the entity type
		/// to load; any kind missing here throws NotSupportedException. Types such as EmailAddress,
		/// PhoneNumber, Profile and ObjectStatus have view models but no entry here, so they can be
		/// opened only by type or by instance. The ApplicationShortcut key is a value cast to the
		/// enum rather than a named member.
		/// </summary>
		private static readonly Dictionary<TypDanychRekordu, Type> s_entitiesTypesToEntities =
					new Dictionary<TypDanychRekordu, Type>()
					{
						{ TypDanychRekordu.Dokument, typeof(Document) },
						{ TypDanychRekordu.DOKUMENT2, typeof(DocumentPosition) },
						{ TypDanychRekordu.KONTRAHENT, typeof(Client) },
						{ TypDanychRekordu.PRACOWNIK_KONTRAHENTA, typeof(ClientPerson) },
						{ TypDanychRekordu.ZDARZENIE, typeof(Event) },
						{ TypDanychRekordu.Zlecenie, typeof(Order) },
						{ TypDanychRekordu.TOWAR, typeof(Article) },
						{ TypDanychRekordu.POZYCJA_ZLECENIA, typeof(OrderPosition) },
						{ TypDanychRekordu.KONWERSACJA, typeof(Conversation) },
						{ (TypDanychRekordu)(-101), typeof(ApplicationShortcut) },
                        { TypDanychRekordu.ANKIETA, typeof(Questionnaire) },
                        { TypDanychRekordu.KASA, typeof(CashRegister) }
                    };

		/// <summary>
		/// The view model is created with Activator.CreateInstance and the entity as its only
		/// constructor argument, so each view model type needs a public constructor that accepts
		/// that entity. The lookup uses the entity's exact runtime type, so a type that is not
		/// listed here or in the custom presenters table throws KeyNotFoundException.
		/// </summary>
		private static readonly Dictionary<Type, Type> s_entitiesToViewModels = new Dictionary<Type, Type>
		{
			{ typeof(Document), typeof(DocumentVM) },
			{ typeof(DocumentPosition), typeof(DocumentPositionVM) },
			{ typeof(Client), typeof(ClientVM) },
			{ typeof(ClientPerson), typeof(ClientPersonVM) },
			{ typeof(EmailAddress) , typeof(EmailAddressVM) },
			{ typeof(PhoneNumber) , typeof(PhoneNumberVM) },
			{ typeof(Event), typeof(EventVM) },
			{ typeof(Order), typeof(OrderVM) },
			{ typeof(Article), typeof(ArticleVM) },
			{ typeof(Allaren.Logic.Profile), typeof(ProfileVM) },
			{ typeof(OrderPosition), typeof (OrderPositionVM) },
			{ typeof(ObjectStatus), typeof(ObjectStatuses.ViewModels.ObjectStatusVM) },
			{ typeof(ApplicationShortcut), typeof(ApplicationShortcutVM) },
            { typeof(Questionnaire), typeof(QuestionnaireVM) },
            { typeof(CashRegister), typeof(CashRegisterVM) }
		};

		/// <summary>
		/// Types whose card is not a view model dialog. ShowCardCore checks this table first, so an
		/// entry here takes precedence over s_entitiesToViewModels. Each presenter receives the
		/// entity and the caller's object-typed OK callback.
		/// </summary>
		private static readonly Dictionary<Type, Action<object, Action<object>>> s_customViewModelPresenters = new Dictionary<Type, Action<object, Action<object>>>
		{
			{ typeof(Attachment), (m, e) => ShowAttachmentCard((Attachment)m, e) },
			{ typeof(Conversation), (m ,e) => ShowChatConversationCard((Conversation)m, e) },
			{ typeof(ObjectFile), (m, e) => ShowObjectFileCard((ObjectFile)m, e) }
		};

		/// <summary>
		/// Otwiera widok rekordu.
		/// </summary>
		/// <typeparam name="TEntity">Rodzaj rekordu.</typeparam>
		/// <param name="id">Numer Rejestru.</param>
		/// <param name="onOk">Metoda wywoływana po zaakceptowaniu przez operatora.</param>
		public static void ShowCard<TEntity>(int? id, Action<TEntity> onOk = null)
			where TEntity : class
		{
			// Turns the typed callback into an object callback that casts its argument back to
			// TEntity. When onOk is null, no wrapper is created and null is passed down.
			ShowCard(typeof(TEntity), id,
				onOk != null ? (x) => onOk((TEntity)x) : (Action<object>)null);
		}

		/// <summary>
		/// Otwiera widok rekordu.
		/// </summary>
		/// <typeparam name="TEntity">Rodzaj rekordu.</typeparam>
		/// <param name="entity">Rekord.</param>
		/// <param name="onOk">Metoda wywoływana po zaakceptowaniu przez operatora.</param>
		public static void ShowCard<TEntity>(TEntity entity, Action<TEntity> onOk = null) where TEntity : class
		{
			// The entity is already in memory, so nothing is loaded; it goes straight to presenter
			// or view model selection. A null entity would fail on GetType there.
			ShowCardCore(entity, onOk != null ? (x) => onOk((TEntity)x) : (Action<object>)null);
		}

		/// <summary>
		/// Otwiera widok rekordu.
		/// </summary>
		/// <param name="recordType">Rodzaj rekordu.</param>
		/// <param name="recordId">Numer Rejestru.</param>
		/// <param name="onOk">Metoda wywoływana po zaakceptowaniu przez operatora.</param>
		public static void ShowCard(TypDanychRekordu recordType, int? recordId, Action<object> onOk = null)
		{
			// A missing id returns silently, without any message to the operator.
			if (!recordId.HasValue)
				return;

			// Unknown kinds come back as null instead of throwing a KeyNotFoundException, which
			// lets the next line raise a clearer exception.
			var type = s_entitiesTypesToEntities.TryGetValueDefault(recordType, null);
			if (type == null)
			{
				throw new NotSupportedException("Ten rodzaj obiektu ALLAREN nie jest wspierany.");
			}

			ShowCard(type, recordId, onOk);
		}

		/// <summary>
		/// Otwiera widok rekordu.
		/// </summary>
		/// <param name="tid">Typ i id rekordu.</param>
		/// <param name="onOk">Metoda wywoływana po zaakceptowaniu przez operatora.</param>
		public static void ShowCard(EntityTypeAndId tid, Action<object> onOk = null)
		{
			// An empty type and id pair is ignored, in the same way as a null id.
			if (tid.IsEmpty)
				return;

			ShowCard(tid.Type, tid.Id, onOk);
		}

		/// <summary>
		/// Otwiera widok rekordu.
		/// </summary>
		/// <param name="entityType">Typ rekordu.</param>
		/// <param name="entityId">Numer Rejestru.</param>
		/// <param name="onOk">Metoda wywoływana po zaakceptowaniu przez operatora.</param>
		private static void ShowCard(Type entityType, int? entityId, Action<object> onOk = null)
		{
			if (!entityId.HasValue)
				return;

			object entity = null;

			// The entity is captured by the closures: the first delegate loads it, and the second
			// runs once loading has finished and reads it. A null result is reported as no access
			// to the record. Load exceptions are replaced by a generic message, and their details
			// are not shown.
			AllarenUIManager.ShowProgressWindow(null, "Pobieranie rekordu ...",
				() =>
				{
					// The repository is resolved at run time from the CLR type, so every type in
					// s_entitiesTypesToEntities needs a repository registered in the unit of work.
					entity = UnitOfWork.Instance.GetRepositoryByEntity(entityType).Get(entityId);
				},
				() =>
				{
					if (entity != null)
						ShowCardCore(entity, onOk);
					else
						UIManager.ShowMessage(null, DataStateType.Error, "Brak dostępu do rekordu");
				},
				(e) =>
				{
					UIManager.ShowMessage(null, DataStateType.Error, "Nie udało się pobrać rekordu");
				}
				, false);
		}

		private static void ShowCardCore(object entity, Action<object> onOk = null)
		{
			var type = entity.GetType();

			// The match is on the exact runtime type, as in the view model table.
			Action<object, Action<object>> customPresenteer = s_customViewModelPresenters.TryGetValueDefault(type, null);
			if (customPresenteer != null)
			{
				customPresenteer(entity, onOk);
				return;
			}

			// Throws KeyNotFoundException when the type is in neither table.
			var item = (IEntityVM)Activator.CreateInstance(s_entitiesToViewModels[type], entity);

			// The dialog reports an IEntityVM, and the wrapper passes on its Model. If the dialog
			// reports null, the caller's onOk still runs, with null.
			Action<IEntityVM> theOk = null;
			if (onOk != null)
				theOk = (x) => onOk(x?.Model);

			try
			{
				var le = entity as ILogicEntity;

				// Copying the delegate to a local keeps the null check and the call on the same
				// handler list, even if the last subscriber detaches in between.
				var h = CardShowing;
				if (h != null)
				{
					var e = new CardShowingEventArgs()
					{
						Type = le?.GetDataType(),
						Id = le?.Id,
						Display = entity.ToString()
					};
					h(null, e);
				}
			}
			catch (Exception)
			{
			}

			// Shown only after the CardShowing notification, whether that succeeded or failed.
			AllarenUIManager.ShowDialog(item, null, theOk);
		}

		/// <summary>
		/// Otwiera widok zlecenia wg. rodzaju.
		/// </summary>
		/// <param name="type">Rodzaj zlecenia.</param>
		/// <param name="id">Numer rejestru.</param>
		/// <param name="onOk">Metoda wywoływana po zaakceptowaniu przez operatora.</param>
		public static void ShowOrderCard(EOrderType type, int? id, Action<Order> onOk = null)
		{
			if (!id.HasValue)
				return;

			// Loads by order type and id directly on the calling thread, with no progress window.
			// A missing order returns silently, unlike the generic path, which shows a message.
			var res = UnitOfWork.Instance.OrderRepository.Get(type, id);

			if (res == null)
				return;

			ShowCard(res, onOk);
		}

		internal static void ShowChatConversationCard(Conversation conversation, Action<object> onOk)
		{
			// The chat UI replaces the card, and onOk is never called on this path.
			TalteZa.Modules.Chat.ViewModels.ChatUIManager.Show(conversation);
		}

		internal static void ShowFileOpenError(Exception ex)
		{
			// Goes through UIManager.Post, so the error is shown through the UI manager even when
			// the caller is an async completion. The original exception is kept as the inner
			// exception.
			UIManager.Post(null, () =>
			{
				UIManager.ShowException(null, new Exception("Błąd podczas otwierania pliku.", ex));
			});
		}

		internal static void ShowAttachmentCard(Attachment attachment, Action<object> onOk)
		{
			// An attachment with a nonzero EType opens its owner record, using the owner's record
			// kind and id. Only EType 0 opens the attachment's own file content.
			if (attachment.EType != 0)
			{
				CardManager.ShowCard(attachment.EOwnerDataType, attachment.OwnerId, onOk);
				return;
			}

			// The content provider reads by id. A null Id becomes 0 through GetValueOrDefault.
			CardManager.ShowMediaFileCard(attachment, () => UnitOfWork.Instance.AttachmentRepository.GetContent(attachment.Id.GetValueOrDefault()), onOk);
		}

		internal static void ShowObjectFileCard(ObjectFile file, Action<object> onOk = null)
		{
			CardManager.ShowMediaFileCard(file, () => UnitOfWork.Instance.ObjectFileRepository.GetContent(file.Id.GetValueOrDefault()), onOk);
		}

		private static void ShowMediaFileCard(IMediaFileEntity file, Func<string> contentProvider, Action<object> onOk)
		{
			string content = null;

			AllarenUIManager.ShowProgressWindow(null, "Pobieranie zawartości ...", () =>
			{
				// Runs in the progress window's work delegate. Both arguments are evaluated before
				// the call, so the provider runs even when the entity already carries content;
				// DataHelper.FirstNotNullOrEmpty decides which value is used.
				content = DataHelper.FirstNotNullOrEmpty(file.Content, contentProvider?.Invoke());
			}, async () =>
			{
				try
				{
					// Whitespace-only content counts as empty and is reported as an empty file.
					if (string.IsNullOrWhiteSpace(content))
					{
						ShowFileOpenError(new Exception("Plik jest pusty"));
						return;
					}

					// The completion delegate is async, so exceptions from MediaManager.Open are
					// caught here. NotSupportedException is reported as an unsupported file
					// format, and anything else goes through ShowFileOpenError.
					await MediaManager.Open(file.Name, content);
				}
				catch (NotSupportedException ex)
				{
					UIManager.ShowException(null, new Exception("Nieobsługiwany format pliku", ex));
				}
				catch (Exception ex)
				{
					ShowFileOpenError(ex);
				}
			}, (ex) =>
			{
				// A failure while loading the content shows the same generic message as a failed
				// record load.
				UIManager.ShowMessage(null, DataStateType.Error, "Nie udało się pobrać rekordu");
			}, false);
		}

		/// <summary>
		/// Otwiera widok nowego towaru wg. rodzaju.
		/// </summary>
		/// <param name="kind">Rodzaj towaru.</param>
		/// <param name="onOk">Metoda wywoływana po zaakceptowaniu przez operatora.</param>
		public static void ShowCreateArticleCard(TowarRodzaj? kind = null, Action<Article> onOk = null)
		{
			// Checked before any dialog, so a disabled module throws even when a kind is passed
			// in.
			if (!TalteZa.Data.Settings.SettingsManager.Current.EnableArticles)
			{
				throw new Exception(Names.CardManager_ShowCreateArticleCard_Modul_towarow_jest_obecnie_wylaczony);
			}

			// Runs after the optional kind selection, so when the dialog is used its exceptions
			// are thrown from inside the dialog callback. The kind must be listed in
			// SupportedKindsForCreate, and the operator needs the Zarzadzanie permission.
			Action<TowarRodzaj> action = (selectedKind) =>
			{
				if ((TalteZa.Modules.Articles.ArticleHelper.SupportedKindsForCreate.All(x => x != selectedKind)))
				{
					throw new Exception(Names.CardManager_ShowCreateArticleCard_Ten_rodzaj_towarow_jest_obecnie_wylaczony);
				}

				if (!AllarenPermissionManager.HasPermission(UprawnienieTyp.Zarzadzanie))
					throw new Exception(TalteZa.Resources.Names.CardManager_ShowCreateArticleCard_Obecnie_nie_masz_uprawnien_do_tworzenia_tego_rodzaju_towarow);

				// A new, unsaved Article with only EKind set goes through the typed instance
				// overload.
				ShowCard(new Article()
				{
					EKind = selectedKind
				}, onOk);
			};

			// With no kind given, the operator picks one. Cancelling, or confirming with no
			// focused row, does nothing.
			if (!kind.HasValue)
			{
				AllarenUIManager.ShowSelectDialog<ArticleKindsForCreateVM>(new ArticleKindsForCreateVM(), (x) =>
				{
					if (x?.FocusedRow == null)
						return;
					action((TowarRodzaj)x.FocusedRow.Key);
				});
				return;
			}

			action(kind.Value);
		}

		/// <summary>
		/// Otwiera widok nowego dokumentu wg. rodzaju.
		/// </summary>
		/// <param name="kind">Rodzaj dokumentu.</param>
		/// <param name="clientId">Numer rejestru kontrahenta.</param>
		/// <param name="onOk">Metoda wywoływana po zaakceptowaniu przez operatora.</param>
		public static void ShowCreateDocumentCard(EDocumentKind? kind = null, int? clientId = null, int? eventId = null, int? orderId = null, bool isbuyer = true, Action<Document> onOk = null)
		{
			// Three checks in this order: the document page is available for the kind's group, the
			// kind is in the supported documents setting, and the operator has the add-documents
			// permission for that kind, passed as an int. The first two checks throw the same
			// message.
			Action<EDocumentKind> action = (selectedKind) =>
			{
				if (!DocumentsPageVM.PageAvailable(Document.GetDocumentKindGroup(selectedKind)))
					throw new Exception(TalteZa.Resources.Names.CardManager_ShowCreateDocumentCard_Ten_rodzaj_dokumentow_jest_obecnie_wylaczony);

				if (TalteZa.Data.Settings.SettingsManager.Current.SupportedDocuments.All(x => x != selectedKind))
					throw new Exception(TalteZa.Resources.Names.CardManager_ShowCreateDocumentCard_Ten_rodzaj_dokumentow_jest_obecnie_wylaczony);

				if (!AllarenPermissionManager.HasPermission(UprawnienieTyp.DODAWANIE_DOKUMENTOW, (int)selectedKind))
					throw new Exception(TalteZa.Resources.Names.CardManager_ShowCreateDocumentCard_Obecnie_nie_masz_uprawnien_do_tworzenia_tego_rodzaju_dokumentow);

				// The client, event and order ids and the isbuyer flag pass unchanged to
				// DocumentHelper.CreateDocument.
				ShowCard(DocumentHelper.CreateDocument(selectedKind, clientId, eventId, orderId, isbuyer), onOk);
			};

			if (!kind.HasValue)
			{
				AllarenUIManager.ShowSelectDialog<DocumentKindsVM>(new DocumentKindsVM(), (x) =>
				{
					if (x?.FocusedRow == null)
						return;
					action((EDocumentKind)x.FocusedRow.Key);
				});
				return;
			}

			action(kind.Value);
		}

		/// <summary>
		/// Otwiera widok z pozycją dokumentu roboczego.
		/// </summary>
		/// <param name="entity">Pozycja dokumentu.</param>
		/// <param name="onOk">Metoda wywoływana po zaakceptowaniu przez operatora.</param>
		public static void ShowCreateDocumentDraftPositionCard(DocumentPosition entity, Action<object> onOk = null)
		{
			// The draft view model is chosen explicitly rather than through
			// s_entitiesToViewModels, so a draft position does not get the regular
			// DocumentPositionVM. Apart from that, the steps mirror ShowCardCore.
			var item = (IEntityVM)Activator.CreateInstance(typeof(DocumentDraftPositionVM), entity);

			Action<IEntityVM> theOk = null;
			if (onOk != null)
				theOk = (x) => onOk(x?.Model);

			try
			{
				ILogicEntity le = entity;

				var h = CardShowing;
				if (h != null)
				{
					var e = new CardShowingEventArgs()
					{
						Type = le?.GetDataType(),
						Id = le?.Id,
						Display = entity.ToString()
					};
					h(null, e);
				}
			}
			catch (Exception)
			{
			}

			AllarenUIManager.ShowDialog(item, null, theOk);
		}

		/// <summary>
		/// Otwiera widok pozycji dokumentu roboczego o wskazanym rejestrze.
		/// </summary>
		/// <param name="id">Numer rejestru.</param>
		/// <param name="onOk">Metoda wywoływana po zaakceptowaniu przez operatora.</param>
		public static void ShowDocumentDraftPositionCard(int? id, Action<object> onOk = null)
		{
			// Reads from UnitOfWork.s_offline rather than Instance, on the calling thread. A null
			// id is passed to Get as is, and a missing record returns silently.
			DocumentPosition res = UnitOfWork.s_offline.DocumentPositionRepository.Get(id);

			if (res == null)
				return;

			var item = (IEntityVM)Activator.CreateInstance(typeof(DocumentDraftPositionVM), res);

			Action<IEntityVM> theOk = null;
			if (onOk != null)
				theOk = (x) => onOk(x?.Model);

			try
			{
				ILogicEntity le = res;

				var h = CardShowing;
				if (h != null)
				{
					var e = new CardShowingEventArgs()
					{
						Type = le?.GetDataType(),
						Id = le?.Id,
						Display = res.ToString()
					};
					h(null, e);
				}
			}
			catch (Exception)
			{
			}

			AllarenUIManager.ShowDialog(item, null, theOk);
		}

		/// <summary>
		/// Otwiera widok dokumentu roboczego o wskazanym rejestrze.
		/// </summary>
		/// <param name="id">Numer rejestru.</param>
		/// <param name="onOk">Metoda wywoływana po zaakceptowaniu przez operatora.</param>
		public static void ShowDocumentDraftCard(int? id, Action<object> onOk = null)
		{
			// Same pattern as ShowDocumentDraftPositionCard, using the offline document repository
			// and DocumentDraftVM.
			Document res = UnitOfWork.s_offline.DocumentRepository.Get(id);

			if (res == null)
				return;

			var item = (IEntityVM)Activator.CreateInstance(typeof(DocumentDraftVM), res);

			Action<IEntityVM> theOk = null;
			if (onOk != null)
				theOk = (x) => onOk(x?.Model);

			try
			{
				ILogicEntity le = res;

				var h = CardShowing;
				if (h != null)
				{
					var e = new CardShowingEventArgs()
					{
						Type = le?.GetDataType(),
						Id = le?.Id,
						Display = res.ToString()
					};
					h(null, e);
				}
			}
			catch (Exception)
			{
			}

			AllarenUIManager.ShowDialog(item, null, theOk);
		}

		/// <summary>
		/// Otwiera widok nowego dokumentu roboczego.
		/// </summary>
		/// <param name="onOk">Metoda wywoływana po zaakceptowaniu przez operatora.</param>
		public static void ShowCreateDocumentDraftCard(Action<object> onOk = null)
		{
			// Creates a Draft document with no client, event or order and isbuyer true. It skips
			// the page, setting and permission checks of ShowCreateDocumentCard. A null result
			// returns without a message.
			var doc = DocumentHelper.CreateDocument(EDocumentKind.Draft, null, null, null, true);
			if (doc == null)
				return;

			var item = (IEntityVM)Activator.CreateInstance(typeof(DocumentDraftVM), doc);

			Action<IEntityVM> theOk = null;
			if (onOk != null)
				theOk = (x) => onOk(x?.Model);

			try
			{
				ILogicEntity le = doc;

				var h = CardShowing;
				if (h != null)
				{
					var e = new CardShowingEventArgs()
					{
						Type = le?.GetDataType(),
						Id = le?.Id,
						Display = doc.ToString()
					};
					h(null, e);
				}
			}
			catch (Exception)
			{ 
			}

			AllarenUIManager.ShowDialog(item, null, theOk);
		}

		/// <summary>
		/// Otwiera widok nowego zdarzenia.
		/// </summary>
		/// <param name="kindId">Rodzaj zdarzenia.</param>
		/// <param name="onOk">Metoda wywoływana po zaakceptowaniu przez operatora.</param>
		/// <summary>Opens the view of a new event in the given period (a scheduler's marked slot); the scheduler is read again after it is saved.</summary>
		public static FenraNix.UI.IUICommandResult ShowCreateEventCardCommand(Allaren.UI.ViewModels.ListSchedulerBaseVM sender, DateTimeInterval interval)
		{
			ShowCreateEventCard(startDate: interval.Start, endDate: interval.End, onOk: x => sender.Refresh());
			return null;
		}

		public static void ShowCreateEventCard(int? kindId = null, int? clientId = null,
			DateTime? startDate = null, DateTime? endDate = null, int? orderId = null, bool commisioned = false, Action<Event> onOk = null)
		{
			// Only when both dates are missing, both are set to the next full hour: at 14:35 both
			// become 15:00 today, and at 23:20 the hour is 24, so the date moves to the next day
			// at 00:00. The DateTime kind of d is kept. If either date is given, both pass through
			// unchanged.
			if (!startDate.HasValue && !endDate.HasValue)
			{
				var d = DateTime.Now;
				var hour = d.Date == DateTime.Now.Date ? d.Hour + 1 : 8;
				if (hour == 24)
				{
					d = d.AddDays(1);
					hour = 0;
				}

				startDate = endDate = new DateTime(d.Year, d.Month, d.Day, hour, 0, 0, d.Kind);
			}

			if (!TalteZa.Data.Settings.SettingsManager.Current.EnableEvents)
			{
				throw new Exception(TalteZa.Resources.Names.CardManager_ShowCreateEventCard_Modul_zdarzen_jest_obecnie_wylaczony);
			}

			// There are up to three stages: kind selection (when kindId is null), owner employee
			// selection (when commisioned is true), and then the checks and creation in
			// showCardAction.
			Action<int> action = (selectedKind) =>
			{
				Action<int?> showCardAction = (int? ownerEmployeeId) =>
				{
					// The settings and permission checks run inside showCardAction, so they come
					// after both selection dialogs.
					if (TalteZa.Data.Settings.SettingsManager.Current.SupportedEvents.All(x => x != selectedKind))
					{
						throw new Exception(TalteZa.Resources.Names.CardManager_ShowCreateEventCard_Ten_rodzaj_zdarzen_jest_obecnie_wylaczony);
					}

					if (!AllarenPermissionManager.HasPermission(UprawnienieTyp.DODAWANIE_ZDARZEN, selectedKind))
					{
						throw new Exception(TalteZa.Resources.Names.CardManager_ShowCreateEventCard_Obecnie_nie_masz_uprawnien_do_tworzenia_tego_rodzaju_zdarzen);
					}

					var entity = EventManager.CreateNew(selectedKind, clientId, startDate, endDate, orderId, ownerEmployeeId);

					// When offline, or when the event kind does not create a case along with the
					// event, the unsaved entity is shown directly. Otherwise the event is upserted
					// and then read back by id, so the card shows the stored record rather than
					// the local instance.
					if (!AppContext.IsOnline || !DbDictionaries.GetEventKind(entity.KindId).CreateCaseWithCreatingEvent)
					{
						ShowCard(entity, onOk);
						return;
					}

					AllarenUIManager.ShowProgressWindow(null, "Pobieranie rekordu ...",
						() =>
						{
							UnitOfWork.Instance.GetRepositoryByEntity<Event>().Upsert(entity);
							entity = UnitOfWork.Instance.GetRepositoryByEntity<Event>().Get(entity.Id);
						},
						() =>
						{
							ShowCard(entity, onOk);
						},
						(e) =>
						{
							UIManager.ShowMessage(null, DataStateType.Error, "Nie udało się utworzyć zdarzenia");
						}
						, false);
				};

				// Unlike the other select dialogs here, cancelling the employee selection still
				// opens the card; the owner id is then null.
				if (!commisioned)
				{
					showCardAction(null);
				}
				else
				{
					AllarenUIManager.ShowSelectDialog<EmployeesVM>(new EmployeesVM(true), (x) =>
					{
						showCardAction(x?.FocusedRow?.Key as int?);
					});
				}
			};

			if (!kindId.HasValue)
			{
				// The selected row's key is cast to int as the event kind id.
				AllarenUIManager.ShowSelectDialog<EventKindsVM>(new EventKindsVM(), (x) =>
				{
					if (x?.FocusedRow == null)
						return;
					action((int)x.FocusedRow.Key);
				});
				return;
			}

			action(kindId.Value);
		}

		/// <summary>
		/// Otwiera widok nowego zlecenia wg. rodzaju.
		/// </summary>
		/// <param name="type">Rodzaj zlecenia.</param>
		/// <param name="clientId">Numer rejestru kontrahenta.</param>
		/// <param name="onOk">Metoda wywoływana po zaakceptowaniu przez operatora.</param>
		public static void ShowCreateOrderCard(EOrderType? type = null, int? clientId = null, Action<Order> onOk = null)
		{
			// Module check first, then kind selection, then the supported-kind and per-kind
			// permission checks, the same shape as the document and event helpers.
			if (!TalteZa.Data.Settings.SettingsManager.Current.EnableOrders)
			{
				throw new Exception(TalteZa.Resources.Names.CardManager_ShowCreateOrderCard_Modul_zlecen_jest_obecnie_wylaczony);
			}

			Action<EOrderType> action = (selectedKind) =>
			{
				if (TalteZa.Data.Settings.SettingsManager.Current.SupportedOrders.All(x => x != selectedKind))
				{
					throw new Exception(TalteZa.Resources.Names.CardManager_ShowCreateOrderCard_Ten_rodzaj_zlecen_jest_obecnie_wylaczony);
				}

				if (!AllarenPermissionManager.HasPermission(UprawnienieTyp.DODAWANIE_ZLECEN, (int)selectedKind))
					throw new Exception(TalteZa.Resources.Names.CardManager_ShowCreateOrderCard_Obecnie_nie_masz_uprawnien_do_tworzenia_tego_rodzaju_zlecen);

				// OrderManager.CreateNew builds the unsaved order, which is shown through the
				// typed instance overload.
				ShowCard(OrderManager.CreateNew(selectedKind, clientId), onOk);
			};

			if (!type.HasValue)
			{
				AllarenUIManager.ShowSelectDialog<OrderKindsVM>(new OrderKindsVM(), (x) =>
				{
					if (x?.FocusedRow == null)
						return;
					action((EOrderType)x.FocusedRow.Key);
				});
				return;
			}

			action(type.Value);
		}

		/// <summary>
		/// A Uri is used as given, with duplicate checking and the custom name. A context that is
		/// not an IViewWithAddress, or has an empty address, is ignored. A view that is not an
		/// entity view model skips the duplicate check. An entity view model is checked for
		/// duplicates, and its name falls back to the context's ToString.
		/// </summary>
		public static void ShowCreateApplicationShortcutCard(object context, string customDisplayName = null, Action<ApplicationShortcut> onOk = null)
		{
			if (context is Uri u)
			{
				ShowCreateApplicationShortcutCard(u, true, customDisplayName, onOk);
				return;
			}

			if (!(context is IViewWithAddress vwa) || string.IsNullOrEmpty(vwa.Address))
				return;

			if (!(context is IEntityVM))
			{
				// new Uri throws UriFormatException when the address is not a valid absolute URI.
				ShowCreateApplicationShortcutCard(new Uri(vwa.Address), false, customDisplayName, onOk);
				return;
			}

			ShowCreateApplicationShortcutCard(new Uri(vwa.Address), true, DataHelper.FirstNotNullOrEmpty(customDisplayName, context.ToString()), onOk);
		}

		private static void ShowCreateApplicationShortcutCard(Uri address, bool checkForDuplicates, string displayName = null, Action<ApplicationShortcut> onOk = null)
		{
			// Without checking, a new shortcut with the given address and name opens immediately.
			if (!checkForDuplicates)
			{
				ShowCard(new ApplicationShortcut()
				{
					Address = address.ToString(),
					Name = displayName
				}, onOk);
				return;
			}

			ApplicationShortcut alreadyExistingEntity = null;

			// The lookup by address string runs in the work delegate. The completion is async
			// because it may wait for a confirmation.
			AllarenUIManager.ShowProgressWindow(null, "",
				() => alreadyExistingEntity = UnitOfWork.Instance.ApplicationShortcutRepository.GetByAddress(address.ToString()),
				async () =>
				{
					try
					{
						if (alreadyExistingEntity == null)
						{
							var shortcut = new ApplicationShortcut();
							shortcut.Address = address.ToString();
							shortcut.Name = DataHelper.FirstNotNullOrEmpty(displayName);

							ShowCard(shortcut, onOk);
						}
						else
						{
							// The prompt names the existing shortcut, with its group when it has
							// one: group "Sales" and name "Q1" give "Sales/Q1". Answering yes
							// opens the existing shortcut for editing; answering no does nothing.
							if (await AllarenUIManager.ShowConfirmation(
								string.Format(Names.CardManager_ShowCreateApplicationShortcutCard_Widok_jest_juz_dodany_do_ulubiononych_0_, alreadyExistingEntity.GroupId.HasValue ? alreadyExistingEntity.GroupName + "/" + alreadyExistingEntity.Name : alreadyExistingEntity.Name),
								Names.CardManager_ShowCreateApplicationShortcutCard_Czy_edytowac))
							{
								ShowCard(alreadyExistingEntity, onOk);
							}
						}
					}
					catch (Exception ex)
					{
						// Exceptions in the async completion are reported here instead of escaping
						// the lambda.
						AllarenUIManager.TryShowException(null, ex);
					}
				}, null, false);
		}

		public static void ShowCreateClientPersonCard(int clientId, Action<ClientPerson> onOk = null)
		{
			// A new, active contact person is linked to the given client. No module or permission
			// check is done here.
			var p = new ClientPerson()
			{
				DefaultClientId = clientId,
				IsActive = true,
			};
			ShowCard(p, onOk);
		}

		public static void ShowCreateClientCard(Action<Client> onOk = null)
		{
			// Module check first, then the permission to change the client records; both throw
			// before any dialog opens.
			if (!TalteZa.Data.Settings.SettingsManager.Current.EnableClients)
			{
				throw new Exception(TalteZa.Resources.Names.CardManager_ShowCreateClientCard_Modul_klientow_jest_obecnie_wylaczony);
			}

			if (!AllarenPermissionManager.HasPermission(UprawnienieTyp.ZMIENIANIE_KARTOTEKI_KRD))
				throw new Exception(TalteZa.Resources.Names.CardManager_ShowCreateClientCard_Obecnie_nie_masz_uprawnien_do_tworzenia_klientow);

			ShowCard(new Client(), onOk);
		}

		/// <summary>
		/// Otwiera widok kasy fiskalnej.
		/// </summary>
		/// <param name="type">Rodzaj operacji kasowej.</param>
		/// <param name="registryId">Numer rejestru.</param>
		/// <param name="onOk">Metoda wywoływana po zaakceptowaniu przez operatora.</param>
		public static void ShowCreateCashRegisterCard(eCashRegisterType type, int? registryId, Action<CashRegister> onOk = null)
		{
			// AllarenUserID.Value throws InvalidOperationException when the profile has no user
			// id. If no currency has the code "PLN", FirstOrDefault returns null and reading .Id
			// throws NullReferenceException.
			var register = new CashRegister()
			{
				CreatorId = Allaren.Logic.ProfileManager.Instance.Profile.AllarenUserID.Value,
				EType = type,
				EntryDate = DateTime.Now,
                CurrencyID = DbDictionaries.GetCurrencies().FirstOrDefault(x => x.Code == "PLN").Id
            };

			// Registry precedence: the explicit argument first, then the default cash register
			// setting; with neither, RegistryId keeps its default value.
			if (registryId.HasValue)
			{
				register.RegistryId = registryId.Value;
			}
			else if (SettingsManager.Current.DefaultCashRegister.HasValue)
			{
				register.RegistryId = SettingsManager.Current.DefaultCashRegister.Value;
			}

			ShowCard(register, onOk);
		}
    }
}
