/*
 * Contract for handling an exception asynchronously, given the app context and a caller context.
 */
using System;
using System.Threading.Tasks;

namespace FenraNix.UI
{
    public interface IExceptionHandler
    {
        Task HandleExceptionAsync(UIAppContext appContext, object context, Exception exception);
    }
}
