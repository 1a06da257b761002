/*
 * Moves focus through a flat array treated as a vertical list. Up and Down step backwards or
 * forwards, wrapping at either end, to the next control whose CanGetFocus is true. Any other
 * request goes to an optional external handler, wrapped in FocusExternalHandlingArgs, and focus
 * stays on the current control.
 */
using System;
using System.Windows.Forms;

namespace Torrimex.Navsuite.Common.UI
{
	public class FocusExternalHandlingArgs : EventArgs
	{
		public FocusRequest Request;

		public FocusExternalHandlingArgs (FocusRequest req)
		{
			Request = req;
		}
	}

	public class FocusPolicy1DVertical : IFocusTransferPolicy
	{
		private ExternalFocusHandler _Handler;

		public FocusPolicy1DVertical()
		{
		}

		public FocusPolicy1DVertical (ExternalFocusHandler handler)
		{
			_Handler = handler;
		}
		
		public IFocusable GetFocus (IFocusable[] controls, int current, FocusRequest req)
		{
			// A current index of -1 means nothing has focus, so there is no starting point to step
			// from.
			if (controls.Length == 0 || current == -1)
			{
				return null;
			}

			// Now use the current one to decide which to return
			int next = current;
			switch (req)
			{
				
				case FocusRequest.Up:
					// Example: with four controls and current 0, Up tries 3, then 2, then 1. If
					// none of them can take focus, the loop ends back at 0 and the current control
					// is returned.
					do
					{
						--next;
						if (next < 0)
						{
							next = controls.Length - 1;
						}						
					}
					while (next != current && !controls[next].CanGetFocus);

					break;
				case FocusRequest.Down:
					do
					{
						++next;
						if (next >= controls.Length)
						{
							next = 0;
						}								
					}
					while (next != current && !controls[next].CanGetFocus);

					break;
				
				// Left, Right and any other request leave next at current, so the caller gets the
				// current control back after the handler runs.
				default:
                    if (_Handler != null)
					{
						_Handler (new FocusExternalHandlingArgs (req));
					}
					break;
			}

			return controls[next];
		}
	}
}
