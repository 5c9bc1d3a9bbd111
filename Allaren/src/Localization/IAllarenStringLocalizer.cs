/*
 * Looks up localized strings by name; the second indexer also takes a params list of arguments.
 */
using JetBrains.Annotations;
using FenraNix.UI;

namespace Allaren.Localization
{
    [PublicAPI]
    public interface IAllarenStringLocalizer
    {
        LocalizedString this[string name] { get; }

        LocalizedString this[string name, params object[] arguments] { get; }
    }
}
