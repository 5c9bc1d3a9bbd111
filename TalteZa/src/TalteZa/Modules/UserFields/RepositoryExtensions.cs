/*
 * Feeds the user field definitions and dictionaries carried in a DTO record list into the
 * UserFieldsLookupManager cache, under the repository's data type. The list itself is passed on
 * unchanged. The public extension gets the data type from the repository. The private overload
 * checks that user fields are enabled and that the cached entry is missing or stale before it maps
 * and stores anything.
 */
using System;
using System.Linq;
using ELMEVEX.Utils;
using Vendo.API.DTO;
using Allaren.Data.Repositories;
using TalteZa.Data.Integration;

namespace TalteZa.Modules.UserFields
{
    public static class RepositoryExtensions
    {
        /// <summary>
        /// Przetwarza i zapisuje słowniki oraz definicje pól użytkownika z obiektu ListaRekordowDTO
        /// </summary>
        public static ListaRekordowDTO<T, TR> UserFields<T, TR, TEntity> (this ListaRekordowDTO<T, TR> list, Repository<TEntity> repository)
            where TR : class, new()
            where TEntity : class
        {
            Guard.ArgumentNotNull (repository, nameof (repository));
            // A repository without a data type has no cache key, so it is rejected here.
            if (repository.DataType == null)
                throw new NotSupportedException ("Invalid type of repository");
            return UserFields (list, (int)repository.DataType);
        }

        private static ListaRekordowDTO<T, TR> UserFields<T, TR> (this ListaRekordowDTO<T, TR> list, int dataType)
            {
            Guard.ArgumentNotNull (list, nameof (list));
            if (!UserFieldsLookupManager.Enabled (dataType))
                return list;
            // The DTO's collections are mapped and stored only when NeedsReload reports a missing
            // or expired entry; otherwise the cached entry stays. A collection missing from the
            // DTO is stored as null, which Get later turns into an empty array.
            if (UserFieldsLookupManager.NeedsReload (dataType))
                UserFieldsLookupManager.Set (dataType,
                    list?.PolaUzytkownikaDefinicje?
                        .Select (VendoMapper.ReadUserFieldDefinition).ToArray (),
                    list?.PolaUzytkownikaSlowniki?
                        .Select (VendoMapper.ReadUserFieldDictionary).ToArray ());
            // The same list is returned so the call can be chained.
            return list;
        }
    }
}
