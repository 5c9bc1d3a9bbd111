/*
 * Picks a scanner behind IScanner: the platform's barcode scan service when there is one, else the
 * phone camera (IPhoneScanner) but only for confirmed reads, else null. The service scanner
 * subscribes to BarcodeScanned while a scan runs and unsubscribes in Stop, and a true answer from
 * the result callback ends the scan. The camera scanner hands the first code's text of each read
 * to the callback.
 */
using System;
using System.Linq;
using System.Threading.Tasks;
using Allaren.Framework;
using Allaren.Helpers;
using TalteZa;
using Vendo.Services;

namespace Vendo.Core.Helpers
{
    /// <summary>
    /// Gives the device's barcode scanner: the platform's scan service (VendoAppPlatformCore.GetBarcodeScannerService);
    /// where the device has none, a code the user asks to read (confirmCodeRead) is read with the phone's camera (IPhoneScanner).
    /// </summary>
    public class ScannerHelper
    {
        /// <summary>The scanner; null when the platform has no scan service.</summary>
        /// <param name="confirmCodeRead">whether the scanner asks the service to confirm each code it reads (the service's Start(object))</param>
        public static IScanner GetScanner(bool confirmCodeRead)
        {
            // An unset Current gives null here, so the camera fallback is tried.
            var service = VendoAppPlatformCore.Current?.GetBarcodeScannerService();
            if (service != null)
                return new BarcodeServiceScanner(service, confirmCodeRead);
            // With confirmCodeRead false and no service, the result is null.
            var camera = confirmCodeRead ? VendoDependencyManager.Get<IPhoneScanner>() : null;
            return camera == null ? null : new CameraScanner(camera);
        }

        private sealed class CameraScanner : IScanner
        {
            private readonly IPhoneScanner m_camera;

            public CameraScanner(IPhoneScanner camera)
            {
                m_camera = camera;
            }

            public bool IsScanning => m_camera.IsScanning;

            /// <summary>
            /// Passes the first code's text (null when there are no codes) to onResult and wraps
            /// its answer in a completed task; the camera's task is discarded, so Scan returns
            /// without waiting.
            /// </summary>
            public void Scan(Func<string, bool> onResult, Action<Exception> onError = null, bool skipCheckingPermissions = false, bool enableJoystick = true)
            {
                // the camera page's back (an OperationCanceledException) ends the scan as a device scanner's Stop does: no error
                _ = m_camera.Scan(codes => Task.FromResult(onResult(codes?.FirstOrDefault()?.Text)), e => { if (e is not OperationCanceledException) onError?.Invoke(e); }, skipCheckingPermissions);
            }

            public void Stop()
            {
            }
        }

        private sealed class BarcodeServiceScanner : IScanner
        {
            private readonly IBarcodeScanService m_service;
            private readonly bool m_confirmCodeRead;
            private Func<string, bool> m_onResult;
            private Action<Exception> m_onError;

            public BarcodeServiceScanner(IBarcodeScanService service, bool confirmCodeRead)
            {
                m_service = service;
                m_confirmCodeRead = confirmCodeRead;
            }

            public bool IsScanning { get; private set; }

            public void Scan(Func<string, bool> onResult, Action<Exception> onError = null, bool skipCheckingPermissions = false, bool enableJoystick = true)
            {
                if (onResult == null)
                    throw new ArgumentNullException(nameof(onResult));

                // Ends any earlier scan first, so the handler is not subscribed twice and old
                // callbacks get no new codes.
                Stop();
                m_onResult = onResult;
                m_onError = onError;
                // Subscribing and marking the scan before Start lets Stop undo both if Start
                // throws.
                m_service.BarcodeScanned += Service_BarcodeScanned;
                IsScanning = true;
                try
                {
                    // The flag goes in as Start's object argument (a boxed true).
                    if (m_confirmCodeRead)
                        m_service.Start(m_confirmCodeRead);
                    else
                        m_service.Start();
                }
                catch (Exception e)
                {
                    // The error goes to onError when given; otherwise it is rethrown.
                    Stop();
                    if (onError == null)
                        throw;
                    onError(e);
                }
            }

            public void Stop()
            {
                // A second call, or one before any Scan, leaves the service alone.
                if (!IsScanning)
                    return;

                m_service.BarcodeScanned -= Service_BarcodeScanned;
                IsScanning = false;
                m_service.Stop();
            }

            /// <summary>
            /// True from onResult ends the scan, false keeps it running; an exception from onResult
            /// also stops it and goes to onError, or is dropped when there is none.
            /// </summary>
            private void Service_BarcodeScanned(object sender, string code)
            {
                try
                {
                    if (m_onResult(code))
                        Stop();
                }
                catch (Exception e)
                {
                    Stop();
                    m_onError?.Invoke(e);
                }
            }
        }
    }
}
