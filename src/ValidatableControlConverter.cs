using System;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Windows.Forms;

namespace Torrimex.Navsuite.Common.UI
{
	/// <summary>
	/// Reference converter that only offers text boxes, list boxes,
	/// combo boxes and user controls as values.
	/// </summary>
	public class ValidatableControlConverter : ReferenceConverter
	{
		public ValidatableControlConverter(Type type) : base(type)
		{
		}

		/// <summary>
		/// Only text boxes, list boxes, combo boxes and user controls, including their subclasses,
		/// are offered. Any other value is left out of the list.
		/// </summary>
		protected override bool IsValueAllowed(ITypeDescriptorContext context, object value)
		{
			return (
				(value is TextBox) ||
				(value is ListBox) ||
				(value is ComboBox) ||
				(value is UserControl)
				);
		}
	}
}
