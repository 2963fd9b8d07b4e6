/*
 * Gives the preferences window its texts, sizes and positions from code. s_Rows is read in order
 * by InitializeControls: a TabPage entry makes that page current and hides its children, and each
 * later row places the named direct children of that page left to right, sizing them by control
 * type. Called without a parent, InitializeControls first fills enum lists, lowers the
 * area-of-interest minimums, takes the preferences snapshot, and sizes the window and its three
 * bottom buttons. FallbackItemText supplies list item texts by control name and index.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace Ralralin.Pref
{
	public partial class PreferencesForm
	{
		/// <summary>
		/// Rows of each page (the form's .resx is lost): "page=title", then rows of controls placed
		/// left to right ("name=text" gives the control its text, "+" skips the labels' column).
		/// The controls of a page not named here are hidden.
		/// </summary>
		private static readonly string[] s_Rows = {
			"ScaleConversionTab=General", "label48=Language;comboBox4", "label47=Help language;comboBoxMappingType",
			"label46=Video size;comboBoxMappingType1", "checkBox18=Preserve the video size ratio",
			"checkBox16=Place along the vertical axis first", "label44=Toolbars position;comboBox2",
			"label49=Default camera photo;textBox9;button6=...", "+;pbColorCodes",
			"tabPage1=Printing", "label2=Printed with each test:", "checkBoxUSB=Information", "checkBoxCAMERALINK=Photo",
			"checkBoxGIGEVISION=Comment", "checkBoxIMAQ=Border",
			"CameraPage=Capture", "tabPage3=General", "checkBox19=Capture with DirectShow", "label50=Number of cameras;numericUpDown1",
			"label51=Default duration (s);floatTextBox1", "button9=Temporary AVI folders...",
			"tabPageGigEVision=Cameras", "label53=Renderer;comboBox5", "label57=Frame rate;frameRateNumericUpDown",
			"checkBox21=Use the highest pixel clock", "label54=Binning;comboBox6",
			"checkBoxSetGigEOffsetAndHeightAndWidth=Area of interest (width, height)", "label56;gigEXoffset_numericUpDown;gigEYoffset_numericUpDown",
			"checkBox20=Image format;comboBox7", "label58=Capture mode;comboBox8", "checkBox23=DV only",
			"checkBoxFixAcquisitionBufferCount=DirectShow preview", "label55=Refresh period (ms);tbAcquisitionFrameRate",
			"button10=Compressors...",
			"tabPage4=GenICam", "label65=Frame rate;gigEfrequencyNumericUpDown", "label60=Binning;comboBox10",
			"checkBox25=Allow cameras of the same model", "checkBox26=Raw sensor data", "checkBox28=Same area of interest for all cameras",
			"checkBox27=Area of interest (width, height)", "label62;numericUpDown2;numericUpDown3;button13=Frame rate calculator...",
			"checkBox30=Image format;comboBox11", "label59=Compression;comboBox9",
			"+;button11=Real-time compressors...;button12=Compressors...", "checkBox24=External trigger",
			"label63=Trigger activation;comboBox12", "label64=Master camera;comboBox13",
			"label61=Display rate (frames/s);integerTextBox1", "checkBox29=OpenMP",
			"tabPage2=Play", "label45=Renderer;comboBoxSettingBendingMode", "checkBoxBendingVisible=Adjust the aspect ratio",
			"checkBoxSettingAutoScaleIsConstant=YUV rendering", "label11=Deinterlacing;comboBox1", "checkBox15=Upper field first",
			"label4=Overlay transparency;trackBarScaleAccuracy", "radioSubToMainScale=Videos play when asked",
			"radioMainToSubScale=Videos play themselves", "label3=Time format;comboBox3",
			"label16=Delay after a time event (ms);tbSettingScaleMagnification",
			"FileFormatsTab=Time events", "label38=Time before (s);floatTextBox2", "label39=Time after (s);floatTextBox3",
			"label66=Waiting time (s);floatTextBox4",
			"BasicsTab=Measures", "lblModuleButtonColor=Colours: pen, text, pie", "label40=Horizontal reference;cbxModuleButtonA",
			"label41=Distance;cbxModuleButtonB;cbxModuleButtonE", "label20=Angle by 3 points;cbxModuleButtonC;cbxModuleButtonF;cbxModuleButtonH",
			"label1=Horizontal/vertical angle;cbxModuleButtonD;cbxModuleButtonG;cbxModuleButtonI",
			"label10=Distance unit;textBoxDefaultSampleReplacementName", "label5=Angle by 3 points unit;textBoxReplacementName",
			"label43=Horizontal/vertical angle unit;textBox3", "label42=Font size;settingSquareSizeNumericUpDown",
			"checkBoxSettingMonitor=Clear the dynamic measures on capture", "checkBox13=Anti-aliasing",
			"HardwareTab=Pressures", "lb_uc_mouse_info=Background colour;uc_mouse_info", "lb_ac_mouse_info=CoP line colour;ac_mouse_info",
			"label24=Pressures folder;textBox8;btnDefaultFilePathChanged=...", "checkBox14=Video frames only",
			"VideoRecordingTab=Video screen", "label67=Size multiple;comboBox14", "label72=Size ratio;comboBox17",
			"label68=Screen mode;comboBox15", "label70=Slow motion factor;floatTextBox5", "checkBox31=Record the screen as AVI stream",
			"checkBox32=External AVI tool;textBox12;button14=...", "label71=Compressor;comboBox16",
			"label69=Export folder;textBox11;button7=...", "button8=Overlay...",
			"tabPage5=Kinematics", "label74=Marker display;comboBox18", "label75=Marker colour;colorSelector1",
			"label76=Stick colour;colorSelector2", "label77=Trajectory duration (s);floatTextBox6",
			"label78=Marker font size;numericUpDown4",
			"tabPage6=Graphs", "label80=Default colour;colorSelector3", "label81=Thickness;numericUpDown5", "checkBox33=Anti-aliasing",
			"label82=Smoothing width;numericUpDown6", "label83=Smoothing degree;numericUpDown7", "label84=Time format;comboBox19",
			"tabPage7=Export", "checkBox34=Insert a header", "checkBox35=Insert a time column", "checkBox39=Insert the time events",
			"checkBox38=Time always starts at 0", "checkBox36=Copy all values", "checkBox37=Skip empty lines",
			"checkBox40=Replace missing values by;textBox14", "label86=Decimal separator;radioButton1=Comma;radioButton2=Point",
			"label87=Precision;numericUpDown8", "label88=Text encoding;comboBox20", "label89=Export folder;textBox13;button15=...",
		};

		/// <summary>
		/// Texts of the list items of InitializeComponent (the form's .resx is lost).
		/// </summary>
		private static string FallbackItemText(string control, int index)
		{
			// Cases that compute the text from the index return at once; cases that fill items go
			// to the bounds check at the end.
			string[] items = null;
			switch (control)
			{
				case "comboBox4":
					// Eight languages, with index 0 the default choice.
					items = new string[] { "Default", "Português", "Português (Brasil)", "English (US)", "Español", "English (Australia)", "Русский", "Deutsch" };
					break;
				case "comboBoxMappingType":
					// Enum.GetNames orders the names by the enum's values, so item indexes follow
					// those values.
					items = Enum.GetNames(typeof(Preferences.HelpLanguage));
					break;
				case "comboBoxMappingType1":
				case "comboBox17":
					// The video size list and the size ratio list share these six entries; index 5
					// is "Maximum".
					items = new string[] { "1/1", "3/4", "1/2", "3/8", "1/4", "Maximum" };
					break;
				case "comboBox9":
					items = Enum.GetNames(typeof(CompressMode));
					break;
				case "comboBox12":
					items = Enum.GetNames(typeof(PelneVex.TriggerActivations));
					break;
				case "comboBox1":
				case "comboBox13":
					// Index 0 gives "None", any other its number, e.g. 2 gives "2".
					return index == 0 ? "None" : index.ToString();
				case "comboBox8":
					// For example index 3 gives "Mode 3".
					return "Mode " + index;
			}
			// An index past the end of the list, or a control name not handled above, gives null.
			return (items != null) && (index < items.Length) ? items[index] : null;
		}

		/// <summary>
		/// Fills the lists of enum values, lets the areas of interest be 0 (the whole sensor: the preferences' default),
		/// keeps the preferences the window opens with (to tell what Apply changes) and gives the controls of
		/// <paramref name="parent"/> (the whole window when null) their texts and places, which the lost .resx held.
		/// </summary>
		private void InitializeControls(Control parent)
		{
			// The lists, minimums, snapshot, window size and buttons are set only when the whole
			// window is being laid out; a call with a parent only places controls.
			if (parent == null)
			{
				string[] renderers = Enum.GetNames(typeof(DraleTix.RendererTypes));
				// The same name array fills both renderer lists, so both show the same entries in
				// the same order.
				captureRendererComboBox.Items.AddRange(renderers);
				playRendererComboBox.Items.AddRange(renderers);
				string[] binnings = Enum.GetNames(typeof(DraleTix.BinningFactor));
				binningFactorComboBox.Items.AddRange(binnings);
				genICamBinningFactorComboBox.Items.AddRange(binnings);
				marker2DDisplayModeComboBox.Items.AddRange(Enum.GetNames(typeof(Preferences.Marker2DDisplayModes)));
				aoiWidthNumericUpDown.Minimum = aoiHeightNumericUpDown.Minimum = 0;
				genICamAoiWidthNumericUpDown.Minimum = genICamAoiHeightNumericUpDown.Minimum = 0;
				StorePreferencesSnapshot();
				ClientSize = new Size(780, 600);
				Text = "Preferences";
				// From (8,8) the 764×548 tab control leaves 8 px on each side of the 780 px width
				// and 44 px below it for the buttons.
				tabControl1.SetBounds(8, 8, 764, 548);
				tabControl1.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
				capture_tabControl.Dock = DockStyle.Fill;
				Button[] buttons = { button3, btnCancel, bUseDefaultModuleButtonColors };
				string[] texts = { "OK", "Cancel", "Apply" };
				for (int i = 0; i < buttons.Length; i++)
				{
					buttons[i].Text = texts[i];
					// With width 780, OK goes at x = 780 - 3×92 = 504, Cancel at 596 and Apply at
					// 688; each is 84 wide, leaving 8 px gaps, and all sit at y = 600 - 36 = 564.
					buttons[i].SetBounds(ClientSize.Width - (3 - i) * 92, ClientSize.Height - 36, 84, 26);
					buttons[i].Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
				}
				// Enter then clicks OK and Escape clicks Cancel.
				AcceptButton = button3;
				CancelButton = btnCancel;
				// From here the search for names covers the whole window.
				parent = this;
			}
			// Until the first TabPage entry, page stays null and every control is skipped.
			Control page = null;
			int top = 0;
			foreach (string row in s_Rows)
			{
				// Each row starts at x = 12; height ends as the tallest control placed in the row.
				int left = 12, height = 0;
				foreach (string item in row.Split(';'))
				{
					if (item == "+")
					{
						// 232 is the column after the 210 px labels: 12 + 210 + 10.
						left = 232;
						continue;
					}
					string[] nameText = item.Split('=');
					// Searches all descendants and uses the first match; a name that isn't found
					// is skipped without error.
					Control[] found = parent.Controls.Find(nameText[0], true);
					if (found.Length == 0)
					{
						continue;
					}
					Control control = found[0];
					if (nameText.Length > 1)
					{
						// Only entries with "=" change the text; a bare name such as label56 keeps
						// its current text.
						control.Text = nameText[1];
					}
					if (control is TabPage)
					{
						// A page row resets top to 12 and hides every child except a nested
						// TabControl, so the Capture page keeps its inner tabs while its own loose
						// controls stay hidden.
						page = control;
						top = 12;
						foreach (Control child in page.Controls)
						{
							child.Visible = child is TabControl;
						}
						continue;
					}
					// Only direct children of the current page are placed; a named control that
					// lies inside another container is left where it was.
					if ((page == null) || (control.Parent != page))
					{
						continue;
					}
					control.Visible = true;
					// Any control after the first in a row starts at x ≥ 232, so the fields line
					// up in one column after the labels.
					if (left > 12)
					{
						left = Math.Max(left, 232);
					}
					control.Location = new Point(left, top);
					// A label opening a row gets a fixed 210×23, which is what makes 232 the field
					// column; labels later in a row size to their text.
					if ((control is Label) && (left == 12))
					{
						control.Size = new Size(210, 23);
					}
					else if ((control is CheckBox) || (control is RadioButton) || (control is Button) || (control is Label))
					{
						control.AutoSize = true;
					}
					else if (control is PictureBox)
					{
						control.Size = new Size(200, 150);
						((PictureBox)control).SizeMode = PictureBoxSizeMode.Zoom;
					}
					else if ((control is NumericUpDown) || (control is TextBoxBase && !(control.Name.StartsWith("text"))))
					{
						control.Width = 80;
					}
					else
					{
						// A TextBox gets 260, a ColorSelector 140, anything else, such as a combo
						// box or track bar, 180.
						control.Width = control is TextBox ? 260 : (control is SAGAControlsLib1.ColorSelector ? 140 : 180);
					}
					// Advancing by the larger of the set and preferred widths, plus 10, keeps a
					// control wider than its set width from overlapping the next one.
					left += Math.Max(control.Width, control.PreferredSize.Width) + 10;
					height = Math.Max(height, control.Height);
				}
				// Rows are 6 px apart, and a row that placed nothing adds only the 6; a page's
				// title row thus moves top from 12 to 18, where its first row goes.
				top += height + 6;
			}
		}
	}
}
