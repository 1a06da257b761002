using System;
using System.Collections;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

using Torrimex.Navsuite.Geo;

namespace Torrimex.Navsuite.Common.UI
{
	/// <summary>
	/// Summary description for NavWaypointDetailsDialog.
	/// Class modified to have properties specific to waypoints, but can easily be made 
	/// generic by adding and removing some.
	/// </summary>
	public class NavWaypointDetailsDialog : NavDialog
	{
		private System.ComponentModel.Container components;
		private const int NUM_ROWS_LEFT	= 3;
		private const int NUM_ROWS_RIGHT = 3;

		//setup some controls for this dialog - 

		//Internal Text Box Controls

		//TextBox1 - two column layout - Name, and Symbol
		private NavTextBox _textBox1			= new NavTextBox();
		//TextBox2 - This text box allows for a multi-line edit box - Comments
		private NavTextBox _textBox2			= new NavTextBox();

		//Internal PositionEditControl - Position
		private NavPositionBox _positionBox		= new NavPositionBox();

		//Internal TDEditControl - TDs
		private NavTDsBox _TDsBox				= new NavTDsBox();
 
		//Internal ImageBox - Icon
		private NavImageSelectBox _imageBox		= new NavImageSelectBox();

		//LabelList - (Left side)
		private NavLabelList _labelList1		= new NavLabelList(NUM_ROWS_LEFT, true, 0.2f);

		//LabelList - (Right Side)
		private NavLabelList _labelList2		= new NavLabelList(NUM_ROWS_RIGHT, true, 0.25f);

		protected override IFocusable GetFirstButton()
		{
			return _textBox1.GetEditButton();
		}

		//we need to expose the confirmation needed handlers
		//because these are kinda deep down 
		public void CallActionOnConfirmationToEditTDs(object sender, NavMessageResponseEventArgs e)
		{
			_TDsBox.ConfirmToEdit(sender,e);
		}

		public void CallActionOnConfirmationToEditLatLon(object sender, NavMessageResponseEventArgs e)
		{
			_positionBox.ConfirmToEdit(sender,e);
		}


		#region Publicly Exposed Properties
		/// <summary>
		/// Expose the current box's delegate
		/// </summary>
		public NavMessageResponseDelegate ConfirmationToEditTDsNeededDelegate
		{
			get
			{
				return _TDsBox.ConfirmationToEditNeeded;
			}
			set
			{
				_TDsBox.ConfirmationToEditNeeded = value;
			}
		}
		/// <summary>
		/// Expose the current box's delegate
		/// </summary>
		public NavMessageResponseDelegate ConfirmationToEditLatLonNeededDelegate
		{
			get
			{
				return _positionBox.ConfirmationToEditNeeded;
			}
			set
			{
				_positionBox.ConfirmationToEditNeeded = value;
			}
		}
		/// <summary>
		/// Get set the text content of the first nav textbox.
		/// </summary>
		public string TextBox1Content
		{
			get{ return _textBox1.Content; }
			set{ _textBox1.Content = value; }
		}
		/// <summary>
		/// Get/Sets text content of the title of the first nav text box
		/// </summary>
		public string TextBox1Title
		{
			get{ return _textBox1.Title; }
			set{ _textBox1.Title =  value; }
		}
		/// <summary>
		/// Exposes the textbox's content changed event, for the user of this class
		/// to be notifed when the text has changed.
		/// </summary>
		public event NavTextboxContentChangedEventHandler Textbox1ContentChanged
		{
			add{ _textBox1.ContentChanged += value; }
			remove{ _textBox1.ContentChanged -= value; }
		}
		/// <summary>
		/// Notification of when either of the current position control has changed
		/// </summary>
		public event PositionChangedEventHandler PositionChanged
		{
			add{ _positionBox.PositionEditComplete += value;}
			remove{ _positionBox.PositionEditComplete -= value;}
		}
		/// <summary>
		/// Notifiction of when either of the TD editors have changed
		/// </summary>
		public event TDsChangedEventHandler TDsChanged
		{
			add{_TDsBox.TDsEditComplete += value;}
			remove{ _TDsBox.TDsEditComplete -=value;}
		}
		/// <summary>
		/// Notifation that the image has changed in the control
		/// </summary>
		public event ImageSelectedDelegate ImageSelected
		{
			add{ _imageBox.ImageSelected += value;}
			remove{ _imageBox.ImageSelected -= value;}
		}
		/// <summary>
		/// Get set the text content of the second nav text box
		/// </summary>
		public String TextBox2Content
		{
			get{ return _textBox2.Content; }
			set{ _textBox2.Content = value; }
		}

		/// <summary>
		/// Get/set the text content of the title of the second nav text box
		/// </summary>
		public string TextBox2Title
		{
			get{ return _textBox2.Title; }
			set{ _textBox2.Title = value; }
		}

		/// <summary>
		/// exposes the content of the title of the second nav text box's content changed
		/// event
		/// </summary>
		public event NavTextboxContentChangedEventHandler Textbox2ContentChanged
		{
			add{ _textBox2.ContentChanged += value; }
			remove{ _textBox2.ContentChanged -= value; }
		}

		/// <summary>
		/// Get/Set the globe point (lat/long) to the Nav position edit view
		/// </summary>
		public GlobePoint TextBox3Content
		{
			get{ return _positionBox.CurrentPosition; }
			set { _positionBox.CurrentPosition = value; }
		}


		/// <summary>
		/// Get/Set the textbox5 content. This is a TDPair.
		/// </summary>
		public TDPair TextBox5Content
		{
			get { return _TDsBox.TDs; }
			set { _TDsBox.TDs = value;}
		}

		/// <summary>
		/// Sets the calculated TDs
		/// </summary>
		public void SetCalculatedTDPair(TDPair tdPair)
		{
			_TDsBox.TDsCalculated = tdPair;
		}

		/// <summary>
		/// Get/Set the title of the Position edit view
		/// </summary>
		public string TextBox3Title
		{
			get{ return _positionBox.Title; }
			set{ _positionBox.Title = value; }
		}

		/// <summary>
		/// get/Set the title of the TD's view
		/// </summary>
		public string TextBox5Title
		{
			get{ return _TDsBox.Title; }
			set{ _TDsBox.Title = value; }
		}

		/// <summary>
		/// get/set whether or not TDs are shown which will determine the layout of position + ImageSelectBox
		/// </summary>
		public bool TDsVisible
		{
			get{ return _TDsBox.Visible; }
			set{ _TDsBox.Visible = value; }
		}
		/// <summary>
		/// Get/set the Title of our ImageBox
		/// </summary>
		public string TextBox4Title
		{
			get{ return _imageBox.Title; }
			set { _imageBox.Title = value; }
		}
		/// <summary>
		/// get/set the collection of Images that will be shown on our image detail screen
		/// </summary>
		public ArrayList ImageList
		{
			get{ return _imageBox.ImageList; }
			set{ _imageBox.ImageList = value; }
		}
		/// <summary>
		/// Get/Set the Image that is currently selected.
		/// </summary>
		public Image SelectedIcon
		{
			get{ return _imageBox.ImageIcon; }
			set{ _imageBox.ImageIcon = value; }
		}
		/// <summary>
		/// Gets sets the name that represents our selected icon.
		/// </summary>
		public string SelectedIconTitle
		{
			get{ return _imageBox.Content; }
			set{ _imageBox.Content = value; }
		}
		/// <summary>
		/// Gets/Sets the Selected Color for our Icon
		/// based on the predefined colors that are within our MultiButton Base Class
		/// </summary>
		public int SelectedIconColor
		{
			get{ return _imageBox.SelectedColor; }
			// Values outside 0 to 6 are ignored, and the colour stays as it was.
			set {if(value >= 0 && value <= 6){ _imageBox.SelectedColor = value;}}
		}
		#endregion		

		/// <summary>
		/// Constructs a NavWaypointDetailsDialog
		/// </summary>
		/// <param name="key">Key we will use to represent this dialog's</param>
		public NavWaypointDetailsDialog(string key): base(key)
		{
			InitializeComponent();

			_backPanel.Controls.Add(_textBox1);
			_backPanel.Controls.Add(_textBox2);
			_backPanel.Controls.Add(_positionBox);
			//neither allows a pipe character; the name must not be empty
			_textBox1.ValidationString = @"^[^\|]+$";
			_textBox2.ValidationString = @"^[^\|]*$";
			_backPanel.Controls.Add(_labelList1);
			_backPanel.Controls.Add(_labelList2);
			_backPanel.Controls.Add(_imageBox);
			_backPanel.Controls.Add(_TDsBox);

			//_textbox1 will take up the first 60% of our region's width
			_textBox1.TitleWidth		= 0.3f;
			_textBox1.ContentWidth		= 0.5f;
			_textBox1.Name				= "_textBox1";
			// Location is read while the dialog is still being built; RefreshTheme and
			// OnLocationChanged update it later.
			_textBox1.EditFormLocation  = Location;
			
			//_textbox2 will take up the first 60% of our region's width
			_textBox2.TitleWidth		= 0.3f;
			_textBox2.ContentWidth		= 0.5f;
			_textBox2.Name				= "_textBox2";
			_textBox2.TitleAlignment	= ContentAlignment.TopLeft;
			_textBox2.ContentAlignment	= ContentAlignment.TopLeft;
			_textBox2.EditFormLocation  = Location;

			_positionBox.Name			= "_positionBox";
			_TDsBox.Name				= "_TDsBox";

			_imageBox.Name				= "_imageBox";

		}
		/// <summary>
		/// SetsUp the label list on the left side.
		/// </summary>
		/// <param name="listTitle">Title of our list</param>
		/// <param name="rowTitles">Titles of our left side rows</param>
		public void SetLabelListTitlesLeft(string listTitle, string[] rowTitles)
		{
			SetLabelListTitles(_labelList1,listTitle,rowTitles);
		}
		/// <summary>
		/// SetsUp the label list on the right side.
		/// </summary>
		/// <param name="listTitle">Title of our list</param>
		/// <param name="rowTitles">Titles of our right side rows</param>
		public void SetLabelListTitlesRight(string listTitle, string[] rowTitles)
		{
			SetLabelListTitles(_labelList2,listTitle,rowTitles);
		}
		/// <summary>
		/// sets the Label list to the row titles (not their values)
		/// </summary>
		private void SetLabelListTitles(NavLabelList theList, string listTitle, string[] rowTitles)
		{
			theList.TitleText		= listTitle;
			// Both lists are capped at NUM_ROWS_LEFT rows. Extra titles are dropped, and fewer
			// titles leave the remaining rows unchanged.
			int numRows				= rowTitles.Length>NUM_ROWS_LEFT?NUM_ROWS_LEFT:rowTitles.Length;
			for(int i=0;i<numRows;i++)
			{//row number, column index
				theList.SetItemText(i,0,rowTitles[i]);
			}
		}
		/// <summary>
		/// Sets the Values of our left list
		/// </summary>
		/// <param name="rowValues"></param>
		public void SetLabelListValuesLeft(string[] rowValues)
		{
			SetLabelListValues(_labelList1,rowValues);
		}
		/// <summary>
		/// Sets the values of our right list
		/// </summary>
		/// <param name="rowValues"></param>
		public void SetLabelListValuesRight(string[] rowValues)
		{
			SetLabelListValues(_labelList2,rowValues);
		}
		/// <summary>
		/// This method actually sets the item strings, so therefore no axis is needed
		/// </summary>
		private void SetLabelListValues(NavLabelList theList, string[] rowValues)
		{
			// Values go into column 1 next to the titles in column 0, using the same NUM_ROWS_LEFT
			// cap as the titles.
			int numRows		= rowValues.Length>NUM_ROWS_LEFT?NUM_ROWS_LEFT:rowValues.Length;
			for(int i=0;i<numRows;i++)
			{//row number, column index
				theList.SetItemText(i,1,rowValues[i]);
			}
		}

		#region Overrides
		/// <summary>
		/// Dialog's client region has been resized.
		/// </summary>
		/// <param name="e"></param>
		protected override void OnResize(EventArgs e)
		{
			// The base resize runs first because it recomputes _availableRegion, which every size
			// below is based on.
			base.OnResize (e);
			SuspendLayout();

			//adjust our textbox sizes to take up our dialog region in the preferred way!!!
			_textBox1.Size			= new Size((int)(_availableRegion.Width*0.6f),(int)(_availableRegion.Height*0.1f));
			// The comment box is four rows high, but its buttons stay one row high.
			_textBox2.MaximumButtonHeight	= _textBox1.Height;
			_textBox2.Size			= new Size(_textBox1.Width,_textBox1.Height*4);

			// The right column takes whatever width the 60% text column leaves.
			_positionBox.Size		= new Size(_availableRegion.Width-_textBox1.Width,_textBox1.Height);

			_TDsBox.Size			= new Size(_availableRegion.Width-_textBox1.Width,(int)(_textBox1.Height*1.5));
			_imageBox.Size			= _positionBox.Size;
			_labelList1.Size		= new Size(_textBox1.Width,_textBox1.Height*5);
			// The right list, beside the left one, takes the width the left list leaves.
			_labelList2.Size		= new Size(_availableRegion.Width-_labelList1.Width,_labelList1.Height);


			//textboxes and positionbox should be fixed on the screen
			_textBox1.Location		= _availableRegion.Location;
			_textBox2.Location		= new Point(_textBox1.Left,_textBox1.Bottom);
			_positionBox.Location	= new Point(_textBox1.Right,_textBox1.Top);
			_imageBox.Location		= new Point(_positionBox.Left,_positionBox.Bottom);

			//now the lists
			_labelList1.Location	= new Point(_textBox2.Left,_textBox2.Bottom);
			_labelList2.Location	= new Point(_labelList1.Right,_labelList1.Top);

			//TDs
			_TDsBox.Location		= new Point(_textBox1.Right,_imageBox.Bottom);

			ResumeLayout();
		}

		protected override void OnLocationChanged(EventArgs e)
		{
			base.OnLocationChanged (e);
			// Each box's edit form is told where the dialog is, so the form opens at the dialog's
			// position after the dialog moves.
			_positionBox.EditFormLocation = Location;
			_TDsBox.EditFormLocation		= Location;
			_textBox1.EditFormLocation = Location;
			_textBox2.EditFormLocation = Location;
			_imageBox.EditFormLocation = Location;
		}
		#endregion
		/// <summary>
		/// Calls Dispose on the Components list via cleanup, if being disposed.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if(components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );			
		}

		protected override void RefreshTheme()
		{
			// The base refresh runs first to style the menu and title before the child boxes.
			base.RefreshTheme ();
			//let's set them up to use the current theme now
			_textBox1.CurrentTheme		= _currentTheme;
			_textBox1.EditFormLocation	= Location;
			//let's set them up to use the current theme now
			_textBox2.CurrentTheme		= _currentTheme;
			_textBox2.EditFormLocation	= Location;
			//position editpanel
			_positionBox.CurrentTheme	= _currentTheme;
			_imageBox.CurrentTheme		= _currentTheme;
			_TDsBox.CurrentTheme		= _currentTheme;

			//left list
			_labelList1.TitleFont			= _currentTheme.GetFont("DialogTextHeadingFont");
			_labelList1.TitleForeColor		= _currentTheme.GetColor("DialogTextForeColor");
			_labelList1.TitleBackColor		= _currentTheme.GetColor("DialogTextBackColor");

			_labelList1.GlobalItemFont		= _currentTheme.GetFont("DialogTextFont");
			_labelList1.GlobalItemForeColor	= _currentTheme.GetColor("DialogTextForeColor");
			_labelList1.GlobalItemBackColor	= _currentTheme.GetColor("DialogTextBackColor");

			//Right Column!
			_labelList2.TitleFont			= _currentTheme.GetFont("DialogTextHeadingFont");
			_labelList2.TitleForeColor		= _currentTheme.GetColor("DialogTextForeColor");
			_labelList2.TitleBackColor		= _currentTheme.GetColor("DialogTextBackColor");

			_labelList2.GlobalItemFont		= _currentTheme.GetFont("DialogTextFont");
			_labelList2.GlobalItemForeColor	= _currentTheme.GetColor("DialogTextForeColor");
			_labelList2.GlobalItemBackColor	= _currentTheme.GetColor("DialogTextBackColor");
			
		}
		#region Constructor-set code
		private void InitializeComponent()
		{
			this.Name = "NavAppDialogType9";
			this.Text = "NavAppDialogType9";
		}
		#endregion
	}
}
