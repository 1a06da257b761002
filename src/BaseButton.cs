using System;
using System.Drawing;
using System.Windows.Forms;

namespace Torrimex.Navsuite.Common.UI
{
	/// <summary>
	/// Button drawn from four background images, one per look (normal, hover, pressed, inactive).
	/// The look follows the mouse, and a release of the left button over the button, or a
	/// programmatic click, activates it.
	/// </summary>
	public class BaseButton : System.Windows.Forms.UserControl
	{
		/// <summary>
		/// Raised by OnActivate, after the subclass has done its part.
		/// </summary>
		public event ActivateEventHandler Activate;

		protected DisplayModeTypes _displayMode = DisplayModeTypes.Normal;
		protected Image _normalBackgroundImage;
		protected Image _mouseDownBackgroundImage;
		protected Image _mouseHoverBackgroundImage;
		protected Image _inactiveBackgroundImage;

		public Image NormalBackgroundImage
		{
			get { return _normalBackgroundImage; }
			set { _normalBackgroundImage = value; Invalidate(); }
		}

		public Image MouseDownBackgroundImage
		{
			get { return _mouseDownBackgroundImage; }
			set { _mouseDownBackgroundImage = value; Invalidate(); }
		}

		public Image MouseHoverBackgroundImage
		{
			get { return _mouseHoverBackgroundImage; }
			set { _mouseHoverBackgroundImage = value; Invalidate(); }
		}

		/// <summary>
		/// Drawn whenever the control is disabled, whatever the display mode.
		/// </summary>
		public Image InactiveBackgroundImage
		{
			get { return _inactiveBackgroundImage; }
			set { _inactiveBackgroundImage = value; Invalidate(); }
		}

		public ButtonSize MySize { get; set; }

		public bool Selected { get; set; }

		/// <summary>
		/// When true, a mode without an image draws nothing; otherwise it draws a stock button face
		/// with the text.
		/// </summary>
		public bool UseBackgroundImageOnly { get; set; }

		/// <summary>
		/// Shows the hover look, which is also the keypad highlight.
		/// </summary>
		public void SetHighlightOn()
		{
			SetDisplayMode(DisplayModeTypes.MouseHover);
		}

		public void SetHighlightOff()
		{
			SetDisplayMode(DisplayModeTypes.Normal);
		}

		/// <summary>
		/// Activates the button as a tick key or a click would.
		/// </summary>
		public virtual void ActivateButton()
		{
			OnActivate(EventArgs.Empty);
		}

		protected virtual void OnActivate(EventArgs e)
		{
			if (Activate != null)
				Activate(this, e);
		}

		/// <summary>
		/// A mouse click is handled by OnMouseUp, so only a click made in code (PerformClick)
		/// activates here.
		/// </summary>
		protected override void OnClick(EventArgs e)
		{
			base.OnClick(e);
			if (!(e is MouseEventArgs))
				OnActivate(EventArgs.Empty);
		}

		protected override void OnMouseDown(MouseEventArgs e)
		{
			base.OnMouseDown(e);
			SetDisplayMode(DisplayModeTypes.MouseDown);
		}

		/// <summary>
		/// The pressed look is dropped before activation, so the activation may set a highlight
		/// of its own.
		/// </summary>
		protected override void OnMouseUp(MouseEventArgs e)
		{
			base.OnMouseUp(e);
			SetDisplayMode(DisplayModeTypes.Normal);
			if (e.Button == MouseButtons.Left && ClientRectangle.Contains(e.Location))
				OnActivate(EventArgs.Empty);
		}

		protected override void OnMouseMove(MouseEventArgs e)
		{
			base.OnMouseMove(e);
			if (e.Button == MouseButtons.None)
				SetDisplayMode(DisplayModeTypes.MouseHover);
		}

		protected override void OnMouseLeave(EventArgs e)
		{
			base.OnMouseLeave(e);
			SetDisplayMode(DisplayModeTypes.Normal);
		}

		protected override void OnPaint(PaintEventArgs e)
		{
			base.OnPaint(e);
			Image image = !Enabled ? _inactiveBackgroundImage
				: _displayMode == DisplayModeTypes.MouseDown ? _mouseDownBackgroundImage
				: _displayMode == DisplayModeTypes.MouseHover ? _mouseHoverBackgroundImage
				: _normalBackgroundImage;
			if (image != null)
				e.Graphics.DrawImage(image, ClientRectangle);
			else if (!UseBackgroundImageOnly)
			{
				ControlPaint.DrawButton(e.Graphics, ClientRectangle, _displayMode == DisplayModeTypes.MouseDown
					? System.Windows.Forms.ButtonState.Pushed : System.Windows.Forms.ButtonState.Normal);
				TextRenderer.DrawText(e.Graphics, Text, Font, ClientRectangle, ForeColor,
					TextFormatFlags.HorizontalCenter | TextFormatFlags.VerticalCenter);
			}
		}

		private void SetDisplayMode(DisplayModeTypes mode)
		{
			if (_displayMode != mode)
			{
				_displayMode = mode;
				Invalidate();
			}
		}
	}
}
