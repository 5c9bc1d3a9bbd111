using Android.Views;

namespace TalteZa.XamAndroid.Helpers
{
	/// <summary>
	/// The text a hardware key stands for: the character it types, or the key's name (F1, Del, ...) for a key that types none.
	/// </summary>
	public static class AndroidKeyCodeHelper
	{
		public static string ResolveKeyCode(KeyEvent e)
		{
			var character = e.GetUnicodeChar(e.MetaState);
			return character != 0 ? ((char)character).ToString() : e.KeyCode.ToString();
		}

		/// <summary>
		/// What a keyboard-wedge scanner types with the key: its character; nothing for Enter and the keys that type none.
		/// </summary>
		public static string ResolveKeyForKeystrokeScanner(KeyEvent e)
		{
			var character = e.GetUnicodeChar(e.MetaState);
			return character != 0 && character != '\n' ? ((char)character).ToString() : string.Empty;
		}
	}
}
