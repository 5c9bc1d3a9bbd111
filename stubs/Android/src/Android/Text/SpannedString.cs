// Stands in for Android.Text.SpannedString (Mono.Android): text that Html.FromHtml gives.
namespace Android.Text;

public sealed class SpannedString : Java.Lang.Object, ISpanned
{
    private readonly string _text;

    public SpannedString(string text)
    {
        _text = text;
    }

    public override string ToString() => _text;
}
