/*
 * Undoable renumbering of the 2D markers of one video. UndoCmd_SetMarker2DNumber renumbers a
 * pointed marker on one image and records its old number in a Marker2DRenameInfo.
 * UndoCmd_RenameSequence2D keeps that same info object and repeats the exchange over a range of
 * images. Because OldNumber is filled only when the single-image command's Do runs, that Do must
 * come before the sequence command's Do. Each step marks the document changed and broadcasts the
 * info, so the views can refresh the images in the range.
 */
using Ralralin.Utility_classes;

namespace Ralralin.DocClasses.Markers_Classes
{
	/// <summary>
	/// Which 2D images of a video were renumbered (sent with Marker2DRenamed and Image2DChangedOnAllCameras).
	/// </summary>
	public class Marker2DRenameInfo
	{
		/// <summary>
		/// Index into doc.voies, the video whose images are renumbered.
		/// </summary>
		public int NuVoie;
		public int Im;
		public int LastIm;
		/// <summary>
		/// Set by UndoCmd_SetMarker2DNumber.Do, not by the constructor.
		/// </summary>
		public short OldNumber;
		public short NewNumber;

		public Marker2DRenameInfo(int nuVoie, int firstIm, int lastIm)
		{
			NuVoie = nuVoie;
			Im = firstIm;
			LastIm = lastIm;
		}
	}

	/// <summary>
	/// Gives a pointed 2D marker of an image the number of another marker; the point holding that number gets the old one.
	/// </summary>
	public class UndoCmd_SetMarker2DNumber : UndoCommand
	{
		private CDocument doc;
		private int markerIndex;
		/// <summary>
		/// -1 means no other point was given the old number.
		/// </summary>
		private int exchangedIndex = -1;
		public Marker2DRenameInfo Marker2DRenInfo;

		public UndoCmd_SetMarker2DNumber(CDocument doc, int nuVoie, int im, Marker markerToRename, Marker marker)
			: base()
		{
			this.doc = doc;
			markerIndex = markerToRename.Index;
			Marker2DRenInfo = new Marker2DRenameInfo(nuVoie, im, im);
			Marker2DRenInfo.NewNumber = marker.Number;
		}

		private CData2DAccess Data2DAccess { get { return doc.voies[Marker2DRenInfo.NuVoie].data2DAccess; } }

		public override void Do()
		{
			Image2D image = Data2DAccess.Data2D[Marker2DRenInfo.Im];
			// Read on each Do, so a Redo takes the number the point has at that moment.
			Marker2DRenInfo.OldNumber = image.Points[markerIndex].num;
			exchangedIndex = Data2DAccess.GetMarkerIndex(image, Marker2DRenInfo.NewNumber);
			// int.MaxValue is taken as no point with that number, and finding the renamed point
			// itself means nothing to exchange. Example: point 2 has number 5, point 4 has 7, and
			// NewNumber is 7: point 4 gets 5 and point 2 gets 7.
			if (exchangedIndex == int.MaxValue || exchangedIndex == markerIndex)
				exchangedIndex = -1;
			if (exchangedIndex >= 0)
				image.Points[exchangedIndex].num = Marker2DRenInfo.OldNumber;
			image.Points[markerIndex].num = Marker2DRenInfo.NewNumber;
			Changed();
		}

		public override void Undo()
		{
			Image2D image = Data2DAccess.Data2D[Marker2DRenInfo.Im];
			image.Points[markerIndex].num = Marker2DRenInfo.OldNumber;
			if (exchangedIndex >= 0)
				image.Points[exchangedIndex].num = Marker2DRenInfo.NewNumber;
			Changed();
		}

		public override void Redo()
		{
			Do();
		}

		public override string GetText()
		{
			return Utilities.GetString(CategoryMess.Info, "P_UndoMove_RenameMarker") + Marker2DRenInfo.NewNumber;
		}

		private void Changed()
		{
			doc.SetChanged(true);
			doc.BroadcastDocChanged(kDocChgReasons.Marker2DRenamed, Marker2DRenInfo);
		}
	}

	/// <summary>
	/// Applies the exchange of two marker numbers done on one image to a sequence of images (the reference image excepted).
	/// </summary>
	public class UndoCmd_RenameSequence2D : UndoCommand
	{
		private CDocument doc;
		private int firstIm;
		private int lastIm;
		private int refIm;
		private Marker2DRenameInfo renameInfo;

		public UndoCmd_RenameSequence2D(CDocument doc, int firstIm, int lastIm, int refIm, UndoCmd_SetMarker2DNumber setNumberCmd)
			: base()
		{
			this.doc = doc;
			this.firstIm = firstIm;
			this.lastIm = lastIm;
			this.refIm = refIm;
			renameInfo = setNumberCmd.Marker2DRenInfo;
		}

		public override void Do()
		{
			CData2DAccess data2DAccess = doc.voies[renameInfo.NuVoie].data2DAccess;
			// The range is clamped to the images that exist: with 100 images and lastIm 150, the
			// loop stops at 99, and a negative firstIm starts at 0.
			int last = lastIm < data2DAccess.Data2D.Count ? lastIm : data2DAccess.Data2D.Count - 1;
			for (int im = firstIm < 0 ? 0 : firstIm; im <= last; im++)
			{
				// The reference image is skipped because UndoCmd_SetMarker2DNumber has already
				// renumbered it.
				if (im != refIm)
					data2DAccess.ExchangeMarker(im, renameInfo.OldNumber, renameInfo.NewNumber);
			}
			doc.SetChanged(true);
			// The broadcast carries the unclamped range.
			Marker2DRenameInfo info = new Marker2DRenameInfo(renameInfo.NuVoie, firstIm, lastIm);
			info.OldNumber = renameInfo.OldNumber;
			info.NewNumber = renameInfo.NewNumber;
			doc.BroadcastDocChanged(kDocChgReasons.Marker2DRenamedOnSeq, info);
		}

		public override void Undo()
		{
			// Undo repeats Do, the same exchange of OldNumber and NewNumber over the range.
			Do();
		}

		public override void Redo()
		{
			Do();
		}

		public override string GetText()
		{
			return Utilities.GetString(CategoryMess.Info, "P_UndoMove_RenameMarker") + renameInfo.NewNumber;
		}
	}
}
