using System;
using System.Threading.Tasks;

namespace Allaren.UI.ViewModels
{
    /// <summary>
    /// The common base of the lists (<see cref="ListVM"/>) and the schedulers: the filter, refreshing, the select mode.
    /// </summary>
    public abstract class ListSchedulerBaseVM : VendoBaseVM
    {
        private IFilterVM _filter;
        private bool _isSelectMode;

        public IFilterVM Filter
        {
            get => _filter;
            set => SetValue(nameof(Filter), ref _filter, value);
        }

        public virtual bool SupportFilter => Filter != null;

        public FiltersDisplayModes FiltersDisplayMode { get; set; } = FiltersDisplayModes.Window;

        public bool IsSelectMode
        {
            get => _isSelectMode;
            set => SetValue(nameof(IsSelectMode), ref _isSelectMode, value);
        }

        public event EventHandler Refreshed;

        public virtual Task ReInitializeFilters() => Task.CompletedTask;

        public void Refresh()
        {
            RefreshCore();
            Refreshed?.Invoke(this, EventArgs.Empty);
        }

        protected abstract void RefreshCore();

        /// <summary>
        /// Refreshes the list; errors of the refresh are shown to the user (and rethrown when <paramref name="throwOnError"/>).
        /// </summary>
        public bool TryRefresh(bool throwOnError = false)
        {
            try
            {
                Refresh();
                return true;
            }
            catch (Exception ex)
            {
                if (throwOnError)
                    throw;
                VendoUIManager.ShowException(this, ex);
                return false;
            }
        }
    }
}
