/*
 * Hands out one repository each for profiles, printers and central settings, held in static fields
 * so every caller of the process shares the same instances.
 */
using Allaren.Logic;
using TalteZa.Data.Repositories;
using TalteZa.Data.Repositories.Printers;

namespace Allaren.Data
{
    /// <summary>
    /// The repositories of the central database (<see cref="CentralDbManager"/>): profiles, printers and central settings.
    /// </summary>
    public static class CentralUnitOfWork
    {
        private static ProfileRepository s_profileRepository;
        private static PrinterRepository s_printerRepository;
        private static CentralSettingRepository s_settingRepository;

        /// <summary>
        /// Each getter builds its repository on the first read and stores it in the field above, so
        /// later reads return that same instance.
        /// </summary>
        public static ProfileRepository ProfileRepository => s_profileRepository ?? (s_profileRepository = new ProfileRepository());

        public static PrinterRepository PrinterRepository => s_printerRepository ?? (s_printerRepository = new PrinterRepository());

        public static CentralSettingRepository SettingRepository => s_settingRepository ?? (s_settingRepository = new CentralSettingRepository());
    }
}
