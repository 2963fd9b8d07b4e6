/*
 * Shows a translucent, borderless light-blue overlay over the screen region that a VideoScreenMode
 * selects, while a menu item is hovered. On hover, VSToolStripMenuItem calls
 * ScreenZoneForm.CreateAndShow. That starts a worker thread which builds and shows the overlay,
 * hands it back through a static field and pumps its messages until asked to close; the caller
 * polls until the form appears. On mouse leave the item calls KillScreenZone, which sets a flag
 * and joins the worker. Bounds come from the main form, the union with its owned forms, or its
 * export rectangle.
 */
using System;
using System.Diagnostics.Eventing.Reader;
using System.Text;
using System.Threading;
using System.Windows.Forms;
using System.Drawing;

namespace Ralralin
{
    //--------------------------------------
    // VideoScreenForm component
    //--------------------------------------
    public class VSToolStripMenuItem : ToolStripMenuItem
    {
        private VideoScreenMode videoScreenMode;
        /// <summary>
        /// Set on each hover; stays null if the overlay thread failed before showing a form.
        /// </summary>
        private ScreenZoneForm screenZoneForm = null;
        private Point screenZoneLocation;
        private Size screenZoneSize;
        private Rectangle screenZoneBounds;

        public VSToolStripMenuItem(VideoScreenMode videoScreenMode)
            : base(GetMenuItemText(videoScreenMode))
        {
            this.videoScreenMode = videoScreenMode;
        }

        public static string GetMenuItemText(VideoScreenMode videoScreenMode)
        {
            // The resource key is the fixed prefix with the enum member's name appended.
            return Utilities.GetString("Video_Screen_Form.Label.ms1" + videoScreenMode.ToString());
        }

        public VideoScreenMode VideoScreenMode
        {
            get { return videoScreenMode; }
        }

        public Point ScreenZoneLocation
        {
            get { return screenZoneLocation; }
        }

        public Size ScreenZoneSize
        {
            get { return screenZoneSize; }
        }

        public Rectangle ScreenZoneBounds
        {
            get { return screenZoneBounds; }
        }

        protected override void OnClick(EventArgs e)
        {
            // A click is forwarded only once a hover has produced an overlay; otherwise it is
            // ignored.
            if (screenZoneForm != null)
            {
                base.OnClick(e);
            }
        }

        protected override void OnMouseHover(EventArgs e)
        {
            base.OnMouseHover(e);

            // Blocks this handler until the worker thread has shown the overlay or has ended.
            screenZoneForm = ScreenZoneForm.CreateAndShow(videoScreenMode);
            if (screenZoneForm != null)
            {
                // The overlay's geometry is copied here so the properties still report it after
                // the overlay is closed.
                screenZoneLocation = screenZoneForm.DesktopLocation;
                screenZoneSize = screenZoneForm.Size;
                screenZoneBounds = screenZoneForm.DesktopBounds;
            }
        }

        protected override void OnMouseLeave(EventArgs e)
        {
            base.OnMouseLeave(e);

            if (screenZoneForm != null)
            {
                screenZoneForm.KillScreenZone(); 
            }
        }
    }

    //--------------------------------------
    // ScreenZoneForm component
    //--------------------------------------
    public class ScreenZoneForm : Form
    {
        private VideoScreenMode videoScreenMode;
        private Thread screenZoneThread;
        /// <summary>
        /// Hand-off slot between the worker thread, which fills and later clears it, and
        /// CreateAndShow, which polls it.
        /// </summary>
        private static ScreenZoneForm screenZoneForm;

        #region ScreenZone instantiation

        private bool closeRequested;

        public ScreenZoneForm(VideoScreenMode videoScreenMode)
        {
            this.videoScreenMode = videoScreenMode;
            FormBorderStyle = FormBorderStyle.None;
            BackColor = Color.LightBlue;
            Opacity = 0.3;
            StartPosition = FormStartPosition.Manual;
            ShowInTaskbar = false;
            // The constructor runs on the worker thread started by CreateAndShow, so this records
            // the thread that KillScreenZone must join.
            screenZoneThread = Thread.CurrentThread;
            this.Bounds = GetScreenZoneBounds(videoScreenMode);
        }

        public bool CloseRequested
        {
            get { return closeRequested; }
        }

        public static Rectangle GetScreenZoneBounds(VideoScreenMode videoScreenMode)
        {
            Rectangle screenZoneBounds;
            CameraMixForm mainForm = Program.startup as CameraMixForm;
            // Export uses the main form's export rectangle converted from client to screen
            // coordinates; with no owned forms, any other mode falls back to the main window
            // alone.
            if (videoScreenMode == VideoScreenMode.Export)
            {
                Rectangle rect = mainForm.GetExportRect();
                Point pt = mainForm.PointToScreen(rect.Location);
                Size sz = GetNormalizedSize(rect.Width, rect.Height,
                    Pref.Preferences.VideoScreen.VideoScreenSizeMultBits);
                screenZoneBounds = new Rectangle(pt, sz);
            }
            else if ((videoScreenMode == VideoScreenMode.MainWindow) || (mainForm.OwnedForms.Length == 0))
            {
                screenZoneBounds = GetWinDependingBounds(mainForm.Size, mainForm.DesktopLocation);
            }
            else
            {
                // Starts from the main window and grows to the union of it and every owned form's
                // rectangle.
                Rectangle formRect = new Rectangle(mainForm.DesktopLocation, mainForm.Size);
                for (int i = 0; i < mainForm.OwnedForms.Length; i++)
                {
                    Form form = mainForm.OwnedForms[i];
                    Rectangle r2 = new Rectangle(form.DesktopLocation, form.Size);
                    formRect = Rectangle.Union(formRect, r2);
                }
                screenZoneBounds = GetWinDependingBounds(formRect.Size, formRect.Location);
            }
            return screenZoneBounds;
        }

        public static Size GetNormalizedSize(int w, int h, int shiftBits)
        {
            // A shift of zero leaves the size unchanged; otherwise each dimension is passed
            // separately to GetDimMultipleOf with the same shift.
            if (shiftBits == 0)
            {
                return new Size(w, h);
            }
            int newW = Pref.Preferences.VideoScreen.GetDimMultipleOf(w, shiftBits);
            int newH = Pref.Preferences.VideoScreen.GetDimMultipleOf(h, shiftBits);
            return new Size(newW, newH);
        }

        public static Rectangle GetWinDependingBounds(Size sz, Point loc)
        {
            Rectangle screenZoneBounds;
            if (Utilities.IsWindows10())
            {
                Size borderSz = SystemInformation.FrameBorderSize;
                int horBorderThickness = SystemInformation.HorizontalResizeBorderThickness;
                int verBorderThickness = SystemInformation.VerticalResizeBorderThickness;
                // Half the sum of frame border and resize border is trimmed; e.g. border 4 and
                // thickness 4 give shift 8>>1=4, so 800x600 at X=100 becomes 794x597 at X=103.
                int horShift = borderSz.Width + horBorderThickness;
                int verShift = borderSz.Height + verBorderThickness;
                horShift >>= 1;
                verShift >>= 1;
                // Width loses the shift on both sides, but height loses it only once, and the top
                // edge keeps loc.Y.
                Size sz2 = new Size(sz.Width - 2 * horShift + 2, sz.Height - verShift + 1);
                sz2 = GetNormalizedSize(sz2.Width, sz2.Height,
                    Pref.Preferences.VideoScreen.VideoScreenSizeMultBits);
                screenZoneBounds = new Rectangle(new Point(loc.X + horShift - 1, loc.Y), sz2);
            }
            else
            {
                sz = GetNormalizedSize(sz.Width, sz.Height,
                    Pref.Preferences.VideoScreen.VideoScreenSizeMultBits);
                screenZoneBounds = new Rectangle(loc, sz);
            }
            return screenZoneBounds;
        }

        protected override CreateParams CreateParams
        {
            get
            {
                CreateParams cp = base.CreateParams;
                // No-activate keeps the overlay from taking activation away from the open menu
                // when it appears.
                cp.ExStyle |= 0x08000000;  // Turn on WS_EX_NOACTIVATE bit
                return cp;
            }
        }
        #endregion

        public static ScreenZoneForm CreateAndShow(VideoScreenMode videoScreenMode)
        {
            Thread ttt = new Thread(new ParameterizedThreadStart(ExecuteScreenZone));
            ttt.Start(videoScreenMode);
            Thread.Sleep(10);
            // Polls every 10 ms; if the worker dies before publishing, the loop ends and the
            // static's current value, normally null, is returned.
            while (ttt.IsAlive && (screenZoneForm == null))
            {
                Thread.Sleep(10);
            }
            return screenZoneForm;
        }

        private static void ExecuteScreenZone(object videoScreenModeObj)
        {
            try
            {
                ScreenZoneForm newScreenZoneForm = new ScreenZoneForm((VideoScreenMode)videoScreenModeObj);
                newScreenZoneForm.Show();
                screenZoneForm = newScreenZoneForm;
                // The worker has no Application.Run, so DoEvents pumps the overlay's messages
                // until KillScreenZone sets the flag from another thread.
                while (!(screenZoneForm.CloseRequested))
                {
                    Application.DoEvents();
                    Thread.Sleep(10);
                }
                screenZoneForm.Close();
                // Cleared so the next CreateAndShow waits for its own new form instead of
                // returning this closed one.
                screenZoneForm = null;
            }
            catch
            {

            }
        }

        public void KillScreenZone()
        {
            closeRequested = true;
            if (screenZoneThread != null)
            {
                // Blocks the caller until the worker has closed the form; nulling the thread makes
                // later calls skip the join.
                screenZoneThread.Join();
                screenZoneThread = null;
            }
        }
    }
}
