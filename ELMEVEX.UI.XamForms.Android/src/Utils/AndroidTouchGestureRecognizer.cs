/*
 * Turns the raw touch stream for one element into tap, long-tap and horizontal-pan callbacks on an
 * IControlWithTouchGestures. OnTouch treats isDown true as press, null as move and false as
 * release. Each press starts a TouchInfo that tracks start point, movement and whether panning is
 * allowed. A 500 ms post then checks whether the same untouched press has become a long tap.
 */
using System;
using UI = ELMEVEX.UI;
using System.Linq;
using ELMEVEX.UI.XamForms.Controls.Editors;
using ELMEVEX.UI.XamForms.Utils;
using Xamarin.Forms;

namespace ELMEVEX.UI.XamForms.Android.Utils
{
    class AndroidTouchGestureRecognizer
	{
		private class TouchInfo
		{
			private readonly IControlWithTouchGestures m_controller;

			public Xamarin.Forms.VisualElement View { get; }
			public DateTime InitialTouch { get; } = DateTime.UtcNow;
			public double StartingTranslationX { get; }
			public bool HasStartCoordinates { get; private set; }
			public bool AllowPan { get; set; } = true;
			public bool MovedX { get; private set; }
			public bool MovedY { get; private set; }

			public double StartingX { get; private set; }
			public double StartingY { get; private set; }
			public double X { get; private set; }
			public double Y { get; private set; }
			public double QuotaX { get; private set; }

			public bool Panning { get; set; }

			public TouchInfo(IControlWithTouchGestures controller, Xamarin.Forms.VisualElement view)
			{
				this.m_controller = controller;
				View = view;
				StartingTranslationX = (m_controller.GetTranslationElement(view) ?? view).TranslationX;
			}

			public void Update(double x, double y)
			{
				if (!HasStartCoordinates)
				{
					StartingX = x;
					StartingY = y;

					X = x;
					Y = y;

					if (AllowPan && !(m_controller.GetTranslationElement(View) ?? View).AnimationIsRunning("TranslateTo"))
					{
						// A gesture that starts on content already swiped aside may always pan;
						// otherwise strips 16 units wide at the screen edges are left to page
						// navigation. For example, with width 360 inside a tabbed page, only 16 <
						// x < 344 may pan; inside only a master-detail page, x > 16 may pan.
						AllowPan = StartingTranslationX != 0;
						if (!AllowPan)
						{
							const int edgeDX = 16;
							var width = View.Width;
							var inNavView = View.Parent.GetRecursive(p => p.Parent).Any(p => p is TabbedPage || p is CarouselPage);
							var inTabView = inNavView || View.Parent.GetRecursive(p => p.Parent).Any(p => p is MasterDetailPage);
							AllowPan = (!inTabView	|| StartingX > edgeDX)
									&& (!inNavView	|| StartingX < width - edgeDX)
									;
						}

					}
					HasStartCoordinates = true;
				}
				else
				{
					X = x;
					Y = y;
					// Fraction of the width moved, plus the starting offset as a fraction: width
					// 400, start 100, x 200 and translation 0 give 0.25.
					QuotaX = (x - StartingX) / View.Width + ((int)StartingTranslationX) / View.Width;

					var dx = Math.Abs(x - StartingX);
					var dy = Math.Abs(y - StartingY);

					// Vertical travel that outweighs horizontal travel before any horizontal move
					// disables panning for the rest of the gesture; the moved flags latch once
					// past 16.
					if (!MovedX && dy > dx)
						AllowPan = false;

					MovedX |= dx > 16;
					MovedY |= dy > 16;
				}
			}
		}

		//*****************************************************************

		private IControlWithTouchGestures Controller { get; }
		private TouchInfo CurrentTouchInfo { get; set; }

		public bool IsActive => CurrentTouchInfo != null;
		public double? StartX => CurrentTouchInfo?.StartingX;
		public bool AllowPan => CurrentTouchInfo?.AllowPan ?? false;

		public AndroidTouchGestureRecognizer(IControlWithTouchGestures controller)
		{
			Controller = controller;
		}

		//*****************************************************************

		internal bool OnTouch(Xamarin.Forms.VisualElement element, bool? isDown, double touchX, double touchY)
		{
			var info = CurrentTouchInfo;
			// A new press discards any gesture that never received its release.
			if (isDown == true && info != null)
				info = CurrentTouchInfo = null;

			if (isDown == true)
			{
				if (info == null && element != null)
				{
					info = CurrentTouchInfo = new TouchInfo(Controller, element);
					UIManager.Post(this, 500, () => WaitForLongTap(info));
				}
				// Presses are never consumed; moves are consumed once panning has begun.
				return false;
			}

			if (info != null)
			{
				info.Update(touchX, touchY);

				if (isDown == null)
				{
					if (info.AllowPan && info.MovedX)
					{
						// The first pan call passes null to mark the start, and later ones pass
						// true.
						Controller.OnPanX(info.View, info.Panning ? true : (bool?)null, info.QuotaX);
						info.Panning = true;
					}
					return info.Panning;
				}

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
					CurrentTouchInfo = null;
				}
			}

			return false;
		}

		private void WaitForLongTap(TouchInfo currentTouchInfo)
		{
			var info = CurrentTouchInfo;
			// The long tap fires only if this same press is still current and unmoved; clearing it
			// afterwards makes the release do nothing, so no tap follows.
			if (info == currentTouchInfo && !(info?.MovedX == true || info?.MovedY == true))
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
	}
}
