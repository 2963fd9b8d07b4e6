/*
 * Shows a print preview window whose toolbar prints, runs page setup, changes zoom and flips four
 * content toggles. The toggles write straight into the shared printing preferences and then
 * re-render the preview. The constructor loads the toggles from those preferences and starts in
 * auto zoom. The page spinner's range comes from the contents object given to SetContentsToPrint.
 * It is refreshed on the first activation and on every invalidation of the preview control, and
 * the chosen 1-based page becomes the control's 0-based StartPage.
 */
namespace Ralralin.InOut
{
	using System;
	using System.Drawing;
	using System.ComponentModel;
	using System.Windows.Forms;
	public class PrintPreviewForm : System.Windows.Forms.Form
	{
		private System.Windows.Forms.ImageList imageList;
		private System.Windows.Forms.ContextMenu zoomContextMenu;
		private System.Windows.Forms.MenuItem zoomAutoMenuItem;
		private System.Windows.Forms.MenuItem zoom500MenuItem;
		private System.Windows.Forms.MenuItem zoom200MenuItem;
		private System.Windows.Forms.MenuItem zoom150MenuItem;
		private System.Windows.Forms.MenuItem zoom100MenuItem;
		private System.Windows.Forms.MenuItem zoom75MenuItem;
		private System.Windows.Forms.MenuItem zoom50MenuItem;
		private System.Windows.Forms.MenuItem zoom20MenuItem;
		private System.Windows.Forms.MenuItem zoom10MenuItem;
		private System.Windows.Forms.MenuItem spareMenuItem1;
		
		/// <summary>
		/// Public so callers can reach the control. Page setup writes into its Document's
		/// DefaultPageSettings, so a Document must be assigned before that button is used.
		/// </summary>
		public System.Windows.Forms.PrintPreviewControl printPreviewControl;
		private System.Windows.Forms.MenuItem spareMenuItem2;
		private System.Windows.Forms.ToolBarButton printToolBarButton;
		private System.Windows.Forms.ToolBar toolBar;
		private System.Windows.Forms.ToolBarButton zoomToolBarButton;
		private System.Windows.Forms.ToolBarButton separatorToolBarButton;
		private System.Windows.Forms.ToolBarButton printInfoToolBarButton;
		private System.Windows.Forms.ToolBarButton printPhotoToolBarButton;
		private System.Windows.Forms.ToolBarButton printCommentToolBarButton;
		private System.Windows.Forms.ToolBarButton printBorderToolBarButton;
		private System.ComponentModel.IContainer components;
		
		private System.Windows.Forms.NumericUpDown pageNumericUpDown;
		private System.Windows.Forms.Label pageLabel;
		/// <summary>
		/// The zoom menu item currently shown as checked, remembered so CheckZoomMenuItem can
		/// uncheck it. It is null until the constructor's first call.
		/// </summary>
		private System.Windows.Forms.MenuItem checkedZoomMenuItem;
		
		/// <summary>
		/// Stays null unless SetContentsToPrint is called, and while null UpdatePageControls leaves
		/// the page spinner alone.
		/// </summary>
		private IPrintableContents printableContents;
		private System.Windows.Forms.ToolBarButton pageSetupToolBarButton;
		
		/// <summary>
		/// True until the first OnActivated, so the page range is computed once there. Later
		/// updates come from preview invalidations.
		/// </summary>
		private bool firstActivation;
		public PrintPreviewForm()
		{
			firstActivation = true;
			
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();
			Icon = ApplicationIcons.GetMainIcon();
			
			
			printInfoToolBarButton.Pushed = Ralralin.Pref.Preferences.Printing.printInfo;
			printPhotoToolBarButton.Pushed = Ralralin.Pref.Preferences.Printing.printPhoto;
			printCommentToolBarButton.Pushed = Ralralin.Pref.Preferences.Printing.printComment;
			printBorderToolBarButton.Pushed = Ralralin.Pref.Preferences.Printing.printBorder;
			
			
			
			// This overrides the AutoZoom = false set in InitializeComponent, and
			// CheckZoomMenuItem records the auto item so a later zoom choice can uncheck it.
			printPreviewControl.AutoZoom = true;
			CheckZoomMenuItem(zoomAutoMenuItem);
			// Recomputing the page controls on each invalidation keeps the spinner in step after
			// page setup or a toggle redraws the preview.
			printPreviewControl.Invalidated += new
						System.Windows.Forms.InvalidateEventHandler(PrintPreviewControl_Invalidated);
		}
		
		protected override void Dispose(bool disposing)
		{
			if (disposing && components != null) {
				components.Dispose();
			}
			base.Dispose(disposing);
		}
		
		
		/// <summary>
		/// Only the reference is stored; the page count is read later in UpdatePageControls.
		/// </summary>
		public void SetContentsToPrint(IPrintableContents anIPrintableContents)
		{
			printableContents = anIPrintableContents;
		}
		
		
		
		private void InitializeComponent()
		{
			components = new System.ComponentModel.Container();
			ComponentResourceManager resources = new global::Ralralin.ResourcesMgr.FormResources(typeof(PrintPreviewForm));
			imageList = new ImageList(components);
			zoomContextMenu = new ContextMenu();
			zoomAutoMenuItem = new MenuItem();
			zoom500MenuItem = new MenuItem();
			zoom200MenuItem = new MenuItem();
			zoom150MenuItem = new MenuItem();
			zoom100MenuItem = new MenuItem();
			zoom75MenuItem = new MenuItem();
			zoom50MenuItem = new MenuItem();
			zoom20MenuItem = new MenuItem();
			zoom10MenuItem = new MenuItem();
			spareMenuItem1 = new MenuItem();
			printPreviewControl = new PrintPreviewControl();
			spareMenuItem2 = new MenuItem();
			printToolBarButton = new ToolBarButton();
			toolBar = new ToolBar();
			pageSetupToolBarButton = new ToolBarButton();
			zoomToolBarButton = new ToolBarButton();
			separatorToolBarButton = new ToolBarButton();
			printInfoToolBarButton = new ToolBarButton();
			printPhotoToolBarButton = new ToolBarButton();
			printCommentToolBarButton = new ToolBarButton();
			printBorderToolBarButton = new ToolBarButton();
			pageNumericUpDown = new NumericUpDown();
			pageLabel = new Label();
			((System.ComponentModel.ISupportInitialize)(pageNumericUpDown)).BeginInit();
			SuspendLayout();
			//
			// imageList
			//
			this.imageList.ImageStream = ((ImageListStreamer)(resources.GetObject(EncodedStrings.Get(37976))));
			this.imageList.TransparentColor = System.Drawing.Color.Transparent;
			this.imageList.Images.SetKeyName(0, "");
			this.imageList.Images.SetKeyName(1, "");
			this.imageList.Images.SetKeyName(2, "");
			this.imageList.Images.SetKeyName(3, "");
			this.imageList.Images.SetKeyName(4, "");
			this.imageList.Images.SetKeyName(5, "");
			this.imageList.Images.SetKeyName(6, EncodedStrings.Get(38024));
			//
			// zoomContextMenu
			//
			this.zoomContextMenu.MenuItems.AddRange(new MenuItem[] { zoomAutoMenuItem, zoom500MenuItem, zoom200MenuItem, zoom150MenuItem, zoom100MenuItem, zoom75MenuItem, zoom50MenuItem, zoom20MenuItem, zoom10MenuItem });
			// 
			// zoomAutoMenuItem
			// 
			this.zoomAutoMenuItem.Checked = true;
			this.zoomAutoMenuItem.DefaultItem = true;
			this.zoomAutoMenuItem.Index = 0;
			resources.ApplyResources(zoomAutoMenuItem, EncodedStrings.Get(38054));
			this.zoomAutoMenuItem.Click += new System.EventHandler(this.ZoomAutoMenuItem_Click);
			// 
			// zoom500MenuItem
			// 
			this.zoom500MenuItem.Index = 1;
			resources.ApplyResources(zoom500MenuItem, EncodedStrings.Get(38090));
			this.zoom500MenuItem.Click += new System.EventHandler(this.Zoom500MenuItem_Click);
			// 
			// zoom200MenuItem
			// 
			this.zoom200MenuItem.Index = 2;
			resources.ApplyResources(zoom200MenuItem, EncodedStrings.Get(38124));
			this.zoom200MenuItem.Click += new System.EventHandler(this.Zoom200MenuItem_Click);
			// 
			// zoom150MenuItem
			// 
			this.zoom150MenuItem.Index = 3;
			resources.ApplyResources(zoom150MenuItem, EncodedStrings.Get(38158));
			this.zoom150MenuItem.Click += new System.EventHandler(this.Zoom150MenuItem_Click);
			// 
			// zoom100MenuItem
			// 
			this.zoom100MenuItem.Index = 4;
			resources.ApplyResources(zoom100MenuItem, EncodedStrings.Get(38192));
			this.zoom100MenuItem.Click += new System.EventHandler(this.Zoom100MenuItem_Click);
			// 
			// zoom75MenuItem
			// 
			this.zoom75MenuItem.Index = 5;
			resources.ApplyResources(zoom75MenuItem, EncodedStrings.Get(38226));
			this.zoom75MenuItem.Click += new System.EventHandler(this.Zoom75MenuItem_Click);
			// 
			// zoom50MenuItem
			// 
			this.zoom50MenuItem.Index = 6;
			resources.ApplyResources(zoom50MenuItem, EncodedStrings.Get(38258));
			this.zoom50MenuItem.Click += new System.EventHandler(this.Zoom50MenuItem_Click);
			// 
			// zoom20MenuItem
			// 
			this.zoom20MenuItem.Index = 7;
			resources.ApplyResources(zoom20MenuItem, EncodedStrings.Get(38290));
			this.zoom20MenuItem.Click += new System.EventHandler(this.Zoom20MenuItem_Click);
			// 
			// zoom10MenuItem
			// 
			this.zoom10MenuItem.Index = 8;
			resources.ApplyResources(zoom10MenuItem, EncodedStrings.Get(38322));
			this.zoom10MenuItem.Click += new System.EventHandler(this.Zoom10MenuItem_Click);
			// 
			// spareMenuItem1
			// 
			this.spareMenuItem1.Index = -1;
			resources.ApplyResources(spareMenuItem1, EncodedStrings.Get(38354));
			// 
			// printPreviewControl
			// 
			this.printPreviewControl.AutoZoom = false;
			resources.ApplyResources(this.printPreviewControl, EncodedStrings.Get(38376));
			this.printPreviewControl.Name = EncodedStrings.Get(38376);
			// 
			// spareMenuItem2
			// 
			this.spareMenuItem2.Index = -1;
			resources.ApplyResources(spareMenuItem2, EncodedStrings.Get(38418));
			// 
			// printToolBarButton
			// 
			resources.ApplyResources(printToolBarButton, EncodedStrings.Get(38440));
			this.printToolBarButton.Name = EncodedStrings.Get(38440);
			this.printToolBarButton.Tag = EncodedStrings.Get(38466);
			// 
			// toolBar
			// 
			this.toolBar.Buttons.AddRange(new ToolBarButton[] { pageSetupToolBarButton, printToolBarButton, zoomToolBarButton, separatorToolBarButton, printInfoToolBarButton, printPhotoToolBarButton, printCommentToolBarButton, printBorderToolBarButton });
			resources.ApplyResources(toolBar, EncodedStrings.Get(38486));
			this.toolBar.ImageList = imageList;
			this.toolBar.Name = EncodedStrings.Get(38486);
			this.toolBar.ButtonClick += new ToolBarButtonClickEventHandler(ToolBar_ButtonClick);
			// 
			// pageSetupToolBarButton
			// 
			resources.ApplyResources(pageSetupToolBarButton, EncodedStrings.Get(38506));
			this.pageSetupToolBarButton.Name = EncodedStrings.Get(38506);
			this.pageSetupToolBarButton.Tag = EncodedStrings.Get(38540);
			// 
			// zoomToolBarButton
			// 
			this.zoomToolBarButton.DropDownMenu = zoomContextMenu;
			resources.ApplyResources(zoomToolBarButton, EncodedStrings.Get(38568));
			this.zoomToolBarButton.Name = EncodedStrings.Get(38568);
			this.zoomToolBarButton.Style = ToolBarButtonStyle.DropDownButton;
			this.zoomToolBarButton.Tag = EncodedStrings.Get(38592);
			// 
			// separatorToolBarButton
			// 
			this.separatorToolBarButton.Name = EncodedStrings.Get(38610);
			this.separatorToolBarButton.Style = ToolBarButtonStyle.Separator;
			// 
			// printInfoToolBarButton
			// 
			resources.ApplyResources(printInfoToolBarButton, EncodedStrings.Get(38634));
			this.printInfoToolBarButton.Name = EncodedStrings.Get(38634);
			this.printInfoToolBarButton.Style = ToolBarButtonStyle.ToggleButton;
			this.printInfoToolBarButton.Tag = EncodedStrings.Get(38658);
			// 
			// printPhotoToolBarButton
			// 
			resources.ApplyResources(printPhotoToolBarButton, EncodedStrings.Get(38676));
			this.printPhotoToolBarButton.Name = EncodedStrings.Get(38676);
			this.printPhotoToolBarButton.Style = ToolBarButtonStyle.ToggleButton;
			this.printPhotoToolBarButton.Tag = EncodedStrings.Get(38702);
			// 
			// printCommentToolBarButton
			// 
			resources.ApplyResources(printCommentToolBarButton, EncodedStrings.Get(38722));
			this.printCommentToolBarButton.Name = EncodedStrings.Get(38722);
			this.printCommentToolBarButton.Style = ToolBarButtonStyle.ToggleButton;
			this.printCommentToolBarButton.Tag = EncodedStrings.Get(38752);
			// 
			// printBorderToolBarButton
			// 
			resources.ApplyResources(printBorderToolBarButton, EncodedStrings.Get(38776));
			this.printBorderToolBarButton.Name = EncodedStrings.Get(38776);
			this.printBorderToolBarButton.Style = ToolBarButtonStyle.ToggleButton;
			this.printBorderToolBarButton.Tag = EncodedStrings.Get(38804);
			// 
			// pageNumericUpDown
			// 
			resources.ApplyResources(pageNumericUpDown, EncodedStrings.Get(38826));
			this.pageNumericUpDown.Maximum = new decimal(new int[] { 1, 0, 0, 0 });
			this.pageNumericUpDown.Minimum = new decimal(new int[] { 1, 0, 0, 0 });
			this.pageNumericUpDown.Name = EncodedStrings.Get(38826);
			this.pageNumericUpDown.Value = new decimal(new int[] { 1, 0, 0, 0 });
			this.pageNumericUpDown.ValueChanged += new System.EventHandler(this.PageNumericUpDown_ValueChanged);
			// 
			// pageLabel
			// 
			resources.ApplyResources(pageLabel, EncodedStrings.Get(38862));
			this.pageLabel.Name = EncodedStrings.Get(38862);
			// 
			// PrintPreviewForm
			// 
			resources.ApplyResources(this, EncodedStrings.Get(1896));
			this.Controls.Add(this.pageNumericUpDown);
			this.Controls.Add(this.pageLabel);
			this.Controls.Add(this.printPreviewControl);
			this.Controls.Add(this.toolBar);
			this.Name = EncodedStrings.Get(38884);
			((System.ComponentModel.ISupportInitialize)(pageNumericUpDown)).EndInit();
			ResumeLayout(false);
			PerformLayout();
		}
		
		private void ToolBar_ButtonClick(object sender, ToolBarButtonClickEventArgs e)
		{
			
			// Buttons are told apart by Tag, compared with the same encoded strings assigned in
			// InitializeComponent. A Tag matching no branch, such as the zoom button's, does
			// nothing here.
			string tag = e.Button.Tag.ToString();
			if (tag == EncodedStrings.Get(38466)) {
				Print();
			} else if (tag == EncodedStrings.Get(38540)) {
				// New page settings are copied into the preview's document only when the dialog
				// returns OK, then the preview is rebuilt with them.
				if (PrintingManager.Current.DoPageSetup() == DialogResult.OK) {
					printPreviewControl.Document.DefaultPageSettings = PrintingManager.Current.PageSettings;
					printPreviewControl.InvalidatePreview();
				}
			} else if (tag == EncodedStrings.Get(38658)) {
				// The button's pushed state becomes the shared preference, and InvalidatePreview
				// re-renders the pages so the new setting shows.
				Ralralin.Pref.Preferences.Printing.printInfo = e.Button.Pushed;
				printPreviewControl.InvalidatePreview();
			} else if (tag == EncodedStrings.Get(38702)) {
				Ralralin.Pref.Preferences.Printing.printPhoto = e.Button.Pushed;
				printPreviewControl.InvalidatePreview();
			} else if (tag == EncodedStrings.Get(38752)) {
				Ralralin.Pref.Preferences.Printing.printComment = e.Button.Pushed;
				printPreviewControl.InvalidatePreview();
			} else if (tag == EncodedStrings.Get(38804)) {
				Ralralin.Pref.Preferences.Printing.printBorder = e.Button.Pushed;
				printPreviewControl.InvalidatePreview();
			}
		}
		private void Print()
		{
			// Printing goes through the shared PrintingManager rather than the preview's own
			// document.
			PrintingManager.Current.DoPrint(null);
		}
		
		
		/// <summary>
		/// Unchecks the previous item, if any, then checks and remembers the new one, so only one
		/// zoom item is checked at a time.
		/// </summary>
		private void CheckZoomMenuItem(System.Windows.Forms.MenuItem menuItem)
		{
			if (checkedZoomMenuItem != null) {
				checkedZoomMenuItem.Checked = false;
			}
			checkedZoomMenuItem = menuItem;
			checkedZoomMenuItem.Checked = true;
		}
		
		private void ZoomAutoMenuItem_Click(object sender, System.EventArgs e)
		{
			printPreviewControl.AutoZoom = true;
			CheckZoomMenuItem(zoomAutoMenuItem);
		}
		private void Zoom500MenuItem_Click(object sender, System.EventArgs e)
		{
			// Each fixed zoom handler turns off auto zoom and sets a factor where 1.0 is 100%, so
			// 5.0 shows 500% and 0.1 shows 10%.
			printPreviewControl.AutoZoom = false;
			printPreviewControl.Zoom = 5.0d;
			CheckZoomMenuItem(zoom500MenuItem);
		}
		private void Zoom200MenuItem_Click(object sender, System.EventArgs e)
		{
			printPreviewControl.AutoZoom = false;
			printPreviewControl.Zoom = 2.0d;
			CheckZoomMenuItem(zoom200MenuItem);
		}
		private void Zoom150MenuItem_Click(object sender, System.EventArgs e)
		{
			printPreviewControl.AutoZoom = false;
			printPreviewControl.Zoom = 1.5d;
			CheckZoomMenuItem(zoom150MenuItem);
		}
		private void Zoom100MenuItem_Click(object sender, System.EventArgs e)
		{
			printPreviewControl.AutoZoom = false;
			printPreviewControl.Zoom = 1.0d;
			CheckZoomMenuItem(zoom100MenuItem);
		}
		private void Zoom75MenuItem_Click(object sender, System.EventArgs e)
		{
			printPreviewControl.AutoZoom = false;
			printPreviewControl.Zoom = 0.75d;
			CheckZoomMenuItem(zoom75MenuItem);
		}
		private void Zoom50MenuItem_Click(object sender, System.EventArgs e)
		{
			printPreviewControl.AutoZoom = false;
			printPreviewControl.Zoom = 0.5d;
			CheckZoomMenuItem(zoom50MenuItem);
		}
		private void Zoom20MenuItem_Click(object sender, System.EventArgs e)
		{
			printPreviewControl.AutoZoom = false;
			printPreviewControl.Zoom = 0.2d;
			CheckZoomMenuItem(zoom20MenuItem);
		}
		private void Zoom10MenuItem_Click(object sender, System.EventArgs e)
		{
			printPreviewControl.AutoZoom = false;
			printPreviewControl.Zoom = 0.1d;
			CheckZoomMenuItem(zoom10MenuItem);
		}
		
		private void UpdatePageControls()
		{
			if (printableContents != null) { // When Print was called from the application
				int nb = printableContents.GetNbPages();
				// Value is lowered before Maximum shrinks. For example, with page 5 selected and 3
				// pages, Value becomes 3 and then Maximum becomes 3.
				if (nb < (int)pageNumericUpDown.Value) {
					pageNumericUpDown.Value = nb;
				}
				pageNumericUpDown.Maximum = nb;
				// A single page leaves nothing to choose, so the spinner and its label are
				// disabled.
				if (nb == 1) { // No page choice for only one page
					pageNumericUpDown.Enabled = false;
					pageLabel.Enabled = false;
				} else {
					pageNumericUpDown.Enabled = true;
					pageLabel.Enabled = true;
				}
			}
		}
		private void PageNumericUpDown_ValueChanged(object sender, System.EventArgs e)
		{
			// The spinner counts from 1 and StartPage from 0, so page 3 gives StartPage 2.
			printPreviewControl.StartPage = (int)pageNumericUpDown.Value - 1;
		}
		
		protected override void OnActivated(System.EventArgs e)
		{
			base.OnActivated(e);
			
			if (firstActivation) {
				UpdatePageControls();
				firstActivation = false;
			}
		}
		
		
		private void PrintPreviewControl_Invalidated(object sender,
		                        System.Windows.Forms.InvalidateEventArgs e)
		{
			UpdatePageControls();
		}
	}
}
