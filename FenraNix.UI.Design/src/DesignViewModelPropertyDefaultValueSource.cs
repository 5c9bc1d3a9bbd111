namespace FenraNix.UI.Design
{
    /// <summary>
    /// Names of the sources a designed property takes its default value from.
    /// </summary>
    public static class DesignViewModelPropertyDefaultValueSource
    {
        public const string Expression = DesignViewModelPropertySource.Expression;
        public const string Json = DesignViewModelPropertySource.Json;
    }
}
