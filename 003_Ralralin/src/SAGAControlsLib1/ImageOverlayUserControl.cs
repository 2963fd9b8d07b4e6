/*
 * Builds the controls for a picture laid over the video: a list of picture sources, a file name
 * box with a browse button, a list of size ratios and a corner chooser. The two lists map their
 * selected index through static arrays to the enum values, and the Source and SizeRatio setters
 * map back with Array.IndexOf. The file box and browse button are enabled only while the source is
 * userFile.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace SAGAControlsLib1
{
	/// <summary>where the picture laid over the video comes from</summary>
	public enum PictureSource
	{
		none,
		/// <summary>
		/// None has the same value as none, so both select the first item of the source list.
		/// </summary>
		None = none,
		defaultPhoto,
		liveCaptureFrame,
		userFile
	}

	/// <summary>size of the picture laid over the video: full size or divided by 2, 4 ... 32</summary>
	public enum PictureSizeRatio
	{
		full,
		Quarter,
		s2,
		s4,
		s8,
		s16,
		s32
	}

	/// <summary>
	/// Sets up a picture laid over the video: its source, the file when the user gives one, its size and its corner.
	/// </summary>
	public class ImageOverlayUserControl : UserControl
	{
		/// <summary>
		/// sources and sourceTexts, like ratios and ratioTexts, must line up index by index, since
		/// an index selected in one list is read from the other.
		/// </summary>
		static readonly PictureSource[] sources = { PictureSource.none, PictureSource.defaultPhoto, PictureSource.liveCaptureFrame, PictureSource.userFile };
		static readonly string[] sourceTexts = { "No picture", "Default photo", "Live capture frame", "Picture file" };
		static readonly PictureSizeRatio[] ratios = { PictureSizeRatio.full, PictureSizeRatio.s2, PictureSizeRatio.s4, PictureSizeRatio.s8, PictureSizeRatio.s16, PictureSizeRatio.s32 };
		static readonly string[] ratioTexts = { "Full size", "1/2", "1/4", "1/8", "1/16", "1/32" };

		readonly ComboBox sourceComboBox = new ComboBox();
		readonly TextBox fileTextBox = new TextBox();
		readonly Button browseButton = new Button();
		readonly ComboBox ratioComboBox = new ComboBox();
		readonly PositionLRTB_UserControl positionControl = new PositionLRTB_UserControl();
		PictureSource source = PictureSource.none;
		PictureSizeRatio sizeRatio = PictureSizeRatio.full;

		public ImageOverlayUserControl()
		{
			Size = new Size(200, 96);
			sourceComboBox.DropDownStyle = ratioComboBox.DropDownStyle = ComboBoxStyle.DropDownList;
			sourceComboBox.Items.AddRange(sourceTexts);
			ratioComboBox.Items.AddRange(ratioTexts);
			sourceComboBox.SetBounds(0, 0, 200, 21);
			fileTextBox.SetBounds(0, 26, 170, 20);
			browseButton.SetBounds(174, 25, 26, 22);
			browseButton.Text = "...";
			ratioComboBox.SetBounds(0, 54, 80, 21);
			positionControl.Location = new Point(140, 52);
			sourceComboBox.SelectedIndexChanged += delegate
			{
				source = sources[sourceComboBox.SelectedIndex];
				fileTextBox.Enabled = browseButton.Enabled = source == PictureSource.userFile;
			};
			ratioComboBox.SelectedIndexChanged += delegate
			{
				if (ratioComboBox.SelectedIndex >= 0)	// Quarter has no item of its own
					sizeRatio = ratios[ratioComboBox.SelectedIndex];
			};
			browseButton.Click += BrowseButton_Click;
			Controls.AddRange(new Control[] { sourceComboBox, fileTextBox, browseButton, ratioComboBox, positionControl });
			// These run after the handlers are attached, so selecting item 0 for the default none
			// source raises the source handler and disables the file box and browse button.
			Source = source;
			SizeRatio = sizeRatio;
		}

		public PictureSource Source
		{
			get { return source; }
			set
			{
				source = value;
				sourceComboBox.SelectedIndex = Array.IndexOf(sources, value);
			}
		}

		public string FileName
		{
			get { return fileTextBox.Text; }
			set { fileTextBox.Text = value; }
		}

		public PictureSizeRatio SizeRatio
		{
			get { return sizeRatio; }
			set
			{
				sizeRatio = value;
				// For Quarter, IndexOf gives -1, which clears the list selection; the handler
				// ignores -1, so sizeRatio keeps Quarter.
				ratioComboBox.SelectedIndex = Array.IndexOf(ratios, value);
			}
		}

		public Position Position
		{
			get { return positionControl.Position; }
			set { positionControl.Position = value; }
		}

		void BrowseButton_Click(object sender, EventArgs e)
		{
			using (OpenFileDialog dialog = new OpenFileDialog())
			{
				dialog.Filter = "Pictures|*.png;*.jpg;*.jpeg;*.gif;*.bmp;*.tif";
				dialog.FileName = FileName;
				// The dialog opens on the current name, and a cancelled dialog leaves the file
				// name as it was.
				if (dialog.ShowDialog(this) == DialogResult.OK)
					FileName = dialog.FileName;
			}
		}
	}
}
