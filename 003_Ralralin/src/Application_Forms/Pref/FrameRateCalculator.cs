using System;
using System.ComponentModel;
using System.Drawing;
using System.Runtime.CompilerServices;
using System.Windows.Forms;
using Ralralin.Pref;
using PelneVex;

namespace Ralralin.Application_Forms.Pref;

public class FrameRateCalculator : Form
{
	private int initialFrameRate;

	private int initialHeight;

	private float maxExposureTime;

	private bool heightUpdateEnabled;

	private bool frameRateUpdateEnabled;

	private bool applyOnClosing;

	private CameraModels[] cameraModels;

	private IContainer components;

	private ComboBox cmbCamModel;

	private Label label1;

	private ToolTip toolTip1;

	private NumericUpDown nudMaxFrameRate;

	private NumericUpDown nudAOIheight;

	private Label label2;

	private Label label3;

	private Button btnOk;

	private Button btnCancel;

	private Label label4;

	private Label lblMaxExposure;

	private NumericUpDown nudAOIwidth;

	private Label label5;

	public int MaxFrameRate
	{
		get
		{
			return (int)nudMaxFrameRate.Value;
		}
	}

	public int MaxAOIheight
	{
		get
		{
			return (int)nudAOIheight.Value;
		}
	}

	public int MaxAOIWidth
	{
		get
		{
			return (int)nudAOIwidth.Value;
		}
	}

	public float MaxExposureTime
	{
		get
		{
			return maxExposureTime;
		}
	}

	public bool ApplyOnClosing
	{
		get
		{
			return applyOnClosing;
		}
	}

	[MethodImpl(MethodImplOptions.NoInlining)]
	public FrameRateCalculator(int frameRate, int height)
	{
		Init(frameRate, height, -1);
	}

	[MethodImpl(MethodImplOptions.NoInlining)]
	public FrameRateCalculator(int frameRate, int height, int width)
	{
		Init(frameRate, height, width);
	}

	[MethodImpl(MethodImplOptions.NoInlining)]
	private void Init(int preselectedFrameRate, int preselectedMaxHeight, int preselectedMaxAOIwidth)
	{
		InitializeComponent();
		Icon = ApplicationResources.favicon;
		cmbCamModel.Items.AddRange(Enum.GetNames(typeof(CameraModels)));
		cameraModels = (CameraModels[])Enum.GetValues(typeof(CameraModels));
		cmbCamModel.SelectedIndex = Array.IndexOf(cameraModels, Preferences.Capture.DefaultCameraModel);
		if (preselectedFrameRate > 0)
		{
			nudMaxFrameRate.Value = initialFrameRate = preselectedFrameRate;
		}
		if (preselectedMaxHeight > 0)
		{
			nudAOIheight.Value = initialHeight = preselectedMaxHeight;
		}
		if (preselectedMaxAOIwidth > 0)
		{
			nudAOIwidth.Value = preselectedMaxAOIwidth;
		}
		heightUpdateEnabled = (frameRateUpdateEnabled = true);
	}

	[MethodImpl(MethodImplOptions.NoInlining)]
	private void cmbCamModel_SelectedIndexChanged(object sender, EventArgs e)
	{
		try
		{
			heightUpdateEnabled = (frameRateUpdateEnabled = false);
			nudMaxFrameRate.Value = GetMaxFrameRate((int)nudAOIheight.Value);
			heightUpdateEnabled = (frameRateUpdateEnabled = true);
			Preferences.Capture.DefaultCameraModel = cameraModels[cmbCamModel.SelectedIndex];
		}
		catch
		{
		}
	}

	[MethodImpl(MethodImplOptions.NoInlining)]
	private void nudMaxFrameRate_ValueChanged(object sender, EventArgs e)
	{
		if (frameRateUpdateEnabled)
		{
			heightUpdateEnabled = false;
			nudAOIheight.Value = GetMaxAOIheight((int)nudMaxFrameRate.Value);
			heightUpdateEnabled = true;
		}
		maxExposureTime = GetMaxExposition((int)nudMaxFrameRate.Value);
		lblMaxExposure.Text = GenICamPanel.ExposureTostring(maxExposureTime);
	}

	[MethodImpl(MethodImplOptions.NoInlining)]
	private int GetMaxAOIheight(int frameRate)
	{
		return GenICamera.ComputeMaxAOIheight(cameraModels[cmbCamModel.SelectedIndex], frameRate, (int)nudAOIwidth.Value);
	}

	[MethodImpl(MethodImplOptions.NoInlining)]
	private float GetMaxExposition(int frameRate)
	{
		return GenICamera.ComputeMaxExposure(cameraModels[cmbCamModel.SelectedIndex], (float)frameRate);
	}

	[MethodImpl(MethodImplOptions.NoInlining)]
	private void nudAOIheight_ValueChanged(object sender, EventArgs e)
	{
		if (heightUpdateEnabled)
		{
			frameRateUpdateEnabled = false;
			nudMaxFrameRate.Value = GetMaxFrameRate((int)nudAOIheight.Value);
			frameRateUpdateEnabled = true;
		}
	}

	[MethodImpl(MethodImplOptions.NoInlining)]
	private void nudAOIwidth_ValueChanged(object sender, EventArgs e)
	{
		if (heightUpdateEnabled)
		{
			frameRateUpdateEnabled = false;
			nudMaxFrameRate.Value = GetMaxFrameRate((int)nudAOIheight.Value);
			frameRateUpdateEnabled = true;
		}
	}

	[MethodImpl(MethodImplOptions.NoInlining)]
	private int GetMaxFrameRate(int height)
	{
		return (int)GenICamera.ComputeMaxFrameRate(cameraModels[cmbCamModel.SelectedIndex], new Size((int)nudAOIwidth.Value, height));
	}

	[MethodImpl(MethodImplOptions.NoInlining)]
	private void btnCancel_Click(object sender, EventArgs e)
	{
		Close();
	}

	[MethodImpl(MethodImplOptions.NoInlining)]
	private void btnOk_Click(object sender, EventArgs e)
	{
		applyOnClosing = true;
		Close();
	}

	[MethodImpl(MethodImplOptions.NoInlining)]
	protected override void Dispose(bool disposing)
	{
		if (disposing && components != null)
		{
			components.Dispose();
		}
		base.Dispose(disposing);
	}

	[MethodImpl(MethodImplOptions.NoInlining)]
	private void InitializeComponent()
	{
		components = new Container();
		ComponentResourceManager componentResourceManager = new ComponentResourceManager(typeof(FrameRateCalculator));
		cmbCamModel = new ComboBox();
		label1 = new Label();
		toolTip1 = new ToolTip(components);
		nudMaxFrameRate = new NumericUpDown();
		nudAOIheight = new NumericUpDown();
		nudAOIwidth = new NumericUpDown();
		label2 = new Label();
		label3 = new Label();
		btnOk = new Button();
		btnCancel = new Button();
		label4 = new Label();
		lblMaxExposure = new Label();
		label5 = new Label();
		((ISupportInitialize)nudMaxFrameRate).BeginInit();
		((ISupportInitialize)nudAOIheight).BeginInit();
		((ISupportInitialize)nudAOIwidth).BeginInit();
		SuspendLayout();
		componentResourceManager.ApplyResources(cmbCamModel, "cmbCamModel");
		cmbCamModel.DropDownStyle = ComboBoxStyle.DropDownList;
		cmbCamModel.FormattingEnabled = true;
		cmbCamModel.Name = "cmbCamModel";
		toolTip1.SetToolTip(cmbCamModel, componentResourceManager.GetString("cmbCamModel.ToolTip"));
		cmbCamModel.SelectedIndexChanged += cmbCamModel_SelectedIndexChanged;
		componentResourceManager.ApplyResources(label1, "label1");
		label1.Name = "label1";
		componentResourceManager.ApplyResources(nudMaxFrameRate, "nudMaxFrameRate");
		nudMaxFrameRate.Maximum = new decimal(new int[4] { 10000, 0, 0, 0 });
		nudMaxFrameRate.Minimum = new decimal(new int[4] { 1, 0, 0, 0 });
		nudMaxFrameRate.Name = "nudMaxFrameRate";
		toolTip1.SetToolTip(nudMaxFrameRate, componentResourceManager.GetString("nudMaxFrameRate.ToolTip"));
		nudMaxFrameRate.Value = new decimal(new int[4] { 100, 0, 0, 0 });
		nudMaxFrameRate.ValueChanged += nudMaxFrameRate_ValueChanged;
		nudAOIheight.Increment = new decimal(new int[4] { 16, 0, 0, 0 });
		componentResourceManager.ApplyResources(nudAOIheight, "nudAOIheight");
		nudAOIheight.Maximum = new decimal(new int[4] { 6400, 0, 0, 0 });
		nudAOIheight.Minimum = new decimal(new int[4] { 16, 0, 0, 0 });
		nudAOIheight.Name = "nudAOIheight";
		toolTip1.SetToolTip(nudAOIheight, componentResourceManager.GetString("nudAOIheight.ToolTip"));
		nudAOIheight.Value = new decimal(new int[4] { 16, 0, 0, 0 });
		nudAOIheight.ValueChanged += nudAOIheight_ValueChanged;
		componentResourceManager.ApplyResources(nudAOIwidth, "nudAOIwidth");
		nudAOIwidth.Increment = new decimal(new int[4] { 16, 0, 0, 0 });
		nudAOIwidth.Maximum = new decimal(new int[4] { 6400, 0, 0, 0 });
		nudAOIwidth.Minimum = new decimal(new int[4] { 16, 0, 0, 0 });
		nudAOIwidth.Name = "nudAOIwidth";
		toolTip1.SetToolTip(nudAOIwidth, componentResourceManager.GetString("nudAOIwidth.ToolTip"));
		nudAOIwidth.Value = new decimal(new int[4] { 480, 0, 0, 0 });
		nudAOIwidth.ValueChanged += nudAOIwidth_ValueChanged;
		componentResourceManager.ApplyResources(label2, "label2");
		label2.Name = "label2";
		componentResourceManager.ApplyResources(label3, "label3");
		label3.Name = "label3";
		componentResourceManager.ApplyResources(btnOk, "btnOk");
		btnOk.Name = "btnOk";
		btnOk.UseVisualStyleBackColor = true;
		btnOk.Click += btnOk_Click;
		componentResourceManager.ApplyResources(btnCancel, "btnCancel");
		btnCancel.DialogResult = DialogResult.Cancel;
		btnCancel.Name = "btnCancel";
		btnCancel.UseVisualStyleBackColor = true;
		btnCancel.Click += btnCancel_Click;
		componentResourceManager.ApplyResources(label4, "label4");
		label4.Name = "label4";
		componentResourceManager.ApplyResources(lblMaxExposure, "lblMaxExposure");
		lblMaxExposure.Name = "lblMaxExposure";
		componentResourceManager.ApplyResources(label5, "label5");
		label5.Name = "label5";
		componentResourceManager.ApplyResources(this, "$this");
		AutoScaleMode = AutoScaleMode.Font;
		CancelButton = btnCancel;
		Controls.Add(label5);
		Controls.Add(nudAOIwidth);
		Controls.Add(lblMaxExposure);
		Controls.Add(label4);
		Controls.Add(btnCancel);
		Controls.Add(btnOk);
		Controls.Add(label3);
		Controls.Add(label2);
		Controls.Add(nudAOIheight);
		Controls.Add(nudMaxFrameRate);
		Controls.Add(label1);
		Controls.Add(cmbCamModel);
		MaximizeBox = false;
		Name = "FrameRateCalculator";
		((ISupportInitialize)nudMaxFrameRate).EndInit();
		((ISupportInitialize)nudAOIheight).EndInit();
		((ISupportInitialize)nudAOIwidth).EndInit();
		ResumeLayout(false);
		PerformLayout();
	}
}
