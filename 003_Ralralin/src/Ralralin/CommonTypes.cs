namespace Ralralin
{
	/// <summary>
	/// Catégories des messages
	/// </summary>
	public enum CategoryMess
	{
		/// <summary>
		/// Error is 0, so an unset CategoryMess reads as Error.
		/// </summary>
		Error,
		Warning,
		Info,
		PVG,
		Separator
	}

	/// <summary>
	/// Notification d'un changement dans le document
	/// </summary>
	public delegate void docChangeDlg(kDocChgReasons reason, object obj);

	/// <summary>
	/// Raisons de changement du document
	/// </summary>
	public enum kDocChgReasons
	{
		/// <summary>
		/// Numbering starts at 1, so 0 is never a reason. The others count up by one: NewCurrentIm
		/// is 2 and CameraModelsChanged is 30.
		/// </summary>
		NewCurrentTime = 1,
		NewCurrentIm,
		EnterStopAnimation,
		NewCurrentSearchIm,
		AnimBackward,
		AnimForward,
		NewVideoTime,
		ChannelTabChanged,
		NewDataCollected,
		NewPhoto,
		QTOffsetChanged,
		FPChanged,
		AllDataChanged,
		PDChanged,
		PDImagChanged,
		NewTempVideoRecorded,
		NameChanged,
		TestNumberChanged,
		BlueChannelsChanged,
		NewVideoSyncOffset,
		VideoFilesTempWillMove,
		VideoFilesSaved,
		Marker2DRenamed,
		Marker2DRenamedOnSeq,
		Marker3DRenamed,
		Marker3DRenamedOnSeq,
		Sequence3DComputed,
		Image2DChangedOnAllCameras,
		Image3DChanged,
		CameraModelsChanged
	}

	/// <summary>
	/// Raisons de changement d'une liste
	/// </summary>
	public struct kReasons
	{
		/// <summary>
		/// These are the int reasons passed to listChangeHandler. 13 is not used, so listEmpty is
		/// 14 and the last value is 19.
		/// </summary>
		public const int newItem = 1;
		public const int itemChanged = 2;
		public const int itemWillBeRemoved = 3;
		public const int allItemsRemoved = 4;
		public const int itemStopsChanged = 5;
		public const int itemsReordered = 6;
		public const int twoItemsExchanged = 7;
		public const int itemValueChanged = 8;
		public const int itemRenamed = 9;
		public const int itemParamChanged = 10;
		public const int itemInserted = 11;
		public const int itemRemoved = 12;
		public const int listEmpty = 14;
		public const int itemsAdded = 15;
		public const int ItemPushed = 16;
		public const int videoImageChanged = 17;
		public const int allItemsWillBeRemoved = 18;
		public const int ItemsRemoved = 19;
	}

	/// <summary>
	/// Sons joués par l'application
	/// </summary>
	public enum kSound
	{
		OK,
		Error,
		Warning,
		AttentionPlease,
		Add,
		Cut,
		Clear,
		Completed,
		Completed2,
		Success,
		Infobulle,
		PrintFinished,
		Discovered
	}

	/// <summary>
	/// Notification d'un changement dans une liste
	/// </summary>
	public delegate void listChangeHandler(int reason, object obj);
}
