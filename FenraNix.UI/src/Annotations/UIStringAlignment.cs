/*
 * Three alignments, 0 to 2; Left and Right alias Near and Far.
 */
namespace FenraNix.UI.Annotations;

public enum UIStringAlignment
{
    Near,
    Center,
    Far,
    Left = Near,
    Right = Far,
}
