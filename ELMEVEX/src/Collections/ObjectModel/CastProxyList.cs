/*
 * Wraps a non-generic IList so its items are exposed as TProxy by plain reference casts: the base
 * receives a lambda casting each item to TProxy, one casting back to TSource, and one that only
 * throws InvalidCastException.
 */
using System;
using System.Collections;

namespace ELMEVEX.Collections.ObjectModel
{
    public class CastProxyList<TSource, TProxy> : TransformProxyList<TSource, TProxy>
        where TSource : class, TProxy
        where TProxy : class
    {
        public CastProxyList(IList sourceCollection) :
            base(sourceCollection,
                x => (TProxy)(object)x,
                x => { throw new InvalidCastException();},
                (x) => (TSource)(object)x)
        { }
    }
}
