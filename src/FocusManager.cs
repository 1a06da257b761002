using System;
using System.Collections;
using System.Windows.Forms;

namespace Torrimex.Navsuite.Common.UI
{
	/// <summary>
	/// A focusable control that is one focus target: the manager does not collect the focusable
	/// controls inside it.
	/// </summary>
	public interface IFocusableOpaque : IFocusable
	{
	}

	/// <summary>
	/// Holds an ordered set of focusable controls, the current focus and the policy that moves
	/// the focus on a keypad direction.
	/// </summary>
	public class FocusManager
	{
		private ArrayList _Controls = new ArrayList();
		private Stack _Saved = new Stack();
		private IFocusable _Focus;
		private IFocusTransferPolicy _Policy;	// made on first use: FocusPolicy2D reads the open frmMain

		/// <summary>
		/// The manager of the first IHasFocusManager from the control up through its parents; a
		/// NavDialog hands out its provider's manager. Null when there is none.
		/// </summary>
		public static FocusManager FindFocusManager(Control c)
		{
			for (; c != null; c = c.Parent)
			{
				IHasFocusManager provider = c as IHasFocusManager;
				if (provider == null && c is NavDialog)
					provider = ((NavDialog)c).FocusManagerProvider;
				if (provider != null && provider.GetFocusManager() != null)
					return provider.GetFocusManager();
			}
			return null;
		}

		/// <summary>
		/// All focusable descendants of the control, in Controls order. The search goes on
		/// inside a focusable control but not inside an IFocusableOpaque one.
		/// </summary>
		public static IFocusable[] FindFocusableControls(Control root)
		{
			ArrayList found = new ArrayList();
			Collect(root, found);
			return (IFocusable[])found.ToArray(typeof(IFocusable));
		}

		private static void Collect(Control root, ArrayList found)
		{
			foreach (Control c in root.Controls)
			{
				if (c is IFocusable)
					found.Add(c);
				if (!(c is IFocusableOpaque))
					Collect(c, found);
			}
		}

		/// <summary>
		/// Maps the arrow keys to their direction; any other key gives None.
		/// </summary>
		public static FocusRequest ToFocusRequest(Keys key)
		{
			switch (key)
			{
				case Keys.Up:		return FocusRequest.Up;
				case Keys.Down:		return FocusRequest.Down;
				case Keys.Left:		return FocusRequest.Left;
				case Keys.Right:	return FocusRequest.Right;
				default:			return FocusRequest.None;
			}
		}

		/// <summary>
		/// Replaces the set. A focusable item is taken as it is; any other control gives its
		/// focusable descendants. The flag is not used.
		/// </summary>
		public void SetFocusableControls(bool flag, params object[] items)
		{
			_Controls = new ArrayList();
			foreach (object item in items)
			{
				if (item is IFocusable)
					_Controls.Add(item);
				else if (item is Control)
					Collect((Control)item, _Controls);
			}
		}

		public IFocusable[] GetFocusableControls()
		{
			return (IFocusable[])_Controls.ToArray(typeof(IFocusable));
		}

		/// <summary>
		/// Drops the given controls from the set; the focus is left as it is.
		/// </summary>
		public void RemoveControls(ICollection controls)
		{
			foreach (object c in controls)
				_Controls.Remove(c);
		}

		/// <summary>
		/// Saves the set; PopControls brings it back. The focus is not saved.
		/// </summary>
		public void PushControls()
		{
			_Saved.Push(_Controls.Clone());
		}

		public void PopControls()
		{
			if (_Saved.Count > 0)
				_Controls = (ArrayList)_Saved.Pop();
		}

		public void SetPolicy(IFocusTransferPolicy policy)
		{
			_Policy = policy;
		}

		public IFocusable GetFocus()
		{
			return _Focus;
		}

		/// <summary>
		/// Moves the focus to a control of the set that can take it, and returns it; otherwise
		/// returns null and leaves the focus as it is. Null clears the focus.
		/// </summary>
		public IFocusable SetFocus(IFocusable f)
		{
			if (f != null && (!f.CanGetFocus || !_Controls.Contains(f)))
				return null;
			return ForceFocus(f);
		}

		/// <summary>
		/// Moves the focus without checking the control, e.g. before its window is shown.
		/// </summary>
		public IFocusable ForceFocus(IFocusable f)
		{
			IFocusable previous = _Focus;
			_Focus = f;
			if (f == previous)
			{
				if (f != null)
					f.ShowFocus = true;
				return f;
			}
			if (previous != null)
				previous.ShowFocus = false;
			if (f != null)
			{
				f.ShowFocus = true;
				f.ReceiveFocusFrom(previous);
			}
			return f;
		}

		/// <summary>
		/// Focuses the control of the set with the given name; null if there is none or it
		/// cannot take focus.
		/// </summary>
		public IFocusable SetFocusName(string name)
		{
			foreach (IFocusable f in _Controls)
			{
				Control c = f as Control;
				if (c != null && c.Name == name)
					return SetFocus(f);
			}
			return null;
		}

		/// <summary>
		/// One step in the direction: the focused control may consume it, else its FocusLink
		/// names the target, else the policy chooses. Returns the focus, or null for no target.
		/// </summary>
		public IFocusable GoFocus(FocusRequest req)
		{
			IFocusable current = _Focus;
			if (current != null)
			{
				// the control may have moved the focus itself, e.g. a tree row paging its tree
				if (current.HandleFocusRequest(req))
					return _Focus;
				IFocusLinked linked = current as IFocusLinked;
				if (linked != null && linked.FocusLink != null)
				{
					IFocusable target = linked.FocusLink.GetTarget(req);
					if (target != null && SetFocus(target) != null)
						return _Focus;
				}
			}
			IFocusable next = (_Policy ?? (_Policy = new FocusPolicy2D())).GetFocus(GetFocusableControls(), _Controls.IndexOf(current), req);
			if (next == null || next == current)
				return next;
			// receiving the focus may move it on, e.g. a tree row that scrolls its tree
			return SetFocus(next) == null ? null : _Focus;
		}

		/// <summary>
		/// Called when the manager's window is shown: the focus is shown again, and with Default
		/// and no focus yet the first control that can take it is focused.
		/// </summary>
		public void SetActive(InitFocus mode)
		{
			if (_Focus != null)
			{
				_Focus.ShowFocus = true;
				return;
			}
			if (mode == InitFocus.Default)
			{
				foreach (IFocusable f in _Controls)
				{
					if (SetFocus(f) != null)
						return;
				}
			}
		}
	}
}
