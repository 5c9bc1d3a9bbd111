/*
 * Runs one scan and resolves the scanned text to an entity through a caller-supplied lookup. The
 * text and the entity go to onResult, and lookup exceptions go to onError. FindArticle uses this
 * with the article repository's GetByEanOrTid.
 */
using System;
using Vendo.Core.Helpers;
using TalteZa.Data;
using ELMEVEX.Utils;

namespace TalteZa.Device.Helpers
{
    public class VendoScannerHelper : ScannerHelper
    {
        public static void FindEntity<T>(Action<string, T> onResult, Func<string, T> findEntity, Action<Exception> onError = null, bool skipCheckingPermissions = false)
        {
            Guard.ArgumentNotNull(onResult, nameof(onResult));
            Guard.ArgumentNotNull(findEntity, nameof(findEntity));

            GetScanner(true).Scan(x =>
            {
                // The flag ends true only when a non-empty scan was looked up without an
                // exception; it is the value the scan callback returns.
                var error = true;

                if (!string.IsNullOrEmpty(x))
                {
                    var result = default(T);

                    try
                    {
                        result = findEntity(x);
                    }
                    catch (Exception ex)
                    {
                        error = false;
                        onError?.Invoke(ex);
                    }
                    finally
                    {
                        // onResult runs after a successful lookup, and also after a failed one
                        // when no onError was given, in which case it receives default(T) as the
                        // entity.
                        if (error || onError == null)
                            onResult(x, result);
                    }
                }

                return error;
            }, onError, skipCheckingPermissions);
        }

        public static void FindArticle(Action<string, Entities.Article> onResult, Action<Exception>onError = null, bool skipCheckingPermissions = false)
        {
            FindEntity(onResult, barcode => UnitOfWork.Instance.ArticleRepository.GetByEanOrTid(barcode), onError, skipCheckingPermissions);
        }
    }
}
