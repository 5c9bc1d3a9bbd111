/*
 * Opens a camera barcode scanner as a modal page and passes each decoded code to a caller's
 * callback, translating between the app's BarcodeReaders values and ZXing's BarcodeFormat in both
 * directions. The callback-based Scan checks camera permission unless told to skip it, refuses a
 * second scan while IsScanning is set, builds the scanning options, shows a ScanPage and waits on
 * a TaskCompletionSource that the page completes when it closes. Each hit is handed to the
 * callback: true closes the page, false re-arms the scanner, and a thrown exception is shown
 * briefly on the page. The array-returning Scan wraps this by keeping the first result and
 * rethrowing any error passed to onError.
 */
using System;
using System.Collections;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using ZXing;
using ZXing.Mobile;
using ZXing.Net.Mobile.Forms;
using Xamarin.Essentials;
using Xamarin.Forms;
using Allaren.Framework;
using Allaren.Utils;
using FenraNix.UI;
using Vendo.Core.Helpers;
using BarcodeFormats = Allaren.Helpers.BarcodeReaders;
using Thickness = Xamarin.Forms.Thickness;
using TextAlignment = Xamarin.Forms.TextAlignment;


namespace Allaren.Helpers
{
    [VendoDependencyExport(typeof(IPhoneScanner))]
    public class PhoneScanner : IPhoneScanner
    {
        private static IDictionary<BarcodeFormat, BarcodeFormats> s_reverseMap = new Dictionary<BarcodeFormat, BarcodeFormats>();
        private static object s_reverseLocker = new object();
        private static object s_scannerLocker = new object();

        public bool IsScanning { get; private set; }

        /// <summary>
        /// The callback always returns true, so the page closes after the first code read; a denied
        /// permission, a scan already running or a back press (OperationCanceledException) reaches
        /// the caller as a thrown exception.
        /// </summary>
        public async Task<BarcodeScanResult[]> Scan(bool skipCheckingPermissions = false, BarcodeReaders[] barcodeFormats = null)
        {
            BarcodeScanResult[] result = null;
            Exception ex = null;

            await Scan(x =>
            {
                result = x;
                return Task.FromResult(true);
            }, x =>
            {
                ex = x;
            }, skipCheckingPermissions, barcodeFormats);

            if (ex != null)
                throw ex;

            return result;
        }

        /// <summary>
        /// onResult decides after each code whether to stop (true) or keep scanning (false);
        /// onError receives permission denial, the busy case and cancellation. With
        /// skipCheckingPermissions set, ScanInternal runs outside the try block, so its exceptions
        /// go to the caller rather than to onError.
        /// </summary>
        public async Task Scan(Func<BarcodeScanResult[], Task<bool>> onResult, Action<Exception> onError = null, bool skipCheckingPermissions = false, BarcodeReaders[] barcodeFormats = null)
        {
            VendoGuard.ArgumentNotNull(onResult, nameof(onResult));

            // Shared with the page and completed in ScanPage.OnClosed; awaiting it keeps
            // IsScanning set until the page has actually closed.
            var tcs = new TaskCompletionSource<bool>();

            if (!skipCheckingPermissions)
            {
                try
                {
                    // Wygeneruj wyjątek jeśli nie mamy uprawnień
                    var status = await PermissionsHelper.Current.RequestPermissions(SystemPermissions.Camera);
                    // A denial is reported through onError and the method returns without
                    // scanning, so the returned task still completes normally.
                    if (status.Status != PermissionsResultStatus.Granted)
                    {
                        HandleError(new Exception("Aplikacja nie ma uprawnień do użycia aparatu"));
                        return;
                    }

                    await ScanInternal();
                }
                catch (Exception ex)
                {
                    HandleError(ex);
                }
            }
            else
                await ScanInternal();

            async Task ScanInternal()
            {
                // The lock makes the check and the set one step, so two callers cannot both start
                // a scan; the flag is cleared in the finally block below.
                lock (s_scannerLocker)
                {
                    if (IsScanning)
                    {
                        HandleError(new Exception("Scanning in progress already"));
                        return;
                    }

                    IsScanning = true;
                }

                // With no formats given only 1D codes are searched, so QR and other 2D codes must
                // be requested explicitly; Map throws NotSupportedException for a value it cannot
                // translate. The resolution selector takes the widest camera mode, then the
                // tallest: from 1920x1080 and 1920x1440 it picks 1920x1440, and a null or empty
                // list falls back to 800x600.
                var options = new MobileBarcodeScanningOptions
                {
                    PossibleFormats = barcodeFormats == null
                        ? new[] { ZXing.BarcodeFormat.All_1D }.ToList()
                        : barcodeFormats.Select(Map).ToList(),
                    TryHarder = true,
                    TryInverted = true,
                    AutoRotate = true,
                    CameraResolutionSelector = availableResolutions =>
                    {
                        if (availableResolutions == null || availableResolutions.Count < 1)
                            return new CameraResolution { Width = 800, Height = 600 };

                        return availableResolutions
                            .OrderByDescending(x => x.Width)
                            .ThenByDescending(x => x.Height)
                            .FirstOrDefault();
                    }
                };

                var scanPage = new ScanPage(options) { Tcs = tcs };
                // Declared before it is assigned so the lambda can unsubscribe and later
                // resubscribe itself.
                ZXingScannerPage.ScanResultDelegate handler = default;
                // Set on the first hit so further hits are dropped while the callback is still
                // running; cleared again when scanning resumes.
                var hit = false;

                handler = result =>
                {
                    if (hit)
                        return;

                    hit = true;

                    scanPage.OnScanResult -= handler;

                    // Stays false when the callback faults, so an error message is shown and
                    // scanning resumes instead of the page closing.
                    var close = false;

                    onResult(new[] { new BarcodeScanResult(result.Text, ReverseMap(result.BarcodeFormat)) })
                        .ContinueWith(async (t) =>
                        {
                            try
                            {
                                if (t.Exception != null)
                                {
                                    // Unwraps the AggregateException, so a callback throwing
                                    // InvalidOperationException("x") shows "x" rather than the
                                    // wrapper's message.
                                    var ex = t.Exception.InnerExceptions.FirstOrDefault() ?? t.Exception;
                                    scanPage.HandleException(ex);
                                }
                                else
                                    close = t.Result;

                            }
                            finally
                            {
                                // Closing is posted to the UI thread; OnClosed pops the pages and
                                // completes tcs, which lets ScanInternal finish and clear
                                // IsScanning.
                                if (close)
                                    await UIManager.PostAsync(null, () => scanPage.OnClosed());
                                else
                                {
                                    // Przeskanuj ponownie
                                    scanPage.OnScanResult += handler;
                                    hit = false;
                                }
                            }
                        });
                };

                scanPage.OnScanResult += handler;
                // Only reports cancellation; ScanPage's back handling closes the page itself.
                scanPage.BackButtonPressed += (s, e) => HandleError(new OperationCanceledException());

                try
                {
                    // ShowDialog returns once the pages are pushed, so the wait on tcs is what
                    // keeps the scan running until the page closes.
                    await scanPage.ShowDialog();

                    await tcs.Task;
                }
                finally
                {
                    lock (s_scannerLocker)
                        IsScanning = false;
                }
            }

            // Exceptions thrown by onError are swallowed so that reporting an error never throws
            // out of Scan.
            void HandleError(Exception ex)
            {
                try
                {
                    onError?.Invoke(ex);
                }
                catch (Exception)
                {
                }
            }
        }

        /// <summary>
        /// Throws for values that have no ZXing counterpart, for example All2D, which has no case
        /// in MapCore.
        /// </summary>
        private BarcodeFormat Map(BarcodeReaders barcode)
        {
            var result = MapCore(barcode);

            if (!result.HasValue)
                throw new NotSupportedException();

            return result.Value;
        }
        /// <summary>
        /// Returns null instead of throwing so ReverseMap can test every enum value.
        /// </summary>
        private BarcodeFormat? MapCore(BarcodeReaders barcode)
        {
            switch (barcode)
            {
                case BarcodeReaders.Codabar: return BarcodeFormat.CODABAR;
                case BarcodeReaders.DataMatrix: return BarcodeFormat.DATA_MATRIX;
                case BarcodeReaders.Ean13: return BarcodeFormat.EAN_13;
                case BarcodeReaders.Ean8: return BarcodeFormat.EAN_8;
                case BarcodeReaders.Itf: return BarcodeFormat.ITF;
                case BarcodeReaders.PDF417: return BarcodeFormat.PDF_417;
                case BarcodeReaders.QR: return BarcodeFormat.QR_CODE;
                case BarcodeReaders.RSS14: return BarcodeFormat.RSS_14;
                case BarcodeReaders.RSSExpanded: return BarcodeFormat.RSS_EXPANDED;
                case BarcodeReaders.Upca: return BarcodeFormat.UPC_A;
                case BarcodeReaders.Upce: return BarcodeFormat.UPC_E;
                case BarcodeReaders.UpcEan: return BarcodeFormat.UPC_EAN_EXTENSION;
                case BarcodeReaders.Msi: return BarcodeFormat.MSI;
                case BarcodeReaders.Code128: return BarcodeFormat.CODE_128;
                case BarcodeReaders.Code93: return BarcodeFormat.CODE_93;
                case BarcodeReaders.Code39: return BarcodeFormat.CODE_39;
                case BarcodeReaders.MaxiCode: return BarcodeFormat.MAXICODE;
                case BarcodeReaders.All1D: return BarcodeFormat.All_1D;
                case BarcodeReaders.Plessey: return BarcodeFormat.PLESSEY;
                case BarcodeReaders.Imb: return BarcodeFormat.IMB;

                default: return null;
            }
        }
        /// <summary>
        /// Searches the enum values in declaration order and caches the first one that maps to the
        /// given format. Formats with no match, such as AZTEC, return All2D and are not cached, so
        /// they are searched again each time. The lock guards the shared static dictionary, since
        /// results can arrive from different threads.
        /// </summary>
        private BarcodeFormats ReverseMap(ZXing.BarcodeFormat barcode)
        {
            lock (s_reverseLocker)
            {
                if (s_reverseMap.TryGetValue(barcode, out var result))
                    return result;

                foreach (BarcodeFormats field in Enum.GetValues(typeof(BarcodeFormats)))
                    if (MapCore(field) == barcode)
                        return s_reverseMap[barcode] = field;

                return BarcodeFormats.All2D;
            }
        }

        /// <summary>
        /// Hosts the scanner inside a NavigationPage rooted at an empty ContentPage; the caller
        /// must set Tcs before the page can close, because OnClosed completes it.
        /// </summary>
        private class ScanPage : ZXingScannerPage
        {
            public TaskCompletionSource<bool> Tcs { get; set; }

            public event EventHandler BackButtonPressed;

            private readonly ContentPage _contentPage;
            private readonly NavigationPage _navigationPage;

            public ScanPage(MobileBarcodeScanningOptions options) : base(options)
            {
                _contentPage = new ContentPage();
                _navigationPage = new NavigationPage(_contentPage);
                // A pop from the navigation bar goes through the same back-button path as the
                // hardware key.
                _navigationPage.PopRequested += (s, e) => OnBackButtonPressed();
            }

            public virtual async Task ShowDialog()
            {
                // The scanner is pushed onto the hidden root page's stack first, then the whole
                // navigation page is shown modally over MainPage, both without animation.
                await _contentPage.Navigation.PushAsync(this, false);
                await Application.Current.MainPage.Navigation.PushModalAsync(_navigationPage, false);
            }

            public virtual async Task OnClosed()
            {
                // the scanner's own page goes; a page the code read opened over it (a card) stays on top
                var navigation = Application.Current.MainPage.Navigation;
                // Collects the pages above the scanner's navigation page. With a modal stack [A,
                // nav, card], above is [card]; the loop pops two pages (card and nav), then pushes
                // card back, leaving [A, card]. If nav is not on the stack, above is empty and one
                // page is popped.
                var above = navigation.ModalStack.SkipWhile(x => x != _navigationPage).Skip(1).ToList();
                for (var i = 0; i <= above.Count; i++)
                    await navigation.PopModalAsync(false);
                foreach (var page in above)
                    await navigation.PushModalAsync(page, false);
                Tcs.SetResult(true);
            }

            protected override bool OnBackButtonPressed()
            {
                BackButtonPressed?.Invoke(this, new EventArgs());
                // OnClosed is not awaited; returning true marks the back press as handled, so
                // Forms does not do its own pop.
                OnClosed();

                return true;
            }

            /// <summary>
            /// Shows the message as a semi-transparent box near the bottom of the page's Grid
            /// content and removes it after four seconds; both changes are posted to the UI thread.
            /// </summary>
            public void HandleException(Exception ex)
            {
                var frame = new Xamarin.Forms.Frame();
                frame.CornerRadius = 20;
                frame.Margin = new Thickness(20, 0, 20, 20);
                frame.BackgroundColor = Color.FromHex("#ddd");
                frame.VerticalOptions = Xamarin.Forms.LayoutOptions.End;
                frame.HorizontalOptions = Xamarin.Forms.LayoutOptions.Center;
                frame.HasShadow = false;
                frame.Padding = new Thickness(15);
                frame.Opacity = 0.8;

                Action hide = () => (Content as Grid).Children.Remove(frame);

                var label = new Label();
                label.Text = ex.Message;
                label.TextColor = Color.FromHex("#333");
                label.HorizontalTextAlignment = TextAlignment.Center;
                frame.Content = label;

                UIManager.Post(this, () => (Content as Grid).Children.Add(frame));
                Task.Run(async () =>
                {
                    await Task.Delay(4000);
                    UIManager.Post(this, hide);
                });
            }
        }

    }
}
