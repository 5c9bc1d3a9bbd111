/*
 * Three media actions, selecting or capturing a picture or selecting a file, numbered 0 to 2.
 */
using ELMEVEX.UI.Attributes;
using TalteZa.Resources;

namespace TalteZa.Modules.Media.Logic
{
    [UIDisplay(typeof(Names))]
    public enum MediaOperationTypes
    {
        SelectPicture,
        CapturePicture,
        SelectFile,
    }
}
