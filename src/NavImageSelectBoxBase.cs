using System;
using System.Drawing;
using System.Windows.Forms;

namespace Torrimex.Navsuite.Common.UI
{
	/// <summary>
	/// A field showing a title, a caption and an image icon side by side. Clicking the icon, or the
	/// tick key while the field has focus, calls <see cref="Icon_Click"/>.
	/// </summary>
	public abstract class NavImageSelectBoxBase : NavTextBoxBase
	{
		protected string _content;
		// Created before the base constructor, whose first layout already resizes it.
		protected PictureBox pbIcon = new PictureBox();

		protected NavImageSelectBoxBase()
		{
			// The icon takes the place of the edit button.
			Controls.Remove(btnEdit);
			pbIcon.SizeMode = PictureBoxSizeMode.Zoom;
			pbIcon.Click += new EventHandler(Icon_Click);
			Controls.Add(pbIcon);
		}

		/// <summary>
		/// The caption, normally the key of the selected image.
		/// </summary>
		public new string Content
		{
			get { return _content; }
			set
			{
				_content = value;
				base.Content = value;
			}
		}

		public Image ImageIcon
		{
			get { return pbIcon.Image; }
			set { pbIcon.Image = value; }
		}

		protected virtual void Icon_Click(object sender, EventArgs e)
		{
		}

		protected override void OnResize(EventArgs e)
		{
			base.OnResize(e);
			pbIcon.Bounds = new Rectangle(lblContent.Right, 0, Width - lblContent.Right, Height);
		}

		protected override void RefreshTheme()
		{
			base.RefreshTheme();
			pbIcon.BackColor = lblContent.BackColor;
		}

		public override bool CanGetFocus
		{
			get { return Visible && !_readOnly; }
		}

		public override bool ShowFocus
		{
			get { return lblTitle.BackColor == Color.CornflowerBlue; }
			set
			{
				if (_currentTheme != null)
				{
					lblTitle.BackColor = value ? Color.CornflowerBlue : _currentTheme.GetColor("DialogFieldTitleBackColor");
					Invalidate();
				}
			}
		}
	}
}
