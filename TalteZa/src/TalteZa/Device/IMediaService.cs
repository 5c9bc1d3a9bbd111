/*
 * Contract that opens files by path or base64 data and saves base64 data under a name.
 */
using System.Threading.Tasks;

namespace TalteZa.Device
{
    public interface IMediaService
    {
        Task Open(string filePath);

        Task Open(string base64, string name);

        string Save(string base64, string name);
    }
}
