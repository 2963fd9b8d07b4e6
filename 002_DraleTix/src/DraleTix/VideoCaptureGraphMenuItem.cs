/*
 * A tool strip menu item that carries the capture graph given at construction, readable through
 * VideoCaptureGraph.
 */
using System.Drawing;
using System.Windows.Forms;

namespace DraleTix
{
    /// <summary>
    /// a menu item acting on a capture graph
    /// </summary>
    public class VideoCaptureGraphMenuItem : ToolStripMenuItem
    {
        /// <summary>
        /// Set once by either constructor and never changed; no null check is made.
        /// </summary>
        private readonly VideoCaptureGraph videoCaptureGraph;

        public VideoCaptureGraphMenuItem(VideoCaptureGraph graph, string text)
            : base(text)
        {
            videoCaptureGraph = graph;
        }

        public VideoCaptureGraphMenuItem(VideoCaptureGraph graph, string text, Image image)
            : base(text, image)
        {
            videoCaptureGraph = graph;
        }

        public VideoCaptureGraph VideoCaptureGraph => videoCaptureGraph;
    }
}
