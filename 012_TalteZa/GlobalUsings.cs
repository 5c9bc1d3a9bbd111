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

// Namespaces of the API's DTO set that the callers import under the other name; their types are in the namespaces above.
namespace Allaren.API.Controllers.AllarenUser.CRM { }
namespace Allaren.API.DB.Common { }
namespace Allaren.API.DTO.Att { }
namespace Allaren.API.DTO.CRM.Kind { }
namespace Allaren.API.DTO.CRM.Person { }
namespace Allaren.API.DTO.Common { }
namespace Allaren.API.DTO.Core { }
namespace Allaren.API.DTO.Dbms { }
namespace Allaren.API.DTO.ExWejscie { }
namespace Allaren.API.DTO.Filter { }
namespace Allaren.API.DTO.Handel { }
namespace Allaren.API.DTO.Obsluga { }
namespace Allaren.API.DTO.Produkty { }
namespace Allaren.API.DTO.Program.Project { }
namespace Allaren.API.DTO.Wspolne { }
namespace Vendo.API.Controllers.VendoUser.CRM { }
namespace Vendo.API.Controllers.VendoUser.Media { }
namespace Vendo.API.Controllers.VendoUser.Platnosci { }
namespace Vendo.API.DTO.BaseTypes { }
namespace Vendo.API.DTO.CRM.Filters { }
namespace Vendo.API.DTO.Documents { }
namespace Vendo.API.DTO.Finance { }
namespace Vendo.API.DTO.Media.Wydruki { }
namespace Vendo.API.DTO.Pliki { }
namespace Vendo.API.DTO.Podmioty { }
namespace Vendo.API.DTO.Polaczenia { }
namespace Vendo.API.DTO.Pracownicy.Czasozliczarka { }
namespace Vendo.API.DTO.Program.Firmy { }
namespace Vendo.API.DTO.Raporty { }
namespace Vendo.API.DTO.Repositories { }
namespace Vendo.API.DTO.Tech { }
namespace Vendo.API.DTO.Towary { }
namespace Vendo.API.DTO.TypyKontrolek { }
namespace Vendo.API.DTO.Ustawienia { }
namespace Vendo.API.DTO.Uzytkownicy { }
namespace Vendo.API.DTO.WartosciDowolne { }
// Namespaces the app's files import under the older product name; their types are in Allaren.Entities.
namespace Vendo.Entities { }
namespace Vendo.Entities.Core { }
