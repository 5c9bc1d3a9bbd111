// The one place of this project for global usings and aliases that join names.
// The shared utilities (Guard, TypeUtils, DataHelper, ...) live in 010, namespace ELMEVEX.Utils.
global using ELMEVEX.Utils;

// 009 names the app's resource ids (Resource.Layout.Splash/Toolbar/Tabs, Resource.Id.toolbar): on a device the app's
// Resource class holds them all; here it is 013's TalteZa.XamAndroid.Resource (ahead of Xamarin.Forms.Platform.Android's).
global using Resource = TalteZa.XamAndroid.Resource;

// 013's older scanner managers (Zebra, Unitech) and the older MainActivity name the scanner base by its older name.
global using ScannerManagerBase = TalteZa.XamAndroid.Device.Scanner.AndroidBarcodeScanService;

// 009 names the font icon (FontIconItem) that FenraNix.UI holds (007's copy is out of that build).
global using FontIconItem = FenraNix.UI.Drawing.FontIconItem;

// 009 and 013 name the Forms platform and the UI platform by their older names (ELMEVEX.UI.XamForms.XamFormsPlatform,
// ELMEVEX.UI.Design.UIPlatform); the Forms layer built (005) holds the newer ones.
global using XamFormsPlatform = FenraNix.UI.XamForms.XamFormsPlatform;
global using UIPlatform = FenraNix.UI.UIPlatform;

// 006 and 009 name these Forms controls where the Forms layer built (005 with 008) does not hold them: 008's check
// editor under 005's namespace, and 005's floating button and circle image under 008's older namespaces.
global using CheckEditControl = ELMEVEX.UI.XamForms.Controls.Editors.CheckEditControl;
global using FloatingActionButtonControl = FenraNix.UI.XamForms.Controls.Common.FloatingActionButtonControl;
global using CircleImageViewControl = FenraNix.UI.XamForms.Controls.Views.CircleImageViewControl;

// The older 013 files reach the permission helper and its types (Vendo.Core.Helpers in 012) through Allaren.Helpers,
// the other name of the same product's namespace.
global using Vendo.Core.Helpers;
global using VendoGuard = ELMEVEX.Utils.Guard;
// The platform services name the export attribute with `using Allaren.Framework;` (it stands in Allaren.Framework.Attributes).
global using VendoDependencyExportAttribute = Allaren.Framework.Attributes.VendoDependencyExportAttribute;

// Names that 013, 009 and 006 take from the older ELMEVEX UI core and the app under their older names (the same joins
// as 012's and 005's GlobalUsings.cs).
global using Lite = TalteZa;
global using UIManager = FenraNix.UI.UIManager;
global using UIStyleManager = FenraNix.UI.Styles.UIStyleManager;
global using XamFormsTypesConverter = FenraNix.UI.XamForms.XamFormsTypesConverter;
global using ContentPageControl = FenraNix.UI.XamForms.Controls.Panels.ContentPageControl;
global using StaticControl = ELMEVEX.UI.XamForms.Controls.Common.StaticControl;
global using SwitchEditControl = ELMEVEX.UI.XamForms.Controls.Editors.SwitchEditControl;
global using VendoAppContext = Allaren.AllarenAppContext;
global using VendoSettingsManager = TalteZa.Data.Settings.SettingsManager;
global using VendoDictionaries = TalteZa.Data.DbDictionaries;
global using DataStateType = FenraNix.UI.Components.DataStateType;
global using ButtonControl = FenraNix.UI.XamForms.Controls.Common.ButtonControl;
global using XamMaterialDarkTheme = FenraNix.UI.XamForms.Styles.XamMaterialDarkTheme;
global using ListLookupManager = Allaren.UI.ListLookupManager;
global using DeviceHelper = Xamarin.Forms.Device;
global using NotificationsHelper = TalteZa.Device.Helpers.NotificationsHelper;

namespace ELMEVEX.UI.Design { }
namespace ELMEVEX.UI.XamForms.Controls.Views { }
// Namespaces that 013's files import and that hold nothing they need now (the types they use stand in the namespaces
// above or in 012's); declared so that the using lines resolve.
namespace Allaren.Device.Helpers { }
namespace TalteZa.XamForms.Services { }
namespace Allaren.Data.Weryfon { }
namespace TalteZa.Android.Data.DB.Configuration { }
namespace TalteZa.Android.DependencyProviders { }
namespace TalteZa.Android.Documents.PrintPreview { }
namespace TalteZa.Data.Documents.PrintPreview { }
namespace TalteZa.Data.WindowsCE { }
namespace TalteZa.XamAndroid.Weryfon { }
namespace Allaren.Framework.DependencyServices { }
namespace Allaren.Modules.Registers.Logic { }
namespace ELMEVEX.Data.Framework { }
namespace Allaren.Framework.Diagnostic { }
namespace ELMEVEX.Data.Android.database { }
