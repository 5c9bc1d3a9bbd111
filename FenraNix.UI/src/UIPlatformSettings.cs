/*
 * Process-wide UI settings exposed through the single Current instance. TaskFactory forwards to
 * the static UITaskFactory.TaskFactory, so setting it here changes it for every caller.
 */
using System;
using System.ComponentModel;
using System.Threading;
using System.Threading.Tasks;
using FenraNix.UI;

namespace FenraNix.UI
{
    [EditorBrowsable(EditorBrowsableState.Never)]
    public class UIPlatformSettings
    {
        public static UIPlatformSettings Current { get; } = new UIPlatformSettings();

        public Func<Func<Task>, CancellationToken, Task> TaskFactory
        {
            get => UITaskFactory.TaskFactory;
            set => UITaskFactory.TaskFactory = value;
        }

        public int DefaultDecimalPlaces { get; set; } = 2;
        /// <summary>
        /// An HTML page shell in which {HEAD} and {BODY} mark where the head and body content go.
        /// </summary>
        public string HtmlTemplate { get; set; } =
@"<!doctype html>
<html lang=""en"">
  <head>
    <meta charset=""utf-8"">
    <meta name=""viewport"" content=""width=device-width, initial-scale=1"">
    <link href=""https://cdn.jsdelivr.net/npm/bootstrap@5.2.2/dist/css/bootstrap.min.css"" rel=""stylesheet"" integrity=""sha384-Zenh87qX5JnK2Jl0vWa8Ck2rdkQ2Bzep5IDxbcnCeuOxjzrPF/et3URy9Bv1WTRi"" crossorigin=""anonymous"">
    {HEAD}
  </head>
  <body>
    {BODY}
  </body>
</html>";
    }
}
