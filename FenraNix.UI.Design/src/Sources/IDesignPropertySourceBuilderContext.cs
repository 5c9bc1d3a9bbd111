namespace FenraNix.UI.Design.Sources
{
    /// <summary>
    /// Defines context for building design property sources.
    /// </summary>
    public interface IDesignPropertySourceBuilderContext
    {
        /// <summary>
        /// Gets the type information for the current property.
        /// </summary>
        internal DesignViewModelTypeInfo? TypeInfo { get; }

        /// <summary>
        /// Expression.
        /// </summary>
        string? Expression { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether the expression supports automatic type casting.
        /// </summary>
        bool IsAutoCastExpression { get; set; }

        internal ViewModelDesigner? GetTypeItem();
    }
}
