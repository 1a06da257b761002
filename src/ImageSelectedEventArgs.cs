/*
 * Carries the image key and byte color number chosen in an image selection event, through two
 * plain get/set properties.
 */
using System;

namespace Torrimex.Navsuite.Common.UI
{
	public class ImageSelectedEventArgs : System.EventArgs
	{
		private byte _selectedColor;
		private string _selectedImageKey;

		public byte SelectedColor
		{
			get {return _selectedColor;}
			set {_selectedColor = value;}
		}

		public string SelectedImageKey
		{
			get {return _selectedImageKey;}
			set {_selectedImageKey = value;}
		}
	}
}
