/*
 * Shows a marquee progress dialog while the document prepares its video files and closes itself
 * once preparation ends. A background thread started in the constructor polls every 100 ms, waits
 * for the window handle, then posts Close to the UI thread; Cancel aborts that thread and marks
 * the result as Cancel.
 */
using System;
using System.Windows.Forms;
using Ralralin;
using System.Management;
using System.Windows.Forms.VisualStyles;
using System.Threading;
using uEye;
using uEye.Defines;

namespace Ralralin.Document_Forms
{
  public class VideoFilesCheckerForm : Form
  {
    private CDocument doc;
    private Thread   thread;
    /// <summary>
    /// Set by Cancel; OnClosing turns it into the final dialog result.
    /// </summary>
    private bool     aborted;

    private System.ComponentModel.IContainer components;
    private Button      cancelBtn;
    private Label       infoLabel;
    private ProgressBar progressBar;

    public VideoFilesCheckerForm(CDocument doc)
    {
      InitializeComponent();
      this.doc = doc;
      DialogResult = DialogResult.OK;
      thread = new Thread(Run);
      thread.Start();
    }

    private void Run()
    {
      while (doc != null && doc.VideoFilesInPreparation)
        Thread.Sleep(100); 
      while (!IsHandleCreated)
        Thread.Sleep(10);
      // BeginInvoke needs a window handle, hence the wait above, and runs Close on the UI thread.
      BeginInvoke(new MethodInvoker(Close));
    }
    protected override void OnClosing(System.ComponentModel.CancelEventArgs e)
    {
      base.OnClosing(e);
      // Set after base handling so the aborted flag decides the result regardless of earlier
      // assignments.
      DialogResult = aborted?DialogResult.Cancel:DialogResult.OK;
    }

    private void OnCancel(Object sender,EventArgs e)
    {
      if (thread.IsAlive)
      {
        thread.Abort();
        // Join waits until the aborted polling thread has ended.
        thread.Join();
      }
      DialogResult = DialogResult.Cancel;
      aborted = true;
    }

    protected override void Dispose(bool disposing)
    {
      if (disposing && components != null)
        components.Dispose();
      base.Dispose(disposing);
    }

    private void InitializeComponent()
    {
      System.ComponentModel.ComponentResourceManager resources = new global::Ralralin.ResourcesMgr.FormResources(typeof(VideoFilesCheckerForm));
      cancelBtn   = new Button();
      infoLabel   = new Label();
      progressBar = new ProgressBar();
      SuspendLayout();
      //
      // cancelBtn
      //
      resources.ApplyResources(cancelBtn, "cancelBtn");
      cancelBtn.Name = "cancelBtn";
      cancelBtn.UseVisualStyleBackColor = true;
      cancelBtn.UseWaitCursor = true;
      cancelBtn.Click += new EventHandler(OnCancel);
      //
      // infoLabel
      //
      resources.ApplyResources(infoLabel, "infoLabel");
      infoLabel.Name = "infoLabel";
      //
      // progressBar
      //
      resources.ApplyResources(progressBar, "progressBar");
      progressBar.MarqueeAnimationSpeed = 50;
      progressBar.Name = "progressBar";
      progressBar.Step = 20;
      progressBar.Style = ProgressBarStyle.Marquee;
      //
      // VideoFilesCheckerForm
      //
      resources.ApplyResources(this, "$this");
      AutoScaleMode = AutoScaleMode.Font;
      ControlBox = false;
      Controls.Add(progressBar);
      Controls.Add(infoLabel);
      Controls.Add(cancelBtn);
      FormBorderStyle = FormBorderStyle.Fixed3D;
      MaximizeBox = false;
      MinimizeBox = false;
      Name = "VideoFilesCheckerForm";
      ShowInTaskbar = false;
      UseWaitCursor = true;
      ResumeLayout(false);
      PerformLayout();
    }
  }
}
