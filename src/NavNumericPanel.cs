using System.Drawing;
using System.Globalization;
using System.Text;
using System.Windows.Forms;
using Torrimex.Toolkit.LanguageTranslation;

namespace Torrimex.Navsuite.Common.UI
{
	/// <summary>
	/// Keypad number entry: one NavEnumBox per character of the format (e.g. "000.0" or "+00.00"),
	/// holding a decimal that is kept within a range.
	/// </summary>
	public class NavNumericPanel : NavEnumGroup
	{
		private decimal? _min;
		private decimal? _max;
		private readonly string _unit;

		/// <param name="font">font of the digits; it also sets the box size</param>
		/// <param name="number">initial value</param>
		/// <param name="format">one '0' per digit, the decimal separator, and a leading '+' for a sign box</param>
		/// <param name="unit">text drawn after the digits, may be empty</param>
		public NavNumericPanel(Font font, decimal number, string format, string unit)
			: base(CreateControls(format, BoxSize(font)), new NavEnumGroupValidator(ValidateNumber))
		{
			_unit = unit;
			Font = font;
			Size box = BoxSize(font);
			Size = new Size(box.Width * Controls.Count + TextRenderer.MeasureText(unit, font).Width, box.Height);
			Number = number;
		}

		private static Size BoxSize(Font font)
		{
			return new Size(font.Height * 7 / 8, font.Height);
		}

		// While editing, a value may lie between zero and the range, so digits can be typed from
		// the left; Number then returns it clamped into the range.
		private static bool ValidateNumber(NavEnumGroup group)
		{
			NavNumericPanel panel = (NavNumericPanel)group;
			decimal? n = panel.Parse();
			return n.HasValue && !((n > panel._max && n > 0) || (n < panel._min && n < 0));
		}

		private decimal? Parse()
		{
			decimal d;
			return decimal.TryParse(GetContent(), NumberStyles.Number, LT.NumberFmt, out d) ? d : (decimal?)null;
		}

		/// <summary>
		/// The number shown, clamped into the range; null when the boxes hold no number.
		/// Setting null returns the digits to zero.
		/// </summary>
		public decimal? Number
		{
			get
			{
				decimal? n = Parse();
				if (n < _min)
					n = _min;
				if (n > _max)
					n = _max;
				return n;
			}
			set
			{
				if (!value.HasValue)
				{
					Zero();
					return;
				}
				decimal n = value.Value;
				if (n < _min)
					n = _min.Value;
				if (n > _max)
					n = _max.Value;
				StringBuilder pattern = new StringBuilder();
				foreach (NavEnumBox box in Controls)
				{
					if (box.IsDigits)
						pattern.Append('0');
					else if (box.IsDecimalSeparator)
						pattern.Append('.');
				}
				string text = System.Math.Abs(n).ToString(pattern.ToString(), CultureInfo.InvariantCulture);
				if (HasSign)
				{
					Sign = n < 0 ? -1 : 1;
					text = (n < 0 ? "-" : "+") + text;
				}
				ForceContent(text);
				Invalidate();
			}
		}

		/// <summary>
		/// Limits the number to [min, max]; a null bound is open.
		/// </summary>
		public void SetRange(decimal? min, decimal? max)
		{
			_min = min;
			_max = max;
			Number = Number;
		}

		/// <summary>
		/// The first box: the sign box when the format has one.
		/// </summary>
		public NavEnumBox LeftMost
		{
			get { return (NavEnumBox)Controls[0]; }
		}

		/// <summary>
		/// The last digit, where editing starts.
		/// </summary>
		public NavEnumBox RightMost
		{
			get { return (NavEnumBox)Controls[Controls.Count - 1]; }
		}

		protected override void OnPaint(PaintEventArgs e)
		{
			base.OnPaint(e);
			TextRenderer.DrawText(e.Graphics, _unit, Font, new Point(RightMost.Right, 0), ForeColor);
		}
	}
}
