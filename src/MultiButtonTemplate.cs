/*
 * Holds a snapshot of a button's settings in public, mutable fields, so they can be passed around
 * apart from a live MultiButton, for example inside MultiChangedEventArgs. The settings cover
 * state, type, sizes, text placement and colours, children, images, string keys, and slider and
 * up-down values. One constructor copies from an existing MultiButton. Another builds a plain
 * button from caller-supplied domain data, state, text and text position. The third gives a blank,
 * enabled button. Any field a constructor does not assign keeps its C# default: zero, false, null
 * or an empty struct.
 */
using System;
using System.Drawing;
using System.Collections;
using Torrimex.Navsuite.UI;

namespace Torrimex.Navsuite.Common.UI
{
	/// <summary>
	/// A plain data holder with no behaviour beyond its constructors; callers can change any field
	/// at any time after construction.
	/// </summary>
	public class MultiButtonTemplate
	{
        public string			DomainData;
        public ButtonState		State;
		public ButtonType		Type;
        public MenuPosition		ChildrenPosition;
		public Point			ChildrenPositionOffset;
		public Size				ButtonSize;
		public Size				ChildrenButtonSize;
		public string			Text;
        public Point			ButtonTextPosition;
        public Color			ButtonTextEnabledColor;
        public Color			ButtonTextDisabledColor;
		public int				ButtonTextVerticalSpacing;
        /// <summary>
        /// An untyped list. The copy constructor gives it a list separate from the source button's,
        /// while the other two constructors leave it null, so readers must test for null before
        /// iterating.
        /// </summary>
        public ArrayList		Children;
        public Image			NormalBackgroundImage;
        public Image			MouseDownBackgroundImage;
        /// <summary>
        /// Both non-copy constructors start this at -1, a value that no list index can take.
        /// </summary>
        public int				CurrentSelectedChildIndex;
        public string			AdditionalButtonText;
        public Point			AdditionalButtonTextPosition;
        public Font				AdditionalButtonTextFont;
        public Color			AdditionalButtonTextColor;
        public Image			AdditionalImage;
        public Size				AdditionalImageSize;
	    public Point            AdditionalImageTopLeft;
        public Theme			CurrentTheme;
		/// <summary>
		/// The Key fields are plain strings copied from the source or set to String.Empty; this
		/// class never resolves or checks them.
		/// </summary>
		public string			KeyNormalBackgroundImage;
		public string			KeyMouseDownBackgroundImage;
		public string			KeyMouseHoverBackgroundImage;
		public string			KeyInactiveBackgroundImage;
		public string			KeyFontMain;
		public string			KeyFontValue;
		public string			KeyButtonSize;
		public string			KeyTextColorEnabled;		
		public string			KeyTextColorDisabled;		
		public string			KeyAdditionalTextColorEnabled;

		/// <summary>
		/// The slider and up-down fields are filled only by the copy constructor; the other two
		/// constructors leave them at zero, null or false.
		/// </summary>
		public float			SliderValue;
		public int				SliderNumDecimalPlaces; 
		public float			SliderMaximum;
		public float			SliderMinimum; 
		public float			SliderLargeChange; 
		public float			SliderSmallChange; 
		public float			SliderSmallTickFrequency;
		public string			SliderSmallTickSuffix;
		public string			UpDownValue;
		public bool				SliderReverseScale;

        #region Constructors
        /// <summary>
        /// Copies the source button's values field by field. Reference-type values such as images,
        /// fonts and the children's entries end up shared with the source rather than cloned.
        /// </summary>
        public MultiButtonTemplate(MultiButton sourceButton)
		{
			// Take the source button's data

			DomainData				= sourceButton.DomainData;
	        State					= sourceButton.State;
			Type					= sourceButton.Type;
	        ChildrenPosition		= sourceButton.ChildrenPosition;
			ChildrenPositionOffset  = sourceButton.ChildrenPositionOffset;
			// ButtonSize is taken from the button's Size property, not from a property of the same
			// name.
			ButtonSize				= sourceButton.Size;
			ChildrenButtonSize		= sourceButton.ChildrenButtonSize;
			Text					= sourceButton.Text;
	        ButtonTextPosition		= sourceButton.ButtonTextPosition;
	        ButtonTextEnabledColor  = sourceButton.ButtonTextEnabledColor;
			ButtonTextVerticalSpacing = sourceButton.ButtonTextVerticalSpacing;

			// Relies on the MultiButton object to copy it's children's states into a new Array as
			// we can't just shunt them over here as then we may lose the original arraylist
			if (sourceButton.GetChildren() == null)	
			{
				Children = null;
			}
			else
			{
				// Building a new ArrayList from GetChildren() gives a fresh list holding the same
				// entries, so adding or removing entries here leaves the source's list unchanged.
				// GetChildren is called twice, once for the null test and once for the copy.
				Children				=   new ArrayList(sourceButton.GetChildren());
			}

			if (sourceButton.NormalBackgroundImage == null)
			{
				NormalBackgroundImage = null;
			}
			else
			{
				// Image is a reference type, so the template and the source hold the same Image
				// object; disposing it through either one affects both.
				NormalBackgroundImage = sourceButton.NormalBackgroundImage;
			}

			if (sourceButton.MouseDownBackgroundImage == null)
			{
				MouseDownBackgroundImage = null;
			}
			else
			{
				MouseDownBackgroundImage = sourceButton.MouseDownBackgroundImage;
			}

	        CurrentSelectedChildIndex	= sourceButton.CurrentSelectedChildIndex;
	        AdditionalButtonText		= sourceButton.AdditionalButtonText;
	        AdditionalButtonTextPosition  = sourceButton.AdditionalButtonTextPosition;
	        AdditionalButtonTextFont    = sourceButton.AdditionalButtonTextFont;
	        AdditionalButtonTextColor   = sourceButton.AdditionalButtonTextColor;
	        AdditionalImage				= sourceButton.AdditionalImage;
	        AdditionalImageSize			= sourceButton.AdditionalImageSize;
	        AdditionalImageTopLeft		= sourceButton.AdditionalImageTopLeft;
			KeyNormalBackgroundImage	= sourceButton.KeyNormalBackgroundImage;
			KeyMouseDownBackgroundImage = sourceButton.KeyMouseDownBackgroundImage;
			KeyMouseHoverBackgroundImage = sourceButton.KeyMouseHoverBackgroundImage;
			KeyInactiveBackgroundImage	= sourceButton.KeyInactiveBackgroundImage;
			KeyFontMain					= sourceButton.KeyFontMain;
			KeyFontValue				= sourceButton.KeyFontValue;
			KeyButtonSize				= sourceButton.KeyButtonSize;
			KeyTextColorEnabled			= sourceButton.KeyTextColorEnabled;
			KeyTextColorDisabled		= sourceButton.KeyTextColorDisabled;

			SliderValue					= sourceButton.SliderValue;
			SliderNumDecimalPlaces		= sourceButton.SliderNumDecimalPlaces;
			SliderMaximum				= sourceButton.SliderMaximum;
			SliderMinimum				= sourceButton.SliderMinimum;
			SliderLargeChange			= sourceButton.SliderLargeChange;
			SliderSmallChange			= sourceButton.SliderSmallChange;
			SliderSmallTickFrequency	= sourceButton.SliderSmallTickFrequency;
			SliderSmallTickSuffix		= sourceButton.SliderSmallTickSuffix;
			SliderReverseScale			= sourceButton.SliderReverseScale;

			UpDownValue					= sourceButton.UpDownValue;
		}

        /// <summary>
        /// Builds a plain Button-type template with no children, images or sizes. Unlike the
        /// parameterless constructor, it takes the text position from the caller rather than using
        /// (-1,-1).
        /// </summary>
        public MultiButtonTemplate(string pDomainData, ButtonState pState, string pText, Point pButtonTextPosition)
        {
            DomainData					= pDomainData;
            State						= pState;
            Type						= ButtonType.Button;
            ChildrenPosition			= MenuPosition.Null;
            ChildrenPositionOffset		= Point.Empty;
            ButtonSize					= Size.Empty;
            ChildrenButtonSize			= Size.Empty;
            Text						= pText;
            ButtonTextPosition			= pButtonTextPosition;
            ButtonTextEnabledColor		= Color.Empty;
			ButtonTextVerticalSpacing	= 0;
            Children					= null;
            NormalBackgroundImage		= null;
            MouseDownBackgroundImage	= null;
            CurrentSelectedChildIndex	= -1;
            AdditionalButtonText        = String.Empty;
            // The additional-text position starts at (-1,-1), while AdditionalImageTopLeft starts
            // at Point.Empty, which is (0,0), so the two start from different points.
            AdditionalButtonTextPosition= new Point(-1,-1);
            AdditionalButtonTextFont    = null;
            AdditionalButtonTextColor   = Color.Empty;
            AdditionalImage				= null;
            AdditionalImageSize         = Size.Empty;
            AdditionalImageTopLeft		= Point.Empty;
			KeyNormalBackgroundImage	= String.Empty;
			KeyMouseDownBackgroundImage = String.Empty;
			KeyMouseHoverBackgroundImage = String.Empty; 
			KeyInactiveBackgroundImage	= String.Empty; 
			KeyFontMain					= String.Empty;
			KeyFontValue				= String.Empty;
			KeyButtonSize				= String.Empty;
			KeyTextColorEnabled			= String.Empty;		
			KeyTextColorDisabled		= String.Empty;
			KeyAdditionalTextColorEnabled = String.Empty;
        }

        /// <summary>
        /// Gives an enabled Button-type template with empty text. It differs from the four-argument
        /// constructor only in DomainData, State, Text and ButtonTextPosition; every other
        /// assignment is identical.
        /// </summary>
        public MultiButtonTemplate()
        {
            DomainData					= String.Empty;
            State						= ButtonState.Enabled;
            Type						= ButtonType.Button;
            ChildrenPosition			= MenuPosition.Null;
            ChildrenPositionOffset		= Point.Empty;
            ButtonSize					= Size.Empty;
            ChildrenButtonSize			= Size.Empty;
            Text						= String.Empty;
            ButtonTextPosition			= new Point(-1,-1);
            ButtonTextEnabledColor		= Color.Empty;
			ButtonTextVerticalSpacing	= 0;
            Children					= null;
            NormalBackgroundImage		= null;
            MouseDownBackgroundImage	= null;
            CurrentSelectedChildIndex	= -1;
            AdditionalButtonText        = String.Empty;
            AdditionalButtonTextPosition= new Point(-1,-1);
            AdditionalButtonTextFont    = null;
            AdditionalButtonTextColor   = Color.Empty;
            AdditionalImage				= null;
            AdditionalImageSize         = Size.Empty;
            AdditionalImageTopLeft		= Point.Empty;
			KeyNormalBackgroundImage	= String.Empty;
			KeyMouseDownBackgroundImage = String.Empty;
			KeyMouseHoverBackgroundImage = String.Empty; 
			KeyInactiveBackgroundImage	= String.Empty; 
			KeyFontMain					= String.Empty;
			KeyFontValue				= String.Empty;
			KeyButtonSize				= String.Empty;
			KeyTextColorEnabled			= String.Empty;		
			KeyTextColorDisabled		= String.Empty;
			KeyAdditionalTextColorEnabled = String.Empty;
        }
        #endregion
    }
}
