using System;
using System.Reflection;

namespace FenraNix.UI;

/// <summary>
/// A text that is either constant or read, when shown, from a static string property of a resource class
/// (the Strings classes of the resx files), so that it follows the current UI culture.
/// </summary>
public readonly struct LocalizedString : IEquatable<LocalizedString>
{
    private readonly string? _value;

    /// <summary>The resource class, or null for a constant text.</summary>
    public Type? ResourceType { get; }

    /// <summary>The resource name, or the constant text.</summary>
    public string? Name => _value;

    public bool IsEmpty => _value is null;
    public bool IsConst => ResourceType is null;

    public LocalizedString(string? value)
    {
        _value = value;
        ResourceType = null;
    }
    public LocalizedString(Type? resourceType, string? resourceName)
    {
        _value = resourceName;
        ResourceType = resourceType;
    }

    /// <summary>The text: the resource value when the resource class has it, else the name itself.</summary>
    public override string ToString()
    {
        if (_value is null)
            return string.Empty;
        if (ResourceType is null)
            return _value;

        var property = ResourceType.GetProperty(_value, BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Static);
        return property?.PropertyType == typeof(string) ? (string?)property.GetValue(null) ?? _value : _value;
    }

    public bool Equals(LocalizedString other) => _value == other._value && ResourceType == other.ResourceType;
    public override bool Equals(object? obj) => obj is LocalizedString other && Equals(other);
    public override int GetHashCode() => (_value?.GetHashCode() ?? 0) ^ (ResourceType?.GetHashCode() ?? 0);

    public static implicit operator LocalizedString(string? value) => new(value);
}
