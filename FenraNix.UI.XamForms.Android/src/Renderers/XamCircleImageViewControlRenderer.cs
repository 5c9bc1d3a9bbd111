/*
 * Draws an image as a circle with an optional fill and border. DrawChild clips the canvas to a
 * circle centered in the view, paints FillColor inside it, and lets the base image renderer draw
 * the child within the clip. It then restores the canvas and strokes a border ring over the edge.
 * Border and fill property changes only invalidate the view, so the next draw pass picks up the
 * new values.
 */
using Android.Content;
using Android.Graphics;
using Android.OS;
using Android.Views;
using System.ComponentModel;
using FenraNix.UI.XamForms.Controls;
using FenraNix.UI.XamForms.Controls.Views;
using Android.Runtime;
using System;
using Xamarin.Forms.Platform.Android;

namespace ELMEVEX.UI.XamForms.Android.Renderers
{
    [Preserve(AllMembers = true)]
    public class XamCircleImageViewControlRenderer : XamImageControlRenderer
    {
        #region Constructors

        public XamCircleImageViewControlRenderer(Context context) : base(context) { }

        #endregion
        #region Methods

        protected override void OnElementChanged(ElementChangedEventArgs<Xamarin.Forms.Image> e)
        {
            base.OnElementChanged(e);

            // The layer setup below runs only on the first attach; a renderer moved to another
            // element keeps its layer type.
            if (e.OldElement != null)
                return;

            if ((int)Build.VERSION.SdkInt < 21)
            {
                SetLayerType(LayerType.Software, null);
            }
        }

        protected override void OnElementPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            base.OnElementPropertyChanged(sender, e);

            if (e.PropertyName == CircleImageViewControl.BorderColorProperty.PropertyName
                || e.PropertyName == CircleImageViewControl.BorderThicknessProperty.PropertyName
                || e.PropertyName == CircleImageViewControl.FillColorProperty.PropertyName)
            {
                this.Invalidate();
            }
        }
        protected override bool DrawChild(Canvas canvas, View child, long drawingTime)
        {
            try
            {
                // Integer math: a 100 x 80 view gives radius 40. With BorderThickness 2 at density
                // 2, strokeWidth is ceil(4 + 0.5) = 5, and the circle radius shrinks by 5 / 2 = 2
                // to 38, so the ring is drawn on the inset circle.
                var radius = Math.Min(Width, Height) / 2;
                int strokeWidth = 0;
                var strokeRadius = radius;

                var borderThickness = ((CircleImageViewControl)Element).BorderThickness;
                if (borderThickness > 0)
                {
                    // Thickness is converted from dp using the density of Forms.Context.
                    var density = Xamarin.Forms.Forms.Context.Resources.DisplayMetrics.Density;
                    strokeWidth = (int)Math.Ceiling((borderThickness * density) + 0.5);
                    strokeRadius -= (int)(strokeWidth / 2);
                }

                using (var path = new Path())
                {
                    using (var fillPaint = new Paint())
                    {
                        path.AddCircle(Width / 2f, Height / 2f, strokeRadius, Path.Direction.Ccw);
                        // Save pairs with the Restore that follows the child draw, so the clip
                        // covers the fill and the image but not the border.
                        canvas.Save();
                        canvas.ClipPath(path);

                        fillPaint.AntiAlias = true;
                        fillPaint.SetStyle(Paint.Style.Fill);
                        fillPaint.Color = ((CircleImageViewControl)Element).FillColor.ToAndroid();

                        canvas.DrawPath(path, fillPaint);
                    }
                }

                // The image is drawn inside the circular clip set above.
                var result = base.DrawChild(canvas, child, drawingTime);
                canvas.Restore();

                // No border is drawn when BorderThickness is zero or negative, because strokeWidth
                // then stays 0.
                if (strokeWidth > 0)
                {
                    using (var path = new Path())
                    {
                        using (var outlinePaint = new Paint())
                        {
                            path.AddCircle(Width / 2, Height / 2, strokeRadius, Path.Direction.Ccw);

                            outlinePaint.AntiAlias = true;
                            outlinePaint.StrokeWidth = strokeWidth;
                            outlinePaint.SetStyle(Paint.Style.Stroke);
                            outlinePaint.Color = ((CircleImageViewControl)Element).BorderColor.ToAndroid();
                            canvas.DrawPath(path, outlinePaint);
                        }
                    }
                }

                return result;
            }
            catch
            {
                // Any exception during the circular drawing falls back to a default, unclipped
                // draw of the child.
                return base.DrawChild(canvas, child, drawingTime);
            }
        }

        #endregion
    }
}
