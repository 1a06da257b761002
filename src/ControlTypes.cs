namespace Torrimex.Navsuite.Common.UI
{
	/// <summary>
	/// The closing buttons of a NavUpDown editor.
	/// </summary>
	public enum UpDownButtons
	{
		/// <summary>OK and Cancel; Cancel is the return button.</summary>
		OkCancel = 0,
		/// <summary>A Return button only.</summary>
		Return = 1,
	}

	/// <summary>
	/// The steps of PageEditPagesDialog, in order.
	/// </summary>
	public enum WizardPage
	{
		PageSelector = 0,
		LayoutSelector = 1,
		Editor = 2,
	}

	public delegate void ValueChangedEventHandler(object sender, ValueChangedEventArgs e);

	public delegate void VolumeChangedDelegate(object sender, VolumeChangedEventArgs e);
}
