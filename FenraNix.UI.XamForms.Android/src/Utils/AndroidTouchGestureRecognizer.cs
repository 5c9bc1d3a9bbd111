/*
 * Turns raw touch events on a view into tap, long-tap and horizontal-pan callbacks on a
 * controller. Only one touch is tracked at a time, in CurrentTouchInfo. A down event starts it and
 * schedules a long-tap check after 500 ms. Each move updates it and may start or continue a pan,
 * and the up event ends it with a pan end or a tap. The long tap fires only if the same touch is
 * still current and has not moved.
 */
using System;
using System.Linq;
using FenraNix.UI.XamForms.Utils;
using FenraNix.UI;
using FenraNix.Utils;
using Xamarin.Forms;

namespace ELMEVEX.UI.XamForms.Android.Utils
{
    class AndroidTouchGestureRecognizer
    {
        #region class TouchInfo

        /// <summary>
        /// The state of one touch, from down to up or long tap.
        /// </summary>
        class TouchInfo
        {
            private readonly IControlWithTouchGestures m_controller;

            public VisualElement View { get; }
            public DateTime InitialTouch { get; } = DateTime.UtcNow;

            public double StartingTranslationX { get; }

            public bool AllowPan { get; set; } = true;
            public bool HasStartCoordinates { get; private set; }
            public bool MovedX { get; private set; }
            public bool MovedY { get; private set; }
            public double StartingX { get; private set; }
            public double StartingY { get; private set; }
            public double X { get; private set; }
            public double Y { get; private set; }
            public double QuotaX { get; private set; }
            public bool Panning { get; set; }

            public TouchInfo(IControlWithTouchGestures controller, VisualElement view)
            {
                this.m_controller = controller;
                this.View = view;

                this.StartingTranslationX = (m_controller.GetTranslationElement(view) ?? view).TranslationX;
            }

            /// <summary>
            /// The first call, from the first move or up event after the down, records the start
            /// point and decides whether panning is allowed. Later calls track movement.
            /// </summary>
            public void Update(double x, double y)
            {
                if (!HasStartCoordinates)
                {
                    this.StartingX = x;
                    this.StartingY = y;
                    this.X = x;
                    this.Y = y;

                    // While a TranslateTo animation is running, the pan permission is left as it
                    // is.
                    if (AllowPan && !(m_controller.GetTranslationElement(View) ?? View).AnimationIsRunning("TranslateTo"))
                    {
                        // A view that is already translated may always pan. An untranslated one is
                        // checked against edge bands.
                        AllowPan = StartingTranslationX != 0;

                        if (!AllowPan)
                        {
                            const int button = 16;
                            var viewWidth = View.Width;

                            var inTabbedPage = View.Parent.Recursive(p => p.Parent).Any(p => p is TabbedPage || p is CarouselPage);
                            var inPagedContainer = inTabbedPage || View.Parent.Recursive(p => p.Parent).Any(p => p is MasterDetailPage);

                            // With width 360, inside a tabbed or carousel page a pan may start
                            // only at 16 < x < 344. Inside a master-detail page alone it may start
                            // only at x > 16, and outside both anywhere.
                            AllowPan = (!inPagedContainer || StartingX > button) && (!inTabbedPage || StartingX < viewWidth - button);
                        }
                    }

                    HasStartCoordinates = true;
                }
                else
                {
                    this.X = x;
                    this.Y = y;
                    // The fraction of the width moved, plus the starting translation as a
                    // fraction, truncated to whole units. Width 400, start 100, x 300 and
                    // translation 0 give 0.5. A translation of -200.7 adds -0.5, giving 0.
                    this.QuotaX = ((x - StartingX) / View.Width) + ((int)StartingTranslationX / View.Width);

                    var spanX = Math.Abs(x - StartingX);
                    var spanY = Math.Abs(y - StartingY);

                    // If vertical movement dominates before any horizontal movement past the
                    // threshold, panning stays off for the rest of the touch.
                    if (!MovedX && spanY > spanX)
                        AllowPan = false;

                    // Once an axis moves more than 16 units it stays marked as moved.
                    MovedX |= spanX > 16;
                    MovedY |= spanY > 16;
                }
            }
        }

        #endregion

        #region TouchInfo

        private IControlWithTouchGestures Controller { get; }

        private TouchInfo CurrentTouchInfo { get; set; }
        public bool IsActive => CurrentTouchInfo != null;
        public double? StartX => CurrentTouchInfo?.StartingX;
        public bool AllowPan => CurrentTouchInfo?.AllowPan == true;

        public AndroidTouchGestureRecognizer(IControlWithTouchGestures controller)
        {
            this.Controller = controller;
        }

        #endregion
        #region Methods

        /// <summary>
        /// isDown is true for down, null for move and false for up. A move returns true while a pan
        /// is running.
        /// </summary>
        internal bool OnTouch(VisualElement element, bool? isDown, double touchX, double touchY)
        {
            var info = CurrentTouchInfo;
            // A new down discards any unfinished touch.
            if (isDown == true && info != null)
                CurrentTouchInfo = info = null;

            if (isDown == true)
            {
                if (info == null && element != null)
                {
                    info = CurrentTouchInfo = new TouchInfo(Controller, element);
                    UIManager.Post(this, 500, () => this.WaitForLongTap(info));
                }
            }
            else if (info != null)
            {
                info.Update(touchX, touchY);

                if (isDown == null)
                {
                    if (info.AllowPan && info.MovedX)
                    {
                        // The first pan call passes null for start, later ones pass true, and the
                        // up event passes false for end.
                        Controller.OnPanX(info.View, info.Panning ? true : (bool?)null, info.QuotaX);
                        info.Panning = true;
                    }

                    return info.Panning;
                }
                else
                {
                    try
                    {
                        if (info.Panning)
                        {
                            Controller.OnPanX(info.View, false, info.QuotaX);
                        }
                        else if (!info.MovedX && !info.MovedY)
                        {
                            Controller.OnTap(info.View);
                        }
                    }
                    finally
                    {
                        // The touch is cleared even if a callback throws.
                        CurrentTouchInfo = null;
                    }
                }
            }

            return false;
        }

        void WaitForLongTap(TouchInfo currentTouchInfo)
        {
            var info = CurrentTouchInfo;
            // The reference check skips a touch that already ended or was replaced. A finger held
            // still never sets the moved flags.
            if (ReferenceEquals(info, currentTouchInfo) && !info.MovedX && !info.MovedY)
            {
                try
                {
                    Controller.OnLongTap(info.View);
                }
                finally
                {
                    CurrentTouchInfo = null;
                }
            }
        }

        #endregion
    }
}
