/*
 * Contract that picks a picture, captures one or selects a file, each returning MediaInfo
 * asynchronously.
 */
using System.Threading.Tasks;

namespace TalteZa.Device
{
    public interface IPhotoService
    {
        Task<MediaInfo> SelectPicture();
        Task<MediaInfo> CapturePicture();
        Task<MediaInfo> SelectFile();
    }
}
