/*
 * Implements the preferences dialog, which copies values between the static Preferences groups and
 * a set of tab pages. The constructor fills list controls, loads every tab from Preferences and
 * attaches the handlers that must not fire during loading, while m_Loading tells event handlers
 * that loading is still in progress. RegisterAppForm must run before the form closes: it stores
 * the owning application form, subscribes to its frame-rate event and makes this form owned, and
 * OnClosing undoes each of these. The default-image controls share one path, UpdateImagePreview,
 * which keeps the text box, picture box, tooltip and Generalities.defaultImageFile consistent.
 */
using System;
using System.Windows.Forms;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Runtime.CompilerServices;
using Ralralin.Utility_classes;
using Ralralin.Application_Forms.Pref;
using Ralralin.ApCode.Pref;
using SAGAControlsLib1;
using Ralralin.ApCode;
using static Ralralin.Pref.Preferences;

namespace Ralralin.Pref
{
	/// <summary>
	/// Description of Preferences.
	/// </summary>
	public partial class PreferencesForm : Form
	{
		#region Fields
		/// <summary>
		/// Application form set by RegisterAppForm; OnClosing dereferences it, so closing before
		/// registration throws.
		/// </summary>
		private ICameraMixForm m_AppForm;
		/// <summary>
		/// Kept so that OnClosing removes the same delegate instance that RegisterAppForm added.
		/// </summary>
		private EventHandler<FrameRateEventArgs> m_FrameRateEventHandler;
		/// <summary>
		/// True from the start of the constructor until every tab is loaded, so handlers fired by
		/// setting control values can tell loading from user changes.
		/// </summary>
		private bool m_Loading;
		private bool m_DraggingInTextBox;
		/// <summary>
		/// Filled once in the constructor from DraleTix.Utilities.GetVideoCompressors.
		/// </summary>
		private List<string> m_VideoCompressors;
		private static bool s_Initialized;
		private FrameRateCalculator m_FrameRateCalculator;
		private Preferences.GeneralitiesPref m_GeneralitiesPref;
		private Preferences.CapturePref m_CapturePref;
		private Preferences.PlayPref m_PlayPref;
		private Preferences.PressuresPref m_PressuresPref;
		private Preferences.MeasuresPref m_MeasuresPref;
		private Preferences.B3DViewPref m_B3DViewPref;
		private IContainer components;
		private TextBox textBox1;
		private ToolTip defaultImage_toolTip;
		private TextBox textBox2;
		private ColorSelector colorSelector1;
		private Label label1;
		private ColorSelector colorSelector2;
		private TextBox textBox3;
		private Label label2;
		private ColorSelector colorSelector3;
		private ColorSelector colorSelector4;
		private ColorSelector colorSelector5;
		private ColorSelector colorSelector6;
		private ColorSelector colorSelector7;
		private Button button1;
		private ColorSelector colorSelector8;
		private ColorSelector colorSelector9;
		private Label label3;
		private Label label4;
		private TabPage measuresTabPage;
		private Label label5;
		private Label label6;
		private Label label7;
		private Label label8;
		private Label label9;
		private ComboBox comboBox1;
		private TextBox textBox4;
		private CheckBox checkBox1;
		private Label label10;
		private Button button2;
		private Button button3;
		private TabPage pressuresTabPage;
		private ColorSelector colorSelector10;
		private ColorSelector colorSelector11;
		private Label label11;
		private Label label12;
		private CheckBox checkBox2;
		private ComboBox toolStripPosition_comboBox;
		private Label label13;
		private TabPage playTabPage;
		private Label label14;
		private RadioButton radioButton1;
		private RadioButton radioButton2;
		private Label label15;
		private ComboBox sizeMode_comboBox;
		private TabPage printingTabPage;
		private Label label16;
		private CheckBox showHorizonLine_checkBox;
		private CheckBox overlayShowAlongBothAxis_checkBox;
		private CheckBox showPaperSheetContour_checkBox;
		private CheckBox showMillimeterRuler_checkBox;
		private CheckBox PlaceAlongVerticalAxisFirst_checkBox;
		private Label label17;
		private TabPage generalitiesTabPage;
		private ComboBox helpculture_comboBox;
		private PictureBox defaultImageFile_pictureBox;
		private TextBox defaultImageFile_textBox;
		private Button defaultImageFile_button;
		private Label label18;
		private Label label19;
		private ComboBox cultures_comboBox;
		private Button button4;
		private TabControl tabControl1;
		private TabPage capturePage;
		private CheckBox checkBox4;
		private Label label20;
		private FloatTextBox floatTextBox1;
		private Label label21;
		private NumericUpDown numericUpDown1;
		private Label label22;
		private Label label23;
		private ImageList imageList1;
		private TabControl capture_tabControl;
		private TabPage cameraTabPage;
		private TabPage stereoGigETabPage;
		private CheckBox checkBox5;
		private CheckBox checkBox6;
		private Label label24;
		private CheckBox checkBox7;
		private Label label25;
		public NumericUpDown gigEfrequencyNumericUpDown;
		private Label label26;
		private CheckBox checkBox8;
		private ImageList imageList2;
		private Label label27;
		private TrackBar trackBar1;
		private CheckBox showTimeLinesHorizon_checkBox;
		private NumericUpDown numericUpDown2;
		private NumericUpDown numericUpDown3;
		private Label label28;
		private Button button5;
		private TabPage videoScreenTabPage;
		private TextBox textBox5;
		private CheckBox checkBox9;
		private Label label29;
		private ComboBox m_UsualVideoScreenSizes_ComboBox;
		private Label label30;
		private Label label31;
		private ComboBox comboBox5;
		private TabPage kinematicsTabPage;
		private ComboBox m_AxisModeComboBox;
		private Label label32;
		private ColorSelector colorSelector12;
		private Label label33;
		private ColorSelector colorSelector13;
		private Label label34;
		private Label label35;
		private FloatTextBox floatTextBox2;
		private Label label36;
		private CheckBox preserveVideoSizeRatio_checkBox;
		private Label label37;
		private FloatTextBox floatTextBox3;
		private ComboBox timeFormat_comboBox;
		private Label label38;
		private IntegerTextBox integerTextBox1;
		private Label label39;
		private CheckBox checkBox10;
		private IntegerTextBox integerTextBox2;
		private Label label40;
		private CheckBox checkBox11;
		private Label label41;
		private NumericUpDown numericUpDown4;
		private NumericUpDown spaceLinesCount_numericUpDown;
		private CheckBox showSpaceLinesHorizon_checkBox;
		private Label label42;
		public NumericUpDown frameRateNumericUpDown;
		private CheckBox checkBox12;
		private ComboBox comboBox6;
		private Label label43;
		private FloatTextBox floatTextBox4;
		private Label label44;
		private NumericUpDown numericUpDown5;
		private Label label45;
		private Label label46;
		private TabPage timeEventsTabPage;
		private Label label47;
		private FloatTextBox muPerPixel_textBox;
		private FloatTextBox pixelsPerMu_textBox;
		private Label label48;
		private Label label49;
		private FloatTextBox lockingSensitivity_textBox;
		private Label label50;
		private IntegerTextBox integerTextBox3;
		private CheckBox checkBox13;
		private CheckBox checkBox14;
		private TabPage graphsTabPage;
		private NumericUpDown timeLinesCount_numericUpDown;
		private Label label51;
		private ComboBox stereoTimeFormat_comboBox;
		private Label label52;
		private ColorSelector colorSelector14;
		private Label label53;
		private Label label54;
		private NumericUpDown numericUpDown6;
		private Label label55;
		private NumericUpDown numericUpDown7;
		private Label label56;
		private Label label57;
		private ComboBox m_VideoSizeModes_ComboBox;
		private Label label58;
		private Label label59;
		private TextBox textBox6;
		private CheckBox checkBox15;
		private Label label60;
		private ComboBox captureDevice_comboBox;
		private ComboBox cameraDevice_comboBox;
		private Label label61;
		private ComboBox imageCompression_comboBox;
		private ComboBox imageFormat_comboBox;
		private CheckBox checkBox17;
		private TabPage exportTabPage;
		private ComboBox exportTextEncoding_comboBox;
		private Label label62;
		private CheckBox checkBox19;
		private TextBox textBox7;
		private Button button7;
		private Label label63;
		private NumericUpDown numericUpDown8;
		private RadioButton radioButton3;
		private RadioButton radioButton4;
		private CheckBox checkBox20;
		private TextBox textBox8;
		private CheckBox checkBox21;
		private CheckBox checkBox22;
		private CheckBox checkBox23;
		private CheckBox checkBox24;
		private Label label64;
		private Label label65;
		private Button button8;
		private Button button9;
		private Button button10;
		private Button button11;
		private Button button12;
		private Label label66;
		private ComboBox yAxisOrigine_comboBox;
		private CheckBox checkBox25;
		private Label label67;
		private ComboBox xAxisOrigine_comboBox;
		private ComboBox comboBox8;
		private Label label68;
		private CheckBox checkBox26;
		private CheckBox checkBox27;
		private Label label69;
		private NumericUpDown numericUpDown9;
		private NumericUpDown numericUpDown10;
		private Label label70;
		private CheckBox checkBox28;
		private CheckBox checkBox29;
		#endregion Fields

		#region Constructor
		[MethodImplAttribute(MethodImplOptions.NoInlining)]
		public PreferencesForm()
		{
			#region Initializations
			// Set before InitializeComponent so that handlers wired by the designer already see
			// loading in progress.
			m_Loading = true;

			InitializeComponent();
			this.Icon = AppResources.GetApplicationIcon();
			//
			generalitiesTabPage.BackColor = System.Drawing.SystemColors.Control;
			printingTabPage.BackColor = System.Drawing.SystemColors.Control;
			capturePage.BackColor = System.Drawing.SystemColors.Control;
			cameraTabPage.BackColor = System.Drawing.SystemColors.Control;
			stereoGigETabPage.BackColor = System.Drawing.SystemColors.Control;
			b3DViewTabPage.BackColor = System.Drawing.SystemColors.Control;
			playTabPage.BackColor = System.Drawing.SystemColors.Control;
			timeEventsTabPage.BackColor = System.Drawing.SystemColors.Control;
			measuresTabPage.BackColor = System.Drawing.SystemColors.Control;
			pressuresTabPage.BackColor = System.Drawing.SystemColors.Control;
			videoScreenTabPage.BackColor = System.Drawing.SystemColors.Control;
			kinematicsTabPage.BackColor = System.Drawing.SystemColors.Control;
			graphsTabPage.BackColor = System.Drawing.SystemColors.Control;
			exportTabPage.BackColor = System.Drawing.SystemColors.Control;
			//
			defaultImageFile_pictureBox.Image = (Image)AppResources.GetDefaultImage().Clone();
			m_VideoCompressors = DraleTix.Utilities.GetVideoCompressors();
			#endregion Initializations
			#region Capture
			// Both device lists get the enum names in declaration order, so a SelectedIndex
			// matches the enum's position.
			cameraDevice_comboBox.Items.AddRange(Enum.GetNames(typeof(eCaptureDevices)));
			imageFormat_comboBox.Items.AddRange(ImageFormatG.ImageFormatNames);
			captureDevice_comboBox.Items.AddRange(Enum.GetNames(typeof(eCaptureDevices)));
			xAxisOrigine_comboBox.Items.AddRange(Enum.GetNames(typeof(AxisOrigines)));
			yAxisOrigine_comboBox.Items.AddRange(Enum.GetNames(typeof(AxisOrigines)));
			imageCompression_comboBox.Items.AddRange(ImageFormatG.ImageFormatNames);
			#endregion Capture
			#region Play
			timeFormat_comboBox.Items.AddRange(Utilities.GetTimeFormatsStrings());
			stereoTimeFormat_comboBox.Items.AddRange(Utilities.GetTimeFormatsStrings());
			#endregion Play
			#region Generalities
			// Each entry of VideoScreenSizePixelsMultiples becomes one item in the same order, so
			// an item index is an index into that array.
			for (int i = 0; i < Preferences.VideoScreen.VideoScreenSizePixelsMultiples.Length; i++)
			{
				m_UsualVideoScreenSizes_ComboBox.Items.Add(Preferences.VideoScreen.VideoScreenSizePixelsMultiples[i]);
			}
			// Item order is VideoOnly, MainWindow, AllWindows; index 0 means VideoOnly, 1
			// MainWindow and 2 AllWindows.
			m_VideoSizeModes_ComboBox.Items.AddRange(new string[3]{VSToolStripMenuItem.GetMenuItemText(VideoScreenMode.VideoOnly)
						, VSToolStripMenuItem.GetMenuItemText(VideoScreenMode.MainWindow)
						, VSToolStripMenuItem.GetMenuItemText(VideoScreenMode.AllWindows)});
			#endregion Generalities
			#region Kinematics							
			// The list holds every AxisMode name followed by four MarkersDisplayModes names, so an
			// index equal to or above the AxisMode count refers to a marker mode, not an axis
			// mode.
			m_AxisModeComboBox.Items.AddRange(Enum.GetNames(typeof(AxisMode)));
			m_AxisModeComboBox.Items.Add(Enum.GetName(typeof(MarkersDisplayModes), MarkersDisplayModes.Squarre));
			m_AxisModeComboBox.Items.Add(Enum.GetName(typeof(MarkersDisplayModes), MarkersDisplayModes.Circle));
			m_AxisModeComboBox.Items.Add(Enum.GetName(typeof(MarkersDisplayModes), MarkersDisplayModes.FilledSquarre));
			m_AxisModeComboBox.Items.Add(Enum.GetName(typeof(MarkersDisplayModes), MarkersDisplayModes.FilledCircle));

			#endregion Kinematics
			#region Validating
			// Both scale boxes share one validating handler; the locking sensitivity box has its
			// own.
			muPerPixel_textBox.Validating += validateSingleTextBox_validating;
			pixelsPerMu_textBox.Validating += validateSingleTextBox_validating;
			lockingSensitivity_textBox.Validating += lockingSensitivity_textBox_Validating;
			#endregion Validating
			#region Graphs
			// Sets the text encodings names.
			string[] encodings = TextEncoding.Names;
			// add the available text encodings string
			exportTextEncoding_comboBox.Items.AddRange(encodings);
			#endregion Graphs
			// Controls are initialized before loadPreferences so that loading can select items in
			// lists that already exist.
			InitializeControls(null);
			// load the Preferences
			loadPreferences();
			// add the handlers
			defaultImageFile_textBox.Validated += defaultImageFile_textBox_Validated; // not be before loadGeneralityTab()
			// Cleared last, after every tab has its values, so later changes count as user
			// changes.
			m_Loading = false;
		}
		#endregion Constructor

		#region Interface Members
		[MethodImplAttribute(MethodImplOptions.NoInlining)]
		public void ShowPrefCategory(PrefCategories prefCategory)
		{
			// Any category without a case here leaves the currently selected tab unchanged.
			switch (prefCategory)
			{
				case PrefCategories.Generalities:
					tabControl1.SelectedTab = this.generalitiesTabPage;
					break;

				case PrefCategories.Printing:
					tabControl1.SelectedTab = this.printingTabPage;
					break;

				case PrefCategories.Capture:
					tabControl1.SelectedTab = this.capturePage;
					break;

				case PrefCategories.Play:
					tabControl1.SelectedTab = this.playTabPage;
					break;

				case PrefCategories.TimeEvents:
					tabControl1.SelectedTab = this.timeEventsTabPage;
					break;

				case PrefCategories.Measures:
					tabControl1.SelectedTab = this.measuresTabPage;
					break;

				case PrefCategories.Pressures:
					tabControl1.SelectedTab = this.pressuresTabPage;
					break;

				case PrefCategories.VideoScreen:
					tabControl1.SelectedTab = this.videoScreenTabPage;
					break;

				case PrefCategories.Kinematics:
					tabControl1.SelectedTab = this.kinematicsTabPage;
					break;

				case PrefCategories.Graphs:
					tabControl1.SelectedTab = this.graphsTabPage;
					break;

				case PrefCategories.Export:
					tabControl1.SelectedTab = this.exportTabPage;
					break;
			}
		}
		/// <summary>
		/// The argument must be a CameraMixForm and a Form, because it is cast to both; the casts
		/// fail with an exception or a null Owner otherwise.
		/// </summary>
		[MethodImplAttribute(MethodImplOptions.NoInlining)]
		public void RegisterAppForm(ICameraMixForm aCameraMixForm)
		{
			m_AppForm = aCameraMixForm;
			// Frame-rate notifications from the application form go to
			// m_FrameRateCalculator_frameRateChanged until OnClosing removes this handler.
			m_FrameRateEventHandler = new EventHandler<FrameRateEventArgs>(m_FrameRateCalculator_frameRateChanged);
			((CameraMixForm)m_AppForm).FrameRateChangedAdd(m_FrameRateEventHandler);
			// Owning the dialog keeps it above the application form and closes it with that form.
			this.Owner = aCameraMixForm as Form;
			this.Owner.AddOwnedForm(this);
		}

		#endregion Interface Members

		#region Internal stuff
		#region Loading and registering Preferences
		[MethodImplAttribute(MethodImplOptions.NoInlining)]
		private void loadPreferences()
		{
			// Suspending layout lets every tab change its controls without a relayout after each
			// assignment.
			this.SuspendLayout();
			LoadGeneralityTab();
			LoadOutputTab();
			LoadInputTab();
			LoadPlayTab();
			LoadMeasuresTab();
			LoadPressuresTab();
			LoadKineticsTab();
			LoadVideoScreenTab();
			LoadGraphsTab();
			LoadExportTab();
			LoadTimeEventsTab();
			this.ResumeLayout();
		}
		/// <summary>
		/// Writes each tab back into Preferences in the same order as loadPreferences reads them.
		/// </summary>
		[MethodImplAttribute(MethodImplOptions.NoInlining)]
		private void registerPreferences()
		{
			registerGeneralityTab();
			registerOutputTab();
			registerInputTab();
			registerPlayTab();
			registerMeasuresTab();
			registerPressuresTab();
			registerKineticsTab();
			registerVideoScreenTab();
			registerGraphsTab();
			registerExportTab();
			registerTimeEventsTab();
		}
		#endregion Loading and registering Preferences
		#region Common behaviours
		[MethodImplAttribute(MethodImplOptions.NoInlining)]
		protected override void OnClosing(CancelEventArgs e)
		{
			((CameraMixForm)m_AppForm).FrameRateChangedRemove(m_FrameRateEventHandler);

			// the application must not longer known that we exist
			m_AppForm.SetPreferencesForm(null);
			// Requires Owner set by RegisterAppForm; the unsubscription, the reset of the
			// application's reference and the owner removal run before base.OnClosing raises
			// Closing.
			this.Owner.RemoveOwnedForm(this);
			base.OnClosing(e);
		}
		#endregion Common behaviours
		#region Generalities
		[MethodImplAttribute(MethodImplOptions.NoInlining)]
		private void LoadGeneralityTab()
		{
			// Any exception, such as a stored index beyond a list's item count, ends loading of
			// this tab silently and leaves the remaining controls at their designer values.
			try
			{
				// Setting SelectedIndex raises cultures_comboBox_SelectedIndexChanged; m_Loading
				// is still true, so only ChangeCulture runs and no message is shown.
				this.cultures_comboBox.SelectedIndex = Generalities.culture;
				helpculture_comboBox.SelectedIndex = (int)Generalities.helpCulture;

				//to setup a default camera photo
				string filename = Generalities.defaultImageFile;
				// A missing or null file name leaves the preview at the application's default
				// image set in the constructor.
				if ((filename != null) && File.Exists(filename))
					UpdateImagePreview(filename);
				//
				PlaceAlongVerticalAxisFirst_checkBox.Checked = Generalities.PlaceAlongVerticalAxisFirst;
				sizeMode_comboBox.SelectedIndex = (int)Generalities.SizeMode;
				preserveVideoSizeRatio_checkBox.Checked = Generalities.PreserveVideoSizeRatio;
				// Labels come from the ToolStripPosition names in declaration order, each looked
				// up with a prefix, so an item index equals the enum's position.
				ComboBox.ObjectCollection items = toolStripPosition_comboBox.Items;
				string[] names = Enum.GetNames(typeof(ToolStripPosition));
				string[] labels = new string[names.Length];
				for (int i = 0; i < names.Length; i++)
				{
					labels[i] = (Utilities.GetString(CategoryMess.Info, EncryptedStrings.Get(58346) + names[i]));
				}
				items.AddRange(labels);
				// Works only while ToolStripPosition values are 0, 1, 2 and so on in declaration
				// order; a value of 2 selects the third label.
				toolStripPosition_comboBox.SelectedIndex = (int)Generalities.ToolStripsPosition;
			}
			catch { }
			} 
		/// <summary>
		/// Copies the generalities controls into Preferences; nothing is validated.
		/// </summary>
		[MethodImplAttribute(MethodImplOptions.NoInlining)]
		private void registerGeneralityTab()
		{
			// A list with no selection gives -1, which is stored unchanged here and, cast, in the
			// enum-typed settings below.
			Generalities.culture = cultures_comboBox.SelectedIndex;
			Generalities.helpCulture = (HelpLanguage)helpculture_comboBox.SelectedIndex;
			//
			Generalities.defaultImageFile = defaultImageFile_textBox.Text;
			//
			Generalities.PlaceAlongVerticalAxisFirst = PlaceAlongVerticalAxisFirst_checkBox.Checked;
			// The cast assumes SizeRatios values match the item positions of sizeMode_comboBox.
			Generalities.SizeMode = (SizeRatios)sizeMode_comboBox.SelectedIndex;
			Generalities.PreserveVideoSizeRatio = preserveVideoSizeRatio_checkBox.Checked ;
			// Position-to-enum cast, the reverse of the load step; index 1 becomes the
			// ToolStripPosition whose value is 1.
			Generalities.ToolStripsPosition = (ToolStripPosition)toolStripPosition_comboBox.SelectedIndex;
		}
		#region comboBoxes
		[MethodImplAttribute(MethodImplOptions.NoInlining)]
		private void cultures_comboBox_SelectedIndexChanged(object sender, EventArgs e)
		{
			// The message appears only for changes made by the user; the culture change itself is
			// applied in both cases.
			if (!m_Loading)
				Utilities.ShowMessage(EncryptedStrings.Get(22412), EncryptedStrings.Get(58378), MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
			ChangeCulture(cultures_comboBox.SelectedIndex);
		}
		#endregion comboBoxes
		#region defaultImageFile_textBox
		[MethodImplAttribute(MethodImplOptions.NoInlining)]
		private void defaultImageFile_button_Click(object sender, System.EventArgs e)
		{
			// A null result leaves the text box and preview as they are.
			String filename = Utilities.SelectImageFile(this.Handle);

			if (filename != null)
				UpdateImagePreview(filename);
		}
		/// <summary>
		/// Runs when the text box is validated; unreadable non-empty text is put back to the last
		/// stored file name by UpdateImagePreview.
		/// </summary>
		[MethodImplAttribute(MethodImplOptions.NoInlining)]
		private void defaultImageFile_textBox_Validated(object sender, EventArgs e)
		{
			UpdateImagePreview(defaultImageFile_textBox.Text);
		}
		/// <summary>
		/// Displays the image of the given file as the default image.
		/// If the image can not be read and the text is empty, the default photo is taken;
		/// otherwise the text box gets back the last default image file name.
		/// When an image is obtained, it is displayed and the text becomes the default image file name.
		/// </summary>
		/// <param name="txt">the text to decode.</param>
		[MethodImplAttribute(MethodImplOptions.NoInlining)]
		private void UpdateImagePreview(string txt)
		{
			// Three outcomes: readable file, shown and stored; empty or null text, default photo
			// shown and the stored name cleared; unreadable text, the box reverts to the stored
			// name and nothing else changes. An exception from GifWriter.ImageFromFile reaches the
			// caller, and the finally block then finds img null and changes nothing.
			Image img = null;
			try
			{
				img = GifWriter.ImageFromFile(txt);
			// Null means the text did not give an image; the empty and non-empty cases are handled
			// differently below.
			if (img == null)
			{
				if ((txt == null) || (txt.Length == 0))
				{
					// take the default image
					Generalities.defaultImageFile = txt;
					// With txt empty, the default photo is displayed and txt is written as the
					// file name, so the box ends up empty.
					img = Generalities.GetDefaultPhoto();
				}
				else
					// the image could not be fetched: 
					// showing the last image file name used 
					defaultImageFile_textBox.Text = Generalities.defaultImageFile;
			}
			}
			finally
			{
				// Runs whether or not an exception occurred, but changes the controls only when an
				// image was obtained.
				if (img != null)
				{
					defaultImageFile_pictureBox.Image = img;
					// The text box and Generalities.defaultImageFile take the same text, keeping
					// the preview, box and stored setting in step.
					Generalities.defaultImageFile = defaultImageFile_textBox.Text = txt;
					defaultImage_toolTip.SetToolTip(defaultImageFile_textBox, txt);
				}
			}
		}
		#region drag n drop
		/// <summary>
		/// Clears the flag first, then sets it only when the dropped data has the requested format
		/// and its first entry names an existing file; an empty list leaves it false.
		/// </summary>
		[MethodImplAttribute(MethodImplOptions.NoInlining)]
		private void defaultImageFile_textBox_DragDrop(object sender, DragEventArgs e)
		{
			m_DraggingInTextBox = false;
			if (e.Data.GetDataPresent(EncryptedStrings.Get(6618)))
			{
				string[] fileNames = (string[])e.Data.GetData(EncryptedStrings.Get(6618));
				// The length check comes first so that an empty file list is never indexed.
				if ((fileNames.Length > 0) && File.Exists(fileNames[0]))
				{
					m_DraggingInTextBox = true;
				}
			}
		}
		#endregion drag n drop
		#endregion defaultImageFile_textBox
		#endregion Generalities
		#endregion Internal stuff
	}
}
