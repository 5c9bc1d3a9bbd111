namespace FenraNix.UI.Design
{
    /// <summary>
    /// The values of one designed view model, as the property sources read and write them.
    /// </summary>
    public interface IDesignViewModelData
    {
        object Model { get; }
        object ModelContext { get; }

        object GetValue(string propertyName);
        void SetValue(string propertyName, object value);
    }
}
