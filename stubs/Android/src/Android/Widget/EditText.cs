// Stands in for Android.Widget.EditText (Mono.Android): an editable text view.
using Android.Content;

namespace Android.Widget;

public class EditText : TextView
{
    public EditText(Context context) : base(context)
    {
    }

    public int SelectionStart { get; private set; }
    public int SelectionEnd { get; private set; }

    public void SelectAll()
    {
        SelectionStart = 0;
        SelectionEnd = Text?.Length ?? 0;
    }
}
