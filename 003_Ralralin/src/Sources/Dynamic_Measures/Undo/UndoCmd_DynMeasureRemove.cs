/*
 * Records the removal of a list of dynamic measures so it can be undone. Do takes them out of the
 * collection, Undo puts the same instances back, and Redo repeats Do. A one-item list goes through
 * the single-measure Remove and Add calls; any other count uses the list overloads.
 */
using System.Collections.Generic;
using Ralralin.Utility_classes;

namespace Ralralin.DocClasses.Markers_Classes
{
	public class UndoCmd_DynMeasureRemove : UndoCommand
	{
		private DynMeasures dynamicMeasures;
		private List<DynMeasure> dmsList;

		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		public UndoCmd_DynMeasureRemove(DynMeasures dms, List<DynMeasure> dmList)
			: base()
		{
			dynamicMeasures = dms;
			dmsList = dmList;
		}

		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		public override void Do()
		{
			// Only a count of exactly one takes the single-measure path; an empty list falls
			// through to the list overload.
			if (dmsList.Count == 1)
				dynamicMeasures.Remove(dmsList[0]);
			else
				dynamicMeasures.Remove(dmsList);
		}

		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		public override void Undo()
		{
			if (dmsList.Count == 1)
				dynamicMeasures.Add(dmsList[0]);
			else
				dynamicMeasures.AddRange(dmsList);
		}

		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		public override void Redo()
		{
			Do();
		}

		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		public override string GetText()
		{
			if (dmsList.Count == 1)
				return Utilities.GetString(CategoryMess.Info, "P_UndoMove_RemoveMarker") + dmsList[0].Name;
			else
				return Utilities.GetString(CategoryMess.Info, "P_UndoMove_RemoveMarkers") + "," + dmsList.Count + ")";
		}
	}
}
