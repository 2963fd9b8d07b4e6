/*
 * Shows one slider per video player so the user can line up a shared moment (a clap) across videos
 * and derive new synchronization offsets. The constructor copies the offsets, then Init builds the
 * rows and places each slider at the current time minus that video's offset. Each slider change is
 * reported through OnVideoClapChanged with the video index and its local time. Depending on the
 * selected radio button, moving one slider shifts no other, only the checked, or all other sliders
 * by the same amount, and Apply turns the final positions into offsets and a sync time read back
 * through the properties.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using DraleTix;

namespace Ralralin.Document_Forms
{
  public class ClapForm : Form
  {
    /// <summary>
    /// Raised with a video index and the time that video should show; subscribe before calling
    /// Init, which may raise it.
    /// </summary>
    public event PilotVideoDlg OnVideoClapChanged;

    private List<VideoPlayer>  player;
    private List<ClapCheckBox> checkBoxes;
    private List<ClapTrackBar> sliders;
    private int      nV;
    private double   framePeriod_;
    /// <summary>
    /// Cloned in the constructor, so the caller's array is only changed through SyncOffsets after
    /// Apply.
    /// </summary>
    private double[] offsets;
    private double[] durations;
    /// <summary>
    /// Last recorded slider value per video, used to measure how far a slider has just moved.
    /// </summary>
    private double[] mainTimes;
    private double   syncTime;
    /// <summary>
    /// True while a user move may propagate; cleared while OnModifyOne shifts other sliders, so
    /// their own ValueChanged events only record and notify.
    /// </summary>
    private bool     onClapChange;

    private System.ComponentModel.IContainer components;
    private Button      applyBtn;
    private Button      cancelBtn;
    private Label       syncLabel;
    private RadioButton nonBtn;
    private RadioButton checkBtn;
    private RadioButton intraRadioBtn;
    private ToolTip     toolTip;

    public ClapForm(Form owner,List<VideoPlayer> videoPlayers,double[] SyncOffsets,double framePeriod)
    {
      checkBoxes   = new List<ClapCheckBox>();
      sliders      = new List<ClapTrackBar>();
      onClapChange = true;
      InitializeComponent();
      Icon = Properties.Resources.Clap;
      intraRadioBtn.TabStop= false;
      Owner  = owner;
      player = videoPlayers;
      nV     = videoPlayers.Count;
      offsets= (double[])SyncOffsets.Clone();
      durations = new double[nV];
      mainTimes  = new double[nV];
      framePeriod_ = framePeriod;

      Opacity=0.85;
    }

    /// <summary>
    /// Builds one check box and track bar row per video, growing the form by one row each, with
    /// every track bar ranging from zero to the duration CDocument.ComputeDuration returns for
    /// these durations and offsets.
    /// </summary>
    public void Init(double currentTime)
    {
      int trackHeight = 28;
      int gap = trackHeight + 6;
      syncTime = currentTime;

      double maxArrival= Double.MinValue;
      for (int i=0; i<nV; i++)
      {
        if (offsets[i] > maxArrival) maxArrival = offsets[i];
        player[i].GetDuration(ref durations[i]);
      }

      double minval= CDocument.ComputeDuration(nV, durations, offsets);

      // Raising currentTime to the largest offset keeps every slider value at or above zero; e.g.
      // offsets {0, 500} and currentTime 200 give values 500 and 0.
      if (currentTime < maxArrival) currentTime = maxArrival;  // Evite de changer les rapports arrivee/depart apres calcul

      int xCheckBox  = 34;
      for (int i=0; i<nV; i++)
      {
        // The check box
        ClapCheckBox checkBox = new ClapCheckBox();
        checkBox.CheckAlign =ContentAlignment.MiddleRight;
        checkBox.TextAlign  =ContentAlignment.MiddleRight;
        checkBox.Text       =(i+1).ToString();
        checkBox.AutoSize = false;
        checkBox.Size = new Size(xCheckBox,24);
        checkBox.Location = new Point(12,12+i*gap);
        checkBox.TabStop = checkBox.Enabled = false;
        checkBox.NuVideo = i;
        checkBox.CheckedChanged += new EventHandler(OnCheck);
        checkBoxes.Add(checkBox);
        this.Controls.Add(checkBox);

        // The trackbar
        ClapTrackBar trackBar = new ClapTrackBar();
        trackBar.TickStyle = TickStyle.None;
        trackBar.AutoSize = false;
        trackBar.Size = new Size(507-(xCheckBox+6),trackHeight);
        trackBar.Location = new Point(xCheckBox+6+12,12+i*gap);
        trackBar.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
        this.Height +=gap;
        trackBar.Minimum = 0;
        trackBar.Maximum = (int) minval;
        // Steps use the frame period truncated to an integer, ten frames per large step.
        trackBar.SmallChange = trackBar.TickFrequency= (int) framePeriod_;
        trackBar.LargeChange = (int) framePeriod_*10;
        mainTimes[i] = trackBar.Value = (int) (currentTime-offsets[i]);
        trackBar.NuVideo = i;
        trackBar.ValueChanged += new EventHandler(OnModifyOne);

        sliders.Add(trackBar);
        this.Controls.Add(trackBar);
      }
      // The form may only grow horizontally, up to the width of the screen holding the owner, or
      // not at all if no screen is found.
      Screen screen = Utilities.GetScreen(PointToScreen(Owner.Location));
      MinimumSize = new Size(Width,Height);
      if (screen != null) MaximumSize = new Size(screen.Bounds.Width,Height);
      else MaximumSize = new Size(Width,Height);

      // Players only need moving when currentTime was raised above the given time.
      if (currentTime != syncTime)
      {
        for (int i=0; i<nV; i++)
        {
          if (OnVideoClapChanged != null) OnVideoClapChanged(this,new ClapEventArg(i,mainTimes[i]));
        }
      }
    }

    /// <summary>
    /// Handles every slider value change, including those set programmatically below, which
    /// re-enter here with onClapChange false.
    /// </summary>
    private void OnModifyOne(Object sender,EventArgs e)
    {
      ClapTrackBar tb = (ClapTrackBar) sender;

      if (nonBtn.Checked)
      {
        mainTimes[tb.NuVideo] = tb.Value;
        if (OnVideoClapChanged != null) OnVideoClapChanged(this,new ClapEventArg(tb.NuVideo,tb.Value));
        return;
      }

      if (!onClapChange)
      {
        mainTimes[tb.NuVideo] = tb.Value;
        if (OnVideoClapChanged != null) OnVideoClapChanged(this,new ClapEventArg(tb.NuVideo,tb.Value));
        return;
      }

      // The shift is measured against the value stored before this change; e.g. video 0 going from
      // 500 to 540 gives 40, so a following video 1 moves from 0 to 40.
      int deplac = (int) (tb.Value-mainTimes[tb.NuVideo]);
      mainTimes[tb.NuVideo] = tb.Value;
      if (OnVideoClapChanged != null) OnVideoClapChanged(this,new ClapEventArg(tb.NuVideo,tb.Value));
      onClapChange = false;

      for (int i=0; i<nV; i++)
      {
        if (tb.NuVideo == i) continue;
        // A shift that would leave a slider's range is skipped for that slider alone, so its
        // position relative to the moved one changes.
        if (intraRadioBtn.Checked || (checkBtn.Checked && checkBoxes[i].Checked))
        {
          int val = sliders[i].Value+deplac;
          if (val >= sliders[i].Minimum && val <= sliders[i].Maximum)
            sliders[i].Value = val;
        }
      }
      onClapChange = true;
    }
    /// <summary>
    /// Only in check mode does a check box enable or disable its own slider.
    /// </summary>
    private void OnCheck(Object sender,EventArgs e)
    {
      ClapCheckBox chb = sender as ClapCheckBox;
      if (chb != null)
        if (checkBtn.Checked) sliders[chb.NuVideo].Enabled = chb.Checked;
    }
    /// <summary>
    /// Runs whenever nonBtn's checked state changes, both when set and when cleared.
    /// </summary>
    private void OnAll(Object sender,EventArgs e)
    {
      for (int i=0; i<nV; i++)
      {
        checkBoxes[i].Enabled = false;
        sliders[i].Enabled = true;
      }
      nonBtn.TabStop=false;
    }

    private void OnCheckOnly(Object sender,EventArgs e)
    {
      for (int i=0; i<nV; i++)
      {
        sliders[i].Enabled =checkBoxes[i].Checked;
        checkBoxes[i].Enabled = true;
      }
      checkBtn.TabStop = false;
    }

    private void OnIntra(Object sender,EventArgs e)
    {
      for (int i=0; i<nV; i++)
      {
        checkBoxes[i].Enabled = false;
        sliders[i].Enabled = true;
      }
      intraRadioBtn.TabStop = false;
    }

    /// <summary>
    /// Takes the largest slider time as the sync time and each offset as the distance below it;
    /// e.g. mainTimes {300, 120} give offsets {0, 180} and sync time 300.
    /// </summary>
    private void Synchronize()
    {
      double maxArrival = double.MinValue;
      for (int i=0; i<nV; i++)
        if (mainTimes[i] > maxArrival) maxArrival=mainTimes[i];
      for (int i=0; i<nV; i++)
        offsets[i] = maxArrival-mainTimes[i];
      syncTime = maxArrival;
    }

    public double SyncTime
    {
      get { return syncTime; }
    }
    /// <summary>
    /// Returns the internal array itself, not a copy.
    /// </summary>
    public double[] SyncOffsets
    {
      get { return offsets; }
    }
    private void OnCancel(Object sender,EventArgs e)
    {
      DialogResult= DialogResult.Cancel;
      Close();
    }
    /// <summary>
    /// Offsets change only here, so Cancel leaves the constructor's copy as it was.
    /// </summary>
    private void OnApply(Object sender,EventArgs e)
    {
      Synchronize();
      DialogResult= DialogResult.OK;
      Close();
    }

    protected override void Dispose(bool disposing)
    {
      if (disposing && components != null)
        components.Dispose();
      base.Dispose(disposing);
    }

    private void InitializeComponent()
    {
      components = new System.ComponentModel.Container();
      System.ComponentModel.ComponentResourceManager resources = new global::Ralralin.ResourcesMgr.FormResources(typeof(ClapForm));
      applyBtn      = new Button();
      cancelBtn     = new Button();
      syncLabel     = new Label();
      nonBtn        = new RadioButton();
      checkBtn      = new RadioButton();
      intraRadioBtn = new RadioButton();
      toolTip       = new ToolTip(components);
      SuspendLayout();
      //
      // applyBtn
      //
      applyBtn.AccessibleDescription = null;
      applyBtn.AccessibleName = null;
      resources.ApplyResources(applyBtn, "applyBtn");
      applyBtn.BackgroundImage = null;
      applyBtn.Font = null;
      applyBtn.Name = "applyBtn";
      applyBtn.TabStop = false;
      toolTip.SetToolTip(applyBtn, resources.GetString("applyBtn.ToolTip"));
      applyBtn.UseVisualStyleBackColor = true;
      applyBtn.Click += new EventHandler(OnApply);
      //
      // cancelBtn
      //
      cancelBtn.AccessibleDescription = null;
      cancelBtn.AccessibleName = null;
      resources.ApplyResources(cancelBtn, "cancelBtn");
      cancelBtn.BackgroundImage = null;
      cancelBtn.DialogResult = DialogResult.Cancel;
      cancelBtn.Font = null;
      cancelBtn.Name = "cancelBtn";
      cancelBtn.TabStop = false;
      toolTip.SetToolTip(cancelBtn, resources.GetString("cancelBtn.ToolTip"));
      cancelBtn.UseVisualStyleBackColor = true;
      cancelBtn.Click += new EventHandler(OnCancel);
      //
      // syncLabel
      //
      syncLabel.AccessibleDescription = null;
      syncLabel.AccessibleName = null;
      resources.ApplyResources(syncLabel, "syncLabel");
      syncLabel.Font = null;
      syncLabel.Name = "syncLabel";
      toolTip.SetToolTip(syncLabel, resources.GetString("syncLabel.ToolTip"));
      //
      // nonBtn
      //
      nonBtn.AccessibleDescription = null;
      nonBtn.AccessibleName = null;
      resources.ApplyResources(nonBtn, "nonBtn");
      nonBtn.BackgroundImage = null;
      nonBtn.Font = null;
      nonBtn.Name = "nonBtn";
      toolTip.SetToolTip(nonBtn, resources.GetString("nonBtn.ToolTip"));
      nonBtn.UseVisualStyleBackColor = true;
      nonBtn.CheckedChanged += new EventHandler(OnAll);
      //
      // checkBtn
      //
      checkBtn.AccessibleDescription = null;
      checkBtn.AccessibleName = null;
      resources.ApplyResources(checkBtn, "checkBtn");
      checkBtn.BackgroundImage = null;
      checkBtn.Font = null;
      checkBtn.Name = "checkBtn";
      toolTip.SetToolTip(checkBtn, resources.GetString("checkBtn.ToolTip"));
      checkBtn.UseVisualStyleBackColor = true;
      checkBtn.CheckedChanged += new EventHandler(OnCheckOnly);
      //
      // intraRadioBtn
      //
      intraRadioBtn.AccessibleDescription = null;
      intraRadioBtn.AccessibleName = null;
      resources.ApplyResources(intraRadioBtn, "intraRadioBtn");
      intraRadioBtn.BackgroundImage = null;
      intraRadioBtn.Checked = true;
      intraRadioBtn.Font = null;
      intraRadioBtn.Name = "intraRadioBtn";
      intraRadioBtn.TabStop = true;
      toolTip.SetToolTip(intraRadioBtn, resources.GetString("intraRadioBtn.ToolTip"));
      intraRadioBtn.UseVisualStyleBackColor = true;
      intraRadioBtn.CheckedChanged += new EventHandler(OnIntra);
      //
      // ClapForm
      //
      AcceptButton = applyBtn;
      AccessibleDescription = null;
      AccessibleName = null;
      resources.ApplyResources(this, "$this");
      AutoScaleMode = AutoScaleMode.Font;
      BackgroundImage = null;
      CancelButton = cancelBtn;
      Controls.Add(intraRadioBtn);
      Controls.Add(checkBtn);
      Controls.Add(nonBtn);
      Controls.Add(syncLabel);
      Controls.Add(cancelBtn);
      Controls.Add(applyBtn);
      Font = null;
      MaximizeBox = false;
      MinimizeBox = false;
      Name = "ClapForm";
      ShowInTaskbar = false;
      toolTip.SetToolTip(this, resources.GetString("$this.ToolTip"));
      ResumeLayout(false);
      PerformLayout();
    }
  }

  /// <summary>
  /// Track bar carrying the index of its video so the shared ValueChanged handler knows which row
  /// moved.
  /// </summary>
  public class ClapTrackBar : TrackBar
  {
    private int nuVideo;
    public int NuVideo
    {
      get { return nuVideo; }
      set { nuVideo = value; }
    }

    /// <summary>
    /// After a mouse drag, snaps the value down to a multiple of SmallChange; e.g. SmallChange 40
    /// and value 130 become 120, raising ValueChanged once more.
    /// </summary>
    protected override void OnMouseUp(MouseEventArgs e)
    {
      base.OnMouseUp (e);
      if (Value % SmallChange != 0) Value = (Value/SmallChange)*SmallChange;
    }

  }

  /// <summary>
  /// Check box carrying its video index so OnCheck can find the matching slider.
  /// </summary>
  public class ClapCheckBox : CheckBox
  {
    private int nuVideo;
    public int NuVideo
    {
      get { return nuVideo; }
      set { nuVideo = value; }
    }
  }

  /// <summary>
  /// Event data for OnVideoClapChanged: a video index and the time that video should show.
  /// </summary>
  public class ClapEventArg : EventArgs
  {
    private int nuVideo;
    private double time;

    public ClapEventArg(int nuVideo,double time)
    {
      this.nuVideo = nuVideo;
      this.time    = time;
    }
    public int NuVideo
    {
      get { return nuVideo; }
    }
    public double Time
    {
      get { return time; }
    }
  }
}
