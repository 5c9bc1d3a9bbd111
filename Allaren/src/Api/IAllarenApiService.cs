/*
 * Returns a controller of the requested reference type; ignoring the result is flagged.
 */
using System.ComponentModel.Composition;
using JetBrains.Annotations;

namespace Allaren.Api
{
    [PublicAPI]
    public interface IAllarenApiService
    {
        [MustUseReturnValue]
        TController GetController<TController>() where TController : class;
    }
}
