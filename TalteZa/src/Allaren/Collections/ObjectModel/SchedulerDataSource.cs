using System;

namespace Allaren.Collections.ObjectModel
{
    /// <summary>
    /// The items of a scheduler, loaded per period (<see cref="SchedulerDataSource{TModel, TItem}"/>).
    /// </summary>
    public abstract class SchedulerDataSource
    {
        /// <summary>While set, <see cref="Reload"/> does not read the items again (an item is being changed).</summary>
        public bool ReloadSuspended { get; set; }

        /// <summary>Raised when the items of a period were loaded.</summary>
        public event EventHandler ItemsLoadedAsync;

        /// <summary>Reads the items of the last period again.</summary>
        public abstract void Reload();

        protected void OnItemsLoaded() => ItemsLoadedAsync?.Invoke(this, EventArgs.Empty);
    }
}
