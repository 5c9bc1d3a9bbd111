/*
 * Shows a multi-select list of technology operation materials of one kind that belong to a parent
 * entity. SetInitializationParameters stores the parent and the kind. InitializeAsync builds a
 * ReportSource that asks the material repository for rows with that kind and parent id, and wraps
 * each row in an item view model. Pressing Enter opens the focused item and then refreshes the
 * list. ToString gives a translated caption for the kind.
 */
using System.ComponentModel.Composition;
using System.Threading.Tasks;
using FenraNix.UI.Annotations;
using Vendo.API.DTO.Produkcja;
using Allaren.Collections.ObjectModel;
using Allaren.Data;
using Allaren.Data.Annotations;
using Allaren.Data.Entities.Core;
using Allaren.Framework;
using Allaren.Modules.Production.Technologies.Data.Repositories;
using Allaren.Modules.Production.Technologies.UI.Controllers;
using Allaren.UI.EntityUI;
using Allaren.UI.ViewModels;
using Translations = Allaren.FX;

namespace Allaren.Modules.Production.Technologies.UI.ViewModels
{
    [UIController(typeof(TechnologyMaterialsListController))]
    public class TechnologyMaterialsListVM : ListVM, IInitializeAsync, IInitializeAsyncWithInitialParameters, IListLayoutProvider
    {
        public ILogicEntity Model { get; set; }
        public MaterialowkaRodzaj Type { get; set; }

        /// <summary>
        /// The key is the literal string "LayoutType", taken from the method name, not from its
        /// result.
        /// </summary>
        public override string ListLayoutKey => nameof(LayoutType);

        public TechnologyMaterialsListVM()
            : base(true)
        {
        }

        public async Task InitializeAsync()
        {
            IsMultipleSelectMode = true;

            this.CustomSupportSearchFilter = false;
            // The loader ignores its argument and reads Model and Type only when it runs, so the
            // parameters must be set by then. A parent without an id queries parentId 0.
            this.Items = new ReportSource<TechnologyOperationMaterialItem, TechnologyOperationMaterialItemVM>(
                s => Task.FromResult(VendoUnitOfWork.Instance.GetRepository<ITechnologyOperationMaterialRepository>().GetList(Type, parentId: Model.Id ?? 0)),
                x => new TechnologyOperationMaterialItemVM(x), 100);
            // The refresh is awaited after ShowAsync, so the list reloads only once the item view
            // returns.
            this.EnterAction = async () => { await VendoEntityUIManager.ShowAsync<TechnologyOperationMaterial>(FocusedItemKey); TryRefresh(true); };
        }

        public bool ParametersInitializationDone { get; private set; }

        public ListLayoutType LayoutType()
        {
            return ListLayoutType.AllColumns;
        }

        public async Task SetInitializationParameters(ILogicEntity model, MaterialowkaRodzaj type)
        {
            this.Model = model;
            this.Type = type;

            ParametersInitializationDone = true;
        }

        public override string ToString()
        {
            switch (Type)
            {
                case MaterialowkaRodzaj.Przychod:
                    return Translations._T("Przychody");

                case MaterialowkaRodzaj.Rozchod:
                    return Translations._T("Rozchody");

                case MaterialowkaRodzaj.Narzedzie:
                    return Translations._T("Narzędzia");

                // Any kind other than the three listed gives an untranslated placeholder caption.
                default:
                    return "???";
            }
        }
    }
}
