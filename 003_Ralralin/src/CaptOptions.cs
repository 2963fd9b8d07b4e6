/*
 * Keeps the capture auto-save and capture-delay options in static fields, so they outlive any one
 * window, and gives a dialog to edit them. The constructor copies the statics into the controls
 * and records itself as the open instance. Control handlers write user edits back into the
 * statics, and the static properties push outside changes into the open dialog's controls.
 * LoadSettings and SaveSettings exchange the same statics with one XML settings category. Dispose
 * dereferences ParentForm and Owner, which RegisterAppForm sets.
 */
using System;
using System.Windows.Forms;
using System.ComponentModel;
using System.Globalization;
using System.IO;
using System.Xml;

namespace Ralralin
{
	/// <summary>
	///  forms to set and view capture options
	/// </summary>
	public class CaptOptionsForm : Form
	{
		CheckBox cbAutoSave;
		Label lSave1;
		TextBox tbFileBaseName;
		Label lFolder;
		TextBox tbFolder;
		Button bModify;
		Label lSave2;
		NumericUpDown nNextFile;
		ToolTip toolTip;
		CheckBox cbDelay;
		SAGAControlsLib1.FloatTextBox fdDelay;
		Label lSave3;
		IContainer components;
		ICameraMixForm ParentForm;

		/// <summary>
		/// The open dialog, or null when none is open; static members check it before touching
		/// controls.
		/// </summary>
		static CaptOptionsForm Instance = null;
		static bool AutoCaptEnabled = false; // default: do not save
		static string SaveFolderName = ""; // default : no folder name
		static string SaveBaseName = ""; // default fname for CameraMix image
		static int NextFileCount = 0; // default: start from 0
		static bool DelayCaptEnabled = false; // default: no delay
		static double DelayCaptTime = 5; // default delay 5 sc

		public CaptOptionsForm()
		{
			InitializeComponent();
			Icon = ((Form)Program.startup).Icon;

			// The designer leaves this box checked, so CheckedChanged fires only when auto-save is
			// off, and that handler disables the dependent save controls.
			cbAutoSave.Checked = AutoCaptEnabled;
			tbFolder.Text = SaveFolderName;
			tbFileBaseName.Text = SaveBaseName;
			// Raised above the designer's maximum of 1000 before Value is assigned, because a
			// NumericUpDown throws when a loaded counter exceeds its Maximum.
			nNextFile.Maximum = int.MaxValue;
			nNextFile.Value = NextFileCount;
			cbDelay.Checked = DelayCaptEnabled;
			fdDelay.Value = DelayCaptTime;

			Instance = this;
		}

		/// <summary>
		/// Register with current application form
		/// </summary>
		/// <param name="aCameraMixForm"> camera mix form giving the bitmap to be saved </param>
		public void RegisterAppForm(ICameraMixForm aCameraMixForm)
		{
			ParentForm = aCameraMixForm;
			Owner = aCameraMixForm as Form; // this form can only be owned
			Owner.AddOwnedForm(this);
		}

		/// <summary>
		/// process dispose (Form termination)
		/// </summary>
		/// <param name="disposing"> whether disposing </param>
		protected override void Dispose(bool disposing)
		{
			// Clearing the parent's reference and Instance stops later static property calls from
			// writing into disposed controls.
			ParentForm.SetCaptOptionsForm(null);
			Owner.RemoveOwnedForm(this);
			Instance = null;
			if (disposing)
				if (components != null)
					components.Dispose();

			base.Dispose(disposing);
		}

		/// <summary>
		/// CaptOptions property AutoSave read
		/// </summary>
		public static bool AutoSave
		{
			get
			{
				// Directory.Exists returns false for an empty path, so the default empty folder
				// keeps auto-save off even if the flag is set.
				return Directory.Exists(SaveFolderName) && AutoCaptEnabled && SaveBaseName.Length > 0;
			}
		}

		/// <summary>
		/// returns the CmX file name to use and increments the counter
		/// </summary>
		public static string NextCmxFileName
		{
			get
			{
				// For example, folder "shots", base "img" and counter 7 give "shots" + separator +
				// "img7.cmx", and the counter moves to 8.
				string fileName = SaveFolderName + Path.DirectorySeparatorChar + SaveBaseName +
					NextFileCount.ToString(NumberFormatInfo.InvariantInfo) + ".cmx";
				++NextFileCount;
				// Setting Value fires nNextFile_ValueChanged, which stores the same number back
				// into NextFileCount.
				if (Instance != null)
					Instance.nNextFile.Value = decimal.Parse(NextFileCount.ToString(NumberFormatInfo.InvariantInfo),
						NumberStyles.Integer, NumberFormatInfo.InvariantInfo);
				return fileName;
			}
		}

		/// <summary>
		/// get/set CaptOptions DelayCapture
		/// </summary>
		public static bool DelayCapture
		{
			get
			{
				return DelayCaptEnabled;
			}
			set
			{
				DelayCaptEnabled = value;
				// Setting Checked runs cbDelay_CheckedChanged, which also enables or disables the
				// delay box and its label.
				if (Instance != null)
					Instance.cbDelay.Checked = value;
			}
		}

		/// <summary>
		/// get/set CaptOptions CaptureDelay
		/// </summary>
		public static double CaptureDelay
		{
			get
			{
				return DelayCaptTime;
			}
			set
			{
				DelayCaptTime= value;
				if (Instance != null)
					Instance.fdDelay.Value = value;
			}
		}

		#region Designer generated code
		/// <summary>
		/// This method is required for Windows Forms designer support.
		/// Do not change the method contents inside the source code editor. The Forms designer might
		/// not be able to load this method if it was changed manually.
		/// </summary>
		void InitializeComponent()
		{
			components = new Container();
			ComponentResourceManager res = new global::Ralralin.ResourcesMgr.FormResources(typeof(CaptOptionsForm));
			cbAutoSave = new CheckBox();
			lSave1 = new Label();
			tbFileBaseName = new TextBox();
			lFolder = new Label();
			tbFolder = new TextBox();
			bModify = new Button();
			nNextFile = new NumericUpDown();
			lSave2 = new Label();
			toolTip = new ToolTip(components);
			cbDelay = new CheckBox();
			fdDelay = new SAGAControlsLib1.FloatTextBox(components);
			lSave3 = new Label();
			((ISupportInitialize)(nNextFile)).BeginInit();
			SuspendLayout();
			// 
			// cbAutoSave
			// 
			cbAutoSave.Checked = true;
			cbAutoSave.CheckState = CheckState.Checked;
			res.ApplyResources(cbAutoSave, "cbAutoSave");
			cbAutoSave.Name = "cbAutoSave";
			toolTip.SetToolTip(cbAutoSave, res.GetString("cbAutoSave.ToolTip"));
			cbAutoSave.CheckedChanged += new EventHandler(cbSave_CheckedChanged);
			// 
			// lSave1
			// 
			res.ApplyResources(lSave1, "lSave1");
			lSave1.Name = "lSave1";
			// 
			// tbFileBaseName
			// 
			res.ApplyResources(tbFileBaseName, "tbFileBaseName");
			tbFileBaseName.Name = "tbFileBaseName";
			toolTip.SetToolTip(tbFileBaseName, res.GetString("tbFileBaseName.ToolTip"));
			tbFileBaseName.TextChanged += new EventHandler(tbFileBaseName_TextChanged);
			// 
			// lFolder
			// 
			res.ApplyResources(lFolder, "lFolder");
			lFolder.Name = "lFolder";
			// 
			// tbFolder
			// 
			res.ApplyResources(tbFolder, "tbFolder");
			tbFolder.Name = "tbFolder";
			tbFolder.ReadOnly = true;
			// 
			// bModify
			// 
			res.ApplyResources(bModify, "bModify");
			bModify.Name = "bModify";
			toolTip.SetToolTip(bModify, res.GetString("bModify.ToolTip"));
			bModify.Click += new EventHandler(bModify_Click);
			// 
			// nNextFile
			// 
			res.ApplyResources(nNextFile, "nNextFile");
			nNextFile.Maximum = new decimal(new int[] {
            1000,
            0,
            0,
            0});
			nNextFile.Name = "nNextFile";
			toolTip.SetToolTip(nNextFile, res.GetString("nNextFile.ToolTip"));
			nNextFile.ValueChanged += new EventHandler(nNextFile_ValueChanged);
			// 
			// lSave2
			// 
			res.ApplyResources(lSave2, "lSave2");
			lSave2.Name = "lSave2";
			// 
			// cbDelay
			// 
			res.ApplyResources(cbDelay, "cbDelay");
			cbDelay.Name = "cbDelay";
			toolTip.SetToolTip(cbDelay, res.GetString("cbDelay.ToolTip"));
			cbDelay.CheckedChanged += new EventHandler(cbDelay_CheckedChanged);
			// 
			// fdDelay
			// 
			res.ApplyResources(fdDelay, "fdDelay");
			fdDelay.Name = "fdDelay";
			toolTip.SetToolTip(fdDelay, res.GetString("fdDelay.ToolTip"));
			fdDelay.Value = 1D;
			fdDelay.TextChanged += new EventHandler(fdDelay_TextChanged);
			fdDelay.Validating += new CancelEventHandler(fdDelay_Validating);
			// 
			// lSave3
			// 
			res.ApplyResources(lSave3, "lSave3");
			lSave3.FlatStyle = FlatStyle.System;
			lSave3.Name = "lSave3";
			// 
			// CaptOptionsForm
			// 
			res.ApplyResources(this, "$this");
			Controls.Add(cbDelay);
			Controls.Add(fdDelay);
			Controls.Add(lSave3);
			Controls.Add(lSave2);
			Controls.Add(nNextFile);
			Controls.Add(bModify);
			Controls.Add(tbFolder);
			Controls.Add(tbFileBaseName);
			Controls.Add(lFolder);
			Controls.Add(lSave1);
			Controls.Add(cbAutoSave);
			MaximizeBox = false;
			MinimizeBox = false;
			Name = "captOptionsForm";
			ShowInTaskbar = false;
			((ISupportInitialize)(nNextFile)).EndInit();
			ResumeLayout(false);
			PerformLayout();

		}
		#endregion
		void cbSave_CheckedChanged(object sender, EventArgs e)
		{
			// Only the save controls are toggled; the delay controls depend on cbDelay alone.
			EnableCtrls(cbAutoSave.Checked);
			AutoCaptEnabled = cbAutoSave.Checked;
		}
		void EnableCtrls(bool b)
		{
			lSave1.Enabled = b;
			tbFileBaseName.Enabled = b;
			lFolder.Enabled = b;
			tbFolder.Enabled = b;
			bModify.Enabled = b;
			lSave2.Enabled = b;
			nNextFile.Enabled = b;
		}

		void bModify_Click(object sender, EventArgs e)
		{
			// The browser opens at the current folder; a cancel leaves both the read-only box and
			// SaveFolderName unchanged.
			FolderBrowserDialog oFD = new FolderBrowserDialog();
			oFD.Description = Utilities.GetString(Ralralin.CategoryMess.Info, 33);
			oFD.SelectedPath = SaveFolderName;
			if (oFD.ShowDialog() == DialogResult.OK)
				tbFolder.Text = SaveFolderName = oFD.SelectedPath;
		}

		void tbFileBaseName_TextChanged(object sender, EventArgs e)
		{
			SaveBaseName = tbFileBaseName.Text;
		}

		void nNextFile_ValueChanged(object sender, EventArgs e)
		{
			// The cast drops any fractional part of the control's decimal value.
			NextFileCount = (int)nNextFile.Value;
		}

		void cbDelay_CheckedChanged(object sender, EventArgs e)
		{
			DelayCaptEnabled = cbDelay.Checked;
			fdDelay.Enabled = DelayCaptEnabled;
			lSave3.Enabled = DelayCaptEnabled;
		}
		public static string XmlSettingsCategoryName
		{
			get { return "CaptureHandling"; }
		}
		/// <summary>
		/// Expects the reader on the category's start element and reads its children until the
		/// matching end element. Unknown children are skipped. Any exception ends loading silently,
		/// keeping the values read so far. "CaptDelaySeconds" holds the delay on/off flag, and
		/// "DelaySeconds" holds the time.
		/// </summary>
		public static void LoadSettings(XmlReader reader)
		{
			try
			{
				string xmlctname = reader.Name;
				reader.Read();		//move into xml cat element
				// The loop stops only at the end element whose name matches the category, so
				// nested end elements with other names do not end it.
				while (reader.NodeType != XmlNodeType.EndElement || !reader.Name.Equals(xmlctname))
				{
					if (reader.NodeType == XmlNodeType.Element)
					{
						if (reader.Name.Equals("AutoSave"))
						{
							// The ReadElementContentAs calls move the reader past the element, so
							// these branches must not call Read again.
							reader.MoveToContent();
							AutoCaptEnabled = reader.ReadElementContentAsBoolean();
						}
						else if (reader.Name.Equals("BaseFolder"))
						{
							reader.MoveToContent();
							SaveFolderName = reader.ReadElementContentAsString();
						}
						else if (reader.Name.Equals("BaseName"))
						{
							reader.MoveToContent();
							SaveBaseName = reader.ReadElementContentAsString();
						}
						else if (reader.Name.Equals("NextFileCount"))
						{
							reader.MoveToContent();
							NextFileCount = reader.ReadElementContentAsInt();
						}
						else if (reader.Name.Equals("CaptDelaySeconds"))
						{
							reader.MoveToContent();
							DelayCaptEnabled = reader.ReadElementContentAsBoolean();
						}
						else if (reader.Name.Equals("DelaySeconds"))
						{
							reader.MoveToContent();
							DelayCaptTime = reader.ReadElementContentAsDouble();
						}
						else
							XmlUtilities.SkipElement(reader);
					}
					else
						reader.Read();
				}
			}
			catch {}
		}

		/// <summary>
		/// An empty folder or base name is left out, so a later load keeps the empty defaults for
		/// them. WriteEndElement closes the category element.
		/// </summary>
		public static void SaveSettings(XmlWriter writer)
		{
			XmlUtilities.WriteCategorySettingsHeader(writer, XmlSettingsCategoryName);
			XmlUtilities.WriteElement(writer, "AutoSave", AutoCaptEnabled);
			if (SaveFolderName != null && SaveFolderName.Length > 0)
				XmlUtilities.WriteElement(writer, "BaseFolder", SaveFolderName);
			if (SaveBaseName != null && SaveBaseName.Length > 0)
				XmlUtilities.WriteElement(writer, "BaseName", SaveBaseName);
			XmlUtilities.WriteElement(writer, "NextFileCount", NextFileCount);
			XmlUtilities.WriteElement(writer, "CaptDelaySeconds", DelayCaptEnabled);
			XmlUtilities.WriteElement(writer, "DelaySeconds", DelayCaptTime);
			writer.WriteEndElement();
		}

		void fdDelay_Validating(object sender, CancelEventArgs e)
		{
			// A negative delay is rejected; cancelling the event keeps focus in the box.
			if (fdDelay.Value < 0)
			{
				Utilities.ShowError(Ralralin.CategoryMess.Info, 41, MessageBoxButtons.OK, MessageBoxIcon.Stop);
				e.Cancel = true;
			}
		}

		void fdDelay_TextChanged(object sender, EventArgs e)
		{
			// The delay is stored on every text change, before Validating runs, so a negative
			// value is briefly held.
			DelayCaptTime = fdDelay.Value;
		}
	}
}
