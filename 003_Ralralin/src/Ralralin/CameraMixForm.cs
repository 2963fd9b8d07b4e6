/*
 * Builds the form's whole control tree: it creates every control, applies resources by StringTable
 * key, wires handlers, and lays everything out once.
 */
using Microsoft.WindowsAPICodePack.Dialogs;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Runtime.CompilerServices;
using System.Windows.Forms;
using collection = System.Collections.Specialized;
using SAGAControlsLib1;
using uEye;

namespace Ralralin
{
  public partial class CameraMixForm : Form, IPrintableContents, IVideoForm, ICameraMixForm
  {
    /// <summary>
    /// Layout is suspended until every control is configured and added, then resumed at the end, so
    /// sizing runs once rather than per property.
    /// </summary>
    [MethodImpl(MethodImplOptions.NoInlining)]
    private void InitializeComponent()
    {
      components = new Container();
      System.ComponentModel.ComponentResourceManager componentResourceManager = new FormResources(typeof (CameraMixForm));
      toolStripContainer = new ToolStripContainer();
      mainSplitContainer = new SplitContainer();
      infoTabControl = new TabControl();
      detailsTabPage = new TabPage();
      detailsGroupBox = new GroupBox();
      detailsLabel1 = new Label();
      detailsLabel2 = new Label();
      detailsLabel3 = new Label();
      detailsTextBox1 = new TextBox();
      detailsLabel4 = new Label();
      detailsPictureBox = new PictureBox();
      dropletContextMenu = new ContextMenuStrip(components);
      dropletEditMenuItem = new ToolStripMenuItem();
      dropletSeparator1 = new ToolStripSeparator();
      dropletMenuItem1 = new ToolStripMenuItem();
      dropletMenuItem2 = new ToolStripMenuItem();
      dropletMenuItem3 = new ToolStripMenuItem();
      dropletMenuItem4 = new ToolStripMenuItem();
      dropletSeparator2 = new ToolStripSeparator();
      dropletCaptureMenuItem = new ToolStripMenuItem();
      viewDropletMenuItem = new ToolStripMenuItem();
      detailsLabel5 = new Label();
      detailsLabel6 = new Label();
      detailsTextBox2 = new TextBox();
      detailsRichTextBox = new RichTextBox();
      detailsLabel7 = new Label();
      detailsLabel8 = new Label();
      detailsLabel9 = new Label();
      detailsLabel10 = new Label();
      detailsLabel11 = new Label();
      detailsLabel12 = new Label();
      detailsLabel13 = new Label();
      detailsLabel14 = new Label();
      browseTabPage = new TabPage();
      browseSplitContainer = new SplitContainer();
      itemsTreeView = new TreeView();
      treeContextMenu = new ContextMenuStrip(components);
      treeDeleteMenuItem = new ToolStripMenuItem();
      treeImageList = new ImageList(components);
      itemGroupBox = new GroupBox();
      itemPictureBox = new PictureBox();
      itemTextBox1 = new TextBox();
      itemLabel1 = new Label();
      itemLabel2 = new Label();
      itemLabel3 = new Label();
      itemTextBox2 = new TextBox();
      itemRichTextBox = new RichTextBox();
      itemLabel4 = new Label();
      itemLabel5 = new Label();
      itemLabel6 = new Label();
      itemLabel7 = new Label();
      cameraGroupBox = new GroupBox();
      gainPictureBox = new PictureBox();
      gainBackgroundPictureBox = new PictureBox();
      scaleFloatTextBox = new FloatTextBox(components);
      cameraButton1 = new ImageXPButton();
      cameraButton2 = new ImageXPButton();
      cameraButton3 = new ImageXPButton();
      cameraLabel1 = new Label();
      cameraLabel2 = new Label();
      cameraNumericUpDown = new NumericUpDown();
      cameraButton4 = new ImageXPButton();
      cameraTextBox = new TextBox();
      videoGroupBox = new GroupBox();
      videoDropDownButton = new ImageXPButton();
      videoPanel = new Panel();
      videoStatusLabel = new Label();
      videoTrackBar = new VideoTrackBar2();
      setupToolStrip = new ToolStrip();
      lightingToolStripButton = new ToolStripButton();
      configurationToolStripButton = new ToolStripButton();
      settingsToolStripButton = new ToolStripButton();
      usersToolStripButton = new ToolStripButton();
      remoteStartToolStripButton = new ToolStripButton();
      mainToolStrip = new ToolStrip();
      printToolStripButton = new ToolStripButton();
      saveToolStripButton = new ToolStripButton();
      openToolStripButton = new ToolStripButton();
      addToolStripButton = new ToolStripButton();
      deleteToolStripButton = new ToolStripButton();
      mainToolStripSeparator1 = new ToolStripSeparator();
      plusToolStripButton = new ToolStripButton();
      videoToolStripButton = new ToolStripButton();
      dropletToolStripDropDownButton = new ToolStripDropDownButton();
      mainToolStripSeparator2 = new ToolStripSeparator();
      drawToolStripDropDownButton = new ToolStripDropDownButton();
      freeHandMenuItem = new ToolStripMenuItem();
      arrowMenuItem = new ToolStripMenuItem();
      pencilMenuItem = new ToolStripMenuItem();
      drawSeparator = new ToolStripSeparator();
      lineMenuItem = new ToolStripMenuItem();
      distanceMenuItem = new ToolStripMenuItem();
      ellipseMenuItem = new ToolStripMenuItem();
      circleMenuItem = new ToolStripMenuItem();
      textMenuItem = new ToolStripMenuItem();
      noteMenuItem = new ToolStripMenuItem();
      measureToolStripDropDownButton = new ToolStripDropDownButton();
      measureContextMenu = new ContextMenuStrip(components);
      markMenuItem = new ToolStripMenuItem();
      lengthMenuItem = new ToolStripMenuItem();
      semiCircleMenuItem = new ToolStripMenuItem();
      viewMeasureMenuItem = new ToolStripMenuItem();
      mainMenuStrip = new MenuStrip();
      fileMenuItem = new ToolStripMenuItem();
      fileSaveMenuItem = new ToolStripMenuItem();
      fileMenuItem2 = new ToolStripMenuItem();
      fileMenuItem3 = new ToolStripMenuItem();
      fileSettingsMenuItem = new ToolStripMenuItem();
      fileSeparator1 = new ToolStripSeparator();
      fileMenuItem5 = new ToolStripMenuItem();
      fileMenuItem6 = new ToolStripMenuItem();
      fileMenuItem7 = new ToolStripMenuItem();
      fileSeparator2 = new ToolStripSeparator();
      fileDeleteListMenuItem = new ToolStripMenuItem();
      fileSeparator3 = new ToolStripSeparator();
      fileMenuItem9 = new ToolStripMenuItem();
      imageMenuItem = new ToolStripMenuItem();
      imageCutMenuItem = new ToolStripMenuItem();
      imageMenuItem2 = new ToolStripMenuItem();
      imageSeparator = new ToolStripSeparator();
      imageCopyMenuItem = new ToolStripMenuItem();
      imageCopyAllMenuItem = new ToolStripMenuItem();
      imageSaveAsMenuItem = new ToolStripMenuItem();
      drawingMenuItem = new ToolStripMenuItem();
      drawingBackColorMenuItem = new ToolStripMenuItem();
      drawingBorderColorMenuItem = new ToolStripMenuItem();
      drawingSeparator1 = new ToolStripSeparator();
      drawingDeleteMenuItem = new ToolStripMenuItem();
      drawingNewZoneMenuItem = new ToolStripMenuItem();
      drawingSeparator2 = new ToolStripSeparator();
      drawingDistanceMenuItem = new ToolStripMenuItem();
      drawingRulerMenuItem = new ToolStripMenuItem();
      drawingSeparator3 = new ToolStripSeparator();
      drawingDeleteAllMenuItem = new ToolStripMenuItem();
      copyMenuItem = new ToolStripMenuItem();
      copyBackColorMenuItem = new ToolStripMenuItem();
      copyBorderColorMenuItem = new ToolStripMenuItem();
      copySeparator1 = new ToolStripSeparator();
      copyMenuItem1 = new ToolStripMenuItem();
      copyMenuItem2 = new ToolStripMenuItem();
      copySeparator2 = new ToolStripSeparator();
      copyMenuItem3 = new ToolStripMenuItem();
      copyMenuItem4 = new ToolStripMenuItem();
      copyMenuItem5 = new ToolStripMenuItem();
      copySeparator3 = new ToolStripSeparator();
      copyEditMenuItem = new ToolStripMenuItem();
      viewMenuItem = new ToolStripMenuItem();
      viewMenuItem1 = new ToolStripMenuItem();
      viewMenuItem2 = new ToolStripMenuItem();
      viewMenuItem3 = new ToolStripMenuItem();
      viewMenuItem4 = new ToolStripMenuItem();
      viewMenuItem5 = new ToolStripMenuItem();
      viewMenuItem6 = new ToolStripMenuItem();
      analysisMenuItem = new ToolStripMenuItem();
      analysisSeparator1 = new ToolStripSeparator();
      analysisMenuItem1 = new ToolStripMenuItem();
      analysisMenuItem2 = new ToolStripMenuItem();
      analysisVideoMenuItem = new ToolStripMenuItem();
      analysisSeparator2 = new ToolStripSeparator();
      analysisMeasureMenuItem = new ToolStripMenuItem();
      analysisNewZoneMenuItem = new ToolStripMenuItem();
      analysisSeparator3 = new ToolStripSeparator();
      analysisMarkMenuItem = new ToolStripMenuItem();
      analysisMenuItem3 = new ToolStripMenuItem();
      analysisSeparator4 = new ToolStripSeparator();
      analysisMenuItem4 = new ToolStripMenuItem();
      exportMenuItem = new ToolStripMenuItem();
      exportCopyMenuItem = new ToolStripMenuItem();
      exportKmzMenuItem = new ToolStripMenuItem();
      exportSeparator1 = new ToolStripSeparator();
      exportRerunMenuItem = new ToolStripMenuItem();
      exportXlsMenuItem = new ToolStripMenuItem();
      exportSeparator2 = new ToolStripSeparator();
      exportPolygonMenuItem = new ToolStripMenuItem();
      statusStrip = new StatusStrip();
      statusLabel = new ToolStripStatusLabel();
      errorStatusLabel = new ToolStripStatusLabel();
      statusProgressBar = new ToolStripProgressBar();
      okStatusLabel = new ToolStripStatusLabel();
      toolTip = new ToolTip(components);
      listContextMenu = new ContextMenuStrip(components);
      listModifyMenuItem = new ToolStripMenuItem();
      listExcelMenuItem = new ToolStripMenuItem();
      listOptionsMenuItem = new ToolStripMenuItem();
      listOption1MenuItem = new ToolStripMenuItem();
      listOption2MenuItem = new ToolStripMenuItem();
      listOption3MenuItem = new ToolStripMenuItem();
      listOption4MenuItem = new ToolStripMenuItem();
      mainImageList = new ImageList(components);
      openFileDialog = new OpenFileDialog();
      saveFileDialog = new SaveFileDialog();
      spareMenuItem = new ToolStripMenuItem();
      optionsContextMenu = new ContextMenuStrip(components);
      optionsMenuItem1 = new ToolStripMenuItem();
      optionsMenuItem2 = new ToolStripMenuItem();
      optionsMenuItem3 = new ToolStripMenuItem();
      optionsMenuItem4 = new ToolStripMenuItem();
      optionsMenuItem = new ToolStripMenuItem();
      captureContextMenu = new ContextMenuStrip(components);
      captureCameraMenuItem = new ToolStripMenuItem();
      captureSeparator1 = new ToolStripSeparator();
      captureAttributeMenuItem = new ToolStripMenuItem();
      captureMenuItem2 = new ToolStripMenuItem();
      captureSeparator2 = new ToolStripSeparator();
      captureDataMenuItem = new ToolStripMenuItem();
      captureMenuItem4 = new ToolStripMenuItem();
      picturesContextMenu = new ContextMenuStrip(components);
      picturesMarkMenuItem = new ToolStripMenuItem();
      picturesSeparator = new ToolStripSeparator();
      picturesCopyMenuItem = new ToolStripMenuItem();
      importFileDialog = new OpenFileDialog();
      soundButton = new ImagButton();
      toolStripContainer.ContentPanel.SuspendLayout();
      toolStripContainer.TopToolStripPanel.SuspendLayout();
      toolStripContainer.SuspendLayout();
      ((ISupportInitialize) mainSplitContainer).BeginInit();
      mainSplitContainer.Panel1.SuspendLayout();
      mainSplitContainer.Panel2.SuspendLayout();
      mainSplitContainer.SuspendLayout();
      infoTabControl.SuspendLayout();
      detailsTabPage.SuspendLayout();
      detailsGroupBox.SuspendLayout();
      ((ISupportInitialize) detailsPictureBox).BeginInit();
      dropletContextMenu.SuspendLayout();
      browseTabPage.SuspendLayout();
      ((ISupportInitialize) browseSplitContainer).BeginInit();
      browseSplitContainer.Panel1.SuspendLayout();
      browseSplitContainer.Panel2.SuspendLayout();
      browseSplitContainer.SuspendLayout();
      treeContextMenu.SuspendLayout();
      itemGroupBox.SuspendLayout();
      ((ISupportInitialize) itemPictureBox).BeginInit();
      cameraGroupBox.SuspendLayout();
      ((ISupportInitialize) gainPictureBox).BeginInit();
      ((ISupportInitialize) gainBackgroundPictureBox).BeginInit();
      ((ISupportInitialize) cameraNumericUpDown).BeginInit();
      videoGroupBox.SuspendLayout();
      videoPanel.SuspendLayout();
      setupToolStrip.SuspendLayout();
      mainToolStrip.SuspendLayout();
      measureContextMenu.SuspendLayout();
      mainMenuStrip.SuspendLayout();
      statusStrip.SuspendLayout();
      listContextMenu.SuspendLayout();
      optionsContextMenu.SuspendLayout();
      captureContextMenu.SuspendLayout();
      picturesContextMenu.SuspendLayout();
      ((ISupportInitialize) soundButton).BeginInit();
      SuspendLayout();
      toolStripContainer.BottomToolStripPanel.BackColor = System.Drawing.SystemColors.Control;
      toolStripContainer.ContentPanel.Controls.Add(mainSplitContainer);
      componentResourceManager.ApplyResources(toolStripContainer.ContentPanel, StringTable.Get(7980));
      componentResourceManager.ApplyResources(toolStripContainer, StringTable.Get(8048));
      toolStripContainer.LeftToolStripPanel.BackColor = System.Drawing.SystemColors.Control;
      toolStripContainer.Name = StringTable.Get(8048);
      toolStripContainer.RightToolStripPanel.BackColor = System.Drawing.SystemColors.Control;
      toolStripContainer.TopToolStripPanel.BackColor = System.Drawing.SystemColors.Control;
      toolStripContainer.TopToolStripPanel.Controls.Add(setupToolStrip);
      toolStripContainer.TopToolStripPanel.Controls.Add(mainToolStrip);
      componentResourceManager.ApplyResources(mainSplitContainer, StringTable.Get(8090));
      mainSplitContainer.FixedPanel = FixedPanel.Panel1;
      mainSplitContainer.Name = StringTable.Get(8090);
      mainSplitContainer.Panel1.Controls.Add(infoTabControl);
      mainSplitContainer.Panel2.Controls.Add(cameraGroupBox);
      mainSplitContainer.Panel2.Controls.Add(videoGroupBox);
      infoTabControl.Controls.Add(detailsTabPage);
      infoTabControl.Controls.Add(browseTabPage);
      componentResourceManager.ApplyResources(infoTabControl, StringTable.Get(8124));
      infoTabControl.Name = StringTable.Get(8124);
      infoTabControl.SelectedIndex = 0;
      detailsTabPage.Controls.Add(detailsGroupBox);
      componentResourceManager.ApplyResources(detailsTabPage, StringTable.Get(8150));
      detailsTabPage.Name = StringTable.Get(8150);
      detailsTabPage.UseVisualStyleBackColor = true;
      componentResourceManager.ApplyResources(detailsGroupBox, StringTable.Get(8184));
      detailsGroupBox.Controls.Add(detailsLabel1);
      detailsGroupBox.Controls.Add(detailsLabel2);
      detailsGroupBox.Controls.Add(detailsLabel3);
      detailsGroupBox.Controls.Add(detailsTextBox1);
      detailsGroupBox.Controls.Add(detailsLabel4);
      detailsGroupBox.Controls.Add(detailsPictureBox);
      detailsGroupBox.Controls.Add(detailsLabel5);
      detailsGroupBox.Controls.Add(detailsLabel6);
      detailsGroupBox.Controls.Add(detailsTextBox2);
      detailsGroupBox.Controls.Add(detailsRichTextBox);
      detailsGroupBox.Controls.Add(detailsLabel7);
      detailsGroupBox.Controls.Add(detailsLabel8);
      detailsGroupBox.Controls.Add(detailsLabel9);
      detailsGroupBox.Controls.Add(detailsLabel10);
      detailsGroupBox.Controls.Add(detailsLabel11);
      detailsGroupBox.Controls.Add(detailsLabel12);
      detailsGroupBox.Controls.Add(detailsLabel13);
      detailsGroupBox.Controls.Add(detailsLabel14);
      detailsGroupBox.Name = StringTable.Get(8184);
      detailsGroupBox.TabStop = false;
      componentResourceManager.ApplyResources(detailsLabel1, StringTable.Get(8212));
      detailsLabel1.Name = StringTable.Get(8212);
      componentResourceManager.ApplyResources(detailsLabel2, StringTable.Get(8240));
      detailsLabel2.Name = StringTable.Get(8240);
      componentResourceManager.ApplyResources(detailsLabel3, StringTable.Get(8270));
      detailsLabel3.Name = StringTable.Get(8270);
      componentResourceManager.ApplyResources(detailsTextBox1, StringTable.Get(8302));
      detailsTextBox1.Name = StringTable.Get(8302);
      toolTip.SetToolTip(detailsTextBox1, componentResourceManager.GetString(StringTable.Get(8334)));
      detailsTextBox1.TextChanged += detailsTextBox1_TextChanged;
      componentResourceManager.ApplyResources(detailsLabel4, StringTable.Get(8382));
      detailsLabel4.Name = StringTable.Get(8382);
      componentResourceManager.ApplyResources(detailsPictureBox, StringTable.Get(8404));
      detailsPictureBox.ContextMenuStrip = dropletContextMenu;
      detailsPictureBox.Name = StringTable.Get(8404);
      detailsPictureBox.TabStop = false;
      toolTip.SetToolTip(detailsPictureBox, componentResourceManager.GetString(StringTable.Get(8426)));
      dropletContextMenu.Items.AddRange(new ToolStripItem[8]
      {
        dropletEditMenuItem,
        dropletSeparator1,
        dropletMenuItem1,
        dropletMenuItem2,
        dropletMenuItem3,
        dropletMenuItem4,
        dropletSeparator2,
        dropletCaptureMenuItem
      });
      dropletContextMenu.Name = StringTable.Get(8464);
      dropletContextMenu.OwnerItem = dropletToolStripDropDownButton;
      componentResourceManager.ApplyResources(dropletContextMenu, StringTable.Get(8464));
      dropletContextMenu.Opening += dropletContextMenu_Opening;
      dropletEditMenuItem.Image = Resources.Edit_red;
      dropletEditMenuItem.Name = StringTable.Get(8510);
      componentResourceManager.ApplyResources(dropletEditMenuItem, StringTable.Get(8510));
      dropletEditMenuItem.Click += dropletEditMenuItem_Click;
      dropletSeparator1.Name = StringTable.Get(8574);
      componentResourceManager.ApplyResources(dropletSeparator1, StringTable.Get(8574));
      dropletMenuItem1.Name = StringTable.Get(8616);
      componentResourceManager.ApplyResources(dropletMenuItem1, StringTable.Get(8616));
      dropletMenuItem1.Click += dropletMenuItem1_Click;
      dropletMenuItem2.Name = StringTable.Get(8698);
      componentResourceManager.ApplyResources(dropletMenuItem2, StringTable.Get(8698));
      dropletMenuItem2.Click += dropletMenuItem2_Click;
      dropletMenuItem3.Name = StringTable.Get(8780);
      componentResourceManager.ApplyResources(dropletMenuItem3, StringTable.Get(8780));
      dropletMenuItem3.Click += dropletMenuItem3_Click;
      dropletMenuItem4.Name = StringTable.Get(8862);
      componentResourceManager.ApplyResources(dropletMenuItem4, StringTable.Get(8862));
      dropletMenuItem4.Click += dropletMenuItem4_Click;
      dropletSeparator2.Name = StringTable.Get(8944);
      componentResourceManager.ApplyResources(dropletSeparator2, StringTable.Get(8944));
      dropletCaptureMenuItem.Image = Resources.Camera;
      dropletCaptureMenuItem.Name = StringTable.Get(8986);
      componentResourceManager.ApplyResources(dropletCaptureMenuItem, StringTable.Get(8986));
      dropletCaptureMenuItem.Click += dropletCaptureMenuItem_Click;
      viewDropletMenuItem.DropDown = dropletContextMenu;
      viewDropletMenuItem.Image = Resources._18px_Blinking_droplet_svg;
      viewDropletMenuItem.Name = StringTable.Get(9050);
      componentResourceManager.ApplyResources(viewDropletMenuItem, StringTable.Get(9050));
      componentResourceManager.ApplyResources(detailsLabel5, StringTable.Get(9080));
      detailsLabel5.Name = StringTable.Get(9080);
      componentResourceManager.ApplyResources(detailsLabel6, StringTable.Get(9100));
      detailsLabel6.Name = StringTable.Get(9100);
      componentResourceManager.ApplyResources(detailsTextBox2, StringTable.Get(9120));
      detailsTextBox2.Name = StringTable.Get(9120);
      toolTip.SetToolTip(detailsTextBox2, componentResourceManager.GetString(StringTable.Get(9146)));
      detailsTextBox2.TextChanged += detailsTextBox2_TextChanged;
      componentResourceManager.ApplyResources(detailsRichTextBox, StringTable.Get(9188));
      detailsRichTextBox.Name = StringTable.Get(9188);
      detailsRichTextBox.TextChanged += detailsRichTextBox_TextChanged;
      componentResourceManager.ApplyResources(detailsLabel7, StringTable.Get(9220));
      detailsLabel7.Name = StringTable.Get(9220);
      componentResourceManager.ApplyResources(detailsLabel8, StringTable.Get(9248));
      detailsLabel8.Name = StringTable.Get(9248);
      componentResourceManager.ApplyResources(detailsLabel9, StringTable.Get(9274));
      detailsLabel9.Name = StringTable.Get(9274);
      componentResourceManager.ApplyResources(detailsLabel10, StringTable.Get(9296));
      detailsLabel10.Name = StringTable.Get(9296);
      componentResourceManager.ApplyResources(detailsLabel11, StringTable.Get(9324));
      detailsLabel11.Name = StringTable.Get(9324);
      componentResourceManager.ApplyResources(detailsLabel12, StringTable.Get(9352));
      detailsLabel12.Name = StringTable.Get(9352);
      componentResourceManager.ApplyResources(detailsLabel13, StringTable.Get(9382));
      detailsLabel13.Name = StringTable.Get(9382);
      componentResourceManager.ApplyResources(detailsLabel14, StringTable.Get(9410));
      detailsLabel14.Name = StringTable.Get(9410);
      browseTabPage.Controls.Add(browseSplitContainer);
      componentResourceManager.ApplyResources(browseTabPage, StringTable.Get(9432));
      browseTabPage.Name = StringTable.Get(9432);
      browseTabPage.UseVisualStyleBackColor = true;
      componentResourceManager.ApplyResources(browseSplitContainer, StringTable.Get(9472));
      browseSplitContainer.Name = StringTable.Get(9472);
      componentResourceManager.ApplyResources(browseSplitContainer.Panel1, StringTable.Get(9526));
      browseSplitContainer.Panel1.Controls.Add(itemsTreeView);
      browseSplitContainer.Panel2.Controls.Add(itemGroupBox);
      itemsTreeView.ContextMenuStrip = treeContextMenu;
      componentResourceManager.ApplyResources(itemsTreeView, StringTable.Get(9594));
      itemsTreeView.ImageList = treeImageList;
      itemsTreeView.Name = StringTable.Get(9594);
      itemsTreeView.ShowNodeToolTips = true;
      toolTip.SetToolTip(itemsTreeView, componentResourceManager.GetString(StringTable.Get(9616)));
      itemsTreeView.BeforeLabelEdit += itemsTreeView_BeforeLabelEdit;
      itemsTreeView.AfterLabelEdit += itemsTreeView_AfterLabelEdit;
      itemsTreeView.AfterSelect += itemsTreeView_AfterSelect;
      itemsTreeView.NodeMouseClick += itemsTreeView_NodeMouseClick;
      itemsTreeView.DoubleClick += itemsTreeView_DoubleClick;
      treeContextMenu.Items.AddRange(new ToolStripItem[1]
      {
        treeDeleteMenuItem
      });
      treeContextMenu.Name = StringTable.Get(9654);
      componentResourceManager.ApplyResources(treeContextMenu, StringTable.Get(9654));
      treeDeleteMenuItem.Image = Resources.Delete;
      treeDeleteMenuItem.Name = StringTable.Get(9698);
      componentResourceManager.ApplyResources(treeDeleteMenuItem, StringTable.Get(9698));
      treeDeleteMenuItem.Click += treeDeleteMenuItem_Click;
      SetImageStream(treeImageList, componentResourceManager.GetObject(StringTable.Get(9750)), 3);
      treeImageList.TransparentColor = System.Drawing.Color.Transparent;
      treeImageList.Images.SetKeyName(0, StringTable.Get(9818));
      treeImageList.Images.SetKeyName(1, StringTable.Get(9846));
      treeImageList.Images.SetKeyName(2, StringTable.Get(9870));
      componentResourceManager.ApplyResources(itemGroupBox, StringTable.Get(9904));
      itemGroupBox.Controls.Add(itemPictureBox);
      itemGroupBox.Controls.Add(itemTextBox1);
      itemGroupBox.Controls.Add(itemLabel1);
      itemGroupBox.Controls.Add(itemLabel2);
      itemGroupBox.Controls.Add(itemLabel3);
      itemGroupBox.Controls.Add(itemTextBox2);
      itemGroupBox.Controls.Add(itemRichTextBox);
      itemGroupBox.Controls.Add(itemLabel4);
      itemGroupBox.Controls.Add(itemLabel5);
      itemGroupBox.Controls.Add(itemLabel6);
      itemGroupBox.Controls.Add(itemLabel7);
      itemGroupBox.Name = StringTable.Get(9904);
      itemGroupBox.TabStop = false;
      componentResourceManager.ApplyResources(itemPictureBox, StringTable.Get(9940));
      itemPictureBox.Name = StringTable.Get(9940);
      itemPictureBox.TabStop = false;
      componentResourceManager.ApplyResources(itemTextBox1, StringTable.Get(9982));
      itemTextBox1.Name = StringTable.Get(9982);
      itemTextBox1.ReadOnly = true;
      toolTip.SetToolTip(itemTextBox1, componentResourceManager.GetString(StringTable.Get(10022)));
      componentResourceManager.ApplyResources(itemLabel1, StringTable.Get(10078));
      itemLabel1.Name = StringTable.Get(10078);
      componentResourceManager.ApplyResources(itemLabel2, StringTable.Get(10108));
      itemLabel2.Name = StringTable.Get(10108);
      componentResourceManager.ApplyResources(itemLabel3, StringTable.Get(10140));
      itemLabel3.Name = StringTable.Get(10140);
      componentResourceManager.ApplyResources(itemTextBox2, StringTable.Get(10172));
      itemTextBox2.Name = StringTable.Get(10172);
      itemTextBox2.ReadOnly = true;
      toolTip.SetToolTip(itemTextBox2, componentResourceManager.GetString(StringTable.Get(10206)));
      componentResourceManager.ApplyResources(itemRichTextBox, StringTable.Get(10256));
      itemRichTextBox.Name = StringTable.Get(10256);
      itemRichTextBox.ReadOnly = true;
      componentResourceManager.ApplyResources(itemLabel4, StringTable.Get(10296));
      itemLabel4.Name = StringTable.Get(10296);
      componentResourceManager.ApplyResources(itemLabel5, StringTable.Get(10326));
      itemLabel5.Name = StringTable.Get(10326);
      componentResourceManager.ApplyResources(itemLabel6, StringTable.Get(10362));
      itemLabel6.Name = StringTable.Get(10362);
      componentResourceManager.ApplyResources(itemLabel7, StringTable.Get(10398));
      itemLabel7.Name = StringTable.Get(10398);
      componentResourceManager.ApplyResources(cameraGroupBox, StringTable.Get(10428));
      cameraGroupBox.Controls.Add(gainPictureBox);
      cameraGroupBox.Controls.Add(gainBackgroundPictureBox);
      cameraGroupBox.Controls.Add(scaleFloatTextBox);
      cameraGroupBox.Controls.Add(cameraButton1);
      cameraGroupBox.Controls.Add(cameraButton2);
      cameraGroupBox.Controls.Add(cameraButton3);
      cameraGroupBox.Controls.Add(cameraLabel1);
      cameraGroupBox.Controls.Add(cameraLabel2);
      cameraGroupBox.Controls.Add(cameraNumericUpDown);
      cameraGroupBox.Controls.Add(cameraButton4);
      cameraGroupBox.Controls.Add(cameraTextBox);
      cameraGroupBox.Name = StringTable.Get(10428);
      cameraGroupBox.TabStop = false;
      gainPictureBox.Image = Resources.aG2;
      componentResourceManager.ApplyResources(gainPictureBox, StringTable.Get(10462));
      gainPictureBox.Name = StringTable.Get(10462);
      gainPictureBox.TabStop = false;
      toolTip.SetToolTip(gainPictureBox, componentResourceManager.GetString(StringTable.Get(10510)));
      gainPictureBox.Click += gainPictureBox_Click;
      gainPictureBox.MouseEnter += gainPictureBox_MouseEnter;
      gainPictureBox.MouseLeave += gainPictureBox_MouseLeave;
      gainBackgroundPictureBox.Image = Resources.aG1;
      componentResourceManager.ApplyResources(gainBackgroundPictureBox, StringTable.Get(10574));
      gainBackgroundPictureBox.Name = StringTable.Get(10574);
      gainBackgroundPictureBox.TabStop = false;
      componentResourceManager.ApplyResources(scaleFloatTextBox, StringTable.Get(10612));
      scaleFloatTextBox.Name = StringTable.Get(10612);
      toolTip.SetToolTip(scaleFloatTextBox, componentResourceManager.GetString(StringTable.Get(10646)));
      scaleFloatTextBox.Value = 1.0;
      componentResourceManager.ApplyResources(cameraButton1, StringTable.Get(10696));
      cameraButton1.GenerateDisabledImage = true;
      cameraButton1.Name = StringTable.Get(10696);
      cameraButton1.ThemedImage = (Image) componentResourceManager.GetObject(StringTable.Get(10728));
      toolTip.SetToolTip(cameraButton1, componentResourceManager.GetString(StringTable.Get(10784)));
      cameraButton1.Click += cameraButton1_Click;
      componentResourceManager.ApplyResources(cameraButton2, StringTable.Get(10832));
      cameraButton2.GenerateDisabledImage = true;
      cameraButton2.Name = StringTable.Get(10832);
      cameraButton2.ThemedImage = (Image) componentResourceManager.GetObject(StringTable.Get(10860));
      toolTip.SetToolTip(cameraButton2, componentResourceManager.GetString(StringTable.Get(10912)));
      cameraButton2.Click += cameraButton2_Click;
      componentResourceManager.ApplyResources(cameraButton3, StringTable.Get(10956));
      cameraButton3.GenerateDisabledImage = true;
      cameraButton3.Name = StringTable.Get(10956);
      cameraButton3.ThemedImage = (Image) componentResourceManager.GetObject(StringTable.Get(10986));
      toolTip.SetToolTip(cameraButton3, componentResourceManager.GetString(StringTable.Get(11040)));
      cameraButton3.Click += cameraButton3_Click;
      componentResourceManager.ApplyResources(cameraLabel1, StringTable.Get(11086));
      cameraLabel1.FlatStyle = FlatStyle.System;
      cameraLabel1.Name = StringTable.Get(11086);
      componentResourceManager.ApplyResources(cameraLabel2, StringTable.Get(11102));
      cameraLabel2.FlatStyle = FlatStyle.System;
      cameraLabel2.Name = StringTable.Get(11102);
      componentResourceManager.ApplyResources(cameraNumericUpDown, StringTable.Get(11122));
      cameraNumericUpDown.Maximum = 4M;
      cameraNumericUpDown.Name = StringTable.Get(11122);
      toolTip.SetToolTip(cameraNumericUpDown, componentResourceManager.GetString(StringTable.Get(11170)));
      cameraNumericUpDown.Value = 1M;
      cameraNumericUpDown.ValueChanged += cameraNumericUpDown_ValueChanged;
      componentResourceManager.ApplyResources(cameraButton4, StringTable.Get(11234));
      cameraButton4.GenerateDisabledImage = true;
      cameraButton4.Name = StringTable.Get(11234);
      cameraButton4.ThemedImage = (Image) componentResourceManager.GetObject(StringTable.Get(11260));
      toolTip.SetToolTip(cameraButton4, componentResourceManager.GetString(StringTable.Get(11310)));
      cameraButton4.Click += cameraButton4_Click;
      componentResourceManager.ApplyResources(cameraTextBox, StringTable.Get(11352));
      cameraTextBox.Name = StringTable.Get(11352);
      cameraTextBox.ReadOnly = true;
      toolTip.SetToolTip(cameraTextBox, componentResourceManager.GetString(StringTable.Get(11396)));
      componentResourceManager.ApplyResources(videoGroupBox, StringTable.Get(11456));
      videoGroupBox.Controls.Add(soundButton);
      videoGroupBox.Controls.Add(videoDropDownButton);
      videoGroupBox.Controls.Add(videoPanel);
      videoGroupBox.Name = StringTable.Get(11456);
      videoGroupBox.TabStop = false;
      videoDropDownButton.DropDown = true;
      componentResourceManager.ApplyResources(videoDropDownButton, StringTable.Get(11484));
      videoDropDownButton.GenerateDisabledImage = true;
      videoDropDownButton.Name = StringTable.Get(11484);
      videoDropDownButton.ThemedImage = (Image) componentResourceManager.GetObject(StringTable.Get(11518));
      toolTip.SetToolTip(videoDropDownButton, componentResourceManager.GetString(StringTable.Get(11576)));
      componentResourceManager.ApplyResources(videoPanel, StringTable.Get(11626));
      videoPanel.BorderStyle = BorderStyle.FixedSingle;
      videoPanel.Controls.Add(videoStatusLabel);
      videoPanel.Controls.Add(videoTrackBar);
      videoPanel.Name = StringTable.Get(11626);
      componentResourceManager.ApplyResources(videoStatusLabel, StringTable.Get(11656));
      videoStatusLabel.ForeColor = System.Drawing.Color.OrangeRed;
      videoStatusLabel.Name = StringTable.Get(11656);
      componentResourceManager.ApplyResources(videoTrackBar, StringTable.Get(11686));
      videoTrackBar.AutoPlayEnabled = true;
      videoTrackBar.BackColor = System.Drawing.SystemColors.ControlDark;
      videoTrackBar.CursorValue = 0L;
      videoTrackBar.CursorValueStep = 20L;
      videoTrackBar.LeftLimitValue = 0L;
      videoTrackBar.Name = StringTable.Get(11686);
      videoTrackBar.RightLimitValue = 5000L;
      videoTrackBar.SignalOnlyIfLastTickProcessed = false;
      videoTrackBar.UseAccurateTimer = true;
      setupToolStrip.BackColor = System.Drawing.SystemColors.Control;
      componentResourceManager.ApplyResources(setupToolStrip, StringTable.Get(11718));
      setupToolStrip.ImageScalingSize = new System.Drawing.Size(32, 32);
      setupToolStrip.Items.AddRange(new ToolStripItem[5]
      {
        lightingToolStripButton,
        configurationToolStripButton,
        settingsToolStripButton,
        usersToolStripButton,
        remoteStartToolStripButton
      });
      setupToolStrip.Name = StringTable.Get(11718);
      lightingToolStripButton.DisplayStyle = ToolStripItemDisplayStyle.Image;
      lightingToolStripButton.Image = Resources.lighting;
      componentResourceManager.ApplyResources(lightingToolStripButton, StringTable.Get(11754));
      lightingToolStripButton.Name = StringTable.Get(11754);
      lightingToolStripButton.Click += lightingToolStripButton_Click;
      configurationToolStripButton.DisplayStyle = ToolStripItemDisplayStyle.Image;
      configurationToolStripButton.Image = Resources.configuration;
      componentResourceManager.ApplyResources(configurationToolStripButton, StringTable.Get(11796));
      configurationToolStripButton.Name = StringTable.Get(11796);
      configurationToolStripButton.Click += configurationToolStripButton_Click;
      settingsToolStripButton.DisplayStyle = ToolStripItemDisplayStyle.Image;
      settingsToolStripButton.Image = Resources.gear;
      componentResourceManager.ApplyResources(settingsToolStripButton, StringTable.Get(11838));
      settingsToolStripButton.Name = StringTable.Get(11838);
      settingsToolStripButton.Click += settingsToolStripButton_Click;
      usersToolStripButton.DisplayStyle = ToolStripItemDisplayStyle.Image;
      usersToolStripButton.Image = Resources.patologistas;
      componentResourceManager.ApplyResources(usersToolStripButton, StringTable.Get(11880));
      usersToolStripButton.Name = StringTable.Get(11880);
      usersToolStripButton.Click += usersToolStripButton_Click;
      remoteStartToolStripButton.DisplayStyle = ToolStripItemDisplayStyle.Image;
      remoteStartToolStripButton.Image = Resources.IconRemoteStart;
      componentResourceManager.ApplyResources(remoteStartToolStripButton, StringTable.Get(11928));
      remoteStartToolStripButton.Name = StringTable.Get(11928);
      remoteStartToolStripButton.Click += remoteStartToolStripButton_Click;
      mainToolStrip.BackColor = System.Drawing.SystemColors.Control;
      componentResourceManager.ApplyResources(mainToolStrip, StringTable.Get(11972));
      mainToolStrip.ImageScalingSize = new System.Drawing.Size(32, 32);
      mainToolStrip.Items.AddRange(new ToolStripItem[12]
      {
        printToolStripButton,
        saveToolStripButton,
        openToolStripButton,
        addToolStripButton,
        deleteToolStripButton,
        mainToolStripSeparator1,
        plusToolStripButton,
        videoToolStripButton,
        dropletToolStripDropDownButton,
        mainToolStripSeparator2,
        drawToolStripDropDownButton,
        measureToolStripDropDownButton
      });
      mainToolStrip.Name = StringTable.Get(11972);
      printToolStripButton.DisplayStyle = ToolStripItemDisplayStyle.Image;
      componentResourceManager.ApplyResources(printToolStripButton, StringTable.Get(12014));
      printToolStripButton.Image = Resources.Print_32x32_72;
      printToolStripButton.Name = StringTable.Get(12014);
      printToolStripButton.Click += printToolStripButton_Click;
      saveToolStripButton.DisplayStyle = ToolStripItemDisplayStyle.Image;
      saveToolStripButton.Image = Resources.save;
      componentResourceManager.ApplyResources(saveToolStripButton, StringTable.Get(12070));
      saveToolStripButton.Name = StringTable.Get(12070);
      saveToolStripButton.Click += saveToolStripButton_Click;
      openToolStripButton.DisplayStyle = ToolStripItemDisplayStyle.Image;
      openToolStripButton.Image = Resources.Folder;
      componentResourceManager.ApplyResources(openToolStripButton, StringTable.Get(12120));
      openToolStripButton.Name = StringTable.Get(12120);
      openToolStripButton.Click += openToolStripButton_Click;
      addToolStripButton.DisplayStyle = ToolStripItemDisplayStyle.Image;
      componentResourceManager.ApplyResources(addToolStripButton, StringTable.Get(12174));
      addToolStripButton.Image = Resources.Add32;
      addToolStripButton.Name = StringTable.Get(12174);
      addToolStripButton.Click += addToolStripButton_Click;
      deleteToolStripButton.DisplayStyle = ToolStripItemDisplayStyle.Image;
      componentResourceManager.ApplyResources(deleteToolStripButton, StringTable.Get(12216));
      deleteToolStripButton.Image = Resources.delete_red;
      deleteToolStripButton.Name = StringTable.Get(12216);
      deleteToolStripButton.Click += deleteToolStripButton_Click;
      mainToolStripSeparator1.Name = StringTable.Get(12272);
      componentResourceManager.ApplyResources(mainToolStripSeparator1, StringTable.Get(12272));
      plusToolStripButton.DisplayStyle = ToolStripItemDisplayStyle.Image;
      componentResourceManager.ApplyResources(plusToolStripButton, StringTable.Get(12314));
      plusToolStripButton.Image = (System.Drawing.Image) Resources.plus;
      plusToolStripButton.Name = StringTable.Get(12314);
      plusToolStripButton.Click += plusToolStripButton_Click;
      videoToolStripButton.DisplayStyle = ToolStripItemDisplayStyle.Image;
      videoToolStripButton.Image = Resources.Video_Camera;
      componentResourceManager.ApplyResources(videoToolStripButton, StringTable.Get(12364));
      videoToolStripButton.Name = StringTable.Get(12364);
      videoToolStripButton.Click += videoToolStripButton_Click;
      dropletToolStripDropDownButton.DisplayStyle = ToolStripItemDisplayStyle.Image;
      dropletToolStripDropDownButton.DropDown = dropletContextMenu;
      dropletToolStripDropDownButton.Image = Resources._18px_Blinking_droplet_svg;
      componentResourceManager.ApplyResources(dropletToolStripDropDownButton, StringTable.Get(12402));
      dropletToolStripDropDownButton.Name = StringTable.Get(12402);
      mainToolStripSeparator2.Name = StringTable.Get(12462);
      componentResourceManager.ApplyResources(mainToolStripSeparator2, StringTable.Get(12462));
      drawToolStripDropDownButton.DisplayStyle = ToolStripItemDisplayStyle.Image;
      drawToolStripDropDownButton.DropDownItems.AddRange(new ToolStripItem[10]
      {
        freeHandMenuItem,
        arrowMenuItem,
        pencilMenuItem,
        drawSeparator,
        lineMenuItem,
        distanceMenuItem,
        ellipseMenuItem,
        circleMenuItem,
        textMenuItem,
        noteMenuItem
      });
      componentResourceManager.ApplyResources(drawToolStripDropDownButton, StringTable.Get(12504));
      drawToolStripDropDownButton.Image = DrawingResources.Free_Hand1;
      drawToolStripDropDownButton.Name = StringTable.Get(12504);
      drawToolStripDropDownButton.DropDownOpening += drawToolStripDropDownButton_DropDownOpening;
      freeHandMenuItem.Image = DrawingResources.Free_Hand1;
      freeHandMenuItem.Name = StringTable.Get(12574);
      componentResourceManager.ApplyResources(freeHandMenuItem, StringTable.Get(12574));
      freeHandMenuItem.Click += freeHandMenuItem_Click;
      arrowMenuItem.Image = DrawingResources.arrow;
      arrowMenuItem.Name = StringTable.Get(12622);
      componentResourceManager.ApplyResources(arrowMenuItem, StringTable.Get(12622));
      arrowMenuItem.Click += arrowMenuItem_Click;
      pencilMenuItem.Image = DrawingResources.lapiz;
      pencilMenuItem.Name = StringTable.Get(12672);
      componentResourceManager.ApplyResources(pencilMenuItem, StringTable.Get(12672));
      pencilMenuItem.Click += pencilMenuItem_Click;
      drawSeparator.Name = StringTable.Get(12724);
      componentResourceManager.ApplyResources(drawSeparator, StringTable.Get(12724));
      lineMenuItem.Image = DrawingResources.Line;
      lineMenuItem.Name = StringTable.Get(12766);
      componentResourceManager.ApplyResources(lineMenuItem, StringTable.Get(12766));
      lineMenuItem.Click += lineMenuItem_Click;
      distanceMenuItem.Image = DrawingResources.Distance;
      distanceMenuItem.Name = StringTable.Get(12822);
      componentResourceManager.ApplyResources(distanceMenuItem, StringTable.Get(12822));
      distanceMenuItem.Click += distanceMenuItem_Click;
      ellipseMenuItem.Image = DrawingResources.Elipse;
      ellipseMenuItem.Name = StringTable.Get(12876);
      componentResourceManager.ApplyResources(ellipseMenuItem, StringTable.Get(12876));
      ellipseMenuItem.Click += ellipseMenuItem_Click;
      circleMenuItem.Image = DrawingResources.Circle32x32;
      circleMenuItem.Name = StringTable.Get(12932);
      componentResourceManager.ApplyResources(circleMenuItem, StringTable.Get(12932));
      circleMenuItem.Click += circleMenuItem_Click;
      textMenuItem.Image = DrawingResources.Text;
      textMenuItem.Name = StringTable.Get(12992);
      componentResourceManager.ApplyResources(textMenuItem, StringTable.Get(12992));
      textMenuItem.Click += textMenuItem_Click;
      noteMenuItem.Image = DrawingResources.EventEmailYellow;
      noteMenuItem.Name = StringTable.Get(13046);
      componentResourceManager.ApplyResources(noteMenuItem, StringTable.Get(13046));
      noteMenuItem.Click += noteMenuItem_Click;
      measureToolStripDropDownButton.DisplayStyle = ToolStripItemDisplayStyle.Image;
      measureToolStripDropDownButton.DropDown = measureContextMenu;
      measureToolStripDropDownButton.Image = (System.Drawing.Image) Resources.things;
      componentResourceManager.ApplyResources(measureToolStripDropDownButton, StringTable.Get(13098));
      measureToolStripDropDownButton.Name = StringTable.Get(13098);
      measureContextMenu.Items.AddRange(new ToolStripItem[3]
      {
        markMenuItem,
        lengthMenuItem,
        semiCircleMenuItem
      });
      measureContextMenu.Name = StringTable.Get(13168);
      measureContextMenu.OwnerItem = measureToolStripDropDownButton;
      componentResourceManager.ApplyResources(measureContextMenu, StringTable.Get(13168));
      markMenuItem.Image = Resources.zwmark;
      markMenuItem.Name = StringTable.Get(13222);
      componentResourceManager.ApplyResources(markMenuItem, StringTable.Get(13222));
      markMenuItem.Click += markMenuItem_Click;
      lengthMenuItem.Image = Resources.Longitud;
      lengthMenuItem.Name = StringTable.Get(13264);
      componentResourceManager.ApplyResources(lengthMenuItem, StringTable.Get(13264));
      lengthMenuItem.Click += lengthMenuItem_Click;
      semiCircleMenuItem.Image = Resources.SemiCircle32x32;
      semiCircleMenuItem.Name = StringTable.Get(13308);
      componentResourceManager.ApplyResources(semiCircleMenuItem, StringTable.Get(13308));
      semiCircleMenuItem.Click += semiCircleMenuItem_Click;
      viewMeasureMenuItem.DropDown = measureContextMenu;
      viewMeasureMenuItem.Image = (System.Drawing.Image) Resources.things;
      viewMeasureMenuItem.Name = StringTable.Get(13348);
      componentResourceManager.ApplyResources(viewMeasureMenuItem, StringTable.Get(13348));
      mainMenuStrip.BackColor = System.Drawing.SystemColors.Control;
      mainMenuStrip.Items.AddRange(new ToolStripItem[7]
      {
        fileMenuItem,
        imageMenuItem,
        drawingMenuItem,
        copyMenuItem,
        viewMenuItem,
        analysisMenuItem,
        exportMenuItem
      });
      componentResourceManager.ApplyResources(mainMenuStrip, StringTable.Get(13386));
      mainMenuStrip.Name = StringTable.Get(13386);
      fileMenuItem.BackColor = System.Drawing.SystemColors.Control;
      fileMenuItem.DropDownItems.AddRange(new ToolStripItem[12]
      {
        fileSaveMenuItem,
        fileMenuItem2,
        fileMenuItem3,
        fileSettingsMenuItem,
        fileSeparator1,
        fileMenuItem5,
        fileMenuItem6,
        fileMenuItem7,
        fileSeparator2,
        fileDeleteListMenuItem,
        fileSeparator3,
        fileMenuItem9
      });
      fileMenuItem.Name = StringTable.Get(13410);
      componentResourceManager.ApplyResources(fileMenuItem, StringTable.Get(13410));
      fileMenuItem.DropDownOpening += fileMenuItem_DropDownOpening;
      fileSaveMenuItem.Image = Resources.configuration;
      fileSaveMenuItem.Name = StringTable.Get(13430);
      componentResourceManager.ApplyResources(fileSaveMenuItem, StringTable.Get(13430));
      fileSaveMenuItem.Click += fileSaveMenuItem_Click;
      fileMenuItem2.Name = StringTable.Get(13458);
      componentResourceManager.ApplyResources(fileMenuItem2, StringTable.Get(13458));
      fileMenuItem2.Click += fileMenuItem2_Click;
      fileMenuItem3.Name = StringTable.Get(13490);
      componentResourceManager.ApplyResources(fileMenuItem3, StringTable.Get(13490));
      fileMenuItem3.Click += fileMenuItem3_Click;
      fileSettingsMenuItem.Image = Resources.gear;
      fileSettingsMenuItem.Name = StringTable.Get(13522);
      componentResourceManager.ApplyResources(fileSettingsMenuItem, StringTable.Get(13522));
      fileSettingsMenuItem.Click += fileSettingsMenuItem_Click;
      fileSeparator1.Name = StringTable.Get(13550);
      componentResourceManager.ApplyResources(fileSeparator1, StringTable.Get(13550));
      fileMenuItem5.Image = Resources._000032;
      fileMenuItem5.Name = StringTable.Get(13590);
      componentResourceManager.ApplyResources(fileMenuItem5, StringTable.Get(13590));
      fileMenuItem5.Click += fileMenuItem5_Click;
      fileMenuItem6.Image = Resources.patologistas;
      fileMenuItem6.Name = StringTable.Get(13628);
      componentResourceManager.ApplyResources(fileMenuItem6, StringTable.Get(13628));
      fileMenuItem6.Click += fileMenuItem6_Click;
      fileMenuItem7.Image = Resources.IconRemoteStart;
      fileMenuItem7.Name = StringTable.Get(13662);
      componentResourceManager.ApplyResources(fileMenuItem7, StringTable.Get(13662));
      fileMenuItem7.Click += fileMenuItem7_Click;
      fileSeparator2.Name = StringTable.Get(13692);
      componentResourceManager.ApplyResources(fileSeparator2, StringTable.Get(13692));
      fileDeleteListMenuItem.Image = Resources.DeleteList;
      fileDeleteListMenuItem.Name = StringTable.Get(13732);
      componentResourceManager.ApplyResources(fileDeleteListMenuItem, StringTable.Get(13732));
      fileDeleteListMenuItem.Click += fileDeleteListMenuItem_Click;
      fileSeparator3.Name = StringTable.Get(13774);
      componentResourceManager.ApplyResources(fileSeparator3, StringTable.Get(13774));
      fileMenuItem9.Name = StringTable.Get(13814);
      componentResourceManager.ApplyResources(fileMenuItem9, StringTable.Get(13814));
      fileMenuItem9.Click += fileMenuItem9_Click;
      imageMenuItem.DropDownItems.AddRange(new ToolStripItem[6]
      {
        imageCutMenuItem,
        imageMenuItem2,
        imageSeparator,
        imageCopyMenuItem,
        imageCopyAllMenuItem,
        imageSaveAsMenuItem
      });
      imageMenuItem.Name = StringTable.Get(13842);
      componentResourceManager.ApplyResources(imageMenuItem, StringTable.Get(13842));
      imageMenuItem.DropDownOpening += imageMenuItem_DropDownOpening;
      imageCutMenuItem.Image = Resources.Scissors32x32;
      imageCutMenuItem.Name = StringTable.Get(13862);
      componentResourceManager.ApplyResources(imageCutMenuItem, StringTable.Get(13862));
      imageCutMenuItem.Click += imageCutMenuItem_Click;
      imageMenuItem2.Image = Resources._13_IMage;
      imageMenuItem2.Name = StringTable.Get(13890);
      componentResourceManager.ApplyResources(imageMenuItem2, StringTable.Get(13890));
      imageMenuItem2.Click += imageMenuItem2_Click;
      imageSeparator.Name = StringTable.Get(13918);
      componentResourceManager.ApplyResources(imageSeparator, StringTable.Get(13918));
      imageCopyMenuItem.Image = Resources.Camera;
      imageCopyMenuItem.Name = StringTable.Get(13958);
      componentResourceManager.ApplyResources(imageCopyMenuItem, StringTable.Get(13958));
      imageCopyMenuItem.Click += imageCopyMenuItem_Click;
      imageCopyAllMenuItem.Image = (System.Drawing.Image) Resources.Copy;
      imageCopyAllMenuItem.Name = StringTable.Get(13984);
      componentResourceManager.ApplyResources(imageCopyAllMenuItem, StringTable.Get(13984));
      imageCopyAllMenuItem.Click += imageCopyAllMenuItem_Click;
      imageSaveAsMenuItem.Image = (System.Drawing.Image) Resources.Save_As_32x32;
      imageSaveAsMenuItem.Name = StringTable.Get(14012);
      componentResourceManager.ApplyResources(imageSaveAsMenuItem, StringTable.Get(14012));
      imageSaveAsMenuItem.Click += imageSaveAsMenuItem_Click;
      drawingMenuItem.DropDownItems.AddRange(new ToolStripItem[10]
      {
        drawingBackColorMenuItem,
        drawingBorderColorMenuItem,
        drawingSeparator1,
        drawingDeleteMenuItem,
        drawingNewZoneMenuItem,
        drawingSeparator2,
        drawingDistanceMenuItem,
        drawingRulerMenuItem,
        drawingSeparator3,
        drawingDeleteAllMenuItem
      });
      drawingMenuItem.Image = Resources.Print_32x32_72;
      drawingMenuItem.Name = StringTable.Get(14042);
      componentResourceManager.ApplyResources(drawingMenuItem, StringTable.Get(14042));
      drawingMenuItem.DropDownOpening += drawingMenuItem_DropDownOpening;
      drawingBackColorMenuItem.Image = Resources.background_color;
      drawingBackColorMenuItem.Name = StringTable.Get(14068);
      componentResourceManager.ApplyResources(drawingBackColorMenuItem, StringTable.Get(14068));
      drawingBackColorMenuItem.Click += drawingBackColorMenuItem_Click;
      drawingBorderColorMenuItem.Image = Resources.border_color;
      drawingBorderColorMenuItem.Name = StringTable.Get(14112);
      componentResourceManager.ApplyResources(drawingBorderColorMenuItem, StringTable.Get(14112));
      drawingBorderColorMenuItem.Click += drawingBorderColorMenuItem_Click;
      drawingSeparator1.Name = StringTable.Get(14144);
      componentResourceManager.ApplyResources(drawingSeparator1, StringTable.Get(14144));
      drawingDeleteMenuItem.Image = (System.Drawing.Image) Resources.icon_delete;
      drawingDeleteMenuItem.Name = StringTable.Get(14184);
      componentResourceManager.ApplyResources(drawingDeleteMenuItem, StringTable.Get(14184));
      drawingDeleteMenuItem.Click += drawingDeleteMenuItem_Click;
      drawingNewZoneMenuItem.Image = (System.Drawing.Image) Resources.new_click_zone;
      drawingNewZoneMenuItem.Name = StringTable.Get(14218);
      componentResourceManager.ApplyResources(drawingNewZoneMenuItem, StringTable.Get(14218));
      drawingNewZoneMenuItem.Click += drawingNewZoneMenuItem_Click;
      drawingSeparator2.Name = StringTable.Get(14246);
      componentResourceManager.ApplyResources(drawingSeparator2, StringTable.Get(14246));
      drawingDistanceMenuItem.Image = Resources.DistanceLine;
      drawingDistanceMenuItem.Name = StringTable.Get(14286);
      componentResourceManager.ApplyResources(drawingDistanceMenuItem, StringTable.Get(14286));
      drawingDistanceMenuItem.Click += drawingDistanceMenuItem_Click;
      drawingRulerMenuItem.Image = Resources.ruler;
      drawingRulerMenuItem.Name = StringTable.Get(14330);
      componentResourceManager.ApplyResources(drawingRulerMenuItem, StringTable.Get(14330));
      drawingRulerMenuItem.Click += drawingRulerMenuItem_Click;
      drawingSeparator3.Name = StringTable.Get(14372);
      componentResourceManager.ApplyResources(drawingSeparator3, StringTable.Get(14372));
      drawingDeleteAllMenuItem.Image = Resources.icon_delete_all;
      drawingDeleteAllMenuItem.Name = StringTable.Get(14416);
      componentResourceManager.ApplyResources(drawingDeleteAllMenuItem, StringTable.Get(14416));
      drawingDeleteAllMenuItem.Click += drawingDeleteAllMenuItem_Click;
      copyMenuItem.DropDownItems.AddRange(new ToolStripItem[11]
      {
        copyBackColorMenuItem,
        copyBorderColorMenuItem,
        copySeparator1,
        copyMenuItem1,
        copyMenuItem2,
        copySeparator2,
        copyMenuItem3,
        copyMenuItem4,
        copyMenuItem5,
        copySeparator3,
        copyEditMenuItem
      });
      copyMenuItem.Image = Resources.save;
      copyMenuItem.Name = StringTable.Get(14486);
      componentResourceManager.ApplyResources(copyMenuItem, StringTable.Get(14486));
      copyMenuItem.DropDownOpening += copyMenuItem_DropDownOpening;
      copyBackColorMenuItem.Image = Resources.background_color;
      copyBackColorMenuItem.Name = StringTable.Get(14514);
      componentResourceManager.ApplyResources(copyBackColorMenuItem, StringTable.Get(14514));
      copyBackColorMenuItem.Click += copyBackColorMenuItem_Click;
      copyBorderColorMenuItem.Image = Resources.border_color;
      copyBorderColorMenuItem.Name = StringTable.Get(14542);
      componentResourceManager.ApplyResources(copyBorderColorMenuItem, StringTable.Get(14542));
      copyBorderColorMenuItem.Click += copyBorderColorMenuItem_Click;
      copySeparator1.Name = StringTable.Get(14572);
      componentResourceManager.ApplyResources(copySeparator1, StringTable.Get(14572));
      copyMenuItem1.Name = StringTable.Get(14612);
      componentResourceManager.ApplyResources(copyMenuItem1, StringTable.Get(14612));
      copyMenuItem1.Click += copyMenuItem1_Click;
      copyMenuItem2.Name = StringTable.Get(14648);
      componentResourceManager.ApplyResources(copyMenuItem2, StringTable.Get(14648));
      copyMenuItem2.Click += copyMenuItem2_Click;
      copySeparator2.Name = StringTable.Get(14682);
      componentResourceManager.ApplyResources(copySeparator2, StringTable.Get(14682));
      copyMenuItem3.Name = StringTable.Get(14724);
      componentResourceManager.ApplyResources(copyMenuItem3, StringTable.Get(14724));
      copyMenuItem3.Click += copyMenuItem3_Click;
      copyMenuItem4.Name = StringTable.Get(14760);
      componentResourceManager.ApplyResources(copyMenuItem4, StringTable.Get(14760));
      copyMenuItem4.Click += copyMenuItem4_Click;
      copyMenuItem5.Name = StringTable.Get(14800);
      componentResourceManager.ApplyResources(copyMenuItem5, StringTable.Get(14800));
      copyMenuItem5.Click += copyMenuItem5_Click;
      copySeparator3.Name = StringTable.Get(14842);
      componentResourceManager.ApplyResources(copySeparator3, StringTable.Get(14842));
      copyEditMenuItem.Image = Resources.lapiz;
      copyEditMenuItem.Name = StringTable.Get(14886);
      componentResourceManager.ApplyResources(copyEditMenuItem, StringTable.Get(14886));
      copyEditMenuItem.Click += copyEditMenuItem_Click;
      viewMenuItem.DropDownItems.AddRange(new ToolStripItem[6]
      {
        viewMenuItem1,
        viewMenuItem2,
        viewMenuItem3,
        viewMenuItem4,
        viewMenuItem5,
        viewMenuItem6
      });
      viewMenuItem.Name = StringTable.Get(14914);
      componentResourceManager.ApplyResources(viewMenuItem, StringTable.Get(14914));
      viewMenuItem.DropDownOpening += viewMenuItem_DropDownOpening;
      viewMenuItem1.Name = StringTable.Get(14944);
      componentResourceManager.ApplyResources(viewMenuItem1, StringTable.Get(14944));
      viewMenuItem1.Click += viewMenuItem1_Click;
      viewMenuItem2.Name = StringTable.Get(14986);
      componentResourceManager.ApplyResources(viewMenuItem2, StringTable.Get(14986));
      viewMenuItem2.Click += viewMenuItem2_Click;
      viewMenuItem3.Name = StringTable.Get(15030);
      componentResourceManager.ApplyResources(viewMenuItem3, StringTable.Get(15030));
      viewMenuItem3.Click += viewMenuItem3_Click;
      viewMenuItem4.Name = StringTable.Get(15074);
      componentResourceManager.ApplyResources(viewMenuItem4, StringTable.Get(15074));
      viewMenuItem4.Click += viewMenuItem4_Click;
      viewMenuItem5.Name = StringTable.Get(15118);
      componentResourceManager.ApplyResources(viewMenuItem5, StringTable.Get(15118));
      viewMenuItem5.Click += viewMenuItem5_Click;
      viewMenuItem6.Name = StringTable.Get(15162);
      componentResourceManager.ApplyResources(viewMenuItem6, StringTable.Get(15162));
      viewMenuItem6.Click += viewMenuItem6_Click;
      analysisMenuItem.DropDownItems.AddRange(new ToolStripItem[14]
      {
        viewDropletMenuItem,
        analysisSeparator1,
        analysisMenuItem1,
        analysisMenuItem2,
        analysisVideoMenuItem,
        analysisSeparator2,
        analysisMeasureMenuItem,
        analysisNewZoneMenuItem,
        viewMeasureMenuItem,
        analysisSeparator3,
        analysisMarkMenuItem,
        analysisMenuItem3,
        analysisSeparator4,
        analysisMenuItem4
      });
      analysisMenuItem.Image = (System.Drawing.Image) Resources.search;
      analysisMenuItem.Name = StringTable.Get(15208);
      componentResourceManager.ApplyResources(analysisMenuItem, StringTable.Get(15208));
      analysisMenuItem.DropDownOpening += analysisMenuItem_DropDownOpening;
      analysisSeparator1.Name = StringTable.Get(15230);
      componentResourceManager.ApplyResources(analysisSeparator1, StringTable.Get(15230));
      analysisMenuItem1.Name = StringTable.Get(15272);
      componentResourceManager.ApplyResources(analysisMenuItem1, StringTable.Get(15272));
      analysisMenuItem1.Click += analysisMenuItem1_Click;
      analysisMenuItem2.Name = StringTable.Get(15308);
      componentResourceManager.ApplyResources(analysisMenuItem2, StringTable.Get(15308));
      analysisMenuItem2.Click += analysisMenuItem2_Click;
      analysisVideoMenuItem.Image = Resources.Video_Camera;
      analysisVideoMenuItem.Name = StringTable.Get(15340);
      componentResourceManager.ApplyResources(analysisVideoMenuItem, StringTable.Get(15340));
      analysisVideoMenuItem.Click += analysisVideoMenuItem_Click;
      analysisSeparator2.Name = StringTable.Get(15376);
      componentResourceManager.ApplyResources(analysisSeparator2, StringTable.Get(15376));
      analysisMeasureMenuItem.Image = Resources.Measure;
      analysisMeasureMenuItem.Name = StringTable.Get(15418);
      componentResourceManager.ApplyResources(analysisMeasureMenuItem, StringTable.Get(15418));
      analysisMeasureMenuItem.Click += analysisMeasureMenuItem_Click;
      analysisNewZoneMenuItem.Image = (System.Drawing.Image) Resources.plus;
      analysisNewZoneMenuItem.Name = StringTable.Get(15462);
      componentResourceManager.ApplyResources(analysisNewZoneMenuItem, StringTable.Get(15462));
      analysisNewZoneMenuItem.Click += analysisNewZoneMenuItem_Click;
      analysisSeparator3.Name = StringTable.Get(15506);
      componentResourceManager.ApplyResources(analysisSeparator3, StringTable.Get(15506));
      analysisMarkMenuItem.Image = (System.Drawing.Image) Resources.delete_red;
      analysisMarkMenuItem.Name = StringTable.Get(15548);
      componentResourceManager.ApplyResources(analysisMarkMenuItem, StringTable.Get(15548));
      analysisMenuItem3.Name = StringTable.Get(15586);
      componentResourceManager.ApplyResources(analysisMenuItem3, StringTable.Get(15586));
      analysisMenuItem3.Click += analysisMenuItem3_Click;
      analysisSeparator4.Name = StringTable.Get(15652);
      componentResourceManager.ApplyResources(analysisSeparator4, StringTable.Get(15652));
      analysisMenuItem4.Name = StringTable.Get(15694);
      componentResourceManager.ApplyResources(analysisMenuItem4, StringTable.Get(15694));
      analysisMenuItem4.Click += analysisMenuItem4_Click;
      exportMenuItem.DropDownItems.AddRange(new ToolStripItem[7]
      {
        exportCopyMenuItem,
        exportKmzMenuItem,
        exportSeparator1,
        exportRerunMenuItem,
        exportXlsMenuItem,
        exportSeparator2,
        exportPolygonMenuItem
      });
      exportMenuItem.Name = StringTable.Get(15744);
      componentResourceManager.ApplyResources(exportMenuItem, StringTable.Get(15744));
      exportMenuItem.DropDownOpening += exportMenuItem_DropDownOpening;
      exportCopyMenuItem.Image = Resources.CopyImage;
      exportCopyMenuItem.Name = StringTable.Get(15764);
      componentResourceManager.ApplyResources(exportCopyMenuItem, StringTable.Get(15764));
      exportCopyMenuItem.Click += exportCopyMenuItem_Click;
      exportKmzMenuItem.Image = (System.Drawing.Image) Resources.Kmz;
      exportKmzMenuItem.Name = StringTable.Get(15792);
      componentResourceManager.ApplyResources(exportKmzMenuItem, StringTable.Get(15792));
      exportKmzMenuItem.Click += exportKmzMenuItem_Click;
      exportSeparator1.Name = StringTable.Get(15826);
      componentResourceManager.ApplyResources(exportSeparator1, StringTable.Get(15826));
      exportRerunMenuItem.Image = (System.Drawing.Image) Resources.rerun;
      exportRerunMenuItem.Name = StringTable.Get(15866);
      componentResourceManager.ApplyResources(exportRerunMenuItem, StringTable.Get(15866));
      exportRerunMenuItem.Click += exportRerunMenuItem_Click;
      exportXlsMenuItem.Image = Resources.Save_as__Xls;
      exportXlsMenuItem.Name = StringTable.Get(15902);
      componentResourceManager.ApplyResources(exportXlsMenuItem, StringTable.Get(15902));
      exportXlsMenuItem.Click += exportXlsMenuItem_Click;
      exportSeparator2.Name = StringTable.Get(15932);
      componentResourceManager.ApplyResources(exportSeparator2, StringTable.Get(15932));
      exportPolygonMenuItem.Image = Resources.Polygon;
      exportPolygonMenuItem.Name = StringTable.Get(15974);
      componentResourceManager.ApplyResources(exportPolygonMenuItem, StringTable.Get(15974));
      exportPolygonMenuItem.Click += exportPolygonMenuItem_Click;
      statusStrip.Items.AddRange(new ToolStripItem[4]
      {
        statusLabel,
        errorStatusLabel,
        statusProgressBar,
        okStatusLabel
      });
      componentResourceManager.ApplyResources(statusStrip, StringTable.Get(16024));
      statusStrip.Name = StringTable.Get(16024);
      statusLabel.Name = StringTable.Get(16052);
      componentResourceManager.ApplyResources(statusLabel, StringTable.Get(16052));
      errorStatusLabel.ForeColor = System.Drawing.Color.Red;
      errorStatusLabel.Name = StringTable.Get(16094);
      componentResourceManager.ApplyResources(errorStatusLabel, StringTable.Get(16094));
      statusProgressBar.Maximum = 1000;
      statusProgressBar.Name = StringTable.Get(16136);
      componentResourceManager.ApplyResources(statusProgressBar, StringTable.Get(16136));
      statusProgressBar.Style = ProgressBarStyle.Continuous;
      okStatusLabel.ForeColor = System.Drawing.Color.LimeGreen;
      okStatusLabel.Name = StringTable.Get(16182);
      componentResourceManager.ApplyResources(okStatusLabel, StringTable.Get(16182));
      listContextMenu.Items.AddRange(new ToolStripItem[3]
      {
        listModifyMenuItem,
        listExcelMenuItem,
        listOptionsMenuItem
      });
      listContextMenu.Name = StringTable.Get(16232);
      componentResourceManager.ApplyResources(listContextMenu, StringTable.Get(16232));
      listContextMenu.Opening += listContextMenu_Opening;
      listModifyMenuItem.Image = Resources.Modificar;
      listModifyMenuItem.Name = StringTable.Get(16268);
      componentResourceManager.ApplyResources(listModifyMenuItem, StringTable.Get(16268));
      listModifyMenuItem.Click += listModifyMenuItem_Click;
      listExcelMenuItem.Image = (System.Drawing.Image) Resources.excel16x16;
      listExcelMenuItem.Name = StringTable.Get(16302);
      componentResourceManager.ApplyResources(listExcelMenuItem, StringTable.Get(16302));
      listExcelMenuItem.Click += listExcelMenuItem_Click;
      listOptionsMenuItem.DropDownItems.AddRange(new ToolStripItem[4]
      {
        listOption1MenuItem,
        listOption2MenuItem,
        listOption3MenuItem,
        listOption4MenuItem
      });
      listOptionsMenuItem.Name = StringTable.Get(16336);
      componentResourceManager.ApplyResources(listOptionsMenuItem, StringTable.Get(16336));
      listOptionsMenuItem.DropDownOpening += listOptionsMenuItem_DropDownOpening;
      listOption1MenuItem.Checked = true;
      listOption1MenuItem.CheckState = CheckState.Checked;
      listOption1MenuItem.Name = StringTable.Get(16372);
      componentResourceManager.ApplyResources(listOption1MenuItem, StringTable.Get(16372));
      listOption1MenuItem.Click += listOption1MenuItem_Click;
      listOption2MenuItem.Name = StringTable.Get(16404);
      componentResourceManager.ApplyResources(listOption2MenuItem, StringTable.Get(16404));
      listOption2MenuItem.Click += listOption2MenuItem_Click;
      listOption3MenuItem.Name = StringTable.Get(16436);
      componentResourceManager.ApplyResources(listOption3MenuItem, StringTable.Get(16436));
      listOption3MenuItem.Click += listOption3MenuItem_Click;
      listOption4MenuItem.Name = StringTable.Get(16468);
      componentResourceManager.ApplyResources(listOption4MenuItem, StringTable.Get(16468));
      listOption4MenuItem.Click += listOption4MenuItem_Click;
      SetImageStream(mainImageList, componentResourceManager.GetObject(StringTable.Get(16500)), 7);
      mainImageList.TransparentColor = System.Drawing.Color.Transparent;
      mainImageList.Images.SetKeyName(0, "");
      mainImageList.Images.SetKeyName(1, "");
      mainImageList.Images.SetKeyName(2, "");
      mainImageList.Images.SetKeyName(3, "");
      mainImageList.Images.SetKeyName(4, "");
      mainImageList.Images.SetKeyName(5, "");
      mainImageList.Images.SetKeyName(6, "");
      componentResourceManager.ApplyResources(openFileDialog, StringTable.Get(16560));
      saveFileDialog.DefaultExt = StringTable.Get(16594);
      saveFileDialog.FileName = StringTable.Get(16604);
      componentResourceManager.ApplyResources(saveFileDialog, StringTable.Get(16618));
      spareMenuItem.Name = StringTable.Get(16652);
      componentResourceManager.ApplyResources(spareMenuItem, StringTable.Get(16652));
      optionsContextMenu.Items.AddRange(new ToolStripItem[4]
      {
        optionsMenuItem1,
        optionsMenuItem2,
        optionsMenuItem3,
        optionsMenuItem4
      });
      optionsContextMenu.Name = StringTable.Get(16704);
      optionsContextMenu.OwnerItem = optionsMenuItem;
      componentResourceManager.ApplyResources(optionsContextMenu, StringTable.Get(16704));
      optionsMenuItem1.Name = StringTable.Get(16750);
      componentResourceManager.ApplyResources(optionsMenuItem1, StringTable.Get(16750));
      optionsMenuItem1.Click += optionsMenuItem1_Click;
      optionsMenuItem2.Name = StringTable.Get(16800);
      componentResourceManager.ApplyResources(optionsMenuItem2, StringTable.Get(16800));
      optionsMenuItem2.Click += optionsMenuItem2_Click;
      optionsMenuItem3.Name = StringTable.Get(16850);
      componentResourceManager.ApplyResources(optionsMenuItem3, StringTable.Get(16850));
      optionsMenuItem3.Click += optionsMenuItem3_Click;
      optionsMenuItem4.Name = StringTable.Get(16900);
      componentResourceManager.ApplyResources(optionsMenuItem4, StringTable.Get(16900));
      optionsMenuItem4.Click += optionsMenuItem4_Click;
      optionsMenuItem.DropDown = optionsContextMenu;
      optionsMenuItem.Image = Resources.save;
      optionsMenuItem.Name = StringTable.Get(16950);
      componentResourceManager.ApplyResources(optionsMenuItem, StringTable.Get(16950));
      captureContextMenu.Items.AddRange(new ToolStripItem[7]
      {
        captureCameraMenuItem,
        captureSeparator1,
        captureAttributeMenuItem,
        captureMenuItem2,
        captureSeparator2,
        captureDataMenuItem,
        captureMenuItem4
      });
      captureContextMenu.Name = StringTable.Get(17006);
      componentResourceManager.ApplyResources(captureContextMenu, StringTable.Get(17006));
      captureContextMenu.Opening += captureContextMenu_Opening;
      captureCameraMenuItem.Image = Resources.camara;
      captureCameraMenuItem.Name = StringTable.Get(17054);
      componentResourceManager.ApplyResources(captureCameraMenuItem, StringTable.Get(17054));
      captureCameraMenuItem.Click += captureCameraMenuItem_Click;
      captureSeparator1.Name = StringTable.Get(17126);
      componentResourceManager.ApplyResources(captureSeparator1, StringTable.Get(17126));
      captureAttributeMenuItem.Image = Resources.new_atributer_pic;
      captureAttributeMenuItem.Name = StringTable.Get(17168);
      componentResourceManager.ApplyResources(captureAttributeMenuItem, StringTable.Get(17168));
      captureAttributeMenuItem.Click += captureAttributeMenuItem_Click;
      captureMenuItem2.Name = StringTable.Get(17230);
      componentResourceManager.ApplyResources(captureMenuItem2, StringTable.Get(17230));
      captureMenuItem2.Click += captureMenuItem2_Click;
      captureSeparator2.Name = StringTable.Get(17292);
      componentResourceManager.ApplyResources(captureSeparator2, StringTable.Get(17292));
      captureDataMenuItem.Image = Resources.Data;
      captureDataMenuItem.Name = StringTable.Get(17334);
      componentResourceManager.ApplyResources(captureDataMenuItem, StringTable.Get(17334));
      captureDataMenuItem.Click += captureDataMenuItem_Click;
      captureMenuItem4.Name = StringTable.Get(17400);
      componentResourceManager.ApplyResources(captureMenuItem4, StringTable.Get(17400));
      captureMenuItem4.Click += captureMenuItem4_Click;
      picturesContextMenu.Items.AddRange(new ToolStripItem[4]
      {
        optionsMenuItem,
        picturesMarkMenuItem,
        picturesSeparator,
        picturesCopyMenuItem
      });
      picturesContextMenu.Name = StringTable.Get(17470);
      componentResourceManager.ApplyResources(picturesContextMenu, StringTable.Get(17470));
      picturesContextMenu.Opening += picturesContextMenu_Opening;
      picturesMarkMenuItem.Image = Resources.configuration;
      picturesMarkMenuItem.Name = StringTable.Get(17518);
      componentResourceManager.ApplyResources(picturesMarkMenuItem, StringTable.Get(17518));
      picturesMarkMenuItem.Click += picturesMarkMenuItem_Click;
      picturesSeparator.Name = StringTable.Get(17572);
      componentResourceManager.ApplyResources(picturesSeparator, StringTable.Get(17572));
      picturesCopyMenuItem.Image = Resources.Camera;
      picturesCopyMenuItem.Name = StringTable.Get(17614);
      componentResourceManager.ApplyResources(picturesCopyMenuItem, StringTable.Get(17614));
      picturesCopyMenuItem.Click += picturesCopyMenuItem_Click;
      componentResourceManager.ApplyResources(importFileDialog, StringTable.Get(17676));
      importFileDialog.RestoreDirectory = true;
      componentResourceManager.ApplyResources(soundButton, StringTable.Get(17718));
      soundButton.Image = Resources.SoundOn;
      soundButton.Name = StringTable.Get(17718);
      soundButton.TabStop = false;
      toolTip.SetToolTip(soundButton, componentResourceManager.GetString(StringTable.Get(17752)));
      soundButton.Click += soundButton_Click;
      AllowDrop = true;
      componentResourceManager.ApplyResources(this, StringTable.Get(1896));
      AutoScaleMode = AutoScaleMode.Font;
      Controls.Add(toolStripContainer);
      Controls.Add(statusStrip);
      Controls.Add(mainMenuStrip);
      MainMenuStrip = mainMenuStrip;
      Name = StringTable.Get(17802);
      Activated += CameraMixForm_Activated;
      Resize += CameraMixForm_Resize;
      toolStripContainer.ContentPanel.ResumeLayout(false);
      toolStripContainer.TopToolStripPanel.ResumeLayout(false);
      toolStripContainer.TopToolStripPanel.PerformLayout();
      toolStripContainer.ResumeLayout(false);
      toolStripContainer.PerformLayout();
      mainSplitContainer.Panel1.ResumeLayout(false);
      mainSplitContainer.Panel2.ResumeLayout(false);
      ((ISupportInitialize) mainSplitContainer).EndInit();
      mainSplitContainer.ResumeLayout(false);
      infoTabControl.ResumeLayout(false);
      detailsTabPage.ResumeLayout(false);
      detailsGroupBox.ResumeLayout(false);
      detailsGroupBox.PerformLayout();
      ((ISupportInitialize) detailsPictureBox).EndInit();
      dropletContextMenu.ResumeLayout(false);
      browseTabPage.ResumeLayout(false);
      browseSplitContainer.Panel1.ResumeLayout(false);
      browseSplitContainer.Panel2.ResumeLayout(false);
      ((ISupportInitialize) browseSplitContainer).EndInit();
      browseSplitContainer.ResumeLayout(false);
      treeContextMenu.ResumeLayout(false);
      itemGroupBox.ResumeLayout(false);
      itemGroupBox.PerformLayout();
      ((ISupportInitialize) itemPictureBox).EndInit();
      cameraGroupBox.ResumeLayout(false);
      cameraGroupBox.PerformLayout();
      ((ISupportInitialize) gainPictureBox).EndInit();
      ((ISupportInitialize) gainBackgroundPictureBox).EndInit();
      ((ISupportInitialize) cameraNumericUpDown).EndInit();
      videoGroupBox.ResumeLayout(false);
      videoPanel.ResumeLayout(false);
      videoPanel.PerformLayout();
      setupToolStrip.ResumeLayout(false);
      setupToolStrip.PerformLayout();
      mainToolStrip.ResumeLayout(false);
      mainToolStrip.PerformLayout();
      measureContextMenu.ResumeLayout(false);
      mainMenuStrip.ResumeLayout(false);
      mainMenuStrip.PerformLayout();
      statusStrip.ResumeLayout(false);
      statusStrip.PerformLayout();
      listContextMenu.ResumeLayout(false);
      optionsContextMenu.ResumeLayout(false);
      captureContextMenu.ResumeLayout(false);
      picturesContextMenu.ResumeLayout(false);
      ((ISupportInitialize) soundButton).EndInit();
      ResumeLayout(false);
      PerformLayout();
    }
  }
}
