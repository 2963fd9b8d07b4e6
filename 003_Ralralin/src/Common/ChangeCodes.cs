namespace Ralralin
{
    // Codes passés aux listChangeHandler des listes du document (CBindingArrayList).
    // Ils reprennent les valeurs de kReasons que les listes émettent.

    /// <summary>Changements d'une liste du document auxquels le document réagit.</summary>
    public static class ListChangeReason
    {
        public const int Added = kReasons.newItem;
        public const int Modified = kReasons.itemChanged;
        public const int Cleared = kReasons.allItemsRemoved;
        public const int PostRestructure = kReasons.itemsReordered;
        public const int NumberChanged = kReasons.twoItemsExchanged;
        public const int TimeChanged = kReasons.itemValueChanged;
        public const int NameChanged = kReasons.itemRenamed;
        public const int UnitChanged = kReasons.itemParamChanged;
        public const int Removed = kReasons.itemRemoved;
        public const int Restructured = kReasons.ItemsRemoved;
    }

    /// <summary>Changements de la liste des marqueurs.</summary>
    public enum UpdateMsgCodes
    {
        MARKERS_UPDATED = kReasons.itemChanged,
        CALENDAR_CHANGED = kReasons.itemsAdded
    }

    /// <summary>Actions sur la liste des marqueurs qui obligent l'éditeur à se rafraîchir.</summary>
    public enum hctions
    {
        insert = kReasons.newItem,
        delete = kReasons.itemRemoved,
        marker_name_change = kReasons.itemChanged,
        load = kReasons.itemsAdded,
        copy = kReasons.itemInserted
    }

    /// <summary>Retour de CSagaFile.tvers().</summary>
    public static class return_val
    {
        public const Utility_classes.kError OK = Utility_classes.kError.NoError;
    }

    /// <summary>Changements de la liste des variables.</summary>
    public static class ListChangeType
    {
        public const int VAR_CHANGE = kReasons.itemChanged;
    }

    /// <summary>Changements de la liste des event times (CTimeEventArray).</summary>
    public static class BinderChange
    {
        public const int ChangeKeep = kReasons.itemChanged;
        public const int Cleared = kReasons.allItemsRemoved;
        public const int UpdateOneImage = kReasons.itemStopsChanged;
        public const int Move = kReasons.twoItemsExchanged;
        public const int Changed = kReasons.itemValueChanged;
        public const int Stops = kReasons.itemRenamed;
        public const int StopsDesc = kReasons.itemParamChanged;
        public const int UpdateImages = kReasons.videoImageChanged;
    }

    /// <summary>Changements de la liste des event times vus par les graphes.</summary>
    public enum TEsListChanges
    {
        kAppend = kReasons.newItem,
        kModified = kReasons.itemChanged,
        kRemove = kReasons.itemWillBeRemoved,
        kDeleteAll = kReasons.allItemsRemoved,
        kSwitch = kReasons.itemStopsChanged,
        kExchangeTE = kReasons.twoItemsExchanged,
        kChangeTEPos = kReasons.itemValueChanged,
        kRefresh = kReasons.itemParamChanged,
        kInserted = kReasons.itemInserted,
        kSelect = 13,
        kDuplicate = kReasons.ItemPushed
    }

    /// <summary>Changements de la liste des event times vus par l'éditeur de mesures dynamiques.</summary>
    public static class TimeEventArray
    {
        public enum TimeEventChanged
        {
            addTimeEvent = kReasons.newItem,
            removeTimeEvent = kReasons.itemRemoved,
            moveTimeEvent = kReasons.twoItemsExchanged,
            timeEventChanged = kReasons.itemValueChanged,
            clone = kReasons.itemsAdded
        }
    }

    /// <summary>Changements de la liste des mesures statiques.</summary>
    public static class CMeasureArrayUpdInfo
    {
        public enum ControlInfo
        {
            updateForm = kReasons.itemsAdded
        }
    }

    // Codes des vues vidéo (comparés à des int); 20 et plus: pas d'équivalent dans kReasons.

    public static class kStaticMeasureChgReasons
    {
        public const int Added = kReasons.newItem;
        public const int ValuesJoined = 20;
        public const int ValuesSplitted = 21;
        public const int ViewActivation = 22;
    }

    public static class kMeasureChgReasons
    {
        public const int CurveModified = kReasons.itemChanged;
        public const int TimeValueChanged = kReasons.itemValueChanged;
        public const int Removed = kReasons.itemRemoved;
        public const int CurveAdded = 23;
        public const int CurveClipped = 24;
        public const int OffsetValueChanged = 25;
        public const int ValuesReCalculated = 26;
    }

    public static class kDynMeasureChgReasons
    {
        public const int CurveModified = kMeasureChgReasons.CurveModified;
        public const int TimeValueChanged = kMeasureChgReasons.TimeValueChanged;
        public const int Removed = kMeasureChgReasons.Removed;
        public const int CurveAdded = kMeasureChgReasons.CurveAdded;
        public const int CurveClipped = kMeasureChgReasons.CurveClipped;
        public const int OffsetValueChanged = kMeasureChgReasons.OffsetValueChanged;
        public const int ValuesReCalculated = kMeasureChgReasons.ValuesReCalculated;
        public const int ValuesJoined = kStaticMeasureChgReasons.ValuesJoined;
        public const int ValuesSplitted = kStaticMeasureChgReasons.ValuesSplitted;
        public const int ViewingActivation = kStaticMeasureChgReasons.ViewActivation;
        public const int RelativeTimeValueChanged = 27;
        public const int VideoPositionChanged = 28;
    }

    public static class kBatonChgReasons
    {
        public const int Modified = kReasons.itemChanged;
        public const int ColorChanged = kReasons.itemParamChanged;
        public const int Removed = kReasons.itemRemoved;
        public const int SegmentOriginChanged = 29;
        public const int SegmentDestinationChanged = 30;
        public const int VisibilityChanged = 31;
    }
}
