namespace FenraNix.UI.Annotations;

/// <summary>
/// How a string property is edited: the view builder knows five kinds (plain text, password, e-mail, number, telephone)
/// shown by a text editor and two (memo, code) shown by a text area; the other names are aliases of these.
/// </summary>
public enum UIStringType
{
    PlainText = 0,
    Default = PlainText,
    Text = PlainText,
    String = PlainText,
    Normal = PlainText,
    Textbox = PlainText,
    Small = PlainText,
    Display = PlainText,
    Url = PlainText,
    Path = PlainText,

    PasswordText = 1,
    Password = PasswordText,

    Mail = 2,
    EmailText = Mail,

    Number = 3,

    Tel = 4,
    TelephoneNumberText = Tel,

    Memo = 5,
    MultiLine = Memo,
    Multiline = Memo,
    MultiLineText = Memo,
    MultilineText = Memo,
    MultilineWithWordWrap = Memo,
    LongText = Memo,
    Description = Memo,
    Editor = Memo,

    Code = 6,
    CodeEditor = Code,
    CodeWindow = Code,
    Tsql = Code,
    Html = Code,
    HtmlSource = Code,
}
