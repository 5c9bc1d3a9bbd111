/*
 * Edits a duration as text such as "2h 05", bound to a getter and setter supplied by the caller.
 * Typing only stores Text. SetText commits it, either when the active member moves away from Text
 * or on the Enter command, which is enabled only on WinForms. Parsed input goes to the setter and
 * is remembered as the last accepted text; unparsable input makes the setter receive the getter's
 * current value. Either way Text is then rebuilt from the getter. The double-based constructor
 * adapts a value counted in minutes.
 */
using System;
using FenraNix.UI;
using FenraNix.UI.Annotations;
using FenraNix.UI.Platform;
using Allaren.UI.ViewModels;
using Allaren.Utils;

namespace Allaren.Modules.CRM.Events.UI.ViewModels;

[UIView(ActiveMemberProperty = nameof(ActiveMemberName))]
public class DurationVM : AllarenBaseVM
{
    #region Members
    private Func<TimeSpan> _getter;
    private Action<TimeSpan> _setter;
    private string _activeMemberName;
    private string _text;
    /// <summary>
    /// Last text that parsed; SetText does nothing while Text still equals it. It is null until the
    /// first successful commit.
    /// </summary>
    private string _lastCorrectText;
    #endregion

    #region Properties

    [UIBrowsable(false)]
    public bool CanWrite { get; set; }

    [UILabel(Show = false)]
    [UILayout(0, 0)]
    [UIStyle(ColorProperty = nameof(TextColor))]
    [UIString(Alignment = UIAlignment.Center)]
    public string Text
    {
        get => _text;
        // Only stores the value, with no parsing and no change notification, so nothing reaches
        // the setter while the user types.
        set
        {
            _text = value;
        }
    }
    public string ActiveMemberName
    {
        get => _activeMemberName;
        set
        {
            _activeMemberName = value;
            // Moving focus from Text to any other member commits the typed text; becoming the
            // active member itself triggers nothing.
            if (value != nameof(Text))
                SetText();
        }
    }
    #endregion

    #region Constructor & Cleanup
    /// <summary>
    /// Treats the double as minutes: a getter returning 90 shows "1h 30". A null getter delegate
    /// counts as 0, and the setter receives TotalMinutes.
    /// </summary>
    public DurationVM(Func<double> getter, Action<double> setter) : this(() => TimeSpan.FromMinutes(getter?.Invoke() ?? 0), x => setter(x.TotalMinutes))
    { }

    [UIBrowsable(false)]
    public UIColor TextColor { get; set; } = UIColor.Default;

    public DurationVM(Func<TimeSpan> getter, Action<TimeSpan> setter)
    {
        AllarenGuard.ArgumentNotNull(getter, nameof(getter));
        AllarenGuard.ArgumentNotNull(setter, nameof(setter));

        _getter = getter;
        _setter = setter;
        // The initial text is formatted from the getter, so the getter is called once during
        // construction.
        Text = ToString(getter());
    }
    #endregion

    #region Commands

    [UICommand((UICommandSection)(-1), UIKey.Enter, 70)]
    public void EnterCommand()
    {
        SetText();
    }

    public IUICommandStatus CanEnterCommand()
    {
        // Enabled only on the WinForms platform; elsewhere only the change of active member
        // commits.
        return UICommandStatus.CreateAbsolute(AllarenAppPlatform.Current.PlatformType == AllarenAppPlatformTypes.WinForms);
    }

    #endregion

    #region Helpers

    private void SetText()
    {
        if (Text == _lastCorrectText)
            return;

        if (TryParse(Text, out var value))
        {
            _lastCorrectText = Text;
            _setter(value);
        }
        else
        {
            // Invalid text writes the current value back through the setter rather than changing
            // it.
            _setter(_getter());
        }

        // Rebuilding from the getter normalizes accepted input: "2" is read as 2 hours and shown
        // as "2h 00". The explicit notification is needed because the Text setter raises none.
        Text = ToString(_getter());
        CallPropertyChanged(nameof(Text));
    }

    // Converting and parsing
    public static string ToString(TimeSpan timespan)
    {
        // Minutes are rounded to whole numbers with banker's rounding (90.5 becomes 90, 91.5
        // becomes 92). The hours are the integer quotient by 60 and the minutes the remainder,
        // padded to two digits: 125 minutes gives "2h 05".
        double totalMinutes = Math.Round(timespan.TotalMinutes, MidpointRounding.ToEven);
        int hours = (int)(totalMinutes / 60);
        double minutes = totalMinutes % 60;
        return $"{hours}h {minutes.ToString().PadLeft(2, '0')}";
    }
    /// <summary>
    /// This overload reads its argument as hours, unlike the double constructor, which reads
    /// minutes.
    /// </summary>
    public static string ToString(double totalHours) => ToString(TimeSpan.FromHours(totalHours));

    /// <summary>
    /// Any exception thrown by Parse is turned into false with a default value.
    /// </summary>
    private bool TryParse(string text, out TimeSpan value)
    {
        try
        {
            value = Parse(text);
            return true;
        }
        catch (Exception)
        {
            value = default;
            return false;
        }
    }
    private TimeSpan Parse(string text)
    {
        // All spaces are removed, not only the outer ones, so "1 h 3 0" is read as "1h30".
        string txt = text.Trim().Replace(" ", "");

        // Total hours
        if (!txt.Contains("h"))
        {
            // Text without "h" that reads as a whole number is taken as hours: "3" gives 3:00.
            // Other text without "h" falls through to the hour-and-minute branch below.
            if (AllarenDataHelper.TryParse(txt, out int total))
                return TimeSpan.FromHours(total);
        }

        // Hours and minutes
        string[] parts = txt.Split("h", StringSplitOptions.RemoveEmptyEntries);

        // Accepts "Xh" followed by minutes (two parts), or "Xh" alone (one part, not starting with
        // "h"). "h30", "1h2h3" and empty text throw.
        if (parts.Length != 2 && (parts.Length != 1 || txt.StartsWith("h")))
            throw new FormatException();

        int hours = AllarenDataHelper.Parse<int>(parts[0]);
        int minutes = 0;

        if (parts.Length == 2)
        {
            // A trailing "m" is stripped here ("30m" becomes "30"); "30min" does not end with "m",
            // so the next check strips "min" from it.
            if (parts[1].EndsWith("m"))
                parts[1] = parts[1].Replace("m", "");
            if (parts[1].EndsWith("min"))
                parts[1] = parts[1].Replace("min", "");

            minutes = AllarenDataHelper.Parse<int>(parts[1]);
            // Minutes above 59 are capped rather than carried over: "1h90" gives 1:59.
            if (minutes > 59)
                minutes = 59;
        }

        // Hours above 23 are allowed; the TimeSpan constructor carries them into days, so 25 hours
        // stays a 25-hour span.
        return new TimeSpan(hours, minutes, 0);
    }
    #endregion
}
