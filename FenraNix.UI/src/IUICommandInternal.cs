using FenraNix.UI.Annotations;

namespace FenraNix.UI;

/// <summary>
/// What the view manager reads of the commands the model resolver builds.
/// </summary>
internal interface IUICommandInternal
{
    UICommandBehavior Behavior { get; }

    /// <summary>True: only for the window (root) section; false: only for inner sections; null: for both.</summary>
    bool? IsForWindow { get; }
}
