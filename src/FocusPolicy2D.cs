using System;
using System.Drawing;
using System.Windows.Forms;
using Torrimex.Navsuite.UI;

namespace Torrimex.Navsuite.Common.UI
{
	/// <summary>
	/// Picks the nearest focusable control in the requested direction, scoring distance along the
	/// direction plus the weighted sideways offset.
	/// </summary>
	public class FocusPolicy2D : IFocusTransferPolicy
	{
		/// <summary>
		/// Candidates at or beyond this distance are not worth considering.
		/// </summary>
		private const int SAFE_LIMIT = 3000;

		/// <summary>
		/// We can weight our distance calculations.
		/// </summary>
		private int _Factor;

		/// <summary>
		/// If we go beyond this distance then it's not worth considering.
		/// </summary>
		private int _Limit;

		/// <summary>
		/// X position beyond which controls belong to the menu on the right.
		/// </summary>
		private int _MenuX;

		private FocusPolicy1DVertical _1D;

		public FocusPolicy2D() : this (3, SAFE_LIMIT)
		{
		}

		/// <summary>
		/// Requires an open form named frmMain and a current theme; the menu column is the
		/// rightmost menu width of that form.
		/// </summary>
		public FocusPolicy2D (int factor, int limit)
		{
			_Factor = factor;
			_Limit = limit;
			_1D = new FocusPolicy1DVertical ();
			_MenuX = Application.OpenForms["frmMain"].Width - ThemeController.Instance.CurrentTheme.GetSize(ThemeSize.Menu).Width;

		}
		
		public IFocusable GetFocus (IFocusable[] controls, int current, FocusRequest req)
		{
			//If we have no form elements then focus cannot be passed
			if (controls.Length == 0 || current < 0)
			{
				return null;
			}

			IFocusable focused = controls[current];
			Point ourFocusPoint = focused.FocusCenter;

			//If we are on the right, we need to treat this section differently to make proper use of the buttons
			bool onRightSide = ourFocusPoint.X> _MenuX;
			// Up and down inside the right-hand menu cycle through its controls in vertical order,
			// with wrap-around.
			if (onRightSide)
			{
				if (req == FocusRequest.Up || req == FocusRequest.Down)
				{
					IFocusable[] rSide = Array.FindAll (controls, delegate(IFocusable f){ return ( f.FocusCenter.X > _MenuX ) ; });
					Array.Sort (rSide, delegate (IFocusable f1, IFocusable f2){ return f1.FocusCenter.Y - f2.FocusCenter.Y; });
					int index = Array.IndexOf (rSide, focused);
					return _1D.GetFocus (rSide, index, req);
				}
			}
			IFocusable conMin = null;

			//Sub safety measure we should never get this many
			double tempMin = Int32.MaxValue; 

			for (int i =0; i < controls.Length; ++i)
			{
				if (i != current)
				{
					IFocusable candidate = controls[i];
					if (! candidate.CanGetFocus)
						continue;

					// Now find if it's the closest.
					Point focusPointTarget = candidate.FocusCenter;

					// HACK: The treeview menus sometimes pass the centre of the destination control as
					// the focus point, but we really want to just use the y value, and at the control's
					// actual X-position.

					// Moving up or down from the left side never passes focus to the menu on the right.
					bool targetOnRightSide = focusPointTarget.X > _MenuX ; 

					Size s = candidate.FocusSize;
					// Large targets are measured from a point level with or in line with us when
					// we overlap them, rather than from their centre.
					if (Math.Max(s.Width, s.Height) > 50)
						focusPointTarget =GetHotSpot(focusPointTarget, s, ourFocusPoint, req == FocusRequest.Left || req == FocusRequest.Right);

					int dx = focusPointTarget.X - ourFocusPoint.X;
					int dy = focusPointTarget.Y - ourFocusPoint.Y;
					
					// Our control's center will be +- height or width/2 this way.
					int height = focused.FocusSize.Height >> 1;
					// Candidates must lie beyond half our own size in the direction of travel;
					// otherwise they score the limit.
					int width = focused.FocusSize.Width >> 1;

					int factor = _Factor;
					int limit = _Limit;

					int distance;

					switch (req)
					{
						case FocusRequest.Up:

							if (targetOnRightSide)
								continue;

							// The target focus must go up only and be within reasonable x-distance.
							if (dy >= -height)
								distance = limit;
							else
								distance = -dy + (factor * Math.Abs(dx));
							
							// Now consider it.
							if ( distance < tempMin)
							{
								tempMin = distance;
								conMin = candidate;
							}

							break;

						case FocusRequest.Down:
							if (targetOnRightSide)
								continue;
							if (dy <= height)
								distance = limit;
							else
								distance = dy + (factor * Math.Abs(dx));

							if ( distance < tempMin)
							{
								tempMin = distance;
								conMin = candidate;
							}
							break;

						case FocusRequest.Left:
							if (dx >= -width)
								distance = limit;
							else
								distance = -dx + (factor * Math.Abs(dy));

							if ( distance < tempMin)
							{
								tempMin = distance;
								conMin = candidate;
							}
							break;

						case FocusRequest.Right:
							if (dx <= width)
								distance = limit;
							else
								distance = dx + (factor * Math.Abs(dy));

							if ( distance < tempMin)
							{
								tempMin = distance;
								conMin = candidate;
							}
							break;

						default:
							return null;
					}						
				}
			}
			
			// if there isn't a close enough one (a candidate scored at our limit lies the wrong
			// way), then return null
			if (tempMin >= Math.Min(_Limit, SAFE_LIMIT))
			{
				return null;
			}

			return conMin;
		}

		/// <summary>
		/// Keeps the target's centre line but moves it along to our position when we lie within the
		/// target's span.
		/// </summary>
		private Point GetHotSpot (Point center, Size size, Point focus, bool movingLeftRight)
		{
			if (movingLeftRight)
			{
				if (focus.Y >= (center.Y - (size.Height >> 1)) && focus.Y <= (center.Y + (size.Height >> 1)))
				{
					// The new point is on the same side as us so don't stretch.
					return new Point (center.X, focus.Y);
				}
			}
			else
			{
				if (focus.X >= (center.X - (size.Width >> 1)) && focus.X <= (center.X + (size.Width >> 1)))
				{
					// The new point is on the same side as us so don't stretch.
					return new Point (focus.X, center.Y);
				}
			}

			return center;
		}

		public override string ToString ()
		{
			return String.Format ("FocusPolicy2D(*{0},<{1})",_Factor,_Limit);
		}
    }
}
