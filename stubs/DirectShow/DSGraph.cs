// Stands in for DirectShow: the filter graph base of DraleTix (graph builder, video renderer,
// media control state). Frames handed to the renderer are painted into the container Control.
using System;
using System.Drawing;
using System.Windows.Forms;

namespace DraleTix
{
    public class DSGraph : IDisposable
    {
        public struct IMAGE_Hdr { }
        public struct SrcRect { }
        public struct DestRect { }
        public struct TargSizeInfo { }

        protected const int E_FAIL = -2147467259;
        protected const int E_POINTER = -2147467261;

        protected int graphId;
        protected Control itsContainer;
        protected unsafe void* theHWND;
        protected int buildError;
        protected DSFilter pVMRFilter;
        protected StateFlags state = StateFlags.Stopped;
        protected uint mixingPref;
        protected Color backgroundColor = Color.Black;
        protected bool disposed;

        private readonly object frameLock = new object();
        private Bitmap renderedFrame;
        private Control paintedControl;

        public DSGraph(int id)
        {
            graphId = id;
        }

        ~DSGraph()
        {
            Dispose(false);
        }

        /// <summary>
        /// Fills in 9, 0 and 'c' and returns true whatever DirectX the machine has, since nothing
        /// is queried.
        /// </summary>
        public static bool IsDirectXVersion9orMore(ref int majorVersion, ref int minorVersion, ref char revisionLetter)
        {
            // the stand-in renderer is built for the DirectX 9 interfaces
            majorVersion = 9;
            minorVersion = 0;
            revisionLetter = 'c';
            return majorVersion >= 9;
        }

        /// <summary>
        /// Builds no filter graph: it only puts the state back to Stopped and reports success.
        /// </summary>
        protected int InitGraphBuilder()
        {
            state = StateFlags.Stopped;
            return 0;
        }

        /// <summary>
        /// The renderer type is ignored and a VMR9 filter is always made. hwnd is used only to look
        /// up a Control when no container is set yet.
        /// </summary>
        protected int CreateRenderer(IntPtr hwnd, RendererTypes rendererType, int nbStreams)
        {
            pVMRFilter = new VMR9(nbStreams);
            HookContainer(itsContainer ?? Control.FromHandle(hwnd));
            return 0;
        }

        /// <summary>
        /// Connects no pins: it fails with E_POINTER only when CreateRenderer has not run.
        /// </summary>
        public virtual int Render()
        {
            return pVMRFilter == null ? E_POINTER : 0;
        }

        public int FitToContainer(Control container)
        {
            if (container != null)
            {
                itsContainer = container;
            }
            HookContainer(itsContainer);
            RepaintContainer();
            return itsContainer == null ? E_POINTER : 0;
        }

        public virtual Size GetVideoSize()
        {
            lock (frameLock)
            {
                return renderedFrame == null ? Size.Empty : renderedFrame.Size;
            }
        }

        public int GetVideoSize(dsRect rect)
        {
            Size size = GetVideoSize();
            dsRect.Copy(rect, 0, 0, size.Height, size.Width);
            return size.IsEmpty ? E_FAIL : 0;
        }

        public int RepaintVideo()
        {
            RepaintContainer();
            return 0;
        }

        public StateFlags GetState()
        {
            return state;
        }

        public int DoAction(int action)
        {
            return DoAction(action, 0);
        }

        /// <summary>
        /// Only the stored state changes: param is ignored and no media control is called.
        /// </summary>
        public virtual int DoAction(int action, int param)
        {
            if (action == dsConst.MC_Run || action == dsConst.MC_Preview || action == dsConst.MC_StartSyncRecording)
            {
                state = StateFlags.Running;
            }
            else if (action == dsConst.MC_Pause || action == dsConst.MC_RunAndPause)
            {
                state = StateFlags.Paused;
            }
            else if (action == dsConst.MC_Stop || action == dsConst.MC_StopRecording)
            {
                state = StateFlags.Stopped;
            }
            else
            {
                return E_FAIL;
            }
            return 0;
        }

        public int GetMixingPref(ref uint pref)
        {
            pref = mixingPref;
            return 0;
        }

        public int SetMixingPref(uint pref)
        {
            mixingPref = pref;
            return 0;
        }

        public int SetBackgroundColor(Color color)
        {
            backgroundColor = color;
            RepaintContainer();
            return 0;
        }

        public int SetNumberOfStreams(int count)
        {
            if (pVMRFilter == null)
            {
                return E_POINTER;
            }
            return pVMRFilter.SetNumberOfStreams(count);
        }

        public int EnableStream(int streamNum, bool enable)
        {
            if (pVMRFilter == null)
            {
                return E_POINTER;
            }
            return pVMRFilter.EnableStream(streamNum, enable);
        }

        /// <summary>
        /// The base stub offers no camera settings, so this gives null unless a subclass overrides
        /// it.
        /// </summary>
        public virtual DirectShowCameraSettings CameraSettings => null;

        public virtual Bitmap GetCurrentImage()
        {
            lock (frameLock)
            {
                return renderedFrame == null ? null : new Bitmap(renderedFrame);
            }
        }

        public virtual int MoveOuputRect(int streamNum, float dx, float dy)
        {
            return pVMRFilter?.MoveOuputRect(streamNum, dx, dy) ?? E_POINTER;
        }

        /// <summary>
        /// hands a frame to the renderer: it becomes the current image and is painted into the container
        /// </summary>
        protected void PresentFrame(Bitmap frame)
        {
            lock (frameLock)
            {
                renderedFrame?.Dispose();
                renderedFrame = frame;
            }
            RepaintContainer();
        }

        protected void RepaintContainer()
        {
            Control control = paintedControl;
            if (control == null || control.IsDisposed || !control.IsHandleCreated)
            {
                return;
            }
            if (control.InvokeRequired)
            {
                control.BeginInvoke(new MethodInvoker(control.Invalidate));
            }
            else
            {
                control.Invalidate();
            }
        }

        private void HookContainer(Control control)
        {
            if (control == paintedControl)
            {
                return;
            }
            if (paintedControl != null)
            {
                paintedControl.Paint -= OnContainerPaint;
            }
            paintedControl = control;
            if (control != null)
            {
                control.Paint += OnContainerPaint;
            }
        }

        private void OnContainerPaint(object sender, PaintEventArgs e)
        {
            Rectangle area = ((Control)sender).ClientRectangle;
            lock (frameLock)
            {
                if (renderedFrame == null || area.Width <= 0 || area.Height <= 0)
                {
                    return;
                }
                // letterbox the video into the container, keeping its aspect ratio
                float scale = Math.Min((float)area.Width / renderedFrame.Width, (float)area.Height / renderedFrame.Height);
                int w = (int)(renderedFrame.Width * scale);
                int h = (int)(renderedFrame.Height * scale);
                Rectangle dest = new Rectangle((area.Width - w) / 2, (area.Height - h) / 2, w, h);
                using (Brush back = new SolidBrush(backgroundColor))
                {
                    e.Graphics.FillRectangle(back, area);
                }
                e.Graphics.DrawImage(renderedFrame, dest);
            }
        }

        protected virtual unsafe void Uninit()
        {
            state = StateFlags.Stopped;
            HookContainer(null);
            lock (frameLock)
            {
                renderedFrame?.Dispose();
                renderedFrame = null;
            }
            pVMRFilter = null;
            theHWND = null;
        }

        protected virtual void Dispose(bool disposing)
        {
            if (!disposed)
            {
                disposed = true;
                Uninit();
            }
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }
    }
}
