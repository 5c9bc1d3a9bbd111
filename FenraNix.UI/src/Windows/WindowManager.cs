/*
 * Tracks the app's registered windows in activation order and which one is active. RegisterWindow
 * adds containers and UnregisterInternal removes them. ActivateInternal moves a window to the end
 * of the list, so the last entry is the most recently activated, and LastActiveWindow reads it
 * even while no window is active. Windows exposes the same list read-only, and changes raise
 * ActiveWindowChanged or WindowCollectionChanged.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;

namespace FenraNix.UI.Windows
{
    [EditorBrowsable(EditorBrowsableState.Never)]
    public class WindowManager
    {
        #region Events

        public event EventHandler ActiveWindowChanged;
        public event EventHandler WindowCollectionChanged;

        #endregion

        #region Properties

        public IWindowHandle ActiveWindow { get; protected set; }
        /// <summary>
        /// Stays set after deactivation, unlike ActiveWindow; it is null only when no windows are
        /// registered.
        /// </summary>
        public IWindowHandle LastActiveWindow => _windows.LastOrDefault();

        public IList<IWindowHandle> Windows { get; }
        private readonly List<IWindowHandle> _windows = new List<IWindowHandle>();

        #endregion

        #region Constructors

        internal WindowManager()
        {
            // AsReadOnly wraps the list rather than copying it, so Windows reflects later changes
            // to _windows.
            Windows = _windows.AsReadOnly();
        }

        #endregion

        #region Methods

        internal void RegisterWindow(WindowContainer window)
        {
            if (window == null)
                throw new ArgumentNullException(nameof(window));

            // Registering the same container twice throws, which keeps each window in the order
            // list once.
            if (_windows.Contains(window))
                throw new InvalidOperationException();

            _windows.Add(window);
            OnWindowCollectionChanged();
        }

        internal void UnregisterInternal(WindowContainer window)
        {
            if (window == null)
                throw new ArgumentNullException(nameof(window));

            // Unknown or already removed windows are ignored, and no events are raised for them.
            if (!_windows.Remove(window))
                return;

            if (ActiveWindow == window)
            {
                ActiveWindow = null;
                OnActiveWindowChanged(window, null);
            }

            OnWindowCollectionChanged();
        }

        internal void ActivateInternal(IWindowHandle window)
        {
            if (window == null)
                throw new ArgumentNullException(nameof(window));

            if (ActiveWindow == window)
                return;

            // Only registered windows can become active. For example, activating A in [A, B] gives
            // [B, A], so LastActiveWindow becomes A.
            if (!_windows.Remove(window))
                return;

            var oldWindow = ActiveWindow;

            ActiveWindow = window;

            _windows.Add(window);

            OnActiveWindowChanged(oldWindow, window);
        }
        internal void DeactivateInternal(IWindowHandle window)
        {
            if (window == null)
                throw new ArgumentNullException(nameof(window));

            // Deactivating a window other than the active one is ignored, so a late Deactivated
            // from an older window cannot clear a newer active window.
            if (ActiveWindow != window)
                return;

            ActiveWindow = null;
            OnActiveWindowChanged(window, null);
        }


        protected virtual void OnActiveWindowChanged(IWindowHandle oldWindow, IWindowHandle newWindow)
        {
            ActiveWindowChanged?.Invoke(this, EventArgs.Empty);
        }
        protected virtual void OnWindowCollectionChanged()
        {
            WindowCollectionChanged?.Invoke(this, EventArgs.Empty);
        }

        #endregion
    }
}
