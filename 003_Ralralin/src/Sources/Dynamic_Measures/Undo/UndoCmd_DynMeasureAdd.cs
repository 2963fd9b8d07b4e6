/*
 * Records the addition of one dynamic measure so it can be undone. Do adds the stored measure to
 * the stored collection, Undo removes that same instance, and Redo simply repeats Do.
 */
using Ralralin.Utility_classes;

namespace Ralralin.DocClasses.Markers_Classes
{
	public class UndoCmd_DynMeasureAdd : UndoCommand
	{
		private DynMeasures dynamicMeasures;
		private DynMeasure dynMeasure;

		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		public UndoCmd_DynMeasureAdd(DynMeasures dms, DynMeasure dm)
			: base()
		{
			dynamicMeasures = dms;
			dynMeasure = dm;
		}

		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		public override void Do()
		{
			dynamicMeasures.Add(dynMeasure);
		}

		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		public override void Undo()
		{
			dynamicMeasures.Remove(dynMeasure);
		}

		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		public override void Redo()
		{
			// Redo keeps no state of its own, so after an Undo it puts back the very instance that
			// was removed.
			Do();
		}

		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		public override string GetText()
		{
			// The label is a localized prefix followed by the measure's Name.
			return Utilities.GetString(CategoryMess.Info, "P_UndoMove_AddMarker") + dynMeasure.Name;
		}
	}
}
