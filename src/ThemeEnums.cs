using System;
using System.Reflection;

namespace Torrimex.Navsuite.UI
{
	/// <summary>
	/// Sizes a theme supplies. The names are the keys of the theme file, so they must not be renamed.
	/// </summary>
	[Obfuscation(Feature = "renaming")]
	public enum ThemeSize
	{
		Button,
		ButtonSmall,
		Button_Standard,
		DefaultSoftKeyButtonSize,
		DialogPanel,
		DialogRightMenu,
		DialogSkmPanel,
		EditDialogSmallButtonSize,
		FullClientSize,
		Menu,
		MenuButtonDefault,
		MenuSizeSmall,
		NavigateSubMenuCenter,
		NavigateSubMenuTop,
		OptionsDialog,
		RightMenu,
		RightMenuButtonDefault,
		RightMenuSize,
		RightMenuSliderLabelSizeable,
		RightMenuSliderSizeable,
		ScrollerLabel,
		SoftKeyButton,
		SoftkeyTypeMenuIndicatorHeight,
		StandardButton,
		StandardForm,
	}

	/// <summary>
	/// Locations a theme supplies. ControlPanelButtonN and DialogPanelButtonN are also looked up by
	/// name with Enum.Parse, so every index a menu or panel reaches must exist here.
	/// </summary>
	[Obfuscation(Feature = "renaming")]
	public enum ThemeLocation
	{
		Bottom,
		Button_4,
		Button_9,
		Button_10,
		ControlPanelButton0,
		ControlPanelButton1,
		ControlPanelButton2,
		ControlPanelButton3,
		ControlPanelButton4,
		ControlPanelButton5,
		ControlPanelReturnButton,
		DialogCancelButtonLocation,
		DialogOkButtonLocation,
		DialogPanelButton0,
		DialogPanelButton1,
		DialogPanelButton2,
		DialogPanelButton3,
		DialogPanelButton4,
		DialogPanelButton5,
		EditDialogCancelButtonLocation,
		EditDialogOkButtonLocation,
		NavEditFormToggleFormatButton,
		NavigateMainKeyboardBksp,
		NavigateMainKeyboardClr,
		NavigateZoomIn,
		NavigateZoomOut,
		Print,
		RightButtonYesNoLeft,
		RightButtonYesNoRight,
		RightMenu,
		RightMenuButtonDefault,
		RightMenuButtonReturn,
		SoftButtonC2,
		SoftButtonC3,
		SoftKeyMenuSoftkey1,
		SoftKeyMenuSoftkey2,
		SoftKeyMenuSoftkey3,
		SoftKeyMenuSoftkey5,
		SoftKeyMenuSoftkey6,
	}

	/// <summary>
	/// Single lengths, in pixels, a theme supplies.
	/// </summary>
	[Obfuscation(Feature = "renaming")]
	public enum ThemeDimension
	{
		BorderSize,
		ButtonHeight,
		ButtonSpacer,
		ButtonWidth,
		ContentPadding,
		Gap3,
		MenuBorder,
		MenuButtonSpacer,
		NavDialogScrollButtonWidth,
		OutlineThickness,
		PageBorderSize,
		ScrollButtonHeightWidth,
		ScrollButtonWidth,
		SoftkeyButtonSpacing,
		SpaceMedium,
	}
}
