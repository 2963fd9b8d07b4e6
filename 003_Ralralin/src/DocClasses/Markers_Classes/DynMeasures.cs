/*
 * Holds a document's dynamic measures as a typed list over CBindingArrayList, with bulk operations
 * that walk every DynMeasure. Interactive adds and removals are not applied here; they are wrapped
 * in undo commands and passed to the document form's UndoMgr. Copy yields a snapshot list that
 * Restorefrom later loads back after undo or redo. Observers learn of changes through the
 * listChange callback, which takes a reason code and an optional measure. PutTo and GetFrom store
 * the list as an Int32 count followed by the measures.
 */
using System.Collections.Generic;
using System.IO;

namespace Ralralin.DocClasses.Markers_Classes
{
    /// <summary>
    /// Etats du tableau de mesures dynamiques
    /// </summary>
    public partial class DynMeasures : CBindingArrayList
    {
        /// <summary>
        /// Elements are cast to DynMeasure, so a stored object of any other type throws
        /// InvalidCastException on read.
        /// </summary>
        public new DynMeasure this[int index]
        {
            get { return (DynMeasure)base[index]; }
            set { base[index] = value; }
        }

        /// <summary>
        /// Positionne le paramètre Visible à 'value' pour toutes les mesures.
        /// </summary>
        public bool AllVisible
        {
            set
            {
                foreach (DynMeasure dm in this)
                    dm.Visible = value;

                // Observers are told once, after every flag is set, with reason 2 and no
                // particular measure.
                if (listChange != null)
                    listChange(2, null);
            }
        }
        /// <summary>
        /// Vire les objets graphiques des mesures. Appelé avant le rechargement
        /// des calibrations
        /// </summary>
        public void DisposeGraphicObjects()
        {
            foreach (DynMeasure dm in this)
                dm.DisposeGraphicObjects();
        }

        /// <summary>
        /// Crée et retourne une copie du tableau
        /// </summary>
        public DynMeasures Copy()
        {
            DynMeasures newList = new DynMeasures();
            for (int i = 0; i < Count; i++)
                newList.Add(this[i].Copy());

            return newList;
        }
        /// <summary>
        /// Appelé suite à un undo/redo. Recopie le contenu du tableau sauvegardé
        /// dans le tableau courant.
        /// </summary>
        public void Restorefrom(DynMeasures dms)
        {
            // Removes from the last index down so the remaining indices stay valid; the measure
            // objects of dms themselves are then added, and Update(null) runs once at the end.
            for (int i = Count - 1; i >= 0; i--)
                baseRemoveAt(i);

            foreach (DynMeasure dm in dms)
                baseAdd(dm);

            Update(null);
        }

        public void BroadcastChange(int MeasureNumber, int reason)
        {
            if (listChange != null)
            {
                // An index at or past Count sends nothing.
                if (MeasureNumber < Count)
                    listChange(reason, this[MeasureNumber]);
            }
        }

        public void BroadcastChange(DynMeasure measure, int reason)
        {
            if (listChange != null)
                listChange(reason, measure);
        }

        public void SetChanged()
        {
            foreach (DynMeasure dm in this)
                dm.Changed = true;
        }

        public void Add(CDocument thisDoc, DynMeasure dm)
        {
            // The measure is not inserted here; insertion is left to the command handed to the
            // undo manager.
            UndoCmd_DynMeasureAdd cmd = new UndoCmd_DynMeasureAdd(this, dm);
            thisDoc.GetItsDocForm().UndoMgr.AddUndoCommand(cmd);
        }

        public void Remove(CDocument thisDoc, int[] indexes)
        {
            List<DynMeasure> dms = new List<DynMeasure>();

            // Indices are turned into measure objects first, so the command refers to measures
            // rather than to positions that may shift.
            for (int i = 0; i < indexes.Length; i++)
                dms.Add(this[indexes[i]]);

            UndoCmd_DynMeasureRemove cmd = new UndoCmd_DynMeasureRemove(this, dms);
            thisDoc.GetItsDocForm().UndoMgr.AddUndoCommand(cmd);
        }

        public void RemoveAll(CDocument thisDoc)
        {
            // Passes every position, e.g. Count 3 gives {0, 1, 2}; an empty list still issues a
            // command with no measures.
            int[] indexes = new int[Count];
            for (int i = 0; i < Count; i++)
                indexes[i] = i;

            Remove(thisDoc, indexes);
        }


        public void UpdateNamesFrom(CMarkers markers)
        {
            foreach (DynMeasure dm in this)
                dm.UpdateNamesFrom(markers);
        }

        public void UpdateNumbersFrom(CMarkers markers)
        {
            foreach (DynMeasure dm in this)
                dm.UpdateNumbersFrom(markers);
        }



        public void PutTo(BinaryWriter bWriter)
        {
            bWriter.Write(Count);
            foreach (DynMeasure dm in this)
                dm.PutTo(bWriter);
        }


        public virtual void GetFrom(BinaryReader bReader, int version)
        {
            try
            {
                int n = bReader.ReadInt32();

                // GetFrom expects each entry to begin with an Int32 type code; a type for which
                // CreateMeasure returns null is not added.
                for (int i = 0; i < n; i++) // Et on les relit
                {
                    DynMeasure curMeasure = DynMeasure.CreateMeasure((DynMeasureTypes)bReader.ReadInt32());
                    if (curMeasure != null)
                    {
                        curMeasure.GetFrom(bReader, version);
                        // The list is not cleared first, so measures read here are appended after
                        // any already present.
                        Push(curMeasure);
                    }
                }

                if (listChange != null)
                    listChange(15, null);
            }
            catch { }
        }


    }
}
