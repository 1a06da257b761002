/*
 * Image-picker field that opens a NavImageSelectForm as its editor when the icon is clicked or the
 * tick key is pressed. When the form reports a choice, the box looks up the chosen key in the
 * form's image list and copies that entry's key into Content and its image into ImageIcon. It also
 * keeps the chosen colour, closes the editor and raises ImageSelected. Cancelling only closes the
 * editor.
 */
using System;
using System.ComponentModel;
using System.Collections;
using System.Windows.Forms;
using System.Drawing;

namespace Torrimex.Navsuite.Common.UI
{
	public class NavImageSelectBox : Torrimex.Navsuite.Common.UI.NavImageSelectBoxBase
	{
		#region Private Fields

		private ImageSelectedDelegate _imageSelectEvents;

		private ArrayList	_ImageList;
		private int			_SelectedColor;
		#endregion 

		#region Public Events	
		/// <summary>
		/// Handlers are stored in a private delegate and invoked only after the editor has closed.
		/// </summary>
		public event ImageSelectedDelegate ImageSelected
		{
			add { _imageSelectEvents += value; }
			remove { _imageSelectEvents -= value; }
		}
		#endregion

		#region Public Properties

		/// <summary>
		/// Each entry is expected to be an object array: element 0 is a key compared by its string
		/// form, and element 1 is an Image.
		/// </summary>
		public ArrayList ImageList
		{
			set { _ImageList = value; }
			get { return _ImageList; }
		}

		public int SelectedColor
		{
			set { _SelectedColor = value; }
			get { return _SelectedColor; }
		}

		#endregion
		
		#region Constructor
		/// <summary>
		/// These are the title and content width fractions from the base class, set here to a
		/// quarter and a half.
		/// </summary>
		public NavImageSelectBox()
		{
			_titleWidth = 0.25f;
			_contentWidth = 0.5f;
		}
		#endregion

		#region Destructor
		
		protected override void Dispose( bool disposing )
		{
			// An editor still open at disposal is closed first, before the base dispose runs.
			if( disposing && HasOpenEditor )
				CloseEditor ();
			
			base.Dispose (disposing);
		}

		#endregion

		#region Public Methods

		/// <summary>
		/// The tick key opens the editor exactly as a click on the icon would, and always reports
		/// the key as handled.
		/// </summary>
		public override bool HandleTickKey ()
		{
			Icon_Click(this, EventArgs.Empty);
			return true;
		}

		public override void HandleZoomKeys (Keys keyCode)
		{
			base.HandleZoomKeys (keyCode);
			return;
		}


		#endregion

		#region EventHandlers

		/// <summary>
		/// The form starts with the stored colour, the current image and title, this box's image
		/// list and its theme.
		/// </summary>
		protected override void Icon_Click(object sender, EventArgs e)
		{
			NavImageSelectForm navImageSelectForm = new NavImageSelectForm(_SelectedColor);
			navImageSelectForm.DialogMenu = new SoftKeyMenu();
			navImageSelectForm.Cursor = this.Cursor;
			navImageSelectForm.ImageSelected += new ImageSelectedDelegate(_selectForm_ImageSelected);
			navImageSelectForm.CancelClicked += new EventHandler(_selectForm_CancelClicked);

			// Under a NavTree grandparent, the form covers the tree's visible window. Otherwise it
			// takes the parent's client size and is placed at _editFormLocation when that is set,
			// or at the grandparent's client origin in screen coordinates when it is not.
			NavTree tree = this.Parent.Parent as NavTree;
			if (tree != null)
			{
				navImageSelectForm.Location = tree.VisibleWindowLocation;
				navImageSelectForm.Size = new Size(tree.Width, tree.VisibleWindowHeight);
			}
			else
			{
				navImageSelectForm.Size = this.Parent.ClientSize;

				if (_editFormLocation == Point.Empty)
				{
					navImageSelectForm.Location = this.Parent.Parent.PointToScreen(this.Parent.Parent.ClientRectangle.Location);
				}
				else
				{
					navImageSelectForm.Location = _editFormLocation;
				}
				
			}

			navImageSelectForm.SelectedImage = ImageIcon;
			navImageSelectForm.SelectedImageTitle = _content;
			navImageSelectForm.ImageList = _ImageList;

			navImageSelectForm.CurrentTheme = _currentTheme; // give it the same theme as this NavImageSelectBox control
			navImageSelectForm.SetupSoftKeyMenu ();
			OpenEditor (navImageSelectForm);
		}

		private void _selectForm_CancelClicked(object sender, EventArgs e)
		{
			CloseEditor ();
		}

		/// <summary>
		/// The image list is read through _OpenDialog while the editor is still open, before
		/// CloseEditor runs.
		/// </summary>
		private void _selectForm_ImageSelected(object sender, ImageSelectedEventArgs e) 
		{
			foreach(Object[] img in ((NavImageSelectForm)_OpenDialog).ImageList)
			{
				// If no key matches, Content, ImageIcon and the colour stay unchanged, but the
				// editor still closes and ImageSelected is still raised.
				if (img[0].ToString() == e.SelectedImageKey)
				{
					Content = img[0].ToString() ;
					ImageIcon = (Image)img[1];
					
					_SelectedColor = e.SelectedColor; 

					break;
				}
			}	
			CloseEditor ();

			if (_imageSelectEvents != null)
				_imageSelectEvents (this, e);
		}

		#endregion

		#region InitializeComponent

		private void InitializeComponent()
		{
			((System.ComponentModel.ISupportInitialize)(this.pbIcon)).BeginInit();
			this.SuspendLayout();
			// 
			// pbIcon
			// 
			this.pbIcon.BackColor = System.Drawing.Color.White;
			this.pbIcon.ErrorImage = null;
			this.pbIcon.InitialImage = null;
			this.pbIcon.Location = new System.Drawing.Point(258, 0);
			// 
			// NavImageSelectBox
			// 
			this.Name = "NavImageSelectBox";
			((System.ComponentModel.ISupportInitialize)(this.pbIcon)).EndInit();
			this.ResumeLayout(false);

		}
		#endregion
	}
}
