/*
 * Builds a right-click menu for a cine view whose contents depend on what lies under the cursor.
 * It rebuilds itself each time it opens. A marker or marker trajectory gets a marker menu, and a
 * stick (baton) gets a segment menu. Anywhere else the menu offers general display, stick-file,
 * renumbering and left-button-mode commands. Menu items are created lazily once per instance and
 * then re-added on every opening, so their click handlers are attached only once. The left-button
 * mode, its dropdown and its items are static, so every instance shares them and can change them.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

using Ralralin.DocClasses.Markers_Classes;
using Ralralin.Utility_classes;

namespace Ralralin.Document_Forms.Markers
{
    public class CineContextMenu : ContextMenuStrip
    {
        /// <summary>
        /// View that answers hit tests (pointed marker, trajectory, baton) and holds the display
        /// flags the items toggle. The Opening handler also casts it to Control, so it must be one.
        /// </summary>
        protected ICineContainer cineContainer;
        /// <summary>
        /// Document whose marker definitions and segments the commands edit. Its Data2DPresent flag
        /// decides whether the general menu is usable.
        /// </summary>
        protected CDocument thisDoc;

        /// <summary>
        /// Color submenu for the marker color selector. It is built once and retargeted to the
        /// clicked marker on each opening.
        /// </summary>
        ToolStripMenuItem markerMenu;
        ColorSelectorToolStrip markerColorSelectorToolStrip;
        ToolStripMenuItem renameMarkerMenu;

        /// <summary>
        /// Color submenu for sticks, built and retargeted like the marker one but tied to its own
        /// selector strip.
        /// </summary>
        ToolStripMenuItem segmentMenu;
        ColorSelectorToolStrip stickColorSelectorToolStrip;

        ToolStripMenuItem setCinePositionsMenuItem;

        ToolStripMenuItem removeAllSticksMenuItem;

        ToolStripMenuItem loadSticksDefMenuItem;
        ToolStripMenuItem saveSticksDefMenuItem;

        ToolStripMenuItem showFullDurationTrajKineMenuItem;
        ToolStripMenuItem showHideAllKinegramsMenuItem;
        ToolStripMenuItem showTrajectoriesMenuItem;
        ToolStripMenuItem showHideTrajMenuItem;
        ToolStripMenuItem showAllTrajMenuItem;
        ToolStripMenuItem showNoneTrajMenuItem;
        ToolStripMenuItem renumSeqMenuItem;
        ToolStripMenuItem applyRenumBeforeMenuItem;
        ToolStripMenuItem applyRenumToAllMenuItem;
        ToolStripMenuItem applyRenumAfterMenuItem;

        ToolStripMenuItem showAnimKinegramMenuItem;

        ToolStripMenuItem elementsToAnimMenuItem;
        ToolStripMenuItem showMarkersAtImMenuItem;
        ToolStripMenuItem showKineAtImMenuItem;
        ToolStripMenuItem showDynMeasuresAtImMenuItem;

        ToolStripMenuItem leftButtonUsageMenu;
        static ToolStripMenuItem stickEditingModeMenuItem;
        static ToolStripMenuItem markerModeMenuItem;
        static ToolStripMenuItem angles3ptsModeMenuItem;
        static ToolStripMenuItem graphsModeMenuItem;

        /// <summary>
        /// Subscribers notified after any left-button mode item sets LeftButtonUsage. It is static,
        /// so a click in any instance reaches them.
        /// </summary>
        public static OnDynamicToolSelectedDlg OnDynamicToolSelected;
        /// <summary>
        /// Current left-button mode, shared by all instances. BuildContextMenu reads it to decide
        /// whether a stick or a marker under the cursor wins.
        /// </summary>
        public static LeftButtonUsages LeftButtonUsage;
        /// <summary>
        /// Single dropdown shared by every instance's left-button usage item. It is created on
        /// first use by the static BuidLeftButtonUsageMenu.
        /// </summary>
        static ContextMenuStrip leftButtonUsageContextMenu;

        /// <summary>
        /// Signature of OnDynamicToolSelected: it receives the mode just chosen.
        /// </summary>
        public delegate void OnDynamicToolSelectedDlg(LeftButtonUsages leftButtonUsage);

        /// <summary>
        /// The document and container are kept for every later build and click. Setting the
        /// renderer here applies the tan color table to all items added later.
        /// </summary>
        public CineContextMenu(ICineContainer cineContainer, CDocument document)
        {
            this.cineContainer = cineContainer;
            thisDoc = document;
            Renderer = new ToolStripProfessionalRenderer(new TanColorTable());
            // Hooking Opening makes the items reflect the cursor position and the current state
            // each time the menu appears, not only when it is constructed.
            Opening += new System.ComponentModel.CancelEventHandler(this.ContextMenu_Opening);
        }

        /// <summary>
        /// Cursor.Position is in screen coordinates, while the container's hit tests take client
        /// coordinates. The point is converted through the container before the menu is rebuilt.
        /// </summary>
        private void ContextMenu_Opening(object sender, System.ComponentModel.CancelEventArgs e)
        {
            Point pt = (cineContainer as Control).PointToClient(Cursor.Position);
            BuildContextMenu(pt);
        }

        /// <summary>
        /// Starts from an empty strip, then tries the hit-specific menus in a priority order set by
        /// LeftButtonUsage. The first one that finds something under the cursor ends the build.
        /// With a cursor over both a stick and a marker, StickDesing mode shows the stick menu and
        /// every other mode shows the marker menu. Only when nothing is hit does the general menu
        /// get built, refreshed and possibly disabled.
        /// </summary>
        public virtual void BuildContextMenu(Point cursorPosition)
        {
            // Clearing only detaches the items from the strip. The cached item fields keep their
            // objects and handlers for reuse.
            Items.Clear();

            if (LeftButtonUsage == LeftButtonUsages.StickDesing)
            {
                if (BuildSticksContextMenu(cursorPosition)) return;
                if (BuildMarkerContextMenu(cursorPosition)) return;
            }
            else
            {
                if (BuildMarkerContextMenu(cursorPosition)) return;
                if (BuildSticksContextMenu(cursorPosition)) return;
            }

            BuildKineContextMenu(cursorPosition);
            // This must follow BuildKineContextMenu, because the items it updates are created
            // lazily there and are null before the first general build.
            DoOnContextMenuOpening();
            // Without 2D data every top-level item is disabled. Disabled parents also keep their
            // submenus from opening. The marker and stick menus returned earlier are not affected.
            if (!thisDoc.Data2DPresent)
            {
                foreach (ToolStripItem tsi in Items)
                {
                    tsi.Enabled = false;
                }
            }
        }

        /// <summary>
        /// A direct hit on a marker is tested before a hit on its trajectory. The flag passed to
        /// BuildMarkerMenu records which of the two matched. Returns false when neither matched, so
        /// the caller can try the next menu.
        /// </summary>
        private bool BuildMarkerContextMenu(Point cursorPosition)
        {
            Marker marker = cineContainer.GetPointedMarker(cursorPosition, false);
            if (marker != null)
            {
                BuildMarkerMenu(marker, true);
                return true;
            }

            marker = cineContainer.GetPointedMarkerTrajectory(cursorPosition);
            if (marker != null)
            {
                BuildMarkerMenu(marker, false);
                return true;
            }

            return false;
        }

        /// <summary>
        /// Lays out a disabled title showing the marker name, a separator, the shared color submenu
        /// and a checkable show/hide item. The check reflects marker.Visible at build time.
        /// </summary>
        protected virtual void BuildMarkerMenu(Marker marker, bool markerClick)
        {
            var markerNameMenuItem = new ToolStripMenuItem(marker.Name);
            markerNameMenuItem.Enabled = false;
            Items.Add(markerNameMenuItem);

            Items.Add(new ToolStripSeparator());
            // The color submenu and its selector are made on the first marker menu only. Creating
            // them each time would add another OnColorChanged subscription on every opening.
            if (markerMenu == null)
            {
                markerMenu = new ToolStripMenuItem(Utilities.GetString(CategoryMess.Info, "CSC_13")); //"Marker colour...");
                markerMenu.Image = global::Ralralin.Properties.Resources.ColorSelection;
                markerColorSelectorToolStrip = new ColorSelectorToolStrip(false, true);
                markerColorSelectorToolStrip.OnColorChanged += new ColorSelectorToolStrip.OnColorChangeDlg(OnMarkerColorChanged);
                markerMenu.DropDownItems.Add(new ToolStripSeparator());
                markerMenu.DropDownItems.Add(markerColorSelectorToolStrip);
                markerMenu.DropDownItems.Add(new ToolStripSeparator());
            }
            // The single selector strip is pointed at the current marker. OnMarkerColorChanged
            // reads it back from the Info argument.
            markerColorSelectorToolStrip.Info = marker;
            Items.Add(markerMenu);
            // A fresh item per opening carries the marker, so the click handler knows which marker
            // to toggle.
            MarkerMenuItem showMarkerTrajMenuItem = new MarkerMenuItem(marker, Utilities.GetString(CategoryMess.Info, "CSC_14"));//"Show/hide marker trajectory...");
            showMarkerTrajMenuItem.Click += new EventHandler(ShowMarkerTrajMenuItem_Click);
            showMarkerTrajMenuItem.Checked = marker.Visible;
            Items.Add(showMarkerTrajMenuItem);
        }

        /// <summary>
        /// Receives the marker stored in the selector's Info. Anything that is not a Marker is
        /// ignored. The color change goes through MarkersDef with the document passed along.
        /// </summary>
        protected virtual void OnMarkerColorChanged(System.Drawing.Color color, Object info)
        {
            Marker marker = info as Marker;
            if (marker != null)
            {
                thisDoc.MarkersDef.SetColor(thisDoc, marker, color);
            }
        }

        /// <summary>
        /// Only empties the given submenu here. Derived menus can override this to fill it per
        /// marker.
        /// </summary>
        protected virtual void AddMarkerGraphsSubMenu(ToolStripMenuItem openMarkerGraphMenuItem, Marker marker)
        {
            openMarkerGraphMenuItem.DropDownItems.Clear();
        }

        /// <summary>
        /// Finds the marker's current position in MarkersDef and flips that entry's Visible flag. A
        /// marker no longer in the list (index below 0) leaves everything unchanged.
        /// </summary>
        protected virtual void ShowMarkerTrajMenuItem_Click(Object sender, EventArgs e)
        {
            MarkerMenuItem mc = sender as MarkerMenuItem;
            int index = thisDoc.MarkersDef.FindIndex(mc.Marker);
            if (index >= 0)
            {
                thisDoc.MarkersDef.SetVisible(index, !thisDoc.MarkersDef[index].Visible);
            }
        }

        /// <summary>
        /// Does nothing when the document has no markers. Otherwise the submenu is reused across
        /// openings, so its old entries are cleared first, then one entry per defined marker is
        /// added. A copy of the target marker is passed, so the entries hold their own Marker
        /// object.
        /// </summary>
        protected virtual void AddRenameMarkerMenu(Marker markerToRename)
        {
            if (thisDoc.MarkersDef.Count > 0)
            {
                if (renameMarkerMenu != null)
                {
                    renameMarkerMenu.DropDownItems.Clear();
                }
                else
                {
                    renameMarkerMenu = new ToolStripMenuItem(Utilities.GetString(CategoryMess.Info, "CSC_15"));//"Rename marker as...");
                    renameMarkerMenu.Image = global::Ralralin.Properties.Resources.FlipH;
                }
                Items.Add(renameMarkerMenu);
                AddRenameMarkerMenuItems(renameMarkerMenu, markerToRename.Copy(), false);
            }
        }

        /// <summary>
        /// Adds one item per marker in MarkersDef, each pairing a rename target with the marker
        /// being renamed. With negativeNumbers the target gets the negated number and the name
        /// prefixed "NEG:", so marker 5 "Knee" becomes -5 "NEG:Knee". The item whose target number
        /// equals the current number is checked. With negativeNumbers, for a positive current
        /// number that is never the case.
        /// </summary>
        protected virtual void AddRenameMarkerMenuItems(ToolStripMenuItem renumMarkerMenuItem, Marker markerToRename, bool negativeNumbers)
        {
            foreach (Marker marker in thisDoc.MarkersDef)
            {
                Marker renameTo;
                if (negativeNumbers)
                {
                    renameTo = new Marker((short)(-marker.Number), "NEG:" + marker.Name);
                }
                else
                {
                    renameTo = marker.Copy();
                }
                MarkerMenuItem subMenuItem = new MarkerMenuItem(renameTo, markerToRename);
                subMenuItem.Click += new EventHandler(setMarkerNumMenuItem_Click);

                renumMarkerMenuItem.DropDownItems.Add(subMenuItem);

                if (renameTo.Number == markerToRename.Number)
                {
                    subMenuItem.Checked = true;
                }
            }

        }

        /// <summary>
        /// The item carries both the marker to rename and the chosen target. The container performs
        /// the actual number change.
        /// </summary>
        protected virtual void setMarkerNumMenuItem_Click(Object sender, EventArgs e)
        {
            MarkerMenuItem mc = sender as MarkerMenuItem;
            if (mc != null)
            {
                cineContainer.SetMarkerNumber(mc.MarkerToRename, mc.Marker);
            }
        }

        /// <summary>
        /// Returns true only when the container reports a baton under the cursor, in which case the
        /// segment menu has been built.
        /// </summary>
        private bool BuildSticksContextMenu(Point cursorPosition)
        {
            Baton baton = cineContainer.GetPointedBaton(cursorPosition);
            if (baton != null)
            {
                BuildSegmentMenu(baton);
                return true;
            }
            return false;
        }

        protected virtual Baton GetPointedBaton(Point cursorPosition)
        {
            return null;
        }

        /// <summary>
        /// Mirrors the marker menu for a stick: a disabled title, the shared stick color submenu, a
        /// show/hide toggle and a delete item. The toggle's check comes from the segment list,
        /// looked up by the baton's index.
        /// </summary>
        protected virtual void BuildSegmentMenu(Baton baton)
        {
            var segmentNameMenuItem = new ToolStripMenuItem(baton.Name);
            segmentNameMenuItem.Enabled = false;
            Items.Add(segmentNameMenuItem);
            Items.Add(new ToolStripSeparator());
            // Built once so the stick color selector's OnColorChanged handler is not attached
            // again on each opening.
            if (segmentMenu == null)
            {
                segmentMenu = new ToolStripMenuItem(Utilities.GetString(CategoryMess.Info, "CSC_13"));//"Marker colour...");
                segmentMenu.Image = global::Ralralin.Properties.Resources.ColorSelection;
                stickColorSelectorToolStrip = new ColorSelectorToolStrip(false, true);
                stickColorSelectorToolStrip.OnColorChanged += new ColorSelectorToolStrip.OnColorChangeDlg(OnStickColorChanged);
                segmentMenu.DropDownItems.Add(new ToolStripSeparator());
                segmentMenu.DropDownItems.Add(stickColorSelectorToolStrip);
                segmentMenu.DropDownItems.Add(new ToolStripSeparator());
            }
            // The shared stick selector is retargeted to this baton. OnStickColorChanged reads it
            // back from Info.
            stickColorSelectorToolStrip.Info = baton;
            Items.Add(segmentMenu);
            BatonMenuItem showBatonMenu = new BatonMenuItem(baton, Utilities.GetString(CategoryMess.Info, "CSC_14"));//"Show/hide marker trajectory...");
            showBatonMenu.Click += new EventHandler(ShowBatonMenuItem_Click);
            showBatonMenu.Checked = thisDoc.Segments.IsVisible(thisDoc.Segments.FindIndex(baton));
            Items.Add(showBatonMenu);
            BatonMenuItem deleteBatonMenu = new BatonMenuItem(baton, Utilities.GetString(CategoryMess.Info, "CSC_16"));//"Delete stick");
            deleteBatonMenu.Click += new EventHandler(DeleteBatonMenuItem_Click);
            Items.Add(deleteBatonMenu);
        }

        /// <summary>
        /// Looks the baton up again by index at click time and flips its Visible flag. A baton no
        /// longer in Segments (index below 0) is ignored.
        /// </summary>
        void ShowBatonMenuItem_Click(Object sender, EventArgs e)
        {
            BatonMenuItem mc = sender as BatonMenuItem;
            if (mc != null)
            {
                int index = thisDoc.Segments.FindIndex(mc.Baton);
                if (index >= 0)
                {
                    thisDoc.Segments.SetVisible(index, !thisDoc.Segments[index].Visible);
                }
            }
        }

        /// <summary>
        /// Removes the clicked baton from the document's segments, passing the document to the
        /// removal.
        /// </summary>
        void DeleteBatonMenuItem_Click(Object sender, EventArgs e)
        {
            BatonMenuItem mc = sender as BatonMenuItem;
            if (mc != null)
            {
                thisDoc.Segments.Remove(thisDoc, mc.Baton);
            }
        }

        /// <summary>
        /// Applies the chosen color to the baton held in the selector's Info. A non-Baton Info
        /// value is ignored.
        /// </summary>
        protected virtual void OnStickColorChanged(System.Drawing.Color color, Object info)
        {
            Baton baton = info as Baton;
            if (baton != null)
            {
                thisDoc.Segments.SetColor(thisDoc, baton, color);
            }
        }

        /// <summary>
        /// Builds the general menu in a fixed order. First come cine positions, then stick removal
        /// and stick file load and save. After those come the left-button mode, renumbering and the
        /// tracking hook. The display toggles follow, then the animated-view group. Each item is
        /// created on first use and re-added on later openings, and separators are new each time.
        /// </summary>
        protected virtual void BuildKineContextMenu(Point cursorPosition)
        {
            if (setCinePositionsMenuItem == null)
            {
                string mess = Utilities.GetString(CategoryMess.Info, "CSC_17");//"Set cine positions...";
                setCinePositionsMenuItem = new ToolStripMenuItem(mess);
                setCinePositionsMenuItem.Image = global::Ralralin.Properties.Resources.SelectCinePosition;
                setCinePositionsMenuItem.Click += new EventHandler(setCinePositionsMenuItem_Click);
            }
            Items.Add(setCinePositionsMenuItem);
            Items.Add(new ToolStripSeparator());

            if (removeAllSticksMenuItem == null)
            {
                string mess = Utilities.GetString(CategoryMess.Info, "CSC_18");
                removeAllSticksMenuItem = new ToolStripMenuItem(mess);
                removeAllSticksMenuItem.Click += new EventHandler(removeAllSticksMenuItem_Click);
            }
            Items.Add(removeAllSticksMenuItem);

            if (loadSticksDefMenuItem == null)
            {
                string mess = Utilities.GetString(CategoryMess.Info, "CSC_20");//"Load sticks definition...";
                loadSticksDefMenuItem = new ToolStripMenuItem(mess);
                loadSticksDefMenuItem.Image = global::Ralralin.Properties.Resources.Open_24px;
                loadSticksDefMenuItem.Click += new EventHandler(loadSticksMenuItem_Click);
            }
            Items.Add(loadSticksDefMenuItem);
            if (saveSticksDefMenuItem == null)
            {
                string mess = Utilities.GetString(CategoryMess.Info, "CSC_21");//"Save sticks definition...";
                saveSticksDefMenuItem = new ToolStripMenuItem(mess);
                saveSticksDefMenuItem.Image = global::Ralralin.Properties.Resources.Save_24px;
                saveSticksDefMenuItem.Click += new EventHandler(saveSticksMenuItem_Click);
            }
            Items.Add(saveSticksDefMenuItem);


            Items.Add(new ToolStripSeparator());

            BuidLeftButtonUsageMenu();
            BuildRenumSeqMenu();
            BuildTrackingMenu();

            Items.Add(new ToolStripSeparator());

            if (showFullDurationTrajKineMenuItem == null)
            {
                string mess = Utilities.GetString(CategoryMess.Info, "CSC_22"); //"Trajectories/kinegrams full duration";
                showFullDurationTrajKineMenuItem = new ToolStripMenuItem(mess);
                showFullDurationTrajKineMenuItem.Click += new EventHandler(showFullDurationTrajKineMenuItem_Click);
            }
            Items.Add(showFullDurationTrajKineMenuItem);

            if (showHideAllKinegramsMenuItem == null)
            {
                string mess = Utilities.GetString(CategoryMess.Info, "CSC_23");//"Show/hide all kinegrams";
                showHideAllKinegramsMenuItem = new ToolStripMenuItem(mess);
                showHideAllKinegramsMenuItem.Click += new EventHandler(ShowHideAllKinegrams_Click);
            }
            Items.Add(showHideAllKinegramsMenuItem);

            if (showTrajectoriesMenuItem == null)
            {
                string mess = Utilities.GetString(CategoryMess.Info, "CSC_24");//"Show/hide all trajectories";
                showTrajectoriesMenuItem = new ToolStripMenuItem(mess);
                showTrajectoriesMenuItem.Click += new EventHandler(ShowTrajectories_Click);
            }
            Items.Add(showTrajectoriesMenuItem);

            // The show-all and show-none entries are added to the submenu only when it is first
            // created. The cached submenu keeps them, so they are not duplicated on later
            // openings.
            if (showHideTrajMenuItem == null)
            {
                string mess = Utilities.GetString(CategoryMess.Info, "CSC_25"); //"Show/hide marker trajectories";
                showHideTrajMenuItem = new ToolStripMenuItem(mess);
                if (showAllTrajMenuItem == null)
                {
                    showAllTrajMenuItem = new ToolStripMenuItem(Utilities.GetString(CategoryMess.Info, "CSC_26")); //"Show all");
                    showAllTrajMenuItem.Click += new EventHandler(showAllTrajMenuItem_Click);
                }
                showHideTrajMenuItem.DropDownItems.Add(showAllTrajMenuItem);
                if (showNoneTrajMenuItem == null)
                {
                    showNoneTrajMenuItem = new ToolStripMenuItem(Utilities.GetString(CategoryMess.Info, "CSC_27"));//"Show none");
                    showNoneTrajMenuItem.Click += new EventHandler(showNoneTrajMenuItem_Click);
                }
                showHideTrajMenuItem.DropDownItems.Add(showNoneTrajMenuItem);
            }
            Items.Add(showHideTrajMenuItem);

            Items.Add(new ToolStripSeparator());

            if (showAnimKinegramMenuItem == null)
            {
                string mess = Utilities.GetString(CategoryMess.Info, "CSC_28"); //"3D View";
                showAnimKinegramMenuItem = new ToolStripMenuItem(mess);
                showAnimKinegramMenuItem.Click += new EventHandler(ShowAnimKinegram_Click);
            }
            Items.Add(showAnimKinegramMenuItem);

            BuildElementToAnimMenu();
        }

        /// <summary>
        /// Refreshes enabled and checked states from the container each time the general menu
        /// opens, so the checks match values that may have changed since the items were created.
        /// Overrides must keep this running after the items exist.
        /// </summary>
        protected virtual void DoOnContextMenuOpening()
        {
            renumSeqMenuItem.Enabled = RenumAvailable;
            showFullDurationTrajKineMenuItem.Checked = cineContainer.FullDurationTrajAndKine;
            showHideAllKinegramsMenuItem.Checked = cineContainer.AllKinegramsVisible;
            showTrajectoriesMenuItem.Checked = cineContainer.TrajectoriesVisible;
            showAnimKinegramMenuItem.Checked = cineContainer.AnimatedKinegramVisible;
            // anim view
            showMarkersAtImMenuItem.Checked = cineContainer.MarkersAtImVisible;
            showKineAtImMenuItem.Checked = cineContainer.KineAtImVisible;
            showDynMeasuresAtImMenuItem.Checked = cineContainer.DynMeasuresAtImVisible;
        }

        /// <summary>
        /// A null result from the markers editor leaves the document unchanged. Otherwise the
        /// loaded definition replaces the document's markers through ReplaceMarkers with 0 as its
        /// second argument.
        /// </summary>
        private void setCinePositionsMenuItem_Click(object sender, EventArgs e)
        {
            CMarkers mDef = MarkersEditor.LoadMarkersDef(thisDoc);
            if (mDef != null)
                thisDoc.MarkersDef.ReplaceMarkers(mDef, 0);
        }

        /// <summary>
        /// Removes every segment of the document in one call.
        /// </summary>
        private void removeAllSticksMenuItem_Click(object sender, EventArgs e)
        {
            thisDoc.Segments.RemoveAll(thisDoc);
        }

        private void loadSticksMenuItem_Click(object sender, EventArgs e)
        {
            SticksEditor.LoadSegmentsDef(thisDoc);
        }

        private void saveSticksMenuItem_Click(object sender, EventArgs e)
        {
            SticksEditor.SaveSegmentsDef(thisDoc);
        }

        /// <summary>
        /// Each of these toggles reads the container's current flag and writes back its opposite.
        /// The checks shown next time come from DoOnContextMenuOpening.
        /// </summary>
        private void showFullDurationTrajKineMenuItem_Click(object sender, EventArgs e)
        {
            cineContainer.FullDurationTrajAndKine = !cineContainer.FullDurationTrajAndKine;
        }

        protected virtual void ShowHideAllKinegrams_Click(Object sender, EventArgs e)
        {
            cineContainer.AllKinegramsVisible = !cineContainer.AllKinegramsVisible;
        }

        protected virtual void ShowTrajectories_Click(Object sender, EventArgs e)
        {
            cineContainer.TrajectoriesVisible = !cineContainer.TrajectoriesVisible;
        }

        /// <summary>
        /// Also switches the container's trajectory display on, so the markers made visible
        /// actually appear.
        /// </summary>
        private void showAllTrajMenuItem_Click(object sender, EventArgs e)
        {
            cineContainer.TrajectoriesVisible = true;
            thisDoc.MarkersDef.AllVisible = true;
        }

        /// <summary>
        /// Only hides the individual markers. The container's global trajectory flag keeps its
        /// value.
        /// </summary>
        private void showNoneTrajMenuItem_Click(object sender, EventArgs e)
        {
            thisDoc.MarkersDef.AllVisible = false;
        }

        /// <summary>
        /// False when there is no container. Otherwise the container decides.
        /// DoOnContextMenuOpening uses this value to enable the renumbering submenu.
        /// </summary>
        public virtual bool RenumAvailable
        {
            get
            {
                if (cineContainer == null) return false;
                return cineContainer.RenumAvailable;
            }
        }

        /// <summary>
        /// Adds its own leading separator, then the renumbering submenu. Its three entries are
        /// attached only when the submenu is first created, and the container carries out each one.
        /// </summary>
        protected virtual void BuildRenumSeqMenu()
        {
            Items.Add(new ToolStripSeparator());

            if (renumSeqMenuItem == null)
            {
                string mess = Utilities.GetString(CategoryMess.Info, "CSC_29");//"Fill missing numbers";
                renumSeqMenuItem = new ToolStripMenuItem(mess);

                if (applyRenumBeforeMenuItem == null)
                {
                    mess = Utilities.GetString(CategoryMess.Info, "CSC_29");//"Fill missing numbers";
                    applyRenumBeforeMenuItem = new ToolStripMenuItem(mess);
                    applyRenumBeforeMenuItem.Click += new EventHandler(ApplyRenumBeforeMenuItem_Click);
                }
                renumSeqMenuItem.DropDownItems.Add(applyRenumBeforeMenuItem);

                if (applyRenumToAllMenuItem == null)
                {
                    mess = Utilities.GetString(CategoryMess.Info, "CSC_31");//"Renumber entirely";
                    applyRenumToAllMenuItem = new ToolStripMenuItem(mess);
                    applyRenumToAllMenuItem.Click += new EventHandler(ApplyRenumToAllMenuItem_Click);
                }
                renumSeqMenuItem.DropDownItems.Add(applyRenumToAllMenuItem);

                if (applyRenumAfterMenuItem == null)
                {
                    mess = Utilities.GetString(CategoryMess.Info, "CSC_32");//"Fill missing numbers from this position, forward";
                    applyRenumAfterMenuItem = new ToolStripMenuItem(mess);
                    applyRenumAfterMenuItem.Click += new EventHandler(ApplyRenumAfterMenuItem_Click);
                }
                renumSeqMenuItem.DropDownItems.Add(applyRenumAfterMenuItem);
            }
            Items.Add(renumSeqMenuItem);
        }

        protected virtual void ApplyRenumBeforeMenuItem_Click(Object sender, EventArgs e)
        {
            if (cineContainer != null)
            {
                cineContainer.ApplyRenumBefore();
            }
        }

        protected virtual void ApplyRenumToAllMenuItem_Click(Object sender, EventArgs e)
        {
            if (cineContainer != null)
            {
                cineContainer.ApplyRenumAll();
            }
        }

        protected virtual void ApplyRenumAfterMenuItem_Click(Object sender, EventArgs e)
        {
            if (cineContainer != null)
            {
                cineContainer.ApplyRenumAfter();
            }
        }

        /// <summary>
        /// Empty hook called during the general build, between renumbering and the display toggles.
        /// Derived menus can add tracking items here.
        /// </summary>
        protected virtual void BuildTrackingMenu()
        {
        }

        /// <summary>
        /// The submenu and its three built-in toggles are created once. The
        /// AddElementToAnimMenuEntries hook runs only at that creation, so entries from overrides
        /// are not duplicated. The submenu is enabled only while the animated kinegram view is
        /// shown.
        /// </summary>
        protected virtual void BuildElementToAnimMenu()
        {
            if (elementsToAnimMenuItem == null)
            {
                elementsToAnimMenuItem = new ToolStripMenuItem(Utilities.GetString(CategoryMess.Info, "CSC_30"));
                if (showMarkersAtImMenuItem == null)
                {
                    showMarkersAtImMenuItem = new ToolStripMenuItem(Utilities.GetString(CategoryMess.Info, "HC_8")); //0 markers");
                    showMarkersAtImMenuItem.Click += new EventHandler(ShowMarkersAtIm_Click);
                }
                elementsToAnimMenuItem.DropDownItems.Add(showMarkersAtImMenuItem);
                if (showKineAtImMenuItem == null)
                {
                    showKineAtImMenuItem = new ToolStripMenuItem(Utilities.GetString(CategoryMess.Info, "HC_12"));// kinegram");
                    showKineAtImMenuItem.Click += new EventHandler(ShowKineAtIm_Click);
                }
                elementsToAnimMenuItem.DropDownItems.Add(showKineAtImMenuItem);
                if (showDynMeasuresAtImMenuItem == null)
                {
                    showDynMeasuresAtImMenuItem = new ToolStripMenuItem(Utilities.GetString(CategoryMess.Info, "HC_16"));// dynamic measures");
                    showDynMeasuresAtImMenuItem.Click += new EventHandler(ShowDynMeasuresAtIm_Click);
                }
                elementsToAnimMenuItem.DropDownItems.Add(showDynMeasuresAtImMenuItem);

                AddElementToAnimMenuEntries(elementsToAnimMenuItem);
            }
            elementsToAnimMenuItem.Enabled = cineContainer.AnimatedKinegramVisible;
            Items.Add(elementsToAnimMenuItem);
        }

        /// <summary>
        /// Empty hook for derived menus to append their own entries to the animated-view submenu.
        /// </summary>
        protected virtual void AddElementToAnimMenuEntries(ToolStripMenuItem elementsToAnimMenuItem)
        {

        }

        /// <summary>
        /// These toggles flip the container flag inside a try block with an empty catch. An
        /// exception thrown by the setter is dropped and the menu keeps working.
        /// </summary>
        protected virtual void ShowAnimKinegram_Click(Object sender, EventArgs e)
        {
            try
            {
                cineContainer.AnimatedKinegramVisible = !cineContainer.AnimatedKinegramVisible;
            }
            catch { }
        }

        protected virtual void ShowMarkersAtIm_Click(Object sender, EventArgs e)
        {
            try
            {
                cineContainer.MarkersAtImVisible = !cineContainer.MarkersAtImVisible;
            }
            catch { }
        }

        protected virtual void ShowKineAtIm_Click(Object sender, EventArgs e)
        {
            try
            {
                cineContainer.KineAtImVisible = !cineContainer.KineAtImVisible;
            }
            catch { }
        }

        private void ShowDynMeasuresAtIm_Click(object sender, EventArgs e)
        {
            try
            {
                cineContainer.DynMeasuresAtImVisible = !cineContainer.DynMeasuresAtImVisible;
            }
            catch { }
        }

        /// <summary>
        /// Creates the per-instance parent item once, then attaches the shared static dropdown and
        /// refreshes its check marks before adding the item.
        /// </summary>
        private void BuidLeftButtonUsageMenu()
        {
            if (leftButtonUsageMenu == null)
            {
                leftButtonUsageMenu = new ToolStripMenuItem(Utilities.GetString(CategoryMess.Info, "CSC_33")); //"Left mouse button usage");
                leftButtonUsageMenu.Image = global::Ralralin.Properties.Resources.Target;
            }
            BuidLeftButtonUsageMenu(leftButtonUsageMenu);
            Items.Add(leftButtonUsageMenu);
        }

        /// <summary>
        /// Public and static, so it can also refresh the shared mode dropdown from outside any
        /// instance. Passing null only builds the dropdown if needed and updates the checks. The
        /// five mode items and their dropdown are created once per process. Each opening re-checks
        /// the item matching LeftButtonUsage and clears the others.
        /// </summary>
        public static void BuidLeftButtonUsageMenu(ToolStripMenuItem leftButtonMenuItem)
        {
            if (leftButtonUsageContextMenu == null)
            {
                leftButtonUsageContextMenu = new System.Windows.Forms.ContextMenuStrip();
                stickEditingModeMenuItem = new System.Windows.Forms.ToolStripMenuItem(Utilities.GetString(CategoryMess.Info, "CSC_34"));//"Dynamic measures definition");//"Stick editing");
                stickEditingModeMenuItem.Image = global::Ralralin.Properties.Resources.Target12;
                stickEditingModeMenuItem.ImageScaling = ToolStripItemImageScaling.None;
                stickEditingModeMenuItem.Click += new System.EventHandler(stickEditingModeMenuItem_Click);
                leftButtonUsageContextMenu.Items.Add(stickEditingModeMenuItem);
                markerModeMenuItem = new System.Windows.Forms.ToolStripMenuItem(Utilities.GetString(CategoryMess.Info, "CSC_35"));//"Marker edition");
                markerModeMenuItem.Image = global::Ralralin.Properties.Resources.Tag12;
                markerModeMenuItem.ImageScaling = ToolStripItemImageScaling.None;
                markerModeMenuItem.Click += new System.EventHandler(markerModeMenuItem_Click);
                leftButtonUsageContextMenu.Items.Add(markerModeMenuItem);
                leftButtonUsageContextMenu.Items.Add(new ToolStripSeparator());

                angles3ptsModeMenuItem = new System.Windows.Forms.ToolStripMenuItem(Utilities.GetString(CategoryMess.Info, "CSC_36"));//3 point angle");
                angles3ptsModeMenuItem.Image = global::Ralralin.Properties.Resources.Angle3Pts12;
                angles3ptsModeMenuItem.ImageScaling = ToolStripItemImageScaling.None;
                angles3ptsModeMenuItem.Click += new EventHandler(angles3ptsModeMenuItem_Click);
                leftButtonUsageContextMenu.Items.Add(angles3ptsModeMenuItem);

                graphsModeMenuItem = new System.Windows.Forms.ToolStripMenuItem(Utilities.GetString(CategoryMess.Info, "CSC_37"));//"Horizontal inclination");
                graphsModeMenuItem.Image = global::Ralralin.Properties.Resources.AngleH12;
                graphsModeMenuItem.ImageScaling = ToolStripItemImageScaling.None;
                graphsModeMenuItem.Click += new EventHandler(graphsModeMenuItem_Click);
                leftButtonUsageContextMenu.Items.Add(graphsModeMenuItem);

                angleVModeMenuItem = new System.Windows.Forms.ToolStripMenuItem(Utilities.GetString(CategoryMess.Info, "CSC_38"));//"Vertical inclination");
                angleVModeMenuItem.Image = global::Ralralin.Properties.Resources.AngleV12;
                angleVModeMenuItem.ImageScaling = ToolStripItemImageScaling.None;
                angleVModeMenuItem.Click += new EventHandler(angleVModeMenuItem_Click);
                leftButtonUsageContextMenu.Items.Add(angleVModeMenuItem);

            }
            // Assigning the shared dropdown makes every parent item show the same mode items, so a
            // check change made here is seen by all of them.
            if (leftButtonMenuItem != null)
            {
                leftButtonMenuItem.DropDown = leftButtonUsageContextMenu;
            }
            stickEditingModeMenuItem.Checked = LeftButtonUsage == LeftButtonUsages.StickDesing;
            markerModeMenuItem.Checked = LeftButtonUsage == LeftButtonUsages.MarkerExchange;
            angles3ptsModeMenuItem.Checked = LeftButtonUsage == LeftButtonUsages.Angles3Pts;
            graphsModeMenuItem.Checked = LeftButtonUsage == LeftButtonUsages.AngleH;
            angleVModeMenuItem.Checked = LeftButtonUsage == LeftButtonUsages.AngleV;
        }

        /// <summary>
        /// Shared item for the AngleV mode, created and checked together with the other mode items.
        /// </summary>
        static ToolStripMenuItem angleVModeMenuItem;

        /// <summary>
        /// Each mode handler sets the shared LeftButtonUsage and then notifies
        /// OnDynamicToolSelected subscribers, if any. The new mode also changes the
        /// stick-versus-marker priority the next time any instance builds its menu.
        /// </summary>
        private static void angleVModeMenuItem_Click(object sender, EventArgs e)
        {
            LeftButtonUsage = LeftButtonUsages.AngleV;
            if (OnDynamicToolSelected != null)
            {
                OnDynamicToolSelected(LeftButtonUsage);
            }
        }

        private static void graphsModeMenuItem_Click(object sender, EventArgs e)
        {
            LeftButtonUsage = LeftButtonUsages.AngleH;
            if (OnDynamicToolSelected != null)
            {
                OnDynamicToolSelected(LeftButtonUsage);
            }
        }

        private static void angles3ptsModeMenuItem_Click(object sender, EventArgs e)
        {
            LeftButtonUsage = LeftButtonUsages.Angles3Pts;
            if (OnDynamicToolSelected != null)
            {
                OnDynamicToolSelected(LeftButtonUsage);
            }
        }

        private static void stickEditingModeMenuItem_Click(object sender, EventArgs e)
        {
            LeftButtonUsage = LeftButtonUsages.StickDesing;
            if (OnDynamicToolSelected != null)
            {
                OnDynamicToolSelected(LeftButtonUsage);
            }
        }

        private static void markerModeMenuItem_Click(object sender, EventArgs e)
        {
            LeftButtonUsage = LeftButtonUsages.MarkerExchange;
            if (OnDynamicToolSelected != null)
            {
                OnDynamicToolSelected(LeftButtonUsage);
            }
        }
    }
}
