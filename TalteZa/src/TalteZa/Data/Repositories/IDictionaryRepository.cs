/*
 * Generic repository of dictionary items of type T that adds GetList, which returns them as a
 * list.
 */
using System.Collections.Generic;
using TalteZa.Data;
using Allaren.Data.Repositories;

namespace TalteZa.Data.Repositories
{
    /// <summary>
    /// Repozytorium słowników.
    /// </summary>    
    public interface IDictionaryRepository<T> : IRepository<T>
    {
        IList<T> GetList();
    }
}
