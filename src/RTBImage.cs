/*
 * Turns an Image into a Rich Text picture group that can be inserted into a NavRichTextEditBox.
 * The image is first drawn into an enhanced metafile. GDI+ converts that metafile to Windows
 * metafile bytes, and each byte is written as two uppercase hex digits. A prefix gives the picture
 * size in hundredths of a millimetre and in twips, taken from the text box's DPI, and a closing
 * brace ends the group. SetImageSize, if used, must come before GetRichText to affect the output.
 */
using System;
using System.IO;
using System.Text;
using System.Windows.Forms;
using System.Drawing;
using System.Drawing.Imaging;
using System.Runtime.InteropServices;

namespace Torrimex.Navsuite.Common.UI
{
	// RichText control content builder
	public class RTBImage
	{
		private Image _Image;

		private enum EmfToWmfBitsFlags
		{
			EmfToWmfBitsFlagsDefault			= 0x00000000,
			EmfToWmfBitsFlagsEmbedEmf			= 0x00000001,
			EmfToWmfBitsFlagsIncludePlaceable	= 0x00000002,
			EmfToWmfBitsFlagsNoXORClip			= 0x00000004
		};

		// Conversion Constants for creating rich text image strings
		private const int           HMM_PER_INCH    = 2540;
		/// <summary>
		/// There are 2540 hundredths of a millimetre and 1440 twips in one inch.
		/// </summary>
		private const int           TWIPS_PER_INCH  = 1440;
		/// <summary>
		/// This is the GDI anisotropic mapping mode, passed to the metafile conversion.
		/// </summary>
		private const int MM_ANISOTROPIC = 8;

		public RTBImage(Image image)
		{
			_Image = image;
		}

		/// <summary>
		/// Only wider images change, and the aspect ratio is kept. Example: an 800 by 600 image
		/// with maxWidth 400 gives a ratio of 0.75 and a new 400 by 300 bitmap. The new height is
		/// truncated toward zero.
		/// </summary>
		public void SetImageSize(int maxWidth)
		{
			if (_Image.Width > maxWidth)
			{
				float imgRatio = (float)_Image.Height / (float)_Image.Width;
				int newHeight = (int)(maxWidth * imgRatio);
				_Image = new Bitmap(_Image, maxWidth, newHeight);
			}
		}


		public string GetRichText(NavRichTextEditBox richTextBox)
		{
			string rtf = string.Empty;
			using (Graphics g = richTextBox.CreateGraphics())
				rtf += GetImagePrefix(_Image, g);
			// GetRtfImage disposes the Graphics it is given through its using block, so it
			// receives a fresh one here.
			rtf += GetRtfImage(_Image, richTextBox.CreateGraphics());
			rtf += "}";

			return rtf;
		}

		[DllImport("gdiplus.dll")]
		private static extern uint GdipEmfToWmfBits(IntPtr _hEmf, uint _bufferSize, byte[] _buffer, 
			int _mappingMode, EmfToWmfBitsFlags _flags);

		[DllImport("gdi32.dll")]
		private static extern bool DeleteEnhMetaFile(IntPtr _hEmf);

		private string GetImagePrefix(Image _image, Graphics g)
		{
			StringBuilder builder = new StringBuilder();

			// Example: a 200-pixel-wide image at 96 DPI gives picw 5292 (200/96 × 2540 = 5291.7,
			// rounded) and picwgoal 3000 (200/96 × 1440).
			int picw = (int)Math.Round((_image.Width / g.DpiX) * HMM_PER_INCH);
			int pich = (int)Math.Round((_image.Height / g.DpiY) * HMM_PER_INCH);
			int picwGoal = (int)Math.Round((_image.Width / g.DpiX) * TWIPS_PER_INCH);
			int pichGoal = (int)Math.Round((_image.Height / g.DpiY) * TWIPS_PER_INCH);

			// The group opens here and the brace appended by GetRichText closes it. The space ends
			// the control words before the hex data starts.
			builder.Append(@"{\pict\wmetafile8");
			builder.Append(@"\picw");
			builder.Append(picw);
			builder.Append(@"\pich");
			builder.Append(pich);
			builder.Append(@"\picwgoal");
			builder.Append(picwGoal);
			builder.Append(@"\pichgoal");
			builder.Append(pichGoal);
			builder.Append(" ");

			return builder.ToString();
		}

		private string GetRtfImage(Image _image, Graphics g)
		{
			StringBuilder builder = null;
			MemoryStream _stream = null;

			Graphics _graphics = null;
			Metafile _metafile = null;

			try
			{
				builder = new StringBuilder();
				_stream = new MemoryStream();

				using (_graphics = g)
				{
					// The device context serves only as the reference for the new metafile
					// recorded into the memory stream, so it is released as soon as the Metafile
					// exists.
					IntPtr _hdc = _graphics.GetHdc();
					_metafile = new Metafile(_stream, _hdc);
					_graphics.ReleaseHdc(_hdc);
				}

				using (_graphics = Graphics.FromImage(_metafile))
				{
					_graphics.DrawImage(_image, new Rectangle(0, 0, _image.Width, _image.Height));
				}   
        
				// Convert the enhanced metafile to WMF bits

				IntPtr _hEmf = _metafile.GetHenhmetafile();
				// The first call, with a null buffer and size 0, returns only the byte count
				// needed. The second call fills a buffer of that size.
				uint bufferSize = GdipEmfToWmfBits(_hEmf, 0, null, MM_ANISOTROPIC, EmfToWmfBitsFlags.EmfToWmfBitsFlagsDefault );
      
				byte[] buffer = new byte[bufferSize];
				GdipEmfToWmfBits(_hEmf, bufferSize, buffer, MM_ANISOTROPIC, EmfToWmfBitsFlags.EmfToWmfBitsFlagsDefault );
				// The handle taken from the metafile is the caller's to delete.
				DeleteEnhMetaFile(_hEmf);
      
				for (int i=0; i < buffer.Length; ++i) 
				{
					// Each byte becomes exactly two uppercase hex digits, so the text is twice as
					// long as the buffer.
					builder.Append(String.Format("{0:X2}", buffer[i]));
				}

				return builder.ToString();
			}
			finally
			{
				if (_graphics != null) _graphics.Dispose();
				if (_metafile != null) _metafile.Dispose();
				if (_stream != null) _stream.Close();
			}
		}
	}
}
