/*
 * Event payload carrying an elapsed time, read-only after construction, and optionally a recording
 * stage.
 */
using System;


namespace Ralralin
{
    public class ProgressChangedEventArg : EventArgs
    {
        private TimeSpan _elapsedTime;
        public RecordingStages RecordingStage;

        /// <summary>
        /// RecordingStage keeps its enum default when this constructor is used.
        /// </summary>
        public ProgressChangedEventArg(TimeSpan ellapsedTime)
        {
            _elapsedTime = ellapsedTime;
        }

        public ProgressChangedEventArg(TimeSpan ellapsedTime, RecordingStages recordingStage)
        {
            _elapsedTime = ellapsedTime;
            RecordingStage = recordingStage;
        }

        public TimeSpan ElapsedTime
        {
            get{ return _elapsedTime; }
        }
    }
}
