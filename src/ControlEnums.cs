/*
 * Defines the enumerations shared by the UI controls: button layout and behaviour, focus movement,
 * menu placement, grid cell alignment and scroll button identities. Every member has an explicit
 * value, so the numbers stay fixed if members are reordered.
 */
using System;
using System.Reflection;

namespace Torrimex.Navsuite.Common.UI
{
	[Obfuscation(Feature = "renaming")]
	public enum ButtonSector
	{
		Null = 0,
		Left = 1,
		Right = 2,
		Top = 3,
		Bottom = 4,
	}

	[Obfuscation(Feature = "renaming")]
	public enum ButtonSize
	{
		Fixed3Lines = 0,
		Fixed2Lines = 1,
		Fixed1Line = 2,
		Sizeable = 3,
	}

	[Obfuscation(Feature = "renaming")]
	public enum ButtonState
	{
		Enabled = 0,
		Disabled = 1,
	}

	[Obfuscation(Feature = "renaming")]
	public enum ButtonType
	{
		Button = 0,
		Toggle = 1,
		Menu = 2,
		Slider = 3,
		UpDown = 4,
	}

	public enum CellAlign
	{
		Left = 0,
		Right = 1,
		Centre = 2,
	}

	[Obfuscation(Feature = "renaming")]
	public enum ChildStatus
	{
		Current = 0,
		NotCurrent = 1,
	}

	[Obfuscation(Feature = "renaming")]
	public enum DisplayModeTypes
	{
		Normal = 0,
		MouseHover = 1,
		MouseDown = 2,
	}

	public enum ElementType
	{
		Text = 0,
		Image = 1,
		Table = 2,
	}

	public enum EnumBoxType
	{
		Unknown = 0,
		Digits = 1,
		DecimalSeparator = 2,
		Sign = 3,
	}

	/// <summary>
	/// Marked as flags with power-of-two values, so directions combine bitwise; for example Up |
	/// Left is 5, and None (0) means no direction.
	/// </summary>
	[Flags]
	public enum FocusRequest
	{
		None = 0,
		Up = 1,
		Down = 2,
		Left = 4,
		Right = 8,
	}

	public enum InitFocus
	{
		Default = 0,
		Restore = 1,
	}

	[Obfuscation(Feature = "renaming")]
	public enum MenuOrientation
	{
		Vertical = 0,
		Horizontal = 1,
	}

	[Obfuscation(Feature = "renaming")]
	public enum MenuPosition
	{
		Null = 0,
		Below = 1,
		Left = 2,
		Right = 3,
		Demo = 4,
	}

	/// <summary>
	/// The dialogs switch on this enum in their scroll button handlers. Its six values line up
	/// numerically with the first six members of NavScrollButtonClicked, which adds Return as 6.
	/// </summary>
	[Obfuscation(Feature = "renaming")]
	public enum NavScrollButton
	{
		Home = 0,
		PageUp = 1,
		Up = 2,
		PageDown = 3,
		Down = 4,
		End = 5,
	}

	[Obfuscation(Feature = "renaming")]
	public enum NavScrollButtonClicked
	{
		Top = 0,
		PageUp = 1,
		LineUp = 2,
		PageDown = 3,
		LineDown = 4,
		End = 5,
		Return = 6,
	}
}
