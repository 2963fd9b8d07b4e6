/*
 * Lets the user pick a font, a colour and one of three alignments for an overlay text, and shows a
 * sample label rendered with them. The font and the alignment are fields that ShowSample copies
 * onto the sample whenever either one changes. The colour is the control's own ForeColor, which
 * the sample label inherits. FontName, FontSize and FontStyle each rebuild FontFont with one
 * attribute changed.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace Ralralin.UserControls
{
	/// <summary>
	/// Sets up the font, colour and alignment of a text laid over the video: a sample of the text,
	/// a button opening the font dialog (font and colour) and the alignment. The colour is the
	/// control's ForeColor, so ForeColorChanged tells a new colour.
	/// </summary>
	public class FontSetupUserControl : UserControl
	{
		/// <summary>
		/// The order matches the combo box items, so a selected index maps straight to an
		/// alignment.
		/// </summary>
		static readonly HorizontalAlignment[] alignments = { HorizontalAlignment.Left, HorizontalAlignment.Center, HorizontalAlignment.Right };

		readonly Label sampleLabel = new Label();
		readonly Button fontButton = new Button();
		readonly ComboBox alignmentComboBox = new ComboBox();
		Font fontFont = new Font("Arial", 8F);
		HorizontalAlignment fontHorizontalAlignment = HorizontalAlignment.Left;

		public FontSetupUserControl()
		{
			Size = new Size(200, 52);
			sampleLabel.SetBounds(0, 0, 200, 24);
			sampleLabel.Anchor = AnchorStyles.Left | AnchorStyles.Right | AnchorStyles.Top;
			sampleLabel.Text = "AaBbYyZz 0123";
			fontButton.SetBounds(0, 28, 80, 23);
			fontButton.Text = "Font...";
			// The button and the combo box get system colours so they do not take on the chosen
			// ForeColor, as the sample label does.
			fontButton.ForeColor = SystemColors.ControlText;
			fontButton.Click += FontButton_Click;
			alignmentComboBox.SetBounds(90, 29, 110, 21);
			alignmentComboBox.DropDownStyle = ComboBoxStyle.DropDownList;
			alignmentComboBox.ForeColor = SystemColors.WindowText;
			alignmentComboBox.Items.AddRange(new object[] { "Left", "Center", "Right" });
			alignmentComboBox.SelectedIndexChanged += delegate
			{
				fontHorizontalAlignment = alignments[alignmentComboBox.SelectedIndex];
				ShowSample();
			};
			Controls.AddRange(new Control[] { sampleLabel, fontButton, alignmentComboBox });
			// Selecting index 0 in the combo box, which starts with no selection, raises
			// SelectedIndexChanged. That runs ShowSample, so the sample has its font and alignment
			// from the start.
			FontHorizontalAlignment = fontHorizontalAlignment;
		}

		public Font FontFont
		{
			get { return fontFont; }
			set
			{
				fontFont = value;
				ShowSample();
			}
		}

		public Color FontForeColor
		{
			get { return ForeColor; }
			set { ForeColor = value; }
		}

		public HorizontalAlignment FontHorizontalAlignment
		{
			get { return fontHorizontalAlignment; }
			set { alignmentComboBox.SelectedIndex = Array.IndexOf(alignments, value); }
		}

		public string FontName
		{
			get { return fontFont.Name; }
			set { FontFont = new Font(value, fontFont.Size, fontFont.Style); }
		}

		public int FontSize
		{
			// The size is truncated to whole points: a size of 8.5 reads as 8.
			get { return (int)fontFont.Size; }
			set { FontFont = new Font(fontFont.FontFamily, value, fontFont.Style); }
		}

		public FontStyle FontStyle
		{
			get { return fontFont.Style; }
			set { FontFont = new Font(fontFont.FontFamily, fontFont.Size, value); }
		}

		void ShowSample()
		{
			sampleLabel.Font = fontFont;
			sampleLabel.TextAlign = fontHorizontalAlignment == HorizontalAlignment.Left ? ContentAlignment.MiddleLeft
				: fontHorizontalAlignment == HorizontalAlignment.Center ? ContentAlignment.MiddleCenter : ContentAlignment.MiddleRight;
		}

		void FontButton_Click(object sender, EventArgs e)
		{
			using (FontDialog dialog = new FontDialog())
			{
				dialog.ShowColor = true;
				dialog.Font = fontFont;
				dialog.Color = ForeColor;
				// Cancelling the dialog leaves both the font and the colour as they were.
				if (dialog.ShowDialog(this) != DialogResult.OK)
					return;
				FontFont = dialog.Font;
				ForeColor = dialog.Color;
			}
		}
	}
}
