/*
 * Location registration status: Waiting is 0 and the default, followed by Ok and Error.
 */
namespace TalteZa.Modules.Media.Logic
{
    public enum eRegisterLocationStatus
    {
        Waiting,
        Ok,
        Error
    }
}
