/*
 * Turns key presses from the main activity into complete codes and raises CodeEntered for each.
 * Start subscribes HookManager_KeyDown to MainActivity.Current.KeyDown. That handler collects
 * characters into a buffer until a line feed or carriage return arrives. ProcessCode then
 * normalizes the text and raises the event on a background task. While characters arrive, the
 * nested popup helper repeatedly shows the partial input as a warning message, and ProcessCode
 * stops it once a code is complete.
 */
using Android.App;
using Android.Content;
using Android.Graphics;
using Android.OS;
using Android.Runtime;
using Android.Views;
using Android.Widget;
using Symbol.XamarinEMDK;
using System;
using System.Threading.Tasks;
using ELMEVEX.Data;
using ELMEVEX.UI;
using Allaren.Framework.Attributes;
using TalteZa.Device;

namespace TalteZa.Android.Activities
{
    [VendoDependencyExport(typeof(ICodeListenerService))]
    public class AndroidCodeListenerService : ICodeListenerService
    {
        /// <summary>
        /// Characters typed since the last terminator. The buffer is reset after a 5-second pause
        /// or by Escape. It starts null, which string concatenation treats as empty.
        /// </summary>
        private string m_input;
        /// <summary>
        /// Uses a 2000 ms interval, so the popup refreshes about every two seconds.
        /// </summary>
        private ScannerPopupDisplayHelper _popupDisplayHelper = new ScannerPopupDisplayHelper(2000);
        /// <summary>
        /// Time of the last handled key. Its default value makes the first key after startup reset
        /// the buffer.
        /// </summary>
        private DateTime m_lastKeyPressDateTime;

        public event EventHandler<string> CodeEntered;

        /// <summary>
        /// Shows the in-progress input as a repeating warning from one background thread. The
        /// thread ends itself 5 seconds after the last Push, or when Stop clears the started flag.
        /// </summary>
        public class ScannerPopupDisplayHelper
        {
            private object _locker = new object();
            private string _input;

            private bool _started;
            private DateTime _lastKeyPressDateTime;

            public int Interval { get; }

            public ScannerPopupDisplayHelper(int interval)
            {
                this.Interval = interval;
            }

            /// <summary>
            /// Records the newest text and time. The lock ensures that only one refresh thread is
            /// started while one is running.
            /// </summary>
            public void Push(string input)
            {
                _input = input;
                _lastKeyPressDateTime = DateTime.UtcNow;
                lock (_locker)
                {
                    if (!_started)
                    {
                        _started = true;
                        new System.Threading.Thread(() =>
                        {
                            while (_started)
                            {
                                lock (_locker)
                                {
                                    // Exits once 5 seconds pass without a Push, so abandoned input
                                    // stops being shown.
                                    if ((DateTime.UtcNow - _lastKeyPressDateTime).TotalSeconds > 5)
                                    {
                                        _started = false;
                                        break;
                                    }
                                }

                                // Each cycle sleeps half the interval before posting and half
                                // after, e.g. 1000 ms plus 1000 ms. The flag check in between lets
                                // Stop end the loop without one more message.
                                System.Threading.Thread.Sleep(this.Interval / 2);

                                if (!_started)
                                    break;

                                UIManager.Post(this, () =>
                                {
                                    UIManager.ShowMessage(this, DataStateType.Warning, _input, null);
                                });

                                System.Threading.Thread.Sleep(this.Interval / 2);
                            }
                        }).Start();
                    }
                }
            }

            /// <summary>
            /// Ends the refresh loop and posts one last warning with the most recently pushed text.
            /// </summary>
            public void Stop(string input)
            {
                lock (_locker)
                {
                    _started = false;
                    UIManager.Post(this, () =>
                    {
                        UIManager.ShowMessage(this, DataStateType.Warning, _input, null);
                    });
                }
            }
        }

        public void Start()
        {
            // No keyboard hook is installed when the current activity is an EMDK listener.
            if (MainActivity.Current is Symbol.XamarinEMDK.EMDKManager.IEMDKListener)
                return;

            // Removing before adding keeps repeated Start calls from subscribing the handler
            // twice.
            MainActivity.Current.KeyDown -= new EventHandler<AndroidKeyEventArgs>(HookManager_KeyDown);
            MainActivity.Current.KeyDown += new EventHandler<AndroidKeyEventArgs>(HookManager_KeyDown);
        }

        public void Stop()
        {
            MainActivity.Current.KeyDown -= new EventHandler<AndroidKeyEventArgs>(HookManager_KeyDown);
            m_input = null;
        }

        private void HookManager_KeyDown(object sender, AndroidKeyEventArgs e)
        {
            // A line feed (10) or carriage return (13) ends a code. For example, the keys A, B,
            // Enter deliver "AB" to ProcessCode.
            if ((ushort)e.KeyEvent.UnicodeChar == 10 || (ushort)e.KeyEvent.UnicodeChar == 13)
            {
                // An empty buffer is ignored, and the last key time is not updated.
                if (string.IsNullOrEmpty(m_input))
                    return;

                var result = m_input.Trim();
                m_input = string.Empty;
                ProcessCode(result);
            }
            else
            {
                // A gap of 5 seconds or more discards the partial input before this key is
                // handled.
                if ((DateTime.UtcNow - m_lastKeyPressDateTime).TotalSeconds >= 5)
                {
                    m_input = string.Empty;
                }

                // Del drops the last character, Escape clears everything, and any other key with a
                // Unicode value is appended.
                if (e.KeyCode == Keycode.Del)
                {
                    if (!string.IsNullOrEmpty(m_input))
                    {
                        m_input = m_input.Substring(0, m_input.Length - 1);
                    }
                }
                else if (e.KeyCode == Keycode.Escape)
                {
                    m_input = string.Empty;
                }
                else if (e.KeyEvent.UnicodeChar != 0)
                {
                    var character = (char)e.KeyEvent.UnicodeChar;
                    m_input += character.ToString();
                }

                _popupDisplayHelper.Push(m_input);
            }

            m_lastKeyPressDateTime = DateTime.UtcNow;
        }

        public void ProcessCode(string code)
        {
            // Trims the text and replaces each ASCII group separator with '|'. Null or blank input
            // stops here without touching the popup.
            code = code?.Trim().Replace('\u001D', '|');

            if (string.IsNullOrEmpty(code))
                return;

            _popupDisplayHelper.Stop(code);

            // Subscribers run on a thread-pool task that is not awaited, so ProcessCode returns
            // before they finish.
            var task = Task.Factory.StartNew(() =>
            {
                CodeEntered?.Invoke(this, code);
            });
        }
    }
}
