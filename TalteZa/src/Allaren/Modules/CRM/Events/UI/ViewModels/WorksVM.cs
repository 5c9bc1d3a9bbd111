/*
 * List view model for Work records that can be limited to records connected to other objects.
 * SetInitializationParameters stores the connected object type and an id provider. The report
 * source built in InitializeAsync reads those fields, along with the current filter, each time its
 * query runs. While the view exists, the model listens to WorkManager.WorkChanged and refreshes;
 * the handler is removed when the view is destroyed.
 */
using System;
using System.ComponentModel;
using System.Threading.Tasks;
using Allaren.Collections.ObjectModel;
using Allaren.Data;
using Allaren.Framework;
using FenraNix.UI;
using FenraNix.UI.Annotations;
using Vendo.API.DTO;
using Allaren.UI.Attributes;
using Allaren.UI.EntityUI;
using Allaren.UI.ViewModels;
using Allaren.Modules.CRM.Events.Data.Entities;
using Allaren.Modules.CRM.Events.Data.Models;
using Allaren.Modules.CRM.Events.Data.Repositories;
using Allaren.Modules.CRM.Events.Logic;

namespace Allaren.Modules.CRM.Events.UI.ViewModels
{
    [UIController(typeof(Controllers.WorksController))]
    public class WorksVM : ListVM, IInitializeAsync, IInitializeAsyncWithInitialParameters
    {
        private TypDanychRekordu _connectedObjectType;
        /// <summary>
        /// This is stored as a delegate, so the ids are re-read on every query rather than fixed at
        /// setup; a null delegate passes null ids.
        /// </summary>
        private Func<int[]> _connectedObjectsIds;

        public bool ParametersInitializationDone { get; private set; }

        internal TypDanychRekordu ConnectedObjectType => _connectedObjectType;
        internal int[] ConnectedObjectsIds => _connectedObjectsIds?.Invoke();

        #region Initialization

        [Obsolete("Initalize using VendoAsyncClassFactory", true)]
        public WorksVM()
            : base(true)
        { }
        public override Task<IUICommandResult> OnViewCreated()
        {
            // Removing before adding keeps a single subscription even if OnViewCreated runs more
            // than once on this instance.
            WorkManager.WorkChanged -= WorkManager_WorkChanged;
            WorkManager.WorkChanged += WorkManager_WorkChanged;
            return base.OnViewCreated();
        }
        public override Task OnViewDestroyed()
        {
            WorkManager.WorkChanged -= WorkManager_WorkChanged;
            return base.OnViewDestroyed();
        }

        public void SetInitializationParameters(TypDanychRekordu connectedObjectType, Func<int[]> connectedObjectsIds)
        {
            _connectedObjectType = connectedObjectType;
            _connectedObjectsIds = connectedObjectsIds;
            // This is the only place the flag becomes true.
            ParametersInitializationDone = true;
        }
        public async Task InitializeAsync()
        {
            // The repository is looked up on each load, and a Filter.Filter that is not a
            // WorkListFilter reaches List as null through the as-cast.
            Items = new ReportSource<Work, WorkListItemVM>(
                x => VendoUnitOfWork.Instance.GetRepository<IWorkRepository>().List(_connectedObjectType, _connectedObjectsIds?.Invoke(), Filter.Filter as WorkListFilter),
                x => new WorkListItemVM(x));
            // Opens the focused work in its editor and refreshes the list only after that dialog's
            // task completes.
            EnterAction = async () =>
            {
                await VendoEntityUIManager.ShowAsync((FocusedItem as WorkListItemVM).Model);
                TryRefresh(true);
            };

            await ReInitializeFilters();
        }
        /// <summary>
        /// Replaces Filter with a new FilterVM keyed "Works" that refers back to this list.
        /// </summary>
        public override async Task ReInitializeFilters()
        {
            Filter = await VendoAsyncClassFactory.Create<FilterVM>(x => x.SetInitializationParameters("Works", this));
        }
        private void WorkManager_WorkChanged(object sender, EventArgs e)
        {
            Refresh();
        }

        #endregion

        /// <summary>
        /// Filter panel for employee and date range; the DateRange setter goes through SetValue,
        /// while EmployeeId writes the model directly.
        /// </summary>
        [UIIcon(IconProperty = nameof(Icon))]
        private class FilterVM : FilterVM<WorkListFilter>
        {
            [DisplayName("Pracownik")]
            [UILayout(85)]
            [VendoUIDictionary(VendoDictionaryType.Employee)]
            public int? EmployeeId
            {
                get => Model.EmployeeId;
                set => Model.EmployeeId = value;
            }

            [UILayout(88)]
            [DisplayName("Okres od")]
            public DateTimeRange DateRange
            {
                get => Model.DateRange;
                set => SetValue(() => Model.DateRange, v => Model.DateRange = v, value);
            }

            #region Initialization

            [Obsolete("Initalize using VendoAsyncClassFactory", true)]
            public FilterVM()
            { }

            #endregion
        }
    }
}
