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
            if (a.Button != MouseButtons.Left) return;
            if (!MarkerSelectionOn() && !HMEcursor() && VectorBuildLeftButton)
            {
                ClickBuild(a);
            }
            else if (MarkerSelectionOn() ||
                (!MarkerSelectionOn() && !HMEcursor() &&
                 ((CineContextMenu.LeftButtonUsage == LeftButtonUsages.StickDesing)) || ScOg2swHaE >= 3))
            {
                move2DNextPoint(a.X, a.Y);
            }
            else if (HMEcursor() ||
                (!MarkerSelectionOn() && !HMEcursor() &&
                 (CineContextMenu.LeftButtonUsage == LeftButtonUsages.MarkerExchange)))
            {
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
            if (b4GgUu5AOn != null)
            {
                TailDynMeasure(a);
            }
            else if (ScOg2swHaE > 0)
            {
                mouvement2D(a.X, a.Y);
            }
            else if (zijgZ7v3Sb > 0 && a.Button == MouseButtons.Left)
            {
                mouvement2DScreen(a.X, a.Y);
                zijgZ7v3Sb = 2;
            }
            else
            {
                // Tooltips management
                if (a.Button == MouseButtons.None)
                {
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
            CtrlShiftKeysClear();
            if (a.Button != MouseButtons.Left)
            {
                base.OnMouseUp(a);
                return;
            }
            if (VectorBuildLeftButton)
            {
                if (VectorBuildEnd(a, false))   
                {
                    return;
                }
            }
            if (ScOg2swHaE > 0)
            {
                movefinal2D(false);
                return;
            }
            if (zijgZ7v3Sb > 0)
            {
                movefinal2DScreen(false);
                zijgZ7v3Sb = 0;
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
            if (b4GgUu5AOn == null) return;

            Image2D im2D = GetCurrent2D();
            YnigiisrD6 = new Point(a.X, a.Y);
            int posit = GetPointedIndex(im2D, YnigiisrD6);
            if ((posit >= 0) && (im2D.Points[posit].num > 0) && (!b4GgUu5AOn.MarkerAlreadyPointed(im2D.Points[posit].num)))
            {
                b4GgUu5AOn.OnMouseMove(PointForDraw2D(im2D.Points[posit]));
            }
            else
            {
                b4GgUu5AOn.OnMouseMove(YnigiisrD6);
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
            Image2D im2D = GetCurrent2D();

            YnigiisrD6 = new Point(a.X, a.Y);
            int posit = GetPointedIndex(im2D, YnigiisrD6);
            if ((b4GgUu5AOn == null) && (posit >= 0) && (im2D.Points[posit].num > 0))
            {
                Size sizeZone = Ljj4BDLUlY.GetVideoSize();
                switch (CineContextMenu.LeftButtonUsage)
                {
                    case LeftButtonUsages.Angles3Pts: b4GgUu5AOn = new DynAngle3Pts(this, sizeZone, YnigiisrD6); break;
                    case LeftButtonUsages.AngleH: b4GgUu5AOn = new DynAngleH(this, sizeZone, YnigiisrD6); break;
                    case LeftButtonUsages.AngleV: b4GgUu5AOn = new DynAngleV(this, sizeZone, YnigiisrD6); break;
                }
                if (b4GgUu5AOn != null) b4GgUu5AOn.NuVideo = BVc4KdOJ8T;
            }
            if (b4GgUu5AOn != null)
            {
                if ((posit >= 0) && (im2D.Points[posit].num > 0) && (!b4GgUu5AOn.MarkerAlreadyPointed(im2D.Points[posit].num)))
                {
                    b4GgUu5AOn.OnMouseUp(im2D.Points[posit].num, PointForDraw2D(im2D.Points[posit]));
                }
                else
                {
                    b4GgUu5AOn.OnMouseUp(new Point(a.X, a.Y));
                }
                if (b4GgUu5AOn.MeasureEnded)
                {
                    b4GgUu5AOn.FinishBuild(kWCcAAMwNF.MarkersDef);
                    kWCcAAMwNF.DynMeasures.Add(kWCcAAMwNF, b4GgUu5AOn);
                    b4GgUu5AOn = null;
                }
                return true;
            }
            return false;
        }

        bool move2DNextPoint(int x, int y)
        {
            if (ScOg2swHaE == 0)
            {
                Image2D image2D = GetCurrent2D();
                if (image2D == null) return false;
                Point point = new Point(x, y);
                kitgN4r74M = GetPointedIndex(image2D, point);
                fUmgm03MSu = -1;
                if ((kitgN4r74M >= 0) && (image2D.Points[kitgN4r74M].num > 0))
                {
                    NgPgovFoLW = this.PointToScreen(PointForDraw2D(image2D.Points[kitgN4r74M]));
                    Njwgx8bTEo = this.PointToScreen(point);
                    ControlPaint.DrawReversibleLine(NgPgovFoLW, Njwgx8bTEo, this.BackColor);
                    ScOg2swHaE = 1;
                    return true;
                }
            }
            else
            {
                ScOg2swHaE = 4;
            }
            return false;
        }

        void mouvement2D(int x, int y)
        {
            Image2D image2D = GetCurrent2D();
            if (ScOg2swHaE >= 1)
            {
                ControlPaint.DrawReversibleLine(NgPgovFoLW, Njwgx8bTEo, this.BackColor);
            }
            YnigiisrD6 = new Point(x, y);
            fUmgm03MSu = GetPointedIndex(image2D, YnigiisrD6);
            // mouseMove2D à 1 ou à 2
            if ((fUmgm03MSu >= 0) && (fUmgm03MSu != kitgN4r74M) && (image2D.Points[fUmgm03MSu].num > 0))
            {
                Njwgx8bTEo = this.PointToScreen(PointForDraw2D(image2D.Points[fUmgm03MSu]));
            }
            else
            {
                Njwgx8bTEo = this.PointToScreen(YnigiisrD6);
                fUmgm03MSu = -1;
            }
            ControlPaint.DrawReversibleLine(NgPgovFoLW, Njwgx8bTEo, this.BackColor);
            ScOg2swHaE = ScOg2swHaE <= 2 ? 2 : 5;
        }

        void movefinal2D(bool abandon)
        {
            if (abandon)
            {
                ControlPaint.DrawReversibleLine(NgPgovFoLW, Njwgx8bTEo, this.BackColor);
            }
            else
            {
                if ((kitgN4r74M >= 0) && (fUmgm03MSu >= 0))
                {
                    ControlPaint.DrawReversibleLine(NgPgovFoLW, Njwgx8bTEo, this.BackColor);
                    Image2D image2D = GetCurrent2D();
                    kWCcAAMwNF.Segments.Add(kWCcAAMwNF, image2D.Points[kitgN4r74M].num, image2D.Points[fUmgm03MSu].num);
                    ScOg2swHaE = 0;
                    return;
                }
            }
            ScOg2swHaE = 3;
        }

        /// <summary>
        /// To exchange a marker
        /// </summary>
        /// <param name="x"></param>
        /// <param name="y"></param>
        /// <returns></returns>
        bool exchange2DNextPoint(int x, int y)
        {
            Image2D image2D = GetCurrent2D();
            if (image2D == null) return false;
            YnigiisrD6 = new Point(x, y);
            kitgN4r74M = GetPointedIndex(image2D, YnigiisrD6);
            if (kitgN4r74M >= 0)
            {
                zijgZ7v3Sb = 1;
                Graphics gr = this.CreateGraphics();
                hY4gkSkAKG = factoryMarkerFromIndex(kitgN4r74M);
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
            Image2D image2D = GetCurrent2D();
            YnigiisrD6 = new Point(x, y);
            fUmgm03MSu = GetPointedIndex(image2D, YnigiisrD6);
            Graphics gr = this.CreateGraphics();
            if (Hi4gD1EKHX != null)
            {
                gr.DrawImageUnscaled(Hi4gD1EKHX, X2lgBmH3Us);
                Hi4gD1EKHX.Dispose();
                Hi4gD1EKHX = null;
            }
            drawSketch(YnigiisrD6);
            if ((fUmgm03MSu >= 0) && (fUmgm03MSu != kitgN4r74M))
            {
                YnigiisrD6 = PointForDraw2D(image2D.Points[fUmgm03MSu]);
            }
            DrawMarker(Preferences.B3DView.UseTextForMarker2DExchange, gr);
            gr.Dispose();
        }

        void movefinal2DScreen(bool abandon)
        {
            Graphics gr = this.CreateGraphics();
            if (Hi4gD1EKHX != null)
            {
                gr.DrawImageUnscaled(Hi4gD1EKHX, X2lgBmH3Us);
                Hi4gD1EKHX.Dispose();
                Hi4gD1EKHX = null;
            }
            gr.Dispose();

            if (!abandon &&
                (kitgN4r74M >= 0) && (fUmgm03MSu >= 0))
            {
                Marker markerNew = factoryMarkerFromIndex(fUmgm03MSu);
                SetMarkerNumber(markerNew, hY4gkSkAKG);
            }
            if (ATDgF0PFix != null)
            {
                ATDgF0PFix.Dispose();
                ATDgF0PFix = null;
            }
            if (wvLgCIRYve != null)
            {
                wvLgCIRYve.Dispose();
                wvLgCIRYve = null;
            }
            if (afmgRedTMa != null)
            {
                afmgRedTMa.Dispose();
                afmgRedTMa = null;
            }
        
            weVgL0g6WZ.Width = 0;
        }

        void DrawMarker(bool textMode, Graphics gr)
        {
            // form coordinates
            Point screenLocationBigForm = Utilities.LocationInControl((Control)Fsn4DBIhdf, this);

            if (textMode)
            {
                string name;
                if (Preferences.B3DView.Marker2DDisplayMode == Preferences.Marker2DDisplayModes.Num)
                {
                    short num = hY4gkSkAKG.Number;
                    name = num.ToString();
                }
                else
                {
                    name = hY4gkSkAKG.ShortName;
                }
                if (wvLgCIRYve == null)
                {
                    wvLgCIRYve = new Font(Marker.MARKER_CHAR_NAME, Preferences.B3DView.Marker2DFontSize + 2);
                }
                if (weVgL0g6WZ.Width == 0)
                {
                    weVgL0g6WZ = gr.MeasureString(name, wvLgCIRYve);
                }
                if (afmgRedTMa == null)
                {
                    afmgRedTMa = new SolidBrush(hY4gkSkAKG.Color);
                }
                X2lgBmH3Us = new Point((int)(YnigiisrD6.X - weVgL0g6WZ.Width / 2), (int)(YnigiisrD6.Y - weVgL0g6WZ.Height / 2));
                Hi4gD1EKHX = Utilities.GetFormBitmap(this.FindForm(), screenLocationBigForm.X + X2lgBmH3Us.X, screenLocationBigForm.Y + X2lgBmH3Us.Y,
                                                                      (int)(weVgL0g6WZ.Width) + 1, (int)(weVgL0g6WZ.Height) + 1);
                gr.DrawString(name, wvLgCIRYve, afmgRedTMa, X2lgBmH3Us.X, X2lgBmH3Us.Y);
            }
            else
            {
                X2lgBmH3Us.X = YnigiisrD6.X - I4cgVixCym;
                X2lgBmH3Us.Y = YnigiisrD6.Y - DX1gM6Shtb;
                Hi4gD1EKHX = Utilities.GetFormBitmap(this.FindForm(), screenLocationBigForm.X + X2lgBmH3Us.X, screenLocationBigForm.Y + X2lgBmH3Us.Y,
                                                                      (1 + I4cgVixCym) << 1, (1 + DX1gM6Shtb) << 1);
                Rectangle rect = new Rectangle(YnigiisrD6.X - I4cgVixCym, YnigiisrD6.Y - DX1gM6Shtb, I4cgVixCym << 1, DX1gM6Shtb << 1);
                if (hY4gkSkAKG.Number > 0)
                {
                    if (ATDgF0PFix == null)
                    {
                        ATDgF0PFix = new Pen(hY4gkSkAKG.Color);
                    }
                    gr.DrawEllipse(ATDgF0PFix, rect);
                }
                else if (hY4gkSkAKG.Number < 0)
                {
                    if (ATDgF0PFix == null)
                    {
                        ATDgF0PFix = new Pen(hY4gkSkAKG.Color);
                    }
                    gr.DrawRectangle(ATDgF0PFix, rect);
                }
                else
                {
                    if (ATDgF0PFix == null)
                    {
                        ATDgF0PFix = new Pen(System.Drawing.Color.Black);
                    }
                    gr.DrawRectangle(ATDgF0PFix, rect);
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
            int num = GetCurrent2D().Points[index].num;
            if (num > 0)
            {
                marker = kWCcAAMwNF.MarkersDef[num - 1];
            }
            else
            {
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
            int im = (int)((Fsn4DBIhdf.CurrentTime * kWCcAAMwNF.FrameRate) / 1000.0);
            NXYgK7dHxU = new UndoCmd_SetMarker2DNumber(kWCcAAMwNF, uSrcbk6Fqo.NuVoie, im, markerToRename, marker);
            kWCcAAMwNF.GetItsDocForm().UndoMgr.AddUndoCommand(NXYgK7dHxU);
        }

        /// <summary>
        /// To know if the command 'SetMarkerNumber' has been done
        /// before to apply the transformation to others frames.
        /// </summary>
        public bool RenumAvailable
        {
            get { return ((NXYgK7dHxU != null) && (NXYgK7dHxU.Done)); }
        }

        /// <summary>
        /// To apply a transformation to all the frames: frames before the current frame
        /// </summary>
        public void ApplyRenumBefore()
        {
            if (NXYgK7dHxU != null)
            {
                UndoCmd_RenameSequence2D cmd = new UndoCmd_RenameSequence2D(kWCcAAMwNF, 0,
                    NXYgK7dHxU.Marker2DRenInfo.Im - 1,
                    NXYgK7dHxU.Marker2DRenInfo.Im,
                    NXYgK7dHxU);
                kWCcAAMwNF.GetItsDocForm().UndoMgr.AddUndoCommand(cmd);
            }
        }

        /// <summary>
        /// To apply a transformation to all the frames: all frames
        /// </summary>
        public void ApplyRenumAll()
        {
            if (NXYgK7dHxU != null)
            {
                UndoCmd_RenameSequence2D cmd = new UndoCmd_RenameSequence2D(kWCcAAMwNF, 0,
                    uSrcbk6Fqo.data2DAccess.Data2D.Count - 1,
                    NXYgK7dHxU.Marker2DRenInfo.Im,
                    NXYgK7dHxU);
                kWCcAAMwNF.GetItsDocForm().UndoMgr.AddUndoCommand(cmd);
            }
        }

        /// <summary>
        /// To apply a transformation to all the frames: frames after the current frame
        /// </summary>
        public void ApplyRenumAfter()
        {
            if (NXYgK7dHxU != null)
            {
                UndoCmd_RenameSequence2D cmd = new UndoCmd_RenameSequence2D(kWCcAAMwNF,
                    NXYgK7dHxU.Marker2DRenInfo.Im+1,
                    uSrcbk6Fqo.data2DAccess.Data2D.Count-1,
                    NXYgK7dHxU.Marker2DRenInfo.Im, 
                    NXYgK7dHxU);
                kWCcAAMwNF.GetItsDocForm().UndoMgr.AddUndoCommand(cmd);
            }
        }

        /// <summary>
        /// To draw tooltips
        /// </summary>
        /// <param name="tooltipLocation"></param>
        void DrawTooltips(Point tooltipLocation)
        {
            ToolTip tooltip = Fsn4DBIhdf.ToolTip;
            if (tooltip != null)
            {
                if (uSrcbk6Fqo != null) // a 2D has been recorded
                {
                    Marker mark = GetPointedMarker(tooltipLocation, true);
                    if (mark != null)
                    {
                        string tooltipTxt = mark.Number < 0 ? "anomalie " + mark.Name : mark.Name;
                        if (!tooltipLocation.Equals(UvCgtt19tf) || !tooltip.GetToolTip(this).Equals(tooltipTxt))
                        {
                            tooltip.Active = true;
                            tooltip.SetToolTip(this, tooltipTxt);
                            UvCgtt19tf = tooltipLocation;
                        }
                    }
                    else
                    {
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
            Image2D image2D = GetCurrent2D();
            if (image2D == null) return null;
            int index = GetPointedIndex(image2D, cursorPosition);
            if (index >= 0)
            {
                int num = image2D.Points[index].num;
                if (image2D.Points[index].num > 0)
                {
                    Marker marker = kWCcAAMwNF.MarkersDef[num - 1];
                    marker.Index = index;
                    return marker;
                }
                else
                {
                    if (image2D.Points[index].num < 0)
                    {
                        Marker marker = kWCcAAMwNF.MarkersDef[(-num) - 1].Copy();
                        marker.Number = (short)num;
                        marker.Index = index;
                        return marker;
                    }
                    else
                    {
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
            if (HFecZG2o17 == null) return null;
            int size = kWCcAAMwNF.MarkersDef.Count;
            if (size > HFecZG2o17.Count) size = HFecZG2o17.Count;
            for (int numero = 0; numero < size; ++numero)
            {
                if (kWCcAAMwNF.MarkersDef.IsVisible(numero) &&
                    (HFecZG2o17[numero].IsVisible(cursorPosition)))
                {
                    Marker marker = kWCcAAMwNF.MarkersDef[numero];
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
            SPoint2D curPos = LocationForReal(cursorPosition);
            int size = kWCcAAMwNF.Segments.Count;
            SPoint2D tmp1 = default(SPoint2D);
            SPoint2D tmp2 = default(SPoint2D);
            int distCurs = 200;
            int idSegmentSel = -1;
            for (int i = 0; i < size; i++)
            {
                Baton baton = kWCcAAMwNF.Segments[i];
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
                return kWCcAAMwNF.Segments[idSegmentSel];
            }
            return null;
        }

        /// <summary>
        /// To get the current image2d
        /// </summary>
        /// <returns></returns>
        private Image2D GetCurrent2D()
        {
            if (uSrcbk6Fqo != null)
            {
                int p = (int)((Fsn4DBIhdf.CurrentTime * kWCcAAMwNF.FrameRate) / 1000.0);
                // Attention aux cas faux et volontairement transitoires.
                if (p < uSrcbk6Fqo.data2DAccess.Data2D.Count)
                {
                    return uSrcbk6Fqo.data2DAccess.Data2D[p];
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
            if (uSrcbk6Fqo != null)
            {
                return (int)((Fsn4DBIhdf.CurrentTime * kWCcAAMwNF.FrameRate) / 1000.0);
            }
            return -1;
        }

        /// <summary>
        /// To manage the mouse down event for the static measure
        /// </summary>
        /// <param name="a"></param>
        private void StaticMeasureOnMouseDown(MouseEventArgs a)
        {
            if (a.Button != MouseButtons.Left)
                return;

            Size sizeZone = Ljj4BDLUlY.GetVideoSize();
            switch (Fsn4DBIhdf.MeasureMode)
            {
                case StaticMeasure.MeasureModes.ZoomIn:
                    {
                        g3agwTjfXN = 1;
                        break;
                    }
                case StaticMeasure.MeasureModes.ZoomOut:
                    {
                        g3agwTjfXN = -1;
                        break;
                    }
                case StaticMeasure.MeasureModes.HorizRef:
                    {
                        cb9g5vZTga = new StaticMeasureDistance(this, sizeZone, R894wpVLce);
                        ((StaticMeasureDistance)cb9g5vZTga).CalirationMode = true;
                        break;
                    }
                case StaticMeasure.MeasureModes.Distance:
                    {
                        cb9g5vZTga = new StaticMeasureDistance(this, sizeZone, R894wpVLce);
                        ((StaticMeasureDistance)cb9g5vZTga).Scale = (float)(rrpcPPvdQQ * llDc8bKIxS);
                        break;
                    }
                case StaticMeasure.MeasureModes.Angle3P:
                    {
                        cb9g5vZTga = new StaticMeasureAngle3P(this, sizeZone, R894wpVLce);
                        break;
                    }
                case StaticMeasure.MeasureModes.Angle2V:
                    {
                        cb9g5vZTga = new StaticMeasureAngle2V(this, sizeZone, R894wpVLce);
                        break;
                    }
                case StaticMeasure.MeasureModes.AngleH:
                    {
                        cb9g5vZTga = new StaticMeasureAngleH(this, sizeZone, R894wpVLce);
                        break;
                    }
                case StaticMeasure.MeasureModes.AngleV:
                    {
                        cb9g5vZTga = new StaticMeasureAngleV(this, sizeZone, R894wpVLce);
                        break;
                    }
                case StaticMeasure.MeasureModes.VertiRef:
                    {
                        cb9g5vZTga = new StaticMeasureVertiRef(this, sizeZone, R894wpVLce);
                        break;
                    }
                default:
                    {
                        //  Dans le cas AUCUNE MESURE
                        PREgdcdGmZ = true;
                        break;
                    }
            }
        }

        void staticMeasureOnMouseUp(MouseEventArgs a)
        {
            cb9g5vZTga.OnMouseUp(new Point(a.X, a.Y));
            if (cb9g5vZTga.MeasureEnded)
            {
                StaticMeasureDistance measDist = cb9g5vZTga as Measure.StaticMeasureDistance;
                if (measDist != null && measDist.CalirationMode)
                {
                    // Demander la nouvelle référence scalaire
                    DistRefForm distRefForm = new DistRefForm();
                    if (distRefForm.ShowDialog() == DialogResult.OK)
                    {
                        rrpcPPvdQQ = (float)(distRefForm.DistanceRef / (llDc8bKIxS * measDist.Measure));
                        Preferences.Measures.Distance_DefUnit = distRefForm.UnitRef;
                    }
                    distRefForm.Dispose();
                }
                else
                {
                    cb9g5vZTga.Name = cb9g5vZTga.TypeMeasure + Convert.ToString(Fsn4DBIhdf.Measures.Count);
                    cb9g5vZTga.Time = Fsn4DBIhdf.CurrentTime;
                    cb9g5vZTga.NuVideo = BVc4KdOJ8T;
                    if (AboutForm.IsVisible())  
                    {
                        Fsn4DBIhdf.Measures.Add(cb9g5vZTga, fync1SD9rF, H6ecsYQou5);
                    }
                    else
                    {
                        if (Fsn4DBIhdf.Measures.Count < 3)  
                        {
                            Fsn4DBIhdf.Measures.Add(cb9g5vZTga, fync1SD9rF, H6ecsYQou5);
                        }
                        else
                        {
                            Utilities.ShowMessage("Pour la version d'évaluation,\nvous ne pouvez enregistrer\nque 2 mesures", "Limitation de produit d'évaluation!", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                            base.Refresh();
                        }
                    }
                }
                cb9g5vZTga = null;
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
            if (image2D == null) return -1;
            int nombrePoint = image2D.Length;
            SPoint2D curs = LocationForReal(point);
            int dist = 200;
            int idPointed = -1;
            for (int i = 0; i < nombrePoint; i++)
            {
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
