/*
 * Holds time events as a list that stays in time order, with each event carrying the list's first
 * and last times and its predecessor's time. The mutators change one event, re-sort when the time
 * changes, and raise listChange with a BinderChange reason so that bound views can refresh.
 * Per-camera image freshness is tracked here and can be queried, and images are exported as JPEG
 * files or as one animated GIF per camera. The list is saved to XML, restoring a .bak copy if the
 * write fails, and to a binary stream that holds all event fields first and all images after them.
 */
using System;
using System.Collections.Specialized;
using System.IO;
using System.Drawing;
using System.Xml;
using System.Xml.Schema;
using System.Xml.Serialization;
using System.Windows.Forms;
using System.Runtime.Serialization.Formatters.Binary;
using System.Drawing.Imaging;

using Ralralin.Utility_classes;
using Ralralin.Measure;

namespace Ralralin.Time_Events
{
	public class CTimeEventArray : CBindingArrayList
	{
		float	firstTime;
		float	lastTime;
		/// <summary>
		/// When true, OnMeasureChanged ignores ChangeKeep, so a bulk load does not mark every image
		/// stale.
		/// </summary>
		bool	lLoading = false;

		/// <summary>
		/// Looked up again on each access; null when there is no startup object, and then
		/// video-time searches in FindByTime find nothing.
		/// </summary>
		CDocument m_document { get { return Program.startup != null ? Program.startup.CurrentDocument : null; } }
		/// <summary>
		/// Only grows: the Categories getter and AddCategories add to it, and Clear does not empty
		/// it.
		/// </summary>
		StringCollection	categoriesList = new StringCollection();

		public const string XmlElem_TimeEvents	= "TimeEvents";

		public CTimeEventArray()
		{
		this.firstTime = 0f;
		this.lastTime = 1f;
		}

		public new	TimeEvent	this[int  index] 
		{
		get 
			{
			return	(TimeEvent)base[index];
			}
		set 
			{
			base[index] = value;
			}
		}

		/// <summary>
		/// Each event releases its images before the references are dropped.
		/// </summary>
		public override void Clear()
		{
		for (int i = 0; i < Count; i++)
			{
			(this[i] as TimeEvent).ClearImages();
			}
		base.Clear();
		}
		
		public	TimeEvent GetLastItem()
		{
		// Callers need a non-empty list, because this reads index Count-1.
		return (TimeEvent)this[Count-1];
		}

		public void BroadcastChange(int TimeEventNumber, int reason)
		{
		// An index at or beyond Count is ignored without a broadcast.
		if (listChange != null && TimeEventNumber < Count)
			listChange(reason, (TimeEvent)this[TimeEventNumber]);
		}

		public	void	OnMeasureChanged(int reason, object obj)
		{
		// A StaticMeasure targets only the event within half a frame of its time, and only the
		// UpdateImages reason acts on it; other changes mark every event stale unless a load is in
		// progress.
		StaticMeasure measure = obj as StaticMeasure;
		if (measure != null)
			{
			TimeEvent tevent = this.FindByTime(measure.Time, true);
			if (tevent != null && reason == BinderChange.UpdateImages)
				{
				tevent.SetImagesUpdated(false);
				if (listChange != null)
					listChange(BinderChange.UpdateOneImage, tevent);
				}
			return;
			}

		if (reason == BinderChange.ChangeKeep && !Loading)
			{
			foreach (TimeEvent tevent in this)
				tevent.SetImagesUpdated(false);
			if (listChange != null)
				listChange(BinderChange.UpdateImages, null);
			}
		}

		public bool Loading
		{
		get { return lLoading;}
		set { lLoading = value;}
		}

		/// <summary>
		/// Insertion sort: p.Y is the element being placed and p.X its left neighbour. Each swap
		/// sends Move with the Point of the two swapped indexes, then both indexes step left.
		/// Example with times [3,1,2]: Y=1 swaps 3 and 1 and sends Move(0,1); Y=2 swaps 3 and 2 and
		/// sends Move(1,2), giving [1,2,3]. Equal times are never swapped, so ties keep their
		/// order.
		/// </summary>
		public	void ReorderTimeEvent()
		{
		if (this.Count < 2)
			{
			return;
			}

		Point p = new Point(0,1);

		do
			{
			p.X = p.Y - 1;
			while(p.X >= 0 && this[p.X].time > this[p.Y].time)
				{
				TimeEvent tmpTimeEvent = this[p.X];
				this[p.X] = this[p.Y];
				this[p.Y] = tmpTimeEvent;
				if (listChange != null)
					listChange(BinderChange.Move, p);// this is a special case: p is a Point
				p.X--;
				p.Y--;
				}
			p.Y++;
			}
		while (p.Y < this.Count);

		firstTime = this[0].time;
		lastTime = this[this.Count-1].time;
		// Refreshes the cached times on every event after the reorder.
		ComputeTimeDeltas(0);
		}

		/// <summary>
		/// Assumes the list is sorted. The first event gets its own time as previousTime, so its
		/// gap is zero. With firstIndex above zero, only the tail is rewritten, and earlier events
		/// keep their old firstTime and lastTime.
		/// </summary>
		public	void	ComputeTimeDeltas(int firstIndex)
		{
		if (Count == 0)
			return;
		firstTime = this[0].time;
		lastTime = this[this.Count-1].time;

		float	previousTime;

		if (firstIndex > 0)
			previousTime = this[firstIndex-1].time;
		else
			previousTime = firstTime;
		for (int index = firstIndex; index < Count; index++)
			{
			TimeEvent	aTimeEvent = this[index];
			aTimeEvent.firstTime = firstTime;
			aTimeEvent.lastTime = lastTime;
			aTimeEvent.previousTime = previousTime;
			previousTime = aTimeEvent.time;
			}
		}

		public int FindFirstEvent(out float timeMini, int fromIndex)
		{	// return index of the first event, starting at fromIndex
		TimeEvent	aTimeEvent;
		int	firstIndex = 0;
		int index;

		// If fromIndex is at or past Count, the result is 0 and timeMini stays 1e9. Ties keep the
		// earliest index because the comparison is strict.
		timeMini = 1e9f;
		for (index = fromIndex; index < Count; index++)
			{
      aTimeEvent = this[index];
			if (aTimeEvent.time < timeMini)
				{
        firstIndex = index;
        timeMini = aTimeEvent.time;
        }
      }
    return firstIndex;
		}

		/// <summary>
		/// Example with times 2, 5 and 9 at index 2: relative to start gives 9-2=7, otherwise the
		/// gap to index 1 gives 9-5=4. Index 0 in gap mode gives 0.
		/// </summary>
		public	float	GetRelativeTime(int TimeEventNumber, bool relativeToStart)
		{
		TimeEvent	atimeEvent = this[TimeEventNumber];
		float		aRelTime;

		if (relativeToStart)
			aRelTime = atimeEvent.time -firstTime;
		else
			{
			if (TimeEventNumber > 0)
				{
				aRelTime = atimeEvent.time;

				atimeEvent = this[TimeEventNumber-1];
				aRelTime -= atimeEvent.time;
				}
			else
				aRelTime = 0;
			}

		return aRelTime;
		}

		public	TimeEvent FindByName(string name)
		{
		TimeEvent theTimeEvent = null;
			{
			// The scan does not stop at a hit, so with duplicate names the highest index wins;
			// null when nothing matches.
			for (int i = 0; i < Count; i++)
				{
				if (this[i].name.Equals(name))
					theTimeEvent = this[i];
				}
			}
		return theTimeEvent;
		}

		public	TimeEvent FindByShortName(string shortName)
		{
		TimeEvent	theTimeEvent = null;
			{
			for (int i = 0; i < Count; i++)
				{
				if (this[i].shortName.Equals(shortName))
					theTimeEvent = this[i];
				}
			}
		return theTimeEvent;
		}

		public	TimeEvent FindByTime(float time, bool videoTime = false)
		{
		TimeEvent	theTimeEvent = null;
		// Exact float equality unless videoTime is set. In video mode the tolerance is
		// 500/FrameRate: at 25 fps that is 20, so an event at 1000 matches 980 to 1020. The last
		// match wins.
		for (int i = 0; i < Count; i++)
			{
			if (videoTime)
				{
				if (m_document != null)
					{
					double dVideoTimeBase = m_document.FrameRate;

		 // If time delta <=0.5 frame then images are updated
					if ( dVideoTimeBase!=0 && Math.Abs(this[i].time-time) <= 500/dVideoTimeBase) // 500 ms in 1 second
						theTimeEvent = this[i];
					}
				}
			else if (this[i].time == time)
				theTimeEvent = this[i];
			}
		return theTimeEvent;
		}

		public	TimeEvent FindEventBefore(float time, string nameStart)
		{
		int	i, thePos = -1;
		// Scanning backwards, the first hit is the highest-index event with a strictly smaller
		// time and the given name prefix; a null prefix matches every name.
		for (i = this.Count - 1; i >= 0; i--)
			{
			if (nameStart == null || this[i].name.StartsWith(nameStart))
				{
				if (this[i].time < time)
					{
					thePos = i;
					break;
					}
				}
			}
		return  thePos < 0 ? null : this[thePos];
		}

		public	TimeEvent FindEventAfter(float time, string nameStart)
		{
			int	i, thePos = -1;
			// Mirrors FindEventBefore from the front, with a strictly greater time.
			for (i = 0; i < this.Count; i++)
			{
				if ((nameStart == null || this[i].name.StartsWith(nameStart)) && (this[i].time > time))
				{
					thePos = i;
					break;
				}
			}
			return thePos < 0 ? null : this[thePos];
		}

		public	string[] Categories
		{
		// Merges each non-null event category into categoriesList and returns a copy in insertion
		// order, including categories added through AddCategories that no event uses.
		get	{
		// pass by all the tevents to collect categorie
			foreach (TimeEvent tevent in this)
				{
				string category = tevent.Category;
				if (category != null && !categoriesList.Contains(category))
					categoriesList.Add(category);
				}
			string[] list = new string[categoriesList.Count];
			categoriesList.CopyTo(list, 0);
			return list;
			}
		}

		public	void AddCategories(string[] categories)
		{
		for (int i = 0; i < categories.Length; i++)
			{
			if (!categoriesList.Contains(categories[i]))
				categoriesList.Add(categories[i]);
			}
		}

		public	void SetTime(int TimeEventNumber, float aTime)
		{
		// The re-sort can move the event, so the broadcast uses the saved reference, not the
		// index.
		TimeEvent aTimeEvent = this[TimeEventNumber];
		aTimeEvent.SetTime(aTime);
		ReorderTimeEvent();

		if (listChange != null)
			listChange(BinderChange.Changed, aTimeEvent);
		}

		public	void SetName(int TimeEventNumber, string aName)
		{
		this[TimeEventNumber].SetName(aName);

		// A name change is reported as Stops, while flags, shape and color changes are reported as
		// StopsDesc.
		if (listChange != null)
			listChange(BinderChange.Stops, (TimeEvent)this[TimeEventNumber]);
		}

		public	void SetShortName(int TimeEventNumber, string aShortName)
		{
		this[TimeEventNumber].SetShortName(aShortName);

		if (listChange != null)
			listChange(BinderChange.Stops, (TimeEvent)this[TimeEventNumber]);
		}

		public	void SetFlags(int TimeEventNumber, int theFlags)
		{
		this[TimeEventNumber].SetFlags(theFlags);

		if (listChange != null)
			listChange(BinderChange.StopsDesc, (TimeEvent)this[TimeEventNumber]);
		}

		public	void SetShape(int TimeEventNumber, int shape)
		{
		this[TimeEventNumber].SetShape(shape);

		if (listChange != null)
			listChange(BinderChange.StopsDesc, this[TimeEventNumber]);
		}

		public	void SetColor(int TimeEventNumber, Color color)
		{
		this[TimeEventNumber].Color = color;

		if (listChange != null)
			listChange(BinderChange.StopsDesc, this[TimeEventNumber]);
		}

		public	void TimeEventStopsChanged(int TimeEventNumber)
		{
		// Captured before the reorder, since its index may shift.
		TimeEvent	aTimeEvent = (TimeEvent)this[TimeEventNumber];

    ReorderTimeEvent();

		if (listChange != null)
			listChange(BinderChange.UpdateOneImage, aTimeEvent);
		}

		public	void CheckTimeLimits(float timeLimit)
		{
		// Clamping keeps a sorted list sorted because every clamped event ties at timeLimit.
		// Cached first, last and previous times are not refreshed here.
		foreach (TimeEvent aTimeEvent in this)
			{
			if (aTimeEvent.time > timeLimit)
				aTimeEvent.Time = timeLimit;
			}
		}
		
		// tevent images need some update

		public	void	SetImagesDirty()
		{
		foreach (TimeEvent tevent in this)
			tevent.SetImagesUpdated(false);
		if (listChange != null)
			listChange(BinderChange.UpdateImages, null);
		}

		public	int	CountTEWithImageToUpdate(int nuCamera)
		{
		int count;
		int	nb;
		// Counts events whose image for one camera is stale.
		for (count = nb = 0; count < Count; count++)
			{
			if (!(this[count] as TimeEvent).ImageUpdated(nuCamera))
				nb++;
			}
		return nb;
		}

		/// <summary>
		/// Pass -1 to start at index 0. The result is -1 only when the scan ends exactly at Count.
		/// </summary>
		public	int	NextTEWithImagesToUpdate(int nuCamera, int after)
		{
		int index = after+1;
		for (; index < Count && (this[index] as TimeEvent).ImageUpdated(nuCamera); index++);
		if (index == this.Count)
			index = -1;
		return index;
		}

		public	int	CountTEWithImagesToUpdate()
		{
		int count;
		int	nb;
		for (count = nb = 0; count < Count; count++)
			if (!(this[count] as TimeEvent).ImagesUpdated())
				nb++;
		return nb;
		}

		public	int	NextTEWithImagesToUpdate(int after)
		{
		int index = after+1;
		for (; index < this.Count && (this[index] as TimeEvent).ImagesUpdated(); index++);
		if (index == this.Count)
			index = -1;
		return index;
		}

		public void SaveImages(string fileName, ExportTEImagesFormat imageFormat, float scale)
		{
		// JPEG export passes the directory plus the file name without its extension as a base name
		// to each event. Formats other than Jpeg and AnimatedGif write nothing.
		if (imageFormat == ExportTEImagesFormat.Jpeg)
			{
			string	directory = Path.GetDirectoryName(fileName);
			SaveImages(directory +Path.DirectorySeparatorChar +Path.GetFileNameWithoutExtension(fileName), scale);
			}
		else
		if (imageFormat == ExportTEImagesFormat.AnimatedGif)
			SaveAnimatedGif(fileName, scale);
		}

		public void SaveAnimatedGif(string fileName, float scale)
		{
		// Each camera i gets "<base>.cam<i>.gif". Each frame's delay is the truncated time gap to
		// the next event, and the last frame gets 500: times 0, 200 and 700 give delays 200, 500
		// and 500. Any exception, including one from an empty list, ends the export silently.
		try
			{
			for (int nuCamera = m_document.NbVideo, i = 0; i < nuCamera; i++)
				{
				GifWriter gif = new GifWriter(Path.GetDirectoryName(fileName) +Path.DirectorySeparatorChar
					+Path.GetFileNameWithoutExtension(fileName) +".cam" +i +".gif", (int)Program.startup.CurrentDocument.FramePeriod, -1);
				MemoryStream	imageStream = new MemoryStream();
				int index = 0;
				for (; index < this.Count-1; index++)
					{
					TimeEvent tevent = (TimeEvent)this[index];
					computeBitmap(imageStream, tevent, i, scale);
					gif.WriteFrame(Image.FromStream(imageStream), (int)(((TimeEvent)this[index+1]).Time-tevent.Time));
					}
				computeBitmap(imageStream, (TimeEvent)this[index], i, scale);
				gif.WriteFrame(Image.FromStream(imageStream), 500);
				gif.Dispose();
				}
			}
		catch
			{}
		}

		/// <summary>
		/// The stream is rewound first, so one MemoryStream is reused for every frame. A scale
		/// strictly between 0 and 1 shrinks the image (0.5 turns 640x480 into 320x240); any other
		/// scale keeps full size.
		/// </summary>
		void computeBitmap(MemoryStream stream, TimeEvent tevent, int nuCamera, float scale)
		{
		stream.Position = 0;

		if (scale > 0 && scale < 1)
			{
			Image from = tevent.GetImage(nuCamera);
			Bitmap to = new Bitmap(from, new Size((int)(from.Width*scale), (int)(from.Height*scale)));
			to.Save(stream, ImageFormat.Gif);
			to.Dispose();
			}
		else
			tevent.GetImage(nuCamera).Save(stream, ImageFormat.Gif);

		}

		public	void SaveImages(String baseName, float scale)
		{
		try
			{
			foreach (TimeEvent tevent in this)
				tevent.SaveImages(baseName, scale);
			}
		catch
			{}
		}

		// IO

		public	 void LoadFromXml(string fileName)
     {
		// Appends to the current contents and does not re-sort, so file order is kept. Only
		// children named TimeEvent inside TimeEvents are read, and other elements are skipped.
		// Errors are swallowed, but finally still refreshes the cached times for whatever was
		// loaded.
		XmlReader reader = null;

		try
			{
			XmlReaderSettings settings = new XmlReaderSettings();
			settings.IgnoreComments = true;
			settings.IgnoreWhitespace = true;

			reader = XmlReader.Create(fileName, settings);
			while (reader.Read())
				{
				if (reader.NodeType == XmlNodeType.Element)
					{
					if (reader.Name.Equals(XmlElem_TimeEvents))
						{
						// Moves past the TimeEvents start tag; afterwards the reader advances
						// through GetFrom, SkipElement or Read.
						reader.Read();
						while (!(reader.NodeType == XmlNodeType.EndElement && reader.Name.Equals(XmlElem_TimeEvents)))
							{
							if (reader.NodeType == XmlNodeType.Element)
								{
								if (reader.Name.Equals(TimeEvent.XmlElem_TimeEvent))
									{
									TimeEvent aTimeEvent = TimeEvent.GetFrom(reader);
									if (aTimeEvent != null)
										Add(aTimeEvent);
									}
								else
									{
									XmlUtilities.SkipElement(reader);
									}
								}
							else
								reader.Read();
							}
						}
					else
						{
						XmlUtilities.SkipElement(reader);
						}
					}
				}
			}
		catch
			{
			}
		finally
			{
			if (reader != null)
				reader.Close();

			if (Count > 0)
				{
				firstTime = this[0].time;
				ComputeTimeDeltas(0);
				}
			}
		}

	
	public void SaveXml(string fileName)
		{
		// An existing file is first renamed to .bak. The backup is deleted only after a full
		// write; if anything throws earlier, finally removes the partial file and moves the backup
		// back. Exceptions still reach the caller.
		string backupName = null;
		XmlWriter writer = null;

		try
			{
			if (File.Exists(fileName))
				{
				backupName = fileName +".bak";
				File.Move(fileName, backupName);
				}

			XmlWriterSettings settings = new XmlWriterSettings();
			settings.Indent = true;
			writer = XmlWriter.Create(fileName, settings);

			writer.WriteComment(" File saved by RalralinMatic, version 5.3 ");
			writer.WriteStartElement(XmlElem_TimeEvents);

			foreach (TimeEvent aTimeEvent in this)
				aTimeEvent.PutTo(writer);

			writer.WriteEndElement();
			writer.Flush();
			writer.Close();
			writer = null;

			if (backupName != null)
				{
				File.Delete(backupName);
				backupName = null;
				}
			}
		finally
			{
			if (writer != null)
				writer.Close();

			if (backupName != null)
				{
				if (File.Exists(fileName))
					File.Delete(fileName);
				File.Move(backupName, fileName);
				}
			}
		}

  /// <summary>
  /// The binary layout is an Int32 count, then per event the name, short name, float time, flags,
  /// two float delays and the category (empty for null), then every event's images as JPEG in the
  /// same order. GetFrom reads this order back.
  /// </summary>
  public	void PutTo(BinaryWriter bWriter)
    {
    bWriter.Write(this.Count);
    for (int index = 0; index < Count; index++)
      {
      TimeEvent aTimeEvent = this[index];
      bWriter.Write(aTimeEvent.Name);
      bWriter.Write(aTimeEvent.ShortName);
      bWriter.Write(aTimeEvent.Time);
      bWriter.Write(aTimeEvent.flags);

		bWriter.Write(aTimeEvent.DelayBefore);	// v 9
		bWriter.Write(aTimeEvent.DelayAfter);	// v 9
		// string category
		if (aTimeEvent.Category != null)
			bWriter.Write(aTimeEvent.Category);	// v 9
		else
			bWriter.Write("");	// v 9
		}
    for (int index = 0; index < Count; index++)
      {
			this[index].PushImages(bWriter, ImageFormat.Jpeg);
      }
    }

		/// <summary>
		/// Events are built in a temporary list and pushed onto this one only after their images
		/// load. Fields after flags are read only for version 9 and later. Images use the reader
		/// from version 10 on, and BinaryFormatter on the base stream before that. An empty
		/// category means none, matching PutTo.
		/// </summary>
		public	void	GetFrom (BinaryReader bReader, int version)
			{
			CTimeEventArray bTimeEvents = new CTimeEventArray();
			TimeEvent	theTimeEvent;
			BinaryFormatter bb = new BinaryFormatter();

			try 
				{
				int count = bReader.ReadInt32 ();
				for (int index = 0; index < count; index++)
					{
					theTimeEvent = new TimeEvent();
					theTimeEvent.SetName(bReader.ReadString ());
					theTimeEvent.SetShortName(bReader.ReadString ());
					theTimeEvent.SetTime(bReader.ReadSingle ());
					theTimeEvent.SetFlags(bReader.ReadInt32 ());
					bTimeEvents.Add(theTimeEvent);
					if (version >= 9)
						{
						theTimeEvent.DelayBefore = bReader.ReadSingle();
						theTimeEvent.DelayAfter = bReader.ReadSingle();
						string category = bReader.ReadString();
						if (category.Length > 0)
							theTimeEvent.Category = category;
						}
					}
				// A count of zero throws here and is caught, so nothing is added and Cleared is
				// not sent. Deltas are computed within the loaded set only.
				firstTime = bTimeEvents[0].time;
				bTimeEvents.ComputeTimeDeltas(0);
				for (int index = 0; index < bTimeEvents.Count; index++)
					{
					if (version >= 10)
						bTimeEvents[index].GetImagesFrom(bReader);
					else
						bTimeEvents[index].GetImagesFrom(bb, bReader.BaseStream);
					Push(bTimeEvents[index]);
					}
				if (listChange != null)
					listChange(BinderChange.Cleared, null);	// signal time event changed if any
				}
			catch	(Exception)
				{}
			}

		}
	}
