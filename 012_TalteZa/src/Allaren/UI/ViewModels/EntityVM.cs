namespace Allaren.UI.ViewModels
{
    /// <summary>
    /// The view model of one entity given at construction (the TalteZa half's LogicEntityVM, the profile's ProfileVM).
    /// </summary>
    public class EntityVM<T> : VendoBaseVM
        where T : class
    {
        public EntityVM(T model)
        {
            Model = model;
        }

        public T Model { get; protected set; }
    }
}
