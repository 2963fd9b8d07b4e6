/*
 * Lets the user calibrate a projector for one video of a document by pairing 3D target coordinates
 * with the image points clicked on that video's panel. The user picks the video, a method and a
 * named target model. Method index 0 is DLT and needs at least 6 points; any other index needs at
 * least 4. Models and the last selected model name are static, so every form instance shares them,
 * and LoadSettings and SaveSettings move them to and from XML. Calibration raises
 * ProjectorCalibrated, and the form's own handler attaches a successful projector to the video's
 * document.
 */
using NR4B;
using SAGAControlsLib1;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using System.Xml;

namespace Ralralin.Document_Forms.ViewForms
{
	public class ProjectorCalibForm : Form
	{
		/// <summary>
		/// Indexed by zero-based video number and sized to the document's video count on the first
		/// Init; slots may stay null, which OnClosing checks.
		/// </summary>
		private IVideoPanel[] videoPanels;

		public event ProjectorCalibEventHandler ProjectorCalibrated;

		/// <summary>
		/// Shared by all instances and kept after the form closes. ccmbModel.Items is filled in the
		/// same order, so one index addresses both.
		/// </summary>
		private static List<ProjectorCalibModel> projectorCalibModels = new List<ProjectorCalibModel>();

		/// <summary>
		/// Zero-based index of the selected video; nudVideoNumber shows it one-based.
		/// </summary>
		private int nuVideo;

		/// <summary>
		/// Index into both ccmbModel.Items and projectorCalibModels; -1 after the last model is
		/// removed.
		/// </summary>
		private int currentItemIndex;

		private ProjectorCalibModel currentItem;

		/// <summary>
		/// InitializeComponent sets nudNbTargets.Value before any model exists, and
		/// NudNbTargets_ValueChanged would dereference a null currentItem without this guard.
		/// </summary>
		private bool isInitializing = true;

		/// <summary>
		/// Name of the model shown when a form last closed; Initialize selects it again and
		/// SaveSettings persists it.
		/// </summary>
		private static string previousModelName = null;

		private IContainer components;

		private Label label1;

		private Label label2;

		private ComboBox cmbcMethod;

		private NumericUpDown nudVideoNumber;

		private ComboBox ccmbModel;

		private Label label3;

		private Button btnRemoveModel;

		private Label label4;

		private NumericUpDown nudNbTargets;

		private FloatTextBox ftbTargetDistToCamera;

		private Label label5;

		private DataGridView dgvTargets;

		private DataGridViewTextBoxColumn dataGridViewTextBoxColumn1;

		private DataGridViewTextBoxColumn dataGridViewTextBoxColumn2;

		private DataGridViewTextBoxColumn dataGridViewTextBoxColumn3;

		private Button btnResetCalib;

		private Button btnCalibrateProjector;

		private Button btnClose;

		private Label label6;

		private Label label7;

		private ToolTip toolTip1;

		private Button btnAddModel;

		private Label label8;

		private DataGridViewTextBoxColumn dataGridViewTextBoxColumn4;

		private DataGridViewTextBoxColumn dataGridViewTextBoxColumn5;

		private DataGridViewTextBoxColumn dataGridViewTextBoxColumn6;

		private FloatTextBox ftbFocalDist;

		/// <summary>
		/// Reuses the form stored on the panel and switches it to the given video; otherwise
		/// creates one, registers it on the panel and makes it owned by the panel's window.
		/// </summary>
		public static void ShowProjectorCalibForm(int nuVideo, IVideoPanel videoPanel)
		{
			ProjectorCalibForm form = videoPanel.ProjectorCalibrationForm;
			if (form == null)
			{
				form = new ProjectorCalibForm(nuVideo, videoPanel);
				videoPanel.ProjectorCalibrationForm = form;
				videoPanel.FindForm().AddOwnedForm(form);
				form.Show();
			}
			else
			{
				form.Init(nuVideo, videoPanel);
				form.BringToFront();
			}
		}

		/// <summary>
		/// One form is created for video 0 and stored on every panel, so any of them finds it; an
		/// existing form is only brought to front, keeping its selected video.
		/// </summary>
		public static void ShowProjectorCalibForm(Form videoForm, List<IVideoPanel> videoPanels)
		{
			ProjectorCalibForm form = videoPanels[0].ProjectorCalibrationForm;
			if (form == null)
			{
				form = new ProjectorCalibForm(0, videoPanels[0]);
				foreach (IVideoPanel videoPanel in videoPanels)
				{
					videoPanel.ProjectorCalibrationForm = form;
				}
				videoForm.AddOwnedForm(form);
				form.Show();
			}
			else
			{
				form.BringToFront();
			}
		}

		/// <summary>
		/// Init needs the controls from InitializeComponent, and Initialize picks the model;
		/// isInitializing is cleared only afterwards so target-count changes start resizing the
		/// model.
		/// </summary>
		public ProjectorCalibForm(int nuVideo, IVideoPanel videoPanel)
		{
			InitializeComponent();
			Icon = Icons.GetIcon(50);
			Init(nuVideo, videoPanel);
			Initialize();
			isInitializing = false;
			ProjectorCalibrated += OnProjectorCalibrated;
		}

		/// <summary>
		/// le projecteur calibré est attaché au document de la vidéo, qui le dessine et l'enregistre
		/// </summary>
		private void OnProjectorCalibrated(object sender, ProjectorCalibEventArgs e)
		{
			// A null or unsuccessful projector only plays a warning; nothing is attached and the
			// label is left unchanged.
			if (e.Projector == null || !e.Projector.Succeeded)
			{
				Utilities.PlaySound(kSound.Warning);
				return;
			}
			IVideoPanel videoPanel = videoPanels[e.NuVideo];
			videoPanel.Document.SetVideoProjector(e.NuVideo, e.Projector);
			label7.Text = videoPanel.CalibImagePoints.Count.ToString() + " points, RMS error " + e.Projector.RmsError.ToString("0.00") + " pixels";
			(videoPanel as Control)?.Invalidate();
		}

		private IVideoPanel CurrentVideoPanel
		{
			get { return videoPanels[nuVideo]; }
		}

		/// <summary>
		/// The first call builds the panel array from the video form's panels; later calls only
		/// replace one slot. UpdateDataMapping is called explicitly because setting an unchanged
		/// Value raises no ValueChanged.
		/// </summary>
		private void Init(int nuVideo, IVideoPanel videoPanel)
		{
			this.nuVideo = nuVideo;
			if (videoPanels == null)
			{
				nudVideoNumber.Maximum = videoPanel.Document.NbVideo;
				videoPanels = new IVideoPanel[((int)nudVideoNumber.Maximum)];
				for (int i = 0; i < videoPanel.VideoForm.VideoPanels.Count; i++)
				{
					videoPanels[i] = videoPanel.VideoForm.VideoPanels[i];
				}
			}
			videoPanels[nuVideo] = videoPanel;
			nudVideoNumber.Value = nuVideo + 1;
			UpdateDataMapping();
		}

		/// <summary>
		/// Any exception here is swallowed and leaves the rest of the setup undone. The minimum is
		/// set before the value because a NumericUpDown value must lie within its range.
		/// </summary>
		private void Initialize()
		{
			try
			{
				cmbcMethod.SelectedIndex = 0;
				dgvTargets.AutoGenerateColumns = false;
				dgvTargets.DataError += DataGridViewPoint_DataError;
				dgvTargets.Rows.Clear();
				if (currentItem == null)
				{
					if (projectorCalibModels.Count > 0)
					{
						currentItem = projectorCalibModels[0];
					}
					else
					{
						currentItem = InitCurrentItem();
						projectorCalibModels.Add(currentItem);

					}
				}
				nudNbTargets.Minimum = currentItem.CalibMethod == ProjectorCalibMethod.DLT ? 6 : 4;
				nudNbTargets.Value = currentItem.CalibTargets.Count;
				dgvTargets.Columns[0].DataPropertyName = "X";
				dgvTargets.Columns[1].DataPropertyName = "Y";
				dgvTargets.Columns[2].DataPropertyName = "Z";
				dgvTargets.DataSource = currentItem.CalibTargets;
				cmbcMethod.SelectedIndex = (int)currentItem.CalibMethod;


				// Filling in list order keeps combo indices equal to list indices.
				foreach (ProjectorCalibModel modelSettings in projectorCalibModels)
				{
					ccmbModel.Items.Add(modelSettings);
				}

				// Looks for the model named previousModelName and falls back to index 0 when there
				// is no name or no match. Setting SelectedIndex loads that model through
				// CcmbModel_SelectedIndexChanged.
				int selectedIndex = 0;
				if (previousModelName != null)
				{
					if (projectorCalibModels != null)
					{
						for (; selectedIndex < projectorCalibModels.Count; selectedIndex++)
						{
							if (projectorCalibModels[selectedIndex].Name.Equals(previousModelName)) break;
						}
						if (selectedIndex == projectorCalibModels.Count)
						{
							selectedIndex = 0;
						}
					}
				}
				ccmbModel.SelectedIndex = selectedIndex;

				UpdateCurrentItemTextLabels();
			}
			catch { }
		}

		/// <summary>
		/// Fills the target list with origin points, as many as its Capacity reports.
		/// </summary>
		private ProjectorCalibModel InitCurrentItem()
		{
			ProjectorCalibModel model = new ProjectorCalibModel((ProjectorCalibMethod)cmbcMethod.SelectedIndex);
			for (int i = 0; i < model.CalibTargets.Capacity; i++)
			{
				model.CalibTargets.Add(new PointD(0, 0, 0));
			}
			return model;
		}

		/// <summary>
		/// Detaching from every panel makes the next Show call create a new form; the model name is
		/// kept for that form and for SaveSettings.
		/// </summary>
		protected override void OnClosing(CancelEventArgs e)
		{
			for (int i = 0; i < videoPanels.Length; i++)
			{
				if (videoPanels[i] != null)
					videoPanels[i].ProjectorCalibrationForm = null;
			}
			previousModelName = ccmbModel.Text;
			base.OnClosing(e);
		}

		private void btnClose_Click(object sender, EventArgs e)
		{
			Close();
		}

		/// <summary>
		/// Example: the control shows 3, so nuVideo becomes 2.
		/// </summary>
		private void NumericUpDownVideoNumber_ValueChanged(object sender, EventArgs e)
		{
			nuVideo = (int)nudVideoNumber.Value - 1;
			UpdateDataMapping();
		}

		/// <summary>
		/// Example: with 5 clicked points, calibration is disabled for method 0 and enabled for the
		/// other; reset is enabled whenever any point exists.
		/// </summary>
		private void UpdateDataMapping()
		{
			int nbPoints = CurrentVideoPanel.CalibImagePoints.Count;
			label7.Text = nbPoints.ToString();
			btnResetCalib.Enabled = nbPoints > 0;
			if (cmbcMethod.SelectedIndex == 0)
			{
				btnCalibrateProjector.Enabled = nbPoints >= 6;
			}
			else
			{
				btnCalibrateProjector.Enabled = nbPoints >= 4;
			}
		}

		/// <summary>
		/// Raising Value to 6 before raising Minimum keeps Value in range. For method 0 the
		/// distance field is used; otherwise the focal distance is.
		/// </summary>
		private void CmbcMethod_SelectedIndexChanged(object sender, EventArgs e)
		{
			if (cmbcMethod.SelectedIndex == 0)
			{
				if (nudNbTargets.Value < 6)
					nudNbTargets.Value = 6;
				nudNbTargets.Minimum = 6;
				label5.Enabled = ftbTargetDistToCamera.Enabled = true;
				label8.Enabled = ftbFocalDist.Enabled = false;
			}
			else
			{
				nudNbTargets.Minimum = 4;
				label5.Enabled = ftbTargetDistToCamera.Enabled = false;
				label8.Enabled = ftbFocalDist.Enabled = true;
			}
			if (currentItem != null)
			{
				currentItem.CalibMethod = (ProjectorCalibMethod)cmbcMethod.SelectedIndex;
			}
			UpdateDataMapping();
		}

		private void CcmbModel_SelectedIndexChanged(object sender, EventArgs e)
		{
			currentItemIndex = ccmbModel.SelectedIndex;
			UpdateCurrentItemTextLabels();
		}

		/// <summary>
		/// Renames the model as the user types; reassigning the same object at its index makes the
		/// combo redraw that entry.
		/// </summary>
		private void CModel_TextUpdate(object sender, EventArgs e)
		{
			if (currentItem == null || currentItemIndex < 0)
				return;
			currentItem.Name = ccmbModel.Text;
			ccmbModel.Items[currentItemIndex] = currentItem;
		}

		/// <summary>
		/// Tries suffixes " #1", " #2" and so on until Contains with CalibModelComparer finds no
		/// match. The model goes into both the list and the combo so their indices stay aligned.
		/// </summary>
		private void btnAddModel_Click(object sender, EventArgs e)
		{
			ProjectorCalibModel newItem;
			if (currentItem != null)
			{
				newItem = currentItem.Clone();
				CalibModelComparer comparer = new CalibModelComparer();
				int index = 0;
				do
				{
					index++;
					newItem.Name = currentItem.Name + " #" + index.ToString();
				} while (projectorCalibModels.Contains(newItem, comparer));
			}
			else
			{
				newItem = InitCurrentItem();
			}
			projectorCalibModels.Add(newItem);
			ccmbModel.Items.Add(newItem);
			ccmbModel.SelectedIndex = projectorCalibModels.Count - 1;
			UpdateCurrentItemTextLabels();
		}

		/// <summary>
		/// Removes from combo and list at the same index; removing the last entry steps back, down
		/// to -1 when none remain. Exceptions are swallowed.
		/// </summary>
		private void btnRemoveModel_Click(object sender, EventArgs e)
		{
			try
			{
				ccmbModel.Items.RemoveAt(currentItemIndex);
				projectorCalibModels.RemoveAt(currentItemIndex);
				if (currentItemIndex == ccmbModel.Items.Count) currentItemIndex--;
				ccmbModel.SelectedIndex = currentItemIndex;
				UpdateCurrentItemTextLabels();
			}
			catch { }
		}

		/// <summary>
		/// With index -1 the combo text is cleared so the removed name is not shown. Setting
		/// cmbcMethod.SelectedIndex runs CmbcMethod_SelectedIndexChanged, which adjusts the target
		/// minimum and writes the method back to the model.
		/// </summary>
		private void UpdateCurrentItemTextLabels()
		{
			if (currentItemIndex < 0)
				ccmbModel.Text = ""; // sinon, il recopie l'ancien

			bool haveItems = ccmbModel.Items.Count > 0;
			if (haveItems)
			{
				currentItem = projectorCalibModels[currentItemIndex];
				// Resetting DataSource to null forces the grid to rebuild its rows from the new
				// list.
				dgvTargets.DataSource = null;
				dgvTargets.DataSource = currentItem.CalibTargets;
				cmbcMethod.SelectedIndex = (int)currentItem.CalibMethod;
				nudNbTargets.Value = currentItem.CalibTargets.Count;
				ftbTargetDistToCamera.Value = currentItem.ExpectedDistToCamera;
				ftbFocalDist.Value = currentItem.FocalDistance;
			}
			else
			{
				currentItem = null;
			}
			btnRemoveModel.Enabled = haveItems;
			label4.Enabled = nudNbTargets.Enabled = haveItems;
			// The && stops currentItem from being read when no model exists.
			label5.Enabled = ftbTargetDistToCamera.Enabled = haveItems && currentItem.CalibMethod == ProjectorCalibMethod.DLT;
			dgvTargets.Enabled = haveItems;
		}

		/// <summary>
		/// The model takes the field's value only once the field is validated, when focus leaves
		/// it.
		/// </summary>
		private void FtbFocalDist_Validated(object sender, EventArgs e)
		{
			if (currentItem != null)
				currentItem.FocalDistance = ftbFocalDist.Value;
		}

		private void FtbTargetDistToCamera_Validated(object sender, EventArgs e)
		{
			if (currentItem != null)
				currentItem.ExpectedDistToCamera = ftbTargetDistToCamera.Value;
		}

		/// <summary>
		/// Grows the list with origin points or trims from the end, so indices stay valid: 6 to 8
		/// adds two points, 8 to 6 removes indices 7 then 6.
		/// </summary>
		private void NudNbTargets_ValueChanged(object sender, EventArgs e)
		{
			if (isInitializing) return;
			int oldValue = currentItem.CalibTargets.Count;
			int newValue = (int)nudNbTargets.Value;
			if (newValue > oldValue)
			{
				for (int i = oldValue; i < newValue; i++)
				{
					currentItem.CalibTargets.Add(new PointD(0, 0, 0));
				}
			}
			else
			{
				for (int i = oldValue - 1; i >= newValue; i--)
					currentItem.CalibTargets.RemoveAt(i);
			}

			dgvTargets.DataSource = null;
			dgvTargets.DataSource = currentItem.CalibTargets;
			// Only the first cell of the last row stays selected and current.
			foreach (var cell in dgvTargets.SelectedCells)
			{
				((DataGridViewCell)cell).Selected = false;
			}
			dgvTargets.Rows[newValue - 1].Cells[0].Selected = true;
			dgvTargets.CurrentCell = dgvTargets.Rows[newValue - 1].Cells[0];
		}

		/// <summary>
		/// Replaces the grid's default error dialog with a warning sound.
		/// </summary>
		private void DataGridViewPoint_DataError(object sender, DataGridViewDataErrorEventArgs e)
		{
			Utilities.PlaySound(kSound.Warning);
		}

		private void BtnResetCalib_Click(object sender, EventArgs e)
		{
			CurrentVideoPanel.ClearCalibImagePoints();
			UpdateDataMapping();
		}

		/// <summary>
		/// The event is raised even with a null projector, so the handler can warn.
		/// </summary>
		private void CalibrateProjectorButton_Click(object sender, EventArgs e)
		{
			IVideoProjector projector = null;
			if (cmbcMethod.SelectedIndex == 0)
			{
				projector = DltProjectorCalibration();
			}
			else
			{
				projector = CoplanarProjectorCalibration();
			}

			if (ProjectorCalibrated != null)
			{
				ProjectorCalibrated(this, new ProjectorCalibEventArgs(nuVideo, projector));
			}
		}

		public static string CategoryName => "Projector Calibration";

		/// <summary>
		/// Returns null when no model is selected; otherwise calibrates from the panel and the
		/// model's targets and expected camera distance.
		/// </summary>
		private VideoDltCalibator DltProjectorCalibration()
		{
			if (currentItem == null) return null;
			var projector = new VideoDltCalibator(nuVideo);

			projector.Calibrate(videoPanels[nuVideo], currentItem.CalibTargets,
										currentItem.ExpectedDistToCamera);
			return projector;
		}

		/// <summary>
		/// Estimates a pose from the model points, the focal distance and a copy of the clicked
		/// image points. Any exception yields null, which the handler reports with a warning.
		/// </summary>
		private CoplanarProjector CoplanarProjectorCalibration()
		{
			try
			{
				CoplanarPosit posit = new CoplanarPosit((VectorD[])currentItem.ModelPoints, currentItem.FocalDistance);
				PointD[] imagePoints = new PointD[videoPanels[nuVideo].CalibImagePoints.Count];
				videoPanels[nuVideo].CalibImagePoints.CopyTo(imagePoints);
				posit.EstimatePose(imagePoints);
				MatrixD transformation = posit.BestTransformation;

				return new CoplanarProjector(nuVideo)
				{
					Transformation = transformation,
					RmsError = posit.BestEstimationError,
					VideoSize = videoPanels[nuVideo].NativeVideoSize
				};
			}
			catch { return null; }
		}

		/// <summary>
		/// Starts on the category's start element and reads until its matching end element. Empty
		/// elements and other nodes are stepped over with Read, and unknown elements are skipped.
		/// Parsed models are appended to the shared list; an exception ends reading silently.
		/// </summary>
		public static void LoadSettings(XmlReader reader)
		{
			try
			{
				string category = reader.Name;
				reader.Read();
				while (reader.NodeType != XmlNodeType.EndElement || !reader.Name.Equals(category))
				{
					if (reader.NodeType == XmlNodeType.Element && !reader.IsEmptyElement)
					{
						if (reader.Name.Equals("PreviousModelName"))
						{
							reader.MoveToContent();
							previousModelName = reader.ReadElementContentAsString();
						}
						else if (reader.Name.Equals(ProjectorCalibModel.XmlElm_ProjectorCalibModel))
						{
							ProjectorCalibModel settings = ProjectorCalibModel.CreateFrom(reader);
							if (settings != null)
								projectorCalibModels.Add(settings);
						}
						else
							XmlUtilities.SkipElement(reader);
					}
					else
						reader.Read();
				}
			}
			catch { }
		}

		/// <summary>
		/// Writes nothing, not even the previous name, when no model exists.
		/// </summary>
		public static void SaveSettings(XmlWriter writer)
		{
			if (projectorCalibModels.Count == 0)
				return;
			XmlUtilities.WriteCategorySettingsHeader(writer, CategoryName);
			if (previousModelName != null)
				XmlUtilities.WriteElement(writer, "PreviousModelName", previousModelName);
			foreach (ProjectorCalibModel model in projectorCalibModels)
				model.SaveSettings(writer);
			writer.WriteEndElement();
		}

		/// <summary>
		/// Nettoyage des ressources utilisées.
		/// </summary>
		/// <param name="disposing">true si les ressources managées doivent être supprimées ; sinon, false.</param>
		protected override void Dispose(bool disposing)
		{
			if (disposing && (components != null))
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		#region Code généré par le Concepteur Windows Form

		/// <summary>
		/// Méthode requise pour la prise en charge du concepteur - ne modifiez pas
		/// le contenu de cette méthode avec l'éditeur de code.
		/// </summary>
		private void InitializeComponent()
		{
			components = new System.ComponentModel.Container();
			System.ComponentModel.ComponentResourceManager resources = new global::Ralralin.ResourcesMgr.FormResources(typeof(ProjectorCalibForm));
			System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle1 = new System.Windows.Forms.DataGridViewCellStyle();
			System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle2 = new System.Windows.Forms.DataGridViewCellStyle();
			label1 = new System.Windows.Forms.Label();
			label2 = new System.Windows.Forms.Label();
			cmbcMethod = new System.Windows.Forms.ComboBox();
			nudVideoNumber = new System.Windows.Forms.NumericUpDown();
			ccmbModel = new System.Windows.Forms.ComboBox();
			label3 = new System.Windows.Forms.Label();
			btnRemoveModel = new System.Windows.Forms.Button();
			label4 = new System.Windows.Forms.Label();
			nudNbTargets = new System.Windows.Forms.NumericUpDown();
			ftbTargetDistToCamera = new FloatTextBox(components);
			label5 = new System.Windows.Forms.Label();
			dgvTargets = new System.Windows.Forms.DataGridView();
			dataGridViewTextBoxColumn1 = new System.Windows.Forms.DataGridViewTextBoxColumn();
			dataGridViewTextBoxColumn2 = new System.Windows.Forms.DataGridViewTextBoxColumn();
			dataGridViewTextBoxColumn3 = new System.Windows.Forms.DataGridViewTextBoxColumn();
			btnCalibrateProjector = new System.Windows.Forms.Button();
			btnClose = new System.Windows.Forms.Button();
			btnResetCalib = new System.Windows.Forms.Button();
			label6 = new System.Windows.Forms.Label();
			label7 = new System.Windows.Forms.Label();
			toolTip1 = new System.Windows.Forms.ToolTip(components);
			btnAddModel = new System.Windows.Forms.Button();
			label8 = new System.Windows.Forms.Label();
			dataGridViewTextBoxColumn4 = new System.Windows.Forms.DataGridViewTextBoxColumn();
			dataGridViewTextBoxColumn5 = new System.Windows.Forms.DataGridViewTextBoxColumn();
			dataGridViewTextBoxColumn6 = new System.Windows.Forms.DataGridViewTextBoxColumn();
			ftbFocalDist = new FloatTextBox(components);
			((System.ComponentModel.ISupportInitialize)nudVideoNumber).BeginInit();
			((System.ComponentModel.ISupportInitialize)nudNbTargets).BeginInit();
			((System.ComponentModel.ISupportInitialize)dgvTargets).BeginInit();
			SuspendLayout();
			// 
			// label1
			// 
			resources.ApplyResources(label1, "label1");
			label1.Name = "label1";
			// 
			// label2
			// 
			resources.ApplyResources(label2, "label2");
			label2.Name = "label2";
			// 
			// cmbcMethod
			// 
			cmbcMethod.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			cmbcMethod.FormattingEnabled = true;
			cmbcMethod.Items.AddRange(new object[] { resources.GetString("cmbcMethod.Items"), resources.GetString("cmbcMethod.Items1") });
			resources.ApplyResources(cmbcMethod, "cmbcMethod");
			cmbcMethod.Name = "cmbcMethod";
			toolTip1.SetToolTip(cmbcMethod, resources.GetString("cmbcMethod.ToolTip"));
			cmbcMethod.SelectedIndexChanged += CmbcMethod_SelectedIndexChanged;
			// 
			// nudVideoNumber
			// 
			resources.ApplyResources(nudVideoNumber, "nudVideoNumber");
			nudVideoNumber.Minimum = new decimal(new int[] { 1, 0, 0, 0 });
			nudVideoNumber.Name = "nudVideoNumber";
			nudVideoNumber.Value = new decimal(new int[] { 1, 0, 0, 0 });
			nudVideoNumber.ValueChanged += NumericUpDownVideoNumber_ValueChanged;
			// 
			// ccmbModel
			// 
			ccmbModel.FormattingEnabled = true;
			resources.ApplyResources(ccmbModel, "ccmbModel");
			ccmbModel.Name = "ccmbModel";
			toolTip1.SetToolTip(ccmbModel, resources.GetString("ccmbModel.ToolTip"));
			ccmbModel.SelectedIndexChanged += CcmbModel_SelectedIndexChanged;
			ccmbModel.TextUpdate += CModel_TextUpdate;
			// 
			// label3
			// 
			resources.ApplyResources(label3, "label3");
			label3.Name = "label3";
			// 
			// btnRemoveModel
			// 
			btnRemoveModel.Image = Icons.GetIcon(19);
			resources.ApplyResources(btnRemoveModel, "btnRemoveModel");
			btnRemoveModel.Name = "btnRemoveModel";
			toolTip1.SetToolTip(btnRemoveModel, resources.GetString("btnRemoveModel.ToolTip"));
			btnRemoveModel.UseVisualStyleBackColor = true;
			btnRemoveModel.Click += btnRemoveModel_Click;
			// 
			// label4
			// 
			resources.ApplyResources(label4, "label4");
			label4.Name = "label4";
			// 
			// nudNbTargets
			// 
			resources.ApplyResources(nudNbTargets, "nudNbTargets");
			nudNbTargets.Minimum = new decimal(new int[] { 4, 0, 0, 0 });
			nudNbTargets.Name = "nudNbTargets";
			toolTip1.SetToolTip(nudNbTargets, resources.GetString("nudNbTargets.ToolTip"));
			nudNbTargets.Value = new decimal(new int[] { 4, 0, 0, 0 });
			nudNbTargets.ValueChanged += NudNbTargets_ValueChanged;
			// 
			// ftbTargetDistToCamera
			// 
			resources.ApplyResources(ftbTargetDistToCamera, "ftbTargetDistToCamera");
			ftbTargetDistToCamera.Name = "ftbTargetDistToCamera";
			ftbTargetDistToCamera.Value = 0D;
			ftbTargetDistToCamera.Validated += FtbTargetDistToCamera_Validated;
			// 
			// label5
			// 
			resources.ApplyResources(label5, "label5");
			label5.Name = "label5";
			// 
			// dgvTargets
			// 
			resources.ApplyResources(dgvTargets, "dgvTargets");
			dgvTargets.BackgroundColor = System.Drawing.SystemColors.Control;
			dataGridViewCellStyle1.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleCenter;
			dataGridViewCellStyle1.BackColor = System.Drawing.SystemColors.Control;
			dataGridViewCellStyle1.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 0);
			dataGridViewCellStyle1.ForeColor = System.Drawing.SystemColors.WindowText;
			dataGridViewCellStyle1.SelectionBackColor = System.Drawing.SystemColors.Highlight;
			dataGridViewCellStyle1.SelectionForeColor = System.Drawing.SystemColors.HighlightText;
			dataGridViewCellStyle1.WrapMode = System.Windows.Forms.DataGridViewTriState.True;
			dgvTargets.ColumnHeadersDefaultCellStyle = dataGridViewCellStyle1;
			dgvTargets.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
			dgvTargets.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] { dataGridViewTextBoxColumn1, dataGridViewTextBoxColumn2, dataGridViewTextBoxColumn3 });
			dataGridViewCellStyle2.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleCenter;
			dataGridViewCellStyle2.BackColor = System.Drawing.SystemColors.Window;
			dataGridViewCellStyle2.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 0);
			dataGridViewCellStyle2.ForeColor = System.Drawing.SystemColors.ControlText;
			dataGridViewCellStyle2.SelectionBackColor = System.Drawing.SystemColors.Highlight;
			dataGridViewCellStyle2.SelectionForeColor = System.Drawing.SystemColors.HighlightText;
			dataGridViewCellStyle2.WrapMode = System.Windows.Forms.DataGridViewTriState.False;
			dgvTargets.DefaultCellStyle = dataGridViewCellStyle2;
			dgvTargets.Name = "dgvTargets";
			dgvTargets.RowHeadersVisible = false;
			// 
			// dataGridViewTextBoxColumn1
			// 
			resources.ApplyResources(dataGridViewTextBoxColumn1, "dataGridViewTextBoxColumn1");
			dataGridViewTextBoxColumn1.Name = "dataGridViewTextBoxColumn1";
			// 
			// dataGridViewTextBoxColumn2
			// 
			resources.ApplyResources(dataGridViewTextBoxColumn2, "dataGridViewTextBoxColumn2");
			dataGridViewTextBoxColumn2.Name = "dataGridViewTextBoxColumn2";
			// 
			// dataGridViewTextBoxColumn3
			// 
			resources.ApplyResources(dataGridViewTextBoxColumn3, "dataGridViewTextBoxColumn3");
			dataGridViewTextBoxColumn3.Name = "dataGridViewTextBoxColumn3";
			// 
			// btnCalibrateProjector
			// 
			resources.ApplyResources(btnCalibrateProjector, "btnCalibrateProjector");
			btnCalibrateProjector.Name = "btnCalibrateProjector";
			btnCalibrateProjector.UseVisualStyleBackColor = true;
			btnCalibrateProjector.Click += CalibrateProjectorButton_Click;
			// 
			// btnClose
			// 
			resources.ApplyResources(btnClose, "btnClose");
			btnClose.Name = "btnClose";
			btnClose.UseVisualStyleBackColor = true;
			btnClose.Click += btnClose_Click;
			// 
			// btnResetCalib
			// 
			resources.ApplyResources(btnResetCalib, "btnResetCalib");
			btnResetCalib.Name = "btnResetCalib";
			toolTip1.SetToolTip(btnResetCalib, resources.GetString("btnResetCalib.ToolTip"));
			btnResetCalib.UseVisualStyleBackColor = true;
			btnResetCalib.Click += BtnResetCalib_Click;
			// 
			// label6
			// 
			resources.ApplyResources(label6, "label6");
			label6.Name = "label6";
			// 
			// label7
			// 
			resources.ApplyResources(label7, "label7");
			label7.ForeColor = System.Drawing.Color.Red;
			label7.Name = "label7";
			// 
			// btnAddModel
			// 
			btnAddModel.Image = Icons.GetIcon(18);
			resources.ApplyResources(btnAddModel, "btnAddModel");
			btnAddModel.Name = "btnAddModel";
			toolTip1.SetToolTip(btnAddModel, resources.GetString("btnAddModel.ToolTip"));
			btnAddModel.UseVisualStyleBackColor = true;
			btnAddModel.Click += btnAddModel_Click;
			// 
			// label8
			// 
			resources.ApplyResources(label8, "label8");
			label8.Name = "label8";
			// 
			// dataGridViewTextBoxColumn4
			// 
			resources.ApplyResources(dataGridViewTextBoxColumn4, "dataGridViewTextBoxColumn4");
			dataGridViewTextBoxColumn4.Name = "dataGridViewTextBoxColumn4";
			// 
			// dataGridViewTextBoxColumn5
			// 
			resources.ApplyResources(dataGridViewTextBoxColumn5, "dataGridViewTextBoxColumn5");
			dataGridViewTextBoxColumn5.Name = "dataGridViewTextBoxColumn5";
			// 
			// dataGridViewTextBoxColumn6
			// 
			resources.ApplyResources(dataGridViewTextBoxColumn6, "dataGridViewTextBoxColumn6");
			dataGridViewTextBoxColumn6.Name = "dataGridViewTextBoxColumn6";
			// 
			// ftbFocalDist
			// 
			resources.ApplyResources(ftbFocalDist, "ftbFocalDist");
			ftbFocalDist.Name = "ftbFocalDist";
			ftbFocalDist.Value = 640D;
			ftbFocalDist.Validated += FtbFocalDist_Validated;
			// 
			// ProjectorCalibForm
			// 
			resources.ApplyResources(this, "$this");
			AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			Controls.Add(ftbFocalDist);
			Controls.Add(label8);
			Controls.Add(btnAddModel);
			Controls.Add(label7);
			Controls.Add(label6);
			Controls.Add(btnResetCalib);
			Controls.Add(btnClose);
			Controls.Add(btnCalibrateProjector);
			Controls.Add(dgvTargets);
			Controls.Add(ftbTargetDistToCamera);
			Controls.Add(label5);
			Controls.Add(nudNbTargets);
			Controls.Add(label4);
			Controls.Add(btnRemoveModel);
			Controls.Add(label3);
			Controls.Add(ccmbModel);
			Controls.Add(nudVideoNumber);
			Controls.Add(cmbcMethod);
			Controls.Add(label2);
			Controls.Add(label1);
			FormBorderStyle = System.Windows.Forms.FormBorderStyle.Fixed3D;
			MaximizeBox = false;
			Name = "ProjectorCalibForm";
			((System.ComponentModel.ISupportInitialize)nudVideoNumber).EndInit();
			((System.ComponentModel.ISupportInitialize)nudNbTargets).EndInit();
			((System.ComponentModel.ISupportInitialize)dgvTargets).EndInit();
			ResumeLayout(false);
			PerformLayout();
		}

		#endregion

		/// <summary>
		/// Signature of ProjectorCalibrated; the arguments carry the video number and the
		/// projector, which may be null.
		/// </summary>
		public delegate void ProjectorCalibEventHandler(object sender, ProjectorCalibEventArgs projectorCalibEventArgs);
	}
}
