using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using Torrimex.Toolkit.LanguageTranslation;

namespace Torrimex.Navsuite.Common.UI 
{
	 /// <summary>
	 /// Payload for the four channel events; the volume can be rewritten after construction through
	 /// newVolume.
	 /// </summary>
	 public class VolumeChangedEventArgs : EventArgs {
		private int		_newVolume;

	    public	int		newVolume { get {return _newVolume; }	set {_newVolume = value; }}

		public	VolumeChangedEventArgs (int volume) {
			_newVolume = volume;
		}

	}
	
	public class NavVolumeDialog : NavDialog
	{
		private System.ComponentModel.Container components = null;
		
		private	NavSlider		_MusicJukeBoxSlider;
		private	NavSlider		_VideoJukeBoxSlider;
		// Additional sound volume controls.
		private	NavSlider		_DVDSlider;
		private	NavSlider		_CDSlider;
		
		// Additional sound volume values.
		private	int				_MusicVolume;
		/// <summary>
		/// Cached volumes, used only to seed each slider when RefreshTheme first builds it; after
		/// that the slider's Value is what the properties report.
		/// </summary>
		private	int				_VideoVolume;
		private int				_DVDVolume;
		private	int				_CDVolume;
		
		/// <summary>
		/// Backing delegates for the custom event accessors; each stays null until a handler is
		/// added.
		/// </summary>
		private	VolumeChangedDelegate	_MusicVolumeChangedEvents;
		private	VolumeChangedDelegate	_VideoVolumeChangedEvents;
		// Additional sound volume events.
		private	VolumeChangedDelegate	_DVDVolumeChangedEvents;
		private	VolumeChangedDelegate	_CDVolumeChangedEvents;
		
        /// <summary>
        /// Before RefreshTheme runs, the getter returns 0 even though _MusicVolume already holds
        /// the constructor value. The setter always updates the cache, and it updates the slider
        /// only once the slider exists. The other three properties follow the same pattern.
        /// </summary>
        public int MusicVolume {
            get 
			{
				if (_MusicJukeBoxSlider != null)
				{
					return (int)_MusicJukeBoxSlider.Value;
				}
				return 0;
			}
            set 
			{
				if (_MusicJukeBoxSlider != null)
				{
					_MusicJukeBoxSlider.Value = value;
				}
				_MusicVolume = value; 
			}
        }
		
		public int VideoVolume 
		{
			get 
			{
				if (_VideoJukeBoxSlider != null)
				{
					return (int)_VideoJukeBoxSlider.Value;
				}
				return 0;
			}
			set 
			{
				if (_VideoJukeBoxSlider != null)
				{
					_VideoJukeBoxSlider.Value = value;
				}
				_VideoVolume = value; 
			}
		}
		// 音量 ，DVD および CD の追加：
		public int DVDVolume { 
			get 
			{
				if (_DVDSlider != null)
				{
					return (int)_DVDSlider.Value;
				}
				return 0;
			}
			set 
			{
				if (_DVDSlider != null)
				{
					_DVDSlider.Value = value;
				}
				_DVDVolume = value; 
			} 
		}
		
		public int CDVolume 
		{
			get 
			{
				if (_CDSlider != null)
				{
					return (int)_CDSlider.Value;
				}
				return 0;
			}
			set 
			{
				if (_CDSlider != null)
				{
					_CDSlider.Value = value;
				}
				_CDVolume = value; 
			}
		}

		// Events		
		public	event VolumeChangedDelegate MusicJukeBoxVolumeChanged {
			add { _MusicVolumeChangedEvents += value; }
			remove { _MusicVolumeChangedEvents -= value; }
		}
		
		/// <summary>
		/// Invoking with no subscribers is a no-op because of the null check; the sender is always
		/// this dialog.
		/// </summary>
		public virtual void OnMusicVolumeChanged (VolumeChangedEventArgs e) 
		{
			if (_MusicVolumeChangedEvents != null)
			{
				_MusicVolumeChangedEvents (this, e);
			}
		}
		
		public	event VolumeChangedDelegate VideoVolumeChanged
		{
			add { _VideoVolumeChangedEvents += value; }
			remove { _VideoVolumeChangedEvents -= value; }
		}
		
		public virtual void OnVideoVolumeChanged (VolumeChangedEventArgs e) 
		{
			if (_VideoVolumeChangedEvents != null)
			{
				_VideoVolumeChangedEvents (this, e);
			}
		}

		// 音量 .
		public	event VolumeChangedDelegate DVDVolumeChanged
		{
			add { _DVDVolumeChangedEvents += value; }
			remove { _DVDVolumeChangedEvents -= value; }
		}
		
		public virtual void OnDVDVolumeChanged (VolumeChangedEventArgs e) 
		{
			if (_DVDVolumeChangedEvents != null)
			{
				_DVDVolumeChangedEvents (this, e);
			}
		}
		
		public	event VolumeChangedDelegate CDVolumeChanged
		{
			add { _CDVolumeChangedEvents += value; }
			remove { _CDVolumeChangedEvents -= value; }
		}

		public virtual void OnCDVolumeChanged (VolumeChangedEventArgs e) 
		{
			if (_CDVolumeChangedEvents != null)
			{
				_CDVolumeChangedEvents (this, e);
			}
		}
		
		/// <summary>
		/// Only caches the four volumes; no slider exists until RefreshTheme.
		/// </summary>
		public NavVolumeDialog(string key, int musicVolume, int videoVolume, int dvdVolume, int cdVolume) : base(key)
		{
			InitializeComponent();
			_MusicVolume = musicVolume;
			_VideoVolume = videoVolume;
			
			// 音量 ，DVD および CD の追加：
			_DVDVolume = dvdVolume;
			_CDVolume = cdVolume;
		}
		
		/// <summary>
		/// Each slider is built only when its field is null, so later theme refreshes reuse it and
		/// pass _currentTheme to it just once. Focus links and layout are redone on every call.
		/// </summary>
		protected override void RefreshTheme() 
		{
			base.RefreshTheme();

			if (_MusicJukeBoxSlider == null)
			{
				// All four sliders share the same construction arguments except the starting
				// volume and the translated title.
				_MusicJukeBoxSlider = new NavSlider(_MusicVolume, 0, 100, 0, 10, 1, 10, "%", _currentTheme, true, false);

				_MusicJukeBoxSlider.Title					= LT.Get("Music");
				_MusicJukeBoxSlider.ValueChangedSlideMouseUp		+= new ValueChangedEventHandler (_MusicJukeBoxSlider_ValueChangedSlideMouseUp);

                _MusicJukeBoxSlider.CloseOnCrossKey = false;
                _backPanel.Controls.Add (_MusicJukeBoxSlider);
			}
			
			if (_VideoJukeBoxSlider == null)
			{
				_VideoJukeBoxSlider = new NavSlider (_VideoVolume, 0,100,0,10,1,10,"%", _currentTheme, true, false);

				_VideoJukeBoxSlider.Title					= LT.Get("Video");
				_VideoJukeBoxSlider.ValueChangedSlideMouseUp		+= new ValueChangedEventHandler (_VideoJukeBoxSlider_ValueChangedSlideMouseUp);

                _VideoJukeBoxSlider.CloseOnCrossKey = false;
                _backPanel.Controls.Add (_VideoJukeBoxSlider);
			}

			// 音量 DVD スライダ追加 .
			if (_DVDSlider == null)
			{
				_DVDSlider = new NavSlider (_DVDVolume, 0,100,0,10,1,10,"%", _currentTheme, true, false);

				_DVDSlider.Title					= LT.Get("DVD");
				_DVDSlider.ValueChangedSlideMouseUp	+= new ValueChangedEventHandler (_DVDSlider_ValueChangedSlideMouseUp);

                _DVDSlider.CloseOnCrossKey = false;
                _backPanel.Controls.Add (_DVDSlider);
			}
			
			// 音量 CD スライダ追加 .
			if (_CDSlider == null)
			{
				_CDSlider = new NavSlider (_CDVolume, 0,100,0,10,1,10,"%", _currentTheme, true, false);

				_CDSlider.Title						= LT.Get("CD");
				_CDSlider.ValueChangedSlideMouseUp	+= new ValueChangedEventHandler (_CDSlider_ValueChangedSlideMouseUp);

                _CDSlider.CloseOnCrossKey = false;
                _backPanel.Controls.Add (_CDSlider);
			}

			// Builds a vertical-style chain Music, Video, DVD, CD: each slider names its
			// neighbours, and the end sliders get null on their missing side.
			_MusicJukeBoxSlider.FocusLink		= new FocusLink (null, null, null, _VideoJukeBoxSlider);

			_VideoJukeBoxSlider.FocusLink		= new FocusLink (null, null, _MusicJukeBoxSlider, _DVDSlider);
			// 音量 DVD リンク .
			_DVDSlider.FocusLink				= new FocusLink (null, null, _VideoJukeBoxSlider, _CDSlider);
			// 音量 CD リンク .
			_CDSlider.FocusLink					= new FocusLink (null, null, _DVDSlider, null);

			// The first theme resized the dialog before the sliders existed, so they are placed now.
			DialogRegionChanged();
		}

		protected override void DialogRegionChanged() 
		{
			// Layout waits until RefreshTheme has created all four sliders; RefreshTheme then
			// calls it again.
			if (_MusicJukeBoxSlider != null && _VideoJukeBoxSlider != null && _DVDSlider != null && _CDSlider != null)
			{
				int		spacer;
				int		size;
				
				// Four sliders at 20% width each plus four 4% spacers use 96% of the width.
				// Example: with a width of 1000, spacer is 40 and size is 200. Music starts at
				// Left+40, Video at Left+280, DVD at Left+520 and CD at Left+760, which ends at
				// Left+960. The int casts truncate, so a width of 1010 gives a spacer of 40 and a
				// size of 202.
				spacer = (int)(_availableRegion.Width * 0.04f);
                size = (int)(_availableRegion.Width * 0.2f);

                // Batches the eight bound changes into one layout pass.
                SuspendLayout();
				
				// 4 part slider
				_MusicJukeBoxSlider.Location	= new Point (_availableRegion.Left + spacer,									_availableRegion.Top);
                _MusicJukeBoxSlider.Size		= new Size (size, _availableRegion.Height);

				_VideoJukeBoxSlider.Location	= new Point (_MusicJukeBoxSlider.Right + spacer,								_MusicJukeBoxSlider.Top);
				// Each later slider copies Music's size and is positioned from its left
				// neighbour's Right, so this order must be kept.
				_VideoJukeBoxSlider.Size		= _MusicJukeBoxSlider.Size;

				// 音量 DVD スライダのスペーサーに対する位置 .
				_DVDSlider.Location				= new Point (_VideoJukeBoxSlider.Right + spacer,								_VideoJukeBoxSlider.Top);
				_DVDSlider.Size					= _MusicJukeBoxSlider.Size;
				
				// 音量 CD スライダのスペーサーに対する位置 .
				_CDSlider.Location				= new Point (_DVDSlider.Right + spacer,											_DVDSlider.Top);
				_CDSlider.Size          		= _MusicJukeBoxSlider.Size;
				
                ResumeLayout();
            }
		}
		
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
			this.Name = "NavAppDialogVolume";
			this.Text = "NavAppDialogVolume";
		}
		#endregion		
		
		/// <summary>
		/// Reports only when a slide finishes with a mouse-up, so dragging does not raise the event
		/// repeatedly.
		/// </summary>
		private void _MusicJukeBoxSlider_ValueChangedSlideMouseUp (object sender, ValueChangedEventArgs e) 
		{
			OnMusicVolumeChanged (new VolumeChangedEventArgs((int)e.NewValue));
		}
		
		private void _VideoJukeBoxSlider_ValueChangedSlideMouseUp (object sender, ValueChangedEventArgs e) 
		{
			OnVideoVolumeChanged (new VolumeChangedEventArgs((int)e.NewValue));
		}
		
		// 音量 DVD スライダの値が変えるのは場合
		private void _DVDSlider_ValueChangedSlideMouseUp (object sender, ValueChangedEventArgs e) 
		{
			OnDVDVolumeChanged (new VolumeChangedEventArgs((int)e.NewValue));
		}
		
		// 音量 CD スライダの値が変えるのは場合
		private void _CDSlider_ValueChangedSlideMouseUp (object sender, ValueChangedEventArgs e) 
		{
			OnCDVolumeChanged (new VolumeChangedEventArgs((int)e.NewValue));
		}
	}
}
