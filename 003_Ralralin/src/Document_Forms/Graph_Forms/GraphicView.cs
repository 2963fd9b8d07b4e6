/*
 * Shows one curve as a graph inside a document-bound form, next to an optional values pane, and
 * handles zooming, marks, time events, playback buttons and printing for that curve. InitView must
 * be called after construction. It binds the curve and its document, builds the graph container
 * and the values pane, and subscribes to animation, document-change and time-event list
 * notifications. DoOnClosing undoes those subscriptions and has the curve release its resources.
 * Zoom state is a stack of image ranges in zoomStarts and zoomEnds, indexed by zoomLevel; slot 0
 * holds the document's full range. New time events are created by dragging timeEventButton onto
 * the graph.
 */
using System;
using System.Drawing;
using System.Globalization;
using System.Windows.Forms;
using Ralralin.DocClasses.Graph_Classes; // 3.5.8 TEsDisplayedColor

namespace Ralralin.Document_Forms.Graph_Forms
{
	/// <summary>
	/// Summary description for GraphicView.
	/// </summary>
	public partial class GraphicView
      : DocDependantForm, IPrintableContents, IDocumentForm2
	{
		private delegate void TimeUpdateHandler(double time);
		/// <summary>
		/// Matches UpdateView's signature, so UpdateView can call itself again through Invoke when
		/// it is reached from a non-UI thread.
		/// </summary>
		private delegate void UpdateViewHandler(bool dontChangeWindow);

		public GraphicView()
		{
			// Ten zoom slots. Slot 0 is the full document range, and zoomInButton_Click refuses to
			// go past index 9.
			zoomStarts = new int[10];
			zoomEnds = new int[10];
         // Created before InitializeComponent but left empty here. SetContextMenus, called from
         // InitView, fills it and attaches it to timeEventsMenuButton.
         timeEventsMenu = new ContextMenuStrip();
			//
			// Required for Windows Form Designer support
			//
			this.InitializeComponent();

         // The period controls start hidden, and fullViewButton takes the position the designer
         // gave intervalButton.
         periodLabel.Visible = periodUpDown.Visible = intervalButton.Visible = false; // 3.5.9
			fullViewButton.Location = intervalButton.Location;
			// Base width of the values pane in pixels. InitView adds to it for long documents.
			valuesPaneWidth = 100;

			numberFormat = new NumberFormatInfo();
			numberFormat.NumberDecimalDigits = 1;

            // With KeyPreview on, the form's OnKeyDown and OnKeyPress receive keys before the
            // focused child control does, so the arrow and Pause shortcuts work whichever control
            // has focus.
            this.KeyPreview = true; // 3.2 keypad commands
		}

		/// <summary>
		/// The closing cleanup runs before base disposal, so the view is unhooked from the document
		/// and the main form while its curve and controls still exist.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			DoOnClosing();
			base.Dispose( disposing );
		}

      /// <summary>
      /// Reverses what InitView set up. The view is removed from the document's animated views, the
      /// three subscribed handlers are detached, and the curve is told to stop time-event handling
      /// and release its variables and drawing objects.
      /// </summary>
      public override void DoOnClosing // 3.2.0
         ()
      {
         base.DoOnClosing();
         thisDoc.RemoveAnimatedView(this);
         // The curve's main showing form is cleared only when it is this view, so a claim held by
         // another form is left alone.
         if (curve.GetMainShowingForm() == this)
            curve.SetMainShowingForm(null);
         curve.StopHandleTE(); // 3.5.1
         thisDoc.itsTimeEventArray.listChange -= TEDlg; // 3.5.1
         ((CameraMixForm)Program.startup).AnimationMonitor -= animationHandler;
         thisDoc.docChangeDlg -= docChangeHandler;
         curve.DoRetroDestruct();
         curve.CleanAutoShowCurve();
         curve.DecrementVarUsage(); // 3.1.0 fev
         curve.CleanDrawingObjects(); 
      }

      /// <summary>
      /// Builds the None / All / Categories menu for timeEventsMenuButton. It reads curve, so it
      /// must run after InitView has assigned curve.
      /// </summary>
      void SetContextMenus // 3.2.3
         ()
      {
         // Menu captions come from Utilities.GetString, looked up by these keys.
         teNoneMenuItem = new ToolStripMenuItem(Utilities.GetString("86525171"), null, 
            new EventHandler(TEsDisplayedNoneMenu_Click
            ));
         teAllMenuItem = new ToolStripMenuItem(Utilities.GetString("86525434"), null, 
            new EventHandler(OnTESDisplayedAllMenu_Click
            ));
         teCategoriesMenuItem = new ToolStripMenuItem(Utilities.GetString("85928305"));
         timeEventsMenu.Items.AddRange(new ToolStripItem[] { teNoneMenuItem, 
            teAllMenuItem, teCategoriesMenuItem });
         UpdateCategoriesMenu();
         // Category check marks are refreshed each time the submenu opens, and the None/All check
         // marks each time the whole menu opens. This keeps them in step with curve state that may
         // have changed elsewhere.
         teCategoriesMenuItem.DropDownOpening +=
                  new System.EventHandler(OnTESDisplayedCategoriesDropDownOpening //3.5.8
                         );
         timeEventsMenu.Opening += new 
            System.ComponentModel.CancelEventHandler(OnTESDisplayedContextMenuOpening
         );
         timeEventsMenuButton.ContextMenuStrip = timeEventsMenu;
      }

      /// <summary>
      /// Asks the curve to refresh its categories, then rebuilds one submenu item per category.
      /// Clearing first prevents duplicate items when TEHandler calls this again. A null or empty
      /// list leaves the submenu empty.
      /// </summary>
      void UpdateCategoriesMenu() // 3.5.8
      {
         curve.UpdateTEcategories(); // 3.5.9
         teCategoriesMenuItem.DropDownItems.Clear(); // 3.5.9
         if (curve.SelectedTEcategories != null && curve.SelectedTEcategories.Count > 0)
         {
            foreach (TimeEventCategory cat in curve.SelectedTEcategories)
            {
               ToolStripMenuItem it = new ToolStripMenuItem(cat.Name);
               it.Click += new System.EventHandler(OnTESDisplayedCategoriesDropDownClick
               );
               teCategoriesMenuItem.DropDownItems.Add(it);
            }
         }
      }

      /// <summary>
      /// None or All is checked only when it matches the curve's current mode. The Categories entry
      /// is disabled when the curve has no categories.
      /// </summary>
      void OnTESDisplayedContextMenuOpening( // 3.5.6
         object sender, System.ComponentModel.CancelEventArgs e)
      {
         teNoneMenuItem.Checked = curve.TimeEventsDisplayedMode == 
            TEsdisplayedMode.None;
         teAllMenuItem.Checked = curve.TimeEventsDisplayedMode == 
            TEsdisplayedMode.All;
         teCategoriesMenuItem.Enabled = curve.SelectedTEcategories.Count > 0;
      }

      /// <summary>
      /// With no time events displayed, timeEventButton is disabled, so no new events can be
      /// dragged onto the graph.
      /// </summary>
      void TEsDisplayedNoneMenu_Click( // 3.5.6
         object sender, System.EventArgs e)
      {
         curve.TimeEventsDisplayedMode = TEsdisplayedMode.None;
         timeEventButton.Enabled = false;
      }
      /// <summary>
      /// Selecting All enables dragging new time events again and opens the main form's time events
      /// window.
      /// </summary>
      void OnTESDisplayedAllMenu_Click( // 3.5.6
         object sender, System.EventArgs e)
      {
         curve.TimeEventsDisplayedMode = TEsdisplayedMode.All;
         timeEventButton.Enabled = true;
         ShowTimeEventsWindow();
      }
	  
	  void ShowTimeEventsWindow() // 5.7.1
      {
         Program.startup.ShowTimeEventsWindow();
      }

        /// <summary>
        /// Each submenu item is matched to a category by its text, and its check mark copies that
        /// category's Selected flag. Matching stops at the first category found for each item.
        /// </summary>
        void OnTESDisplayedCategoriesDropDownOpening // 3.5.8
            (object sender, System.EventArgs e)
        {
            for (int i = 0; i < teCategoriesMenuItem.DropDownItems.Count; i++)
            {
                ToolStripMenuItem it
                          = teCategoriesMenuItem.DropDownItems[i] as ToolStripMenuItem;
                if (it != null)
                {
                    for (int j = 0; j < curve.SelectedTEcategories.Count; j++)
                    {
                        if (curve.SelectedTEcategories[j].Equals(it.Text))
                        {
                            it.Checked = curve.SelectedTEcategories[j].Selected;
                            break;
                        }
                    }
                }
            }
        }
      /// <summary>
      /// Flips the Selected flag of the category whose entry was clicked. All time events are
      /// hidden first, then shown again by category, so events of a category just turned off
      /// disappear.
      /// </summary>
      void OnTESDisplayedCategoriesDropDownClick // 3.5.8
         (object sender, System.EventArgs e)
      {
         ToolStripMenuItem it = sender as ToolStripMenuItem;
         bool TEshown;
         for (int i = 0; i < curve.SelectedTEcategories.Count; i++)
         {
            if (curve.SelectedTEcategories[i].Equals(it.Text))
            {
               curve.HideAllTimeEvents(); // 3.5.8
               curve.SelectedTEcategories[i].Selected = !curve.SelectedTEcategories[i].Selected;
               curve.ShowTimeEventsByCategory(false); // 3.5.8
               break;
            }
         }
         // 3.5.9 Red mark button state is depending on apparition of categorized tes
         TEshown = false;
         // timeEventButton stays enabled only while at least one category is selected. Example:
         // with A selected and B not, clicking A turns A off, no category remains selected, and
         // the button is disabled.
         for (int i = 0; i < curve.SelectedTEcategories.Count; i++)
         {
            TEshown = TEshown || curve.SelectedTEcategories[i].Selected;
            if (TEshown)
               break;
         }
         this.timeEventButton.Enabled = TEshown;
		 ShowTimeEventsWindow(); // 5.7.1
      }

      /// <summary>
      /// Handler for the document's time-event list. Only reason 10 rebuilds the categories menu.
      /// Any exception raised in the lookup or the rebuild is replaced by a new Exception carrying
      /// a fixed message key.
      /// </summary>
      protected void TEHandler // 3.5.1
             (int reason, // 10 = changed visibility; 20 = New event; 30 = change time; 40 = remove
              object obj)
      {
         try
         {
            thisDoc.itsTimeEventArray.FindIndex(obj);
            if (reason == 10)
            {
               UpdateCategoriesMenu();
            }
         }
         catch
         {
            throw new Exception("86526388");
         }
      }

      private void timeEventsMenuButton_Click(object sender, System.EventArgs e)
      {
         // Opens the menu 10 pixels right of and below the button's top-left corner.
         timeEventsMenu.Show(timeEventsMenuButton, 10, 10);
      }

		/// <summary>
		/// Must be called once before the view is used. The field setup order matters: thisDoc is
		/// needed for the zoom range, graphContainer must exist before CreateValuesPane positions
		/// it, and initialized is set last so toggle clicks are ignored until then.
		/// </summary>
		public void InitView(Ralralin.DocClasses.Graph_Classes.CCurve aGraph)
		{
            curve = aGraph;
            thisDoc = curve.GetDocument();
            thisDoc.AddAnimatedView(this);
            // Adjusting Title Bar
            this.Text = thisDoc.AddTextToFileName(aGraph.GetName());
            toolTip1.SetToolTip(this.timeLabel, Utilities.GetTimeFormatString(Ralralin.Pref.Preferences.Variables.TimeFormat));
			UpdateDocInfo();
			// Widens the values pane by 6 pixels for each threshold that the truncated duration
			// exceeds. Example: a Duration of 250000 passes the 10000 and 100000 thresholds but
			// not 1000000, giving 100+6+6 = 112.
			int duration = (int)( thisDoc.Duration );
			if(duration>10000) 
			{
                valuesPaneWidth += 6;
				if(duration > 100000) 
					{valuesPaneWidth+=6;
						if(duration > 1000000)
						{
							valuesPaneWidth+=6;
						}
					}
			}
			// Zoom slot 0 takes the document's current first and last images.
			zoomStarts[0] = thisDoc.GetDBImag();
			zoomEnds[0] = thisDoc.GetFNImag();
			
            graphContainer = new CGraphContainer(curve, this); // 2.3.2
            // Default playback period: the image time base if it is positive, otherwise the frame
            // period if the frame rate is positive, otherwise the curve's minimum period.
            double thisPeriod = thisDoc.GetImageTimeBase() > 0 ? thisDoc.GetImageTimeBase() : (thisDoc.FrameRate > 0 ? thisDoc.FramePeriod : curve.GetMinPeriod());
            // Minimum is set before Value, so the period is checked against the curve's minimum
            // instead of the designer's 0.1.
            periodUpDown.Minimum = periodUpDown.Increment = (decimal)curve.GetMinPeriod();
            periodUpDown.Value = (decimal)thisPeriod;
            playButton.LogicalState = thisDoc.IsAnimationRunning();
			SetContextMenus();
            timeEventButton.Enabled = curve.TimeEventsDisplayedMode != 
                  TEsdisplayedMode.None; // 3.5.8
			// Needs graphContainer already created, because it places the container beside or over
			// the pane's area.
			CreateValuesPane();
			//
			// Final initializations
			//
            curve.SetItsVarValuePane(varValuePane);
			this.Controls.Add(graphContainer);
			this.Controls.Add(varValuePane);
			this.SetStyle(ControlStyles.ResizeRedraw, true);
			timeLabel.ForeColor = Color.FromArgb(32,150,32); // 2.3.1d

			ShowTime(thisDoc.GetCurrentTime());
            // These three subscriptions stay active until DoOnClosing detaches them.
            animationHandler = new Ralralin.AnimationEventsHandler
                (OnAnimationEvent);
            ((CameraMixForm)Program.startup).AnimationMonitor += animationHandler;
            docChangeHandler = new docChangeDlg
                      (OnDocChange);
            thisDoc.docChangeDlg += docChangeHandler;
            curve.PrepareToHandleTE(); // 3.5 Sept
            TEDlg = new Ralralin.listChangeHandler(TEHandler); // 3.5.1
            thisDoc.itsTimeEventArray.listChange += TEDlg; // 3.5.1
            // Lets valuesPaneToggle_Click act, now that graphContainer and varValuePane exist.
            initialized = true; // 5.4.0
		}

		/// <summary>
		/// Lays out with fixed margins: 12 px left, 28 px top, 24 px bottom and 2 px right.
		/// Example: an 800x600 client area with a pane width of 112 gives a 110x548 pane at
		/// (12,28), and a graph at (124,28) sized 674x548 when values are shown.
		/// </summary>
		void CreateValuesPane()
		{
			Size clientSize = ClientSize;
      varValuePane = new CVarValue();
			varValuePane.Anchor = ((AnchorStyles) ((AnchorStyles.Top | AnchorStyles.Bottom) 
				| AnchorStyles.Left));
			varValuePane.Location = new Point(12,28);
			varValuePane.Size = new Size(valuesPaneWidth-2, clientSize.Height-28-24);
         bool showValues;
         // Graph types 10 to 14 each read their own show-values preference, and types 10 and 11
         // share one. Any other type starts with the pane hidden.
         switch (curve.GetGraphType())
         {
            case 10:
            case 11:
               showValues = Ralralin.Pref.Preferences.Variables.gShowValuesMultiGraph;
               break;
            case 12:
               showValues = Ralralin.Pref.Preferences.Variables.gShowValuesVaryxGraph;
               break;
            case 13:
               showValues = Ralralin.Pref.Preferences.Variables.gShowValuesForcesGraph;
               break;
            case 14:
               showValues = Ralralin.Pref.Preferences.Variables.gShowValuesTravelGraph;
               break;
            default:
               showValues = false;
               break;
         }
         if (showValues)
			{
				graphContainer.Location = new Point(12+valuesPaneWidth,28);
				graphContainer.Size = new Size( clientSize.Width-12-2 -valuesPaneWidth, clientSize.Height-28-24);
				valuesPaneToggle.Etat = true;
			}
			else
			{
				graphContainer.Location = new Point(12,28);
				graphContainer.Size = new Size( clientSize.Width-12-2, clientSize.Height-28-24);
				valuesPaneToggle.Etat = false;
				varValuePane.Hide();
			}
         // Fields are built even when the pane is hidden, so a later toggle only has to show it.
         varValuePane.MakeFields(curve.GetItsVarList());
			varValuePane.UpdateValues(thisDoc.GetCurrentTime(), false);
		}

		/// <summary>
		/// Redraws the whole view on the UI thread. When dontChangeWindow is false, zoom slot 0 is
		/// reset to the document's range. When it is true, the document's image range is set to the
		/// current zoom slot for the redraw and then restored to its earlier first and last images.
		/// </summary>
		void UpdateView(bool dontChangeWindow)
		{
			if(InvokeRequired)
			{
				UpdateViewHandler handler = 
					new UpdateViewHandler(UpdateView);
				Invoke(handler, new object[] { dontChangeWindow });
				return;
			}
			UpdateDocInfo();
			// Reset to 100 before the increments, so repeated calls do not keep widening it.
			valuesPaneWidth = 100;
			int duration = (int)( thisDoc.Duration );
			if(duration>10000) 
			{
                valuesPaneWidth += 6;
				if(duration > 100000) 
					{valuesPaneWidth+=6;
						if(duration > 1000000)
						{
							valuesPaneWidth+=6;
						}
					}
			}
			int firstImage = thisDoc.GetDBImag();
			int lastImage = thisDoc.GetFNImag();
			if ( ! dontChangeWindow )
			{
				zoomStarts[0] = firstImage;
				zoomEnds[0] = lastImage;
			}
			else
			{
				thisDoc.SetDBImag(zoomStarts[zoomLevel]);
				thisDoc.SetFNImag(zoomEnds[zoomLevel]);
			}
			timeLabel.Text = Utilities.GetTimeString(thisDoc.GetCurrentTime(), Ralralin.Pref.Preferences.Variables.TimeFormat);
			graphContainer.UpdateGraph(); // 3.6.0
			varValuePane.UpdateValues(thisDoc.GetCurrentTime(), false);
			UpdateIcons();
			if(dontChangeWindow)
			{
				thisDoc.SetDBImag(firstImage);
				thisDoc.SetFNImag(lastImage);
			}
		}

      public Ralralin.DocClasses.Graph_Classes.CCurve Curve
      {
         get
         {
            return curve;
         }
      }

      public CDocument Document 
      {
         get
         {
            return thisDoc;
         }
      }

        /// <summary>
        /// Only play and pause coming from other senders affect this view; they set the play
        /// button's state. Events sent by this view, and backward, forward and reverse, change
        /// nothing here.
        /// </summary>
        void OnAnimationEvent( // 3.7.8
            object sender,
            AnimationEvents animEv)
        {
            if (!object.ReferenceEquals(sender, this))
            {
                switch (animEv)
                {
                    case AnimationEvents.backward:
                    case AnimationEvents.forward:
                    case AnimationEvents.reverse:
                        break;
                    case AnimationEvents.play:
                        playButton.LogicalState = true;
                        break;
                    case AnimationEvents.pause:
                        playButton.LogicalState = false;
                        break;
                }
            }
        }

      /// <summary>
      /// Reasons not listed are ignored. For EnterStopAnimation, obj must be a boxed bool.
      /// </summary>
      void OnDocChange(kDocChgReasons reason, object obj)
      {
         switch (reason)
         {
            case kDocChgReasons.NewCurrentIm:
               UpdateCurrentTime(null);
               break;
            case kDocChgReasons.NewCurrentTime:
               // A time change whose source is this view's own curve is skipped. A null source, or
               // any other source, refreshes the time display.
               if (obj == null || !obj.Equals(curve))
                  UpdateCurrentTime(obj);
               break;
            case kDocChgReasons.EnterStopAnimation:
               playButton.LogicalState = (bool)obj;
               break;
            case kDocChgReasons.NewDataCollected:
            case kDocChgReasons.AllDataChanged:
               UpdateView(false);
               break;
            case kDocChgReasons.NameChanged:
               nameLabel.Text = thisDoc.Name;
               break;
            case kDocChgReasons.TestNumberChanged:
               testNumberLabel.Text = thisDoc.TestNumber.ToString();
               break;
         }
      }

      void UpdateDocInfo()
      {
         nameLabel.Text = thisDoc.Name;
         testNumberLabel.Text = thisDoc.TestNumber.ToString();
         dateLabel.Text = thisDoc.Date;
         hourLabel.Text = thisDoc.Time;
      }

      /// <summary>
      /// Moves the graph's left edge by valuesPaneWidth instead of recomputing the layout. Example:
      /// with a width of 112, a graph at X=124 and width 674 becomes X=12 and width 786 when the
      /// pane is hidden.
      /// </summary>
      private void valuesPaneToggle_Click(object sender, System.EventArgs e)
      {
         if (initialized)
         {
            Rectangle bounds = graphContainer.Bounds;
            graphContainer.SuspendLayout();
            if (valuesPaneToggle.Etat)
            {
               varValuePane.Hide();
               bounds.X -= valuesPaneWidth;
               bounds.Width += valuesPaneWidth;
               graphContainer.Bounds = bounds;
            }
            else
            {
               bounds.X += valuesPaneWidth;
               bounds.Width -= valuesPaneWidth;
               graphContainer.Bounds = bounds;
               varValuePane.Show();
            }
            graphContainer.ResumeLayout();
            graphContainer.Refresh();
         }
      }

      /// <summary>
      /// The source is passed on to the graph container. The values pane is updated only while it
      /// is visible.
      /// </summary>
      void UpdateCurrentTime(object source)
      {
         double currentTime= thisDoc.GetCurrentTime();
         timeLabel.Text = Utilities.GetTimeString(currentTime, Ralralin.Pref.Preferences.Variables.TimeFormat);
         timeLabel.Refresh();
         graphContainer.UpdateCurrentTime(currentTime, source);
         if(varValuePane.Visible && varValuePane != null)
         {
            varValuePane.UpdateValues(currentTime, true);
         }
      }
		void ShowTime(double time)
		{
			timeLabel.Text = Utilities.GetTimeString(time, Ralralin.Pref.Preferences.Variables.TimeFormat);
			timeLabel.Refresh();
		}
		private void GraphicView_Resize(object sender, System.EventArgs e)
		{
			// Null until InitView has created the pane, which can be after Resize first fires.
			if(varValuePane != null)
			{
				varValuePane.RelocateFields();
			}
		}

		/// <summary>
		/// If the reticle image lies strictly inside the current zoom range, the marks are reset;
		/// otherwise the curve's moveables are reinitialized. Either way the curve is redrawn and
		/// its moveables shown.
		/// </summary>
		void RefreshMarks()
		{
         int reticleImage = curve.GetReticIm();
         int image = reticleImage;
         if (reticleImage > zoomStarts[zoomLevel] && image < zoomEnds[zoomLevel])
         {
            curve.ResetMarks();
         }
         else
         {
            curve.InitMoveables();
         }
         curve.MinorRedraw();
         curve.ShowMovables();
      }
      /// <summary>
      /// With two or more marks, zooming in is possible but no new mark can be added; with fewer,
      /// the reverse applies. Zoom back is enabled only above slot 0.
      /// </summary>
      public virtual void UpdateIcons()
      {
         if (curve.GetNbMarks() >= 2)
         {
            zoomInButton.Enabled = true;
            intervalButton.Enabled = true;
            newMarkButton.Enabled = false;
         }
         else
         {
            zoomInButton.Enabled = false;
            intervalButton.Enabled = false;
            newMarkButton.Enabled = true;
         }
         if (zoomLevel > 0)
         {
            zoomBackButton.Enabled = true;
         }
         else
         {
            zoomBackButton.Enabled = false;
         }
      }
		private void newMarkButton_Click(object sender, System.EventArgs e)
		{
			curve.NewMark();
			UpdateIcons();
		}
		/// <summary>
		/// Reads the document's range after FixSeqMax. The curve's window changes only when that
		/// range differs from the current zoom slot, but zoomLevel always returns to 0.
		/// </summary>
		private void fullViewButton_Click(object sender, System.EventArgs e)
		{
			thisDoc.FixSeqMax();
			int firstImage = thisDoc.GetDBImag();
			int lastImage = thisDoc.GetFNImag();
			if(zoomStarts[zoomLevel]!=firstImage
				|| zoomEnds[zoomLevel] != lastImage)
			{
				zoomStarts[0] = firstImage;
				zoomEnds[0] = lastImage;
				curve.SetTimeWindow(firstImage,lastImage);
				RefreshMarks();
				//
				UpdateIcons();
			}
			zoomLevel = 0;
		}
		private void zoomBackButton_Click(object sender, System.EventArgs e)
		{
			if(zoomLevel>0)
			{
				zoomLevel--;
				curve.SetTimeWindow(zoomStarts[zoomLevel],zoomEnds[zoomLevel]);
				FixSequence();
				RefreshMarks();
				UpdateIcons();
			}
		}
		/// <summary>
		/// The new slot spans the first two marks, ordered low to high. Example: marks at 340 and
		/// 120 give start 120 and end 340. The button is enabled only when at least two marks
		/// exist.
		/// </summary>
		private void zoomInButton_Click(object sender, System.EventArgs e)
		{
			if (zoomLevel >= zoomStarts.Length - 1)
				return;
			zoomLevel++;
			zoomStarts[zoomLevel] = curve.GetMarkIm(0)<curve.GetMarkIm(1) 
				? curve.GetMarkIm(0)
				: curve.GetMarkIm(1);
			zoomEnds[zoomLevel] = curve.GetMarkIm(0)<curve.GetMarkIm(1) 
				? curve.GetMarkIm(1)
				: curve.GetMarkIm(0);
			curve.SetTimeWindow(zoomStarts[zoomLevel],zoomEnds[zoomLevel]);
			FixSequence();
			RefreshMarks();
			//
			UpdateIcons();
		}
		private void intervalButton_Click(object sender, System.EventArgs e)
		{
		}
		/// <summary>
		/// Fixes the document's sequence to the first two marks when they exist, otherwise to the
		/// current zoom slot's range.
		/// </summary>
		void FixSequence()
		{
			if(curve.GetNbMarks() >= 2)
				thisDoc.FixSequence(curve.GetMarkIm(0),curve.GetMarkIm(1));
			else
				thisDoc.FixSequence(zoomStarts[zoomLevel],zoomEnds[zoomLevel]);
		}
		private void backwardButton_Click(object sender, System.EventArgs e)
		{
			if(!thisDoc.IsAnimationRunning())
			{
				ConfigurePlayer((double)periodUpDown.Value);
			}
			Program.startup.Backward();
		}

		private void forwardButton_Click(object sender, System.EventArgs e)
		{
			if(!thisDoc.IsAnimationRunning())
			{
				ConfigurePlayer((double)periodUpDown.Value);
			}
			Program.startup.Forward();
		}

		private void playButton_Click(object sender, System.EventArgs e)
		{
			TogglePlay();
		}

		/// <summary>
		/// Pauses or plays according to the main form's Playing flag, not this view's button state.
		/// </summary>
		void TogglePlay()
		{
			ConfigurePlayer((double)periodUpDown.Value);
			if(Program.startup.Playing)
				Program.startup.PauseVideo();
			else
				Program.startup.PlayVideo();
		}

		void ConfigurePlayer(double period)
		{
		}
		private void fasterButton_Click(object sender, System.EventArgs e)
		{
			Program.startup.IncreaseSpeed();
		}

		private void slowerButton_Click(object sender, System.EventArgs e)
		{
			Program.startup.DecreaseSpeed();
		}

		private void periodUpDown_ValueChanged(object sender, System.EventArgs e)
		{
			ConfigurePlayer((double)periodUpDown.Value);
		}

		/// <summary>
		/// base.OnKeyDown is reached only through DoKeyDown's default branch, so KeyDown
		/// subscribers never see the arrow or Pause keys.
		/// </summary>
		protected override void OnKeyDown(KeyEventArgs e)
		{
			DoKeyDown(e);
		}

		/// <summary>
		/// Left and Down step backward; Up and Right step forward; both mark the key as handled.
		/// Pause toggles playback but leaves Handled unset.
		/// </summary>
		public void DoKeyDown(KeyEventArgs e)
		{
			switch (e.KeyCode)
			{
				case Keys.Left:
				case Keys.Down:
					if (!thisDoc.IsAnimationRunning())
					{
						ConfigurePlayer((double)periodUpDown.Value);
					}
					Program.startup.Backward();
					e.Handled = true;
					break;
				case Keys.Up:
				case Keys.Right:
					if (!thisDoc.IsAnimationRunning())
					{
						ConfigurePlayer((double)periodUpDown.Value);
					}
					Program.startup.Forward();
					e.Handled = true;
					break;
				case Keys.Pause:
					TogglePlay();
					break;
				default:
					base.OnKeyDown(e);
					break;
			}
		}

		protected override void OnKeyPress(KeyPressEventArgs e)
		{
			// These two control characters are passed to the main form first, and normal key-press
			// processing still follows.
			if (e.KeyChar == (char)26 || e.KeyChar == (char)25)
			{
				Program.startup.DoOnKeyPress(e);
			}
			base.OnKeyPress(e);
		}

		/// <summary>
		/// Starts a drag with state 1, meaning the pointer is over the time window and the cursor
		/// is UpArrow. State 2 means it has left the window, and 0 means no drag.
		/// </summary>
		private void timeEventButton_MouseDown(object sender, MouseEventArgs e)
		{
			this.Cursor = Cursors.UpArrow;
			dragState = 1;
		}

		private void timeEventButton_MouseMove(object sender, MouseEventArgs e)
		{
			if (dragState != 0)
			{
				// Converts the point from button coordinates to graph-container coordinates.
				// Example: e.X=5 on a button at X=300, with the container at X=124, gives 181. A
				// negative time means outside the window; exactly 0 changes neither state.
				float time = curve.IsPtInTimeWindow(new Point(
					e.X + timeEventButton.Location.X - graphContainer.Location.X,
					e.Y + timeEventButton.Location.Y - graphContainer.Location.Y));
				if (dragState == 1)
				{
					if (time < 0f)
					{
						this.Cursor = Cursors.Default;
						dragState = 2;
					}
				}
				else if (dragState == 2 && time > 0f)
				{
					this.Cursor = Cursors.UpArrow;
					dragState = 1;
				}
			}
		}

		private void timeEventButton_MouseUp(object sender, MouseEventArgs e)
		{
			this.Cursor = Cursors.Default;
			// A drop counts only in state 1 with a positive time. The current time is moved to the
			// drop time, a new event is added with the current count as its index, the list is
			// reordered, and the previous time is restored.
			if (dragState == 1)
			{
				float time = curve.IsPtInTimeWindow(new Point(
					e.X + timeEventButton.Location.X - graphContainer.Location.X,
					e.Y + timeEventButton.Location.Y - graphContainer.Location.Y));
				if (time > 0f)
				{
					float previousTime = (float)thisDoc.GetCurrentTime();
					thisDoc.SetCurrentTime(time, this);
					System.Threading.Thread.Sleep(100);
					thisDoc.itsTimeEventArray.Add(new Ralralin.Time_Events.TimeEvent(thisDoc.itsTimeEventArray.Count, time, thisDoc.NbVideo));
					thisDoc.itsTimeEventArray.ReorderTimeEvent();
					thisDoc.SetCurrentTime(previousTime, this);
					this.Refresh();
				}
			}
			dragState = 0;
		}

		/// <summary>
		/// Printing support: the printed size and the drawing both come from graphContainer, and
		/// the output is always a single page.
		/// </summary>
		public int GetWidth()
        {
            return graphContainer.Width;//3.3.0 Width;
        }
        
		public int GetHeight()
		{
			return graphContainer.Height;
        }
        
		public int GetNbPages()
		{
			return 1;
		}
        
		public void PrintContents(System.Drawing.Printing.PrintPageEventArgs e,
			int contentWidth, int contentHeight)
		{
			Graphics gr = e.Graphics;
			graphContainer.PrintGraph(gr);
        }

      /// <summary>
      /// The main form handles preview and print, and receives this view as the printable contents.
      /// </summary>
      private void previewButton_Click(object sender, System.EventArgs e)
      {
         Program.startup.DoPreview(this);
      }

      private void printButton_Click(object sender, System.EventArgs e)
      {
         Program.startup.DoPrint(this);
      }
   }
}
