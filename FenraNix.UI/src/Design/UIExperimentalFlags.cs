/*
 * Internal string names for experimental options; nameof makes each value equal to its identifier,
 * so renaming a constant changes its string.
 */
namespace FenraNix.UI.Design
{
    internal static class UIExperimentalFlags
    {
        public const string CenterContent = nameof(CenterContent);
        public const string InlineWindow = nameof(InlineWindow);
        public const string NoMargins = nameof(NoMargins);
        public const string WrapInMenuContainer = nameof(WrapInMenuContainer);
    }
}
