using System;
using System.Runtime;
using System.Runtime.ExceptionServices;

namespace DraleTix
{
    public partial class Compress2Avi : IDisposable
    {
        public static uint IdCompress2Avi = 112;

        //Internal Variables
        protected unsafe IBaseFilter* compressorFilter;
        protected unsafe IAMVideoCompression* pCompress;
        protected unsafe ICaptureGraphBuilder2* pCGBuilder;
        protected unsafe IGraphBuilder* pGraph;
        protected unsafe IBaseFilter* pMultiplex;
        protected unsafe IBaseFilter* pSource;
        protected unsafe IMediaControl* pMediaController;
        protected unsafe IMediaSeeking* pMediaSeeking;
        protected unsafe IMediaEventEx* pMediaEvent;
        protected nint theHWND;
        // This flag is set to true when the graph sent an event to indicate the task is completed
        protected bool end;
        // This flag indicates that the processing is done into a synchronous way
        protected bool waitCompletion;

        protected B264Parameters b624params = new B264Parameters(0);

        /// <summary>
        /// B264Parameters is a struct, so the getter returns a copy. Changing a field of the
        /// returned value leaves the stored one unchanged.
        /// </summary>
        public B264Parameters B264Params
        {
            get { return b624params; }
            set { b624params = value; }
        }

        ~Compress2Avi()
        {
            Dispose(false);
        }

        private void Destroy()
        {
            ReleaseGraph();
        }

        public unsafe Compress2Avi(IntPtr hwndApp, bool waitMode)
        {
            // Initialize the pointers
            this.compressorFilter = null;
            this.pCompress = null;
            this.pCGBuilder = null;
            this.pMultiplex = null;
            this.pGraph = null;
            this.pSource= null;
            this.pMediaController = null;
            this.pMediaEvent = null;
            this.pMediaSeeking = null;

            if (hwndApp == (IntPtr)0)
            {
                theHWND = 0;
            }
            else
            {
                theHWND = (nint)hwndApp.ToPointer();
            }
            // With waitMode true, CompressToFile runs the whole compression on the calling thread
            // before it returns.
            waitCompletion = waitMode;
            end = false;
        }

        /// <summary>
        /// end is set only inside ProcessEvent, so it stays false after the worker has finished
        /// until the events are processed.
        /// </summary>
        public unsafe bool Ended()
        {
            return end;
        }

        // Implementation of IDisposable:

        [HandleProcessCorruptedStateExceptions]
        protected virtual void Dispose(bool disposing) // disposing set to true if called from user's code, false if called by the finalizer
        {
            // Both paths only stop the worker. It is a background thread, so a leftover one does
            // not keep the process alive.
            if (disposing)
            {
                ReleaseGraph();
            }
            else
            {
                ReleaseGraph();
            }
        }
        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }
    }
}
