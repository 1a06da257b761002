using System;
using System.Drawing ;
using System.Windows.Forms;

namespace Torrimex.Navsuite.Common.UI
{
	/// <summary>
	/// Summary description for NavNameInputDialog.
	/// </summary>
	public class NavNameInputDialog : NavDialog
	{
		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.Container components = null;
	

		private NavTextBox _txtPanelName = new NavTextBox() ;

		public NavNameInputDialog(string key ) : base(key)
		{
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();

			_backPanel.Controls.Add(_txtPanelName) ;
			// The default validation is PanelName. The two-argument constructor replaces it after
			// this constructor runs.
			_txtPanelName.ValidationType = ValidationType.PanelName ; 
			// The text box places its edit form from the dialog location. That location is
			// refreshed here, on theme refresh, and on every move.
			_txtPanelName.EditFormLocation = this.Location ; 
		}

		public NavNameInputDialog(string key, ValidationType validationType) : this(key)
		{
			// This runs after the chained constructor, so the given type replaces PanelName.
			_txtPanelName.ValidationType = validationType ;
		}

		public event NavTextboxContentChangedEventHandler TextBoxContentChanged
		{
			add
			{
				_txtPanelName.ContentChanged+=value;
			}
			remove
			{
				_txtPanelName.ContentChanged-=value;
			}
		}

		public string TextBoxValue
		{
			set
			{
				_txtPanelName.Content = value ;
			}
			get
			{
				return _txtPanelName.Content; 
			}
		}

		protected override void RefreshTheme()
		{
			base.RefreshTheme();
			_txtPanelName.CurrentTheme = _currentTheme;
			_txtPanelName.EditFormLocation = this.Location ; 
		}

		protected override void OnResize(EventArgs e)
		{
			base.OnResize (e);

			this.SuspendLayout();

			_txtPanelName.Location = _availableRegion.Location;
			// Full width at a fixed height of 50 pixels, whatever the region height.
			_txtPanelName.Size = new Size(_availableRegion.Width, 50);			

			this.ResumeLayout();
		}

		protected override void OnLocationChanged(EventArgs e)
		{
			base.OnLocationChanged (e);
			// Keeps the edit form placed relative to the dialog after it moves.
			_txtPanelName.EditFormLocation = this.Location ; 
		}

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if (components != null) 
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}
			
		#region Component Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
            this.Name = "NavAppDialogType13";
            this.Text = "NavAppDialogType13";
		}
		#endregion

	}
}
