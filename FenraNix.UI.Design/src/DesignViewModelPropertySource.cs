namespace FenraNix.UI.Design
{
    /// <summary>
    /// Names of the property sources (<see cref="Sources.DesignPropertySourceProvider"/>) a designed property takes its value from.
    /// </summary>
    public static class DesignViewModelPropertySource
    {
        public const string None = "None";
        public const string Expression = "Expression";
        public const string OneTimeExpression = "OneTimeExpression";
        public const string Member = "Member";
        public const string ModelMember = "ModelMember";
        public const string Model = "Model";
        public const string Dictionary = "Dictionary";
        public const string FormattedString = "FormattedString";
        public const string FormattedMarkup = "FormattedMarkup";
        public const string Json = "Json";
        public const string Sql = "Sql";

        /// <summary>
        /// No source: the property holds its own value.
        /// </summary>
        public static bool IsNone(string source) => string.IsNullOrEmpty(source) || source == None;
    }
}
