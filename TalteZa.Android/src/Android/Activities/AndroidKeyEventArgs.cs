/*
 * Key code and full key event passed with the main activity's key-down event.
 */
using Android.Views;

namespace TalteZa.Android.Activities
{
    public class AndroidKeyEventArgs
    {
        public Keycode KeyCode { get; set; }
        public KeyEvent KeyEvent { get; set; }
    }
}
