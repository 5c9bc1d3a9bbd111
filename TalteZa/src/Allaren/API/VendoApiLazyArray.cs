using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace Allaren.API
{
    /// <summary>
    /// Lista wyników metody API zwracającej tablicę: pobiera ją przy pierwszym dostępie.
    /// </summary>
    public static class VendoApiLazyArray
    {
        public static IList<TModel> Create<TModel, TDto, TQuery>(TQuery query, Func<TQuery, string, TDto[]> load, Func<TDto, TModel> map)
        {
            return new LazyArray<TModel>(() => (load(query, Guid.NewGuid().ToString()) ?? new TDto[0]).Select(map).ToList());
        }
    }
}
