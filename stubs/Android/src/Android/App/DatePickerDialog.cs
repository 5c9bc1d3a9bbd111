// Stands in for Android.App.DatePickerDialog (Mono.Android): a date dialog with its buttons; Show raises ShowEvent.
using System;
using System.Collections.Generic;
using Android.Content;
using Android.Widget;

namespace Android.App;

public class DatePickerDialog : Java.Lang.Object
{
    private readonly Dictionary<int, Button> _buttons = new();

    public DatePickerDialog(Context context, int year, int monthOfYear, int dayOfMonth)
    {
        Context = context;
        Year = year;
        Month = monthOfYear;
        Day = dayOfMonth;
    }

    public event EventHandler ShowEvent;

    public Context Context { get; }
    public int Year { get; set; }
    public int Month { get; set; }
    public int Day { get; set; }
    public bool IsShowing { get; private set; }

    // As on Android: a dialog's buttons exist once it has been shown.
    public Button GetButton(int whichButton)
    {
        if (!IsShowing)
            return null;
        if (!_buttons.TryGetValue(whichButton, out var button))
            _buttons[whichButton] = button = new Button(Context);
        return button;
    }

    public void Show()
    {
        IsShowing = true;
        ShowEvent?.Invoke(this, EventArgs.Empty);
    }
}
