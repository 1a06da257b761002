/*
 * Hosts a position box and a TDs box stacked in the dialog's back panel and presents them as one
 * input dialog. Values, titles, visibility, confirmation delegates and edit-complete events are
 * forwarded straight to the two boxes. On resize the boxes are laid out inside the base dialog's
 * available region. On a move or a theme refresh, the dialog's location and theme are copied down
 * so the boxes receive them.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using Torrimex.Navsuite.Geo;

namespace Torrimex.Navsuite.Common.UI
{
	public class NavPositionInputDialog : NavDialog
	{
		private System.ComponentModel.Container components = null;

        /// <summary>
        /// Created with the dialog; they join the back panel only after InitializeComponent has run
        /// in the constructor, and they are given a size only in OnResize.
        /// </summary>
        private NavPositionBox _positionBox = new NavPositionBox();
        private NavTDsBox _tdsBox = new NavTDsBox();

		public NavPositionInputDialog(string key) : base(key)
		{			
			InitializeComponent();

            this._backPanel.Controls.Add(this._positionBox);
            this._backPanel.Controls.Add(this._tdsBox);
            this._positionBox.Name = "_positionBox";
            this._tdsBox.Name = "_tdsBox";
        }

        /// <summary>
        /// Meant as the answer path for the TDs confirmation request: the TDs box opens its editor
        /// only when the response is confirmed.
        /// </summary>
        public void CallActionOnConfirmationToEditTDs(object sender, NavMessageResponseEventArgs e)
        {
            _tdsBox.ConfirmToEdit(sender, e);
        }

        public void CallActionOnConfirmationToEditLatLon(object sender, NavMessageResponseEventArgs e)
        {
            _positionBox.ConfirmToEdit(sender, e);
        }

        /// <summary>
        /// While this is set, the TDs box's edit button raises the delegate instead of editing at
        /// once, and the caller is expected to feed the answer back through
        /// CallActionOnConfirmationToEditTDs.
        /// </summary>
        public NavMessageResponseDelegate ConfirmationToEditTDsNeededDelegate
        {
            get { return _tdsBox.ConfirmationToEditNeeded; }
            set { _tdsBox.ConfirmationToEditNeeded = value; }
        }
        
        public NavMessageResponseDelegate ConfirmationToEditLatLonNeededDelegate
        {
            get { return _positionBox.ConfirmationToEditNeeded; }
            set { _positionBox.ConfirmationToEditNeeded = value; }
        }

        public event PositionChangedEventHandler PositionChanged
        {
            add { this._positionBox.PositionEditComplete += value; }
            remove { this._positionBox.PositionEditComplete -= value; }
        }

        /// <summary>
        /// Subscriptions go directly onto the TDs box, so handlers receive the NavTDsBox, not this
        /// dialog, as sender.
        /// </summary>
        public event TDsChangedEventHandler TDsChanged
        {
            add { this._tdsBox.TDsEditComplete += value; }
            remove { this._tdsBox.TDsEditComplete -= value; }
        }

        public GlobePoint Position
        {
            get { return this._positionBox.CurrentPosition; }
            set 
            { 
                this._positionBox.CurrentPosition = value;
            }
        }

        public TDPair TDs
        {
            // Assigning a pair through the setter below also rewrites the box's displayed text
            // immediately.
            get { return this._tdsBox.TDs; }
            set 
            {
                this._tdsBox.TDs = value;
            }
        }

        public bool TDsVisible
        {
            get { return _tdsBox.Visible; }
            set { _tdsBox.Visible = value; }
        }

        public string TDsTitle
        {
            get { return _tdsBox.Title; }
            set { _tdsBox.Title = value; }
        }

        public string PositionTitle
        {
            get { return _positionBox.Title; }
            set { _positionBox.Title = value; }
        }

		protected override void OnResize(EventArgs e)
		{
			base.OnResize (e);
			
			// Each box takes the full width and a tenth of the height. For a 240x300 region both
			// boxes become 240x30, with the position box at the region's top and the TDs box
			// directly beneath it, 30 pixels lower.
			this.SuspendLayout();
            this._positionBox.Size = new Size(this._availableRegion.Width, this._availableRegion.Height/10);
            this._positionBox.Location = new Point(this._availableRegion.Left, this._availableRegion.Top);
            this._tdsBox.Size = new Size(this._availableRegion.Width, this._availableRegion.Height/10);
            this._tdsBox.Location = new Point(this._availableRegion.Left, this._positionBox.Bottom);

			this.ResumeLayout();
		}

        protected override void OnLocationChanged(EventArgs e)
        {
            base.OnLocationChanged(e);
            // The TDs box uses this as the edit form's location when it is not inside a NavTree
            // and the value is not Point.Empty.
            this._positionBox.EditFormLocation = this.Location;
            this._tdsBox.EditFormLocation = this.Location;
        }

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
            // After the base refresh, the dialog's current theme is passed to both boxes.
            base.RefreshTheme ();
            this._positionBox.CurrentTheme = this._currentTheme;
            this._tdsBox.CurrentTheme = this._currentTheme;
        }

		#region Component Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify 
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
            // 
            // NavAppDialogType17
            // 
            this.Name = "NavAppDialogType17";
            this.Text = "NavAppDialogType17";
		}
		#endregion
	}
}
