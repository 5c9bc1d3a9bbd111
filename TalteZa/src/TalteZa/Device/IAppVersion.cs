/*
 * Contract that reports the application's version and build, each as a string.
 */
namespace TalteZa.Device
{
    public interface IAppVersion
    {
        string GetVersion();
        string GetBuild();
    }
}
