/*
 * WCF service contract through which a remote client drives the application. It covers browsing
 * test folders, opening and saving tests, reading and setting test details, and controlling
 * playback and recording. It also manages time events and measures, which are addressed by name.
 * Properties expose their accessors as operations, and two Begin/End pairs follow the asynchronous
 * pattern.
 */
using System;
using System.Runtime.Serialization;
using System.ServiceModel;

namespace Ralralin.Services
{
	/// <summary>
	/// Service de pilotage à distance de l'application
	/// </summary>
	[ServiceContract(Namespace = "http://services.example")]
	public interface ICmxService
	{
		[OperationContract]
		void SignalClientId(string clientId);

		[DataMember]
		long ServerDateAndTime
		{
			// With [OperationContract] on an accessor, each get and set becomes its own operation
			// named after the accessor method, such as get_ServerDateAndTime. A property with only
			// a getter offers no set operation.
			[OperationContract]
			get;
		}

		[DataMember]
		string DefaultFolder
		{
			[OperationContract]
			get;
			[OperationContract]
			set;
		}

		[OperationContract]
		string[] GetAllTestsPaths();

		[OperationContract]
		string[] GetTestsPaths(string folder);

		[OperationContract]
		string[] GetRootFoldersPaths();

		[OperationContract]
		string[] GetFoldersPathsIn(string folder);

		[OperationContract]
		string[] GetTestsPathsIn(string folder);

		[OperationContract]
		bool OpenTest(string testPath);

		[OperationContract]
		bool SaveTest();

		[OperationContract]
		bool SaveTestAs(string fileName);

		[OperationContract]
		string GetTestName();

		[DataMember]
		string TestName
		{
			[OperationContract]
			get;
			[OperationContract]
			set;
		}

		[DataMember]
		string FilePath
		{
			[OperationContract]
			get;
			[OperationContract]
			set;
		}

		[DataMember]
		int TestNumber
		{
			[OperationContract]
			get;
			[OperationContract]
			set;
		}

		[DataMember]
		long DateAndTime
		{
			[OperationContract]
			get;
		}

		[DataMember]
		string Comment
		{
			[OperationContract]
			get;
			[OperationContract]
			set;
		}

		[OperationContract]
		void AppendComment(string text);

		[DataMember]
		double Duration
		{
			[OperationContract]
			get;
		}

		[DataMember]
		double CaptureDuration
		{
			[OperationContract]
			get;
			[OperationContract]
			set;
		}

		[DataMember]
		double FrameRate
		{
			[OperationContract]
			get;
		}

		[DataMember]
		int VideoCount
		{
			[OperationContract]
			get;
		}

		[OperationContract]
		byte[] GetImage(int videoNum);

		[OperationContract]
		bool SetTestImage(byte[] buffer);

		[DataMember]
		double CurrentTime
		{
			[OperationContract]
			get;
			[OperationContract]
			set;
		}

		[DataMember]
		bool PlayingMode
		{
			[OperationContract]
			get;
			[OperationContract]
			set;
		}

		[DataMember]
		bool Playing
		{
			[OperationContract]
			get;
			[OperationContract]
			set;
		}

		[OperationContract]
		void ChangeSpeed(int speedChange);

		[OperationContract]
		void Backward();

		[OperationContract]
		void Forward();

		[DataMember]
		bool Recording
		{
			[OperationContract]
			get;
			[OperationContract]
			set;
		}

		/// <summary>
		/// AsyncPattern = true makes BeginRecord and EndRecord a single Record operation. WCF
		/// requires the End method to carry no [OperationContract] and to share the suffix of the
		/// Begin name, and the double it returns is the operation's result.
		/// </summary>
		[OperationContract(AsyncPattern = true)]
		IAsyncResult BeginRecord(double duration, AsyncCallback callback, object state);

		double EndRecord(IAsyncResult ar);

		[OperationContract]
		string CreateTimeEvent(double time, string name);

		/// <summary>
		/// Time events are identified by name, so renaming takes both the current name and the new
		/// one.
		/// </summary>
		[OperationContract]
		bool SetTimeEventName(string oldName, string newName);

		[OperationContract]
		string[] GetTimeEventsNames();

		[OperationContract]
		bool SuppressTimeEvent(string name);

		[OperationContract]
		void SuppressAllTimeEvents();

		[OperationContract]
		float GetTimeEventTime(string name);

		[OperationContract]
		string GetTimeEventTimeText(string name);

		[OperationContract(AsyncPattern = true)]
		IAsyncResult BeginPlaySequences(double[] begin, double[] end, float interSequenceTime, AsyncCallback endPlaySequencesCB, object state);

		/// <summary>
		/// Together with BeginPlaySequences this forms one asynchronous operation whose bool return
		/// is the result; stopping is exposed separately through StopPlaySequences.
		/// </summary>
		bool EndPlaySequences(IAsyncResult ar);

		[OperationContract]
		void StopPlaySequences();

		[OperationContract]
		bool PausePlaySequences();

		[OperationContract]
		void SkipSequence(int sens);

		[OperationContract]
		string[] GetMeasuresNames();

		[OperationContract]
		bool SuppressMeasure(string name);

		[OperationContract]
		void SuppressAllMeasures();

		[OperationContract]
		float GetMeasureTime(string name);

		[OperationContract]
		string GetMeasureTimeText(string name);

		[OperationContract]
		float GetMeasureValue(string name);

		[OperationContract]
		string GetMeasureValueText(string name);
	}
}
