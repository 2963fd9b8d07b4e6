/*
 * Models segments (batons) that join numbered markers. Each baton holds up to three marker numbers
 * with cached marker names, a visibility bit mask, a color and two scale values. CSegments keeps
 * them in a typed list over CBindingArrayList. Marker numbers and names are kept in step through
 * UpdateNamesFrom and UpdateNumbersFrom against a CMarkers set. Edits made through a CDocument are
 * wrapped in undo commands and handed to the document form's undo manager, while the CMarkers
 * overloads and the flag, color and visibility helpers change the list directly, some of them
 * raising listChange. Segments are saved and loaded by PutTo and GetFrom in a fixed field order,
 * and can also be read from CSagaFile records.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Drawing;
using System.IO;
using Ralralin.Pref;
using Ralralin.Utility_classes;

namespace Ralralin.DocClasses.Markers_Classes
{
    // *******************************************************************************************************
    // Markers_Classes namespace contains a set of classes
    // that represent specific markers segments, 
    // *******************************************************************************************************
    public class Baton
    {                       // SI: TStick
        /// <summary>
        /// Bit values combined in the flags field, which CSegments.SetFlags, FlagsAllSegments,
        /// TestFlags and NextSegmentWith change or test by mask; every constructor starts a baton
        /// with only kVisibleBaton set (0x1).
        /// </summary>
        public const uint kVisibleBaton = 0x00000001;
        public const uint kOnly3DBaton = 0x00000002;
        public const uint kMarkedBaton = 0x00000004;


        /// <summary>
        /// Display name; the default constructor leaves it null, while the two-number constructors
        /// fill it.
        /// </summary>
        string name;
        /// <summary>
        /// Marker numbers at the baton's ends plus a third marker; the Add overloads treat them as
        /// 1-based (marker 1 is entry 0), and a value of 0 or less counts as not numbered.
        /// </summary>
        short num1, num2, num3;
        /// <summary>
        /// Cached marker names matching num1..num3; the Marker properties hide them behind
        /// NotNumberedMarkerString whenever the matching number is 0 or less.
        /// </summary>
        string marker1, marker2, marker3;
        bool visible;
        Color color;
        uint flags;
        /// <summary>
        /// Both scales start at 3 and 1 in every constructor and are only copied and serialized in
        /// this class.
        /// </summary>
        float proxiscale;
        float distantscale;

        /// <summary>
        /// Set by CSegments.SetColor and cleared by Copy(Baton); PutTo does not write it, so a
        /// loaded baton starts with it false.
        /// </summary>
        bool changed;

        /// <summary>
        /// Placeholder text for an unnumbered marker, also read back as the number 0 by
        /// _setMarkNum2String; it is public static and not readonly, so a change applies to all
        /// batons at once.
        /// </summary>
        public static string NotNumberedMarkerString = "Not numbered";

        #region Initialize
        // *******************************************************************************************************
        public Baton()
        {
            // Default baton: all three numbers 0, all three names the placeholder, and name left
            // null.
            color = Pref.Preferences.B3DView.StickColor;
            proxiscale = 3;
            distantscale = 1;
            visible = true;
            flags = kVisibleBaton;
            int num123 = 0;
            marker3 = marker2 = marker1 = NotNumberedMarkerString;
            num3 = num2 = num1 = (short)num123;
        }
        // *******************************************************************************************************
        public Baton(short number1, short number2, Color color)
        {
            // The preference color assigned here is replaced by the color argument a few lines
            // down; num3 stays 0.
            this.color = Pref.Preferences.B3DView.StickColor;
            proxiscale = 3;
            distantscale = 1;
            num1 = number1;
            num2 = number2;
            this.color = color;
            visible = true;
            flags = kVisibleBaton;
            // The name is a localized prefix, the first number, a localized separator and the
            // second number, so a baton from 3 to 4 gets prefix + "3" + separator + "4".
            name = Utilities.GetString(CategoryMess.Info, 1, MarkersCommonData.fClassString) + num1.ToString() + Utilities.GetString(CategoryMess.Separator, 1, MarkersCommonData.fClassString) + num2.ToString(); ;
            marker3 = marker2 = marker1 = NotNumberedMarkerString;
        }
        // *******************************************************************************************************
        public Baton(short number1, short number2, string name)
        {
            // Same as the color constructor but with a caller-given name and the preference stick
            // color.
            this.color = Pref.Preferences.B3DView.StickColor;
            proxiscale = 3;
            distantscale = 1;
            num1 = number1;
            num2 = number2;
            this.name = name;
            visible = true;
            flags = kVisibleBaton;
            marker3 = marker2 = marker1 = NotNumberedMarkerString;
        }
        // *******************************************************************************************************
        public virtual Baton Copy()
        {
            // Builds a new Baton with every stored field copied, including the raw marker names;
            // Changed is not copied, so the copy starts with it false.
            Baton aSegment = new Baton(num1, num2, name);

            aSegment.num3 = num3;
            aSegment.visible = visible;
            aSegment.flags = flags;
            aSegment.color = color;
            aSegment.num1 = num1;
            aSegment.num2 = num2;
            aSegment.num3 = num3;
            aSegment.proxiscale = proxiscale;
            aSegment.distantscale = distantscale;

            aSegment.marker1 = marker1;
            aSegment.marker2 = marker2;
            aSegment.marker3 = marker3;

            return aSegment;
        }
        // *******************************************************************************************************
        public void Copy(Baton srcBaton)
        {
            // Reads the source through its properties, so Marker1..Marker3 arrive as the
            // placeholder for any number that is 0 or less, even if the source stored another
            // name.
            num1 = srcBaton.Number1;
            num2 = srcBaton.Number2;
            num3 = srcBaton.Number3;
            name = srcBaton.Name;
            visible = srcBaton.Visible;
            color = srcBaton.Color;
            flags = srcBaton.Flags;
            proxiscale = srcBaton.ProxiScale;
            distantscale = srcBaton.DistantScale;
            marker1 = srcBaton.Marker1;
            marker2 = srcBaton.Marker2;
            marker3 = srcBaton.Marker3;
            changed = false;
        }
        #endregion Initialize
        public string Name
        {
            get { return name; }
            set { name = value; }
        }
        // *******************************************************************************************************
        public short Number1
        {
            get { return num1; }
            set { num1 = value; }
        }
        /// <summary>
        /// Text form of num2: the placeholder for 0 or less, otherwise the digits, e.g. 7 gives
        /// "7".
        /// </summary>
        private string _getMarkNum2String()
        {
            {
                if (num2 <= 0)
                    return NotNumberedMarkerString;
                return num2.ToString();
            }
        }
        /// <summary>
        /// Inverse of _getMarkNum2String: the placeholder maps to 0 and anything else goes through
        /// Convert.ToInt16, which throws FormatException for non-numeric text and OverflowException
        /// outside -32768..32767; a null value throws at the Equals call.
        /// </summary>
        private void _setMarkNum2String(string value)
        {
            if (value.Equals(NotNumberedMarkerString))
                num2 = 0;
            else
                num2 = Convert.ToInt16(value);
        }
        public string Marker1
        {
            get
            {
                // Returns the stored name only while num1 is positive, so a baton numbered 0
                // always reads as unnumbered.
                if (num1 <= 0)
                    return NotNumberedMarkerString;
                return marker1;
            }
            set { marker1 = value; }
        }
        public short Number2
        {
            get { return num2; }
            set { num2 = value; }
        }
        public string Marker2
        {
            get
            {
                if (num2 <= 0)
                    return NotNumberedMarkerString;
                return marker2;
            }
            set { marker2 = value; }
        }
        public short Number3
        {
            get { return num3; }
            set { num3 = value; }
        }
        public string Marker3
        {
            get
            {
                if (num3 <= 0)
                    return NotNumberedMarkerString;
                return marker3;
            }
            set { marker3 = value; }
        }
        // *******************************************************************************************************
        public bool Visible
        {
            get { return visible; }
            set { visible = value; }
        }

        public uint Flags
        {
            get {  return flags; }
            set { flags = value; }
        }

        public Color Color
        {
            get { return color; }
            set { color = value; }
        }

        public float ProxiScale
        {
            get { return proxiscale; }
            set { proxiscale = value; }
        }

        public float DistantScale
        {
            get { return distantscale; }
            set { distantscale = value; }
        }

        public bool Changed
        {
            get { return changed; }
            set { changed = value; }
        }

        // *******************************************************************************************************
        public void UpdateNamesFrom(CMarkers markers)
        {
            // Looks up all three numbers, num3 included, and falls back to the placeholder
            // whenever GetMarkerByNumber returns null.
            Marker mark;
            mark = markers.GetMarkerByNumber(num1);
            if (mark != null)
                marker1 = mark.Name;
            else
                marker1 = NotNumberedMarkerString;
            mark = markers.GetMarkerByNumber(num2);
            if (mark != null)
                marker2 = mark.Name;
            else
                marker2 = NotNumberedMarkerString;
            mark = markers.GetMarkerByNumber(num3);
            if (mark != null)
                marker3 = mark.Name;
            else
                marker3 = NotNumberedMarkerString;
        }
        // *******************************************************************************************************
        public void UpdateNumbersFrom(CMarkers markers)
        {
            // Reverse of UpdateNamesFrom: each non-null name is turned back into a number, and the
            // int result is narrowed to short by the cast.
            if (marker1 != null) num1 = (short)(markers.GetNumberByName(marker1));
            if (marker2 != null) num2 = (short)(markers.GetNumberByName(marker2));
            if (marker3 != null) num3 = (short)(markers.GetNumberByName(marker3));
        }
        /// <summary>
        /// Field order is name, three names, three numbers, visibility, color as A,R,G,B bytes,
        /// both scales, then flags; GetFrom must read in exactly this order.
        /// </summary>
        public void PutTo(BinaryWriter bWriter)
        {
            bWriter.Write(name);
            bWriter.Write(marker1);  bWriter.Write(marker2);  bWriter.Write(marker3);
            bWriter.Write(num1);  bWriter.Write(num2);  bWriter.Write(num3);
            bWriter.Write(visible);
            bWriter.Write(color.A);  bWriter.Write(color.R);
            bWriter.Write(color.G);  bWriter.Write(color.B);
            bWriter.Write(proxiscale);  bWriter.Write(distantscale);
            bWriter.Write(flags);
        }
        public void GetFrom(BinaryReader bReader)
        {
            name = bReader.ReadString();
            marker1 = bReader.ReadString();  marker2 = bReader.ReadString(); marker3 = bReader.ReadString();
            num1 = bReader.ReadInt16(); num2 = bReader.ReadInt16(); num3 = bReader.ReadInt16();
            visible = bReader.ReadBoolean();
            // C# evaluates arguments left to right, so the four bytes are read as A, R, G, B,
            // matching the order PutTo wrote them.
            color = Color.FromArgb(bReader.ReadByte(), bReader.ReadByte(), bReader.ReadByte(), bReader.ReadByte());
            proxiscale = bReader.ReadSingle(); distantscale = bReader.ReadSingle();
            flags = bReader.ReadUInt32();
        }

    }
    // *******************************************************************************************************
    public struct BatonFlags
    {
        /// <summary>
        /// Same bit values as the Baton k constants, exposed as static fields.
        /// </summary>
        public static uint Visible = 0x00000001; // kVisibleBaton
        public static uint Only3D = 0x00000002; // kOnly3DBaton
        public static uint Marked = 0x00000004; // kMarkedBaton
    }

    // *******************************************************************************************************
    public partial class CSegments : CBindingArrayList
    {
        // *******************************************************************************************************
        public CSegments() : base() { }

        /// <summary>
        /// Typed view of the base list; the cast throws InvalidCastException if a non-Baton item is
        /// stored.
        /// </summary>
        public Baton this[int index]
        {
            get { return (Baton)base[index]; }
            set { base[index] = value; }
        }
        /// <summary>
        /// Write-only: sets Visible on every baton, then raises a single listChange with
        /// VisibleInList rather than one per baton.
        /// </summary>
        public bool AllVisible
        {
            set
            {
                foreach (Baton aSegment in this)
                    aSegment.Visible = value;
                if (listChange != null) listChange(this.VisibleInList, null);
            }
        }

        // *******************************************************************************************************
        public CSegments Copy()
        {
            // Each element is copied with Baton.Copy, so editing the copy leaves the batons in
            // this list unchanged.
            CSegments theCopy = new CSegments();
            for (int index = 0; index < this.Count; index++)
                theCopy.Add(this[index].Copy());
            return theCopy;
        }
        // *******************************************************************************************************
        // Restore ...
        public void Restorefrom(CSegments backupSegments)
        {
            // Empties the list from the end with baseRemoveAt, then adds the backup's Baton
            // objects themselves, not copies, with baseAdd, and finishes with Update(null);
            // afterwards both lists share the same instances.
            for (int i = this.Count - 1; i >= 0; i--)
                this.baseRemoveAt(i);
            foreach (Baton aSegment in backupSegments)
                this.baseAdd(aSegment);
            Update(null);
        }

        // *******************************************************************************************************
        // Clean
        public void Clean()
        {
            // Removes every baton whose two ends are the same marker; the index runs backwards so
            // a removal never shifts an element still to be checked.
            Baton baton;
            for (int index = this.Count - 1; index >= 0; index--)
                // loop to end of List because deleting items
            {
                baton = this[index];
                if (baton.Number1 == baton.Number2)
                    this.RemoveAt(index);
            }
        }
        // *******************************************************************************************************
        // GetNewBaton
        public Baton GetNewBaton(CDocument aDoc, bool autoNext)
        {
            // Proposes the next baton without adding it. With autoNext and a non-empty list it
            // extends the last baton, trying in turn Number2 to Number2+1, Number1 to Number2+1,
            // Number1+1 to Number1, and Number1+1 to Number2. Each pair is used only if FindStick
            // finds it in neither order and the new number does not exceed aDoc.Get_Nbf_t().
            // Otherwise it proposes 1 to 2 in black when Get_Nbf_t() is at least 2.
            Baton baton = null;

            // prepare baton autoNext
            if (autoNext && Count > 0)
            {
                Baton lastBaton = this[Count - 1];
                // try to insert tarting from last
                int stick = lastBaton.Number2;
                // Example: last baton (3,4), Get_Nbf_t() = 10 and no (4,5) stored gives stick 4,
                // marker 5, so the proposal is (4,5).
                int marker = lastBaton.Number2 + 1;
                if (aDoc.Get_Nbf_t() >= marker)
                {
                    if (FindStick((short)stick, (short)marker) == null)
                        baton = new Baton((short)stick, (short)marker, lastBaton.Color);
                    else
                    {
                        if (FindStick(lastBaton.Number1, (short)marker) == null)
                            baton = new Baton(lastBaton.Number1, (short)marker, lastBaton.Color);
                    }
                }
                // try to insert tarting from first
                marker = lastBaton.Number1;
                stick = lastBaton.Number1 + 1;
                // The second pair of attempts runs only when the first pair produced nothing.
                if (baton == null && aDoc.Get_Nbf_t() >= stick)
                {
                    if (FindStick((short)stick, (short)marker) == null)
                        baton = new Baton((short)stick, (short)marker, lastBaton.Color);
                    else
                    {
                        if (FindStick((short)stick, lastBaton.Number2) == null)
                            baton = new Baton((short)stick, lastBaton.Number2, lastBaton.Color);
                    }
                }
            }
            else if (aDoc.Get_Nbf_t() >= 2)
                baton = new Baton(1, 2, Color.Black);

            // name baton
            if (baton != null)
            {
                // A found baton gets its marker names from the document's MarkersDef before it is
                // returned.
                baton.UpdateNamesFrom(aDoc.MarkersDef);
                return baton;
            }

            // When nothing fits, a default Baton (numbers 0, null name) is returned rather than
            // null.
            return new Baton();
        }

        // *******************************************************************************************************
        public bool IsVisible(int index)
        {
            return this[index].Visible;
        }

        // *******************************************************************************************************
        public void SetVisible(int index, bool visible)
        {
            this[index].Visible = visible;
            if (listChange != null) listChange(this.VisibleInList, null);
        }

        // *******************************************************************************************************
        public void SetFlags(int index, uint theflags, uint value)
        {
            Baton bt = this[index];
            // Replaces only the bits selected by theflags with the matching bits of value and
            // keeps the rest. Example: flags 0x5, theflags 0x4, value 0 gives (0x5 & ~0x4) | 0 =
            // 0x1.
            bt.Flags = (bt.Flags & (~theflags)) | (theflags & value);
        }

        // *******************************************************************************************************
        public void FlagsAllSegments(uint theflags, uint value)
        {
            // Same masked update as SetFlags, applied to every baton; neither raises listChange.
            foreach (Baton bt in this)
                bt.Flags = (bt.Flags & (~theflags)) | (theflags & value);
        }

        // *******************************************************************************************************
        public uint TestFlags(int index, uint theflags)
        {
            // Returns the selected bits rather than a bool; a nonzero result means at least one of
            // them is set.
            return (this[index].Flags & theflags);
        }

        // *******************************************************************************************************
        public Baton NextSegmentWith(ref int index, short Number, uint theflags, uint value)
        {
            // Searches forward from index+1 for a baton whose bits under theflags equal value and
            // that touches marker Number at either end, with Number 0 matching any. On a match
            // index is left on it, so passing it back continues after it; -1 starts at 0. With no
            // match the result is null and index ends at Count or beyond.
            Baton bt;
            Baton ret = null;
            index++;
            while (index < Count && ret == null)
            {
                bt = this[index];
                // value must lie inside the mask: theflags 0x3 with value 0x1 matches visible
                // batons that are not 3D-only.
                if ((bt.Flags & theflags) == value)
                {
                    if (Number == 0 || bt.Number1 == Number || bt.Number2 == Number)
                    {
                        ret = bt;
                        index--;
                    }
                }
                index++;
            }
            return ret;
        }

        // *******************************************************************************************************
        public Baton FindStick(short Number1, short Number2)
        {
            // Returns the first baton joining the two numbers in either order, e.g. (4,3) finds a
            // stored (3,4); null if there is none.
            Baton bt;
            Baton ret = null;
            for (int i = 0; i < Count && ret == null; i++)
            {
                bt = this[i];
                if ((bt.Number1 == Number1 && bt.Number2 == Number2) || (bt.Number2 == Number1 && bt.Number1 == Number2))
                    ret = bt;
            }
            return ret;
        }
        // *******************************************************************************************************
        public int FindStick(Baton searchedBaton)
        {
            // Same match as the number overload but yields an index. The loop's i++ runs once more
            // after a match before the condition stops it, so a hit at 2 leaves i at 3 and i-1
            // returns 2; -1 means not found.
            Baton bt;
            Baton ret = null;
            int i = 0;
            for (; i < Count && ret == null; i++)
            {
                bt = this[i];
                if ((bt.Number1 == searchedBaton.Number1 && bt.Number2 == searchedBaton.Number2)
                    || (bt.Number2 == searchedBaton.Number1 && bt.Number1 == searchedBaton.Number2))
                    ret = bt;
            }
            if (ret != null) return i - 1; else return -1;
        }
        // *******************************************************************************************************
        public List<int> GetListOfRequiredNumOfMarkers()
        {
            // Distinct Number1 and Number2 values in first-seen order, with num3 left out;
            // (1,2),(2,3) gives [1,2,3].
            int n = Count;
            List<int> l = new List<int>();
            for (int i = 0; i < n; i++)
            {
                int num = this[i].Number1;
                if (!l.Contains(num))
                    l.Add(num);
                num = this[i].Number2;
                if (!l.Contains(num))
                    l.Add(num);
            }

            return l;
        }
        // *******************************************************************************************************
        public void SetColor(Baton baton, Color color)
        {
            // Matches by end numbers, not by reference, so the baton passed in need not be the
            // stored instance, yet listChange still receives the passed object.
            int ndx = FindStick(baton);
            if (ndx >= 0)
            {
                this[ndx].Color = color;
                this[ndx].Changed = true;
                if (listChange != null) listChange(this.ListChanged, baton);
            }
        }
        // *******************************************************************************************************
        public void UpdateNamesFrom(CMarkers markers)
        {
            foreach (Baton aSegment in this)
                aSegment.UpdateNamesFrom(markers);
        }
        // *******************************************************************************************************
        public void UpdateNumbersFrom(CMarkers markers)
        {
            foreach (Baton aSegment in this)
                aSegment.UpdateNumbersFrom(markers);
        }

        // *******************************************************************************************************
        public void PutTo(BinaryWriter bWriter)
        {
            // Layout is an Int32 count followed by each baton in Baton.PutTo order, as
            // GetFrom(BinaryReader) reads it back.
            bWriter.Write(this.Count);
            foreach (Baton baton in this)
                baton.PutTo(bWriter);
        }

        public virtual void GetFrom(BinaryReader bReader)
        {
            // Each read baton is pushed onto the list, which is not cleared first. Any exception
            // is swallowed: batons read before it stay in the list and the Extended notification
            // is skipped.
            try
            {
                int nbSegments = bReader.ReadInt32();
                for (int i = 0; i < nbSegments; i++)
                {
                    Baton baton = new Baton();
                    baton.GetFrom(bReader);
                    Push(baton);
                }
                if (listChange != null) listChange(this.Extended, null);
            }
            catch { }
        }
        public virtual void GetFrom(CSagaFile stream, int numItems)
        {
            // Each record holds two shorts and a 32-length PString, passed to the name constructor
            // in that order since arguments are evaluated left to right, then one skipped byte, a
            // visibility bool, a flags byte and a color from ReadMacColor. Errors are swallowed,
            // leaving earlier records added, and this method raises no listChange itself.
            try
            {
                for (int i = 0; i < numItems; i++)
                {
                    Baton bt = new Baton(stream.ReadShort(), stream.ReadShort(), stream.ReadPString(32));
                    stream.ReadByte();
                    bt.Visible = stream.ReadBool();
                    bt.Flags = stream.ReadByte();
                    bt.Color = stream.ReadMacColor();
                    Add(bt);
                }
            }
            catch { }
        }

        // *******************************************************************************************************
        #region Markers List Editing
        public void Add(CDocument thisDoc, short Number1, short Number2, Color color)
        {
            // Marker names come from MarkersDef at Number-1 because marker numbers are 1-based.
            // The baton is not inserted here: it is wrapped in an UndoCmd_StickAdd and handed to
            // the document form's undo manager.
            Baton newSegment = new Baton(Number1, Number2, color);
            newSegment.Marker1 = thisDoc.MarkersDef[Number1 - 1].Name;
            newSegment.Marker2 = thisDoc.MarkersDef[Number2 - 1].Name;
            UndoCmd_StickAdd command = new UndoCmd_StickAdd(this, newSegment);
            thisDoc.GetItsDocForm().UndoMgr.AddUndoCommand(command);
        }
        public void Add(CDocument thisDoc, short Number1, short Number2)
        {
            // A new segment takes the last segment's color, or the preference stick color when the
            // list is empty.
            if (Count > 0)
                Add(thisDoc, Number1, Number2, this[Count - 1].Color);
            else
                Add(thisDoc, Number1, Number2, Preferences.B3DView.StickColor);
        }
        public void Add(CMarkers markers, short Number1, short Number2, Color color)
        {
            // Same as the document overload but adds straight to the list, with no undo command.
            Baton newBaton = new Baton(Number1, Number2, color);
            newBaton.Marker1 = markers[Number1 - 1].Name;
            newBaton.Marker2 = markers[Number2 - 1].Name;
            this.Add(newBaton);
        }
        public void Add(CMarkers markers, short Number1, short Number2)
        {
            if (Count > 0)
                Add(markers, Number1, Number2, this[Count - 1].Color);
            else
                Add(markers, Number1, Number2, Preferences.B3DView.StickColor);
        }
        public void Remove(CDocument thisDoc, Baton baton)
        {
            // A single baton goes through the same list-based undo command as the index overload.
            List<Baton> selectedBatonList = new List<Baton>();
                selectedBatonList.Add(baton);
            UndoCmd_SticksRemove command = new UndoCmd_SticksRemove(this, selectedBatonList);
            thisDoc.GetItsDocForm().UndoMgr.AddUndoCommand(command);
        }
        public void Remove(CDocument thisDoc, int[] indexes)
        {
            List<Baton> selectedBatonList = new List<Baton>();
            for (int i = 0; i < indexes.Length; i++)
                selectedBatonList.Add(this[indexes[i]]);
            UndoCmd_SticksRemove command = new UndoCmd_SticksRemove(this, selectedBatonList);
            thisDoc.GetItsDocForm().UndoMgr.AddUndoCommand(command);
        }
        public void RemoveAll(CDocument thisDoc)
        {
            // Collects every index from 0 to Count-1 so the whole list is removed as one undo
            // command.
            int[] indexes = new int[Count];
            for (int i = 0; i < Count; i++)
                indexes[i] = i;
            Remove(thisDoc, indexes);
        }
        public void SetColor(CDocument thisDoc, Baton baton, Color color)
        {
            // Unlike SetColor(Baton, Color), which changes the list at once, this builds an
            // UndoCmd_StickChangeColor and hands it to the document form's undo manager.
            UndoCmd_StickChangeColor command = new UndoCmd_StickChangeColor(this, baton, color);
            thisDoc.GetItsDocForm().UndoMgr.AddUndoCommand(command);
        }
        #endregion Markers List Editing
    }
}
