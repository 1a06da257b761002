using System.Drawing;

namespace Torrimex.Navsuite.Common.UI
{
	/// <summary>
	/// Summary description for Cell.
	/// </summary>
	public class NavGridCell
	{
		/// <summary>
		/// Text, image path and loader key start empty rather than null, and alignment starts Left.
		/// </summary>
		private string _Text 			= string.Empty;
		private int _Width					= 0;
		private string _ImagePath		= string.Empty;		
		/// <summary>
		/// Stays null until set; nothing here loads it from ImagePath or the loader key.
		/// </summary>
		private Image _CellImage			= null;
		private string _CellImageLoaderKey	= string.Empty;
		private CellAlign _cellAlignment	= CellAlign.Left;

		/// <summary>
		/// Words
		/// </summary>
		public string Text
		{
			get {return _Text;}
			set {_Text = value;}
		}

		/// <summary>
		/// Width
		/// </summary>
		public int Width
		{
			get {return _Width;}
			set {_Width = value;}
		}

		/// <summary>
		/// Image Path
		/// </summary>
		public string ImagePath
		{
			get {return _ImagePath;}
			set {_ImagePath = value;}
		}

		/// <summary>
		/// Image verctor
		/// </summary>
		public Image CellImage
		{
			get {return _CellImage;}
			set {_CellImage = value;}
		}

		/// <summary>
		/// Key of ImageLoader
		/// </summary>
		public string CellImageLoaderKey
		{
			get {return _CellImageLoaderKey;}
			set {_CellImageLoaderKey = value;}
		}

		/// <summary>
		/// Cell align
		/// </summary>
		public CellAlign CellAlignment
		{
			get {return _cellAlignment;}
			set {_cellAlignment = value;}
		}
	}
}
