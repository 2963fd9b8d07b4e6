/*
 * Keeps an ordered list of StaticMeasure objects for the video panels, so measures can be found,
 * counted, re-timed, removed per camera and saved or loaded as one block. Changes reach any
 * attached listener through listChange as a reason code plus the affected measure. Methods taking
 * nuVideo compare it against the one-based Camera value, hence the +1. The saved block is a count
 * followed by each measure's own record. On load, the leading type string of each record selects
 * the subclass to build before that measure reads the rest of its record.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.Windows.Forms;

using Ralralin.Pref;

namespace Ralralin.Measure
{
    public class CMeasureArray : CBindingArrayList
    {
        #region Access
        new public StaticMeasure this[int index]
        {
            get { return (StaticMeasure)base[index]; }
            set { base[index] = value; }
        }

        public void BroadcastChange(int MeasureNumber, int reason)
        {
            // Only the upper bound of the index is checked, and nothing is sent when no listener
            // is attached.
            if (( listChange != null ) && ( MeasureNumber < Count )) listChange(reason, this[MeasureNumber]);
        }
        public void BroadcastChange(StaticMeasure measure, int reason)
        {
            if (listChange != null) listChange(reason, measure);
        }

        public int CountMeasures(int nuVideo, float timeValue)
        {
            int count = 0;
            foreach (StaticMeasure measure in this)
            {
                // Permanent measures count for every video and time. Other measures count only
                // when Camera equals nuVideo + 1 and the stored time equals timeValue exactly as a
                // float.
                if ( measure.Permanent || 
                     ((measure.Camera == nuVideo + 1) && (measure.Time == timeValue)) ) count++;
            }
            return count;
        }
        public StaticMeasure FindByName(String name)
        {
            StaticMeasure measure = null;
            // The scan does not stop at a match, so with duplicate names the last one is returned.
            // The result is null when no name matches.
            for (int i = 0; i < Count; i++)
            {
                if (this[i].Name.Equals(name)) measure = this[i];
            }
            return measure;
        }

        public void SetMeasuresOfContainer(Control container, int nuVideo)
        {
            foreach (StaticMeasure measure in this)
            {
                if (measure.Camera == nuVideo + 1) measure.Container = container;
            }
        }

        public int Add(StaticMeasure measure, Rectangle srcRect, Rectangle nativeRect)
        {
            // The points are converted to native video coordinates before the measure is stored,
            // so every measure added here is kept in native space.
            measure.AdaptToNativeVideo(srcRect, nativeRect);
            return base.Add(measure);
        }

        public void RemoveMeasuresOfCamera(int nuCam)
        {
            // Walking backwards lets RemoveAt shift only elements that have already been visited.
            for (int i = Count - 1; i >= 0; i--)
            {
                if (this[i].Camera == nuCam) RemoveAt(i);
            }
        }
        #endregion

        #region Use
        public void UpdateTime(Double offset)
        {
            // The sum is computed as a double and cast back to float for storage.
            foreach (StaticMeasure measure in this) measure.Time = (float)(measure.Time + offset);
        }
        public void UpdateTime(int nuVideo, Double offset)
        {
            foreach (StaticMeasure measure in this)
            {
                // NuVideo is Camera - 1, so this selects the same measures as Camera == nuVideo +
                // 1.
                if (measure.NuVideo == nuVideo) 
                { 
                    measure.Time = (float)(measure.Time + offset);
                }
            }
        }
        #endregion

        #region File
        public void PutTo(BinaryWriter bWriter)
        {
            // The count prefix tells GetFrom how many records follow.
            bWriter.Write(Count);
            foreach (StaticMeasure measure in this)
            {
                measure.PutTo(bWriter);
            }
        }

        public void GetFrom(BinaryReader bReader, int version)
        {
            // Any exception while reading ends loading quietly. Measures pushed before the failure
            // stay in the list, and no update notice is sent.
            try
            {
                int count = bReader.ReadInt32();
                for (int i = 0; i < count; i++)
                {
                    // This is the typeMeasure string that StaticMeasure.PutTo writes first, so
                    // measure.GetFrom starts reading at the name.
                    String type = bReader.ReadString();
                    StaticMeasure measure = StaticMeasure.CreateMeasure(type);
                    // Type strings that CreateMeasure does not recognise produce null and add
                    // nothing.
                    if (measure != null)
                    {
                        measure.GetFrom(bReader, version);
                        this.Push(measure);
                    }
                }
                if ( listChange != null )
                {
                    // A single notification with a null measure follows the whole batch, rather
                    // than one per record.
                    listChange((int)CMeasureArrayUpdInfo.ControlInfo.updateForm, null);
                }
            }
            catch
            {
            }
        }
        #endregion
    }
}
