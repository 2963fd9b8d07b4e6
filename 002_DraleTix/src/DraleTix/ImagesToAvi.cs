using System;
using System.Runtime;
using System.Runtime.ExceptionServices;

namespace DraleTix
{
    public partial class ImagesToAvi : IDisposable
    {
        public static uint IdImagesToAvi = 111;

        //Internal Variables
        protected unsafe IAMTimeline* pTL;
        protected unsafe IAMTimelineObj* pTLGroupObj;
        protected unsafe IAMTimelineGroup* pTLGroup;
        protected unsafe IRenderEngine* pRender;
        protected unsafe IMediaControl* pMediaController;
        protected unsafe IMediaSeeking* pMediaSeeking;
        protected unsafe IMediaEventEx* pMediaEvent;
        protected nint theHWND;
        // This flag is set to true when the graph sent an event to indicate the task is completed
        protected bool end;
        // This flag signal is SmartRenderEngine has to be used
        protected bool useSmartRenderEngine;
        // This flag indicates that the processing is done into a synchronous way
        protected bool waitCompletion;

        ~ImagesToAvi()
        {
            Dispose(false);
        }

        private void Destroy()
        {
            ReleaseGraph();
        }

        /// <summary>
        /// With waitMode true, InitWriter writes every image before it returns.
        /// </summary>
        public unsafe ImagesToAvi(IntPtr hwndApp, bool waitMode)
        {
            // Initialize the pointers
            this.pTL = null;
            this.pTLGroupObj = null;
            this.pTLGroup = null;
            this.pRender = null;
            this.pMediaController = null;
            this.pMediaEvent = null;
            this.pMediaSeeking = null;
            this.useSmartRenderEngine = false;

            if (hwndApp == (IntPtr)0)
            {
                theHWND = 0;
            }
            else
            {
                theHWND = (nint)hwndApp.ToPointer();
            }
            waitCompletion = waitMode;
            end = false;
        }

        /// <summary>
        /// end is set only by ProcessEvent, so it stays false after the worker has finished until
        /// the events are processed.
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
