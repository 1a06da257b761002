namespace Torrimex.Navsuite.Common.UI
{
	/// <summary>
	/// Keeps the one open modal inline editor, such as a list pop-up or a number keypad.
	/// </summary>
	public class NavEditorSingleton
	{
		private static readonly NavEditorSingleton _Instance = new NavEditorSingleton();
		private INavModalEditor _CurrentEditor;

		public static NavEditorSingleton Instance
		{
			get { return _Instance; }
		}

		/// <summary>
		/// Setting a value closes the editor that was open before, unless it is the same one.
		/// </summary>
		public INavModalEditor CurrentEditor
		{
			get { return _CurrentEditor; }
			set
			{
				INavModalEditor previous = _CurrentEditor;
				_CurrentEditor = null;
				if (previous != null && previous != value)
					previous.CloseEditor();
				_CurrentEditor = value;
			}
		}
	}
}
