namespace Torrimex.Navsuite.Common.UI
{
	/// <summary>
	/// Fixed focus targets of a control, one per direction; any of them may be null.
	/// FocusManager.GoFocus follows them before asking its policy.
	/// </summary>
	public class FocusLink
	{
		private IFocusable _Up;
		private IFocusable _Down;
		private IFocusable _Left;
		private IFocusable _Right;

		public FocusLink(IFocusable up, IFocusable down, IFocusable left, IFocusable right)
		{
			_Up = up;
			_Down = down;
			_Left = left;
			_Right = right;
		}

		/// <summary>
		/// The target for the direction, or null.
		/// </summary>
		public IFocusable GetTarget(FocusRequest req)
		{
			switch (req)
			{
				case FocusRequest.Up:		return _Up;
				case FocusRequest.Down:		return _Down;
				case FocusRequest.Left:		return _Left;
				case FocusRequest.Right:	return _Right;
				default:					return null;
			}
		}
	}
}
