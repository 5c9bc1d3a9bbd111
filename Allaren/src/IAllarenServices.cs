/*
 * Gathers the application's service interfaces behind read-only properties in one object: context,
 * API controllers, database, identity, configuration, settings, permissions, localization, data
 * conversion, cryptography and JSON. EditorBrowsable Never hides the interface from IDE completion
 * lists, but it stays public and usable.
 */
using System;
using System.ComponentModel;
using Allaren.Api;
using Allaren.Data;
using JetBrains.Annotations;
using Allaren.Identity;
using Allaren.Localization;
using Allaren.Security;
using Allaren.Settings;
using Allaren.Text;
using Allaren.Text.Json;

namespace Allaren
{
    [PublicAPI]
    [EditorBrowsable(EditorBrowsableState.Never)]
    public interface IAllarenServices
    {
        IAllarenAppContext AppContext { get; }
        IAllarenApiService Api { get; }
        IAllarenDbManager DbManager { get; }
        IAllarenIdentityManager IdentityManager { get; }
        IAllarenConfigManager ConfigManager { get; }
        IAllarenSettingsManager SettingsManager { get; }
        IAllarenPermissionManager PermissionManager { get; }
        IAllarenStringLocalizer StringLocalizer { get; }
        IAllarenDataHelper DataHelper { get; }
        IAllarenCryptographyManager CryptographyManager { get; }
        IAllarenJsonSerializer JsonSerializer { get; }
    }
}
