using System.ComponentModel;

namespace Allaren.UI.ViewModels
{
    /// <summary>
    /// The view model of one entity given at construction (the TalteZa half's LogicEntityVM, the profile's ProfileVM).
    /// </summary>
    public class EntityVM<T> : VendoBaseVM, IEntityVM
        where T : class
    {
        private bool _changed;
        private int _changedVersion;

        public EntityVM(T model)
        {
            Model = model;
        }

        public T Model { get; protected set; }

        object IEntityVM.Model => Model;

        /// <summary>Whether the entity is to be written on save (false skips it, e.g. when its owner record is gone).</summary>
        protected virtual System.Threading.Tasks.Task<bool> ShouldUpsertModel() => System.Threading.Tasks.Task.FromResult(true);

        /// <summary>True when a property of the view model changed since it was created or last saved (<see cref="VendoBaseVM.UpdateSavedVersion"/>).</summary>
        public bool IsChanged => _changed && _changedVersion == SavedVersion;

        protected override void OnPropertyChanged(PropertyChangedEventArgs e)
        {
            base.OnPropertyChanged(e);
            if (!string.IsNullOrEmpty(e.PropertyName))
            {
                _changed = true;
                _changedVersion = SavedVersion;
            }
        }
    }
}
