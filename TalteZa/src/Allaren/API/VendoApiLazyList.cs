using System;
using System.Collections.Generic;
using Vendo.API.DTO;

namespace Allaren.API
{
    /// <summary>
    /// Lista wyników metody API zwracającej listę: wczytuje ją stronami (PorcjaListyDTO) w miarę odczytu.
    /// </summary>
    public static class VendoApiLazyList
    {
        public const int PageSize = 50;

        public static IList<TModel> Create<TModel, TDto, TQuery>(TQuery query, Func<TQuery, string, ListaDTO<TDto>> load, Func<TDto, TModel> map, int pageSize = PageSize)
            where TQuery : ListaZapytanieDTO
        {
            return new ApiPagedList<TModel, TDto, TQuery>(query, load, map, pageSize);
        }
    }
}
