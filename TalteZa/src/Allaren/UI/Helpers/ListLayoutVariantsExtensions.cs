/*
 * Maps each layout variant to the translated name the layout menus show. Any value other than
 * User, Department or Company falls to the default name; this covers Default itself and any number
 * cast to the enum that has no member.
 */
namespace Allaren.UI.Helpers
{
    public static class ListLayoutVariantsExtensions
    {
        /// <summary>The name of the layout variant as the layout menus show it.</summary>
        public static string GetDisplayName(this ListLayoutVariants variant)
        {
            switch (variant)
            {
                case ListLayoutVariants.User:
                    return NetTranslationsHelper._TX("Użytkownika");
                case ListLayoutVariants.Department:
                    return NetTranslationsHelper._TX("Oddziału");
                case ListLayoutVariants.Company:
                    return NetTranslationsHelper._TX("Firmy");
                default:
                    return NetTranslationsHelper._TX("Domyślny");
            }
        }
    }
}
