/*
 * Internal contract for reading and writing one SettingsModel stored under a string name.
 */
namespace TalteZa.Data.Settings
{
    interface ISettingsSource
    {
        SettingsModel GetSetting(string name);
        void SetSetting(string name, SettingsModel value);
    }
}
