// The one place of this project for global usings and aliases that join names (BRIEF.md).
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

namespace ELMEVEX.UI.Design { }
namespace ELMEVEX.UI.XamForms.Controls.Views { }
