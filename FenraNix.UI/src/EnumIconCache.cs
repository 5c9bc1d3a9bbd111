/*
 * Turns enum values into icons taken from the icon font named by the enum type's
 * UIIconFontResourceAttribute. GetEnumIcon finds the provider for the value's type and requests
 * the image named by the value's ToString text. GetImageProvider checks the cached list first and,
 * on a miss, registers the font with the platform and caches a new IconManager under a lock.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Reflection;
using FenraNix.UI.Annotations;
using FenraNix.UI.Drawing;

namespace FenraNix.UI;

[EditorBrowsable(EditorBrowsableState.Never)]
public class EnumIconCache
{
    private readonly UIPlatform _platform;
    private readonly List<(Type, IImageProvider?)> _providers = new();

    internal EnumIconCache(UIPlatform platform)
    {
        _platform = platform ?? throw new ArgumentNullException(nameof(platform));
    }

    public object? GetEnumIcon(object enumValue)
    {
        var imageProvider = GetImageProvider(enumValue.GetType());
        return imageProvider?.GetImage(enumValue.ToString());
    }

    private IImageProvider? GetImageProvider(Type enumType)
    {
        var provider = GetImageProviderCore(enumType);
        if (provider is not null)
            return provider ?? null;

        var attribute = enumType.GetCustomAttribute<UIIconFontResourceAttribute>();
        // Types lacking the attribute, or with an empty font name or path, return null and are not
        // cached, so the attribute is read again on each call.
        if (attribute is not { FontName.Length: > 0, FontPath.Length: > 0 })
            return null;

        lock (_providers)
        {
            // Looked up again inside the lock so two racing threads do not both register the font
            // and add the same type twice.
            provider = GetImageProviderCore(enumType);
            if (provider is null)
            {
                var manager = new IconManager();
                _platform.RegisterFont(enumType.Assembly, attribute.FontName, attribute.FontPath);
                manager.Add(new FontIconSet(attribute.FontName, attribute.FontPath) { FontAssembly = enumType.Assembly }, enumType);
                provider = manager;
                _providers.Add((enumType, manager));
            }
        }

        return provider;
    }
    private IImageProvider? GetImageProviderCore(Type enumType)
    {
        for (var i = 0; i < _providers.Count; i++)
        {
            if (_providers[i].Item1 == enumType)
            {
                return _providers[i].Item2;
            }
        }

        return null;
    }
}
