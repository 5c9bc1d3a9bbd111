// Stands in for Android.Content.Res.ColorStateList (Mono.Android): colours by view state (enabled, disabled, ...).
using System.Linq;
using Android.Graphics;

namespace Android.Content.Res;

public class ColorStateList : Java.Lang.Object
{
    private readonly int[][] _states;
    private readonly int[] _colors;

    public ColorStateList(int[][] states, int[] colors)
    {
        _states = states;
        _colors = colors;
    }

    public static ColorStateList ValueOf(Color color) => new ColorStateList(new[] { new int[0] }, new[] { color.ToArgb() });

    public int DefaultColor => _colors.Length > 0 ? _colors[0] : 0;

    // As on Android: the first entry whose states all occur in stateSet (an empty entry matches any set).
    public int GetColorForState(int[] stateSet, Color defaultColor)
    {
        for (int i = 0; i < _states.Length && i < _colors.Length; i++)
        {
            if (_states[i].All(s => s < 0 ? !stateSet.Contains(-s) : stateSet.Contains(s)))
                return _colors[i];
        }
        return defaultColor.ToArgb();
    }
}
