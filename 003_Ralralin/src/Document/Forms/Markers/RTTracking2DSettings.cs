/*
 * Edits process-wide 2D marker-tracking settings held in static fields and pushes each change
 * straight to the video panels given to the dialog, which are treated as GenICamPanel. Because the
 * settings are static, they outlive any one dialog; LoadSettings and SaveSettings move them to and
 * from XML, and SetBlobsFinderSettings applies them to panels without opening the form. The
 * constructor copies the statics into the controls, reconciles thresholds and subscribes to every
 * panel's EndThresholdAuto; OnClosing copies the controls back and unsubscribes. Auto-threshold
 * results come back per panel and are stored in Thresholds by the panel's position in the list.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Text;
using System.Windows.Forms;
using System.Xml;

namespace Ralralin.Document_Forms.Markers
{
	public class RTTracking2DSettings : Form
	{
		// 2D Tracking settings
		public static bool Tracking2DEnabled = false;
		/// <summary>
		/// One flag per camera, positions 0 to 3; code that indexes it by panel position needs at
		/// most four panels.
		/// </summary>
		public static bool[] CamerasTrackingEnabled = new bool[] { true, true, true, true };
		public static int Nbf = 7;
		public static int MarkerSizeMini = 4;
		public static int MarkerSizeMaxi = 100;
		/// <summary>
		/// Single threshold given to every panel whenever Thresholds does not hold one value per
		/// panel; the spin box caps it at 255.
		/// </summary>
		public static int Threshold = 220;
		/// <summary>
		/// Per-panel thresholds from the auto-threshold run, in the same order as the panel list;
		/// null means Threshold applies to all panels.
		/// </summary>
		public static int[] Thresholds = null;
		public static MarkersDisplayModes MarkersDisplayMode = MarkersDisplayModes.Number;
		public static bool IdentifyMarkersRT = true;
		public static bool TopBottomNumber = true;
		public static bool UseSegmenttoIdentify = true;

		// instances variables
		private List<IVideoPanel> fVideoPanels;
		/// <summary>
		/// Keeps numThreshold_ValueChanged from acting while the constructor loads values, so
		/// loading does not overwrite panel thresholds or discard Thresholds.
		/// </summary>
		private bool fInitializing = true;
		/// <summary>
		/// Counts the panels that have reported since the last auto-threshold request; reset by
		/// btnThresholdAuto_Click.
		/// </summary>
		private int fThresholdAutoPanelsCount;

		// designer variables
		private IContainer components;
		private CheckBox chkEnable;
		private SAGAControlsLib1.IntegerTextBox txbNbf;
		private Label lblNbf;
		private Button btnThresholdAuto;
		private NumericUpDown numThreshold;
		private Label lblThreshold;
		private Label lblMarkerSizeMini;
		private SAGAControlsLib1.IntegerTextBox txbMarkerSizeMini;
		private Label lblMarkerSizeMaxi;
		private SAGAControlsLib1.IntegerTextBox txbMarkerSizeMaxi;
		private Label lblDisplayMode;
		private ComboBox cmbBlobsDisplayMode;
		private Button btnCancel;
		private CheckBox chkIdentifyMarkers;
		private RadioButton chkTopBottomNum;
		private Label lblTopBottom;
		private RadioButton chkTopBottomColors;
		private CheckBox chkUseSegment;
		private GroupBox gbxMarkers;
		private ToolTip toolTip;
		private Label lblThresholds;
		private Label lblThresholdsTitle;
		private CheckBox chkCamera1;
		private CheckBox chkCamera2;
		private CheckBox chkCamera3;
		private CheckBox chkCamera4;

		/// <summary>
		/// Handlers are already wired by InitializeComponent, so most of the assignments below fire
		/// CheckedChanged or SelectedIndexChanged when the value differs from the designer default,
		/// which writes the same value back to the statics and pushes it to the panels.
		/// </summary>
		public RTTracking2DSettings(List<IVideoPanel> videoPanels)
		{
			InitializeComponent();
			Icon = Ralralin.Properties.Resources.acquisition_32;

			fVideoPanels = videoPanels;

			chkEnable.Checked = Tracking2DEnabled;

			chkCamera1.Checked = CamerasTrackingEnabled[0];
			chkCamera2.Checked = CamerasTrackingEnabled[1];
			chkCamera3.Checked = CamerasTrackingEnabled[2];
			chkCamera4.Checked = CamerasTrackingEnabled[3];

			// Camera boxes can only be changed while tracking as a whole is enabled.
			chkCamera1.Enabled = chkCamera2.Enabled = chkCamera3.Enabled = chkCamera4.Enabled = Tracking2DEnabled;

			txbNbf.Value = Nbf;
			txbMarkerSizeMini.Value = MarkerSizeMini;
			txbMarkerSizeMaxi.Value = MarkerSizeMaxi;
			// Items are the enum names in declaration order and SelectedIndex is the enum's
			// integer value, so the enum values must run 0, 1, 2 and so on.
			cmbBlobsDisplayMode.Items.AddRange(Enum.GetNames(typeof(MarkersDisplayModes)));
			cmbBlobsDisplayMode.SelectedIndex = (int) MarkersDisplayMode;

			// fInitializing is still true, so this does not reach the panels; their thresholds
			// come from the clamp below.
			numThreshold.Value = Threshold;

			if (videoPanels != null)
			{
				BlobFinderThresholdClamp(videoPanels);	// to update threshold values in case one of the cameras was deactivated

				// A direct cast, so every panel here must be a GenICamPanel.
				foreach (IVideoPanel videoPanel in videoPanels) 
					((GenICamPanel)videoPanel).EndThresholdAuto += new EventHandler<ThresholdAutoEventArgs>(GenICamPanel_EndThresholdAuto);

				// Lists each panel's threshold as left by the clamp.
				SetThresholdText();
			}

			chkTopBottomNum.Checked = TopBottomNumber;
			chkTopBottomColors.Checked = !TopBottomNumber;
			chkUseSegment.Checked = UseSegmenttoIdentify;
			chkIdentifyMarkers.Checked = IdentifyMarkersRT;

			fInitializing = false;
		}

		/// <summary>
		/// Closing by any route, the Cancel button included, commits the controls to the statics;
		/// most values have already reached the panels as they changed. Threshold and Thresholds
		/// are kept up to date by their own handlers.
		/// </summary>
		protected override void OnClosing(CancelEventArgs e)
		{
			// Save form settings
			Tracking2DEnabled = chkEnable.Checked;
			CamerasTrackingEnabled[0] = chkCamera1.Checked;
			CamerasTrackingEnabled[1] = chkCamera2.Checked;
			CamerasTrackingEnabled[2] = chkCamera3.Checked;
			CamerasTrackingEnabled[3] = chkCamera4.Checked;
			Nbf = txbNbf.Value;
			MarkerSizeMini = txbMarkerSizeMini.Value;
			MarkerSizeMaxi = txbMarkerSizeMaxi.Value;
			MarkersDisplayMode = (MarkersDisplayModes)cmbBlobsDisplayMode.SelectedIndex;
			TopBottomNumber = chkTopBottomNum.Checked;
			UseSegmenttoIdentify = chkUseSegment.Checked;
			IdentifyMarkersRT = chkIdentifyMarkers.Checked;

			// A new delegate for the same target and method compares equal, so this removes the
			// handler added in the constructor.
			if (fVideoPanels != null)
				foreach (IVideoPanel videoPanel in fVideoPanels)
					((GenICamPanel)videoPanel).EndThresholdAuto -= new EventHandler<ThresholdAutoEventArgs>(GenICamPanel_EndThresholdAuto);

			base.OnClosing(e);
		}

		private void btnCancel_Click(object sender, EventArgs e)
		{
			this.Close();
		}

		private void chkEnable_CheckedChanged(object sender, EventArgs e)
		{
			bool enabled = Tracking2DEnabled = chkEnable.Checked;

			gbxMarkers.Enabled = enabled;

			chkCamera1.Enabled = chkCamera2.Enabled = chkCamera3.Enabled = chkCamera4.Enabled = Tracking2DEnabled;

			if (fVideoPanels == null) return;

			// Re-applies every stored camera flag so each panel's finder follows the new master
			// switch.
			for (int i = 0; i < fVideoPanels.Count; i++) CameraTrackingEnabled(i, CamerasTrackingEnabled[i]);
		}

		private void chkCamera1_CheckedChanged(object sender, EventArgs e)
		{
			CameraTrackingEnabled(0, chkCamera1.Checked);
		}

		private void chkCamera2_CheckedChanged(object sender, EventArgs e)
		{
			CameraTrackingEnabled(1, chkCamera2.Checked);
		}

		private void chkCamera3_CheckedChanged(object sender, EventArgs e)
		{
			CameraTrackingEnabled(2, chkCamera3.Checked);
		}

		private void chkCamera4_CheckedChanged(object sender, EventArgs e)
		{
			CameraTrackingEnabled(3, chkCamera4.Checked);
		}

		/// <summary>
		/// Stores the flag even when no panel exists at that position. A panel's finder runs only
		/// when the master switch and its camera flag are both true: master off with camera on
		/// gives false.
		/// </summary>
		private void CameraTrackingEnabled(int cameraIndex, bool enabled)
		{
			CamerasTrackingEnabled[cameraIndex] = enabled; 
			if (fVideoPanels != null && cameraIndex < fVideoPanels.Count)
			{
				GenICamPanel videoPanel = fVideoPanels[cameraIndex] as GenICamPanel;
				if (videoPanel != null) videoPanel.BlobsFinderEnabled = (Tracking2DEnabled && enabled);
			}
		}

		private void chkIdentifyMarkers_CheckedChanged(object sender, EventArgs e)
		{
			// The identification sub-options are usable only while identification is checked.
			lblTopBottom.Enabled = chkTopBottomColors.Enabled = chkTopBottomNum.Enabled 
				= chkUseSegment.Enabled = chkIdentifyMarkers.Checked;
		}

		/// <summary>
		/// Starts an auto-threshold on every panel; results arrive later, one per panel, through
		/// GenICamPanel_EndThresholdAuto, which fills the freshly sized Thresholds array.
		/// </summary>
		private void btnThresholdAuto_Click(object sender, EventArgs e)
		{
			if (fVideoPanels == null) return;

			lblThresholds.Text = "";
			Thresholds = new int[fVideoPanels.Count];
			fThresholdAutoPanelsCount = 0;
			foreach (IVideoPanel videoPanel in fVideoPanels)
				((GenICamPanel)videoPanel).BlobFinderThresholdAuto = true;
		}

		private void GenICamPanel_EndThresholdAuto(object sender, ThresholdAutoEventArgs e)
		{
			// The list position is the slot in Thresholds; if a manual threshold change set
			// Thresholds to null meanwhile, the result is only displayed.
			int panelIndex = fVideoPanels.IndexOf((IVideoPanel)sender);
			fThresholdAutoPanelsCount++;
			if (Thresholds != null) Thresholds[panelIndex] = e.threshold;
			SetThresholdText(sender as GenICamPanel, e.threshold);
		}

		private void SetThresholdText()
		{
			lblThresholds.Text = "";
			foreach (GenICamPanel videoPanel in fVideoPanels) SetThresholdText(videoPanel, videoPanel.BlobFinderThreshold);
		}

		private delegate void DSetThresholdText(GenICamPanel genICamPanel, int threshold);

		/// <summary>
		/// When called from a thread other than the form's, re-enters itself on the UI thread
		/// through Invoke before touching the label. Entries accumulate as camera name, space,
		/// threshold, two spaces; the tool tip repeats the full text.
		/// </summary>
		private void SetThresholdText(GenICamPanel genICamPanel, int threshold)
		{
			if (this.InvokeRequired) {
				DSetThresholdText d = new DSetThresholdText(SetThresholdText);
				this.Invoke(d, new object[] { genICamPanel, threshold });
			} else {
				lblThresholds.Text += genICamPanel.GenICamera.CameraInformation.Name + " " + threshold.ToString() + "  ";
				toolTip.SetToolTip(lblThresholds, lblThresholds.Text);
			}
		}

		/// <summary>
		/// A manual value replaces any per-panel thresholds: every panel gets the same value and
		/// Thresholds is dropped so the clamp and SaveSettings fall back to Threshold.
		/// </summary>
		private void numThreshold_ValueChanged(object sender, EventArgs e)
		{
			if (fInitializing) return;
			Threshold = (int)numThreshold.Value;
			if (fVideoPanels == null) return;
			foreach (IVideoPanel videoPanel in fVideoPanels) ((GenICamPanel)videoPanel).BlobFinderThreshold = Threshold;
			Thresholds = null;
			lblThresholds.Text = "Threshold : " + Threshold.ToString();
			toolTip.SetToolTip(lblThresholds, lblThresholds.Text);
		}

		/// <summary>
		/// Uses Thresholds only when its length equals the panel count. With two panels and two
		/// stored values, panel 0 gets Thresholds[0] and panel 1 gets Thresholds[1]; with three
		/// panels, all get Threshold and Thresholds becomes null. The index moves only when a
		/// GenICamPanel is assigned.
		/// </summary>
		private static void BlobFinderThresholdClamp(List<IVideoPanel> videoPanels)
		{
			int videoPanelsCount = videoPanels.Count;
			int index= 0;
			int thresholdsCount = Thresholds != null ? Thresholds.Length : 0;
			foreach (IVideoPanel videoPanel in videoPanels)
			{
				GenICamPanel gvp = videoPanel as GenICamPanel;
				if (gvp != null) gvp.BlobFinderThreshold = thresholdsCount == videoPanelsCount ? Thresholds[index++] : Threshold;
			}
			if (thresholdsCount != videoPanelsCount) Thresholds = null;
		}

		private void txbMarkerSizeMini_Validated(object sender, EventArgs e)
		{
			// Validated fires after the box loses focus and passes validation, so panels update
			// when editing ends rather than per keystroke.
			MarkerSizeMini = txbMarkerSizeMini.Value;
			if (fVideoPanels == null) return;
			foreach (IVideoPanel videoPanel in fVideoPanels) ((GenICamPanel)videoPanel).BlobFinderSizeMini = (uint)MarkerSizeMini;
		}

		private void txbMarkerSizeMaxi_Validated(object sender, EventArgs e)
		{
			MarkerSizeMaxi = txbMarkerSizeMaxi.Value;
			if (fVideoPanels == null) return;
			foreach (IVideoPanel videoPanel in fVideoPanels) ((GenICamPanel)videoPanel).BlobFinderSizeMaxi = (uint)MarkerSizeMaxi;
		}

		private void cmbBlobsDisplayMode_SelectedIndexChanged(object sender, EventArgs e)
		{
			MarkersDisplayMode = (MarkersDisplayModes)cmbBlobsDisplayMode.SelectedIndex;
			if (fVideoPanels == null) return;
			foreach (IVideoPanel videoPanel in fVideoPanels) ((GenICamPanel)videoPanel).MarkerDisplayMode = MarkersDisplayMode;
		}

		private void txbNbf_Validated(object sender, EventArgs e)
		{
			Nbf = txbNbf.Value;
			if (fVideoPanels == null) return;
			foreach (IVideoPanel videoPanel in fVideoPanels) ((GenICamPanel)videoPanel).BlobsCount = Nbf;
		}

		/// <summary>
		/// Category name passed to the header SaveSettings writes.
		/// </summary>
		public static string XmlSettingsCategoryName
		{
			get { return "2DTracking"; }
		}

		/// <summary>
		/// Expects the reader on the category's start element and reads child elements until the
		/// end element with that same name, leaving the reader on it. Unknown elements are skipped;
		/// settings not present keep their current values.
		/// </summary>
		public static void LoadSettings(XmlReader reader)
		{
			// Any exception is swallowed: values read before it stay, the rest keep their prior
			// values.
			try
			{
				string rootElementName = reader.Name;

				reader.Read();

				while (reader.NodeType != XmlNodeType.EndElement || !reader.Name.Equals(rootElementName))
				{
					if (reader.NodeType == XmlNodeType.Element)
					{
						if (reader.Name.Equals("Tracking2DEnabled"))
						{
							// ReadElementContentAs reads past the element, so this branch needs no
							// extra Read.
							reader.MoveToContent(); Tracking2DEnabled = reader.ReadElementContentAsBoolean();
						}
						else if (reader.Name.Equals("CameraTrackingEnabled"))
						{
							string[,] attributes = XmlUtilities.ReadElementAttributes(reader);
							// Expects exactly two attributes, name then enabled; name is a 1-based
							// camera number, so name 3 sets position 2, and numbers outside 1 to 4
							// are ignored.
							if (attributes.GetLength(0) == 2 && attributes[0, 0].Equals("name") && attributes[1, 0].Equals("enabled"))
							{
								int i = int.Parse(attributes[0, 1]);
								if (i > 0 && i <= CamerasTrackingEnabled.Length) CamerasTrackingEnabled[i-1] = bool.Parse(attributes[1, 1]);
							}
							XmlUtilities.SkipElement(reader);
						}
						else if (reader.Name.Equals("Nbf"))
						{
							reader.MoveToContent(); Nbf = reader.ReadElementContentAsInt();
						}
						else if (reader.Name.Equals("MarkerSizeMini"))
						{
							reader.MoveToContent(); MarkerSizeMini = reader.ReadElementContentAsInt();
						}
						else if (reader.Name.Equals("MarkerSizeMaxi"))
						{
							reader.MoveToContent(); MarkerSizeMaxi = reader.ReadElementContentAsInt();
						}
						else if (reader.Name.Equals("MarkersDisplayMode"))
						{
							// Stored as the enum's integer and cast back with no range check.
							reader.MoveToContent(); MarkersDisplayMode = (MarkersDisplayModes)reader.ReadElementContentAsInt();
						}
						else if (reader.Name.Equals("IdentifyMarkers"))
						{
							reader.MoveToContent(); IdentifyMarkersRT = reader.ReadElementContentAsBoolean();
						}
						else if (reader.Name.Equals("TopBottomNumber"))
						{
							reader.MoveToContent(); TopBottomNumber = reader.ReadElementContentAsBoolean();
						}
						else if (reader.Name.Equals("UseSegmenttoIdentify"))
						{
							reader.MoveToContent(); UseSegmenttoIdentify = reader.ReadElementContentAsBoolean();
						}
						else if (reader.Name.Equals("Threshold"))  // old
						{
							reader.MoveToContent(); Threshold = reader.ReadElementContentAsInt();
						}
						else if (reader.Name.Equals("Thresholds"))	// new
						{
							reader.MoveToContent(); Thresholds = XmlUtilities.ReadElementIntTab(reader);
						}
						else XmlUtilities.SkipElement(reader);
					}
					else reader.Read();
				}
			}
			catch { };
		}

		public static void SaveSettings(XmlWriter writer)
		{
			XmlUtilities.WriteCategorySettingsHeader(writer, XmlSettingsCategoryName);

			XmlUtilities.WriteElement(writer, "Tracking2DEnabled", Tracking2DEnabled);

			// Camera numbers 1 to 4 match the 1-based parsing in LoadSettings.
			XmlUtilities.WriteElement(writer, "CameraTrackingEnabled", new string[,] { { "name", "1" }, { "enabled", CamerasTrackingEnabled[0].ToString() } });
			XmlUtilities.WriteElement(writer, "CameraTrackingEnabled", new string[,] { { "name", "2" }, { "enabled", CamerasTrackingEnabled[1].ToString() } });
			XmlUtilities.WriteElement(writer, "CameraTrackingEnabled", new string[,] { { "name", "3" }, { "enabled", CamerasTrackingEnabled[2].ToString() } });
			XmlUtilities.WriteElement(writer, "CameraTrackingEnabled", new string[,] { { "name", "4" }, { "enabled", CamerasTrackingEnabled[3].ToString() } });

			XmlUtilities.WriteElement(writer, "Nbf", Nbf);

			XmlUtilities.WriteElement(writer, "MarkerSizeMini", MarkerSizeMini);
			XmlUtilities.WriteElement(writer, "MarkerSizeMaxi", MarkerSizeMaxi);

			XmlUtilities.WriteElement(writer, "MarkersDisplayMode", (int)MarkersDisplayMode);

			XmlUtilities.WriteElement(writer, "IdentifyMarkers", IdentifyMarkersRT);
			XmlUtilities.WriteElement(writer, "TopBottomNumber", TopBottomNumber);
			XmlUtilities.WriteElement(writer, "UseSegmenttoIdentify", UseSegmenttoIdentify);

			// Both the single and per-panel thresholds are written; Thresholds may be null.
			XmlUtilities.WriteElement(writer, "Threshold", Threshold);  // old
			XmlUtilities.WriteElement(writer, "Thresholds", Thresholds); // new

			writer.WriteEndElement();
		}

		/// <summary>
		/// Applies the statics to panels without the dialog, such as after LoadSettings. Entries
		/// that are not GenICamPanel are left alone.
		/// </summary>
		public static void SetBlobsFinderSettings(List<IVideoPanel> videoPanels)
		{
			if (videoPanels == null) return;
			
			for (int index = 0; index < videoPanels.Count; index++)
			{
				GenICamPanel popi = videoPanels[index] as GenICamPanel;
				if (popi != null) 
				{
					popi.BlobsFinderEnabled = Tracking2DEnabled && CamerasTrackingEnabled[index];
					popi.BlobFinderSizeMini = (uint)MarkerSizeMini;
					popi.BlobFinderSizeMaxi = (uint)MarkerSizeMaxi;
					popi.MarkerDisplayMode = MarkersDisplayMode;
					popi.BlobsCount = Nbf;
					// threshold is set in clamp after
				}
			}

			BlobFinderThresholdClamp(videoPanels);	// to update threshold values in case one of the cameras was deactivated
		}

		protected override void Dispose(bool disposing)
		{
			if (disposing && components != null) components.Dispose();
			base.Dispose(disposing);
		}

		/// <summary>
		/// Designer values such as threshold 220 and sizes 4 and 100 are overwritten by the
		/// constructor from the statics.
		/// </summary>
		private void InitializeComponent()
		{
			components = new Container();
			ComponentResourceManager resources = new global::Ralralin.ResourcesMgr.FormResources(typeof(RTTracking2DSettings));
			chkEnable = new CheckBox();
			txbNbf = new SAGAControlsLib1.IntegerTextBox(components);
			lblNbf = new Label();
			btnThresholdAuto = new Button();
			numThreshold = new NumericUpDown();
			lblThreshold = new Label();
			lblMarkerSizeMini = new Label();
			txbMarkerSizeMini = new SAGAControlsLib1.IntegerTextBox(components);
			lblMarkerSizeMaxi = new Label();
			txbMarkerSizeMaxi = new SAGAControlsLib1.IntegerTextBox(components);
			lblDisplayMode = new Label();
			cmbBlobsDisplayMode = new ComboBox();
			btnCancel = new Button();
			chkIdentifyMarkers = new CheckBox();
			chkTopBottomNum = new RadioButton();
			lblTopBottom = new Label();
			chkTopBottomColors = new RadioButton();
			chkUseSegment = new CheckBox();
			gbxMarkers = new GroupBox();
			lblThresholds = new Label();
			lblThresholdsTitle = new Label();
			toolTip = new ToolTip(components);
			chkCamera1 = new CheckBox();
			chkCamera2 = new CheckBox();
			chkCamera3 = new CheckBox();
			chkCamera4 = new CheckBox();
			((ISupportInitialize)numThreshold).BeginInit();
			gbxMarkers.SuspendLayout();
			this.SuspendLayout();
			// 
			// chkEnable
			// 
			resources.ApplyResources(chkEnable, "chkEnable");
			chkEnable.Checked = true;
			chkEnable.CheckState = CheckState.Checked;
			chkEnable.Name = "chkEnable";
			chkEnable.UseVisualStyleBackColor = true;
			chkEnable.CheckedChanged += new EventHandler(chkEnable_CheckedChanged);
			// 
			// txbNbf
			// 
			resources.ApplyResources(txbNbf, "txbNbf");
			txbNbf.Name = "txbNbf";
			txbNbf.Value = 0;
			txbNbf.Validated += new EventHandler(txbNbf_Validated);
			// 
			// lblNbf
			// 
			resources.ApplyResources(lblNbf, "lblNbf");
			lblNbf.Name = "lblNbf";
			// 
			// btnThresholdAuto
			// 
			resources.ApplyResources(btnThresholdAuto, "btnThresholdAuto");
			btnThresholdAuto.Name = "btnThresholdAuto";
			toolTip.SetToolTip(btnThresholdAuto, resources.GetString("btnThresholdAuto.ToolTip"));
			btnThresholdAuto.UseVisualStyleBackColor = true;
			btnThresholdAuto.Click += new EventHandler(btnThresholdAuto_Click);
			// 
			// numThreshold
			// 
			resources.ApplyResources(numThreshold, "numThreshold");
			numThreshold.Maximum = new decimal(new int[] { 255, 0, 0, 0 });
			numThreshold.Name = "numThreshold";
			toolTip.SetToolTip(numThreshold, resources.GetString("numThreshold.ToolTip"));
			numThreshold.Value = new decimal(new int[] { 220, 0, 0, 0 });
			numThreshold.ValueChanged += new EventHandler(numThreshold_ValueChanged);
			// 
			// lblThreshold
			// 
			resources.ApplyResources(lblThreshold, "lblThreshold");
			lblThreshold.Name = "lblThreshold";
			// 
			// lblMarkerSizeMini
			// 
			resources.ApplyResources(lblMarkerSizeMini, "lblMarkerSizeMini");
			lblMarkerSizeMini.Name = "lblMarkerSizeMini";
			// 
			// txbMarkerSizeMini
			// 
			txbMarkerSizeMini.AcceptsReturn = true;
			resources.ApplyResources(txbMarkerSizeMini, "txbMarkerSizeMini");
			txbMarkerSizeMini.Name = "txbMarkerSizeMini";
			txbMarkerSizeMini.Value = 4;
			txbMarkerSizeMini.Validated += new EventHandler(txbMarkerSizeMini_Validated);
			// 
			// lblMarkerSizeMaxi
			// 
			resources.ApplyResources(lblMarkerSizeMaxi, "lblMarkerSizeMaxi");
			lblMarkerSizeMaxi.Name = "lblMarkerSizeMaxi";
			// 
			// txbMarkerSizeMaxi
			// 
			txbMarkerSizeMaxi.AcceptsReturn = true;
			resources.ApplyResources(txbMarkerSizeMaxi, "txbMarkerSizeMaxi");
			txbMarkerSizeMaxi.Name = "txbMarkerSizeMaxi";
			txbMarkerSizeMaxi.Value = 100;
			txbMarkerSizeMaxi.Validated += new EventHandler(txbMarkerSizeMaxi_Validated);
			// 
			// lblDisplayMode
			// 
			resources.ApplyResources(lblDisplayMode, "lblDisplayMode");
			lblDisplayMode.Name = "lblDisplayMode";
			// 
			// cmbBlobsDisplayMode
			// 
			cmbBlobsDisplayMode.DropDownStyle = ComboBoxStyle.DropDownList;
			cmbBlobsDisplayMode.FormattingEnabled = true;
			resources.ApplyResources(cmbBlobsDisplayMode, "cmbBlobsDisplayMode");
			cmbBlobsDisplayMode.Name = "cmbBlobsDisplayMode";
			cmbBlobsDisplayMode.SelectedIndexChanged += new EventHandler(cmbBlobsDisplayMode_SelectedIndexChanged);
			// 
			// btnCancel
			// 
			resources.ApplyResources(btnCancel, "btnCancel");
			btnCancel.Name = "btnCancel";
			btnCancel.UseVisualStyleBackColor = true;
			btnCancel.Click += new EventHandler(btnCancel_Click);
			// 
			// chkIdentifyMarkers
			// 
			resources.ApplyResources(chkIdentifyMarkers, "chkIdentifyMarkers");
			chkIdentifyMarkers.Checked = true;
			chkIdentifyMarkers.CheckState = CheckState.Checked;
			chkIdentifyMarkers.Name = "chkIdentifyMarkers";
			chkIdentifyMarkers.UseVisualStyleBackColor = true;
			chkIdentifyMarkers.CheckedChanged += new EventHandler(chkIdentifyMarkers_CheckedChanged);
			// 
			// chkTopBottomNum
			// 
			resources.ApplyResources(chkTopBottomNum, "chkTopBottomNum");
			chkTopBottomNum.Checked = true;
			chkTopBottomNum.Name = "chkTopBottomNum";
			chkTopBottomNum.TabStop = true;
			chkTopBottomNum.UseVisualStyleBackColor = true;
			// 
			// lblTopBottom
			// 
			resources.ApplyResources(lblTopBottom, "lblTopBottom");
			lblTopBottom.Name = "lblTopBottom";
			// 
			// chkTopBottomColors
			// 
			resources.ApplyResources(chkTopBottomColors, "chkTopBottomColors");
			chkTopBottomColors.Name = "chkTopBottomColors";
			chkTopBottomColors.UseVisualStyleBackColor = true;
			// 
			// chkUseSegment
			// 
			resources.ApplyResources(chkUseSegment, "chkUseSegment");
			chkUseSegment.Name = "chkUseSegment";
			chkUseSegment.UseVisualStyleBackColor = true;
			// 
			// gbxMarkers
			// 
			resources.ApplyResources(gbxMarkers, "gbxMarkers");
			gbxMarkers.Controls.Add(lblThresholds);
			gbxMarkers.Controls.Add(lblThresholdsTitle);
			gbxMarkers.Controls.Add(btnThresholdAuto);
			gbxMarkers.Controls.Add(chkUseSegment);
			gbxMarkers.Controls.Add(txbNbf);
			gbxMarkers.Controls.Add(chkTopBottomColors);
			gbxMarkers.Controls.Add(lblNbf);
			gbxMarkers.Controls.Add(lblTopBottom);
			gbxMarkers.Controls.Add(numThreshold);
			gbxMarkers.Controls.Add(chkTopBottomNum);
			gbxMarkers.Controls.Add(lblThreshold);
			gbxMarkers.Controls.Add(chkIdentifyMarkers);
			gbxMarkers.Controls.Add(lblMarkerSizeMini);
			gbxMarkers.Controls.Add(txbMarkerSizeMini);
			gbxMarkers.Controls.Add(cmbBlobsDisplayMode);
			gbxMarkers.Controls.Add(lblMarkerSizeMaxi);
			gbxMarkers.Controls.Add(lblDisplayMode);
			gbxMarkers.Controls.Add(txbMarkerSizeMaxi);
			gbxMarkers.Name = "gbxMarkers";
			gbxMarkers.TabStop = false;
			// 
			// lblThresholds
			// 
			resources.ApplyResources(lblThresholds, "lblThresholds");
			lblThresholds.Name = "lblThresholds";
			// 
			// lblThresholdsTitle
			// 
			resources.ApplyResources(lblThresholdsTitle, "lblThresholdsTitle");
			lblThresholdsTitle.Name = "lblThresholdsTitle";
			// 
			// chkCamera1
			// 
			resources.ApplyResources(chkCamera1, "chkCamera1");
			chkCamera1.Name = "chkCamera1";
			chkCamera1.UseVisualStyleBackColor = true;
			chkCamera1.CheckedChanged += new EventHandler(chkCamera1_CheckedChanged);
			// 
			// chkCamera2
			// 
			resources.ApplyResources(chkCamera2, "chkCamera2");
			chkCamera2.Name = "chkCamera2";
			chkCamera2.UseVisualStyleBackColor = true;
			chkCamera2.CheckedChanged += new EventHandler(chkCamera2_CheckedChanged);
			// 
			// chkCamera3
			// 
			resources.ApplyResources(chkCamera3, "chkCamera3");
			chkCamera3.Name = "chkCamera3";
			chkCamera3.UseVisualStyleBackColor = true;
			chkCamera3.CheckedChanged += new EventHandler(chkCamera3_CheckedChanged);
			// 
			// chkCamera4
			// 
			resources.ApplyResources(chkCamera4, "chkCamera4");
			chkCamera4.Name = "chkCamera4";
			chkCamera4.UseVisualStyleBackColor = true;
			chkCamera4.CheckedChanged += new EventHandler(chkCamera4_CheckedChanged);
			// 
			// RTTracking2DSettings
			// 
			resources.ApplyResources(this, "$this");
			this.AutoScaleMode = AutoScaleMode.Font;
			this.Controls.Add(chkCamera4);
			this.Controls.Add(chkCamera3);
			this.Controls.Add(chkCamera2);
			this.Controls.Add(chkCamera1);
			this.Controls.Add(gbxMarkers);
			this.Controls.Add(btnCancel);
			this.Controls.Add(chkEnable);
			this.FormBorderStyle = FormBorderStyle.FixedSingle;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "RTTracking2DSettings";
			this.ShowInTaskbar = false;
			((ISupportInitialize)numThreshold).EndInit();
			gbxMarkers.ResumeLayout(false);
			gbxMarkers.PerformLayout();
			this.ResumeLayout(false);
			this.PerformLayout();
		}
	}
}
