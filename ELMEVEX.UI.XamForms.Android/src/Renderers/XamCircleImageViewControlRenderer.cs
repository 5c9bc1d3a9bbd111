/*
 * Draws an image view as a circle: a fill color behind the image, the image clipped to the circle,
 * and an optional border stroke on top. On first attach, Android versions below API 21 are
 * switched to a software layer. Changes to border color, border thickness or fill color only
 * trigger a redraw, because DrawChild reads them on every pass. If any step of the drawing throws,
 * the child is drawn plainly without clip or border.
 */
using Android.Runtime;
using System;
using ELMEVEX.UI.XamForms.Controls.Views;
using ELMEVEX.UI.XamForms.Android.Renderers;
using A = Android;
using Xamarin.Forms;
using Xamarin.Forms.Platform.Android;

namespace ELMEVEX.UI.XamForms.Android.Renderers
{
	[Preserve(AllMembers = true)]
	public class XamCircleImageViewControlRenderer : XamImageControlRenderer
	{
		public XamCircleImageViewControlRenderer(A.Content.Context context) : base(context)
		{
		}

		protected override void OnElementChanged(ElementChangedEventArgs<Xamarin.Forms.Image> e)
		{
			base.OnElementChanged(e);

			// This runs only on the first attach, so the layer type is set once per renderer.
			if (e.OldElement == null)
			{
				if ((int)A.OS.Build.VERSION.SdkInt < 21)
					this.SetLayerType(A.Views.LayerType.Software, null);
			}
		}

		protected override void OnElementPropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
		{
			base.OnElementPropertyChanged(sender, e);

			if (e.PropertyName == CircleImageViewControl.BorderColorProperty.PropertyName
				|| e.PropertyName == CircleImageViewControl.BorderThicknessProperty.PropertyName
				|| e.PropertyName == CircleImageViewControl.FillColorProperty.PropertyName
				)
			{
				this.Invalidate();
			}
		}

		protected override bool DrawChild(A.Graphics.Canvas canvas, A.Views.View child, long drawingTime)
		{
			try
			{
				// The radius comes from the shorter side, so a 200x120 view gives 60.
				int radius = Math.Min(Width, Height) / 2;
				int borderWidth = 0;
				float borderThickness = ((CircleImageViewControl)Element).BorderThickness;

				if (borderThickness > 0)
				{
					float scaledDensity = Xamarin.Forms.Forms.Context.Resources.DisplayMetrics.Density;
					// For example, thickness 1 at density 2.625 gives 2.625 + 0.5 = 3.125, which
					// Math.Ceiling turns into 4 pixels.
					borderWidth = (int)Math.Ceiling(((double)borderThickness * scaledDensity) + 0.5); // .5 is to round up.
					// A stroke is centered on its path, so pulling the radius in by half the width
					// keeps the border inside the view: 60 - 4/2 = 58, and the outer edge ends at
					// 58 + 2 = 60.
					radius -= borderWidth/2;
				}

				using (var path = new A.Graphics.Path())
				using (var paint = new A.Graphics.Paint())
				{
					path.AddCircle((float)Width / 2, (float)Height / 2, radius, A.Graphics.Path.Direction.Ccw);

					// The canvas is saved before the clip so that Restore below removes the clip
					// before the border is drawn.
					canvas.Save();
					canvas.ClipPath(path);

					paint.AntiAlias = true;
					paint.SetStyle(A.Graphics.Paint.Style.Fill);
					paint.Color = ((CircleImageViewControl)Element).FillColor.ToAndroid();

					// The fill is painted under the child, so it shows through any transparent
					// pixels of the image.
					canvas.DrawPath(path, paint);
				}

				var result = base.DrawChild(canvas, child, drawingTime);

				canvas.Restore();

				if (borderWidth > 0)
				{
					using (var path = new A.Graphics.Path())
					using (var paint = new A.Graphics.Paint())
					{
						path.AddCircle(Width / 2, Height / 2, radius, A.Graphics.Path.Direction.Ccw);

						paint.AntiAlias = true;
						paint.StrokeWidth = borderWidth;
						paint.SetStyle(A.Graphics.Paint.Style.Stroke);
						paint.Color = ((CircleImageViewControl)Element).BorderColor.ToAndroid();

						canvas.DrawPath(path, paint);
					}
				}

				return result;
			}
			catch
			{
				// Any failure, such as an element that is not a CircleImageViewControl, falls back
				// to an unclipped draw.
				return base.DrawChild(canvas, child, drawingTime);
			}
		}
	}
}
