/*
 * Turns a data context into printed output and sends it either to an ESC/POS printer over
 * Bluetooth or to an HTML preview. The public Print(object) overload picks a provider by the
 * runtime type of the context. That provider returns a MobilePrintSource: a template, plus
 * optional data to bind. Every overload ends in the progress-aware Print, which can first ask for
 * settings in a dialog and then runs its local Print function. That function builds a two-step
 * ExecutionPlan. The first step resolves the printer and calls the provider. The second parses the
 * template, binds macros when there is data, and picks an output builder. The progress window's
 * completion callback then sends or previews the result. The steps share the captured locals
 * printer, printSource and printBuilder, so they must run in this order.
 */
using System;
using System.Text;
using System.Threading.Tasks;
using Vendo.API;
using Vendo.API.DTO.Interfejsy.Raporty;
using Vendo.Core.Helpers;
using Allaren.Data;
using Allaren.Framework;
using TalteZa.Data;
using TalteZa.Device;
using TalteZa.Entities;
using TalteZa.Printing.EscPos;
using TalteZa.Printing.EscPos.Nodes;
using TalteZa.Services.Printing;
using Allaren.UI;
using TalteZa.UI.ViewModels;
using ELMEVEX.Utils;
using Allaren.Logic;
using ELMEVEX.UI;

namespace TalteZa.Printing
{
    public static class MobilePrintingManager
    {
        /// <summary>
        /// Returns null when the profile has no default printer id; otherwise it looks the printer
        /// up by that id in the central repository.
        /// </summary>
        public static Printer CurrentPrinter
        {
            get
            {
                if (ProfileManager.Instance.Profile.DefaultPrinterId.HasValue)
                {
                    return CentralUnitOfWork.PrinterRepository.Get(ProfileManager.Instance.Profile.DefaultPrinterId.Value);
                }

                return null;
            }
        }

        /// <summary>
        /// Types are tried in this order: ILogicEntity, RaportMobilnyDefinicjaDTO,
        /// ReportPrintSource, and finally string. A string is taken as the template itself, with no
        /// data binding. Any other type leaves the provider null and throws below.
        /// </summary>
        public static void Print(object dataContext, MobilePrintSettings settings = null, bool promptsForSettings = true)
        {
            Guard.ArgumentNotNull(dataContext, nameof(dataContext));

            Func<Printer, IterateProgressDelegate, MobilePrintSource> printSourceProvider = null;

            var logicEntity = dataContext as ILogicEntity;
            if (logicEntity != null)
            {
                // The template lookup is deferred until the provider is called in the plan's first
                // step, so it runs with the printer already resolved.
                printSourceProvider = (printer, ipd) =>
                {
                    // The template is found by the entity's data type and kind. If none exists,
                    // the provider throws instead of printing with an empty template.
                    var template = UnitOfWork.Instance.MobilePrintTemplatesRepository.Find(logicEntity.GetDataType(), logicEntity.GetKind(), null);
                    if (template == null)
                        throw new Exception("Nie znaleziono odpowiedniego szablonu");

                    return new MobilePrintSource
                    {
                        DataContext = logicEntity,
                        Template = template.Content,
                    };
                };
            }
            else
            {
                var report = dataContext as RaportMobilnyDefinicjaDTO;
                if (report != null)
                {
                    printSourceProvider = new ReportPrintSource(report).GetPrintSourceProvider();
                }
                else
                {
                    var reportPrintSource = dataContext as ReportPrintSource;
                    if (reportPrintSource != null)
                    {
                        printSourceProvider = reportPrintSource.GetPrintSourceProvider();
                    }
                    else
                    {
                        var template = dataContext as string;
                        if (template != null)
                        {
                            // A string context sets no DataContext, so the preparation step skips
                            // binding and counts only 2 progress steps.
                            printSourceProvider = (printer, ipd) => new MobilePrintSource
                            {
                                Template = template
                            };
                        }
                    }
                }
            }

            if (printSourceProvider == null)
                throw new Exception("Nieobsługiwany kontekst danych");

            Print(printSourceProvider, settings, promptsForSettings);
        }

        /// <summary>
        /// Adapts a provider that ignores progress reporting to the progress-aware overload.
        /// </summary>
        public static void Print(Func<Printer, MobilePrintSource> printSourceProvider, MobilePrintSettings settings = null, bool promptsForSettings = true)
        {
            Print((printer, ipd) => printSourceProvider(printer), settings, promptsForSettings);
        }

        public static void Print(Func<Printer, IterateProgressDelegate, MobilePrintSource> printSourceProvider, MobilePrintSettings settings = null, bool promptsForSettings = true)
        {
            Guard.ArgumentNotNull(printSourceProvider, nameof(printSourceProvider));

            // With prompting, printing starts only when the dialog callback reports true. Any
            // other result drops the job with no message. The dialog's model replaces the settings
            // that were passed in.
            if (promptsForSettings)
            {
                settings = settings ?? MobilePrintSettings.Default;

                //zapytaj o ustawienia
                var vm = new MobilePrintSettingsVM(settings);
                UIManager.ShowView(vm, x =>
                {
                    if (x == true)
                    {
                        settings = vm.Model;
                        Print();
                    }
                });
            }
            else
            {
                Print();
            }

            // Local function run either directly or from the dialog callback; it reads the
            // settings captured at that moment.
            void Print()
            {
                settings = settings ?? MobilePrintSettings.Default;

                // An explicit PrinterId in the settings wins over the profile default; a null
                // result from either is handled in the first plan step.
                var printer = settings.PrinterId.HasValue ? CentralUnitOfWork.PrinterRepository.Get(settings.PrinterId.Value) : CurrentPrinter;

                IPrintResultBuilder printBuilder = null;

                var plan = new ExecutionPlan();

                MobilePrintSource printSource = null;

                plan.Steps.Add("Przetwarzanie danych", ipd =>
                {
                    // Falls back to the profile default again when the lookup by settings id
                    // returned null; only if both are null does printing fail.
                    printer = printer ?? CurrentPrinter;
                    if (printer == null)
                        throw new Exception("Nie ustawiono drukarki");

                    printSource = printSourceProvider(printer, ipd);
                });

                plan.Steps.Add("Przygotowywanie wydruku", ipd =>
                {
                    // Errors in this step are caught and shown, not rethrown. Setting printBuilder
                    // to null makes the completion callback return without sending anything.
                    try
                    {
                        if (printSource == null)
                            throw new InvalidOperationException("Nieprawidłowe źródło danych");

                        if (String.IsNullOrEmpty(printSource.Template))
                            throw new InvalidOperationException("Nieprawidłowy szablon");

                        // Progress total: with data there are parse, bind and generate steps, so
                        // 3; without data there are 2. For a string template, parsing reports 0 of
                        // 2 and generation 1 of 2.
                        var totalSteps = (printSource.DataContext != null) ? 3 : 2;
                        var currentStep = 0;

                        ipd?.Invoke("Parsowanie szablonu", totalSteps, currentStep++);
                        var templateXml = XMLParser.LoadFromString(printSource.Template);

                        if (printSource.DataContext != null)
                        {
                            ipd?.Invoke("Bindowanie danych", totalSteps, currentStep++);

                            var macroresolver = new MacroResolver
                            {
                                ReferenceResolver = printSource.CustomReferenceResolver ?? new TalteZaReferenceResolver()
                            };
                            var templateParser = new TemplateParser(templateXml, printSource.DataContext, macroresolver);
                            // Macros are resolved on the same templateXml instance that is parsed
                            // into output below.
                            templateParser.ResolveMacros();
                        }

                        // The Preview interface is checked first, so a preview printer produces
                        // HTML whatever its EProtocol is.
                        if (printer.EInterface == PrinterInterface.Preview)
                        {
                            printBuilder = new HtmlBuilder();
                        }
                        else if (printer.EProtocol == PrinterCommunicationProtocol.EscPos)
                        {
                            // The printer's configured LineLengthInChars sets the ESC/POS line
                            // width.
                            printBuilder = new EscPosBufferBuilder(true, printer.LineLengthInChars);
                        }
                        else
                            throw new Exception("Nieprawidłowa konfiguracja drukarki");

                        ipd?.Invoke("Generowanie źródła wydruku", totalSteps, currentStep++);
                        var parser = new XMLParser(printBuilder);
                        // The builder returned by Parse replaces the one given to the parser, and
                        // it is the one inspected after the plan finishes.
                        printBuilder = parser.Parse(templateXml);
                    }
                    catch (Exception err)
                    {
                        printBuilder = null;
                        UIManager.Post(null, () => VendoUIManager.TryShowException(null, err));
                    }
                });

                // Runs after the plan; returns at once if preparation failed or never produced a
                // builder.
                VendoUIManager.ShowProgressWindow(null, plan, async () =>
                {
                    if (printBuilder == null)
                        return;
                    try
                    {                     
                        if (printBuilder is EscPosBufferBuilder escbb)
                        {
                            //wyślij do drukarki
                            if (printer.EInterface == null)
                                throw new InvalidOperationException("Printer interface not set");

                            // A null adapter means the user declined to turn on Bluetooth, and
                            // printing ends without an error.
                            var adapter = await GetAdapterForPrinterInterface(printer.EInterface.Value);
                            if (adapter == null)
                                return;
                            adapter.Printer = printer;

                            var printBuffer = escbb.Build();
                            // The same built buffer is sent once per copy; a NumberOfCopies of
                            // zero or less sends nothing.
                            for (var i = 0; i < settings.NumberOfCopies; i++)
                                adapter.SendData(printBuffer);
                        }
                        else if (printBuilder is HtmlBuilder htmlb)
                        {
                            //wyślij do podglądu
                            var printOutput = htmlb.Build();
                            // The preview dialog is opened through UIManager.Post, as are the
                            // error dialogs in both catch blocks.
                            UIManager.Post(null, () =>
                            {
                                VendoUIManager.ShowDialog(new PrintPreviewVM(printOutput), null);
                            });
                        }
                    }
                    catch (Exception err)
                    {
                        UIManager.Post(null, () => VendoUIManager.TryShowException(null, err));
                    }
                });
            }

        }


        /// <summary>
        /// Appends a newline and encodes as ASCII, so any non-ASCII character is sent as '?'.
        /// </summary>
        private static void Print(string data, Printer printer)
        {
            var payload = data;
            payload += "\n";

            Print(Encoding.ASCII.GetBytes(payload), printer);
        }

        /// <summary>
        /// Sends the bytes once to the printer's interface adapter, with no copy count. It returns
        /// silently if the user declines to turn on Bluetooth.
        /// </summary>
        private static async void Print(byte[] data, Printer printer)
        {
            if (!printer.EInterface.HasValue)
                throw new InvalidOperationException("Printer interface not set");

            var adapter = await GetAdapterForPrinterInterface(printer.EInterface.Value);
            if (adapter == null)
                return;
            adapter.Printer = printer;
            adapter.SendData(data);
        }

        /// <summary>
        /// Only Bluetooth is handled; any other interface throws. Order: request permission, get
        /// the Bluetooth manager, offer to enable it if off, then resolve the printer adapter.
        /// </summary>
        private static async Task<IPrinterInterfaceAdapter> GetAdapterForPrinterInterface(PrinterInterface printerInterface)
        {
            if (printerInterface == PrinterInterface.Bluetooth)
            {
                var permResult = await PermissionsHelper.Current.RequestPermissions(SystemPermissions.Bluetooth);
                if (permResult.Status != PermissionsResultStatus.Granted)
                {
                    throw new Exception("Aplikacja nie ma uprawnień do korzystania z interfejsu bluetooth");
                }

                var bm = VendoDependencyManager.Get<IBluetoothManager>();
                if (bm == null)
                    throw new InvalidOperationException("Bluetooth manager not implemented");

                // When Bluetooth is off, the user is asked; a refusal returns null, which callers
                // treat as a silent cancel.
                if (bm.IsEnabled == false)
                {
                    var confirmResult = await VendoUIManager.ShowConfirmation("Czy włączyć bluetooth?");
                    if (confirmResult)
                    {
                        bm.Enable();
                    }
                    else
                    {
                        return null;
                    }
                }

                return VendoDependencyManager.Get<IPrinterBluetoothAdapter>();
            }
            else
            {
                throw new Exception("Nieobsługiwany typ interfejsu drukarki");
            }
        }        
    }

    /// <summary>
    /// Template is required and checked before parsing. Without DataContext the template is printed
    /// unbound. CustomReferenceResolver replaces the default TalteZaReferenceResolver during
    /// binding.
    /// </summary>
    public class MobilePrintSource
    {
        //obowiązkowy - szablon
        public string Template { get; set; }

        //opcjonalny - jeśli nie zdefiniowany, nastąpi drukowanie bez bindowania, ewentualnie z custom CustomReferenceResolver
        public object DataContext { get; set; }

        //opcjonalny - custom element resolver do bindingu
        public IReferenceResolver CustomReferenceResolver { get; set; }
    }
}
