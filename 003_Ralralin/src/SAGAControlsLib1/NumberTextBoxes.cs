using System;
using System.ComponentModel;
using System.Globalization;
using System.Text.RegularExpressions;
using System.Windows.Forms;

namespace SAGAControlsLib1
{
	/// <summary>
	/// A TextBox that only holds a number: a text that cannot begin a number is refused as it is typed
	/// or pasted, and an unfinished one ("-", "1e") falls back to the last number when the box is left.
	/// </summary>
	public abstract class NumberTextBox : TextBox
	{
		readonly Regex numberStart;
		string acceptedText = "0";
		string numberText = "0";

		protected NumberTextBox(IContainer container, string numberStartPattern)
		{
			if (container != null)
				container.Add(this);
			numberStart = new Regex("^" + numberStartPattern + "$");
			Text = numberText;
		}

		/// <summary>true if the text is a whole number of this box's kind</summary>
		protected abstract bool IsNumber(string text);

		/// <summary>the last whole number typed</summary>
		protected string NumberText
		{
			get { return numberText; }
		}

		protected override void OnTextChanged(EventArgs e)
		{
			string text = Text.Trim();
			if (!numberStart.IsMatch(text))
			{
				int caret = Math.Max(0, SelectionStart - (Text.Length - acceptedText.Length));
				Text = acceptedText;
				SelectionStart = Math.Min(caret, acceptedText.Length);
				return;
			}
			acceptedText = Text;
			if (IsNumber(text))
				numberText = text;
			base.OnTextChanged(e);
		}

		protected override void OnValidating(CancelEventArgs e)
		{
			if (!IsNumber(Text.Trim()))
				Text = numberText;
			base.OnValidating(e);
		}
	}

	/// <summary>
	/// TextBox holding a real number
	/// </summary>
	public class FloatTextBox : NumberTextBox
	{
		public FloatTextBox(IContainer container)
			: base(container, @"[-+]?\d*(" + Regex.Escape(CultureInfo.CurrentCulture.NumberFormat.NumberDecimalSeparator) + @"\d*)?([eE][-+]?\d*)?")
		{
		}

		public double Value
		{
			get { return double.Parse(NumberText, NumberStyles.Float, CultureInfo.CurrentCulture); }
			set { Text = value.ToString(CultureInfo.CurrentCulture); }
		}

		protected override bool IsNumber(string text)
		{
			double value;
			return double.TryParse(text, NumberStyles.Float, CultureInfo.CurrentCulture, out value);
		}
	}

	/// <summary>
	/// TextBox holding an integer
	/// </summary>
	public class IntegerTextBox : NumberTextBox
	{
		public IntegerTextBox(IContainer container)
			: base(container, @"[-+]?\d*")
		{
		}

		public int Value
		{
			get { return int.Parse(NumberText, NumberStyles.Integer, CultureInfo.CurrentCulture); }
			set { Text = value.ToString(CultureInfo.CurrentCulture); }
		}

		protected override bool IsNumber(string text)
		{
			int value;
			return int.TryParse(text, NumberStyles.Integer, CultureInfo.CurrentCulture, out value);
		}
	}
}
