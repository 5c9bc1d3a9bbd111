/*
 * Moves data in both directions between the local store and the Vendo API. Local changes are
 * pushed one entity at a time, and dictionaries, articles, clients, documents, events and payments
 * are pulled into the offline repositories. CreateSynchronizePlan sets up the bulk steps in a
 * fixed order. Most steps first send pending local records through SynchronizeEntities, which
 * hands each record to a per-type method built on VendoSynchronizeHelper.SynchronizeEntity, and
 * then read server data through ReadApiListSimple, ReadApiListComplex or ReadApiArray. A negative
 * id is treated as local-only, so any record it points to is sent first and the returned id is
 * written back. Two static values are shared: SynchronizationInProgress and s_isCompleteMode,
 * which SetSynchronizationMode reads to choose a full or an incremental read.
 */
using Zalledor.Internal.Enums;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Threading;
using ELMEVEX;
using FenraNix.UI.Threading;
using Vendo.API.Controllers.VendoUser.CRM;
using Vendo.API.DTO;
using Vendo.API.DTO.CRM;
using Vendo.API.DTO.Dokumenty;
using Vendo.API.DTO.Magazyn;
using Vendo.API.DTO.Media;
using Vendo.API.DTO.Platnosci;
using Vendo.API.DTO.Pracownicy;
using Vendo.API.DTO.Pracownicy.Czasozliczarka;
using Vendo.API.DTO.Pracownicy.Uprawnienia;
using Vendo.API.DTO.Program.Firmy;
using Vendo.API.DTO.Program.TalteZa;
using Vendo.API.DTO.Statusy;
using Allaren.Data;
using TalteZa.Data.Repositories;
using TalteZa.Data.Repositories.Articles;
using TalteZa.Data.Repositories.CashRegisters;
using TalteZa.Data.Repositories.CRM;
using TalteZa.Data.Repositories.Media;
using TalteZa.Data.Repositories.MobilePrintTemplates;
using TalteZa.Data.Repositories.Statuses;
using TalteZa.Data.Settings;
using TalteZa.Entities;
using TalteZa.Modules;
using Allaren.UI;
using Allaren.Logic;

namespace TalteZa.Data.Integration
{
    public static class VendoSynchronizer
    {
        /// <summary>
        /// Becomes true when the plan first reports progress and false in its Completed handler, so
        /// it stays false for a plan that has been created but not started.
        /// </summary>
        public static bool SynchronizationInProgress { get; private set; }

        /// <summary>
        /// Written by every call to CreateSynchronizePlan and read by SetSynchronizationMode while
        /// the steps run. Because it is static, creating a second plan before the first finishes
        /// changes the mode the first plan uses from then on.
        /// </summary>
        private static bool s_isCompleteMode;

        /// <summary>
        /// Builds the plan but runs nothing. The steps are delegates that run later in the order
        /// they are added, each receiving a progress callback and a cancellation token. The
        /// Completed handler turns the outcome into profile and cache updates.
        /// </summary>
        public static ExecutionPlan CreateSynchronizePlan(bool isCompleteMode = true)
        {
            s_isCompleteMode = isCompleteMode;

            // Taken before any step runs. On success it is saved as the profile's
            // SynchronizeDateTime, and SetSynchronizationMode sends it as the last synchronization
            // time in later incremental runs. The saved value is therefore the start of this run,
            // not its end.
            var currentDateTime = DateTime.Now;

            var ep = new ExecutionPlan("Synchronizacja");
            // Declared as null first so the lambda can refer to its own delegate and unsubscribe.
            // It therefore sets the flag only on the first progress report, not on every one.
            EventHandler<ProgressChangedEventArgs> handler = null;
            handler = new EventHandler<ProgressChangedEventArgs>((s, e) =>
            {
                SynchronizationInProgress = true;
                ep.ProgressChanged -= handler;
            });
            ep.ProgressChanged += handler;

            // Settings go first because this step sets SettingsManager.Current and the profile's
            // Vendo user and company data, which later steps read. One example is
            // ForeignOrdersSynchronizationDefaultStatus inside SynchronizeDocument.
            ep.Steps.Add("Ustawienia", SynchronizeSettings);

            // Dictionaries come before articles and documents so that warehouses, units, statuses
            // and kinds are already stored when records that refer to them arrive.
            ep.Steps.Add("Słowniki", SynchronizeDictionaries);

            // Articles are read before the next four steps because alternative units,
            // characteristics, prices and stock states all build their queries from the article
            // ids already stored locally. Each of those steps does nothing when no articles are
            // stored.
            ep.Steps.Add("Towary", SynchronizeArticles);
            ep.Steps.Add("Jednostki alternatywne", SynchronizeArticleAlternativeUnitStates);
            ep.Steps.Add("Charakterystki klienta", ArticleCharacteristicRepository);
            ep.Steps.Add("Ceny", SynchronizePrices);
            ep.Steps.Add("Stany magazynowe", SynchronizeArticleStates);

            // Clients come before client people, because SynchronizeClientPeople queries by the
            // stored client ids. SynchronizeMarketingCampaignMember also queries by stored client
            // ids.
            ep.Steps.Add("Klienci", SynchronizeClients);
            ep.Steps.Add("Ludzie klienta", SynchronizeClientPeople);
            ep.Steps.Add("Ceny indywidualne", SynchronizeIndividualPrices);

            ep.Steps.Add("Limity towarów akcji marketinowej", SynchronizeMarketingCampaignArticleLimits);
            ep.Steps.Add("Uczestnicy akcji marketingowej", SynchronizeMarketingCampaignMember);

            // The document, event, work and location steps run before the attachment and file
            // steps. Sending a document or an event also sends the files, attachments, works and
            // locations tied to its local id. Whatever is still pending afterwards is handled by
            // the dedicated steps further down.
            ep.Steps.Add("Dokumenty", SynchronizeDocuments);
            ep.Steps.Add("Zdarzenia", SynchronizeEvents);
            ep.Steps.Add("Prace", SynchronizeWorks);
            ep.Steps.Add("Lokalizacje", SynchronizeLocations);
            ep.Steps.Add("Sprawy", SynchronizeCases);

            ep.Steps.Add("Załączniki", SynchronizeAttachments);
            ep.Steps.Add("Pliki obiektów", SynchronizeObjectFiles);
            ep.Steps.Add("Szablony mobilnych wydruków", SynchronizeMobilePrintTemplates);

            // Payments run last. Payments tied to a local document were already sent while that
            // document was created, so this step mostly refreshes stored payments from the server.
            ep.Steps.Add("Kasa", SynchronizeCashRegister);
            // Runs on every outcome. The flag and both caches are always reset, but the timestamp
            // is saved only when the status is Success, so a failed or cancelled run keeps the
            // previous time for the next incremental read.
            ep.Completed += (s, e) =>
            {
                SynchronizationInProgress = false;

                if (ep.Status == ExecutionStatus.Success)
                {
                    // The profile is stored with CentralUnitOfWork rather than
                    // UnitOfWork.Instance, the same way SynchronizeSettings saves it.
                    var profile = ProfileManager.Instance.Profile;

                    profile.SynchronizeDateTime = currentDateTime;
                    CentralUnitOfWork.ProfileRepository.Upsert(profile);
                }

                DbDictionaries.ClearCache();

                ListLookupManager.ClearCache();
            };

            return ep;
        }

        /// <summary>
        /// Routes an entity to its per-type method by its runtime type and returns that method's
        /// result, which may be null or the unchanged input if the record could not be sent yet. It
        /// is also called recursively by the attachment, file, work, location and event-reference
        /// paths to send whatever object they point to. A null entity matches no case and ends in
        /// NotSupportedException.
        /// </summary>
        public static ILogicEntity SynchronizeEntity(ILogicEntity entity, CancellationToken cancellationToken)
        {
            switch (entity)
            {
                case Entities.Client client:
                    return SynchronizeClient(client, cancellationToken);
                case Entities.ClientPerson person:
                    return SynchronizeClientPerson(person, cancellationToken);
                case Entities.PhoneNumber phoneNumber:
                    return SynchronizePhoneNumber(phoneNumber, cancellationToken);
                case Entities.EmailAddress emailAddress:
                    return SynchronizeEmailAddress(emailAddress, cancellationToken);
                case Entities.Event @event:
                    return SynchronizeEvent(@event, cancellationToken);
                case Entities.Document document:
                    return SynchronizeDocument(document, cancellationToken);
                case Entities.Article article:
                    return SynchronizeArticle(article, cancellationToken);
                case Entities.Attachment attachment:
                    return SynchronizeAttachment(attachment, cancellationToken);
                case Entities.ObjectFile objectFile:
                    return SynchronizeObjectFile(objectFile, cancellationToken);
                case Entities.CashRegister cashRegister:
                    return SynchronizeCashRegister(cashRegister, token: cancellationToken);
                case Entities.Work work:
                    return SynchronizeWork(work, cancellationToken);
                case Entities.GpsHistory gpsHistory:
                    return SynchronizeLocation(gpsHistory, cancellationToken);
                default:
                    throw new NotSupportedException($"Synchronization entity of type {entity?.GetType()} is not supported");
            }
        }

        /// <summary>
        /// Convenience overload for callers that need only the failed ids and not the list of local
        /// changes that was processed.
        /// </summary>
        private static int[] SynchronizeEntities<TEntity>(CancellationToken? cancellationToken) where TEntity : class, ILogicEntity, new()
        {
            return SynchronizeEntities<TEntity>(out IList<TEntity> _, cancellationToken: cancellationToken);
        }

        /// <summary>
        /// Reads the pending local records of one type and sends each through SynchronizeEntity. It
        /// returns the ids of the records whose send threw, so callers can protect or handle them.
        /// The out parameter returns the full list read, sent or not. Cancellation is checked
        /// before each record and stops the loop without an error, leaving the rest unsent.
        /// </summary>
        private static int[] SynchronizeEntities<TEntity>(out IList<TEntity> localChanges, bool deleteFromOffline = false, CancellationToken? cancellationToken = null) where TEntity : class, ILogicEntity, new()
        {
            var changes = VendoSynchronizeHelper.ReadLocalChanges<TEntity>();
            var ids = new List<int>();
            foreach (var change in changes)
            {   
                try
                {
                    if (cancellationToken?.IsCancellationRequested == true)
                    {
                        break;
                    }

                    // The returned entity is not used here. Any id or link changes are persisted
                    // by the per-type method itself.
                    SynchronizeEntity(change, cancellationToken ?? CancellationToken.None);

                    // With deleteFromOffline set, a record that was sent without throwing is
                    // removed from the local repository, but only when UnitOfWork is offline. In
                    // online mode, continue skips the delete.
                    if (deleteFromOffline)
                    {
                        var repository = UnitOfWork.Instance.GetRepositoryByEntity<TEntity>();

                        if (UnitOfWork.Instance.IsOnline)
                        {
                            continue;
                        }

                        repository.Delete(change);
                    }
                }
                catch (Exception) // don't kill it if some error occurs
                {
                    // A failure is recorded by id and the loop goes on. One bad record does not
                    // stop the others; callers such as SynchronizeDocuments use these ids to
                    // decide what to keep.
                    ids.Add(change.Id.Value);
                }
            }

            localChanges = changes;

            return ids.ToArray();
        }

        /// <summary>
        /// Sends changes to an existing client with Aktualizuj and reads the client back with a
        /// list query by its id. No Dodaj delegate is supplied. The last callback receives the
        /// server DTO and rebuilds the client's stored phone numbers and email addresses from it.
        /// </summary>
        private static Entities.Client SynchronizeClient(Entities.Client entity, CancellationToken token)
        {
            return VendoSynchronizeHelper.SynchronizeEntity(entity,
                VendoMapper.ReadClient,
                id => ProfileManager.Instance.Api.VendoUserContext.CRMKlienci.Lista(VendoQueryHelper.GetClientOfflineQuery(id), cancellationToken: token),
                null,
                (x, requestId) => ProfileManager.Instance.Api.VendoUserContext.CRMKlienci.Aktualizuj(VendoMapper.UpdateClient(x), requestId, cancellationToken: token),
                null,
                x =>
                {
                    // This early return also skips the email refresh below, so without an offline
                    // phone repository the email addresses are not refreshed either.
                    if (!(UnitOfWork.Instance.PhoneNumberRepository is PhoneNumberOfflineRepository phoneNumberRepository))
                    {
                        return;
                    }

                    // Delete first, then insert, so the local set matches the server exactly. For
                    // example, three stored phones and one returned phone leave one phone, and an
                    // empty or null Telefony leaves none.
                    phoneNumberRepository.DeleteByConnectedObjectType(TypDanychRekordu.Client, new[] { x.ID });

                    // Count() enumerates the lazy Select once and Upsert enumerates it again, so
                    // ReadPhoneNumber runs twice for each number.
                    var phoneNumbers = x.Telefony?.Select(VendoMapper.ReadPhoneNumber);

                    if (phoneNumbers != null && phoneNumbers.Count() > 0)
                    {
                        phoneNumberRepository.Upsert(phoneNumbers);
                    }

                    if (!(UnitOfWork.Instance.EmailAddressRepository is EmailAddressOfflineRepository emailAddressRepository))
                    {
                        return;
                    }

                    emailAddressRepository.DeleteByConnectedObjectType(TypDanychRekordu.Client, new[] { x.ID });

                    var emailAddresses = x.AdresyEmail?.Select(VendoMapper.ReadEmailAddress);

                    if (emailAddresses != null && emailAddresses.Count() > 0)
                    {
                        emailAddressRepository.Upsert(emailAddresses);
                    }
                },
                false);
        }

        /// <summary>
        /// Client people are only read back here; neither Dodaj nor Aktualizuj is supplied. The
        /// callback stores the person's connections, phones and emails from the returned DTO.
        /// </summary>
        private static Entities.ClientPerson SynchronizeClientPerson(Entities.ClientPerson entity, CancellationToken token)
        {
            return VendoSynchronizeHelper.SynchronizeEntity(entity,
                VendoMapper.ReadClientPerson,
                id => ProfileManager.Instance.Api.VendoUserContext.CRMOsobyKlienta.Lista(VendoQueryHelper.GetClientPersonOfflineQuery(id), cancellationToken: token),
                null,
                null,
                null,
                x =>
                {
                    // Connections are upserted without deleting old ones first. A connection
                    // removed on the server stays stored locally until something else deletes it.
                    if (x.Powiazania != null && x.Powiazania.Any())
                    {
                        var repository = UnitOfWork.Instance.ClientPersonConnectionRepository;

                        var connections = x.Powiazania?.Select(VendoMapper.ReadClientPersonConnection);

                        repository.Upsert(connections);
                    }

                    // Unlike the client path, the phones are replaced only when the server returns
                    // at least one. An empty list leaves the stored phones untouched.
                    if (x.Telefony != null && x.Telefony.Any())
                    {
                        // Returning here also skips the email block below.
                        if (!(UnitOfWork.Instance.PhoneNumberRepository is PhoneNumberOfflineRepository phoneNumberRepository))
                        {
                            return;
                        }

                        phoneNumberRepository.DeleteByConnectedObjectType(TypDanychRekordu.PersonContact, new[] { x.ID });

                        phoneNumberRepository.Upsert(x.Telefony?.Select(VendoMapper.ReadPhoneNumber));
                    }

                    if (x.Emaile != null && x.Emaile.Any())
                    {
                        if (UnitOfWork.Instance.EmailAddressRepository is EmailAddressOfflineRepository emailAddressRepository)
                        {
                            emailAddressRepository.DeleteByConnectedObjectType(TypDanychRekordu.PersonContact, new[] { x.ID });

                            emailAddressRepository.Upsert(x.Emaile?.Select(VendoMapper.ReadEmailAddress));
                        }
                    }
                },
                false);
        }

        /// <summary>
        /// Phone numbers support both creation and update, and are read back with a card query by
        /// id. There are no callbacks before or after the send.
        /// </summary>
        private static Entities.PhoneNumber SynchronizePhoneNumber(Entities.PhoneNumber entity, CancellationToken token)
        {
            return VendoSynchronizeHelper.SynchronizeEntity(entity,
                VendoMapper.ReadPhoneNumber,
                id => ProfileManager.Instance.Api.VendoUserContext.CRMTelefony.Lista(VendoQueryHelper.GetPhoneNumberCardQuery(id), cancellationToken: token),
                (x, requestId) => ProfileManager.Instance.Api.VendoUserContext.CRMTelefony.Dodaj(VendoMapper.CreatePhoneNumber(x), requestId, cancellationToken: token),
                (x, requestId) => ProfileManager.Instance.Api.VendoUserContext.CRMTelefony.Aktualizuj(VendoMapper.UpdatePhoneNumber(x), requestId, cancellationToken: token),
                null,
                null,
                false);
        }

        /// <summary>
        /// Same shape as the phone number path, using the email address endpoints and mappers.
        /// </summary>
        private static Entities.EmailAddress SynchronizeEmailAddress(Entities.EmailAddress entity, CancellationToken token)
        {
            return VendoSynchronizeHelper.SynchronizeEntity(entity,
                VendoMapper.ReadEmailAddress,
                id => ProfileManager.Instance.Api.VendoUserContext.CRMAdresyEmail.Lista(VendoQueryHelper.GetEmailAddressCardQuery(id), cancellationToken: token),
                (x, requestId) => ProfileManager.Instance.Api.VendoUserContext.CRMAdresyEmail.Dodaj(VendoMapper.CreateEmailAddress(x), requestId, cancellationToken: token),
                (x, requestId) => ProfileManager.Instance.Api.VendoUserContext.CRMAdresyEmail.Aktualizuj(VendoMapper.UpdateEmailAddress(x), requestId, cancellationToken: token),
                null,
                null,
                false);
        }

        /// <summary>
        /// These three API calls take no cancellation token, unlike most calls in the other
        /// per-type methods. Cancellation only takes effect between records.
        /// </summary>
        private static Entities.Event SynchronizeEvent(Entities.Event entity, CancellationToken token)
        {
            return VendoSynchronizeHelper.SynchronizeEntity(entity,
                x => VendoMapper.ReadEvent(x),
                id => ProfileManager.Instance.Api.VendoUserContext.CRMZdarzenia.Lista(VendoQueryHelper.GetEventOfflineQuery(id)),
                (x, requestId) => ProfileManager.Instance.Api.VendoUserContext.CRMZdarzenia.Dodaj(VendoMapper.CreateEvent(x), requestId),
                (x, requestId) => ProfileManager.Instance.Api.VendoUserContext.CRMZdarzenia.Aktualizuj(VendoMapper.UpdateEvent(x), requestId),
                x =>
                {
                    // Before sending, a negative ClientId is resolved by sending that client first
                    // and storing the event with the client's server id. If either repository is
                    // not the offline kind, the event is sent with the negative id unchanged.
                    if (x.ClientId != null && x.ClientId < 0)
                    {
                        // synchronize client

                        if (UnitOfWork.Instance.ClientRepository is ClientOfflineRepository clientRepository)
                        {
                            if (UnitOfWork.Instance.EventRepository is EventOfflineRepository eventRepository)
                            {
                                // The id comes from the entity SynchronizeClient returns, so the
                                // event then points at whatever id the read-back mapping produced.
                                x.ClientId = SynchronizeClient(clientRepository.Get(x.ClientId.Value), token).Id;
                                eventRepository.Upsert(x);
                            }
                        }
                    }
                },
                d =>
                {
                    // After the send, when the server places the event in a case (SprawaID), every
                    // event of that case is read again and stored locally, so sibling events
                    // reflect the new state.
                    if (d.SprawaID != null)
                    {
                        var query = VendoQueryHelper.GetEventCaseOfflineQuery(new[] { d.SprawaID.Value });
                        Func<ZdarzenieZapytanieDTO, ListaDTO<ZdarzenieDTO>> read = dto =>
                        ProfileManager.Instance.Api.VendoUserContext.CRMZdarzenia.Lista(dto);
                        Action<ZdarzenieDTO[]> save = dtos =>
                        {
                            if (UnitOfWork.Instance.EventRepository is EventOfflineRepository repository)
                            {
                                repository.Upsert(dtos.Select(x => VendoMapper.ReadEvent(x)));
                            }
                        };

                        VendoSynchronizeHelper.ReadApiListSimple(query, read, save);
                    }

                    // Child records were saved under the event's local id. Each helper finds those
                    // with ObjectId or OwnerId equal to entity.Id, re-points them to the server id
                    // d.ID and sends them. Event references go last, because they may also send
                    // documents.
                    SynchronizeObjectFilesForOwner(TypDanychRekordu.Event, entity.Id.Value, d.ID, token);
                    SynchronizeAttachmentsForOwner(TypDanychRekordu.Event, entity.Id.Value, d.ID, token);
                    SynchronizeWorksForOwner(TypDanychRekordu.Event, entity.Id.Value, d.ID, token);
                    SynchronizeLocationsForOwner(TypDanychRekordu.Event, entity.Id.Value, d.ID, token);
                    SynchronizeEventReferencesForEvent(entity.Id.Value, d.ID, token);
                },
                ignoreIdWhenComparing: false);
        }

        /// <summary>
        /// Without an offline position repository the document is not sent and null is returned.
        /// Positions are loaded before the call, so both the create delegate and the pre-send check
        /// see the same list.
        /// </summary>
        private static Entities.Document SynchronizeDocument(Entities.Document entity, CancellationToken token)
        {
            if (!(UnitOfWork.Instance.DocumentPositionRepository is DocumentPositionOfflineRepository documentPositionRepository))
            {
                return null;
            }

            var positions = documentPositionRepository.GetByDocument(entity.Id.Value);

            return VendoSynchronizeHelper.SynchronizeEntity(entity,
                VendoMapper.ReadDocument,
                id => ProfileManager.Instance.Api.VendoUserContext.DokumentyDokumenty.Lista(VendoQueryHelper.GetDocumentOfflineCardQuery(id)),
                (x, requestId) =>
                {
                    // The endpoint and DTO type depend on EKindId: Offer goes to DodajOF, Order to
                    // DodajZO, Invoice to DodajFV, Receipt to DodajPR and InternalIssue to
                    // DodajRW. Any other kind throws, so the document fails and keeps its local
                    // copy.
                    DokumentUtworzonyDTO documentNew;

                    switch (entity.EKindId)
                    {
                        case Entities.EDocumentKind.Offer:
                            documentNew = ProfileManager.Instance.Api.VendoUserContext.DokumentyDokumenty.DodajOF(VendoMapper.CreateDocument<DokumentOFNowyDTO>(x, positions), requestId);
                            break;
                        case Entities.EDocumentKind.Order:
                            documentNew = ProfileManager.Instance.Api.VendoUserContext.DokumentyDokumenty.DodajZO(VendoMapper.CreateDocument<DokumentZONowyDTO>(x, positions), requestId);
                            break;
                        case Entities.EDocumentKind.Invoice:
                            documentNew = ProfileManager.Instance.Api.VendoUserContext.DokumentyDokumenty.DodajFV(VendoMapper.CreateDocument<DokumentFVNowyDTO>(x, positions), requestId);
                            break;
                        case Entities.EDocumentKind.Receipt:
                            documentNew = ProfileManager.Instance.Api.VendoUserContext.DokumentyDokumenty.DodajPR(VendoMapper.CreateDocument<DokumentPRNowyDTO>(x, positions), requestId);
                            break;
                        case Entities.EDocumentKind.InternalIssue:
                            documentNew = ProfileManager.Instance.Api.VendoUserContext.DokumentyDokumenty.DodajRW(VendoMapper.CreateDocument<DokumentRWNowyDTO>(x, positions), requestId);
                            break;
                        default:
                            throw new Exception("Rodzaj dokumentu nie jest wspierany przez VENDO API.");
                    }

                    // Finds pending local payments tied to this document's local id and sends them
                    // right after the document is created. Each gets one settlement for its whole
                    // amount against the new document. For example, a payment of 150 on local
                    // document -7 that becomes 1234 is sent with a settlement of DocumentId 1234
                    // and Remained 150.
                    foreach (var cashRegisterEntity in VendoSynchronizeHelper.ReadLocalChanges<Entities.CashRegister>())
                    {
                        if (cashRegisterEntity.DocumentId == entity.Id)
                        {
                            cashRegisterEntity.Settlements = new List<Entities.Settlement>()
                            {
                                new Entities.Settlement ()
                                {
                                    DocumentId = documentNew.ID,
                                    Remained = cashRegisterEntity.Amount,
                                },
                            };

                            // Passing newDocumentID sends SynchronizeCashRegister into its
                            // re-point branch. It stores the new document id and sends the
                            // payment, instead of calling SynchronizeDocument again and recursing
                            // back here.
                            var newCashRegisterEntity = SynchronizeCashRegister(cashRegisterEntity, newDocumentID: documentNew.ID);

                            // The payment just created is read back by its server id and stored.
                            // It is mapped with the new document id so the local record links to
                            // the online document.
                            if (newCashRegisterEntity.Id != null)
                            {
                                // Pobierz dane platnosci tak, jak teraz wyglada zapis
                                var query = VendoQueryHelper.GetCashRegisterQuery(newCashRegisterEntity.Id.Value);
                                Func<PlatnoscZapytanieDTO, PlatnoscDTO[]> read = dto
                                    => ProfileManager.Instance.Api.VendoUserContext.PlatnosciPlatnosci.Lista(dto).Rekordy;
                                Action<PlatnoscDTO[]> save = dtos =>
                                {
                                    if (UnitOfWork.Instance.CashRegisterRepository is CashRegisterOfflineRepository cashRegisterOfflineRepository)
                                    {
                                        cashRegisterOfflineRepository.Upsert(
                                            dtos
                                                .Select(z => VendoMapper.ReadCashRegister(z, documentNew.ID))
                                            );
                                    }
                                };

                                VendoSynchronizeHelper.ReadApiArray(query, read, save);
                            }
                        }
                    }

                    // A document marked closed locally is closed on the server right after
                    // creation. The request id is the create's id with a suffix, so the follow-up
                    // call carries its own value.
                    if (documentNew != null && entity.IsClosed)
                    {
                        ProfileManager.Instance.Api.VendoUserContext.DokumentyDokumenty.Zamknij_v2(new DokumentZamkniecieDTO() { ID = documentNew.ID }, requestId + "Zamknij");
                    }

                    //Zamiana statusu, ktorego nazwa nie pokrywa sie z VENDO na taki, ktory zostal zmapowany w ustawieniach z sekcji Ustawienia > Inne > Synchronizacja zagranicznych zamowien.
                    if (entity.EKindId == Entities.EDocumentKind.Order)
                    {
                        // A null or non-positive setting leaves the order's own status unchanged.
                        if (SettingsManager.Current.ForeignOrdersSynchronizationDefaultStatus != null && SettingsManager.Current.ForeignOrdersSynchronizationDefaultStatus > 0)
                        {
                            entity.StatusId = SettingsManager.Current.ForeignOrdersSynchronizationDefaultStatus.Value;
                        }
                    }

                    // The status is set on the server as a separate call after creation, again
                    // with a suffixed request id.
                    if (entity.StatusId != null)
                    {
                        ProfileManager.Instance.Api.VendoUserContext.StatusyStatusy.UstawStatus(new StatusUstawienieDTO()
                        {
                            ObiektID = documentNew.ID,
                            TypDanych = TypDanychRekordu.DocumentHeader,
                            StatusID = entity.StatusId.Value,
                        },
                        requestId + "Status");

                        entity.StatusId = entity.StatusId.Value;

                        // In online mode the delegate returns null instead of the created-document
                        // DTO. In offline mode the document with its final status is stored
                        // locally first, so the local copy matches what was sent.
                        if (UnitOfWork.Instance.IsOnline)
                        {
                            return null;
                        }
                        else
                        {
                            UnitOfWork.Instance.GetRepositoryByEntity<Entities.Document>().Upsert(entity);
                        }
                    }

                    return documentNew;
                },
                null,
                x =>
                {
                    // Runs before the send. A document with no positions is not sent: a
                    // MobileRecord holding the message is stored for the user and an exception is
                    // thrown. When reached through SynchronizeEntities, this marks the document as
                    // failed.
                    if (!positions.Any())
                    {
                        var error = new Entities.MobileRecord()
                        {
                            RecordDataType = (int)x.GetDataType(),
                            RecordId = x.Id.GetValueOrDefault(),
                            Information = "Synchronizacja dokumentu bez pozycji jest niemożliwa.",
                            Modified = DateTime.Now
                        };
                        UnitOfWork.Instance.MobileRecordRepository.Upsert(error);
                        throw new Exception(error.Information);
                    }

                    // If either repository is not the offline kind, the checks below are skipped
                    // and the document is sent with its client ids as they are.
                    if (!(UnitOfWork.Instance.DocumentRepository is DocumentOfflineRepository repository))
                    {
                        return;
                    }

                    if (!(UnitOfWork.Instance.ClientRepository is ClientOfflineRepository clientRepository))
                    {
                        return;
                    }

                    // A negative buyer id is resolved by sending that client first. When the
                    // receiver is the same local client, both fields take the new id, so the
                    // client is sent only once. For example, buyer -3 and receiver -3 both become
                    // 512, and the receiver check below then finds no negative id.
                    if (x.BuyerClientId != null)
                    {
                        if (x.BuyerClientId < 0)
                        {
                            // synchronize client

                            var id = SynchronizeClient(clientRepository.Get(x.BuyerClientId.Value), token).Id;

                            // update connections

                            if (x.BuyerClientId == x.ReceiverClientId)
                            {
                                x.ReceiverClientId = id;
                            }

                            x.BuyerClientId = id;

                            repository.Upsert(x);
                        }
                    }

                    // Handles a receiver that is a different local client from the buyer, sending
                    // it separately.
                    if (x.ReceiverClientId != null)
                    {
                        if (x.ReceiverClientId < 0)
                        {
                            // synchronize client

                            x.ReceiverClientId = SynchronizeClient(clientRepository.Get(x.ReceiverClientId.Value), token).Id;

                            repository.Upsert(x);
                        }
                    }
                },
                d =>
                {
                    // After the send, files saved under the local document id are re-pointed to
                    // d.ID and sent. Stock for every article on the returned positions is then
                    // re-read, because creating the document may have changed it.
                    SynchronizeObjectFilesForOwner(TypDanychRekordu.DocumentHeader, entity.Id.Value, d.ID, token);

                    // read stocks

                    var ids = d.Pozycje?.Select(x => x.Towar?.ID).Where(x => x.HasValue).Cast<int>().ToArray();

                    var query = VendoQueryHelper.GetArticleStateOfflineListQuery(ids);
                    Func<TowarStanZapytanieDTO, ListaDTO<TowarStanDTO>> read = dto => ProfileManager.Instance.Api.VendoUserContext.MagazynTowary.Stany(dto);
                    Action<TowarStanDTO[]> save = dtos =>
                    {
                        if (UnitOfWork.Instance.ArticleStateRepository is ArticleStateOfflineRepository repository)
                        {
                            repository.Upsert(dtos.Select(VendoMapper.ReadArticleState));
                        }
                    };

                    VendoSynchronizeHelper.ReadApiListSimple(query, read, save);

                    // synchronize event references

                    SynchronizeEventReferencesForDocument(entity.Id.Value, d.ID, token);
                }, ignoreIdWhenComparing: true);
        }

        /// <summary>
        /// Articles are only read back by id and are never created or updated here. The callback
        /// then refreshes that article's prices and stock card, but only when both the price and
        /// the state repositories are the offline kind.
        /// </summary>
        private static Entities.Article SynchronizeArticle(Entities.Article entity, CancellationToken token)
        {
            return VendoSynchronizeHelper.SynchronizeEntity(entity,
                VendoMapper.ReadArticle,
                id => ProfileManager.Instance.Api.VendoUserContext.MagazynTowary.Lista(VendoQueryHelper.GetArticleOfflineQuery(id), cancellationToken: token),
                null,
                null,
                null,
                d =>
                {
                    if (UnitOfWork.Instance.ArticlePriceRepository is ArticlePriceOfflineRepository priceRepository)
                    {
                        if (UnitOfWork.Instance.ArticleStateRepository is ArticleStateOfflineRepository stateRepository)
                        {
                            VendoSynchronizeHelper.ReadApiListSimple(
                                VendoQueryHelper.GetArticlePriceOfflineCardQuery(d.ID),
                                dto => ProfileManager.Instance.Api.VendoUserContext.MagazynTowary.Ceny(dto, cancellationToken: token),
                                dtos => priceRepository.Upsert(dtos.Select(VendoMapper.ReadArticlePrice)));

                            VendoSynchronizeHelper.ReadApiListSimple(
                                VendoQueryHelper.GetArticleStateOfflineCardQuery(d.ID),
                                dto => ProfileManager.Instance.Api.VendoUserContext.MagazynTowary.Stany(dto, cancellationToken: token),
                                dtos => stateRepository.Upsert(dtos.Select(VendoMapper.ReadArticleState)));
                        }
                    }

                },
                ignoreIdWhenComparing: false);
        }

        /// <summary>
        /// An attachment can point at an object (ObjectId) and at an owner (OwnerId). A negative
        /// ObjectId is resolved here: in online mode the attachment is not sent and null is
        /// returned; in offline mode the referenced object is loaded by data type, sent, and its
        /// new id stored on the attachment.
        /// </summary>
        private static Entities.Attachment SynchronizeAttachment(Entities.Attachment entity, CancellationToken token)
        {
            if (entity.ObjectId < 0)
            {
                if (UnitOfWork.Instance.IsOnline)
                {
                    return null;
                }

                if (UnitOfWork.Instance.GetRepositoryByDataType(entity.EObjectDataType).Get(entity.ObjectId) is ILogicEntity objectEntity)
                {
                    var newObject = SynchronizeEntity(objectEntity, token);

                    entity.ObjectId = newObject.Id.Value;

                    if (UnitOfWork.Instance.AttachmentRepository is AttachmentOfflineRepository attachmentRepository)
                    {
                        attachmentRepository.Upsert(entity);
                    }
                    else return null;
                }
                else
                {
                    // If the referenced object is not found locally, the attachment is returned
                    // unsent and stays pending.
                    return entity;
                }
            }

            // A negative OwnerId means the owner has not been sent yet. The attachment waits until
            // SynchronizeAttachmentsForOwner re-points it to the owner's server id.
            if (entity.OwnerId < 0)
            {
                return entity;
            }

            // Attachments are only created, never read back or updated. EType File uses DodajPlik;
            // every other type uses DodajObiekt.
            return VendoSynchronizeHelper.SynchronizeEntity<Entities.Attachment, ZalacznikDTO>(entity,
                null,
                null,
                (x, requestId) => entity.EType == ZalacznikTyp.File ? ProfileManager.Instance.Api.VendoUserContext.MediaZalaczniki.DodajPlik(VendoMapper.CreateAttachmentFile(x), requestId) : ProfileManager.Instance.Api.VendoUserContext.MediaZalaczniki.DodajObiekt(VendoMapper.CreateAttachmentObject(x), requestId),
                null,
                null,
                null,
                false);
        }

        /// <summary>
        /// Resolves a negative ConnectedObjectID the same way as for attachments: null in online
        /// mode; otherwise the connected object is loaded by its data type, sent, and its new id
        /// stored. If the object is missing locally, the work is returned unsent.
        /// </summary>
        private static Entities.Work SynchronizeWork(Entities.Work entity, CancellationToken token)
        {
            if (entity.ConnectedObjectID < 0)
            {
                if (UnitOfWork.Instance.IsOnline)
                {
                    return null;
                }

                if (UnitOfWork.Instance.GetRepositoryByDataType((TypDanychRekordu)entity.ConnectedObjectDataType).Get(entity.ConnectedObjectID) is ILogicEntity connectedEntity)
                {
                    var newObject = SynchronizeEntity(connectedEntity, token);

                    entity.ConnectedObjectID = newObject.Id.Value;

                    if (UnitOfWork.Instance.WorkRepository is WorkOfflineRepository workRepository)
                    {
                        workRepository.Upsert(entity);
                    }
                    else return null;
                }
                else
                {
                    return entity;
                }
            }

            // A work with no end time is sent with the current time as its end. The local entity
            // is changed as well.
            if (!entity.Finish.HasValue)
            {
                entity.Finish = DateTime.Now;
            }

            // Works are create-only through PracownicyCzasozliczarka.Dodaj; there is no read-back
            // or update.
            return VendoSynchronizeHelper.SynchronizeEntity<Entities.Work, PracaImportDTO>(entity,
                null,
                null,
                (x, requestId) => ProfileManager.Instance.Api.VendoUserContext.PracownicyCzasozliczarka.Dodaj(VendoMapper.CreateWork(x), requestId),
                null,
                null,
                null,
                false);
        }

        /// <summary>
        /// GPS history entries follow the same connected-object rules as works and are sent once
        /// through ZarejestrujPolozenie.
        /// </summary>
        private static Entities.GpsHistory SynchronizeLocation(Entities.GpsHistory entity, CancellationToken token)
        {
            if (entity.ConnectedObjectID < 0)
            {
                if (UnitOfWork.Instance.IsOnline)
                {
                    return null;
                }

                if (UnitOfWork.Instance.GetRepositoryByDataType((TypDanychRekordu)entity.ConnectedObjectDataType).Get(entity.ConnectedObjectID) is ILogicEntity connectedEntity)
                {
                    var newObject = SynchronizeEntity(connectedEntity, token);

                    entity.ConnectedObjectID = newObject.Id.Value;

                    if (UnitOfWork.Instance.GpsHistoryRepository is GpsHistoryOfflineRepository gpsHistoryRepository)
                    {
                        gpsHistoryRepository.Upsert(entity);
                    }
                    else return null;
                }
                else
                {
                    return entity;
                }
            }

            return VendoSynchronizeHelper.SynchronizeEntity<Entities.GpsHistory, LokalizacjaRekordDTO>(entity,
                null,
                null,
                (x, requestId) => ProfileManager.Instance.Api.VendoUserContext.MediaMapy.ZarejestrujPolozenie(VendoMapper.CreateLocation(x), requestId),
                null,
                null,
                null,
                false);
        }

        /// <summary>
        /// Resolves a negative ObjectId like SynchronizeAttachment: null in online mode; otherwise
        /// the object is loaded by data type, sent, and its new id stored on the file before the
        /// file is saved.
        /// </summary>
        private static Entities.ObjectFile SynchronizeObjectFile(Entities.ObjectFile entity, CancellationToken token)
        {
            if (entity.ObjectId < 0)
            {
                if (UnitOfWork.Instance.IsOnline)
                {
                    return null;
                }

                if (UnitOfWork.Instance.GetRepositoryByDataType(entity.EObjectDataType).Get(entity.ObjectId) is ILogicEntity objectEntity)
                {
                    var newObject = SynchronizeEntity(objectEntity, token);

                    entity.ObjectId = newObject.Id.Value;

                    if (UnitOfWork.Instance.ObjectFileRepository is ObjectFileOfflineRepository objectFileRepository)
                    {
                        objectFileRepository.Upsert(entity);
                    }
                    else return null;
                }
                else
                {
                    return entity;
                }
            }

            // Checked again because the id taken from the nested send can still be negative, and a
            // file must not be sent against a local object id.
            if (entity.ObjectId < 0)
            {
                return entity;
            }

            return VendoSynchronizeHelper.SynchronizeEntity<Entities.ObjectFile, PlikObiektuDTO>(entity,
                null,
                null,
                (x, requestId) => new UtworzonyRekordDTO() { ID = ProfileManager.Instance.Api.VendoUserContext.MediaPliki.DodajPlikObiektu(VendoMapper.CreateObjectFile(x), requestId), DataType = (int)TypDanychRekordu.File },
                null,
                null,
                null,
                false);
        }

        /// <summary>
        /// A payment can be reached in two ways. Called on its own with a negative DocumentId, it
        /// sends the document and returns itself unsent. The document's create delegate then finds
        /// this payment and calls back with newDocumentID. That second call stores the new id and
        /// sends the payment for real.
        /// </summary>
        private static Entities.CashRegister SynchronizeCashRegister(Entities.CashRegister entity, int? newDocumentID = null, CancellationToken? token = null)
        {
            // No newDocumentID means the document is still local. The payment is sent later from
            // inside SynchronizeDocument, so it is returned without changes.
            if (entity.DocumentId != null && entity.DocumentId < 0 && newDocumentID == null)
            {
                // Synchronize document first

                if (!(UnitOfWork.Instance.DocumentRepository is DocumentOfflineRepository repository))
                {
                    return null;
                }

                var document = repository.Get(entity.DocumentId);
                SynchronizeDocument(document, token ?? CancellationToken.None);

                // Send without updating, Document repository will be update in result Upsert after SynchronizeDocument
                return entity;
            }

            // Only update CashRegister when its DocumentId was changed (after synchronization)
            if (entity.DocumentId != null && entity.DocumentId < 0 && newDocumentID != null)
            {
                // Reassign the new 
                entity.DocumentId = newDocumentID;
                if (!(UnitOfWork.Instance.CashRegisterRepository is CashRegisterOfflineRepository repository))
                {
                    return null;
                }

                repository.Upsert(entity);
            }

            // The read-back mapper gets newDocumentID, which is null on the ordinary path where
            // the payment already has a server document.
            return VendoSynchronizeHelper.SynchronizeEntity(entity,
                x => VendoMapper.ReadCashRegister(x, newDocumentID),
                id => ProfileManager.Instance.Api.VendoUserContext.PlatnosciPlatnosci.Lista(VendoQueryHelper.GetCashRegisterQuery(id), cancellationToken: token),
                (x, requestId) => ProfileManager.Instance.Api.VendoUserContext.PlatnosciPlatnosci.Dodaj(VendoMapper.CreateCashRegister(x), requestId, cancellationToken: token),
                null,
                null,
                null,
                false);
        }

        #region Synchronize Dictionaries

        /// <summary>
        /// Reads the program settings, the logged-in employee and the company for this device, then
        /// saves them into SettingsManager.Current and the profile. It must run first because later
        /// steps depend on these values. The query passes the current online flag, and the reply's
        /// TrybOffline, TrybOnline and TrybPracy are stored as the supported modes.
        /// </summary>
        private static void SynchronizeSettings(IterateProgressDelegate progress, CancellationToken token)
        {
            var result = ProfileManager.Instance.Api.VendoUserContext.ProgramTalteZa.Ustawienia(new TalteZaUstawieniaZapytanieDTO()
            {
                Wersja = "2017.1",
                TrybOnline = UnitOfWork.Instance.IsOnline,
            }, cancellationToken: token);

            SettingsManager.Current = VendoMapper.ReadSettings(result);

            var pracownik = result.Pracownik;
            ProfileManager.Instance.Profile.VendoUserID = pracownik.ID;
            ProfileManager.Instance.Profile.VendoDepartmentId = pracownik.DzialID;
            ProfileManager.Instance.Profile.VendoUserDisplayName = pracownik.ImieNazwisko;

            var firma = result.Firma;
            ProfileManager.Instance.Profile.CompanyName = firma.Nazwa;
            // A style icon that is null or empty falls back to the company icon. For example, with
            // no dark icon, CompanyDarkIcon becomes firma.Ikona.
            ProfileManager.Instance.Profile.CompanyIcon = !string.IsNullOrEmpty(result.IkonaStylJasny) ? result.IkonaStylJasny : firma.Ikona;
            ProfileManager.Instance.Profile.CompanyDarkIcon = !string.IsNullOrEmpty(result.IkonaStylCiemny) ? result.IkonaStylCiemny : firma.Ikona;

            ProfileManager.Instance.Profile.IsOfflineSupported = result.TrybOffline;
            ProfileManager.Instance.Profile.IsOnlineSupported = result.TrybOnline;
            ProfileManager.Instance.Profile.WorkMode = result.TrybPracy;

            CentralUnitOfWork.ProfileRepository.Upsert(ProfileManager.Instance.Profile);
        }

        /// <summary>
        /// Downloads each dictionary in its own block. In every block that checks for an offline
        /// repository, a failed check uses return, which ends the whole method and skips every
        /// later dictionary. Cancellation is checked between blocks so a cancelled run stops at a
        /// block boundary.
        /// </summary>
        private static void SynchronizeDictionaries(IterateProgressDelegate progress, CancellationToken token)
        {
            // Pracownik
            {
                if (!(UnitOfWork.Instance.EmployeeRepository is EmployeeOfflineRepository repository))
                {
                    return;
                }

                // The delete runs before the fresh read, so the stored employees become the
                // server's current list and are not merged with older entries.
                repository.DeleteList(null, cancellationToken: token);

                VendoSynchronizeHelper.ReadApiListSimple(
                    VendoQueryHelper.GetEmployeeQuery(),
                    dto => ProfileManager.Instance.Api.VendoUserContext.PracownicyPracownicy.Lista(dto, cancellationToken: token),
                    dtos =>
                    {
                        // The save callback checks the repository type again because it runs
                        // later, inside the helper, for each batch that is read.
                        if (!(UnitOfWork.Instance.EmployeeRepository is EmployeeOfflineRepository employeeRepository))
                        {
                            return;
                        }

                        employeeRepository.Upsert(dtos.Select(VendoMapper.ReadEmployee));
                    },
                    (total, current) => progress?.Invoke(null, total, current),
                    cancellationToken: token,
                    readArchive: false);
            }

            // Województwa 
            {
                // Voivodeships, countries and departments use the generic record listing and are
                // upserted without a delete or a repository type check, so old entries are
                // overwritten by id but never removed here.
                VendoSynchronizeHelper.ReadApiListSimple(
                    VendoQueryHelper.GetBasicDataQuery(TypDanychRekordu.Voivodeship),
                    dto => ProfileManager.Instance.Api.SecureContext.DB.WyliczRekordy(dto, cancellationToken: token),
                    dtos => UnitOfWork.Instance.RegionRepository.Upsert(dtos.Select(x => VendoMapper.ReadBasicData(x, TypDanychRekordu.Voivodeship))),
                    (total, current) => progress?.Invoke(null, total, current),
                    cancellationToken: token,
                    readArchive: false);
            }

            // Kraje
            {
                VendoSynchronizeHelper.ReadApiListSimple(
                    VendoQueryHelper.GetBasicDataQuery(TypDanychRekordu.GusCountry),
                    dto => ProfileManager.Instance.Api.SecureContext.DB.WyliczRekordy(dto, cancellationToken: token),
                    dtos => UnitOfWork.Instance.CountryRepository.Upsert(dtos.Select(x => VendoMapper.ReadBasicData(x, TypDanychRekordu.GusCountry))),
                    (total, current) => progress?.Invoke(null, total, current),
                    cancellationToken: token,
                    readArchive: false);
            }

            // Działy
            {
                VendoSynchronizeHelper.ReadApiListSimple(
                    VendoQueryHelper.GetBasicDataQuery(TypDanychRekordu.ACoDzialy),
                    dto => ProfileManager.Instance.Api.SecureContext.DB.WyliczRekordy(dto, cancellationToken: token),
                    dtos => UnitOfWork.Instance.DepartmentRepository.Upsert(dtos.Select(x => VendoMapper.ReadBasicData(x, TypDanychRekordu.ACoDzialy))),
                    (total, current) => progress?.Invoke(null, total, current),
                    cancellationToken: token,
                    readArchive: false);
            }

            // Grupa cen
            {
                // Price groups are upserted without a prior delete.
                var articlePriceGroupQuery = VendoQueryHelper.GetArticlePriceGroupQuery();

                VendoSynchronizeHelper.ReadApiArray(
                    articlePriceGroupQuery, 
                    dto => 
                    ProfileManager.Instance.Api.VendoUserContext.MagazynTowary.GrupyCen(dto, cancellationToken: token),
                    dtos => UnitOfWork.Instance.PriceGroupRepository.Upsert(dtos.Select(x => VendoMapper.ReadArticlePriceGroup(x))),
                    (total, current) => progress?.Invoke(null, total, current), 
                    cancellationToken: token);

                if (token.IsCancellationRequested)
                {
                    return;
                }
            }

            // Waluty
            {
                // Currencies need two calls: first the list of currency records, then exchange
                // rates for exactly those ids. Only the rates are stored. Cancellation is checked
                // after each call, so a cancel between them skips the save.
                var currencies = ProfileManager.Instance.Api.SecureContext.DB.WyliczRekordy(
                    VendoQueryHelper.GetBasicDataQuery(TypDanychRekordu.Currency), cancellationToken: token);

                if (token.IsCancellationRequested)
                {
                    return;
                }

                // An empty currency list sends an empty Waluty array.
                var rates = ProfileManager.Instance.Api.VendoUserContext.MagazynWaluty.KursyWalut(new KursyWalutZapytanieDTO()
                {
                    Waluty = currencies.Rekordy.Select(x => new SzukanyRekordDTO() { ID = x.ID }).ToArray()
                }, cancellationToken: token);

                if (token.IsCancellationRequested)
                {
                    return;
                }

                UnitOfWork.Instance.CurrencyRepository.Upsert(rates.Kursy.Select(x => VendoMapper.ReadCurrency(x)));

                if (token.IsCancellationRequested)
                {
                    return;
                }
            }

            // Formy płatności
            {
                // Payment forms, statuses, warehouses, units, article groups, event kinds,
                // document kinds and suspended settlements all follow the same pattern: clear,
                // then read everything again.
                if (!(UnitOfWork.Instance.PaymentFormRepository is PaymentFormOfflineRepository repository))
                {
                    return;
                }

                repository.DeleteList(null, cancellationToken: token);

                var paymentFormQuery = VendoQueryHelper.GetPaymentFormQuery();

                VendoSynchronizeHelper.ReadApiArray(paymentFormQuery,
                    dto => ProfileManager.Instance.Api.VendoUserContext.DokumentyDokumenty.FormyPlatnosci(dto, cancellationToken: token),
                    dtos =>
                    {
                        if (!(UnitOfWork.Instance.PaymentFormRepository is PaymentFormOfflineRepository paymentFormRepository))
                        {
                            return;
                        }

                        paymentFormRepository.Upsert(dtos.Select(VendoMapper.ReadPaymentForm));
                    },
                    (total, current) => progress?.Invoke(null, total, current),
                    cancellationToken: token);

                if (token.IsCancellationRequested)
                {
                    return;
                }
            }

            // Statusy dokumentów
            {
                if (!(UnitOfWork.Instance.StatusRepository is StatusOfflineRepository repository))
                {
                    return;
                }

                repository.DeleteList(null, cancellationToken: token);

                // Only statuses for document headers are downloaded, and they are stored with that
                // data type.
                var statusQuery = VendoQueryHelper.GetStatusQuery(TypDanychRekordu.DocumentHeader);

                VendoSynchronizeHelper.ReadApiArray(statusQuery,
                    dto => ProfileManager.Instance.Api.VendoUserContext.StatusyStatusy.StatusyDlaTypuDanych(dto, cancellationToken: token),
                    dtos =>
                    {
                        if (!(UnitOfWork.Instance.StatusRepository is StatusOfflineRepository statusRepository))
                        {
                            return;
                        }

                        statusRepository.Upsert(dtos.Select(x => VendoMapper.ReadStatus(x, TypDanychRekordu.DocumentHeader)));
                    },
                    (total, current) => progress?.Invoke(null, total, current),
                    cancellationToken: token);

                if (token.IsCancellationRequested)
                {
                    return;
                }
            }

            // Magazyny
            {
                if (!(UnitOfWork.Instance.WarehouseRepository is WarehouseOfflineRepository repository))
                {
                    return;
                }

                repository.DeleteList(null, cancellationToken: token);

                var warehouseQuery = VendoQueryHelper.GetWarehouseQuery();

                VendoSynchronizeHelper.ReadApiListSimple(warehouseQuery,
                    dto => ProfileManager.Instance.Api.VendoUserContext.MagazynMagazyny.Magazyny(dto, cancellationToken: token),
                    dtos =>
                    {
                        if (!(UnitOfWork.Instance.WarehouseRepository is WarehouseOfflineRepository warehouseRepository))
                        {
                            return;
                        }

                        warehouseRepository.Upsert(dtos.Select(x => VendoMapper.ReadWarehouse(x)));
                    },
                    (total, current) => progress?.Invoke(null, total, current),
                    cancellationToken: token,
                    readArchive: false);

                if (token.IsCancellationRequested)
                {
                    return;
                }
            }

            // Jednostki
            {
                if (!(UnitOfWork.Instance.UnitRepository is UnitOfflineRepository repository))
                {
                    return;
                }

                repository.DeleteList(null, cancellationToken: token);

                var unitQuery = VendoQueryHelper.GetUnitQuery();

                VendoSynchronizeHelper.ReadApiArray(unitQuery,
                    dto => ProfileManager.Instance.Api.VendoUserContext.MagazynJednostki.Jednostki(dto, cancellationToken: token),
                    dtos =>
                    {
                        if (!(UnitOfWork.Instance.UnitRepository is UnitOfflineRepository unitRepository))
                        {
                            return;
                        }

                        unitRepository.Upsert(dtos.Select(x => VendoMapper.ReadUnit(x)));
                    },
                    (total, current) => progress?.Invoke(null, total, current),
                    cancellationToken: token);

                if (token.IsCancellationRequested)
                {
                    return;
                }
            }

            // Grupy towarow
            {
                if (!(UnitOfWork.Instance.ArticleGroupRepository is ArticleGroupOfflineRepository repository))
                {
                    return;
                }

                // One delete covers both article group kinds, so reading services after goods adds
                // to the goods instead of wiping them.
                repository.DeleteList(null, cancellationToken: token);

                var farticlegroupQuery = VendoQueryHelper.GetArticleGroupQuery(GrupaTowarowRodzaj.TOWAR);
                var sarticlegroupQuery = VendoQueryHelper.GetArticleGroupQuery(GrupaTowarowRodzaj.USLUGA);

                VendoSynchronizeHelper.ReadApiArray(farticlegroupQuery,
                    dto => ProfileManager.Instance.Api.VendoUserContext.MagazynTowary.GrupyTowarow(dto, cancellationToken: token),
                    dtos =>
                    {
                        if (!(UnitOfWork.Instance.ArticleGroupRepository is ArticleGroupOfflineRepository articleGroupRepository))
                        {
                            return;
                        }

                        articleGroupRepository.Upsert(dtos.Select(x => VendoMapper.ReadArticleGroup(x, GrupaTowarowRodzaj.TOWAR)));
                    },
                    (total, current) => progress?.Invoke(null, total, current),
                    cancellationToken: token);

                if (token.IsCancellationRequested)
                {
                    return;
                }

                VendoSynchronizeHelper.ReadApiArray(sarticlegroupQuery,
                    dto => ProfileManager.Instance.Api.VendoUserContext.MagazynTowary.GrupyTowarow(dto, cancellationToken: token),
                    dtos =>
                    {
                        if (!(UnitOfWork.Instance.ArticleGroupRepository is ArticleGroupOfflineRepository articleGroupRepository))
                        {
                            return;
                        }

                        articleGroupRepository.Upsert(dtos.Select(x => VendoMapper.ReadArticleGroup(x, GrupaTowarowRodzaj.USLUGA)));
                    },
                    (total, current) => progress?.Invoke(null, total, current),
                    cancellationToken: token);

                if (token.IsCancellationRequested)
                {
                    return;
                }
            }

            // Rodzaje zdarzeń
            {
                if (!(UnitOfWork.Instance.EventKindRepository is EventKindOfflineRepository repository))
                {
                    return;
                }

                repository.DeleteList(null, cancellationToken: token);

                var eventKindQuery = VendoQueryHelper.GetEventKindQuery();

                VendoSynchronizeHelper.ReadApiListSimple(eventKindQuery,
                    dto => ProfileManager.Instance.Api.VendoUserContext.CRMZdarzenia.Rodzaje(dto, cancellationToken: token),
                    dtos =>
                    {
                        if (!(UnitOfWork.Instance.EventKindRepository is EventKindOfflineRepository eventKindRepository))
                        {
                            return;
                        }

                        eventKindRepository.Upsert(dtos.Select(x => VendoMapper.ReadEventKind(x)));
                    },
                    (total, current) => progress?.Invoke(null, total, current),
                    cancellationToken: token,
                    readArchive: false);

                if (token.IsCancellationRequested)
                {
                    return;
                }
            }

            // Rodzaje dokumentu
            {
                if (!(UnitOfWork.Instance.DocumentKindRepository is DocumentKindOfflineRepository repository))
                {
                    return;
                }

                repository.DeleteList(null, cancellationToken: token);

                var documentKindQuery = VendoQueryHelper.GetDocumentKindQuery();

                VendoSynchronizeHelper.ReadApiArray(documentKindQuery,
                    dto => ProfileManager.Instance.Api.VendoUserContext.DokumentyDokumenty.Rodzaje(dto, cancellationToken: token),
                    dtos =>
                    {
                        if (!(UnitOfWork.Instance.DocumentKindRepository is DocumentKindOfflineRepository documentKindRepository))
                        {
                            return;
                        }

                        documentKindRepository.Upsert(dtos.Select(x => VendoMapper.ReadDocumentKind(x)));
                    },
                    (total, current) => progress?.Invoke(null, total, current),
                    cancellationToken: token);

                if (token.IsCancellationRequested)
                {
                    return;
                }
            }

            // Grupy klientow
            {
                // Client groups are upserted without a prior delete.
                var clientGroupQuery = VendoQueryHelper.GetClientGroupQuery();

                VendoSynchronizeHelper.ReadApiListSimple(
                    clientGroupQuery, 
                    dto => ProfileManager.Instance.Api.VendoUserContext.CRMKlienci.Grupy(dto, cancellationToken: token),
                    dtos =>
                    {
                        if (!(UnitOfWork.Instance.ClientGroupRepository is ClientGroupOfflineRepository clientGroupRepository))
                        {
                            return;
                        }

                        clientGroupRepository.Upsert(dtos.Select(VendoMapper.ReadClientGroup));
                    },
                    (total, current) => progress?.Invoke(null, total, current),
                    cancellationToken: token, 
                    readArchive: false);

                if (token.IsCancellationRequested)
                {
                    return;
                }
            }

            // Zawieszonki
            {
                if (!(UnitOfWork.Instance.BankRegisterRepository is BankRegisterOfflineRepository repository))
                {
                    return;
                }

                repository.DeleteList(null, cancellationToken: token);

                // Only bank and cash entries of the suspended-settlement type are downloaded.
                var bankRegisterQuery = new BankKasaZapytanieDTO
                {
                    Typy = new eTypBankKasa[] { eTypBankKasa.ZawieszoneRozliczenie }
                };

                VendoSynchronizeHelper.ReadApiListSimple(bankRegisterQuery,
                    dto => ProfileManager.Instance.Api.VendoUserContext.PlatnosciKasaBank.Lista(dto, cancellationToken: token),
                    dtos =>
                    {
                        if (!(UnitOfWork.Instance.BankRegisterRepository is BankRegisterOfflineRepository bankRegisterRepository))
                        {
                            return;
                        }

                        bankRegisterRepository.Upsert(dtos.Select(VendoMapper.ReadBankRegister));
                    },
                    (total, current) => progress?.Invoke(null, total, current),
                    cancellationToken: token,
                    readArchive: false);
            }
        }

        #endregion

        #region Synchronize Articles

        /// <summary>
        /// Downloads articles when the user may open either the articles or the documents module.
        /// The complex reader also gets a delete callback, so ids it reports as removed are deleted
        /// locally.
        /// </summary>
        private static void SynchronizeArticles(IterateProgressDelegate progress, CancellationToken token)
        {
            if (!VendoPermissionManager.CanAccessArticlesModule && !VendoPermissionManager.CanAccessDocumentsModule)
            {
                return;
            }

            if (!(UnitOfWork.Instance.ArticleRepository is ArticleOfflineRepository repository))
            {
                return;
            }

            var query = VendoQueryHelper.GetArticleOfflineQuery();
            // In incremental mode the query carries the stored article ids. The Could permission
            // flags decide whether the last synchronization time is attached as well.
            SetSynchronizationMode(VendoPermissionManager.CouldAccessArticlesModule || VendoPermissionManager.CouldAccessDocumentsModule, query, repository.GetIds());

            VendoSynchronizeHelper.ReadApiListComplex(
                query,
                dto => ProfileManager.Instance.Api.VendoUserContext.MagazynTowary.Lista(dto, cancellationToken: token),
                dtos => repository.Upsert(dtos.Select(x => VendoMapper.ReadArticle(x))),
                deleteIds => repository.DeleteList(deleteIds),
                (total, current) => progress?.Invoke(null, total, current),
                cancellationToken: token,
                readArchive: false);
        }

        /// <summary>
        /// Prices are limited to the articles already stored, so nothing is read when there are
        /// none. As with articles, the mode and the delete callback keep the stored prices in step
        /// with the server.
        /// </summary>
        private static void SynchronizePrices(IterateProgressDelegate progress, CancellationToken token)
        {
            if (!VendoPermissionManager.CanAccessArticlesModule && !VendoPermissionManager.CanAccessDocumentsModule)
            {
                return;
            }

            if (!(UnitOfWork.Instance.ArticleRepository is ArticleOfflineRepository articleRepository))
            {
                return;
            }

            var ids = articleRepository.GetIds();

            if (ids.Length == 0)
            {
                return;
            }

            if (!(UnitOfWork.Instance.ArticlePriceRepository is ArticlePriceOfflineRepository repository))
            {
                return;
            }

            var query = VendoQueryHelper.GetArticlePriceOnlineListQuery(ids);
            SetSynchronizationMode(VendoPermissionManager.CouldAccessArticlesModule || VendoPermissionManager.CouldAccessDocumentsModule, query, repository.GetIds());

            VendoSynchronizeHelper.ReadApiListComplex(
                query,
                dto => ProfileManager.Instance.Api.VendoUserContext.MagazynTowary.Ceny(dto, cancellationToken: token),
                dtos => repository.Upsert(dtos.Select(x => VendoMapper.ReadArticlePrice(x))),
                deleteIds => repository.DeleteList(deleteIds),
                (total, current) => progress?.Invoke(null, total, current),
                cancellationToken: token,
                readArchive: false);
        }

        /// <summary>
        /// Stock states follow the same rules as prices: limited to stored article ids, and skipped
        /// when there are none.
        /// </summary>
        private static void SynchronizeArticleStates(IterateProgressDelegate progress, CancellationToken token)
        {
            if (!VendoPermissionManager.CanAccessArticlesModule && !VendoPermissionManager.CanAccessDocumentsModule)
            {
                return;
            }

            if (!(UnitOfWork.Instance.ArticleRepository is ArticleOfflineRepository articleRepository))
            {
                return;
            }

            var ids = articleRepository.GetIds();

            if (ids.Length == 0)
            {
                return;
            }

            if (!(UnitOfWork.Instance.ArticleStateRepository is ArticleStateOfflineRepository repository))
            {
                return;
            }

            var query = VendoQueryHelper.GetArticleStateOfflineListQuery(ids);
            SetSynchronizationMode(VendoPermissionManager.CouldAccessArticlesModule || VendoPermissionManager.CouldAccessDocumentsModule, query, repository.GetIds());

            VendoSynchronizeHelper.ReadApiListComplex(
                query,
                dto => ProfileManager.Instance.Api.VendoUserContext.MagazynTowary.Stany(dto, cancellationToken: token),
                dtos => repository.Upsert(dtos.Select(x => VendoMapper.ReadArticleState(x))),
                deleteIds => repository.DeleteList(deleteIds),
                (total, current) => progress?.Invoke(null, total, current),
                cancellationToken: token,
                readArchive: false);
        }

        /// <summary>
        /// Alternative units follow the same rules as prices and stock, keyed on the stored article
        /// ids.
        /// </summary>
        private static void SynchronizeArticleAlternativeUnitStates(IterateProgressDelegate progress, CancellationToken token)
        {
            if (!VendoPermissionManager.CanAccessArticlesModule && !VendoPermissionManager.CanAccessDocumentsModule)
            {
                return;
            }

            if (!(UnitOfWork.Instance.ArticleRepository is ArticleOfflineRepository articleRepository))
            {
                return;
            }

            var ids = articleRepository.GetIds();

            if (ids.Length == 0)
            {
                return;
            }

            if (!(UnitOfWork.Instance.AlternativeUnitRepository is AlternativeUnitOfflineRepository repository))
            {
                return;
            }

            var query = VendoQueryHelper.GetAlternativeUnitQuery(ids);
            SetSynchronizationMode(VendoPermissionManager.CouldAccessArticlesModule || VendoPermissionManager.CouldAccessDocumentsModule, query, repository.GetIds());

            VendoSynchronizeHelper.ReadApiListComplex(
                query,
                dto => ProfileManager.Instance.Api.VendoUserContext.MagazynTowary.JednostkiAlternatywne(dto, cancellationToken: token),
                dtos => repository.Upsert(dtos.Select(VendoMapper.ReadAlternativeUnit)),
                deleteIds => repository.DeleteList(deleteIds),
                (total, current) => progress?.Invoke(null, total, current),
                cancellationToken: token,
                readArchive: false);
        }

        /// <summary>
        /// Reads article characteristics per client. The query pairs the stored article ids with
        /// the stored client ids, and nothing is read if either set is empty. The article
        /// repository is cast directly, so a repository of another type throws instead of skipping
        /// this step.
        /// </summary>
        private static void ArticleCharacteristicRepository(IterateProgressDelegate progress, CancellationToken token)
        {
            if (!VendoPermissionManager.CanAccessArticlesModule && !VendoPermissionManager.CanAccessDocumentsModule)
            {
                return;
            }

            if (!(UnitOfWork.Instance.ClientRepository is ClientOfflineRepository clientRepository))
            {
                return;
            }

            var clientIds = clientRepository.GetIds();

            var articleRepository = (ArticleOfflineRepository)UnitOfWork.Instance.ArticleRepository;

            if (articleRepository == null)
            {
                return;
            }

            var articleIds = articleRepository.GetIds();

            if (clientIds.Length == 0 || articleIds.Length == 0)
            {
                return;
            }

            var query = VendoQueryHelper.GetArticleClientCharacteristicQuery(articleIds, clientIds);
            // The first argument is false, so an incremental read sends the known ids but never
            // the last synchronization time.
            SetSynchronizationMode(false, query, UnitOfWork.Instance.ArticleCharacteristicRepository.GetIds());

            VendoSynchronizeHelper.ReadApiListComplex(
                query,
                dto => ProfileManager.Instance.Api.VendoUserContext.MagazynTowary.CharakterystykiKlientow(dto, cancellationToken: token),
                dtos => UnitOfWork.Instance.ArticleCharacteristicRepository.Upsert(dtos.Select(VendoMapper.ReadArticleCharacteristic)),
                deleteIds => UnitOfWork.Instance.ArticleCharacteristicRepository.DeleteList(deleteIds),
                (total, current) => progress?.Invoke(null, total, current),
                cancellationToken: token,
                readArchive: false);
        }
        
        #endregion

        #region Synchronize Clients

        /// <summary>
        /// Pending local client changes are pushed before the permission check, so they are sent
        /// even when the user cannot read the client list.
        /// </summary>
        private static void SynchronizeClients(IterateProgressDelegate progress, CancellationToken token)
        {
            SynchronizeEntities<Entities.Client>(token);

            if (!VendoPermissionManager.CanAccessClientsModule)
            {
                return;
            }

            if (!(UnitOfWork.Instance.ClientRepository is ClientOfflineRepository repository))
            {
                return;
            }

            var query = VendoQueryHelper.GetClientOfflineQuery();
            // Any of the clients, documents or events Could permissions lets the stored
            // synchronization time be attached.
            SetSynchronizationMode(VendoPermissionManager.CouldAccessClientsModule || VendoPermissionManager.CouldAccessDocumentsModule || VendoPermissionManager.CouldAccessEventsModule, query, repository.GetIds());

            VendoSynchronizeHelper.ReadApiListComplex(
                query,
                dto => ProfileManager.Instance.Api.VendoUserContext.CRMKlienci.Lista(dto, cancellationToken: token),
                dtos =>
                {
                    // Each batch replaces the phones and emails of the clients it holds. Deleting
                    // by this batch's ids leaves contacts of clients in other batches alone.
                    repository.Upsert(dtos.Select(x => VendoMapper.ReadClient(x)));

                    var ids = dtos.Select(x => x.ID).ToArray();

                    if (!(UnitOfWork.Instance.PhoneNumberRepository is PhoneNumberOfflineRepository phoneNumberRepository))
                    {
                        return;
                    }

                    phoneNumberRepository.DeleteByConnectedObjectType(TypDanychRekordu.Client, ids);

                    // Clients with no phone list are skipped by SelectManyNotNull instead of
                    // causing a null error.
                    var phoneNumbers = SelectManyNotNull(dtos, x => x.Telefony?.Select(y => VendoMapper.ReadPhoneNumber(y)));

                    if (phoneNumbers != null && phoneNumbers.Count() > 0)
                    {
                        phoneNumberRepository.Upsert(phoneNumbers);
                    }

                    // Unlike the phone block, a non-offline email repository skips only the email
                    // refresh and does not return early.
                    if (UnitOfWork.Instance.EmailAddressRepository is EmailAddressOfflineRepository emailAdressRepository)
                    {
                        emailAdressRepository.DeleteByConnectedObjectType(TypDanychRekordu.Client, ids);

                        var emailAddresses = SelectManyNotNull(dtos, x => x.AdresyEmail?.Select(y => VendoMapper.ReadEmailAddress(y)));

                        if (emailAddresses != null && emailAddresses.Count() > 0)
                        {
                            emailAdressRepository.Upsert(emailAddresses);
                        }
                    }
                },
                deletedIds => repository.DeleteList(deletedIds),
                (total, current) => progress?.Invoke(null, total, current),
                cancellationToken: token,
                readArchive: false);
        }
        
        /// <summary>
        /// Needs both the listing permission for client people and the client card editing
        /// permission. It reads people only for clients already stored and stops if there are none.
        /// </summary>
        private static void SynchronizeClientPeople(IterateProgressDelegate progress, CancellationToken token)
        {
            if (!VendoPermissionManager.HasPermissions(UprawnienieTyp.ECRMOsobaKlient_POKAZ_listowanie, UprawnienieTyp.ECRMKlient_POKAZ_edycjaKartyKlienta))
            {
                return;
            }

            if (!(UnitOfWork.Instance.ClientRepository is ClientOfflineRepository clientRepository))
            {
                return;
            }

            var clientIds = clientRepository.GetIds();

            if (clientIds.Length == 0)
            {
                return;
            }

            if (!(UnitOfWork.Instance.ClientPersonRepository is ClientPersonOfflineRepository repository))
            {
                return;
            }

            var query = VendoQueryHelper.GetClientPersonOfflineQuery(null, clientIds);
            // The previous-permission check is what decides whether the last synchronization time
            // goes with the incremental query.
            SetSynchronizationMode(VendoPermissionManager.HasPermissionsPrevious(UprawnienieTyp.ECRMOsobaKlient_POKAZ_listowanie, UprawnienieTyp.ECRMKlient_POKAZ_edycjaKartyKlienta), 
                query, repository.GetIds());

            VendoSynchronizeHelper.ReadApiListComplex(
                query,
                dto => ProfileManager.Instance.Api.VendoUserContext.CRMOsobyKlienta.Lista(dto, cancellationToken: token),
                dtos =>
                {
                    repository.Upsert(dtos.Select(x => VendoMapper.ReadClientPerson(x)));

                    var ids = dtos.Select(x => x.ID).ToArray();

                    {
                        // Connections are upserted without deleting old ones first.
                        var clientPersonConnections = SelectManyNotNull(dtos, 
                            x => x.Powiazania?.Select(y => VendoMapper.ReadClientPersonConnection(y)));

                        if(clientPersonConnections != null && clientPersonConnections.Count() > 0)
                        {
                            UnitOfWork.Instance.ClientPersonConnectionRepository.Upsert(clientPersonConnections);
                        }
                    }

                    if (!(UnitOfWork.Instance.PhoneNumberRepository is PhoneNumberOfflineRepository phoneNumberRepository))
                    {
                        return;
                    }

                    // Contacts are replaced per person, keyed on PersonContact, so client-level
                    // contacts with the same ids are not touched.
                    phoneNumberRepository.DeleteByConnectedObjectType(TypDanychRekordu.PersonContact, ids);

                    var phoneNumbers = SelectManyNotNull(dtos, x => x.Telefony?.Select(y => VendoMapper.ReadPhoneNumber(y)));

                    if (phoneNumbers != null && phoneNumbers.Count() > 0)
                    {
                        phoneNumberRepository.Upsert(phoneNumbers);
                    }

                    if (UnitOfWork.Instance.EmailAddressRepository is EmailAddressOfflineRepository emailAdressRepository)
                    {
                        emailAdressRepository.DeleteByConnectedObjectType(TypDanychRekordu.PersonContact, ids);

                        var emailAddresses = SelectManyNotNull(dtos, x => x.Emaile?.Select(y => VendoMapper.ReadEmailAddress(y)));

                        if (emailAddresses != null && emailAddresses.Count() > 0)
                        {
                            emailAdressRepository.Upsert(emailAddresses);
                        }
                    }
                },
                deletedIds => repository.DeleteList(deletedIds),
                (total, current) => progress?.Invoke(null, total, current),
                cancellationToken: token,
                readArchive: false);
        }

        /// <summary>
        /// Individual prices are not limited to stored articles or clients, so this step runs even
        /// when both are empty.
        /// </summary>
        private static void SynchronizeIndividualPrices(IterateProgressDelegate progress, CancellationToken token)
        {
            if (!VendoPermissionManager.CanAccessArticlesModule && !VendoPermissionManager.CanAccessDocumentsModule)
            {
                return;
            }

            if (!(UnitOfWork.Instance.IndividualPriceRepository is IndividualPriceOfflineRepository repository))
            {
                return;
            }

            var query = VendoQueryHelper.GetIndividualPriceQuery();
            SetSynchronizationMode(VendoPermissionManager.CouldAccessArticlesModule || VendoPermissionManager.CouldAccessDocumentsModule, query, repository.GetIds());

            VendoSynchronizeHelper.ReadApiListComplex(
                query,
                dto => ProfileManager.Instance.Api.VendoUserContext.MagazynTowary.CenyIndywidualne(dto, cancellationToken: token),
                dtos => repository.Upsert(dtos.Select(VendoMapper.ReadIndividualPrice)),
                deleteIds => repository.DeleteList(deleteIds),
                (total, current) => progress?.Invoke(null, total, current),
                cancellationToken: token,
                readArchive: false);
        }

        /// <summary>
        /// Campaign limits are read for stored articles only. The stored limit ids go into
        /// incremental queries, never the timestamp.
        /// </summary>
        private static void SynchronizeMarketingCampaignArticleLimits(IterateProgressDelegate progress, CancellationToken token)
        {
            if (!VendoPermissionManager.CanAccessArticlesModule && !VendoPermissionManager.CanAccessDocumentsModule)
            {
                return;
            }

            if (!(UnitOfWork.Instance.ArticleRepository is ArticleOfflineRepository articleRepository))
            {
                return;
            }

            var ids = articleRepository.GetIds();

            if (ids.Length == 0)
            {
                return;
            }

            var query = VendoQueryHelper.GetMarketingCampaignArticleLimitQuery(ids);

            SetSynchronizationMode(false, query, UnitOfWork.Instance.MarketingCampaignArticleLimitRepository.GetIds());

            VendoSynchronizeHelper.ReadApiListComplex(
                query,
                dto => ProfileManager.Instance.Api.VendoUserContext.CRMAkcje.LimityTowarow(dto, cancellationToken: token),
                dtos => UnitOfWork.Instance.MarketingCampaignArticleLimitRepository.Upsert(dtos.Select(x => VendoMapper.ReadMarketingCampaignArticleLimit(x))),
                deleteIds => UnitOfWork.Instance.MarketingCampaignArticleLimitRepository.DeleteList(deleteIds),
                (total, current) => progress?.Invoke(null, total, current),
                cancellationToken: token,
                readArchive: false);
        }

        /// <summary>
        /// Campaign members are read for stored clients only, following the same rules as the
        /// article limits.
        /// </summary>
        private static void SynchronizeMarketingCampaignMember(IterateProgressDelegate progress, CancellationToken token)
        {
            if (!VendoPermissionManager.CanAccessArticlesModule && !VendoPermissionManager.CanAccessDocumentsModule)
            {
                return;
            }

            if (!(UnitOfWork.Instance.ClientRepository is ClientOfflineRepository clientRepository))
            {
                return;
            }

            var ids = clientRepository.GetIds();

            if (ids.Length == 0)
            {
                return;
            }

            var query = VendoQueryHelper.GetMarketingCampaignMemberQuery(ids);

            SetSynchronizationMode(false, query, UnitOfWork.Instance.MarketingCampaignMemberRepository.GetIds());

            VendoSynchronizeHelper.ReadApiListComplex(
                query,
                dto => ProfileManager.Instance.Api.VendoUserContext.CRMAkcje.Uczestnicy(dto, cancellationToken: token),
                dtos => UnitOfWork.Instance.MarketingCampaignMemberRepository.Upsert(dtos.Select(x => VendoMapper.ReadMarketingCampaignMember(x))),
                deleteIds => UnitOfWork.Instance.MarketingCampaignMemberRepository.DeleteList(deleteIds),
                (total, current) => progress?.Invoke(null, total, current),
                cancellationToken: token,
                readArchive: false);
        }

        #endregion

        #region Synchronize Documents

        private static void SynchronizeDocuments(IterateProgressDelegate progress, CancellationToken token)
        {
            // Failed document sends are collected into a set and passed to
            // DeleteDocumentsOutOfDate, so documents that could not be sent are kept.
            var ids = SynchronizeEntities<Entities.Document>(cancellationToken: token).ToHashSet();

            var repository = UnitOfWork.Instance.DocumentRepository as DocumentOfflineRepository;

            if (repository == null)
            {
                return;
            }

            repository.DeleteDocumentsOutOfDate(5, ids);

            // The documents still stored after the clean-up decide which documents are read back.
            // When none remain, nothing is read.
            var localChanges = repository.GetIds();

            if (localChanges.Length == 0)
            {
                return;
            }

            var query = VendoQueryHelper.GetDocumentOfflineListQuery(localChanges);

            VendoSynchronizeHelper.ReadApiListComplex(
                query,
                dto => ProfileManager.Instance.Api.VendoUserContext.DokumentyDokumenty.Lista(dto, cancellationToken: token),
                dtos =>
                {
                    if (dtos.Length == 0)
                    {
                        return;
                    }

                    var documentIds = dtos.Select(x => x.ID).ToArray();

                    // Each returned document is deleted and then inserted again, so stored fields
                    // the server no longer has do not survive. Positions are upserted afterwards
                    // for the whole batch.
                    repository.DeleteList(documentIds);

                    repository.Upsert(dtos.Select(x => VendoMapper.ReadDocument(x)));

                    if (UnitOfWork.Instance.DocumentPositionRepository is DocumentPositionOfflineRepository documentPositionRepository)
                    {
                        documentPositionRepository.Upsert(SelectManyNotNull(dtos, x => x.Pozycje.Select(y => VendoMapper.ReadDocumentPosition(y))));
                    }
                },
                deleteIds => repository.DeleteList(deleteIds),
                (total, current) => progress?.Invoke(null, total, current),
                cancellationToken: token,
                readArchive: false);
        }

        private static void SynchronizeEvents(IterateProgressDelegate progress, CancellationToken token)
        {
            // Holds the ids whose send threw, not the ones sent; they are then passed to
            // DeleteList with deleteFromOffline set.
            var synchronizedChange = SynchronizeEntities<Entities.Event>(cancellationToken: token);

            if (!(UnitOfWork.Instance.EventRepository is EventOfflineRepository eventRepository))
            {
                return;
            }

            eventRepository.DeleteList(synchronizedChange, deleteFromOffline: true);

            // The permission check comes after the push and the delete, so local events are still
            // sent when the user cannot list events.
            if (!VendoPermissionManager.CanAccessEventsModule)
            {
                return;
            }

            var query = VendoQueryHelper.GetEventOfflineQuery();

            VendoSynchronizeHelper.ReadApiListSimple(
                query,
                dto => ProfileManager.Instance.Api.VendoUserContext.CRMZdarzenia.Lista(dto, cancellationToken: token),
                dtos => eventRepository.Upsert(dtos.Select(x => VendoMapper.ReadEvent(x))),
                (total, current) => progress?.Invoke(null, total, current),
                cancellationToken: token);
        }

        /// <summary>
        /// Needs the case-view permission. Reads every event belonging to the cases that stored
        /// events point to, so case members that were never downloaded are added.
        /// </summary>
        private static void SynchronizeCases(IterateProgressDelegate progress, CancellationToken token)
        {
            if (!VendoPermissionManager.HasPermissions(UprawnienieTyp.ECRMZdarzenie_POKAZ_spraw))
            {
                return;
            }

            if (!(UnitOfWork.Instance.EventRepository is EventOfflineRepository eventRepository))
            {
                return;
            }

            var caseIds = eventRepository.GetCaseIds();

            if (caseIds.Length == 0)
            {
                return;
            }

            var query = VendoQueryHelper.GetEventCaseOfflineQuery(caseIds.ToArray());

            VendoSynchronizeHelper.ReadApiListSimple(
                query,
                dto => ProfileManager.Instance.Api.VendoUserContext.CRMZdarzenia.Lista(dto, cancellationToken: token),
                dtos => eventRepository.Upsert(dtos.Select(x => VendoMapper.ReadEvent(x))),
                (total, current) => progress?.Invoke(null, total, current),
                cancellationToken: token);
        }

        /// <summary>
        /// Sends pending attachments whose object and owner are both known on the server. With
        /// deleteFromOffline, sent ones are removed locally in offline mode.
        /// </summary>
        private static void SynchronizeAttachments(IterateProgressDelegate progress, CancellationToken token)
        {
            SynchronizeEntities<Entities.Attachment>(out IList<Entities.Attachment> synchronizedChanges, deleteFromOffline: true, cancellationToken: token);
        }

        /// <summary>
        /// Called after an event is sent. It looks for pending references from this event to
        /// documents, re-points them to the online event id, stores them, and sends the referenced
        /// document. Sending the document reaches SynchronizeEventReferencesForDocument, which
        /// sends the reference itself. A failed repository check ends the whole scan, not just the
        /// current reference.
        /// </summary>
        private static void SynchronizeEventReferencesForEvent(int eventId, int onlineId, CancellationToken token)
        {
            // Check if this event has any event references which can be send now
            var eventReferences = VendoSynchronizeHelper.ReadLocalChanges<Entities.EventReference>();

            foreach (var eventReference in eventReferences)
            {
                // Matching the online id as well picks up a reference already re-pointed by an
                // earlier pass whose document send did not finish.
                if (eventReference.EventId == eventId || eventReference.EventId == onlineId)
                {
                    // Może być przypisany do dokumentu, którego numer nie zostanie nigdy nadany - np błąd po zapisaniu 
                    // Musi tutaj zostać sprawdzenie 
                    if (eventReference.ReferenceType == (int)TypDanychRekordu.DocumentHeader)
                    {
                        eventReference.EventId = onlineId;

                        if (!(UnitOfWork.Instance.EventReferenceRepository is EventReferenceOfflineRepository eventReferenceRepository))
                        {
                            return;
                        }

                        eventReferenceRepository.Upsert(eventReference);

                        if (!(UnitOfWork.Instance.DocumentRepository is DocumentOfflineRepository documentRepository))
                        {
                            return;
                        }

                        var document = documentRepository.Get(eventReference.ReferenceId);
                        if(document != null)
                        {
                            SynchronizeDocument(document, token);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Called after a document is sent. Every pending document-type reference that names this
        /// local document is re-pointed to the online document id and sent. The new ReferenceId is
        /// not stored locally before the send.
        /// </summary>
        private static void SynchronizeEventReferencesForDocument(int documentId, int onlineId, CancellationToken token)
        {
            // Check if this document has any event references which can be send now
            var eventReferences = VendoSynchronizeHelper.ReadLocalChanges<Entities.EventReference>();

            foreach (var eventReference in eventReferences)
            {
                if (eventReference.ReferenceType == (int)TypDanychRekordu.DocumentHeader)
                {
                    if (eventReference.ReferenceId == documentId)
                    {
                        eventReference.ReferenceId = onlineId;

                        SynchronizeEventReferenceForDocument(eventReference, token);
                    }
                }
            }
        }

        /// <summary>
        /// A reference can only be sent once both ends exist on the server. A negative EventId is
        /// resolved by sending the event first and storing the returned id. If it is still negative
        /// afterwards, the reference is returned unsent and stays pending.
        /// </summary>
        private static Entities.EventReference SynchronizeEventReferenceForDocument(Entities.EventReference entity, CancellationToken token)
        {
            if (entity.EventId < 0)
            {
                if (!(UnitOfWork.Instance.EventRepository is EventOfflineRepository eventRepository))
                {
                    return null;
                }

                if (!(UnitOfWork.Instance.EventReferenceRepository is EventReferenceOfflineRepository eventReferenceRepository))
                {
                    return null;
                }

                var eventEntity = SynchronizeEntity(eventRepository.Get(entity.EventId), token);

                entity.EventId = eventEntity.Id.Value;

                eventReferenceRepository.Upsert(entity);
            }

            if (entity.EventId < 0)
            {
                return entity;
            }

            // References are create-only through DodajPowiazanie. This is one of the calls that
            // passes true for ignoreIdWhenComparing, along with SynchronizeDocument.
            return VendoSynchronizeHelper.SynchronizeEntity<Entities.EventReference, ZdarzeniePowiazanieNoweDTO>(entity,
                null,
                null,
                (x, requestId) => ProfileManager.Instance.Api.VendoUserContext.CRMZdarzenia.DodajPowiazanie(VendoMapper.CreateEventReference(x), requestId),
                null,
                null,
                null,
                true);
        }

        /// <summary>
        /// Re-points and sends attachments saved under the owner's local id. The owner id change is
        /// stored before the send, so an attachment whose send throws still names the online owner
        /// and is sent later by the attachment step. On success the local copy is deleted.
        /// </summary>
        private static void SynchronizeAttachmentsForOwner(TypDanychRekordu dataType, int id, int onlineId, CancellationToken token)
        {
            var localChanges = VendoSynchronizeHelper.ReadLocalChanges<Entities.Attachment>();

            if (!(UnitOfWork.Instance.AttachmentRepository is AttachmentOfflineRepository repository))
            {
                return;
            }

            foreach (var change in localChanges)
            {
                if (change.OwnerDataType == (int)dataType && change.OwnerId == id)
                {
                    try
                    {
                        change.OwnerId = onlineId;
                        repository.Upsert(change);
                        SynchronizeAttachment(change, token);
                        repository.Delete(change);
                    }
                    catch (Exception)
                    {
                    }
                }
            }
        }

        /// <summary>
        /// Works like SynchronizeAttachmentsForOwner, matching on the object type and id. Once the
        /// loop ends, surplus signature files of the online object are removed.
        /// </summary>
        private static void SynchronizeObjectFilesForOwner(TypDanychRekordu dataType, int id, int onlineId, CancellationToken token)
        {
            if (!(UnitOfWork.Instance.ObjectFileRepository is ObjectFileOfflineRepository repository))
            {
                return;
            }

            var localChanges = VendoSynchronizeHelper.ReadLocalChanges<Entities.ObjectFile>();

            foreach (var change in localChanges)
            {
                if (change.ObjectDataType == (int)dataType && change.ObjectId == id)
                {
                    try
                    {
                        change.ObjectId = onlineId;
                        repository.Upsert(change);
                        SynchronizeObjectFile(change, token);
                        repository.Delete(change);
                    }
                    catch (Exception)
                    { }
                }
            }

            FindAndDeleteOldSignatureFilesForObjects(dataType, onlineId, token);
        }

        /// <summary>
        /// After pushing pending files, every object that received a file is visited once per data
        /// type and object id, and its older signature files are removed. Each object is wrapped in
        /// its own try, so one failing object does not stop the rest.
        /// </summary>
        private static void SynchronizeObjectFiles(IterateProgressDelegate progress, CancellationToken token)
        {
            SynchronizeEntities<Entities.ObjectFile>(out IList<Entities.ObjectFile> synchronizedChanges, deleteFromOffline: true, cancellationToken: token);

            // Only files with a positive ObjectId take part, because the online lookup needs a
            // server id.
            foreach (var group in synchronizedChanges.Where(x => x.ObjectId > 0).GroupBy(x => x.EObjectDataType))
            {
                foreach (var innerGroup in group.GroupBy(x => x.ObjectId))
                {
                    try
                    {
                        var dtos = ProfileManager.Instance.Api.VendoUserContext.MediaPliki.PlikiObiektu(VendoQueryHelper.GetObjectFilesListQuery(group.Key, innerGroup.Key));
                        var objectFiles = dtos.Select(x => VendoMapper.ReadObjectFile(x, group.Key, innerGroup.Key));

                        // Delete old files if exists because if object was modified, then it was also synchronised, 
                        // but should only one new signature file.

                        FindAndDeleteOldSignatureFilesForObjects(group.Key, innerGroup.Key, token);
                    }
                    catch (Exception)
                    {
                    }
                }
            }
        }

        /// <summary>
        /// Keeps only the newest signature file of an object and deletes the others on the server.
        /// Files are sorted by the date parsed from the name, then by id, both descending, and
        /// everything after the first is deleted. For example, 11:00/id 9, 11:00/id 8 and 10:00/id
        /// 5 keep id 9 and delete ids 8 and 5. With one signature file or none, nothing is deleted.
        /// </summary>
        private static void FindAndDeleteOldSignatureFilesForObjects(TypDanychRekordu dataType, int objectId, CancellationToken? token)
        {
            // The file list comes from the online repository even in offline mode, so the clean-up
            // sees the server's current files.
            var objectFiles = new ObjectFileOnlineRepository().GetByOwner(dataType, objectId);

            var filesToDelete = new List<(DateTime datTimeCreated, int id)>();

            foreach (var file in objectFiles)
            {
                if (SignaturePadManager.IsSignatureFileName(file.Name, out var dateCreated))
                {
                    filesToDelete.Add((dateCreated, file.Id.Value));
                }
            }

            if (filesToDelete.Count > 1)
            {
                foreach (var file in filesToDelete.OrderByDescending(x => x.datTimeCreated).ThenByDescending(x => x.id).Skip(1))
                {
                    try
                    {
                        // A delete that throws is skipped and the rest go on.
                        ProfileManager.Instance.Api.VendoUserContext.MediaPliki.UsunPlikObiektu(file.id, cancellationToken: token);
                    }
                    catch (Exception)
                    {
                    }
                }
            }
        }

        /// <summary>
        /// Print templates are pushed first, then every stored template is deleted and the full
        /// server list is read again. Templates are never merged.
        /// </summary>
        private static void SynchronizeMobilePrintTemplates(IterateProgressDelegate progress, CancellationToken token)
        {
            SynchronizeEntities<Entities.MobilePrintTemplate>(cancellationToken: token);

            if (!(UnitOfWork.Instance.MobilePrintTemplatesRepository is MobilePrintTemplateOfflineRepository repository))
            {
                return;
            }

            var ids = repository.GetIds();

            if (ids.Length > 0)
            {
                repository.DeleteList(ids: ids); // delete all
            }

            var talteZaMobilnySzablonWydrukuZapytanie = VendoQueryHelper.GetMobilePrintTemplatesQuery();

            VendoSynchronizeHelper.ReadApiArray(talteZaMobilnySzablonWydrukuZapytanie,
                dto => ProfileManager.Instance.Api.VendoUserContext.ProgramTalteZa.MobilneSzablonyWydruku(dto, cancellationToken: token).Rekordy,
                dtos => repository.Upsert(dtos.Select(VendoMapper.ReadMobilePrintTemplate)),
                (total, current) => progress?.Invoke(null, total, current),
                cancellationToken: token);
        }

        #endregion

        #region Synchronize Works

        /// <summary>
        /// Sends pending works whose connected object is known, removing sent ones locally in
        /// offline mode.
        /// </summary>
        private static void SynchronizeWorks(IterateProgressDelegate progress, CancellationToken token)
        {
            SynchronizeEntities<Entities.Work>(out IList<Entities.Work> synchronizedChanges, deleteFromOffline: true, cancellationToken: token);
        }

        /// <summary>
        /// Re-points works tied to the owner's local id and sends them, deleting each local copy
        /// after a send that does not throw. The list is copied with ToList before the loop, so
        /// changing ConnectedObjectID inside it cannot affect the filter while it runs. The new id
        /// is not stored before the send.
        /// </summary>
        private static void SynchronizeWorksForOwner(TypDanychRekordu dataType, int id, int onlineId, CancellationToken token)
        {
            if (!(UnitOfWork.Instance.WorkRepository is WorkOfflineRepository repository))
            {
                return;
            }

            // local changes should contain only works with temporary connected ids!
            foreach (var work in VendoSynchronizeHelper.ReadLocalChanges<Entities.Work>().ToList().Where(x => x.ConnectedObjectDataType == (int)dataType && x.ConnectedObjectID == id).ToList())
            {
                try
                {
                    work.ConnectedObjectID = onlineId;
                    SynchronizeWork(work, token);
                    repository.Delete(work);
                }
                catch (Exception) // don't kill it if some error occurs
                { }
            }
        }

        /// <summary>
        /// Sends pending GPS history entries, removing sent ones locally in offline mode.
        /// </summary>
        private static void SynchronizeLocations(IterateProgressDelegate progress, CancellationToken token)
        {
            SynchronizeEntities<Entities.GpsHistory>(out IList<Entities.GpsHistory> synchronizedChanges, deleteFromOffline: true, cancellationToken: token);
        }

        /// <summary>
        /// Same as SynchronizeWorksForOwner for GPS entries. The filter is not copied with ToList
        /// first, so it is evaluated lazily while ConnectedObjectID changes inside the loop.
        /// </summary>
        private static void SynchronizeLocationsForOwner(TypDanychRekordu dataType, int id, int onlineId, CancellationToken token)
        {
            if (!(UnitOfWork.Instance.GpsHistoryRepository is GpsHistoryOfflineRepository repository))
            {
                return;
            }

            // local changes should contain only locations with temporary connected ids!
            foreach (var location in VendoSynchronizeHelper.ReadLocalChanges<Entities.GpsHistory>().Where(x => x.ConnectedObjectDataType == (int)dataType && x.ConnectedObjectID == id))
            {
                try
                {
                    location.ConnectedObjectID = onlineId;
                    SynchronizeLocation(location, token);
                    repository.Delete(location);
                }
                catch (Exception) // don't kill it if some error occurs
                { }
            }
        }

        #endregion

        #region Synchronize Cash Register

        private static void SynchronizeCashRegister(IterateProgressDelegate progress, CancellationToken token)
        {
            // Failed payment sends are collected into a set and passed to
            // DeleteCashRegistersOutOfDate, so payments that could not be sent are kept.
            var synchronizedChanges = SynchronizeEntities<Entities.CashRegister>(cancellationToken: token).ToHashSet();

            if (!(UnitOfWork.Instance.CashRegisterRepository is CashRegisterOfflineRepository repository))
            {
                return;
            }

            repository.DeleteCashRegistersOutOfDate(5, synchronizedChanges);

            var cashRegisterIds = repository.GetIds(); 

            if (cashRegisterIds.Length == 0)
            {
                return;
            }

            // Each stored payment is read back from the server separately, one query per id. The
            // payment's own stored DocumentId is passed to the mapper, so the refreshed record
            // keeps its local document link.
            foreach (var id in cashRegisterIds)
            {
                var cashRegisterEntity = repository.Get(id);

                var query = VendoQueryHelper.GetCashRegisterQuery(id);
                Func<PlatnoscZapytanieDTO, PlatnoscDTO[]> read = dto => ProfileManager.Instance.Api.VendoUserContext.PlatnosciPlatnosci.Lista(dto).Rekordy;
                
                // Get CashRegister entity updated
                Action<PlatnoscDTO[]> save = dtos => 
                {
                    repository.Upsert(dtos.Select(x => VendoMapper.ReadCashRegister(x, cashRegisterEntity.DocumentId)));
                };

                VendoSynchronizeHelper.ReadApiArray(query, read, save, (total, current) => progress?.Invoke(null, total, current), cancellationToken: token);
            }
        }

        #endregion

        #region Synchronize Helpers

        /// <summary>
        /// Flattens the per-item sequences and skips items whose selector returns null. For
        /// example, [a,b], null and [c] give a, b, c. A null source is not handled and throws.
        /// </summary>
        private static IEnumerable<TResult> SelectManyNotNull<TSource, TResult>(this IEnumerable<TSource> source, Func<TSource, IEnumerable<TResult>> selector)
        {
            return source.Select(selector).Where(sequence => sequence != null).SelectMany(x => x);
        }

        /// <summary>
        /// Turns a list query into an incremental one. In complete mode, or when nothing of this
        /// kind is stored, the query is left as a full read. Otherwise it is flagged as a
        /// synchronization and carries the stored ids; the profile's last synchronization time is
        /// added only when asked. For example, in incremental mode with article ids [4, 9], the
        /// query gets CzySynchronizacja true and those two ids.
        /// </summary>
        private static void SetSynchronizationMode(bool setSynchronizationDateTime, ListaDostosowanaZapytanieDTO model, int[] ids)
        {
            if (s_isCompleteMode || ids.Length == 0)
            {
                return;
            }

            model.CzySynchronizacja = true;
            model.ZsynchronizawaneID = ids;

            if (setSynchronizationDateTime)
            {
                model.OstatniaSynchronizacjaDataCzas = ProfileManager.Instance.Profile.SynchronizeDateTime;
            }
        }

        #endregion
    }
}
