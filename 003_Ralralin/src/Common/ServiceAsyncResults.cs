/*
 * Wraps main-window operations as IAsyncResult objects for the service. Each subclass starts its
 * operation in its constructor and passes a completion handler that ends in Complete. Complete
 * marks the result done, signals the wait handle and runs the caller's callback.
 */
using System;
using System.Threading;

namespace Ralralin.Services
{
    /// <summary>Opération asynchrone du service, terminée par la fenêtre principale.</summary>
    public abstract class ServiceAsyncResult : IAsyncResult
    {
        private readonly AsyncCallback callback;
        private readonly ManualResetEvent completed = new ManualResetEvent(false);

        protected ServiceAsyncResult(AsyncCallback callback, object state)
        {
            this.callback = callback;
            AsyncState = state;
        }

        public object AsyncState { get; private set; }
        public WaitHandle AsyncWaitHandle { get { return completed; } }
        /// <summary>
        /// This is reported false even when Complete runs before the constructor returns.
        /// </summary>
        public bool CompletedSynchronously { get { return false; } }
        public bool IsCompleted { get; private set; }

        protected void Complete()
        {
            // Guards against a second completion, so the callback and the signal happen at most
            // once.
            if (IsCompleted)
                return;
            IsCompleted = true;
            completed.Set();
            if (callback != null)
                callback(this);
        }
    }

    /// <summary>Enregistrement lancé par le service; Data: durée réelle enregistrée (ms).</summary>
    public class RecordAsyncResult : ServiceAsyncResult
    {
        public RecordAsyncResult(double duration, AsyncCallback callback, object state)
            : base(callback, state)
        {
            Program.startup.CaptureDuration = duration;
            Program.startup.StartRecording(OnEndRecording);
        }

        public double Data { get; private set; }

        private void OnEndRecording(long duration)
        {
            // Data is stored before Complete, so the callback and any waiter already see the
            // recorded duration.
            Data = duration;
            Complete();
        }
    }

    /// <summary>Lecture de séquences lancée par le service, si la licence le permet.</summary>
    public class PlaySequencesAsyncResult : ServiceAsyncResult
    {
        public PlaySequencesAsyncResult(double[] begin, double[] end, float interSequenceTime, AsyncCallback callback, object state)
            : base(callback, state)
        {
            // The inner IAsyncResult is ignored; its callback only completes this object.
            LicencedCallsWrapper.LCWrapperCalls.BeginPlaySequences(begin, end, interSequenceTime, ar => Complete());
        }
    }
}
