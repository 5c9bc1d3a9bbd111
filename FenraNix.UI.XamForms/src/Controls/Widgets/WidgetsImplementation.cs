/*
 * Adapts two Xamarin.Forms widgets to the progress interfaces: an indeterminate bar as an
 * ActivityIndicator, and a determinate bar whose Value is clamped into ProgressBar's range.
 */
using System;
using FenraNix.UI.Controls;
using FenraNix.UI.Controls.Widgets;
using FenraNix.UI.XamForms.Controls;
using Xamarin.Forms;

namespace FenraNix.UI.XamForms.Controls.Widgets
{
    #region MarqueeProgressBarControl

    public class MarqueeProgressBarControl : ActivityIndicator, IMarqueeProgressBarControl
    {
        public IControlVisualController VisualController { get; }

        public MarqueeProgressBarControl()
        {
            VisualController = new XamFormsControlInfo(this);
            // Running is set at construction, so the indicator animates as soon as it is shown,
            // and nothing here stops it.
            IsRunning = true;

        }
    }

    #endregion

    #region ProgressBarControl

    public class ProgressBarControl : global::Xamarin.Forms.ProgressBar, IProgressBarControl
    {
        public IControlVisualController VisualController { get; }

        public double Value
        {
            get => Progress;
            set
            {
                // Out-of-range input is clamped rather than rejected: 1.7 becomes 1 and -0.2
                // becomes 0. NaN fails both comparisons and is passed on unchanged.
                if (value < 0) value = 0;
                if (value > 1) value = 1;

                Progress = value;
            }
        }

        public ProgressBarControl()
        {
            VisualController = new XamFormsControlInfo(this);
        }
    }

    #endregion
}
