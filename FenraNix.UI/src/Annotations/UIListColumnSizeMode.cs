/*
 * Two column size modes: Absolute is zero, Fill is one.
 */
namespace FenraNix.UI.Annotations;

public enum UIListColumnSizeMode
{
    Absolute,
    Fill,
}
