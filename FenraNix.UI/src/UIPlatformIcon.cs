using System;

namespace FenraNix.UI;

/// <summary>
/// An icon named by the platform icons (<see cref="UIPlatformIcons"/>); the platform resolves it by name when it is shown.
/// </summary>
public sealed class UIPlatformIcon : IEquatable<UIPlatformIcon>
{
    public string Name { get; }

    public UIPlatformIcon(string name)
    {
        Name = name ?? throw new ArgumentNullException(nameof(name));
    }

    public bool Equals(UIPlatformIcon? other) => other is not null && string.Equals(Name, other.Name, StringComparison.OrdinalIgnoreCase);
    public override bool Equals(object? obj) => Equals(obj as UIPlatformIcon);
    public override int GetHashCode() => StringComparer.OrdinalIgnoreCase.GetHashCode(Name);
    public override string ToString() => Name;
}
