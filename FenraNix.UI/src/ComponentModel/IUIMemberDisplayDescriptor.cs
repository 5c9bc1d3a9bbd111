using System;

namespace FenraNix.UI.ComponentModel;

/// <summary>
/// The display side of a member: its caption, description and image.
/// </summary>
public interface IUIMemberDisplayDescriptor
{
    IMemberDescriptor Member { get; }
    string DisplayName { get; }
    string Description { get; }

    /// <summary>The resource class the texts come from, or null.</summary>
    Type ResourceType { get; }

    object GetImage();
}
