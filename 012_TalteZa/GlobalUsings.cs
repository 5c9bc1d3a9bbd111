// Project-wide usings of the app (TalteZa.csproj).
// The remote API: Vendo.API.* and Allaren.API.* name one set of DTOs; each DTO is written once, and both names reach it here.
global using Allaren.API;
global using Allaren.API.DTO;
global using Allaren.API.DTO.Bazowe;
global using Allaren.API.DTO.CRM;
global using Allaren.API.DTO.Dokumenty;
global using Allaren.API.DTO.Interfejsy;
global using Allaren.API.DTO.Interfejsy.Raporty;
global using Allaren.API.DTO.Magazyn;
global using Allaren.API.DTO.Media;
global using Allaren.API.DTO.Platnosci;
global using Allaren.API.DTO.PolaUzytkownika;
global using Allaren.API.DTO.Pracownicy;
global using Allaren.API.DTO.Pracownicy.Uprawnienia;
global using Allaren.API.DTO.Produkcja;
global using Allaren.API.DTO.Program.TalteZa;
global using Allaren.API.DTO.Program.Zasoby;
global using Allaren.API.DTO.Serwis;
global using Allaren.API.DTO.Statusy;
global using Allaren.API.DTO.WartosciDowolne;
global using Allaren.API.DTO.Wyszukiwarka;
global using Vendo.API.DB.Common;
global using Vendo.API.DTO;
global using Vendo.API.DTO.Bazowe;
global using Vendo.API.DTO.CRM;
global using Vendo.API.DTO.Dokumenty;
global using Vendo.API.DTO.Interfejsy;
global using Vendo.API.DTO.Interfejsy.Raporty;
global using Vendo.API.DTO.Magazyn;
global using Vendo.API.DTO.Media;
global using Vendo.API.DTO.Platnosci;
global using Vendo.API.DTO.PolaUzytkownika;
global using Vendo.API.DTO.Pracownicy;
global using Vendo.API.DTO.Pracownicy.Uprawnienia;
global using Vendo.API.DTO.Produkcja;
global using Vendo.API.DTO.Program.TalteZa;
global using Vendo.API.DTO.Program.Zasoby;
global using Vendo.API.DTO.Serwis;
global using Vendo.API.DTO.Statusy;
global using Vendo.API.DTO.Wyszukiwarka;
global using VendoApiManager = Allaren.API.AllarenApiManager;
global using AllarenApiLazyList = Allaren.API.VendoApiLazyList;
global using AllarenApiException = Allaren.API.VendoApiException;
global using AllarenApiExceptionStatus = Allaren.API.VendoApiExceptionStatus;

global using ELMEVEX.Utils;
global using FenraNix.Utils;
// The app's data layer: entity attributes from the BCL (their callers import ELMEVEX.Data.DB.Entity.Schema), one table base
// under its two names, the link transaction under the name its callers use, the Allaren entity interfaces.
global using TableAttribute = System.ComponentModel.DataAnnotations.Schema.TableAttribute;
global using ColumnAttribute = System.ComponentModel.DataAnnotations.Schema.ColumnAttribute;
global using KeyAttribute = System.ComponentModel.DataAnnotations.KeyAttribute;
global using DatabaseGeneratedAttribute = System.ComponentModel.DataAnnotations.Schema.DatabaseGeneratedAttribute;
global using DatabaseGeneratedOption = System.ComponentModel.DataAnnotations.Schema.DatabaseGeneratedOption;
global using AllarenTable = TalteZa.Data.VendoTable;
global using IDbLinkTransaction = ELMEVEX.Data.DB.DbLinkTransaction;
global using Allaren.Entities;
global using AllarenListType = TalteZa.UI.Lists.VendoListType;

global using VendoGuard = ELMEVEX.Utils.Guard;
global using AllarenGuard = ELMEVEX.Utils.Guard;
// APPCORE: joins of the app framework (PLAN.md "Names that mean one thing"): "Lite" is TalteZa; the UI attributes the
// files import as ELMEVEX.UI.Attributes are FenraNix.UI.Annotations'; the old synchronous core's names are FenraNix.UI's.
global using Lite = TalteZa;
global using FenraNix.UI.Annotations;
global using UIManager = FenraNix.UI.UIManager;
global using UIStyleManager = FenraNix.UI.Styles.UIStyleManager;
global using UIViewModel = FenraNix.UI.Design.ViewModels.UIViewModel;
global using ExecutionPlan = FenraNix.UI.Threading.ExecutionPlan;
global using IterateProgressDelegate = FenraNix.UI.Threading.IterateProgressDelegate;
// Allaren half (issue 9): the Allaren callers import Allaren.Modules.<M>.Data.Entities; the entities they name stand in TalteZa.Entities.
global using TalteZa.Entities;
global using IUICommandStatus = FenraNix.UI.IUICommandStatus;
global using UICommandStatus = FenraNix.UI.UICommandStatus;
global using UIAlignment = FenraNix.UI.UIAlignment;
global using UILayoutAlignment = FenraNix.UI.UILayoutAlignment;
global using LayoutOptions = FenraNix.UI.UILayoutAlignmentOption;
global using UIColor = ELMEVEX.UI.StyleColor;
global using UIColors = ELMEVEX.UI.StyleColors;
global using UIActionBehavior = FenraNix.UI.Annotations.UICommandBehavior;
global using IItemLookup = FenraNix.UI.Components.IItemLookup;
global using VendoListType = TalteZa.UI.Lists.VendoListType;
global using ILinkResolver = FenraNix.UI.ILinkResolver;
global using AllarenDictionaryType = Allaren.Data.VendoDictionaryType;
global using DateTimeRange = FenraNix.UI.DateTimeRange;
global using DateTimePart = FenraNix.UI.DateTimePrecision;
global using AppIcons = Allaren.AppIcons;
global using AppColors = Allaren.AppColors;
global using AllarenDependencyManager = Allaren.Framework.VendoDependencyManager;
global using ILinkController = Allaren.Logic.ILinkController;
global using VendoDependencyExportAttribute = Allaren.Framework.Attributes.VendoDependencyExportAttribute;
global using AllarenAppPlatformTypes = TalteZa.VendoAppPlatformTypes;
global using UIAction = FenraNix.UI.UIAction;
global using AllarenAsyncClassFactory = Allaren.Framework.VendoAsyncClassFactory;
global using AllarenDataHelper = Allaren.Utils.VendoDataHelper;
global using UIPlatformKind = FenraNix.UI.UIPlatformKind;
global using DataStateType = FenraNix.UI.Components.DataStateType;
