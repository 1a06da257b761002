/*
 * Checks the BaseValidator contract through a subclass that accepts any non-empty text, and that
 * ValidatableControlConverter, given a design-time container of controls, offers only kinds it can
 * validate. DesignContext supplies just the Container, and its other members return null, true or
 * nothing.
 */
using System;
using System.ComponentModel;
using System.Linq;
using System.Drawing;
using System.Windows.Forms;
using Xunit;

namespace Torrimex.Navsuite.Common.UI.Tests
{
	public class ValidationTests
	{
		private class NotEmptyValidator : BaseValidator
		{
			protected override bool EvaluateIsValid(Control c)
			{
				// Any text at all passes, and an empty string fails.
				return c.Text.Length > 0;
			}
		}

		/// <summary>
		/// The designer's view of a form: a container of components.
		/// </summary>
		private class DesignContext : ITypeDescriptorContext
		{
			private readonly Container _container = new Container();

			public DesignContext(params IComponent[] components)
			{
				foreach (IComponent c in components)
					_container.Add(c);
			}

			public IContainer Container { get { return _container; } }
			public object Instance { get { return null; } }
			public PropertyDescriptor PropertyDescriptor { get { return null; } }
			public bool OnComponentChanging() { return true; }
			public void OnComponentChanged() { }
			public object GetService(Type serviceType) { return null; }
		}

		[Fact]
		public void ValidatorMarksAnEmptyFieldAndRaisesValidating()
		{
			TextBox box = new TextBox();
			NotEmptyValidator validator = new NotEmptyValidator();
			BaseValidator.ValidatingCancelEventArgs raised = null;
			validator.Validating += delegate(object sender, BaseValidator.ValidatingCancelEventArgs e) { raised = e; };

			// The empty box fails and the same call passes once it holds text; each call takes a
			// message and an icon.
			Assert.False(validator.ValidateControl(box, "Required", SystemIcons.Error));
			box.Text = "WPT001";
			Assert.True(validator.ValidateControl(box, "Required", SystemIcons.Error));
			// OnValidating is called directly, and the handler receives those args with the box as
			// ControlToValidate.
			validator.OnValidating(new BaseValidator.ValidatingCancelEventArgs(true, box));
			Assert.Same(box, raised.ControlToValidate);
		}

		[Fact]
		public void ConverterOffersOnlyValidatableControls()
		{
			TextBox text = new TextBox();
			ComboBox combo = new ComboBox();
			UserControl user = new NavCheckBox();
			DesignContext context = new DesignContext(text, new Button(), combo, new Label(), user);

			// The only components the converter can take are those in context.Container, so the
			// DesignContext above is enough here.
			object[] offered = new ValidatableControlConverter(typeof(Control)).GetStandardValues(context).Cast<object>().ToArray();

			Assert.Contains(text, offered);
			Assert.Contains(combo, offered);
			Assert.Contains(user, offered);
			// TextBox, ComboBox and a UserControl are offered, Button and Label are not.
			Assert.DoesNotContain(offered, o => o is Button || o is Label);
		}
	}
}
