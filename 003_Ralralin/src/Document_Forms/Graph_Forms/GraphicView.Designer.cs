using System.Windows.Forms;
using Ralralin.DocClasses.Graph_Classes;

namespace Ralralin.Document_Forms.Graph_Forms
{
    partial class GraphicView
    {

        private System.Windows.Forms.ToolBar toolBar;
        private System.Windows.Forms.StatusBar statusBar;
        private SAGAControlsLib1.ToggleTriangle valuesPaneToggle;
        private System.Windows.Forms.Label captionLabel1;
        private System.Windows.Forms.Label nameLabel;
        private Ralralin.AnimationEventsHandler animationHandler;
        private Ralralin.docChangeDlg docChangeHandler;
        private Ralralin.DocClasses.Graph_Classes.CCurve curve;
        private CGraphContainer graphContainer;
        private CVarValue varValuePane;
        private int valuesPaneWidth;
        private int zoomLevel;
        private int[] zoomStarts;
        private int[] zoomEnds;
        private int dragState;
        private bool initialized;
        protected Ralralin.listChangeHandler TEDlg; // 3.5.1

        private System.Windows.Forms.Label timeLabel;
        private System.Windows.Forms.Panel timePanel;
        private System.Globalization.NumberFormatInfo numberFormat;
        private SAGAControlsLib1.ImagButton fullViewButton;
        private SAGAControlsLib1.ImagButton newMarkButton;
        private SAGAControlsLib1.ImagButton zoomBackButton;
        private SAGAControlsLib1.ImagButton zoomInButton;
        private System.Windows.Forms.Button auxButton1;
        private System.Windows.Forms.Button auxButton2;
        private SAGAControlsLib1.ImagButton timeEventButton;
        private SAGAControlsLib1.ToggleButton timeEventsMenuButton;
        private System.Windows.Forms.Label captionLabel2;
        private System.Windows.Forms.Label testNumberLabel;
        private System.Windows.Forms.Label captionLabel3;
        private System.Windows.Forms.Label dateLabel;
        private System.Windows.Forms.Label captionLabel4;
        private System.Windows.Forms.Label hourLabel;
        private SAGAControlsLib1.ToggleButton playButton;
        private SAGAControlsLib1.ImagButton backwardButton;
        private SAGAControlsLib1.ImagButton forwardButton;
        private SAGAControlsLib1.ImagButton fasterButton;
        private SAGAControlsLib1.ImagButton slowerButton;
        private System.Windows.Forms.NumericUpDown periodUpDown;
        private SAGAControlsLib1.ImagButton intervalButton;
        private System.Windows.Forms.Label periodLabel;
        private SAGAControlsLib1.ImagButton printButton;
        private SAGAControlsLib1.ImagButton previewButton;
        private System.Windows.Forms.ContextMenuStrip timeEventsMenu;
        private System.Windows.Forms.ToolStripMenuItem teNoneMenuItem;
        private System.Windows.Forms.ToolStripMenuItem teAllMenuItem;
        private System.Windows.Forms.ToolStripMenuItem teCategoriesMenuItem;

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new ResxFallbackManager(typeof(GraphicView));
            this.toolBar = new System.Windows.Forms.ToolBar();
            this.statusBar = new System.Windows.Forms.StatusBar();
            this.valuesPaneToggle = new SAGAControlsLib1.ToggleTriangle();
            this.captionLabel1 = new System.Windows.Forms.Label();
            this.nameLabel = new System.Windows.Forms.Label();
            this.timeLabel = new System.Windows.Forms.Label();
            this.timePanel = new System.Windows.Forms.Panel();
            this.fullViewButton = new SAGAControlsLib1.ImagButton();
            this.newMarkButton = new SAGAControlsLib1.ImagButton();
            this.zoomBackButton = new SAGAControlsLib1.ImagButton();
            this.zoomInButton = new SAGAControlsLib1.ImagButton();
            this.timeEventButton = new SAGAControlsLib1.ImagButton();
            this.auxButton1 = new System.Windows.Forms.Button();
            this.auxButton2 = new System.Windows.Forms.Button();
            this.timeEventsMenuButton = new SAGAControlsLib1.ToggleButton();
            this.captionLabel2 = new System.Windows.Forms.Label();
            this.testNumberLabel = new System.Windows.Forms.Label();
            this.captionLabel3 = new System.Windows.Forms.Label();
            this.dateLabel = new System.Windows.Forms.Label();
            this.captionLabel4 = new System.Windows.Forms.Label();
            this.hourLabel = new System.Windows.Forms.Label();
            this.playButton = new SAGAControlsLib1.ToggleButton();
            this.backwardButton = new SAGAControlsLib1.ImagButton();
            this.forwardButton = new SAGAControlsLib1.ImagButton();
            this.fasterButton = new SAGAControlsLib1.ImagButton();
            this.slowerButton = new SAGAControlsLib1.ImagButton();
            this.periodUpDown = new System.Windows.Forms.NumericUpDown();
            this.intervalButton = new SAGAControlsLib1.ImagButton();
            this.periodLabel = new System.Windows.Forms.Label();
            this.printButton = new SAGAControlsLib1.ImagButton();
            this.previewButton = new SAGAControlsLib1.ImagButton();
            this.timePanel.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.fullViewButton)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.newMarkButton)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.zoomBackButton)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.zoomInButton)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.timeEventButton)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.timeEventsMenuButton)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.playButton)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.backwardButton)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.forwardButton)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.fasterButton)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.slowerButton)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.periodUpDown)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.intervalButton)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.printButton)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.previewButton)).BeginInit();
            this.SuspendLayout();
            // 
            // toolBar
            // 
            resources.ApplyResources(this.toolBar, "toolBar");
            this.toolBar.Name = "toolBar";
            // 
            // statusBar
            // 
            resources.ApplyResources(this.statusBar, "statusBar");
            this.statusBar.Name = "statusBar";
            // 
            // valuesPaneToggle
            // 
            this.valuesPaneToggle.Etat = false;
            resources.ApplyResources(this.valuesPaneToggle, "valuesPaneToggle");
            this.valuesPaneToggle.Name = "valuesPaneToggle";
            this.toolTip1.SetToolTip(this.valuesPaneToggle, resources.GetString("valuesPaneToggle.ToolTip"));
            this.valuesPaneToggle.Click += new System.EventHandler(this.valuesPaneToggle_Click);
            // 
            // captionLabel1
            // 
            resources.ApplyResources(this.captionLabel1, "captionLabel1");
            this.captionLabel1.Name = "captionLabel1";
            // 
            // nameLabel
            // 
            resources.ApplyResources(this.nameLabel, "nameLabel");
            this.nameLabel.Name = "nameLabel";
            // 
            // timeLabel
            // 
            resources.ApplyResources(this.timeLabel, "timeLabel");
            this.timeLabel.Name = "timeLabel";
            // 
            // timePanel
            // 
            resources.ApplyResources(this.timePanel, "timePanel");
            this.timePanel.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.timePanel.Controls.Add(this.timeLabel);
            this.timePanel.Name = "timePanel";
            // 
            // fullViewButton
            // 
            resources.ApplyResources(this.fullViewButton, "fullViewButton");
            this.fullViewButton.Name = "fullViewButton";
            this.fullViewButton.TabStop = false;
            this.toolTip1.SetToolTip(this.fullViewButton, resources.GetString("fullViewButton.ToolTip"));
            this.fullViewButton.Click += new System.EventHandler(this.fullViewButton_Click);
            // 
            // newMarkButton
            // 
            resources.ApplyResources(this.newMarkButton, "newMarkButton");
            this.newMarkButton.Name = "newMarkButton";
            this.newMarkButton.TabStop = false;
            this.toolTip1.SetToolTip(this.newMarkButton, resources.GetString("newMarkButton.ToolTip"));
            this.newMarkButton.Click += new System.EventHandler(this.newMarkButton_Click);
            // 
            // zoomBackButton
            // 
            resources.ApplyResources(this.zoomBackButton, "zoomBackButton");
            this.zoomBackButton.Name = "zoomBackButton";
            this.zoomBackButton.TabStop = false;
            this.toolTip1.SetToolTip(this.zoomBackButton, resources.GetString("zoomBackButton.ToolTip"));
            this.zoomBackButton.Click += new System.EventHandler(this.zoomBackButton_Click);
            // 
            // zoomInButton
            // 
            resources.ApplyResources(this.zoomInButton, "zoomInButton");
            this.zoomInButton.Name = "zoomInButton";
            this.zoomInButton.TabStop = false;
            this.toolTip1.SetToolTip(this.zoomInButton, resources.GetString("zoomInButton.ToolTip"));
            this.zoomInButton.Click += new System.EventHandler(this.zoomInButton_Click);
            // 
            // timeEventButton
            // 
            resources.ApplyResources(this.timeEventButton, "timeEventButton");
            this.timeEventButton.Name = "timeEventButton";
            this.timeEventButton.TabStop = false;
            this.toolTip1.SetToolTip(this.timeEventButton, resources.GetString("timeEventButton.ToolTip"));
            this.timeEventButton.MouseDown += new System.Windows.Forms.MouseEventHandler(this.timeEventButton_MouseDown);
            this.timeEventButton.MouseMove += new System.Windows.Forms.MouseEventHandler(this.timeEventButton_MouseMove);
            this.timeEventButton.MouseUp += new System.Windows.Forms.MouseEventHandler(this.timeEventButton_MouseUp);
            // 
            // auxButton1
            // 
            resources.ApplyResources(this.auxButton1, "auxButton1");
            this.auxButton1.Name = "auxButton1";
            // 
            // auxButton2
            // 
            resources.ApplyResources(this.auxButton2, "auxButton2");
            this.auxButton2.Name = "auxButton2";
            // 
            // timeEventsMenuButton
            // 
            this.timeEventsMenuButton.AltImage = Properties.Resources.TimeEvents;
            this.timeEventsMenuButton.Image = Properties.Resources.TimeEvents;
            resources.ApplyResources(this.timeEventsMenuButton, "timeEventsMenuButton");
            this.timeEventsMenuButton.LogicalState = false;
            this.timeEventsMenuButton.Name = "timeEventsMenuButton";
            this.timeEventsMenuButton.TabStop = false;
            this.toolTip1.SetToolTip(this.timeEventsMenuButton, resources.GetString("timeEventsMenuButton.ToolTip"));
            this.timeEventsMenuButton.Click += new System.EventHandler(this.timeEventsMenuButton_Click);
            // 
            // captionLabel2
            // 
            resources.ApplyResources(this.captionLabel2, "captionLabel2");
            this.captionLabel2.Name = "captionLabel2";
            // 
            // testNumberLabel
            // 
            resources.ApplyResources(this.testNumberLabel, "testNumberLabel");
            this.testNumberLabel.Name = "testNumberLabel";
            // 
            // captionLabel3
            // 
            resources.ApplyResources(this.captionLabel3, "captionLabel3");
            this.captionLabel3.Name = "captionLabel3";
            // 
            // dateLabel
            // 
            resources.ApplyResources(this.dateLabel, "dateLabel");
            this.dateLabel.Name = "dateLabel";
            // 
            // captionLabel4
            // 
            resources.ApplyResources(this.captionLabel4, "captionLabel4");
            this.captionLabel4.Name = "captionLabel4";
            // 
            // hourLabel
            // 
            resources.ApplyResources(this.hourLabel, "hourLabel");
            this.hourLabel.Name = "hourLabel";
            // 
            // playButton
            // 
            this.playButton.AltImage = ((System.Drawing.Image)(resources.GetObject("playButton.AltImage")));
            resources.ApplyResources(this.playButton, "playButton");
            this.playButton.LogicalState = false;
            this.playButton.Name = "playButton";
            this.playButton.TabStop = false;
            this.toolTip1.SetToolTip(this.playButton, resources.GetString("playButton.ToolTip"));
            this.playButton.Click += new System.EventHandler(this.playButton_Click);
            // 
            // backwardButton
            // 
            resources.ApplyResources(this.backwardButton, "backwardButton");
            this.backwardButton.Name = "backwardButton";
            this.backwardButton.TabStop = false;
            this.toolTip1.SetToolTip(this.backwardButton, resources.GetString("backwardButton.ToolTip"));
            this.backwardButton.Click += new System.EventHandler(this.backwardButton_Click);
            // 
            // forwardButton
            // 
            resources.ApplyResources(this.forwardButton, "forwardButton");
            this.forwardButton.Name = "forwardButton";
            this.forwardButton.TabStop = false;
            this.toolTip1.SetToolTip(this.forwardButton, resources.GetString("forwardButton.ToolTip"));
            this.forwardButton.Click += new System.EventHandler(this.forwardButton_Click);
            // 
            // fasterButton
            // 
            resources.ApplyResources(this.fasterButton, "fasterButton");
            this.fasterButton.Name = "fasterButton";
            this.fasterButton.TabStop = false;
            this.toolTip1.SetToolTip(this.fasterButton, resources.GetString("fasterButton.ToolTip"));
            this.fasterButton.Click += new System.EventHandler(this.fasterButton_Click);
            // 
            // slowerButton
            // 
            resources.ApplyResources(this.slowerButton, "slowerButton");
            this.slowerButton.Name = "slowerButton";
            this.slowerButton.TabStop = false;
            this.toolTip1.SetToolTip(this.slowerButton, resources.GetString("slowerButton.ToolTip"));
            this.slowerButton.Click += new System.EventHandler(this.slowerButton_Click);
            // 
            // periodUpDown
            // 
            resources.ApplyResources(this.periodUpDown, "periodUpDown");
            this.periodUpDown.DecimalPlaces = 1;
            this.periodUpDown.Increment = new decimal(new int[] { 1, 0, 0, 65536 });
            this.periodUpDown.Maximum = new decimal(new int[] { 1000, 0, 0, 0 });
            this.periodUpDown.Minimum = new decimal(new int[] { 1, 0, 0, 65536 });
            this.periodUpDown.Name = "periodUpDown";
            this.toolTip1.SetToolTip(this.periodUpDown, resources.GetString("periodUpDown.ToolTip"));
            this.periodUpDown.Value = new decimal(new int[] { 20, 0, 0, 0 });
            this.periodUpDown.ValueChanged += new System.EventHandler(this.periodUpDown_ValueChanged);
            // 
            // intervalButton
            // 
            resources.ApplyResources(this.intervalButton, "intervalButton");
            this.intervalButton.Name = "intervalButton";
            this.intervalButton.TabStop = false;
            this.toolTip1.SetToolTip(this.intervalButton, resources.GetString("intervalButton.ToolTip"));
            this.intervalButton.Click += new System.EventHandler(this.intervalButton_Click);
            // 
            // periodLabel
            // 
            resources.ApplyResources(this.periodLabel, "periodLabel");
            this.periodLabel.Name = "periodLabel";
            // 
            // printButton
            // 
            resources.ApplyResources(this.printButton, "printButton");
            this.printButton.Name = "printButton";
            this.printButton.TabStop = false;
            this.toolTip1.SetToolTip(this.printButton, resources.GetString("printButton.ToolTip"));
            this.printButton.Click += new System.EventHandler(this.printButton_Click);
            // 
            // previewButton
            // 
            resources.ApplyResources(this.previewButton, "previewButton");
            this.previewButton.Name = "previewButton";
            this.previewButton.TabStop = false;
            this.toolTip1.SetToolTip(this.previewButton, resources.GetString("previewButton.ToolTip"));
            this.previewButton.Click += new System.EventHandler(this.previewButton_Click);
            // 
            // GraphicView
            // 
            resources.ApplyResources(this, "$this");
            this.Controls.Add(this.previewButton);
            this.Controls.Add(this.printButton);
            this.Controls.Add(this.periodUpDown);
            this.Controls.Add(this.periodLabel);
            this.Controls.Add(this.intervalButton);
            this.Controls.Add(this.slowerButton);
            this.Controls.Add(this.fasterButton);
            this.Controls.Add(this.forwardButton);
            this.Controls.Add(this.backwardButton);
            this.Controls.Add(this.playButton);
            this.Controls.Add(this.hourLabel);
            this.Controls.Add(this.captionLabel4);
            this.Controls.Add(this.dateLabel);
            this.Controls.Add(this.captionLabel3);
            this.Controls.Add(this.testNumberLabel);
            this.Controls.Add(this.captionLabel2);
            this.Controls.Add(this.timeEventsMenuButton);
            this.Controls.Add(this.auxButton2);
            this.Controls.Add(this.auxButton1);
            this.Controls.Add(this.timeEventButton);
            this.Controls.Add(this.zoomInButton);
            this.Controls.Add(this.zoomBackButton);
            this.Controls.Add(this.newMarkButton);
            this.Controls.Add(this.fullViewButton);
            this.Controls.Add(this.timePanel);
            this.Controls.Add(this.nameLabel);
            this.Controls.Add(this.captionLabel1);
            this.Controls.Add(this.valuesPaneToggle);
            this.Controls.Add(this.statusBar);
            this.Controls.Add(this.toolBar);
            this.Name = "GraphicView";
            this.ShowInTaskbar = false;
            this.Resize += new System.EventHandler(this.GraphicView_Resize);
            this.timePanel.ResumeLayout(false);
            this.timePanel.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.fullViewButton)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.newMarkButton)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.zoomBackButton)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.zoomInButton)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.timeEventButton)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.timeEventsMenuButton)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.playButton)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.backwardButton)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.forwardButton)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.fasterButton)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.slowerButton)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.periodUpDown)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.intervalButton)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.printButton)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.previewButton)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
