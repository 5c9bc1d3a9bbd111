namespace Allaren.UI.Helpers
{
    /// <summary>
    /// Whose saved layout of a view: the default one, the user's, the department's or the company's.
    /// </summary>
    public enum ListLayoutVariants
    {
        Default = 0,
        User = 1,
        Department = 2,
        Company = 3,
    }
}
