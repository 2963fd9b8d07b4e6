/*
 * Turns mouse gestures on the video panel into marker-based measurements, stick segments between
 * markers, and marker renumbering, using the 2D points stored for the frame at the current time.
 * Mouse down goes to VectorBuild or StaticMeasureOnMouseDown, moves go to VectorBuildFinish, and
 * release goes to VectorBuildOnUp or staticMeasureOnMouseUp. These handlers share state through
 * fields such as _selectedDynMeasure, stickBuildState, markerExchangeState, the start and end
 * point indices, and _activeLinePos. Temporary graphics are drawn straight onto the panel and
 * erased by redrawing a reversible line or by restoring a saved background bitmap. Renumbering is
 * done through undo commands, and the last command can then be spread to earlier, later or all
 * frames.
 */
using System;
using DraleTix;
using System.Diagnostics;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;

using Ralralin.Utility_classes;
using Ralralin.DocClasses;
using Ralralin.DocClasses.Markers_Classes;
using Ralralin.Document_Forms.Markers;
using Ralralin.Measure;
using Ralralin.Pref;
using Ralralin.Registering;
using Microsoft.VisualBasic;
using System.Drawing.Imaging;

namespace Ralralin
{
    //===============================
    //===============================
    // The panel returned by CreateVideo
    // It is a video panel that can be used for measure and marker operations
    //===============================
    //===============================
    public partial class VideoPanel : System.Windows.Forms.Panel, Document_Forms.Markers.ICineContainer, IVideoPanel
    {
        /// <summary>
        /// Tell if the current left button usage needs to draw a vector from a first
        /// pointed marker
        /// </summary>
        private bool VectorBuildLeftButton
        {
            get
            {
                // True only for the three angle usages, the ones whose line starts from a first
                // marker and snaps to later ones.
                return ((CineContextMenu.LeftButtonUsage == LeftButtonUsages.Angles3Pts) ||
                        (CineContextMenu.LeftButtonUsage == LeftButtonUsages.AngleH) ||
                        (CineContextMenu.LeftButtonUsage == LeftButtonUsages.AngleV));
            }
        }

        /// <summary>
        /// Call the build of vectors
        /// </summary>
        /// <param name="a"></param>
        private void VectorBuild(MouseEventArgs a)
        {
            // Only the left button starts a build, so right clicks stay free for the context menu.
            if (a.Button != MouseButtons.Left) return;
            // The branches are tried in order, so the angle path wins whenever marker selection
            // and the HME cursor are both off.
            if (!MarkerSelectionOn() && !HMEcursor() && VectorBuildLeftButton)
            {
                // ClickBuild has an empty body, so the angle build itself starts on release in
                // VectorBuildEnd.
                ClickBuild(a);
            }
            else if (MarkerSelectionOn() ||
                (!MarkerSelectionOn() && !HMEcursor() &&
                 ((CineContextMenu.LeftButtonUsage == LeftButtonUsages.StickDesing)) || stickBuildState >= 3))
            {
                // Because && binds tighter than ||, a stickBuildState of 3 or more takes this
                // branch on its own, whatever the button usage; this is how the second click of an
                // unfinished segment reaches move2DNextPoint.
                move2DNextPoint(a.X, a.Y);
            }
            else if (HMEcursor() ||
                (!MarkerSelectionOn() && !HMEcursor() &&
                 (CineContextMenu.LeftButtonUsage == LeftButtonUsages.MarkerExchange)))
            {
                // Reached when the HME cursor is shown, or when no selection is on and the usage
                // is marker exchange.
                exchange2DNextPoint(a.X, a.Y);
            }
        }

        /// <summary>
        /// Process the mouse move while building a vector
        /// </summary>
        /// <param name="a"></param>
        /// <returns></returns>
        private bool VectorBuildFinish(MouseEventArgs a)
        {
            // Returns true when the move belonged to a build in progress, and false when the
            // caller may treat it as an ordinary move. A pending dynamic measure takes priority
            // over the stick and exchange states.
            if (_selectedDynMeasure != null)
            {
                TailDynMeasure(a);
            }
            else if (stickBuildState > 0)
            {
                // Any nonzero stick state means a reversible line is on screen and must follow the
                // cursor.
                mouvement2D(a.X, a.Y);
            }
            else if (markerExchangeState > 0 && a.Button == MouseButtons.Left)
            {
                mouvement2DScreen(a.X, a.Y);
                // State 2 records that the dragged marker has moved at least once since the button
                // went down.
                markerExchangeState = 2;
            }
            else
            {
                // Tooltips management
                if (a.Button == MouseButtons.None)
                {
                    // Tooltips are shown only while hovering with no button down, so they do not
                    // get in the way of drags.
                    DrawTooltips(new Point(a.X, a.Y));
                }
                return false;
            }
            return true;
        }

        /// <summary>
        /// Done on MouseUp
        /// </summary>
        /// <param name="a"></param>
        private void VectorBuildOnUp(MouseEventArgs a)
        {
            // Modifier state is cleared on every release, whatever the button, before anything
            // else runs.
            CtrlShiftKeysClear();
            if (a.Button != MouseButtons.Left)
            {
                // Non-left releases skip all build logic and go only to the base Panel handler.
                base.OnMouseUp(a);
                return;
            }
            if (VectorBuildLeftButton)
            {
                // A true result means a dynamic angle measure used this release, so stick and
                // exchange handling must not also run.
                if (VectorBuildEnd(a, false))   
                {
                    return;
                }
            }
            if (stickBuildState > 0)
            {
                // Completes the segment if the release is over a second marker; otherwise it
                // leaves stickBuildState at 3, waiting for another click.
                movefinal2D(false);
                return;
            }
            if (markerExchangeState > 0)
            {
                // Commits the exchange if a target point is pointed, restores the background and
                // releases the cached drawing objects; the state then returns to idle.
                movefinal2DScreen(false);
                markerExchangeState = 0;
            }
        }

        /// <summary>
        /// Build on a click
        /// </summary>
        /// <param name="a"></param>
        private void ClickBuild(MouseEventArgs a)
        {
        }

        /// <summary>
        /// To process the mouse move for the dynamic measure
        /// </summary>
        /// <param name="a"></param>
        private void TailDynMeasure(MouseEventArgs a)
        {
            // Gives the measure's rubber band its live end point; nothing happens when no dynamic
            // measure is under construction.
            if (_selectedDynMeasure == null) return;

            Image2D im2D = GetCurrent2D();
            _activeLinePos = new Point(a.X, a.Y);
            int posit = GetPointedIndex(im2D, _activeLinePos);
            // Snaps to a numbered marker that the measure does not already use; otherwise the raw
            // cursor point is used, so a marker cannot be picked twice within one angle.
            if ((posit >= 0) && (im2D.Points[posit].num > 0) && (!_selectedDynMeasure.MarkerAlreadyPointed(im2D.Points[posit].num)))
            {
                _selectedDynMeasure.OnMouseMove(PointForDraw2D(im2D.Points[posit]));
            }
            else
            {
                _selectedDynMeasure.OnMouseMove(_activeLinePos);
            }
        }

        /// <summary>
        /// To build the vector
        /// </summary>
        /// <param name="a"></param>
        /// <param name="onButtonDown"></param>
        /// <returns></returns>
        private bool VectorBuildEnd(MouseEventArgs a, bool onButtonDown)
        {
            // Runs on release; onButtonDown is not read here.
            Image2D im2D = GetCurrent2D();

            _activeLinePos = new Point(a.X, a.Y);
            int posit = GetPointedIndex(im2D, _activeLinePos);
            // A new dynamic measure starts only when none is pending and the release is over a
            // numbered marker (num > 0), so that marker becomes its first point.
            if ((_selectedDynMeasure == null) && (posit >= 0) && (im2D.Points[posit].num > 0))
            {
                Size sizeZone = currentGraph.GetVideoSize();
                switch (CineContextMenu.LeftButtonUsage)
                {
                    case LeftButtonUsages.Angles3Pts: _selectedDynMeasure = new DynAngle3Pts(this, sizeZone, _activeLinePos); break;
                    case LeftButtonUsages.AngleH: _selectedDynMeasure = new DynAngleH(this, sizeZone, _activeLinePos); break;
                    case LeftButtonUsages.AngleV: _selectedDynMeasure = new DynAngleV(this, sizeZone, _activeLinePos); break;
                }
                // Any other usage leaves _selectedDynMeasure null, and the method returns false.
                if (_selectedDynMeasure != null) _selectedDynMeasure.NuVideo = _idVideo;
            }
            if (_selectedDynMeasure != null)
            {
                // Same snapping rule as TailDynMeasure; with a snapped marker, its number is also
                // passed so the measure can link to it.
                if ((posit >= 0) && (im2D.Points[posit].num > 0) && (!_selectedDynMeasure.MarkerAlreadyPointed(im2D.Points[posit].num)))
                {
                    _selectedDynMeasure.OnMouseUp(im2D.Points[posit].num, PointForDraw2D(im2D.Points[posit]));
                }
                else
                {
                    _selectedDynMeasure.OnMouseUp(new Point(a.X, a.Y));
                }
                // Once the measure reports it has all its points, it is finalised against the
                // marker definitions, stored in the document's dynamic measures, and the field is
                // cleared for the next one.
                if (_selectedDynMeasure.MeasureEnded)
                {
                    _selectedDynMeasure.FinishBuild(_document.MarkersDef);
                    _document.DynMeasures.Add(_document, _selectedDynMeasure);
                    _selectedDynMeasure = null;
                }
                return true;
            }
            return false;
        }

        /// <summary>
        /// Handles mouse down for stick segments. From state 0 it starts a segment on a numbered
        /// marker; from any other state it only moves to state 4, the second-click phase.
        /// </summary>
        bool move2DNextPoint(int x, int y)
        {
            if (stickBuildState == 0)
            {
                Image2D image2D = GetCurrent2D();
                if (image2D == null) return false;
                Point point = new Point(x, y);
                _startPointIndex = GetPointedIndex(image2D, point);
                _endPointIndex = -1;
                // Unnumbered points (num <= 0) cannot start a segment, and the method then returns
                // false with the state still 0.
                if ((_startPointIndex >= 0) && (image2D.Points[_startPointIndex].num > 0))
                {
                    // ControlPaint.DrawReversibleLine works in screen coordinates, so both ends
                    // are converted, and the start is snapped to the marker's drawn position.
                    _measureStart = this.PointToScreen(PointForDraw2D(image2D.Points[_startPointIndex]));
                    _measureEnd = this.PointToScreen(point);
                    // The first reversible draw shows the line; drawing the same line again erases
                    // it, so _measureStart and _measureEnd must always match what is on screen.
                    ControlPaint.DrawReversibleLine(_measureStart, _measureEnd, this.BackColor);
                    stickBuildState = 1;
                    return true;
                }
            }
            else
            {
                stickBuildState = 4;
            }
            return false;
        }

        /// <summary>
        /// Follows the cursor during a stick build: it erases the old line, finds the new end,
        /// redraws, and records the move in stickBuildState.
        /// </summary>
        void mouvement2D(int x, int y)
        {
            Image2D image2D = GetCurrent2D();
            if (stickBuildState >= 1)
            {
                // Erases the previous line by drawing it again with the same end points before
                // _measureEnd changes.
                ControlPaint.DrawReversibleLine(_measureStart, _measureEnd, this.BackColor);
            }
            _activeLinePos = new Point(x, y);
            _endPointIndex = GetPointedIndex(image2D, _activeLinePos);
            // mouseMove2D à 1 ou à 2
            if ((_endPointIndex >= 0) && (_endPointIndex != _startPointIndex) && (image2D.Points[_endPointIndex].num > 0))
            {
                _measureEnd = this.PointToScreen(PointForDraw2D(image2D.Points[_endPointIndex]));
            }
            else
            {
                _measureEnd = this.PointToScreen(_activeLinePos);
                _endPointIndex = -1;
            }
            ControlPaint.DrawReversibleLine(_measureStart, _measureEnd, this.BackColor);
            // States 1 and 2 become 2, first-drag moves; states 3 to 5 become 5, second-click
            // moves. For example, state 4 after a second mouse down becomes 5 here.
            stickBuildState = stickBuildState <= 2 ? 2 : 5;
        }

        /// <summary>
        /// Ends a stick gesture. With abandon it erases the line; without it, it adds the segment
        /// if both ends are markers, or else leaves the line on screen in state 3.
        /// </summary>
        void movefinal2D(bool abandon)
        {
            if (abandon)
            {
                ControlPaint.DrawReversibleLine(_measureStart, _measureEnd, this.BackColor);
            }
            else
            {
                // Both indices must be valid; _endPointIndex is already -1 when the end was not
                // snapped to another numbered marker.
                if ((_startPointIndex >= 0) && (_endPointIndex >= 0))
                {
                    ControlPaint.DrawReversibleLine(_measureStart, _measureEnd, this.BackColor);
                    Image2D image2D = GetCurrent2D();
                    // Segments are stored by marker numbers, not point indices, so they stay valid
                    // across frames whose points are ordered differently.
                    _document.Segments.Add(_document, image2D.Points[_startPointIndex].num, image2D.Points[_endPointIndex].num);
                    stickBuildState = 0;
                    return;
                }
            }
            // State 3 keeps the line visible and lets the next mouse down, routed by VectorBuild,
            // continue the same segment.
            stickBuildState = 3;
        }

        /// <summary>
        /// To exchange a marker
        /// </summary>
        /// <param name="x"></param>
        /// <param name="y"></param>
        /// <returns></returns>
        bool exchange2DNextPoint(int x, int y)
        {
            // Unlike a stick start, any pointed point can be picked, including unnumbered or
            // negative ones.
            Image2D image2D = GetCurrent2D();
            if (image2D == null) return false;
            _activeLinePos = new Point(x, y);
            _startPointIndex = GetPointedIndex(image2D, _activeLinePos);
            if (_startPointIndex >= 0)
            {
                markerExchangeState = 1;
                // The marker is drawn at the cursor (DrawMarker also saves the pixels it covers)
                // so the drag can begin with visible feedback.
                Graphics gr = this.CreateGraphics();
                _selectedMarker = factoryMarkerFromIndex(_startPointIndex);
                DrawMarker(Preferences.B3DView.UseTextForMarker2DExchange, gr);
                gr.Dispose();
                return true;
            }
            return false;
        }

        /// <summary>
        /// To reposition a marker
        /// </summary>
        /// <param name="x"></param>
        /// <param name="y"></param>
        void mouvement2DScreen(int x, int y)
        {
            // Each move first restores the pixels under the previous marker image, then draws the
            // sketch and the marker at the new place, which saves a fresh background.
            Image2D image2D = GetCurrent2D();
            _activeLinePos = new Point(x, y);
            // The end index is taken before snapping, so _endPointIndex may equal _startPointIndex
            // or be -1.
            _endPointIndex = GetPointedIndex(image2D, _activeLinePos);
            Graphics gr = this.CreateGraphics();
            if (_markerBitmap != null)
            {
                gr.DrawImageUnscaled(_markerBitmap, _markerBitmapPos);
                _markerBitmap.Dispose();
                _markerBitmap = null;
            }
            drawSketch(_activeLinePos);
            // Snaps the drawn marker onto a different existing point; the start point itself is
            // not a snap target.
            if ((_endPointIndex >= 0) && (_endPointIndex != _startPointIndex))
            {
                _activeLinePos = PointForDraw2D(image2D.Points[_endPointIndex]);
            }
            DrawMarker(Preferences.B3DView.UseTextForMarker2DExchange, gr);
            gr.Dispose();
        }

        void movefinal2DScreen(bool abandon)
        {
            // Erases the last drawn marker by putting back the saved background, before any
            // document change.
            Graphics gr = this.CreateGraphics();
            if (_markerBitmap != null)
            {
                gr.DrawImageUnscaled(_markerBitmap, _markerBitmapPos);
                _markerBitmap.Dispose();
                _markerBitmap = null;
            }
            gr.Dispose();

            // Renumbering needs both a picked source and a pointed target; the target's marker
            // takes the dragged marker's identity through an undoable command.
            if (!abandon &&
                (_startPointIndex >= 0) && (_endPointIndex >= 0))
            {
                Marker markerNew = factoryMarkerFromIndex(_endPointIndex);
                SetMarkerNumber(markerNew, _selectedMarker);
            }
            // The pen, font and brush are cached for the length of one drag, so they are released
            // here and the next drag builds them again in the new marker's colour.
            if (_markerPen != null)
            {
                _markerPen.Dispose();
                _markerPen = null;
            }
            if (_textFont != null)
            {
                _textFont.Dispose();
                _textFont = null;
            }
            if (_textBrush != null)
            {
                _textBrush.Dispose();
                _textBrush = null;
            }
        
            // A width of 0 is the marker that tells DrawMarker to measure the label text again.
            markerNameSize.Width = 0;
        }

        /// <summary>
        /// Draws the dragged marker at _activeLinePos, as a text label or a shape, after grabbing
        /// the form pixels under it into _markerBitmap so a later call can restore them.
        /// </summary>
        void DrawMarker(bool textMode, Graphics gr)
        {
            // form coordinates
            Point screenLocationBigForm = Utilities.LocationInControl((Control)_videoForm, this);

            // The text label shows either the marker number or its short name, depending on the 2D
            // display preference.
            if (textMode)
            {
                string name;
                if (Preferences.B3DView.Marker2DDisplayMode == Preferences.Marker2DDisplayModes.Num)
                {
                    short num = _selectedMarker.Number;
                    name = num.ToString();
                }
                else
                {
                    name = _selectedMarker.ShortName;
                }
                if (_textFont == null)
                {
                    // The drag font is 2 points larger than the configured 2D marker font.
                    _textFont = new Font(Marker.MARKER_CHAR_NAME, Preferences.B3DView.Marker2DFontSize + 2);
                }
                if (markerNameSize.Width == 0)
                {
                    // The text is measured once per drag; markerNameSize keeps that size until
                    // movefinal2DScreen resets it.
                    markerNameSize = gr.MeasureString(name, _textFont);
                }
                if (_textBrush == null)
                {
                    _textBrush = new SolidBrush(_selectedMarker.Color);
                }
                // Centres the label on the cursor. For example, a 20.6 × 14.2 label at (100, 50)
                // is placed at (89, 42), and the saved background is 21 × 15 pixels, the extra
                // pixel covering truncation.
                _markerBitmapPos = new Point((int)(_activeLinePos.X - markerNameSize.Width / 2), (int)(_activeLinePos.Y - markerNameSize.Height / 2));
                // Panel coordinates are offset by the panel's location in the video form so the
                // grabbed area lines up with what is drawn on the panel.
                _markerBitmap = Utilities.GetFormBitmap(this.FindForm(), screenLocationBigForm.X + _markerBitmapPos.X, screenLocationBigForm.Y + _markerBitmapPos.Y,
                                                                      (int)(markerNameSize.Width) + 1, (int)(markerNameSize.Height) + 1);
                gr.DrawString(name, _textFont, _textBrush, _markerBitmapPos.X, _markerBitmapPos.Y);
            }
            else
            {
                // Shape mode centres a box of 2 × half-size on the cursor.
                _markerBitmapPos.X = _activeLinePos.X - _markerHalfWidth;
                _markerBitmapPos.Y = _activeLinePos.Y - _markerHalfHeight;
                // The saved area is 2 pixels wider and taller than the box; with a half width of 5
                // the box is 10 pixels wide and the capture 12, so the outline drawn on the box's
                // far edge is also covered.
                _markerBitmap = Utilities.GetFormBitmap(this.FindForm(), screenLocationBigForm.X + _markerBitmapPos.X, screenLocationBigForm.Y + _markerBitmapPos.Y,
                                                                      (1 + _markerHalfWidth) << 1, (1 + _markerHalfHeight) << 1);
                Rectangle rect = new Rectangle(_activeLinePos.X - _markerHalfWidth, _activeLinePos.Y - _markerHalfHeight, _markerHalfWidth << 1, _markerHalfHeight << 1);
                // Positive numbers draw an ellipse, negative numbers a rectangle, both in the
                // marker's colour; 0 draws a black rectangle.
                if (_selectedMarker.Number > 0)
                {
                    if (_markerPen == null)
                    {
                        // The pen is made only once per drag, so its colour stays the one chosen
                        // on the first draw.
                        _markerPen = new Pen(_selectedMarker.Color);
                    }
                    gr.DrawEllipse(_markerPen, rect);
                }
                else if (_selectedMarker.Number < 0)
                {
                    if (_markerPen == null)
                    {
                        _markerPen = new Pen(_selectedMarker.Color);
                    }
                    gr.DrawRectangle(_markerPen, rect);
                }
                else
                {
                    if (_markerPen == null)
                    {
                        _markerPen = new Pen(System.Drawing.Color.Black);
                    }
                    gr.DrawRectangle(_markerPen, rect);
                }
            }
        }

        /// <summary>
        /// To initialize a marker with a marker's index
        /// </summary>
        /// <param name="index"></param>
        /// <returns></returns>
        private Marker factoryMarkerFromIndex(int index)
        {
            Marker marker;
            // Point numbers are 1-based marker numbers: a num of 3 maps to MarkersDef[2].
            int num = GetCurrent2D().Points[index].num;
            if (num > 0)
            {
                // Positive numbers return the shared definition object, whose Index is then
                // changed in place.
                marker = _document.MarkersDef[num - 1];
            }
            else
            {
                // Zero or negative numbers get a new Marker carrying that number, so no definition
                // is changed.
                marker = new Marker();
                marker.Number = (short)num;
            }
            marker.Index = index;
            return marker; 
        }

        /// <summary>
        /// To rename a marker
        /// </summary>
        /// <param name="markerToRename">The marker to change</param>
        /// <param name="marker">The marker which is the source of the final value segments</param>
        public void SetMarkerNumber(Marker markerToRename, Marker marker)
        {
            // Converts the current time in milliseconds to a frame index by truncation; 2500 ms at
            // 25 frames per second gives 62.5, so frame 62.
            int im = (int)((_videoForm.CurrentTime * _document.FrameRate) / 1000.0);
            // Run as an undo command on the document form's undo manager, so the renaming can be
            // undone; the command is kept for the ApplyRenum methods.
            _setMarkerNumberCmd = new UndoCmd_SetMarker2DNumber(_document, _Voie3d.NuVoie, im, markerToRename, marker);
            _document.GetItsDocForm().UndoMgr.AddUndoCommand(_setMarkerNumberCmd);
        }

        /// <summary>
        /// To know if the command 'SetMarkerNumber' has been done
        /// before to apply the transformation to others frames.
        /// </summary>
        public bool RenumAvailable
        {
            // The spread-to-other-frames commands are offered only after the single-frame renaming
            // has actually been carried out.
            get { return ((_setMarkerNumberCmd != null) && (_setMarkerNumberCmd.Done)); }
        }

        /// <summary>
        /// To apply a transformation to all the frames: frames before the current frame
        /// </summary>
        public void ApplyRenumBefore()
        {
            // Covers frames 0 to Im − 1 and uses frame Im as the reference; when Im is 0 the range
            // is empty (0 to −1).
            if (_setMarkerNumberCmd != null)
            {
                UndoCmd_RenameSequence2D cmd = new UndoCmd_RenameSequence2D(_document, 0,
                    _setMarkerNumberCmd.Marker2DRenInfo.Im - 1,
                    _setMarkerNumberCmd.Marker2DRenInfo.Im,
                    _setMarkerNumberCmd);
                _document.GetItsDocForm().UndoMgr.AddUndoCommand(cmd);
            }
        }

        /// <summary>
        /// To apply a transformation to all the frames: all frames
        /// </summary>
        public void ApplyRenumAll()
        {
            if (_setMarkerNumberCmd != null)
            {
                // Covers frames 0 to the last 2D frame, including the frame where the renaming was
                // made.
                UndoCmd_RenameSequence2D cmd = new UndoCmd_RenameSequence2D(_document, 0,
                    _Voie3d.data2DAccess.Data2D.Count - 1,
                    _setMarkerNumberCmd.Marker2DRenInfo.Im,
                    _setMarkerNumberCmd);
                _document.GetItsDocForm().UndoMgr.AddUndoCommand(cmd);
            }
        }

        /// <summary>
        /// To apply a transformation to all the frames: frames after the current frame
        /// </summary>
        public void ApplyRenumAfter()
        {
            if (_setMarkerNumberCmd != null)
            {
                // Covers frame Im + 1 to the last 2D frame.
                UndoCmd_RenameSequence2D cmd = new UndoCmd_RenameSequence2D(_document,
                    _setMarkerNumberCmd.Marker2DRenInfo.Im+1,
                    _Voie3d.data2DAccess.Data2D.Count-1,
                    _setMarkerNumberCmd.Marker2DRenInfo.Im, 
                    _setMarkerNumberCmd);
                _document.GetItsDocForm().UndoMgr.AddUndoCommand(cmd);
            }
        }

        /// <summary>
        /// To draw tooltips
        /// </summary>
        /// <param name="tooltipLocation"></param>
        void DrawTooltips(Point tooltipLocation)
        {
            // Nothing is shown when the form has no tooltip or when no 2D data has been recorded.
            ToolTip tooltip = _videoForm.ToolTip;
            if (tooltip != null)
            {
                if (_Voie3d != null) // a 2D has been recorded
                {
                    Marker mark = GetPointedMarker(tooltipLocation, true);
                    if (mark != null)
                    {
                        // Negative numbers are labelled as anomalies, with the French word
                        // "anomalie" before the marker name.
                        string tooltipTxt = mark.Number < 0 ? "anomalie " + mark.Name : mark.Name;
                        // The tooltip is updated only when the location or the text changes, which
                        // avoids resetting it on every mouse move.
                        if (!tooltipLocation.Equals(lastToolTipLocation) || !tooltip.GetToolTip(this).Equals(tooltipTxt))
                        {
                            tooltip.Active = true;
                            tooltip.SetToolTip(this, tooltipTxt);
                            lastToolTipLocation = tooltipLocation;
                        }
                    }
                    else
                    {
                        // Clears the tooltip once the cursor leaves every point.
                        tooltip.SetToolTip(this, null);
                    }
                }
            }
        }

        /// <summary>
        /// To return the pointed marker, if exists, NULL otherwise
        /// </summary>
        /// <param name="cursorPosition"></param>
        /// <returns></returns>
        public Marker GetPointedMarker(Point cursorPosition, bool pickInside)
        {
            // Returns null when no frame is current or no point is within range; pickInside is not
            // read here.
            Image2D image2D = GetCurrent2D();
            if (image2D == null) return null;
            int index = GetPointedIndex(image2D, cursorPosition);
            if (index >= 0)
            {
                int num = image2D.Points[index].num;
                if (image2D.Points[index].num > 0)
                {
                    // Numbered markers return the shared definition, with Index set to the point's
                    // position in the frame.
                    Marker marker = _document.MarkersDef[num - 1];
                    marker.Index = index;
                    return marker;
                }
                else
                {
                    if (image2D.Points[index].num < 0)
                    {
                        // Negative numbers use the definition of the same absolute number, but on
                        // a copy, so setting the negative Number does not change the shared
                        // definition.
                        Marker marker = _document.MarkersDef[(-num) - 1].Copy();
                        marker.Number = (short)num;
                        marker.Index = index;
                        return marker;
                    }
                    else
                    {
                        // Number 0 gives a new Marker built from the point index alone.
                        return new Marker(index);
                    }
                }
            }
            return null;
        }

        /// <summary>
        /// To return the pointed marker, if exists, in the case a trajectory is represented
        /// </summary>
        /// <param name="cursorPosition"></param>
        /// <returns></returns>
        public Marker GetPointedMarkerTrajectory(Point cursorPosition)
        {
            // Only indices present in both the marker definitions and the trajectory list are
            // checked, so a shorter list never causes an out-of-range access.
            if (globalTrajectories == null) return null;
            int size = _document.MarkersDef.Count;
            if (size > globalTrajectories.Count) size = globalTrajectories.Count;
            for (int numero = 0; numero < size; ++numero)
            {
                // The first visible marker whose trajectory contains the cursor wins; here Index
                // is set to the definition position, not to a point index.
                if (_document.MarkersDef.IsVisible(numero) &&
                    (globalTrajectories[numero].IsVisible(cursorPosition)))
                {
                    Marker marker = _document.MarkersDef[numero];
                    marker.Index = numero;
                    return marker;
                }
            }
            return null;
        }

        /// <summary>
        /// To obtain a pointed baton, if exists
        /// </summary>
        /// <param name="cursorPosition"></param>
        /// <returns></returns>
        public Baton GetPointedBaton(Point cursorPosition)
        {
            Image2D image2D = GetCurrent2D();
            if (image2D == null) return null;
            // Segment distances are measured in the same converted coordinates used by
            // GetPointedIndex.
            SPoint2D curPos = LocationForReal(cursorPosition);
            int size = _document.Segments.Count;
            SPoint2D tmp1 = default(SPoint2D);
            SPoint2D tmp2 = default(SPoint2D);
            // Only segments closer than 200 units count, and the nearest one wins; with equal
            // distances the earlier segment is kept because the test is strict.
            int distCurs = 200;
            int idSegmentSel = -1;
            for (int i = 0; i < size; i++)
            {
                Baton baton = _document.Segments[i];
                // A segment is checked only if both of its markers are present in the current
                // frame.
                if (image2D.GetMarker(baton.Number1, ref tmp1) &&
                    image2D.GetMarker(baton.Number2, ref tmp2))
                {
                    int dist = (int)(curPos.DistanceToSegment(tmp1, tmp2));
                    if ((dist >= 0) && (dist < distCurs))
                    {
                        distCurs = dist;
                        idSegmentSel = i;
                    }
                }
            }
            if (idSegmentSel >= 0)
            {
                return _document.Segments[idSegmentSel];
            }
            return null;
        }

        /// <summary>
        /// To get the current image2d
        /// </summary>
        /// <returns></returns>
        private Image2D GetCurrent2D()
        {
            if (_Voie3d != null)
            {
                // The frame index comes from the time in milliseconds, the same way as in
                // SetMarkerNumber and GetCurrentImageNum.
                int p = (int)((_videoForm.CurrentTime * _document.FrameRate) / 1000.0);
                // Attention aux cas faux et volontairement transitoires.
                if (p < _Voie3d.data2DAccess.Data2D.Count)
                {
                    // A time past the end of the recorded frames gives null instead of an
                    // exception, so every caller must allow for null.
                    return _Voie3d.data2DAccess.Data2D[p];
                }
            }
            return null;
        }

        /// <summary>
        /// To get the current image number
        /// </summary>
        /// <returns></returns>
        private int GetCurrentImageNum()
        {
            if (_Voie3d != null)
            {
                // Unlike GetCurrent2D, the index is not checked against the number of frames; -1
                // means no 2D recording.
                return (int)((_videoForm.CurrentTime * _document.FrameRate) / 1000.0);
            }
            return -1;
        }

        /// <summary>
        /// To manage the mouse down event for the static measure
        /// </summary>
        /// <param name="a"></param>
        private void StaticMeasureOnMouseDown(MouseEventArgs a)
        {
            // Every measure starts from _mouseDownPos, which must already hold the press position.
            if (a.Button != MouseButtons.Left)
                return;

            Size sizeZone = currentGraph.GetVideoSize();
            switch (_videoForm.MeasureMode)
            {
                case StaticMeasure.MeasureModes.ZoomIn:
                    {
                        // The zoom modes only set the direction here; no measure object is
                        // created.
                        zoomDirection = 1;
                        break;
                    }
                case StaticMeasure.MeasureModes.ZoomOut:
                    {
                        zoomDirection = -1;
                        break;
                    }
                case StaticMeasure.MeasureModes.HorizRef:
                    {
                        _currentStaticMeasure = new StaticMeasureDistance(this, sizeZone, _mouseDownPos);
                        ((StaticMeasureDistance)_currentStaticMeasure).CalirationMode = true;
                        break;
                    }
                case StaticMeasure.MeasureModes.Distance:
                    {
                        _currentStaticMeasure = new StaticMeasureDistance(this, sizeZone, _mouseDownPos);
                        ((StaticMeasureDistance)_currentStaticMeasure).Scale = (float)(_videoScaleFactor * _videoOpenedOnOldScale);
                        break;
                    }
                case StaticMeasure.MeasureModes.Angle3P:
                    {
                        _currentStaticMeasure = new StaticMeasureAngle3P(this, sizeZone, _mouseDownPos);
                        break;
                    }
                case StaticMeasure.MeasureModes.Angle2V:
                    {
                        _currentStaticMeasure = new StaticMeasureAngle2V(this, sizeZone, _mouseDownPos);
                        break;
                    }
                case StaticMeasure.MeasureModes.AngleH:
                    {
                        _currentStaticMeasure = new StaticMeasureAngleH(this, sizeZone, _mouseDownPos);
                        break;
                    }
                case StaticMeasure.MeasureModes.AngleV:
                    {
                        _currentStaticMeasure = new StaticMeasureAngleV(this, sizeZone, _mouseDownPos);
                        break;
                    }
                case StaticMeasure.MeasureModes.VertiRef:
                    {
                        _currentStaticMeasure = new StaticMeasureVertiRef(this, sizeZone, _mouseDownPos);
                        break;
                    }
                default:
                    {
                        //  Dans le cas AUCUNE MESURE
                        _isMoving = true;
                        // With no measure mode, the press is flagged as a move, and
                        // _currentStaticMeasure stays unchanged.
                        break;
                    }
            }
        }

        void staticMeasureOnMouseUp(MouseEventArgs a)
        {
            // Multi-click measures keep getting clicks until MeasureEnded; only then is
            // _currentStaticMeasure cleared.
            _currentStaticMeasure.OnMouseUp(new Point(a.X, a.Y));
            if (_currentStaticMeasure.MeasureEnded)
            {
                StaticMeasureDistance measDist = _currentStaticMeasure as Measure.StaticMeasureDistance;
                if (measDist != null && measDist.CalirationMode)
                {
                    // Demander la nouvelle référence scalaire
                    DistRefForm distRefForm = new DistRefForm();
                    // The scale is changed only if the dialog is confirmed; cancelling keeps the
                    // old factor.
                    if (distRefForm.ShowDialog() == DialogResult.OK)
                    {
                        // New factor = reference distance ÷ (opening scale × measured length).
                        // With a reference of 2.0, a measure of 400 and an opening scale of 1, the
                        // factor is 0.005, so a later 400-unit distance measures 2.0.
                        _videoScaleFactor = (float)(distRefForm.DistanceRef / (_videoOpenedOnOldScale * measDist.Measure));
                        Preferences.Measures.Distance_DefUnit = distRefForm.UnitRef;
                    }
                    distRefForm.Dispose();
                }
                else
                {
                    // The name is the measure type followed by the current number of stored
                    // measures, so the first one ends in 0.
                    _currentStaticMeasure.Name = _currentStaticMeasure.TypeMeasure + Convert.ToString(_videoForm.Measures.Count);
                    _currentStaticMeasure.Time = _videoForm.CurrentTime;
                    _currentStaticMeasure.NuVideo = _idVideo;
                    if (AboutForm.IsVisible())  
                    {
                        _videoForm.Measures.Add(_currentStaticMeasure, rectangleToBeDisplayed, _videoSize);
                    }
                    else
                    {
                        // When AboutForm is not visible, a measure is stored only while fewer than
                        // 3 exist; otherwise a warning is shown and the panel is refreshed.
                        if (_videoForm.Measures.Count < 3)  
                        {
                            _videoForm.Measures.Add(_currentStaticMeasure, rectangleToBeDisplayed, _videoSize);
                        }
                        else
                        {
                            Utilities.ShowMessage("Pour la version d'évaluation,\nvous ne pouvez enregistrer\nque 2 mesures", "Limitation de produit d'évaluation!", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                            base.Refresh();
                        }
                    }
                }
                _currentStaticMeasure = null;
            }
        }

        /// <summary>
        /// to return the pointed marker. -1 if no marker is pointed.
        /// </summary>
        /// <param name="image2D"> The current image with points</param>
        /// <param name="point"> The coordinates of the point.</param>
        /// <returns></returns>
        int GetPointedIndex(Image2D image2D, Point point)
        {
            // Returns the nearest point within 200 converted units, or -1 for a null frame, an
            // empty frame, or no point in range.
            if (image2D == null) return -1;
            int nombrePoint = image2D.Length;
            SPoint2D curs = LocationForReal(point);
            // Distances are truncated to integers before the strict comparison, so with equal
            // truncated distances the lower index is kept.
            int dist = 200;
            int idPointed = -1;
            for (int i = 0; i < nombrePoint; i++)
            {
                // Every point is a candidate, whatever its number; callers that need a numbered
                // marker check num > 0 themselves.
                SPoint2D p = image2D.Points[i];
                int distCurs = (int)(p.DistanceTo(curs));
                if (distCurs < dist)
                {
                    dist = distCurs;
                    idPointed = i;
                }
            }
            return idPointed;
        }

    }
}
