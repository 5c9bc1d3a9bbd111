/*
 * Builds a view-model tree, commands and input hooks for one server-described view taken from a
 * WidokDTO, and turns user actions into WidokZapytanieDTO queries. The first constructor sets up
 * CommandAction, which uses Names to find the element behind the active member, can attach a
 * captured photo, and passes Data.GetActionQuery to the caller's action. CreateCommands must run
 * before CreateView, because buttons and lists look up their UIElementCommand in Buttons while
 * their controls are built. Every control getter and setter reads or writes Data.Values keyed by
 * element. The second constructor builds only an error view with an optional refresh button.
 */
using Plugin.DeviceInfo;
using System;
using System.Collections.Generic;
using System.Linq;
using ELMEVEX;
using ELMEVEX.ComponentModel;
using ELMEVEX.Data;
using ELMEVEX.Utils;
using ELMEVEX.UI;
using ELMEVEX.UI.Attributes;
using ELMEVEX.UI.ComponentModel;
using FenraNix.UI.Design.Models;
using FenraNix.UI.Design.Controls;
using FenraNix.UI.Design.ViewModels;
using Vendo.API.DTO;
using Vendo.API.DTO.Interfejsy;
using Vendo.Core.Helpers;
using Allaren.Device;
using Allaren.Framework;
using TalteZa.Device;
using Allaren.UI;
using Allaren.UI.ViewModels;
using Allaren.UI.ViewProcedure;

namespace TalteZa.Modules.ViewProcedures
{
    /// <summary>
    /// Holds the generated VisualModel together with the lookups that tie generated control names,
    /// commands, buttons and shortcuts back to the view's elements.
    /// </summary>
    public class ViewProcedureUI
    {
        /// <summary>
        /// Per-view state built from the DTO (values, lists, dictionaries, context) that the
        /// controls and CommandAction read and write; it stays null after the error constructor.
        /// </summary>
        public ViewProcedureData Data { get; }
        public UIVisualModel VisualModel { get; private set; }
        /// <summary>
        /// Set only when the element at ElementAktywnyIndeks becomes a UIDataControlModel; in every
        /// other case it stays null.
        /// </summary>
        public string StartupActiveMember { get; private set; }
        public int ViewHashCode { get; }
        public bool CanGoBack { get; private set; }
        /// <summary>
        /// Takes a link, or null for a linked-field change, and sends one query; the error
        /// constructor leaves it null.
        /// </summary>
        public Action<string> CommandAction { get; }

        /// <summary>
        /// Assigned only by the first constructor, so after the error constructor the register and
        /// unregister methods do nothing.
        /// </summary>
        private ICodeListenerService _codeListenerService;
        /// <summary>
        /// Filled by CreateControlName with generated names such as "Control" plus an identity, so
        /// CommandAction can map the active member back to its element.
        /// </summary>
        public IDictionary<string, WidokElementDTO> Names { get; } = new Dictionary<string, WidokElementDTO>();
        public IList<UIElementCommand> Commands { get; } = new List<UIElementCommand>();
        /// <summary>
        /// Keyed by Przycisk elements and by Lista elements (whose value is the list's enter
        /// command); CreateButton and CreateList read it, so it must be filled first.
        /// </summary>
        public IDictionary<WidokElementDTO, UIElementCommand> Buttons { get; } = new Dictionary<WidokElementDTO, UIElementCommand>();
        /// <summary>
        /// Keys are lower-cased Wartosc values; when two shortcuts lower-case to the same key, the
        /// first one wins.
        /// </summary>
        public IDictionary<string, string> ShortCuts = new Dictionary<string, string>();

        /// <summary>
        /// getActiveMember is called on each command invocation, not during construction, so it
        /// reports the member focused at that moment.
        /// </summary>
        public ViewProcedureUI(int viewHashCode, WidokDTO view, Action<WidokZapytanieDTO> action, Func<string> getActiveMember)
        {
            ViewHashCode = viewHashCode;
            Data = new ViewProcedureData(view.Adres, view.Kontekst, view.CzyObslugujeSkaner, view.Elementy);
            // The lambda is async: in the photo branch the query is built only after the capture
            // finishes, and the caller of CommandAction does not wait for it.
            CommandAction = async x =>
            {
                string m = getActiveMember.Invoke();
                // id stays null when there is no active member or the member is not a name
                // generated by this instance.
                string id = m != null ? Names.TryGetValueDefault(m, null)?.ID : null;
                KluczWartoscDTO kvp = null;

                if (!string.IsNullOrEmpty(x) && x.ToLower().StartsWith("view://takephoto"))
                {
                    MediaInfo mediaInfo = await VendoDependencyManager.Get<IPhotoService>().CapturePicture();
                    // A cancelled or failed capture returns null, and in that case no query is
                    // sent.
                    if (mediaInfo == null)
                        return;

                    // The name uses local time with hyphens in place of colons plus ".jpg", so two
                    // photos taken within the same second get the same name.
                    string photoName = DateTime.Now.ToString("yyyy-MM-dd HH-mm-ss") + ".jpg";
                    ZalacznikDTO attachmentDTO = new ZalacznikDTO
                    {
                        CzyZawartoscSkompresowana = false,
                        Nazwa = photoName,
                        Zawartosc = mediaInfo.Base64
                    };
                    if (x.ToLower().EndsWith("?attachmentguid="))
                        x += Uri.EscapeDataString(photoName);
                    else
                        x += "?attachmentGuid=" + Uri.EscapeDataString(photoName);
                    // The serialized attachment goes into the context under the photo name, so the
                    // query built next carries the image along with the link.
                    kvp = new KluczWartoscDTO() { Klucz = photoName, Wartosc = ModelManager.ToString(attachmentDTO) };
                    Data.Context.Add(kvp);
                }
                // The context entry is removed right after the action returns, so later queries do
                // not carry the photo again.
                action.Invoke(Data.GetActionQuery(x, id));
                Data.Context.Remove(kvp);
            };

            // Commands come first because CreateView's button and list controls fetch their
            // commands from Buttons by element.
            CreateCommands(view);
            CreateView(view.Elementy, view.ElementAktywnyIndeks);
            // The service is only stored here; the host must call RegisterToCodeListenerService to
            // start receiving codes.
            _codeListenerService = VendoDependencyManager.Get<ICodeListenerService>();
        }

        /// <summary>
        /// Only VisualModel and Commands are filled; Data, CommandAction and the code listener stay
        /// null.
        /// </summary>
        public ViewProcedureUI(string errorMessage, Action refreshAction)
        {
            CreateErrorView(errorMessage, refreshAction);
        }

        /// <summary>
        /// Removing the handler before adding it means repeated calls leave exactly one
        /// subscription.
        /// </summary>
        public void RegisterToCodeListenerService()
        {
            if (_codeListenerService != null)
            {
                _codeListenerService.CodeEntered -= CodeListenerServiceOnCodeEntered;
                _codeListenerService.CodeEntered += CodeListenerServiceOnCodeEntered;
            }
        }
        public void UnregisterFromCodeListenerService()
        {
            if (_codeListenerService != null)
            {
                _codeListenerService.CodeEntered -= CodeListenerServiceOnCodeEntered;
            }
        }
        private void CodeListenerServiceOnCodeEntered(object s, string e)
        {
            UIManager.Post(null, 500, () => { CommandAction.Invoke("view://scan?code=" + Uri.EscapeDataString(e)); });
        }


        /// <summary>
        /// Lays out Lewa elements in a left stack and Prawa elements in a right stack, each row of
        /// a section as its own one-row grid, with the section's list added last.
        /// </summary>
        private void CreateView(WidokElementDTO[] elements, int? activeElementIndex = null)
        {
            // An index at or past the array length leaves no active element, so
            // StartupActiveMember stays unset.
            WidokElementDTO activeElement = activeElementIndex.HasValue && activeElementIndex.Value < elements.Length ? elements[activeElementIndex.Value] : null;
            // Shortcuts, commands and values have no visible control here, and only Lewa and Prawa
            // sections are shown; the descending sort puts the Lewa group first.
            IOrderedEnumerable<IGrouping<WidokSekcja, WidokElementDTO>> bySection = elements.Where(x => x.Typ != WidokElementTyp.SkrotKlawiszowy
                                                                                                        && x.Typ != WidokElementTyp.Polecenie
                                                                                                        && x.Typ != WidokElementTyp.Wartosc
                                                                                                        && (x.Sekcja == WidokSekcja.Lewa || x.Sekcja == WidokSekcja.Prawa))
                                                                  .GroupBy(x => x.Sekcja)
                                                                  .OrderByDescending(x => x.Key == WidokSekcja.Lewa);

            UIStackLayoutModel left = new UIStackLayoutModel();
            UIStackLayoutModel right = new UIStackLayoutModel();
            foreach (IGrouping<WidokSekcja, WidokElementDTO> group in bySection)
            {
                UIStackLayoutModel stackLayout = group.Key == WidokSekcja.Lewa ? left : right;

                // Lista elements are handled separately below; the rest are sorted by Wiersz then
                // Kolumna and grouped by Wiersz, giving one grid per row.
                foreach (List<WidokElementDTO> rows in group.Where(x => x.Typ != WidokElementTyp.Lista)
                                                            .OrderBy(x => x.Wiersz).ThenBy(x => x.Kolumna).GroupBy(x => x.Wiersz).Select(x => x.ToList()))
                {
                    UIGridLayoutModel gridLayout = new UIGridLayoutModel();
                    gridLayout.RowDefinitions.Add(new UIGridLayoutModel.RowDefinition(GridUnitType.Auto));
                    foreach (WidokElementDTO element in rows)
                    {
                        // In a row with more than one element, a leading Auto-width Etykieta gets
                        // a fixed 120-pixel column; e.g. a label followed by a text box gives the
                        // label 120 pixels, and the box gets its own width.
                        if (element.Typ == WidokElementTyp.Etykieta && element.SzerokoscTyp == RozmiarTyp.Auto && rows.Count > 1 && gridLayout.ColumnDefinitions.Count == 0)
                            gridLayout.ColumnDefinitions.Add(new UIGridLayoutModel.ColumnDefinition(GridUnitType.Pixel, 120));
                        else
                            gridLayout.ColumnDefinitions.Add(ViewProcedureUIHelper.GetColumnDefinition(element.SzerokoscTyp, element.Szerokosc));
                        UIViewModel control = CreateControl<ViewProcedureVM>(element);
                        if (element == activeElement)
                        {
                            if (control is UIDataControlModel dataControl)
                                StartupActiveMember = dataControl.DataMember.Name;
                        }
                        // The child is placed at element.Kolumna rather than its position in the
                        // row, so Kolumna values must match the column definitions added above.
                        gridLayout.Children.Add(new UIGridLayoutModel.Child(control, 0, element.Kolumna));
                    }
                    stackLayout.Children.Add(gridLayout);
                }
                // Only the first Lista element of a section is shown, after all rows, stretched to
                // fill the remaining space.
                WidokElementDTO element2 = group.FirstOrDefault(x => x.Typ == WidokElementTyp.Lista);
                if (element2 != null)
                {
                    UIViewModel control = CreateControl<ViewProcedureVM>(element2);
                    control.VerticalOptions = LayoutOptions.FillAndExpand;
                    control.HorizontalOptions = LayoutOptions.FillAndExpand;
                    stackLayout.Children.Add(control);
                }
            }

            UIViewModel content;
            // When the left stack holds nothing but one list, the list is used directly, without a
            // scroll view around it.
            if (left.Children.Count == 1 && left.Children[0] is UIDataControlModel listControl && listControl.ControlSettings is UIListControlSettings)
            {
                content = left.Children[0];
            }
            else
            {
                content = new UIScrollViewModel { Content = left };
            }

            // With no right-section content, the left content alone becomes the visual model.
            if (right.Children.Count <= 0)
            {
                VisualModel = content;
                return;
            }

            // The left content takes a star row, and the right stack sits below it in an auto row
            // sized to its contents.
            UIGridLayoutModel grid = new UIGridLayoutModel
            {
                RowDefinitions =
                {
                    new UIGridLayoutModel.RowDefinition(GridUnitType.Star, 1),
                    new UIGridLayoutModel.RowDefinition(GridUnitType.Auto, 1),
                },
                ColumnDefinitions =
                {
                    new UIGridLayoutModel.ColumnDefinition(GridUnitType.Star, 1)
                },
                Children =
                {
                    new UIGridLayoutModel.Child(content, 0, 0),
                    new UIGridLayoutModel.Child(right, 1, 0)
                }
            };
            VisualModel = grid;
        }
        /// <summary>
        /// Shows the message as centered static text, and adds a refresh command and button only
        /// when refreshAction is given.
        /// </summary>
        private void CreateErrorView(string message, Action refreshAction)
        {
            UIGridLayoutModel layout = new UIGridLayoutModel();
            layout.RowDefinitions.Add(new UIGridLayoutModel.RowDefinition(GridUnitType.Auto, 1));
            layout.Children.Add(new UIGridLayoutModel.Child(new UIDataControlModel
            {
                DataMember = CustomPropertyBuilder.Create<ViewProcedureVM, string>("Message", x => message),
                ControlSettings = new UIStaticControlSettings
                {
                    StaticType = UIStaticType.Text,
                    HorizontalAlignment = HorizontalAlignment.Center
                }
            }, 0, 0));

            if (refreshAction != null)
            {
                // The command runs refreshAction through ShowActionLoading; the button below
                // refers to it only by its command name.
                UIDelegateCommand<ViewProcedureVM> refreshCommand = new UIDelegateCommand<ViewProcedureVM>("Refresh", "Odśwież", _ =>
                {
                    VendoUIManager.ShowActionLoading(this, refreshAction);
                });
                Commands.Add(new UIElementCommand() { Command = refreshCommand, CommandName = refreshCommand.Name, IsPrimary = false, IsMenuElement = false });
                layout.RowDefinitions.Add(new UIGridLayoutModel.RowDefinition(GridUnitType.Auto, 1));

                layout.Children.Add(new UIGridLayoutModel.Child(new UIButtonModel {
                    Text = new UIElementDisplay("Odśwież"),
                    Command = new UIElementCommand { CommandName = refreshCommand.Name },
                    AutoSize = true
                }, 1, 0));
            }
            VisualModel = layout;
        }

        /// <summary>
        /// Starts continuous device scanning; without a scanner it returns silently, and later
        /// calls of action happen on the UI thread.
        /// </summary>
        public void WaitForDeviceScanning(Action<string> action)
        {
            IScanner scanner = ScannerHelper.GetScanner(confirmCodeRead: false);
            if (scanner == null)
            {
                return;
            }
            // Empty results are ignored and errors are posted to the UI thread and shown; every
            // read returns true to the scanner.
            scanner.Scan((result) =>
            {
                if (!string.IsNullOrEmpty(result))
                {
                    UIManager.Post(this, () => { action.Invoke("view://scan?code=" + Uri.EscapeDataString(result)); });
                }
                return true;
            }, ex =>
            {
                UIManager.Post(this, () => { UIManager.ShowException(this, ex); }); 
            }, enableJoystick: false); 
        }

        /// <summary>
        /// Order matters here because RegisterCommand gives each command an Order equal to the
        /// number registered before it, so scan commands come before element commands, and those
        /// come before list enter commands.
        /// </summary>
        private void CreateCommands(WidokDTO view)
        {
            // On devices from the listed manufacturers scanning starts at once; elsewhere a
            // primary ScanCommand is added instead. The keyboard-entry command is added in both
            // cases.
            if (view.CzyObslugujeSkaner)
            {
                if (ManufacturerSupportsDeviceScanning())
                {
                    WaitForDeviceScanning(CommandAction);
                }
                else
                {
                    RegisterCommand("ScanCommand", "Skanuj kod kreskowy", AppIcons.Scanner, ViewProcedureMenuActionType.PrimaryMenu, _ =>
                    {
                        // confirmCodeRead is true for this manual scan, unlike the continuous
                        // device scan.
                        ScannerHelper.GetScanner(confirmCodeRead: true).Scan((result) =>
                        {
                            if (!string.IsNullOrEmpty(result))
                            {
                                UIManager.Post(null, 500, () => { CommandAction.Invoke("view://scan?code=" + Uri.EscapeDataString(result)); });
                            }
                            return true;
                        }, ex =>
                        {
                            UIManager.Post(this, () => { UIManager.ShowException(this, ex); });
                        }, enableJoystick: false);
                    }, x => true);
                }

                RegisterCommand("ScanKeyboardCommand", "Wpisz kod", AppIcons.Keyboard, ViewProcedureMenuActionType.PrimaryMenu, _ =>
                {
                    VendoUIManager.ShowDialog(new ViewProcedureScanVM(), null, x =>
                    {
                        // An empty or cancelled dialog result sends nothing; a code is sent as a
                        // delayed, escaped scan link.
                        if (!string.IsNullOrEmpty(x?.Code))
                        {
                            UIManager.Post(null, 500, () => { CommandAction.Invoke("view://scan?code=" + Uri.EscapeDataString(x?.Code)); });
                        }
                    });
                }, x => true);
            }

            // A null Elementy array yields no commands, and CanGoBack becomes false.
            List<WidokElementDTO> commands = view.Elementy?.Where(x => x.Typ == WidokElementTyp.Przycisk || x.Typ == WidokElementTyp.Polecenie).ToList();
            CanGoBack = commands?.Any(x => x.Odnosnik == "view://cancel" || x.Odnosnik == "view://Cancel") ?? false;
            if (commands != null)
            {
                int i = 0, j = 0;
                foreach (WidokElementDTO command in commands)
                {
                    // Centralna and other commands are numbered separately, e.g. Centralna, Lewa,
                    // Centralna gives MainCommand0, Command0, MainCommand1.
                    string commandName = command.Sekcja == WidokSekcja.Centralna ? $"MainCommand{i++}" : $"Command{j++}";
                    // Centralna goes to the primary menu, other Polecenie elements go to the menu,
                    // and a Przycisk outside Centralna is hidden and reached only through its
                    // on-screen button.
                    ViewProcedureMenuActionType commandType = command.Sekcja == WidokSekcja.Centralna ? ViewProcedureMenuActionType.PrimaryMenu : command.Typ == WidokElementTyp.Polecenie ? ViewProcedureMenuActionType.Menu : ViewProcedureMenuActionType.Hidden;
                    // Only primary-menu commands get an icon, chosen from the link.
                    object commandImage = commandType == ViewProcedureMenuActionType.PrimaryMenu ? GetCommandImage(command.Odnosnik) : null;
                    UIElementCommand uiCommand = RegisterCommand(commandName, command.Wartosc, commandImage, commandType, _ =>
                    {
                        // Each foreach iteration has its own command variable, so every closure
                        // invokes its own element's link.
                        CommandAction.Invoke(command.Odnosnik);
                    }, x => true);
                    if (command.Typ == WidokElementTyp.Przycisk)
                        Buttons.Add(command, uiCommand);
                }
            }

            // Each list gets a hidden enter command whose name is made unique with a random
            // identity.
            List<WidokElementDTO> lists = view.Elementy?.Where(x => x.Typ == WidokElementTyp.Lista).ToList();
            if (lists != null)
            {
                foreach (WidokElementDTO command in lists)
                {
                    UIElementCommand uiCommand = RegisterCommand(RandomHelper.NextIdentity() + "EnterCommand", "Enter", null, ViewProcedureMenuActionType.Hidden, _ =>
                    {
                        // Does nothing when no row is selected or the selected row has no link;
                        // otherwise it follows that row's Odnosnik.
                        string value = Data.Values.TryGetValueDefault(command);
                        if (string.IsNullOrEmpty(value))
                            return;
                        string uri = Data.Lists[command].GetById(value)?.Odnosnik;
                        if (!string.IsNullOrEmpty(uri))
                            CommandAction.Invoke(uri);
                    }, x => true);
                    Buttons.Add(command, uiCommand);
                }
            }

            // Shortcut matching ignores case, because both the stored keys and the pressed values
            // are lower-cased.
            List<WidokElementDTO> shortcuts = view.Elementy?.Where(x => x.Typ == WidokElementTyp.SkrotKlawiszowy).ToList();
            if (shortcuts != null)
            {
                foreach (WidokElementDTO command in shortcuts)
                {
                    string shortcutValue = command.Wartosc.ToLower();
                    if (!ShortCuts.ContainsKey(shortcutValue))
                        ShortCuts.Add(shortcutValue, command.Odnosnik);
                }

                // The key listener starts whenever Elementy is not null, even when the view has no
                // shortcuts, and the service may be missing.
                IScanDeviceService deviceService = VendoDependencyManager.Get<IScanDeviceService>();
                deviceService?.StartKey(x =>
                {
                    string value = x.ToLower();
                    if (ShortCuts.ContainsKey(value))
                        CommandAction.Invoke(ShortCuts[value]);
                });
            }
        }

        /// <summary>
        /// Wraps an action in a delegate command, records it in Commands and returns the wrapper
        /// used for buttons and lists.
        /// </summary>
        private UIElementCommand RegisterCommand(string name, string displayName, object icon, ViewProcedureMenuActionType type,
            Action<ViewProcedureVM> execute, Func<ViewProcedureVM, bool> canExecute)
        {
            // Order equals the count before adding, so menus list commands in registration order.
            List<Attribute> attributes = new List<Attribute> { new UILayoutAttribute { Order = Commands.Count } };
            if (type == ViewProcedureMenuActionType.Hidden)
            {
                // Hidden commands are marked not browsable and get IsMenuElement false, so they
                // appear only through buttons or list enter.
                attributes.Add(new UIBrowsableAttribute(false));
            }
            UIDelegateCommand<ViewProcedureVM> command = new UIDelegateCommand<ViewProcedureVM>(name, displayName, execute, canExecute, attributes) { Image = icon };
            if (type == ViewProcedureMenuActionType.PrimaryMenu)
            {
                command.IsPrimary = true;
            }
            UIElementCommand result = new UIElementCommand { Command = command, CommandName = command.Name, IsPrimary = command.IsPrimary == true, IsMenuElement = type != ViewProcedureMenuActionType.Hidden };
            Commands.Add(result);
            return result;
        }
        private object GetCommandImage(string commandName)
        {
            commandName = commandName?.Replace("view://", "");
            if (string.IsNullOrEmpty(commandName))
                return null;

            switch (commandName.ToLower())
            {
                case "ok":
                    return AppIcons.Ok;
                case "add":
                case "dodaj":
                    return AppIcons.Add;
                case "wstecz":
                case "cancel":
                    return AppIcons.Back;
                default:
                    return null;
            }
        }

        /// <summary>
        /// Maps an element type to a control; T is the view-model type the data members bind to.
        /// Types with no case, such as SkrotKlawiszowy, throw NotSupportedException.
        /// </summary>
        public UIViewModel CreateControl<T>(WidokElementDTO element)
        {
            switch (element.Typ)
            {
                case WidokElementTyp.Etykieta: return CreateLabel(element);
                case WidokElementTyp.Przycisk: return CreateButton(element);
                case WidokElementTyp.Tekst: return CreateString<T>(element);
                case WidokElementTyp.Haslo: return CreateString<T>(element, UIStringType.Password);
                case WidokElementTyp.Numeryczne: return CreateNumeric<T>(element);
                case WidokElementTyp.Logiczne: return CreateBoolean<T>(element);
                case WidokElementTyp.Data: return CreateDatetime<T>(element);
                case WidokElementTyp.DataCzas: return CreateDatetime<T>(element, isDateTime: true);
                case WidokElementTyp.Slownik: return CreateDictionary<T>(element);
                case WidokElementTyp.Lista: return CreateList<T>(element);
                case WidokElementTyp.HTML: return CreateString<T>(element, UIStringType.Html);
                case WidokElementTyp.Obraz: return CreateImage<T>(element);
            }
            throw new NotSupportedException();
        }
        private UIViewModel CreateLabel(WidokElementDTO element)
        {
            Guard.ArgumentNotNull(element, "element");
            return new UILabelModel
            {
                Text = new UIElementDisplay(element.Wartosc),
                Style = ViewProcedureUIHelper.GetStyle(element.Styl)
            };
        }
        private UIViewModel CreateButton(WidokElementDTO element)
        {
            Guard.ArgumentNotNull(element, "element");
            // The command is looked up by element in Buttons, so CreateCommands must already have
            // run; the button refers to it by name only.
            UIElementCommand command = Buttons.TryGetValueDefault(element);
            return new UIButtonModel
            {
                Text = new UIElementDisplay(element.Wartosc),
                Command = new UIElementCommand { CommandName = command.CommandName },
                AutoSize = false,
                Style = ViewProcedureUIHelper.GetStyle(element.Styl)
            };
        }
        private UIViewModel CreateString<T>(WidokElementDTO element, UIStringType stringType = UIStringType.Default)
        {
            Guard.ArgumentNotNull(element, "element");
            UIDataControlModel dataModel = CreateUIDataControlModel<T, string>(element);
            dataModel.ControlSettings = new UIStringControlSettings { StringType = stringType };
            return dataModel;
        }
        private UIViewModel CreateNumeric<T>(WidokElementDTO element)
        {
            Guard.ArgumentNotNull(element, "element");
            UIDataControlModel dataModel = CreateUIDataControlModel<T, double>(element);
            // Four decimal places unless a non-empty Format is parsed as an integer, e.g. Format
            // "2" gives two places.
            int decimalPlaces = 4;
            if (!string.IsNullOrEmpty(element.Format))
            {
                DataHelper.TryParse<int>(element.Format, out decimalPlaces);
            }
            // The control accepts values from zero up to Decimal.MaxValue.
            dataModel.ControlSettings = new UINumericControlSettings { Minimum = 0, Maximum = Decimal.MaxValue, DecimalPlaces = decimalPlaces };
            return dataModel;
        }
        private UIViewModel CreateBoolean<T>(WidokElementDTO element)
        {
            Guard.ArgumentNotNull(element, "element");
            UIDataControlModel dataModel = CreateUIDataControlModel<T, bool>(element);
            dataModel.ControlSettings = new UIBooleanControlSettings();
            return dataModel;
        }
        private UIViewModel CreateImage<T>(WidokElementDTO element)
        {
            Guard.ArgumentNotNull(element, "element");
            // The stored value is treated as base64 and turned into an image on each read; there
            // is no setter, so the image is read-only.
            return new UIDataControlModel
            {
                DataMember = new DelegateDataMemberDescriptor(typeof(T), typeof(object), CreateControlName(element), 
                    x => VendoAppPlatform.Current.ImageFromBase64(Data.Values.TryGetValueDefault(element)), null, new List<Attribute> { new UIImageAttribute() }),
                Style = ViewProcedureUIHelper.GetStyle(element.Styl),
                ControlSettings = new UIImageControlSettings()
            };
        }
        private UIViewModel CreateDatetime<T>(WidokElementDTO element, bool isDateTime = false)
        {
            Guard.ArgumentNotNull(element, "element");
            UIDataControlModel dataModel = CreateUIDataControlModel<T, DateTime>(element);
            dataModel.ControlSettings = new UIDateTimeControlSettings { DateTimeType = isDateTime ? UIDateTimeType.DateTimePicker : UIDateTimeType.DatePicker };
            return dataModel;
        }
        private UIViewModel CreateDictionary<T>(WidokElementDTO element)
        {
            Guard.ArgumentNotNull(element, "element");
            UIDataControlModel dataModel = CreateUIDataControlModel<T, string>(element);
            dataModel.ControlSettings = new UIDictionaryControlSettings
            {
                DataSourceMember = CustomPropertyBuilder.Create<T, IEnumerable<KeyValuePair<string, string>>>(CreateDataSourceName(), x => Data.Dictionaries[element]),
                ValueMember = "Key",
                DisplayMember = "Value"
            };
            return dataModel;
        }
        /// <summary>
        /// Builds a read-only, single-select list whose item template has one control per visible
        /// column, with its selected row id kept in Data.Values.
        /// </summary>
        private UIViewModel CreateList<T>(WidokElementDTO element)
        {
            Guard.ArgumentNotNull(element, "element");
            string controlName = CreateControlName(element);
            UIElementCommand enterCommand = Buttons.TryGetValueDefault(element);
            IDictionary<ListaDanychKolumnaDTO, UIDataControlModel> columns = new Dictionary<ListaDanychKolumnaDTO, UIDataControlModel>();
            for (int index = 0; index < element.Dane.Kolumny.Length; index++)
            {
                // The copy gives each getter closure its own index into row.Wartosci; hidden
                // columns are skipped but keep their positions.
                int columnIndex = index;
                ListaDanychKolumnaDTO columnDefinition = element.Dane.Kolumny[columnIndex];
                if (!columnDefinition.CzyWidoczna)
                    continue;
                Type columnType = ViewProcedureUIHelper.GetType(columnDefinition.Typ);
                UIDataControlModel column = new UIDataControlModel
                {
                    DataMember = CustomPropertyBuilder.Create<ListaDanychWierszDTO, string>(string.Format("{0}Column{1}", controlName, columnIndex),
                    row =>
                    {
                        // The raw string is shown when it does not parse as the column type;
                        // otherwise Format is applied, e.g. Format "0.00" turns 3.5 into "3.50"
                        // under a culture with a dot.
                        object value = DataHelper.TryParseDefault(row.Wartosci[columnIndex], columnType, null);
                        if (value == null)
                            return row.Wartosci[columnIndex];
                        return (!string.IsNullOrEmpty(columnDefinition.Format) ? string.Format("{0:" + columnDefinition.Format + "}", value) : value).ToString();
                    }),
                    Style = ViewProcedureUIHelper.GetStyle(columnDefinition.Styl),
                    ControlSettings = new UIStringControlSettings(),
                    HorizontalOptions = ViewProcedureUIHelper.GetAlignment(columnDefinition.Wyrownanie),
                    VerticalOptions = ViewProcedureUIHelper.GetAlignment(columnDefinition.WierszWyrownanie)
                };
                columns.Add(columnDefinition, column);
            }

            UIGridLayoutModel itemTemplate = new UIGridLayoutModel();
            List<KeyValuePair<ListaDanychKolumnaDTO, UIDataControlModel>> columnPairs = columns.ToList();
            // When any visible column has an Indeks or Wiersz of zero or more, the grid uses
            // explicit positions and spans, with one auto row per distinct Wiersz and one column
            // per distinct Indeks; otherwise it uses one row with columns in dictionary order.
            if (columns.Keys.Any(x => x.Indeks >= 0 || x.Wiersz >= 0))
            {
                List<ListaDanychKolumnaDTO> rows = columns.Keys.Where(x => x.Wiersz >= 0).DistinctBy(x => x.Wiersz).OrderBy(x => x.Wiersz).ToList();
                List<ListaDanychKolumnaDTO> cols = columns.Keys.Where(x => x.Indeks >= 0).DistinctBy(x => x.Indeks).OrderBy(x => x.Indeks).ToList();
                foreach (ListaDanychKolumnaDTO row in rows)
                {
                    itemTemplate.RowDefinitions.Add(new UIGridLayoutModel.RowDefinition(GridUnitType.Auto));
                }
                foreach (ListaDanychKolumnaDTO columnDefinition in cols)
                {
                    itemTemplate.ColumnDefinitions.Add(ViewProcedureUIHelper.GetColumnDefinition(columnDefinition.SzerokoscTyp, columnDefinition.Szerokosc));
                }
                foreach (KeyValuePair<ListaDanychKolumnaDTO, UIDataControlModel> columnPair in columnPairs)
                {
                    itemTemplate.Children.Add(new UIGridLayoutModel.Child(columnPair.Value, columnPair.Key.Wiersz, columnPair.Key.Indeks) { RowSpan = columnPair.Key.WierszRozpietosc, ColumnSpan = columnPair.Key.Rozpietosc });
                }
            }
            else
            {
                itemTemplate.ColumnDefinitions.AddRange(columns.Keys.Select(x => (GridLength)ViewProcedureUIHelper.GetColumnDefinition(x.SzerokoscTyp, x.Szerokosc)));
                itemTemplate.RowDefinitions.Add(new UIGridLayoutModel.RowDefinition(GridUnitType.Auto));
                for (int i = 0; i < columnPairs.Count; i++)
                {
                    itemTemplate.Children.Add(new UIGridLayoutModel.Child(columnPairs[i].Value, 0, i));
                }
            }

            return new UIDataControlModel
            {
                AutoSize = false,
                VerticalOptions = LayoutOptions.FillAndExpand,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                DataMember = CustomPropertyBuilder.Create<T, VIewProcedureListDataSource>(controlName, x => Data.Lists[element]),
                Style = ViewProcedureUIHelper.GetStyle(element.Styl),
                ControlSettings = new UIListControlSettings 
                {
                    FocusedRowMember = CustomPropertyBuilder.Create<T, ListaDanychWierszDTO>(controlName + "Focused", x => Data.Lists[element].GetById(Data.Values.TryGetValueDefault(element)), (x, y) =>
                    {
                        Data.Values[element] = y?.Wartosci[Data.Lists[element].IdColumnIndex];
                    }),
                    ViewType = UIListViewType.List,
                    ItemTemplate = new UISectionModel
                    {
                        View = itemTemplate
                    },
                    EnterCommand = enterCommand,
                    ReadOnly = true,
                    Editable = false,
                    ShowMenu = false,
                    ShowFind = false,
                    SelectMode = UIListSelectMode.Single
                }
            };
        }
        /// <summary>
        /// Creates a string-backed data member for an element, with a setter only when the element
        /// is not TylkoDoOdczytu.
        /// </summary>
        private UIDataControlModel CreateUIDataControlModel<T, TType>(WidokElementDTO element)
        {
            Action<T, string> setter = null;
            if (!element.TylkoDoOdczytu)
            {
                setter = (x, y) =>
                {
                    // Dates are stored as "yyyy-MM-dd HH:mm:ss" and other values through ToString;
                    // an unchanged value returns early, so a linked field sends no query for a
                    // no-op edit.
                    string value = typeof(TType) == typeof(DateTime) ? DataHelper.ChangeType<DateTime>(y).ToString("yyyy-MM-dd HH:mm:ss") : y.ToString();
                    if (value == Data.Values.TryGetValueDefault(element))
                        return;
                    Data.Values[element] = value;
                    if (element.PolePowiazane)
                    {
                        // A null link makes CommandAction send a query with no command, carrying
                        // the active element id and current values.
                        CommandAction?.Invoke(null);
                    }
                };
            }
            UIDataControlModel dataModel = new UIDataControlModel();
            dataModel.DataMember = CustomPropertyBuilder.Create<T, string>(CreateControlName(element), x =>
                {
                    string value = Data.Values.TryGetValueDefault(element);
                    return DataHelper.TryParseDefault<string>(!string.IsNullOrEmpty(element.Format) ? string.Format("{0:" + element.Format + "}", value) : value, null);
                }, setter);
            dataModel.Style = ViewProcedureUIHelper.GetStyle(element.Styl);
            return dataModel;
        }
        private string CreateDataSourceName()
        {
            return "DataSource" + RandomHelper.NextIdentity();
        }
        private string CreateControlName(WidokElementDTO element)
        {
            // Every call makes a new name and a new Names entry, so one element can end up under
            // several names.
            string id = "Control" + RandomHelper.NextIdentity();
            Names[id] = element;
            return id;
        }
        internal static bool ManufacturerSupportsDeviceScanning()
        {
            // Compares the lower-cased device manufacturer against three substrings; any match
            // enables continuous device scanning.
            string manufacturer = CrossDeviceInfo.Current.Manufacturer.ToLower();
            return manufacturer.Contains("zebra technologies") || 
                   manufacturer.Contains("newland") || 
                   manufacturer.Contains("honeywell");
        }
    }
}
