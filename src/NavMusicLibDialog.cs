using System;
using System.ComponentModel;
using System.Collections;
using System.IO;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;

using Torrimex.Navsuite.UI;
using Torrimex.Toolkit.LanguageTranslation;
using Torrimex.Navsuite.Common.ImageLoader;


namespace Torrimex.Navsuite.Common.UI
{
	/// <summary>
	/// Dialog for browsing a music library tree and showing track details.
	/// </summary>
	public class NavMusicLibDialog : NavDialog
	{
		/// <summary>
		/// One subscription attaches the handler to all six detail boxes, so the handler gets
		/// content changes from each of them.
		/// </summary>
		public event NavTextboxContentChangedEventHandler TextboxContentChanged
		{
			add
			{
				_textBoxTrack.ContentChanged += value;
				_textBoxAlbum.ContentChanged += value;
				_textBoxArtist.ContentChanged += value;
				_textBoxGenre.ContentChanged += value;
				_textBoxLabel.ContentChanged += value;
				_textBoxReleaseDate.ContentChanged += value;
			}
			remove
			{
				_textBoxTrack.ContentChanged -= value;
				_textBoxAlbum.ContentChanged  -= value;
				_textBoxArtist.ContentChanged -= value;
				_textBoxGenre.ContentChanged -= value;
				_textBoxLabel.ContentChanged -= value;
				_textBoxReleaseDate.ContentChanged -= value;
			}
		}

		public event NodeExpanded TreeConfigurationChanged
		{
			add { _tree.TreeNodeExpanded += value; }
			remove { _tree.TreeNodeExpanded -= value; }
		}

		public event NodeClicked TreeNodeSelected
		{
			add { _tree.TreeNodeSelected += value; }
			remove { _tree.TreeNodeSelected -= value; }
		}

		public bool TreeSelectable
		{
			get { return _tree.Selectable;}
			set { _tree.Selectable = value; }
		}

		public bool TreeMultiSelect
		{
			get { return _tree.MultiSelect; }
			set { _tree.MultiSelect = value; }
		}

		public bool TreeBranchesSelectable
		{
			get { return _tree.BranchesSelectable; }
			set { _tree.BranchesSelectable = value; }
		}

		public bool TreeSelectCascades
		{
			get { return _tree.BranchSelectCascades; }
			set { _tree.BranchSelectCascades = value; }
		}

		public string TreeLabelText
		{
			get { return _treeLabel.Text; }
			set { this._treeLabel.Text = value; }
		}

		public string TrackText
		{
			get { return _textBoxTrack.Content; }
			set { this._textBoxTrack.Content = value; }
		}

		public bool TrackTextReadOnly
		{
			get { return this._textBoxTrack.ReadOnly; }
			set { this._textBoxTrack.ReadOnly = value; }
		}

		public string ArtistText
		{
			get { return _textBoxArtist.Content; }
			set { this._textBoxArtist.Content = value; }
		}

		public bool ArtistTextReadOnly
		{
			get { return this._textBoxArtist.ReadOnly; }
			set { this._textBoxArtist.ReadOnly = value; }
		}

		public string AlbumText
		{
			get { return _textBoxAlbum.Content; }
			set { this._textBoxAlbum.Content = value; }
		}

		public bool AlbumTextReadOnly
		{
			get { return this._textBoxAlbum.ReadOnly; }
			set { this._textBoxAlbum.ReadOnly = value; }
		}

		public string GenreText
		{
			get { return _textBoxGenre.Content; }
			set { this._textBoxGenre.Content = value; }
		}

		public bool GenreTextReadOnly
		{
			get { return this._textBoxGenre.ReadOnly; }
			set { this._textBoxGenre.ReadOnly = value; }
		}

		public string LabelText
		{
			get { return _textBoxLabel.Content; }
			set { this._textBoxLabel.Content = value; }
		}

		public bool LabelTextReadOnly
		{
			get { return this._textBoxLabel.ReadOnly; }
			set { this._textBoxLabel.ReadOnly = value; }
		}
		
		public string ReleaseDateText
		{
			get { return _textBoxReleaseDate.Content; }
			set { this._textBoxReleaseDate.Content = value; }
		}

		public bool ReleaseDateTextReadOnly
		{
			get { return this._textBoxReleaseDate.ReadOnly; }
			set { this._textBoxReleaseDate.ReadOnly = value; }
		}

		public string AlbumArt
		{
			set
			{
				// Only an empty string clears the picture and disposes the image; a missing or
				// unreadable file shows the default large image instead.
				if (value == String.Empty)
				{
					if (this._albumArtPictureBox.Image != null)
					{
						// The image is disposed before being dropped so the file handle or bitmap
						// it holds is released; the shared default image is only dropped.
						DisposeAlbumArt(this._albumArtPictureBox.Image);
						this._albumArtPictureBox.Image = null;
					}
				}
				else
				{
					Image img;
					Image old = this._albumArtPictureBox.Image;
					try
					{
						FileInfo fi = new FileInfo(value);
						if (fi.Exists)
						{
							img = Image.FromFile(value);
							this._albumArtPictureBox.Image = img;
						}
						else
						{
							img = IL.GetBitmap(_imagePathBase+".Entertainment.DefaultImageLarge.jpg");
							this._albumArtPictureBox.Image = img;
						}
					}
					catch
					{
						// Any failure opening or decoding the file falls back to the same default
						// image as a missing file.
						img = IL.GetBitmap(_imagePathBase+".Entertainment.DefaultImageLarge.jpg");
						this._albumArtPictureBox.Image = img;
					}
					DisposeAlbumArt(old);
				}
			}
		}

		/// <summary>
		/// Disposes album art that is being dropped, releasing its file, unless it is the shared
		/// default image.
		/// </summary>
		private void DisposeAlbumArt(Image image)
		{
			if (image != null && image != IL.GetBitmap(_imagePathBase+".Entertainment.DefaultImageLarge.jpg"))
				image.Dispose();
		}

		private NavLabel _treeLabel = new NavLabel();
		private NavScrollButtons _treeScrollButtons = new NavScrollButtons();

		private NavTextBox _textBoxTrack = new NavTextBox();
		private NavTextBox _textBoxArtist = new NavTextBox();
		private NavTextBox _textBoxAlbum = new NavTextBox();
		private NavTextBox _textBoxGenre = new NavTextBox();
		private NavTextBox _textBoxLabel = new NavTextBox();
		private NavTextBox _textBoxReleaseDate = new NavTextBox();

		private PictureBox _albumArtPictureBox = new PictureBox();

		private ArrayList _branchesTemplate = new ArrayList();
		private ArrayList _leavesTemplate = new ArrayList();
		private Font _branchDefaultFont = new Font("Arial", 12);
		
		private NavsuiteTree _tree;
		private string _imagePathBase;
		private System.ComponentModel.Container components;
		
		public NavMusicLibDialog(string key) : base(key)
		{
			_tree = new NavsuiteTree(this);

			InitializeComponent();

			this._backPanel.Controls.Add(_treeLabel);
			this._backPanel.Controls.Add(_textBoxTrack);
			this._backPanel.Controls.Add(_textBoxAlbum);
			this._backPanel.Controls.Add(_textBoxArtist);
			this._backPanel.Controls.Add(_textBoxGenre);
			this._backPanel.Controls.Add(_textBoxLabel);
			this._backPanel.Controls.Add(_textBoxReleaseDate);
			this._backPanel.Controls.Add(_albumArtPictureBox);

			this._backPanel.Controls.Add(_tree);
			this._backPanel.Controls.Add(_treeScrollButtons);

			this._textBoxTrack.TitleWidth = 0.4f;
			this._textBoxTrack.Title = LT.Get("Track:");
			this._textBoxTrack.ContentWidth = 0.4f;
			this._textBoxTrack.Name = "_textBoxTrack";
			this._textBoxTrack.EditFormLocation = this.Location;
			

			this._textBoxArtist.TitleWidth = 0.4f;
			this._textBoxArtist.Title = LT.Get("Artist:");
			this._textBoxArtist.ContentWidth = 0.4f;
			this._textBoxArtist.Name = "_textBoxArtist";
			this._textBoxArtist.EditFormLocation = this.Location;

			this._textBoxAlbum.TitleWidth = 0.4f;
			this._textBoxAlbum.Title = LT.Get("Album:");
			this._textBoxAlbum.ContentWidth = 0.4f;
			this._textBoxAlbum.Name = "_textBoxAlbum";
			this._textBoxAlbum.EditFormLocation = this.Location;

			this._textBoxGenre.TitleWidth = 0.4f;
			this._textBoxGenre.Title = LT.Get("Genre:");
			this._textBoxGenre.ContentWidth = 0.4f;
			this._textBoxGenre.Name = "_textBoxGenre";
			this._textBoxGenre.EditFormLocation = this.Location;
			
			this._textBoxLabel.TitleWidth = 0.4f;
			this._textBoxLabel.Title = LT.Get("Label:");
			this._textBoxLabel.ContentWidth = 0.4f;
			this._textBoxLabel.Name = "_textBoxLabel";
			this._textBoxLabel.EditFormLocation = this.Location;
			
			this._textBoxReleaseDate.TitleWidth = 0.4f;
			this._textBoxReleaseDate.Title = LT.Get("Release Date:");
			this._textBoxReleaseDate.ContentWidth = 0.4f;
			this._textBoxReleaseDate.Name = "_textBoxReleaseDate";
			this._textBoxReleaseDate.EditFormLocation = this.Location;

			this._treeLabel.Font = new Font("Arial", 16);
			this._treeLabel.ForeColor = Color.Black;
			this._treeLabel.BackColor = Color.LightBlue;
			this._treeLabel.TextAlign = ContentAlignment.MiddleLeft;
			
			this._treeScrollButtons.ButtonClicked+=new Torrimex.Navsuite.Common.UI.NavScrollButtonClickedDelegate(_treeScrollButtons_ButtonClicked);

			_imagePathBase = AppSettingsHelper.ImageResourceBasePath;
		}

		protected override void OnResize(EventArgs e)
		{
			base.OnResize (e);
            
			// Layout needs the theme padding, so until a theme is set the controls keep their
			// previous bounds.
			if (_currentTheme == null)
				return;

			this.SuspendLayout();

			_treeLabel.Location = _availableRegion.Location;
			// The tree label takes half the available width less the padding, and a tenth of the
			// height; for example 800 wide and 480 high with padding 40 gives 360 by 48.
			_treeLabel.Size = new Size((int)(_availableRegion.Width*0.5f) - _currentTheme.GetDimension(ThemeDimension.ContentPadding),
				(int)(_availableRegion.Height * 0.1f));


			_tree.Location = new Point(_treeLabel.Left, _treeLabel.Bottom);
			_tree.Size = new Size(_treeLabel.Width, 
				_availableRegion.Height - _treeLabel.Height);
			// Branch rows are fixed at 50 pixels high, whatever the dialog size.
			_tree.BranchSize = new Size(_treeLabel.Width, 50);

			_treeScrollButtons.Location = new Point(_treeLabel.Right, _treeLabel.Top);
			// The scroll buttons sit right of the tree and are as wide as the content padding, so
			// the padding value also sets their width.
			_treeScrollButtons.Size = new Size(_currentTheme.GetDimension(ThemeDimension.ContentPadding), _availableRegion.Height);

			_textBoxTrack.Location = new Point(_treeScrollButtons.Right, DialogContentsTop);
			// Detail boxes fill the width left of the scroll buttons and share the tree label's
			// height; every box below copies this size, so this must be set first.
			_textBoxTrack.Size = new Size(_backPanel.Width - _treeScrollButtons.Right, _treeLabel.Height);

			_textBoxArtist.Location = new Point(_textBoxTrack.Left, _textBoxTrack.Bottom);
			_textBoxArtist.Size = _textBoxTrack.Size;

			_textBoxAlbum.Location = new Point(_textBoxArtist.Left, _textBoxArtist.Bottom);
			_textBoxAlbum.Size = _textBoxTrack.Size;

			_textBoxGenre.Location = new Point(_textBoxAlbum.Left, _textBoxAlbum.Bottom);
			_textBoxGenre.Size = _textBoxTrack.Size;

			_textBoxLabel.Location = new Point(_textBoxGenre.Left,_textBoxGenre.Bottom);
			_textBoxLabel.Size = _textBoxTrack.Size;

			_textBoxReleaseDate.Location = new Point(_textBoxLabel.Left,_textBoxLabel.Bottom);
			_textBoxReleaseDate.Size = _textBoxTrack.Size;


			_albumArtPictureBox.Location = new Point(_textBoxReleaseDate.Left, _textBoxReleaseDate.Bottom);
			// The album art takes whatever height is left below the release date box; it can be
			// zero or negative on a short panel.
			_albumArtPictureBox.Size = new Size(_textBoxTrack.Width, 
				_backPanel.Height - _textBoxReleaseDate.Bottom);

			this.ResumeLayout();
		}

		protected override void OnLocationChanged(EventArgs e)
		{
			base.OnLocationChanged (e);
			// The edit forms follow the dialog, so their location is refreshed whenever the dialog
			// moves.
			this._textBoxAlbum.EditFormLocation = this.Location;
			this._textBoxArtist.EditFormLocation = this.Location;
			this._textBoxGenre.EditFormLocation = this.Location;
			this._textBoxLabel.EditFormLocation = this.Location;
			this._textBoxReleaseDate.EditFormLocation = this.Location;
			this._textBoxTrack.EditFormLocation = this.Location;
			
		}

		/// <summary>
		/// Clear down the hierarchical list so that it can be ready for
		/// displaying different content.
		/// </summary>
		public void TreeClearAll()
		{
			_tree.ClearAll();
		}

		/// <summary>
		/// Scroll to a given index inside the hierarchical list
		/// </summary>
		/// <param name="index">An index which is computed by the 
		/// branch and row indexes toegether. For example, column 
		/// count "1" has 2 rows(indexes 0 and 1), so index values 
		/// of 2 and 3 must be passed to scroll to indexes 0 and 1 
		/// in this column. If column count = 2, then 9 is passed 
		/// scroll to the 5th row, which is index 4 in the 
		/// second column.</param>
		public void TreeScrollToRowIndex(int index)
		{
			_tree.ScrollToIndex(index);
		}

		/// <summary>
		/// Add a new branch.  The dialog's tree will use this task to 
		/// delegate to the Tree the actual tranformation.
		/// </summary>
		/// <param name="branchCode">Unique branch ID</param>
		/// <param name="branchTitle">Branch title which is translatable</param>
		public void TreeAddBranch(string branchCode, string branchTitle)
		{
			_tree.AddBranch(branchCode, branchTitle);
		}

		/// <summary>
		/// Add a leaf to a given branch node.  This lets you specify
		/// image width and paths so that the leaf icon fits into a scrolling
		/// grid better.
		/// </summary>
		/// <param name="branchIndex">Index of branch in the Tree thats being 
		/// created</param>
		/// <param name="leafCode">Unique leaf ID</param>
		/// <param name="leafText">Translatable leaf description</param>
		/// <param name="imageWidth">Width of image if it is to be displayed</param>
		/// <param name="leafImage">Leaf image path</param>
		public void TreeAddLeafToBranch(int branchIndex, string leafCode, string leafText, float imageWidth, string leafImage)
		{
			_tree.AddLeafToBranch(branchIndex, leafCode, leafText, imageWidth, leafImage);
		}

		/// <summary>
		/// Overload of the method above, this version will add leaves
		/// without icons
		/// </summary>
		public void TreeAddLeafToBranch(int branchIndex, string leafCode, string leafText)
		{
			// Zero width and an empty path mean a leaf without an icon.
			this.TreeAddLeafToBranch(branchIndex, leafCode, leafText, 0, string.Empty);
		}

		/// <summary>
		/// Sets up the NavsuiteTree, which in turn transforms and interprets
		/// the dialog's underlying scrollable inner control and 
		/// uses this to as a list of items to make their own controls.
		/// </summary>
		public void TreeGenerateStructure()
		{
			_tree.SetControlsForTree();
		}

		/// <summary>
		/// Set up focus handling for this dialog and its menu.
		/// </summary>
		public void InitFocus()
		{
			FocusManager fm = FocusManagerProvider.GetFocusManager();
			fm.SetPolicy(new FocusPolicyTreeAnd2D());
			// The dialog itself is the only top level focusable given to the manager; its children
			// are reached through the tree and 2D policy.
			fm.SetFocusableControls(false, new object[] { this });
			// The menu's focus is set up after the dialog's policy is installed.
			this.DialogMenu.InitFocus();
		}

		public string[] TreeGetSelectedLeafCodes()
		{
			return this._tree.GetSelectedItems();
		}
				
		public string[] TreeGetSelectedBranchCodes()
		{
			return this._tree.GetSelectedBranches();
		}

		public void TreeScrollToIndex(int index)
		{
			this._tree.ScrollToIndex(index);
		}
			
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if(components != null)
					components.Dispose();

			}
			base.Dispose( disposing );
		}


		private void InitializeComponent()
		{
			this.Name = "NavAppDialogType1";
			this.Text = "NavAppDialogType1";
		}

		private void _treeScrollButtons_ButtonClicked(object sender, Torrimex.Navsuite.Common.UI.NavScrollButtonClickedEventArgs e)
		{
			switch (e.Button)
			{
				case NavScrollButton.Home:
					this._tree.ScrollTop();
					break;
				case NavScrollButton.PageUp:
					this._tree.ScrollUpPage();
					break;
				case NavScrollButton.Up:
					this._tree.ScrollUpRow();
					break;
				case NavScrollButton.Down:
					this._tree.ScrollDownRow();
					break;
				case NavScrollButton.PageDown:
					this._tree.ScrollDownPage();
					break;
				case NavScrollButton.End:
					this._tree.ScrollBottom();
					break;
				// An unknown button scrolls to the top, like Home.
				default:
					this._tree.ScrollTop();
					break;
			}
		}

		protected override void RefreshTheme()
		{
			base.RefreshTheme ();
			// The theme is pushed down to every child, and edit form locations are refreshed
			// because the dialog may have moved.
			this._tree.CurrentTheme = this._currentTheme;
			this._treeScrollButtons.CurrentTheme = this._currentTheme;
			this._textBoxAlbum.CurrentTheme = this._currentTheme;
			this._textBoxAlbum.EditFormLocation = this.Location;
			this._textBoxArtist.CurrentTheme = this._currentTheme;
			this._textBoxArtist.EditFormLocation = this.Location;
			this._textBoxGenre.CurrentTheme = this._currentTheme;
			this._textBoxGenre.EditFormLocation = this.Location;
			this._textBoxLabel.CurrentTheme = this._currentTheme;
			this._textBoxLabel.EditFormLocation = this.Location;
			this._textBoxReleaseDate.CurrentTheme = this._currentTheme;
			this._textBoxReleaseDate.EditFormLocation = this.Location;


			this._textBoxTrack.CurrentTheme = this._currentTheme;
			this._textBoxTrack.EditFormLocation = this.Location;
		}
		public override IFocusTransferPolicy GetFocusPolicy()
		{
			return new FocusPolicyTreeAnd2D();
		}

	}
}
