/*
 * Exposes a background image as resource type and image name.
 */
using System;

namespace FenraNix.UI.Annotations;

public interface IUIBackgroundImageAttribute
{
    Type BackgroundImageResourceType { get; }
    string BackgroundImageName { get; }
}
