/*
 * Pulls record lists from a remote API page by page and hands each batch to caller callbacks
 * inside a local database transaction, and pushes locally queued entity changes back to the API
 * before storing the server's version. ReadApiListSimple and ReadApiListComplex both delegate to
 * ReadApiListBase, which consumes the lazy pager ReadApiListInner; the pager changes the caller's
 * parameter object (cursor flag, cursor name, page index) between requests. ReadLocalChanges loads
 * entities that have an entry in the mobile record repository, and SynchronizeEntity sends one
 * such entity by create or update, optionally re-reads it, saves the result and removes its queue
 * entry. Cancellation is checked between steps, and returning early skips Commit.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using ELMEVEX.Data.DB;
using ELMEVEX.Utils;
using Vendo.API.DTO;
using Allaren.Data.Integration;
using TalteZa.Entities;

namespace TalteZa.Data.Integration
{
    public class VendoSynchronizeHelper
    {
        #region API

        /// <summary>
        /// Makes a single unpaged call and passes the whole array to action. Progress gets (length,
        /// length - 1), so 20 items report (20, 19), matching the last-zero-based-index convention
        /// of ReadApiListBase. An empty array skips action and progress, but the transaction is
        /// still committed.
        /// </summary>
        public static void ReadApiArray<TParameter, TResult>(TParameter parameter, Func<TParameter, TResult[]> method, Action<TResult[]> action, Action<int, int> progress = null, CancellationToken? cancellationToken = null, bool readArchive = false)
        {
            if (cancellationToken?.IsCancellationRequested ?? false)
                return;

            using (IDbLink link = DbManager.CreateLink())
            {
                using (var tran = link.Begin())
                {
                    TResult[] resultList = method(parameter);

                    if (resultList.Length > 0)
                    {
                        action(resultList);

                        if (progress != null)
                            progress(resultList.Length, resultList.Length - 1);
                    }

                    tran.Commit();
                }
            }
        }

        /// <summary>
        /// Passes a null deleteAction, so no missing-ID deletions are reported on this path.
        /// </summary>
        public static void ReadApiListSimple<TParameter, TResult>(TParameter parameter, Func<TParameter, ListaDTO<TResult>> method, Action<TResult[]> action, Action<int, int> progress = null, CancellationToken? cancellationToken = null, bool forceRunSynchronously = false, bool useCursor = true, bool readArchive = false, bool logRequest = false)
            where TParameter : ListaZapytanieDTO
        {
            ReadApiListBase(parameter, method, action, null, progress, cancellationToken, forceRunSynchronously, useCursor);
        }

        /// <summary>
        /// Always pages with a cursor, and forwards deleteAction so the IDs listed in BrakujaceID
        /// of each page can be removed locally.
        /// </summary>
        public static void ReadApiListComplex<TParameter, TResult>(TParameter parameter, Func<TParameter, ListaRekordowDTO<TResult>> method, Action<TResult[]> action, Action<int[]> deleteAction = null, Action<int, int> progress = null, CancellationToken? cancellationToken = null, bool forceRunSynchronously = false, bool readArchive = false)
            where TParameter : ListaDostosowanaZapytanieDTO
        {
            ReadApiListBase(parameter, method, action, deleteAction, progress, cancellationToken, forceRunSynchronously, true);
        }

        /// <summary>
        /// Runs every page from ReadApiListInner through action within one transaction, and commits
        /// only if no cancellation is seen at any check.
        /// </summary>
        public static void ReadApiListBase<TParameter, TResult, TList>(TParameter parameter, Func<TParameter, TList> method, Action<TResult[]> action, Action<int[]> deleteAction = null, Action<int, int> progress = null, CancellationToken? cancellationToken = null, bool forceRunSynchronously = false, bool useCursor = true)
            where TParameter : ListaZapytanieDTO
            where TList : ListaDTO<TResult>
        {
            using (IDbLink link = DbManager.CreateLink())
            {
                using (var tran = link.Begin())
                {
                    var count = 0;
                    var lockObj = new object();

                    if (cancellationToken?.IsCancellationRequested ?? false)
                        return;

                    foreach (ListaDTO<TResult> result in ReadApiListInner<TParameter, TResult>(parameter, method, useCursor))
                    {
                        if (cancellationToken?.IsCancellationRequested ?? false)
                            return;

                        // Without a cursor the total is unknown and stays 0.
                        var allRows = result.Cursor?.LiczbaWszystkichRekordow ?? 0;
                        var mustBeRead = 0;

                        lock (lockObj)
                        {
                            // Records still expected before this page is counted. For example,
                            // with a total of 1200 and 1000 already read, mustBeRead is 200.
                            mustBeRead = allRows - count;
                        }

                        lock (lockObj)
                        {
                            count += result.Rekordy.Length;
                        }

                        if (cancellationToken?.IsCancellationRequested ?? false)
                            return;

                        action(result.Rekordy);

                        if (cancellationToken?.IsCancellationRequested ?? false)
                            return;

                        if (result is ListaRekordowDTO<TResult> complex && complex.BrakujaceID != null && complex.BrakujaceID.Length > 0 && deleteAction != null)
                            deleteAction(complex.BrakujaceID);

                        // The first value is the known total, or the running count when there is
                        // no cursor. The second is the index of the last record handled, so two
                        // full pages without a cursor report (1000, 999).
                        if (progress != null)
                            progress(allRows > 0 ? allRows : count, count - 1);

                        // Stops once this page exactly covers the remaining records (200 - 200 = 0
                        // in the example above). Because the pager is lazy, breaking here also
                        // avoids another API request. Without a cursor this only triggers for an
                        // empty first page, so otherwise the pager's own stop condition ends the
                        // loop.
                        if (mustBeRead - result.Rekordy.Length == 0)
                            break;
                    }

                    // A cancellation after the last page still prevents the commit.
                    if (cancellationToken?.IsCancellationRequested ?? false)
                        return;

                    tran.Commit();
                }
            }
        }

        #endregion

        #region Local methods

        /// <summary>
        /// ToArray fixes the queued IDs before any entity is loaded. ToList forces every GetByKey
        /// call while the link is still open, before it is disposed on return.
        /// </summary>
        public static IList<TEntity> ReadLocalChanges<TEntity>()
            where TEntity : class, ILogicEntity, new()
        {
            using (IDbLink link = DbManager.CreateLink())
                return UnitOfWork.Instance.MobileRecordRepository.GetByRecordDataType(new TEntity().GetDataType()).Select(x => x.RecordId).ToArray().Select(i => ELMEVEX.Data.DB.Entity.EntityTable.GetByKey<TEntity>(link, i)).ToList();
        }

        /// <summary>
        /// A mobile record means the entity has a pending local change. A negative RecordId marks
        /// an entity created only locally, which goes through createMethod and takes the
        /// server-assigned ID. Otherwise updateMethod is used.
        /// </summary>
        public static TEntity SynchronizeEntity<TEntity, TModel>(TEntity entity, Func<TModel, TEntity> mapper = null, Func<int, ListaDTO<TModel>> readMethod = null, Func<TEntity, string, UtworzonyRekordDTO> createMethod = null, Action<TEntity, string> updateMethod = null, Action<TEntity> checkSynchronization = null, Action<TModel> additionalUpdates = null, bool? delete = false, bool ignoreIdWhenComparing = true)
            where TEntity : class, ILogicEntity
        {
            int id = entity.Id.Value;
            MobileRecord record = UnitOfWork.Instance.MobileRecordRepository.Get(id, (int)entity.GetDataType());
            // Blocked records are rejected before any API call.
            if (record?.IsSynchronizationBlocked == true)
                throw new Exception("Obiekt zsynchronizowany i zablokowany, brak informacji zwrotnej");

            bool isCreate = record != null;
            bool isCreateRequest = isCreate && record.RecordId < 0;

            if (isCreate)
            {
                if (checkSynchronization != null)
                    checkSynchronization(entity);

                // A new GUID is generated and saved before the API call only when no request is
                // registered, so a retry of a registered request reuses the same identifier.
                if (!record.IsRequestRegistered)
                {
                    record.RecordIdentifier = Guid.NewGuid().ToString();
                    UnitOfWork.Instance.MobileRecordRepository.Upsert(record);
                }

                {
                    string identifier = record.RecordIdentifier;

                    try
                    {
                        if (!isCreateRequest)
                        {
                            if (updateMethod != null)
                                updateMethod(entity, identifier);
                        }
                        else
                        {
                            if (createMethod != null)
                                id = createMethod(entity, identifier).ID;
                        }
                    }
                    catch (VendoApiException error)
                    {
                        // A Preprocess failure stores the API message and clears the identifier.
                        // Any other status stores a blocked-for-editing message. In both cases the
                        // record is saved and the exception is rethrown with that message.
                        if (error.Status != VendoApiExceptionStatus.Preprocess)
                            record.Information = "Synchronizacja nie powiodła się, obiekt zablokowany do edycji";
                        else
                        {
                            record.Information = "Synchronizacja nie powiodła się: " + error.Message;
                            record.RecordIdentifier = null;
                        }

                        UnitOfWork.Instance.MobileRecordRepository.Upsert(record);

                        throw new VendoApiException(error.Status, record.Information);
                    }
                }
            }

            bool synchronize = readMethod != null;
            TModel model = default(TModel);
            if (synchronize)
            {
                // The entity is re-read by the possibly new ID. With ignoreIdWhenComparing the
                // first returned record is taken; otherwise the record's "ID" value must equal id.
                model = readMethod(id).Rekordy.FirstOrDefault(x => ignoreIdWhenComparing || Equals(x.GetValue("ID"), id));

                // No returned record blocks the mobile record and throws, and nothing is written
                // to the entity repository.
                if (model == null)
                {
                    if (record != null)
                    {
                        record.IsSynchronizationBlocked = true;
                        UnitOfWork.Instance.MobileRecordRepository.Upsert(record);
                    }
                    throw new Exception("Obiekt zsynchronizowany i zablokowany, brak informacji zwrotnej");
                }
            }

            using (IDbLink link = DbManager.CreateLink())
            {
                using (var tran = link.Begin())
                {
                    // When readMethod is given, mapper must also be supplied to turn the fetched
                    // model into the entity to store.
                    TEntity result = synchronize ? mapper(model) : entity;
                    // After a create, the stored entity remembers the previous local (negative)
                    // ID.
                    if (id != entity.Id.Value)
                        result.SetOldId(entity.Id.Value);

                    var currentRepository = UnitOfWork.Instance.GetRepositoryByEntity<TEntity>();
                    currentRepository.Upsert(result);

                    if (additionalUpdates != null)
                        additionalUpdates(model);

                    // With delete the entity is upserted and then deleted in the same transaction,
                    // and null is returned.
                    if (delete == true)
                        currentRepository.Delete(result);

                    // The queue entry is removed under the original local ID and type, and only if
                    // one existed.
                    if (isCreate)
                        UnitOfWork.Instance.MobileRecordRepository.Delete(entity.Id.Value, (int)entity.GetDataType());

                    tran.Commit();

                    return delete == true ? null : result;
                }
            }
        }

        #endregion

        #region Private methods

        /// <summary>
        /// Requests 500 records per page starting at index 0, yielding each response before
        /// preparing the next request. With a cursor it continues while the returned page's index
        /// plus its size is at most the total: for a total of 1200, pages at 0 and 500 continue and
        /// the page at 1000 stops. Without a cursor it continues only while a full page of the
        /// requested size comes back.
        /// </summary>
        private static IEnumerable<ListaDTO<TResult>> ReadApiListInner<TParameter, TResult>(TParameter parameter, Func<TParameter, ListaDTO<TResult>> method, bool useCursor = true)
            where TParameter : ListaZapytanieDTO
        {
            TParameter currentParameter = parameter;
            currentParameter.Cursor = useCursor;
            currentParameter.Strona = new PorcjaListyDTO
            {
                Indeks = 0,
                LiczbaRekordow = 500
            };

            bool returnValue;

            do
            {
                ListaDTO<TResult> result = method(currentParameter);
                yield return result;

                // The cursor name from the response is sent with the next request so the server
                // continues the same listing.
                currentParameter.CursorNazwa = result.Cursor?.Nazwa;
                returnValue = result.Cursor != null ? (result.Strona.Indeks + result.Strona.LiczbaRekordow <= result.Cursor.LiczbaWszystkichRekordow) : result.Strona.LiczbaRekordow == currentParameter.Strona.LiczbaRekordow;
                // Advances by the requested page size, not by the number of records returned.
                currentParameter.Strona.Indeks += currentParameter.Strona.LiczbaRekordow;
            } while (returnValue);
        }

        #endregion
    }
}
