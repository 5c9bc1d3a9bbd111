using System.Linq;
using Android.Hosting;
using FenraNix.UI;
using TalteZa.Modules.Articles.Controllers;
using TalteZa.Tests.XamForms;
using Xamarin.Forms;
using Xunit;

namespace TalteZa.Tests.Android
{
    // The articles page's Scan on a phone without a scanner (the example profile): the camera's page (PhoneScanner) reads
    // a frame; the article of the EAN read opens its card, which stays on top once the scanner's page is gone. The
    // scanner's back closes it with no error shown.
    [Collection(nameof(XamFormsTestHost))]
    public class ArticleScanTests
    {
        private static object TopPage() => ((Application.Current.MainPage.Navigation.ModalStack.LastOrDefault() as NavigationPage)?.CurrentPage);

        private static object OpenScanner()
        {
            AppProcess.Start("1");
            AppProcess.WaitForWindow("EventsPageVM");
            Host.MainThread.Invoke(() => new ArticlesPageController().Scan());
            return AppProcess.Until(() => TopPage() as ZXing.Net.Mobile.Forms.ZXingScannerPage);
        }

        private static object TopModel() => Host.MainThread.Invoke(() =>
        {
            var window = UIAppContext.Current.WindowManager.Windows.LastOrDefault(x => !x.IsClosed);
            var model = window?.ViewContext?.Model ?? window?.Model;
            return model is UIModelContext context ? context.Model : model;
        });

        [Fact]
        public void ScannedEan_OpensTheArticlesCard()
        {
            using (new AppProcess())
            {
                var camera = (ZXing.Net.Mobile.Forms.ZXingScannerPage)OpenScanner();
                var code = new ZXing.BarcodeWriterGeneric { Format = ZXing.BarcodeFormat.CODE_128, Options = new ZXing.Common.EncodingOptions { Width = 400, Height = 100, Margin = 20 } }.Encode("5900000000011");
                var frame = new byte[code.Width * code.Height];
                for (var y = 0; y < code.Height; y++)
                    for (var x = 0; x < code.Width; x++)
                        frame[y * code.Width + x] = code[x, y] ? (byte)0 : (byte)255;
                Host.MainThread.Invoke(() => camera.ProcessFrame(frame, code.Width, code.Height));

                var card = AppProcess.Until(() => TopPage() is ZXing.Net.Mobile.Forms.ZXingScannerPage ? null : TopModel() as TalteZa.Modules.Articles.ViewModels.ArticleVM);
                Assert.Equal("WODA-05", card.Model.Code);
                Assert.DoesNotContain(Host.MainThread.Invoke(() => Application.Current.MainPage.Navigation.ModalStack.ToList()), x => (x as NavigationPage)?.CurrentPage == camera);
            }
        }

        [Fact]
        public void BackOnTheScanner_ClosesItWithoutAnError()
        {
            using (new AppProcess())
            {
                var camera = OpenScanner();
                Host.MainThread.Invoke(Host.Back);

                AppProcess.Until(() => TopPage() == camera ? null : camera);
                System.Threading.Thread.Sleep(500); // an error would show in a window of its own, posted
                Assert.Empty(Host.MainThread.Invoke(() => Application.Current.MainPage.Navigation.ModalStack.Concat<object>(UIAppContext.Current.WindowManager.Windows.Where(x => !x.IsClosed)).ToList()));
            }
        }
    }
}
