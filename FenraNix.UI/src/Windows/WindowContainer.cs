/*
 * Wraps one IWindow for the WindowManager of its UIAppContext. The Window setter moves the open,
 * activate, deactivate and close subscriptions from the old window to the new one. The handlers
 * keep IsOpen, IsActive and IsClosed in step and report activation, deactivation and closing to
 * the manager. Content is the untyped entry point for swapping windows and remembers a window
 * taken out. Model and ViewContext are read through the root of Manager.
 */
using System;
using FenraNix.UI.Runtime;

namespace FenraNix.UI.Windows
{
    internal class WindowContainer : IWindowContainer, IWindowHandle
    {
        /// <summary>
        /// Resolved from AppContext on each access rather than stored.
        /// </summary>
        internal WindowManager WindowManager => AppContext.WindowManager;

        #region Properties

        public UIAppContext AppContext { get; }

        public DynamicViewManager Manager { get; internal set; }

        internal UIWindowOptions WindowOptions { get; }

        public IWindow Window
        {
            get => _window;
            // Unhooking before rebinding keeps a replaced window's events from reaching this
            // container. Assigning the same instance is ignored, so handlers are never attached
            // twice.
            private set
            {
                if (_window != value)
                {
                    if (_window != null)
                    {
                        _window.Opened -= OnWindowOpened;
                        _window.Activated -= OnWindowActivated;
                        _window.Deactivated -= OnWindowDeactivated;
                        _window.Closed -= OnWindowClosed;
                    }

                    _window = value;

                    if (_window != null)
                    {
                        _window.Opened += OnWindowOpened;
                        _window.Activated += OnWindowActivated;
                        _window.Deactivated += OnWindowDeactivated;
                        _window.Closed += OnWindowClosed;
                    }
                }
            }
        }

        public object Content
        {
            get => Window;
            // Setting null records the outgoing window in RemovedWindow; setting a new window
            // clears it. A value that is not an IWindow throws and leaves Window unchanged.
            set
            {
                if (Window != value)
                {
                    RemovedWindow = value == null ? Window : null;
                    if (value == null)
                        Window = null;
                    else if (value is IWindow window)
                        Window = window;
                    else
                        throw new ArgumentException("Expected IWindow");
                }
            }
        }

        /// <summary>The window whose view was taken out to be rebuilt: the rebuilt view goes into it (UIViewResolver.CreateWindowInstance).</summary>
        internal IWindow RemovedWindow { get; private set; }

        public bool WasShown { get; internal set; }
        public bool IsOpen { get; private set; }
        public bool IsActive { get; private set; }
        public bool IsClosed { get; private set; }

        /// <summary>
        /// The ?. on Manager makes both Model and ViewContext null while Manager is unset.
        /// </summary>
        public object Model => Manager?.Root.Source;

        public UIModelContext ViewContext => Manager?.Root.ViewContext;

        #endregion

        #region Fields & Properties

        private IWindow _window;
        /// <summary>
        /// Set on the first activation, so only later activations can trigger a view refresh.
        /// </summary>
        private bool _wasActivated;

        #endregion

        #region Constructors

        internal WindowContainer(UIAppContext appContext, UIWindowOptions windowOptions)
        {
            AppContext = appContext ?? throw new ArgumentNullException(nameof(appContext));
            WindowOptions = windowOptions;
        }

        #endregion

        #region Event handlers

        private void OnWindowOpened(object sender, EventArgs e)
        {
            IsOpen = true;
            IsClosed = false;
        }
        private void OnWindowActivated(object sender, EventArgs e)
        {
            // Repeated Activated events while already active are ignored, so the manager and the
            // refresh logic see each activation once.
            if (IsActive)
                return;

            // Refreshes only when returning from another window. The first activation gives no
            // refresh. For A, then B, then A again, LastActiveWindow is B when A's handler runs,
            // so A refreshes. This must be computed before ActivateInternal, which makes this
            // window the last one.
            var refreshView = _wasActivated && WindowManager.LastActiveWindow != this;
            _wasActivated = true;

            IsActive = true;

            WindowManager.ActivateInternal(this);

            if (refreshView)
                Manager.Root.RequestRefresh();
        }
        private void OnWindowDeactivated(object sender, EventArgs e)
        {
            if (!IsActive)
                return;

            IsActive = false;

            WindowManager.DeactivateInternal(this);
        }
        private void OnWindowClosed(object sender, EventArgs e)
        {
            // Guards against a second Closed event, so the container is unregistered only once.
            if (IsClosed)
                return;

            IsOpen = false;
            IsActive = false;
            IsClosed = true;

            // Unregistering also clears the manager's ActiveWindow when it was this container,
            // since IsActive is reset here without a Deactivated call.
            WindowManager.UnregisterInternal(this);
        }

        #endregion

        #region Methods

        /// <summary>
        /// Closing goes through the window; the state flags change only when its Closed event
        /// arrives.
        /// </summary>
        void IWindowHandle.Close()
        {
            Window?.Close();
        }

        #endregion
    }
}
