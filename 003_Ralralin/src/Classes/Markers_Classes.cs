/*
 * Defines a named, colored marker and the ordered list that holds the markers of a document. A
 * Marker keeps its number, name, short name, visibility, color, radius and flags, and can copy
 * itself, compare with another and write or read itself through a binary stream. CMarkers builds
 * on CBindingArrayList and finds, adds, trims, renames and recolors markers by 0-based position,
 * by 1-based position or by the Number field. Most methods that change several markers or a color
 * raise listChange with MARKERS_UPDATED once the change is done. Whole lists are saved as an Int32
 * count followed by each marker's own record.
 */
namespace Ralralin.DocClasses.Markers_Classes
{
    using System;
    using System.Drawing;
    using System.IO;
    using Ralralin.Pref;
    using Ralralin.Utility_classes;

    /// <summary>
    /// A marker's display settings start from the B3DView preferences and can then be changed one
    /// by one; Index is -1 until a position is assigned.
    /// </summary>
    public class Marker
    {
        public const string MARKER_CHAR_NAME = "Arial";   // font of the marker names drawn on the video
        #region Constructors

        /// <summary>
        /// Takes its name from Utilities.GetString with an empty key, so ShortName is derived from
        /// whatever text that returns.
        /// </summary>
        public Marker()
        {
            this.indexIn3DView = -1;
            Visible = true;
            Color = Preferences.B3DView.MarkerColor;
            Radius = Preferences.B3DView.MarkerSize;
            Interpolable = true;
            Name = Utilities.GetString(CategoryMess.Info, "");
            ShortName = this.BuildShortName();
        }

        /// <summary>
        /// Interpolable is not set here and keeps its field default of true. The string.Copy call
        /// means nom must not be null.
        /// </summary>
        public Marker(short num, string nom)
        {
            this.indexIn3DView = -1;
            Visible = true;
            Color = Preferences.B3DView.MarkerColor;
            Radius = Preferences.B3DView.MarkerSize;
            this.numMarkerRef = num;
            this.nameMarkerRef = string.Copy(nom);
            ShortName = this.BuildShortName();
        }

        /// <summary>
        /// Takes every field from the given marker, including Changed and Index, so the new marker
        /// stands in fully for the source. The preference defaults set first are overwritten by the
        /// source values.
        /// </summary>
        public Marker(Marker marker)
        {
            this.indexIn3DView = -1;
            Visible = true;
            Color = Preferences.B3DView.MarkerColor;
            Radius = Preferences.B3DView.MarkerSize;
            this.numMarkerRef = marker.numMarkerRef;
            this.nameMarkerRef = string.Copy(marker.nameMarkerRef);
            ShortName = string.Copy(marker.ShortName);
            Visible = marker.Visible;
            Color = marker.Color;
            Radius = marker.radiusMarkerRef;
            Changed = marker.Changed;
            this.indexIn3DView = marker.indexIn3DView;
            RaysVisible = marker.RaysVisible;
            Interpolable = marker.Interpolable;
        }

        /// <summary>
        /// Only differs from the default constructor by the Index it stores, which replaces the -1
        /// set just above.
        /// </summary>
        public Marker(int index)
        {
            this.indexIn3DView = -1;
            Visible = true;
            Color = Preferences.B3DView.MarkerColor;
            Radius = Preferences.B3DView.MarkerSize;
            this.indexIn3DView = index;
            Name = Utilities.GetString(CategoryMess.Info, "");
            ShortName = this.BuildShortName();
        }

        #endregion

        #region Public Methods

        public virtual Marker Copy()
        {
            return new Marker(this);
        }

        /// <summary>
        /// Names of up to four characters are kept whole. Longer names keep their first two and
        /// last two characters, for example "Mk_12" becomes "Mk12" and "ElbowL" becomes "ElwL".
        /// </summary>
        private string BuildShortName()
        {
            if (Name.Length <= 4)
            {
                return string.Copy(Name);
            }
            else
            {
                return Name.Substring(0, 2) + Name.Substring(Name.Length - 2, 2);
            }
        }

        /// <summary>
        /// Overwrites every field of this marker, Number and Index included, with the values of
        /// srcMarker. Restorefrom, ResolveShortNamesWith and the undo commands rely on this to put
        /// a marker back into a saved state while keeping the same object in the list.
        /// </summary>
        public void Copy(Marker srcMarker)
        {
            this.numMarkerRef = srcMarker.Number;
            this.nameMarkerRef = string.Copy(srcMarker.Name);
            this.shortNameMarkerRef = string.Copy(srcMarker.ShortName);
            Visible = srcMarker.Visible;
            Color = srcMarker.Color;
            this.radiusMarkerRef = srcMarker.Radius;
            Changed = srcMarker.Changed;
            this.indexIn3DView = srcMarker.indexIn3DView;
            this.raysVisible = srcMarker.raysVisible;
            this.Interpolable = srcMarker.Interpolable;
        }

        /// <summary>
        /// Two markers match only when both the name and the number agree. This is a separate
        /// overload and is not used by Equals(object) or by hash-based collections.
        /// </summary>
        public bool Equals(Marker mrk)
        {
            return (mrk.nameMarkerRef.Equals(this.nameMarkerRef) && mrk.numMarkerRef == this.numMarkerRef);
        }

        #endregion Public Methods

        #region Public Override Methods

        public override string ToString()
        {
            return this.nameMarkerRef;
        }

        #endregion Public Override Methods

        #region Public Static Methods

        public static string GetNameProperty()
        {
            return "Name";
        }

        #endregion

        #region Public Accessors (get & set methods)

        public string Name
        {
            get
            {
                return this.nameMarkerRef;
            }

            set
            {
                this.nameMarkerRef = value;
            }
        }

        public string ShortName
        {
            get
            {
                return this.shortNameMarkerRef;
            }

            set
            {
                this.shortNameMarkerRef = value;
            }
        }

        public short Number
        {
            get
            {
                return this.numMarkerRef;
            }

            set
            {
                this.numMarkerRef = value;
            }
        }

        public int Index
        {
            get
            {
                return this.indexIn3DView;
            }

            set
            {
                this.indexIn3DView = value;
            }
        }

        public bool Visible
        {
            get
            {
                return this.visibleMarkerRef;
            }

            set
            {
                this.visibleMarkerRef = value;
            }
        }

        public Color Color
        {
            get
            {
                return this.colorMarkerRef;
            }

            set
            {
                this.colorMarkerRef = value;
            }
        }

        public float Radius
        {
            get
            {
                return this.radiusMarkerRef;
            }
            set
            {

                this.radiusMarkerRef = value;
            }
        }

        public bool Changed
        {
            get
            {
                return changed;
            }
            set
            {
                this.changed = value;
            }
        }

        public bool RaysVisible
        {
            get
            {
                return this.raysVisible;
            }
            set
            {
                this.raysVisible = value;
            }
        }

        public bool Interpolable
        {
            get
            {
                return this.interpolable;
            }
            set
            {
                this.interpolable = value;
            }
        }

        #endregion

        #region Public Methods

        /// <summary>
        /// Record order is number (Int16), name, visible, color as A, R, G, B bytes, radius
        /// (Single), then short name. GetFrom must read the fields in exactly this order.
        /// </summary>
        public void PutTo(BinaryWriter bWriter)
        {
            bWriter.Write(this.numMarkerRef);
            bWriter.Write(this.nameMarkerRef);
            bWriter.Write(this.visibleMarkerRef);
            bWriter.Write(this.colorMarkerRef.A);
            bWriter.Write(this.colorMarkerRef.R);
            bWriter.Write(this.colorMarkerRef.G);
            bWriter.Write(this.colorMarkerRef.B);
            bWriter.Write(this.radiusMarkerRef);
            bWriter.Write(this.shortNameMarkerRef);
        }

        /// <summary>
        /// C# evaluates the four ReadByte calls from left to right, so they yield A, R, G and B in
        /// the order PutTo wrote them.
        /// </summary>
        public void GetFrom(BinaryReader bReader, int version)
        {
            this.numMarkerRef = bReader.ReadInt16();
            this.nameMarkerRef = bReader.ReadString();
            this.visibleMarkerRef = bReader.ReadBoolean();
            this.colorMarkerRef = Color.FromArgb(bReader.ReadByte(), bReader.ReadByte(), bReader.ReadByte(), bReader.ReadByte());
            this.radiusMarkerRef = bReader.ReadSingle();
            if (version >= 2)
            {
                this.shortNameMarkerRef = bReader.ReadString();
            }
            else
            {
                // Records older than version 2 hold no short name, so one is made from the first
                // four characters of the name, e.g. "ShoulderL" gives "Shou". This differs from
                // BuildShortName, which would give "ShrL".
                this.shortNameMarkerRef = this.nameMarkerRef.Length >= 4 ? this.nameMarkerRef.Substring(0, 4) : string.Copy(this.nameMarkerRef);
            }
        }

        #endregion

        #region Private Fields

        private short numMarkerRef;
        /// <summary>
        /// Stays -1 until a constructor or the Index setter assigns a position.
        /// </summary>
        private int indexIn3DView;
        private string nameMarkerRef;
        private string shortNameMarkerRef;
        private bool visibleMarkerRef = true;
        private Color colorMarkerRef = Preferences.B3DView.MarkerColor;
        private float radiusMarkerRef = Preferences.B3DView.MarkerSize;
        private bool changed;
        private bool raysVisible;
        private bool interpolable = true;
        #endregion
    }

    /// <summary>
    /// Positions in this list are 0-based, while "number" in method names means position plus one.
    /// Marker.Number is a separate field that may or may not match the position. The names array is
    /// a cache built on first request.
    /// </summary>
    public class CMarkers : CBindingArrayList
    {
        #region Constructors

        public CMarkers() : base()
        {
            this.edited = false;
            this.names = null;
        }

        #endregion

        #region Public Methods

        /// <summary>
        /// Each element is copied with Marker.Copy, so changes to the new list's markers do not
        /// reach this list.
        /// </summary>
        public CMarkers Copy()
        {
            CMarkers newMarkersList = new CMarkers();
            for (int n = 0; n < Count; n++)
            {
                newMarkersList.Add(this[n].Copy());
            }
            return newMarkersList;
        }

        #endregion

        #region Public Accessors

        /// <summary>
        /// Changes every marker and then raises a single MARKERS_UPDATED notification, not one per
        /// marker.
        /// </summary>
        public bool AllVisible
        {
            set
            {
                foreach (Marker marker in this)
                {
                    marker.Visible = value;
                }
                if (this.listChange != null)
                {
                    this.listChange((int)UpdateMsgCodes.MARKERS_UPDATED, null);
                }
            }
        }

        public bool AllInterpolable
        {
            set
            {
                foreach (Marker marker in this)
                {
                    marker.Interpolable = value;
                }
                if (this.listChange != null)
                {
                    this.listChange((int)UpdateMsgCodes.MARKERS_UPDATED, null);
                }
            }
        }
        #endregion

        #region Public Methods

        public bool IsVisible(int index)
        {
            if (this[index] != null)
            {
                return this[index].Visible;
            }
            else
            {
                return false;
            }
        }

        public void SetVisible(int index, bool visible)
        {
            Marker marker = this[index];
            if (marker != null)
            {
                marker.Visible = visible;
                if (this.listChange != null)
                {
                    this.listChange((int)UpdateMsgCodes.MARKERS_UPDATED, null);
                }
            }
        }

        /// <summary>
        /// Returns the new visibility state, or false when the index holds no marker. No change
        /// notification is raised.
        /// </summary>
        public bool InvertVisibility(int index)
        {
            Marker marker = this[index];
            if (marker != null)
            {
                marker.Visible = !marker.Visible;
                return marker.Visible;
            }
            else
            {
                return false;
            }
        }

        /// <summary>
        /// Same effect as the AllVisible setter, but without any listChange notification.
        /// </summary>
        public void SetAllVisibility(bool visible)
        {
            for (int n = 0; n < Count; n++)
            {
                Marker marker = this[n];
                if (marker != null)
                {
                    marker.Visible = visible;
                }
            }
        }

        /// <summary>
        /// Count is read again on each pass, so every new marker's number and "Mk_" suffix is one
        /// past the current size. Starting from 2 markers, AddN(3) adds Mk_3, Mk_4 and Mk_5.
        /// </summary>
        public void AddN(int n)
        {
            for (int i = 0; i < n; i++)
            {
                Marker newMk = new Marker((short)(Count + 1), "Mk_" + (Count + 1).ToString());
                Add(newMk);
            }
        }

        /// <summary>
        /// Grows the list until it holds num markers and does nothing when it already has that
        /// many. While each Add appends one item, n and Count + 1 stay equal, so from 3 markers
        /// AddUpTo(5) adds Mk_4 and Mk_5 with Numbers 4 and 5.
        /// </summary>
        public void AddUpTo(int num)
        {
            for (int n = Count + 1; n <= num; n++)
            {
                Marker newMk = new Marker((short)(Count + 1), "Mk_" + n.ToString());
                Add(newMk);
            }
        }

        /// <summary>
        /// Grows with default "Mk_n" markers or drops markers from the end until Count equals
        /// markCount. The removal runs from the last index down, so the indices still to be removed
        /// stay valid.
        /// </summary>
        public void UpdateCountTo(int markCount)
        {
            if (markCount > Count)
            {
                this.AddUpTo(markCount);
            }
            else
            {
                for (int i = Count - 1; i >= markCount; i--)
                {
                    this.RemoveAt(i);
                }
            }
        }

        /// <summary>
        /// A markersNbWanted of zero or less means keep the current size. The first minNbMarkers
        /// entries of markers are inserted at the front, pushing existing entries back. Then the
        /// list is trimmed from position minNbMarkers, or padded with AddUpTo, toward
        /// markersNbWanted.
        /// </summary>
        public void ReplaceMarkers(CMarkers markers, int markersNbWanted = 0)
        {
            if (markersNbWanted <= 0)
            {
                markersNbWanted = this.Count;
            }

            // Example: this holds [a,b,c] and markers holds [x,y] with the default wanted of 3.
            // Then min is 2, the inserts give [x,y,a,b,c], and RemoveRange(2, 2) leaves [x,y,c].
            int minNbMarkers = (markersNbWanted > markers.Count) ? markers.Count : markersNbWanted;


            for (int i = 0; i < minNbMarkers; i++)
            {
                Insert(i, markers[i]);
            }

            if (markersNbWanted < Count)
            {
                RemoveRange(minNbMarkers, Count - markersNbWanted);
            }
            else
            {
                if (markersNbWanted > Count)
                {
                    this.AddUpTo(markersNbWanted);
                }
            }
        }

        /// <summary>
        /// The number and name come from index as given and not from Count, so the new marker's
        /// Number need not match its position.
        /// </summary>
        public void AddOne(int index)
        {
            Marker newMk = new Marker((short)index, "Mk_" + index.ToString());
            Add(newMk);
        }

        /// <summary>
        /// An empty name is replaced by "Mk_" plus the marker's 1-based number. name must not be
        /// null.
        /// </summary>
        public void AddNamedMarker(string name)
        {
            short curNum = (short)(this.Count + 1);
            if (name.Length == 0)
            {
                this.Add(new Marker(curNum, "Mk_" + curNum.ToString()));
            }
            else
            {
                this.Add(new Marker(curNum, name));
            }
        }

        /// <summary>
        /// Hides the base indexer. A failed base lookup returns null instead of throwing, and so
        /// does an item that is not a Marker. Callers that check for null can therefore pass any
        /// index.
        /// </summary>
        public new Marker this[int index]
        {
            get
            {
                try
                {
                    return base[index] as Marker;
                }
                catch
                {
                    return null;
                }
            }
            set
            {
                base[index] = value;
            }
        }

        /// <summary>
        /// Scans forward and stops at the first marker whose Number field matches. i has already
        /// been increased past the hit, so the result is at i - 1. Returns null when there is no
        /// match.
        /// </summary>
        public Marker GetMarkerByNumber(int number)
        {
            bool notFound = true;
            int i = 0;

            while ((i < this.Count) && notFound)
            {
                if (this[i].Number == number)
                {
                    notFound = false;
                }
                i++;
            }

            if (notFound)
            {
                return null;
            }
            else
            {
                return this[i - 1];
            }
        }

        /// <summary>
        /// Matches on Number alone, ignoring the name. It scans from the end, so when numbers
        /// repeat it returns the last match.
        /// </summary>
        public Marker FindEqual(Marker marker)
        {
            for (int index = Count - 1; index >= 0; index--)
            {
                Marker mk = this[index];
                if (mk.Number == marker.Number)
                {
                    return mk;
                }
            }

            return null;
        }

        /// <summary>
        /// Return the marker which Number is num
        /// </summary>
        /// <param name="num">The number of the marker we want</param>
        /// <param name="autoCreate">The Marker is created if it doesn't not already exist</param>
        /// <returns>The Marker which have the Number num; null if it doesn't exist</returns>
        public Marker GetMarker(int num, bool autoCreate)
        {
            // num is treated as a 1-based position, and the marker at num - 1 is returned whatever
            // its Number field holds. Example: with 3 markers and autoCreate, GetMarker(5, true)
            // adds Mk_4 and Mk_5 and returns Mk_5. A num of 0 or less returns null.
            if (num > this.Count)
            {
                if (autoCreate)
                {
                    AddUpTo(num);
                }
                else
                {
                    return null;
                }
            }
            else
            {
                if (num <= 0)
                {
                    return null;
                }
            }

            return this[num - 1];
        }
        public string GetName(int index)
        {
            Marker marker = this[index];
            if (marker != null)
            {
                return marker.Name;
            }
            else
            {
                return null;
            }
        }

        /// <summary>
        /// The prefix is the 0-based index, so the first marker reads "0 : " followed by its name.
        /// </summary>
        public string GetName1(int index)
        {
            Marker marker = this[index];
            if (marker != null)
            {
                return index.ToString() + " : " + marker.Name;
            }
            else
            {
                return null;
            }
        }

        /// <summary>
        /// Returns the 0-based position of the first exact name match, or -1. theName must not be
        /// null, because Equals is called on it.
        /// </summary>
        public int GetIndexByName(string theName)
        {
            int i = 0;

            while (((i < this.Count) && (!theName.Equals(GetName(i)))))
            {
                i++;
            }
            if (i < this.Count)
            {
                return i;
            }
            return -1;
        }

        public int GetIndexByShortName(string shortName)
        {
            int i = 0;

            while (((i < this.Count) && (!shortName.Equals(this[i].ShortName))))
            {
                i++;
            }
            if (i < this.Count)
            {
                return i;
            }
            return -1;
        }

        /// <summary>
        /// Same search as GetIndexByName, but it returns the 1-based position, not the marker's
        /// Number field.
        /// </summary>
        public int GetNumberByName(string theName)
        {
            int i = 0;

            while (((i < this.Count) && (!theName.Equals(GetName(i)))))
            {
                i++;
            }
            if (i < this.Count)
            {
                return i + 1;
            }
            return -1;
        }

        public int GetNumberByShortName(string shortName)
        {
            int i = 0;

            while (((i < this.Count) && (!shortName.Equals(this[i].ShortName))))
            {
                i++;
            }
            if (i < this.Count)
            {
                return i + 1;
            }
            return -1;
        }

        /// <summary>
        /// Only markers flagged Changed are reset, each one from the backup marker with the same
        /// Number. The copy also takes the backup's Changed flag. A single Update(null) runs at the
        /// end, and only when at least one marker was restored.
        /// </summary>
        public void Restorefrom(CMarkers backupMarkers)
        {
            bool shouldUpdate = false;
            foreach (Marker marker in this)
            {
                if (marker.Changed)
                {
                    Marker inMarker = backupMarkers.GetMarkerByNumber(marker.Number);
                    if (inMarker != null)
                    {
                        marker.Copy(inMarker);
                        shouldUpdate = true;
                    }
                }
            }
            if (shouldUpdate)
            {
                this.Update(null);
            }
        }

        /// <summary>
        /// Takes a snapshot of the current names. It is not refreshed when markers are added,
        /// removed or renamed until this method runs again.
        /// </summary>
        public void BuildMarkerNamesList()
        {
            this.names = new string[this.Count];
            for (int i = 0; i < Count; i++)
            {
                this.names[i] = GetName(i);
            }
        }

        /// <summary>
        /// Builds the cache only on the first call, while names is still null. Later calls return
        /// the same array.
        /// </summary>
        public string[] GetMarkerNamesList()
        {
            if (this.names == null)
            {
                this.BuildMarkerNamesList();
            }
            return this.names;
        }

        public bool IsEdited()
        {
            return this.edited;
        }

        public void SetEdited(bool edited)
        {
            this.edited = edited;
        }
        /// <summary>
        /// Keeps positions 0 to index and removes all the rest. An index of -1 empties the list.
        /// </summary>
        public void PurgeAfter(int index)
        {
            for (int i = Count - 1; i > index; i--)
            {
                RemoveAt(i);
            }
        }

        /// <summary>
        /// Black is returned both for a negative index and for any position the indexer cannot
        /// resolve.
        /// </summary>
        public Color GetColor(int index)
        {
            if (index < 0)
            {
                return Color.Black;
            }

            Marker marker = this[index];
            if (marker != null)
            {
                return marker.Color;
            }
            else
            {
                return Color.Black;
            }
        }

        public void SetColor(int index, Color aColor)
        {
            Marker marker = this[index];
            if (marker != null)
            {
                marker.Color = aColor;
                if (this.listChange != null)
                {
                    this.listChange((int)UpdateMsgCodes.MARKERS_UPDATED, null);
                }
            }
        }

        /// <summary>
        /// The marker is changed only when the list contains it. Unlike the index overload, the
        /// notification carries the changed marker.
        /// </summary>
        public void SetColor(Marker marker, Color aColor)
        {
            if (FindIndex(marker) >= 0)
            {
                marker.Color = aColor;
                if (this.listChange != null)
                {
                    this.listChange((int)UpdateMsgCodes.MARKERS_UPDATED, marker);
                }
            }
        }

        /// <summary>
        /// k counts markers named exactly newName or starting with newName + "_" (the first
        /// StartsWith test is covered by the second). When k is non-zero, it is raised until
        /// "newName_k" is free. Example: with "Hip" and "Hip_1" present, k is 2 and the result is
        /// "Hip_2".
        /// </summary>
        public void ValidName(ref string newName)
        {
            int n = 0;
            int k = 0;
            while (n < Count)
            {
                Marker mk = this[n];
                if (mk.Name.Length >= newName.Length)
                {
                    if ((mk.Name.Length == newName.Length))
                    {
                        if ((mk.Name.Equals(newName)))
                        {
                            k++;
                        }
                    }
                    else
                    {
                        if ((mk.Name.StartsWith(newName)) && (mk.Name.StartsWith(newName + "_")))
                        {
                            k++;
                        }
                    }
                }
                n++;
            }

            if (k != 0)
            {
                while (GetIndexByName(newName + "_" + k.ToString()) >= 0)
                {
                    k++;
                }
                newName = newName + "_" + k.ToString();
            }
        }

        /// <summary>
        /// Only Name changes; ShortName keeps its earlier value.
        /// </summary>
        public void SetName(int index, string newName)
        {
            Marker marker = this[index];
            if (marker != null)
            {
                marker.Name = newName;
            }
        }

        /// <summary>
        /// length must not exceed newName.Length, or Substring throws.
        /// </summary>
        public void SetName(int index, string newName, int length)
        {
            Marker marker = this[index];
            if (marker != null)
            {
                marker.Name = newName.Substring(0, length);
            }
        }

        /// <summary>
        /// Each marker of this list whose ShortName is also found in markers takes on all fields of
        /// the first such match, including Name and Number.
        /// </summary>
        public void ResolveShortNamesWith(CMarkers markers)
        {
            foreach (Marker marker in this)
            {
                int index = markers.GetIndexByShortName(marker.ShortName);
                if (index >= 0)
                {
                    marker.Copy(markers[index]);
                }
            }
        }

        #endregion

        #region Public Methods

        /// <summary>
        /// Writes an Int32 count, then each marker's record in list order, which is the layout
        /// GetFrom(BinaryReader, int) reads back.
        /// </summary>
        public void PutTo(BinaryWriter bWriter)
        {
            bWriter.Write(Count);
            foreach (Marker marker in this)
            {
                marker.PutTo(bWriter);
            }
        }

        /// <summary>
        /// Markers are appended to what the list already holds. When any read fails, the exception
        /// is swallowed, markers read so far stay in the list and no notification is raised.
        /// </summary>
        public virtual void GetFrom(BinaryReader bReader, int version)
        {
            try
            {
                int markerCount = bReader.ReadInt32();
                for (int i = 0; i < markerCount; i++)
                {
                    Marker marker = new Marker();
                    marker.GetFrom(bReader, version);
                    this.Push(marker);
                }

                // On success the notification sent is CALENDAR_CHANGED, not MARKERS_UPDATED.
                if (this.listChange != null)
                {
                    this.listChange((int)UpdateMsgCodes.CALENDAR_CHANGED, null);
                }
            }
            catch
            {
            }
        }

        /// <summary>
        /// This layout carries no count, so the caller passes numItems. Each record is a short
        /// number, a name read by ReadPString(32), a visibility flag and a color read by
        /// ReadMacColor. A read failure stops the loop silently and keeps the markers already
        /// added.
        /// </summary>
        public virtual void GetFrom(CSagaFile stream, int numItems)
        {
            try
            {
                for (int i = 0; i < numItems; i++)
                {
                    Marker marker = new Marker(
                                                stream.ReadShort(),
                                                stream.ReadPString(32)
                                               );
                    marker.Visible = stream.ReadBool();
                    marker.Color = stream.ReadMacColor();
                    this.Add(marker);
                }
            }
            catch
            {
            }
        }
        /// <summary>
        /// The color is not set directly here. An UndoCmd_MarkerChangeColor is built for this list,
        /// marker and color and handed to the undo manager of the document's form.
        /// </summary>
        public void SetColor(CDocument thisDoc, Marker marker, Color color)
        {
            UndoCmd_MarkerChangeColor theCommand = new UndoCmd_MarkerChangeColor(this, marker, color);
            thisDoc.GetItsDocForm().UndoMgr.AddUndoCommand(theCommand);
        }

        #endregion

        #region Private Fields

        private bool edited;
        private string[] names;
        #endregion
    }
}
