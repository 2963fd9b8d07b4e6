using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.ServiceModel;
using System.ServiceModel.Channels;
using System.ServiceModel.Description;
using System.ServiceModel.Dispatcher;
using IO = System.IO;
using Ralralin.Time_Events;
using Ralralin.Measure;
using static Ralralin.Program;

namespace Ralralin.Services
{
    ///<summary>
    /// CmxService is intended to manage a document opened within the camera module
    ///</summary>
    public class CmxService : ICmxService, IChannelInitializer, IContractBehavior
    {
        #region Delegate
        public delegate void CmxEventDelegate(object sender, CmxEventArgs args);
        #endregion

        #region Events
        /// <summary>
        /// Static, so every CmxService instance raises the same event. A subscriber receives
        /// channel and client-id messages from all connections without holding a reference to any
        /// instance.
        /// </summary>
        public static event CmxEventDelegate OnCmxServiceEvent;
        #endregion

        #region Private methods
        /// <summary>
        /// Being private, instances can only be created from inside this class.
        /// </summary>
        private CmxService() : base()
        {
        }

        /// <summary>
        /// Signals the client id.
        /// </summary>
        /// <param name="clientId">The client id.</param>
        public void SignalClientId(string clientId)
        {
            // The "ID:" prefix sets client-id messages apart from the plain "Channel Opened" and
            // "Channel Closed" texts. For example, clientId "cam2" is raised as "ID:cam2".
            if (OnCmxServiceEvent != null)
                OnCmxServiceEvent(this, new CmxEventArgs("ID:" + clientId));
        }
        #endregion

        #region Services
        /// <summary>
        /// Gets the server date and time.
        /// </summary>
        /// <value>The server date and time.</value>
        public long ServerDateAndTime
        {
            get
            {
                // ToFileTime gives 100-nanosecond intervals since 1601-01-01 UTC. The local time
                // is converted to UTC first, so clients in other time zones can convert it back
                // themselves.
                return DateTime.Now.ToFileTime();
            }
        }

        /// <summary>
        /// Gets or sets the default folder.
        /// </summary>
        /// <value>The default folder.</value>
        public string DefaultFolder
        {
            get
            {
                // A missing default folder is returned as an empty string, so clients never
                // receive null here.
                if (startup.DefaultFolderPath == null)
                    return "";
                return startup.DefaultFolderPath;
                
            }
            set
            {
                startup.DefaultFolderPath = value;
            }
        }

        /// <summary>
        /// Gets the tests paths.
        /// </summary>
        /// <returns>List of pathnames or empty array</returns>
        public string[] GetAllTestsPaths()
        {
            return startup.GetAllTestPaths();
        }

        /// <summary>
        /// Gets the tests paths from provided folder.
        /// </summary>
        /// <param name="folder">The folder.</param>
        /// <returns>List of pathnames or empty array</returns>
        public string[] GetTestsPaths(string folder)
        {
            return startup.GetTestPaths(folder);
        }

        /// <summary>
        /// Gets the root folders paths.
        /// </summary>
        /// <returns>List of pathnames or empty array</returns>
        public string[] GetRootFoldersPaths()
        {
            return startup.GetRootFoldersPaths();
        }

        /// <summary>
        /// Gets the folders paths in.
        /// </summary>
        /// <param name="folder">The folder.</param>
        /// <returns>List of pathnames or empty array</returns>
        public string[] GetFoldersPathsIn(string folder)
        {
            return startup.GetFoldersPathsIn(folder);
        }

        /// <summary>
        /// Gets the tests paths in.
        /// </summary>
        /// <param name="folder">The folder.</param>
        /// <returns>List of pathnames or empty array</returns>
        public string[] GetTestsPathsIn(string folder)
        {
            return startup.GetTestsPathsIn(folder);
        }

        /// <summary>
        /// Opens the test.
        /// </summary>
        /// <param name="testPath">The test path.</param>
        /// <returns>True on success</returns>
        public bool OpenTest(string testPath)
        {
            return startup.DoOpenDocument(testPath, true);
        }

        /// <summary>
        /// Saves the test.
        /// </summary>
        /// <returns>True on success</returns>
        public bool SaveTest()
        {
            try
            {
                // Exceptions from saving are turned into false so the remote caller only sees a
                // boolean.
                return startup.Save(true);
            }
            catch
            {
                return false;
            }
        }

        /// <summary>
        /// Saves the test as.
        /// </summary>
        /// <param name="fileName">Name of the file.</param>
        /// <returns>True on success</returns>
        public bool SaveTestAs(string fileName)
        {
            try
            {
                Ralralin.CDocument currentDocument = startup.CurrentDocument;
                // Save-as is refused unless video files exist and the document was either newly
                // recorded or only imported. Every other document state returns false before any
                // path is built.
                if (!currentDocument.VideoFilesPresent || (!currentDocument.NewDocRecorded && !currentDocument.VideoImportedOnly))
                {
                    return false;
                }
                // A null name lets the document build its standard test path under the default
                // folder.
                if (fileName == null)
                {
                    fileName = startup.CurrentDocument.GetStandardTestFilePath(startup.DefaultFolderPath, true);
                }
                else
                {
                    // GetDirectoryName returns an empty string for a bare name like "run".
                    // Directory.Exists is false for that, so such names also fall back to the
                    // default folder.
                    string dirName = IO.Path.GetDirectoryName(fileName);
                    if ((dirName == null) || (!IO.Directory.Exists(dirName)))
                    {
                        dirName = startup.DefaultFolderPath;
                    }
                    // Any extension the caller gave is replaced by ".cmx". For example,
                    // "D:\tests\run.avi" becomes "D:\tests\run.cmx". If "D:\tests" does not exist,
                    // the result is the default folder plus "run.cmx".
                    fileName = dirName + IO.Path.DirectorySeparatorChar + IO.Path.GetFileNameWithoutExtension(fileName) + ".cmx";
                }
                return startup.DoSaveAs(fileName);
            }
            catch
            {
                // Any exception, including one from a missing current document, is reported to the
                // client as a failed save rather than a fault.
                return false;
            }
        }

        /// <summary>
        /// Gets the name of the test.
        /// </summary>
        /// <returns>The name of the test or empty if no test opened.</returns>
        public string GetTestName()
        {
            Ralralin.CDocument doc = startup.CurrentDocument;
            if (doc != null)
                return doc.Name;
            return "";
        }

        /// <summary>
        /// Gets or sets the name of the test.
        /// </summary>
        /// <value>The name of the test.</value>
        public string TestName
        {
            get
            {
                Ralralin.CDocument doc = startup.CurrentDocument;
                if (doc != null)
                    return doc.Name;
                return "";
            }
            set
            {
                startup.TestName = value;
            }
        }

        /// <summary>
        /// Gets or sets the file path.
        /// </summary>
        /// <value>The file path.</value>
        public string FilePath
        {
            get
            {
                Ralralin.CDocument doc = startup.CurrentDocument;
                if (doc != null)
                    return doc.FileName;
                return "";
            }
            set
            {
                Ralralin.CDocument doc = startup.CurrentDocument;
                if (doc != null)
                    doc.FileName = value;
            }
        }

        /// <summary>
        /// Gets or sets the test number.
        /// </summary>
        /// <value>The test number.</value>
        public int TestNumber
        {
            get
            {
                Ralralin.CDocument doc = startup.CurrentDocument;
                if (doc != null)
                    return doc.TestNumber;
                // -1 means that no document is open.
                return -1;
            }
            set
            {
                startup.TestNumber = value;
            }
        }

        /// <summary>
        /// Gets the Date and time of the recording of the test.
        /// </summary>
        /// <value>The date and time.</value>
        public long DateAndTime
        {
            get
            {
                // This needs an open document and uses the same file-time encoding as
                // ServerDateAndTime, so both values can be compared directly.
                return startup.CurrentDocument.DateTimeOfRecording.ToFileTime();
            }
        }

        /// <summary>
        /// Gets or sets the comment.
        /// </summary>
        /// <value>The comment.</value>
        public string Comment
        {
            get
            {
                return startup.Comment;
            }
            set
            {       
                startup.Comment = value;
            }
        }

        /// <summary>
        /// Appends the specified text to the comment.
        /// </summary>
        /// <param name="text">The text to add to the existing comment</param>
        public void AppendComment(string text)
        {
            // If the current comment is null, C# string concatenation treats it as empty, and the
            // result is just the appended text.
            startup.Comment += text;
        }

        /// <summary>
        /// Gets the duration.
        /// </summary>
        /// <value>The duration in seconds</value>
        public double Duration
        {
            get
            {
                Ralralin.CDocument doc = startup.CurrentDocument;
                // The document keeps its duration in milliseconds while this property reports
                // seconds. For example, 2500 ms is returned as 2.5.
                if (doc != null)
                    return doc.Duration / 1000.0;
                // With no document open, the duration is 0.0 rather than an error.
                return 0.0;
            }
        }

        /// <summary>
        /// Gets the frame rate (Hz) of acquisition.
        /// </summary>
        /// <value>The frame rate.</value>
        public double FrameRate
        {
            get
            {
                return startup.FrameRate;
            }
        }

        /// <summary>
        /// Gets the video count that compound the test.
        /// </summary>
        /// <value>The video count.</value>
        public int VideoCount
        {
            get
            {
                return startup.VideoPanelsCount;
            }
        }

        /// <summary>
        /// Gets the bytes stream of the image video at the current time.
        /// </summary>
        /// <returns>The stream of bytes built with a Jpg image at the current time.</returns>
        public byte[] GetImage(int videoNum)
        {
            try
            {
                // Clients number videos from 1; the application indexes panels from 0. For
                // example, videoNum 1 asks for panel 0.
                Image img = startup.GetCurrentImage(videoNum - 1);
                IO.MemoryStream ms = new IO.MemoryStream();
                // The image is encoded as JPEG into memory. Both the image and the stream are
                // disposed before returning, so only the byte array leaves this method.
                img.Save(ms, ImageFormat.Jpeg);
                img.Dispose();
                byte[] result = ms.ToArray();
                ms.Dispose();
                return result;
            }
            catch
            {
                // Any failure, such as a bad video number or no image, is reported as null rather
                // than an empty array.
                return null;
            }
        }

        /// <summary>
        /// Sets a drawing defined by a stream of bytes in jpg format. client software have to assure the resulting image has the good size.
        /// </summary>
        /// <param name="buffer">The buffer.</param>
        /// <returns>True on success, otherwise false</returns>
        public bool SetTestImage(byte[] buffer)
        {
            try
            {
                // The stream is left open because Image.FromStream needs its source stream for the
                // whole life of the image. The size of the image is not checked here.
                IO.MemoryStream ms = new IO.MemoryStream(buffer);
                startup.Photo = Image.FromStream(ms);
                return true;
            }
            catch
            {
                // Data that cannot be decoded, and a null buffer, both give false.
                return false;
            }
        }

        /// <summary>
        /// Gets or sets the current time.
        /// </summary>
        /// <value>The current time in milliseconds.</value>
        public double CurrentTime
        {
            get
            {
                if (startup.CurrentDocument != null)
                    return startup.CurrentTime;
                // -1.0 means that no document is open. Valid times are never negative, so the two
                // cannot be confused.
                return -1.0;
            }
            set
            {
                startup.SetCurrentTime(value);
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether [playing mode].
        /// </summary>
        /// <value><c>true</c> if [playing mode]; otherwise, <c>false</c>.</value>
        public bool PlayingMode
        {
            get
            {
                return startup.PlayingMode;
            }
            set
            {
                // The appearance is only switched when the mode actually changes, so repeated
                // requests for the current mode do nothing.
                if (startup.PlayingMode != value)
                    startup.SetPlayModeAppearence(value, false, true);
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether [playing].
        /// </summary>
        /// <value><c>true</c> if [playing]; otherwise, <c>false</c>.</value>
        public bool Playing
        {
            get
            {
                return startup.Playing;
            }
            set
            {
                // Play and pause requests are ignored outside playing mode. Inside it, PlayVideo
                // or PauseVideo is only called when the state has to change.
                if (startup.PlayingMode)
                {
                    if (value)
                    {
                        if (!startup.Playing)
                            startup.PlayVideo();
                    }
                    else
                    {
                        if (startup.Playing)
                            startup.PauseVideo();
                    }
                }
            }
        }

        /// <summary>
        /// Changes the speed.
        /// </summary>
        /// <param name="speedParam">The speed parameter: negative means reduce the speed, positive will increase it, 0 will reset the speed to its nominal rate</param>
        public void ChangeSpeed(int speedParam)
        {
            // Only the sign of speedParam matters: each call steps the speed once, whatever the
            // magnitude. Outside playing mode the call does nothing.
            if (startup.PlayingMode)
            {
                if (speedParam < 0)
                    startup.DecreaseSpeed();
                else if (speedParam > 0)
                    startup.IncreaseSpeed();
                else
                    startup.NormalSpeed();
            }
        }

        /// <summary>
        /// Backwards the video.
        /// </summary>
        public void Backward()
        {
            // Stepping only works in playing mode; other calls are ignored silently.
            if (startup.PlayingMode)
                startup.Backward();
        }

        /// <summary>
        /// Forwards the video.
        /// </summary>
        public void Forward()
        {
            if (startup.PlayingMode)
                startup.Forward();
        }

        /// <summary>
        /// Gets or sets the duration of video capture.
        /// </summary>
        /// <value>The duration of video.</value>
        public double CaptureDuration
        {
            get
            {
                return startup.CaptureDuration;
            }
            set
            {
                startup.CaptureDuration = value;
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether recording is in progress.
        /// </summary>
        /// <value><c>true</c> if recording; otherwise, <c>false</c>.</value>
        public bool Recording
        {
            get
            {
                return startup.RecordingInProgress;
            }
            set
            {
                // Recording can only be started or stopped outside playing mode; otherwise the
                // value is dropped without notice.
                if (!startup.PlayingMode)
                    startup.RecordingInProgress = value;
            }
        }

        /// <summary>
        /// Begins the asynchronous record.
        /// </summary>
        /// <param name="duration">The required duration of capture.</param>
        /// <param name="callback">The callback.</param>
        /// <param name="state">The state.</param>
        /// <returns>The interface object to wait for the end of operation</returns>
        public IAsyncResult BeginRecord(double duration, AsyncCallback callback, object state)
        {
            // All of the recording work is handled by RecordAsyncResult; this method only creates
            // it with the requested duration.
            return new RecordAsyncResult(duration, callback, state);
        }

        /// <summary>
        /// Ends the asynchronous record.
        /// </summary>
        /// <param name="ar">The ar.</param>
        /// <returns>The real duration of the capture</returns>
        public double EndRecord(IAsyncResult ar)
        {
            try
            {
                // An IAsyncResult of another type turns into null through "as". The exception that
                // follows is caught and 0.0 is returned.
                return (ar as RecordAsyncResult).Data;
            }
            catch
            {
                return 0.0;
            }
        }

        /// <summary>
        /// Creates the time event at this time and with this name.
        /// </summary>
        /// <param name="time">The time in milliseconds. If &lt;0, the time event will be created at the current time.</param>
        /// <param name="name">The name. If null or empty, a default name will be built.</param>
        /// <returns>The name of the created time event, otherwise null</returns>
        public string CreateTimeEvent(double time, string name)
        {
            TimeEvent te = null;
            try
            {
                // A negative time means "now". In that case the name argument is not used, and the
                // event only comes from playing mode or a recording in progress.
                if (time < 0)
                {
                    if (startup.PlayingMode == true)
                        te = startup.AddTimeEvent();
                    else if (startup.RecordingInProgress)
                        te = startup.AddTimeEventRT();
                }
                else
                {
                    // num is one more than the current count. For example, with 3 events, a
                    // default name is "TE4" and the second label is "Ev3".
                    int num = startup.CurrentDocument.itsTimeEventArray.Count + 1;
                    if ((name == null) || (name.Length == 0))
                    {
                        name = "TE" + num;
                    }

                    // The time is narrowed to float, so very large millisecond values lose
                    // precision.
                    te = new TimeEvent(name, "Ev" + (num - 1), (float)time, startup.NbVideo);
                    startup.CurrentDocument.itsTimeEventArray.Add(te);
                    // The array is reordered after every insertion. Its order then does not depend
                    // on the order in which events were created.
                    startup.CurrentDocument.itsTimeEventArray.ReorderTimeEvent();
                    // Only this branch marks the document as changed here; for the current-time
                    // branch that is left to the AddTimeEvent methods.
                    startup.SetChanged(true);
                }

                if (te != null)
                    return te.Name;
            }
            catch { }
            return null;
        }

        /// <summary>
        /// Sets the name of the time event to another one.
        /// </summary>
        /// <param name="oldName">The old name.</param>
        /// <param name="newName">The new name.</param>
        /// <returns>True if succeeded</returns>
        public bool SetTimeEventName(string oldName, string newName)
        {
            try
            {
                CTimeEventArray teArray = startup.CurrentDocument.itsTimeEventArray;
                // The name is looked up first and then renamed by index. Any failure along the
                // way, such as an unknown name, is caught and reported as false.
                int index = teArray.IndexOf(teArray.FindByName(oldName));
                teArray.SetName(index, newName);
                return true;
            }
            catch
            {
                return false;
            }
        }

        /// <summary>
        /// Suppresses the time event.
        /// </summary>
        /// <param name="name">The name.</param>
        /// <returns>True if succeeded</returns>
        public bool SuppressTimeEvent(string name)
        {
            // Only the first match returned by FindByName is removed. The document needs to be
            // open, because nothing here catches a missing one.
            TimeEvent te = startup.CurrentDocument.itsTimeEventArray.FindByName(name);
            if (te != null)
            {
                startup.CurrentDocument.itsTimeEventArray.Remove(te);
                return true;
            }
            return false;
        }

        /// <summary>
        /// Suppresses all time events.
        /// </summary>
        public void SuppressAllTimeEvents()
        {
            startup.CurrentDocument.itsTimeEventArray.Clear();
        }

        /// <summary>
        /// Gets the time events names.
        /// </summary>
        /// <returns>A list of names of time events</returns>
        public string[] GetTimeEventsNames()
        {
            return startup.CurrentDocument.itsTimeEventArray.GetNamesList();
        }

        /// <summary>
        /// Gets the time event time.
        /// </summary>
        /// <param name="name">The name.</param>
        /// <returns>The time (in milliseconds) or -1 if time event is unknown</returns>
        public float GetTimeEventTime(string name)
        {
            TimeEvent te = startup.CurrentDocument.itsTimeEventArray.FindByName(name);
            if (te != null)
                return te.Time;
            // -1 means an unknown name. A real event time is never negative, since negative times
            // are replaced by the current time when events are created.
            return -1;
        }

        /// <summary>
        /// Gets the text representing the TE time.
        /// </summary>
        /// <param name="name">The name.</param>
        /// <returns>The text or null if te is unknown</returns>
        public string GetTimeEventTimeText(string name)
        {
            TimeEvent te = startup.CurrentDocument.itsTimeEventArray.FindByName(name);
            if (te != null)
                return te.TimeString;
            return null;
        }

        /// <summary>
        /// Begins the play sequences.
        /// </summary>
        /// <param name="begin">The begin array.</param>
        /// <param name="end">The end array.</param>
        /// <param name="interSequenceTime">The inter sequence time.</param>
        /// <param name="serviceCompleteCallback">The service complete callback.</param>
        /// <param name="state">The state.</param>
        public IAsyncResult BeginPlaySequences(double[] begin, double[] end, float interSequenceTime, AsyncCallback serviceCompleteCallback, object state)
        {
            // The sequence playback is handled by PlaySequencesAsyncResult; begin and end are
            // passed on as given, without checks here.
            return new PlaySequencesAsyncResult(begin, end, interSequenceTime, serviceCompleteCallback, state);
        }

        /// <summary>
        /// Ends the play sequences.
        /// </summary>
        /// <param name="ar">The ar.</param>
        public bool EndPlaySequences(IAsyncResult ar)
        {
            try
            {
                return true;
            }
            catch
            {
                return false;
            }
        }

        /// <summary>
        /// Stops the current play sequences.
        /// </summary>
        public void StopPlaySequences()
        {
            startup.EndPlaySequences();
        }
        
        /// <summary>
        /// Pauses the current play sequences.
        /// </summary>
        public bool PausePlaySequences()
        {
            return startup.PausePlaySequences();
        }
        
        /// <summary>
        /// Skips the current sequence (or pause if play sequences mode idle).
        /// </summary>
        /// <param name="sens">Skip direction.</param>
        public void SkipSequence(int sens)
        {
            // sens is passed through unchanged; what its sign means is decided by the callee.
            startup.SkipSequence(sens);
        }

        /// <summary>
        /// Suppresses the measure.
        /// </summary>
        /// <param name="name">The name.</param>
        /// <returns>True if measure has been removed</returns>
        public bool SuppressMeasure(string name)
        {
            StaticMeasure measure = startup.CurrentDocument.itsMeasures.FindByName(name);
            if (measure != null)
            {
                startup.CurrentDocument.itsMeasures.Remove(measure);
                return true;
            }
            return false;
        }

        /// <summary>
        /// Suppresses all measures.
        /// </summary>
        public void SuppressAllMeasures()
        {
            startup.CurrentDocument.itsMeasures.Clear();
        }

        /// <summary>
        /// Gets the measures names.
        /// </summary>
        /// <returns>List of name of measures</returns>
        public string[] GetMeasuresNames()
        {
            return startup.CurrentDocument.itsMeasures.GetNamesList();
        }

        /// <summary>
        /// Gets the time of a measure.
        /// </summary>
        /// <param name="name">The name.</param>
        /// <returns>The time of the measure in milliseconds or -1 if the measure is unknown</returns>
        public float GetMeasureTime(string name)
        {
            StaticMeasure measure = startup.CurrentDocument.itsMeasures.FindByName(name);
            if (measure != null)
                return measure.Time;
            // -1 here means only that the measure is unknown, which is not the case for
            // GetMeasureValue.
            return -1;
        }

        /// <summary>
        /// Gets the Time string of the measure (format hh:mm:ss)
        /// </summary>
        /// <param name="name">The name.</param>
        /// <returns>The time frame of the measure or null</returns>
        public string GetMeasureTimeText(string name)
        {
            StaticMeasure measure = startup.CurrentDocument.itsMeasures.FindByName(name);
            if (measure != null)
                return measure.TimeString;
            return null;
        }

        /// <summary>
        /// Gets the value of a measure.
        /// </summary>
        /// <param name="name">The name.</param>
        /// <returns>The value of the measure or -1 if the measure is unknown</returns>
        public float GetMeasureValue(string name)
        {
            StaticMeasure measure = startup.CurrentDocument.itsMeasures.FindByName(name);
            if (measure != null)
                return measure.Measure;
            // -1 is also a possible measure value, so callers should confirm the name with
            // GetMeasuresNames first.
            return -1;
        }

        /// <summary>
        /// Gets the value and unit of the measure.
        /// </summary>
        /// <param name="name">The name.</param>
        /// <returns>The text result concatenating value of measure and its unit or null</returns>
        public string GetMeasureValueText(string name)
        {
            StaticMeasure measure = startup.CurrentDocument.itsMeasures.FindByName(name);
            // The value text and the unit are joined with one space. For example, "12.5" and "mm"
            // give "12.5 mm".
            if (measure != null)
                return(measure.MeasureText + " " + measure.Unit);
            return null;
        }

        #endregion

        #region IChannelIntializer members

        /// <summary>
        /// Initializes the specified channel.
        /// </summary>
        /// <param name="channel">The channel.</param>
        public void Initialize(IClientChannel channel)
        {
            // Only Opened and Closed are hooked. The handlers pass the channel itself as sender,
            // so subscribers can tell one client connection from another.
            channel.Opened += new EventHandler(Opened);
            channel.Closed += new EventHandler(Closed);
        }
        
        private void Opened(object sender, EventArgs e)
        {
            // The event is static and may lose its last subscriber between the check and the call;
            // the check only skips raising when nobody is listening.
            if (OnCmxServiceEvent != null)
                OnCmxServiceEvent(sender, new CmxEventArgs("Channel Opened"));
        }

        private void Closed(object sender, EventArgs e)
        {
            if (OnCmxServiceEvent != null)
                OnCmxServiceEvent(sender, new CmxEventArgs("Channel Closed"));
        }

        #endregion

        #region IContractBehavior members

        /// <summary>
        /// Adds the binding parameters.
        /// </summary>
        /// <param name="contractDescription">The <see cref="T:System.ServiceModel.Description.ContractDescription"/> to be affected by this behavior.</param>
        /// <param name="endpoint">The <see cref="T:System.ServiceModel.Description.ServiceEndpoint"/> to be affected by this behavior.</param>
        /// <param name="bindingParameters">An <see cref="T:System.ServiceModel.Channels.BindingParameterCollection"/> containing the binding parameters to be passed to the channel binding elements that support them.</param>
        public void AddBindingParameters(ContractDescription contractDescription, ServiceEndpoint endpoint, BindingParameterCollection bindingParameters)
        {
        }

        /// <summary>
        /// Applies the client behavior.
        /// </summary>
        /// <param name="contractDescription">The contract description to be modified.</param>
        /// <param name="endpoint">The endpoint that exposes the contract.</param>
        /// <param name="clientRuntime">The client runtime to be customized.</param>
        public void ApplyClientBehavior(ContractDescription contractDescription, ServiceEndpoint endpoint, ClientRuntime clientRuntime)
        {
        }

        /// <summary>
        /// Applies the dispatch behavior.
        /// </summary>
        /// <param name="contractDescription">The contract description.</param>
        /// <param name="endpoint">The endpoint.</param>
        /// <param name="dispatchRuntime">The dispatch runtime.</param>
        public void ApplyDispatchBehavior(ContractDescription contractDescription, ServiceEndpoint endpoint, DispatchRuntime dispatchRuntime)
        {
            // Registering this object as a channel initializer makes the dispatcher call
            // Initialize for each incoming client channel. Without it, the Opened and Closed
            // notifications would never be raised.
            dispatchRuntime.ChannelDispatcher.ChannelInitializers.Add(this);
        }

        /// <summary>
        /// Validates the specified contract description.
        /// </summary>
        /// <param name="contractDescription">The SC.</param>
        /// <param name="endpoint">The SE.</param>
        public void Validate(ContractDescription contractDescription, ServiceEndpoint endpoint)
        {
        }

        #endregion
    }
}
