/*
 * Thirteen window kinds, valued 0 to 12, with Window as zero.
 */
namespace FenraNix.UI.Annotations;

public enum UIWindowType
{
    Window,
    Dialog,
    Modal,
    Popup,
    Form,
    Document,
    Editor,
    Card,
    Record,
    ContentWindow,
    Internal,
    SingleInstance,
    Workspace,
}
