/*
 * Steps focus up or down a flat array, wrapping at the ends, and stops only on controls that can
 * take focus and whose runtime type is the parent type, the child type, or derived from either.
 * The one-argument constructor uses Control as the child type. Every other request leaves next at
 * current and returns the current control.
 */
using System;
using System.Windows.Forms;

namespace Torrimex.Navsuite.Common.UI
{
	public class FocusPolicyParentChild : IFocusTransferPolicy
	{		
		private Type _ParentType;
		private Type _ChildType;

		public FocusPolicyParentChild (Type parentType, Type childType)
		{
			_ParentType = parentType;
			_ChildType = childType;
		}
		/// <summary>
		/// Any Control-derived IFocusable passes the child-type test, so only CanGetFocus filters
		/// such controls.
		/// </summary>
		public FocusPolicyParentChild (Type parentType) : this(parentType, typeof(Control))
		{
		}
		
		public IFocusable GetFocus (IFocusable[] controls, int current, FocusRequest req)
		{
			if (controls.Length == 0)
			{
				return null;
			}

			// Now use the current one to decide which to return
			int next = current;
			switch (req)
			{
				case FocusRequest.Up:
					do
					{
						--next;
						if (next < 0)
						{
							next = controls.Length - 1;
						}						
					}
					while (next != current && !HasTreeNodeType (controls[next]));

					break;
				case FocusRequest.Down:
					do
					{
						++next;
						if (next >= controls.Length)
						{
							next = 0;
						}								
					}
					while (next != current && !HasTreeNodeType(controls[next]));

					break;
				case FocusRequest.Up | FocusRequest.Down:
					break;
				case FocusRequest.Left:
					break;
				case FocusRequest.Right:
					break;

			}

			return controls[next];
		}

		/// <summary>
		/// Both conditions must hold: CanGetFocus is true, and the type is assignable to either
		/// _ChildType or _ParentType.
		/// </summary>
		private bool HasTreeNodeType (IFocusable f)
		{
			Type c = f.GetType();
			return (f.CanGetFocus &&
				(_ChildType.IsAssignableFrom (c) ||_ParentType.IsAssignableFrom (c)));

		}
	}
}
