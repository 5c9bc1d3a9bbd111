/*
 * IScanner is a scanner contract that hands each read code to a callback as text. MockScanner
 * reads nothing: it blocks inside a progress window for two seconds, then posts an error with the
 * message TEST to onError. It never calls onResult.
 */
using System;
using System.Threading;
using System.Threading.Tasks;

namespace Allaren.Helpers
{
    public interface IScanner
    {
        Task Scan(Func<string, Task<bool>> onResult, Action<Exception> onError = null, bool skipCheckingPermissions = false);

        bool IsScanning { get; }
    }

    public class MockScanner : IScanner
    {
        public async Task Scan(Func<string, Task<bool>> onResult, Action<Exception> onError = null, bool skipCheckingPermissions = false)
        {
            await VendoUIManager.ShowProgressWindowAsync(this, async () =>
            {
                Thread.Sleep(2000);

                await VendoUIManager.PostAsync(this, () => onError?.Invoke(new Exception("TEST")));
            });
        }

        public bool IsScanning => false;
    }
}
