using System;
using System.Collections.Generic;
using System.Text;
using System.Drawing;
using Ralralin.Utility_classes;

namespace Ralralin.DocClasses.Markers_Classes
{
	/// <summary>
	/// Classe qui implémente l'engendrement de l'UndoCommand qui gère dans Undo/Redo l'ajout d'un saut.
	/// </summary>
	public class UndoCmd_StickAdd : UndoCommand
	{
		private CSegments mySegments;
		private Baton myBaton;
		/// <summary>
		/// Constructeur de UndoCmd_StickAdd.
		/// </summary>
		/// <param name="segments">La liste des éléments.</param>
		/// <param name="baton">L'élément ajouté.</param>
		public UndoCmd_StickAdd(CSegments segments, Baton baton)
		{
			// The same Baton instance is kept so that Undo removes exactly the object that was
			// added.
			mySegments = segments;
			myBaton = baton;
		}

		/// <summary>
		/// Méthode appelée pour exécuter l'action (premier appel celui de la requête ou Redo).
		/// </summary>
		public override void Do()
		{
			mySegments.Add(myBaton);
		}

		/// <summary>
		/// Méthode appelée pour défaire l'action (Undo).
		/// </summary>
		public override void Undo()
		{
			mySegments.Remove(myBaton);
		}

		/// <summary>
		/// Méthode appelée pour refaire l'action défaite (Redo).
		/// </summary>
		public override void Redo()
		{
			// Redo replays Do, so Do must work again after Undo.
			Do();
		}


		/// <summary>
		/// Méthode appelée pour avoir la description de l'action.
		/// </summary>
		/// <returns>Retourne la chaîne décrivant l'action effectuée.</returns>
		public override string GetText()
		{
			// The looked-up info message is followed by the baton name.
			return Utilities.GetString(CategoryMess.Info, 49070) + myBaton.Name;
		}
	}

	/// <summary>
	/// Classe qui implémente l'engendrement de l'UndoCommand qui gère dans Undo/Redo la suppression d'un ou plusieurs sauts.
	/// </summary>
	public class UndoCmd_SticksRemove : UndoCommand
	{
		private CSegments mySegments;
        private List<Baton> myBatons;
		/// <summary>
		/// Constructeur de UndoCmd_SticksRemove.
		/// </summary>
		/// <param name="segments">La liste des éléments.</param>
		/// <param name="batons">Les éléments supprimés.</param>
		public UndoCmd_SticksRemove(CSegments segments, List<Baton>batons)
		{
			mySegments = segments;
            myBatons = batons;
		}

		/// <summary>
		/// Méthode appelée pour exécuter l'action (premier appel celui de la requête ou Redo).
		/// </summary>
		public override void Do()
		{
            // A single baton goes through Add/Remove of one element. Any other count, including
            // zero, uses the list overloads.
            if (myBatons.Count == 1)
                mySegments.Remove(myBatons[0]);
            else
			    mySegments.Remove(myBatons);
		}

		/// <summary>
		/// Méthode appelée pour défaire l'action (Undo).
		/// </summary>
		public override void Undo()
		{
            if (myBatons.Count == 1)
                mySegments.Add(myBatons[0]);
            else
                mySegments.AddRange(myBatons);
		}

		/// <summary>
		/// Méthode appelée pour refaire l'action défaite (Redo).
		/// </summary>
		public override void Redo()
		{
			Do();
		}


		/// <summary>
		/// Méthode appelée pour avoir la description de l'action.
		/// </summary>
		/// <returns>Retourne la chaîne décrivant l'action effectuée.</returns>
		public override string GetText()
		{
            // One baton shows its name. Several show the count, e.g. "[3]".
            if (myBatons.Count == 1)
                return Utilities.GetString(CategoryMess.Info, 49090) + myBatons[0].Name;
            else
                return Utilities.GetString(CategoryMess.Info, 49116) + "[" + myBatons.Count + "]";
        }
	}


    /// <summary>
    /// Undoable color change of one baton, holding both the previous and the new color.
    /// </summary>
    public class UndoCmd_StickChangeColor : UndoCommand
    {
        private CSegments segments;
        private Baton baton;
        private Color oldColor;
        private Color newColor;


        /// <summary>
        /// Crée une instance de cette classe.
        /// </summary>
        /// <param name="segments">La liste des éléments.</param>
        /// <param name="baton">L'élément dont la couleur change.</param>
        /// <param name="newColor">La nouvelle couleur.</param>
        public UndoCmd_StickChangeColor(CSegments segments, Baton baton, Color newColor)
        {
            this.segments = segments;
            this.baton = baton;
            // The old color is read here, so the command must be built before the baton's color
            // changes.
            oldColor = baton.Color;
            this.newColor = newColor;
        }

        /// <summary>
        /// Exécute la commande.
        /// </summary>
        public override void Do()
        {
            segments.SetColor(baton, newColor);
        }

        /// <summary>
        /// Undo method.
        /// </summary>
        public override void Undo()
        {
            segments.SetColor(baton, oldColor);
        }

        /// <summary>
        /// Redo method.
        /// </summary>
        public override void Redo()
        {
            Do();
        }
        /// <summary>
        /// Texte.
        /// </summary>
        /// <returns>Retourne le texte descriptif de l'action effectuée.</returns>
        public override string GetText()
        {
            return Utilities.GetString(CategoryMess.Info, 49126) + baton.Name;
        }
    }



    /// <summary>
    /// Liste des sauts entre marqueurs
    /// </summary>
    public class CSticks : List <Stick>
    {
        /// <summary>
        /// Clear discards all computed distances. This rebuilds one stick per baton in segment
        /// order, and a duplicated baton gives duplicated sticks.
        /// </summary>
        public void CreateSticksList(CSegments srcSegmentList)
        {
            Clear();
            int l = srcSegmentList.Count;
            for (int i = 0; i < l; i++)
            {
                Baton bat = srcSegmentList[i];
                AddStick(bat.Number1, bat.Number2);
            }
        }


        public void UpdateSticksList(CSegments srcSegmentList)
        {
            // Walking backwards keeps RemoveAt from shifting entries that have not been checked
            // yet.
            for (int j = Count - 1; j >= 0; j--)
            {
                if (!IsStickInSegmentList(j, srcSegmentList))
                {
                    RemoveAt(j);
                }
            }
            // Missing batons are appended in reverse segment order. A baton listed twice yields
            // one stick, because the second check already finds the first one.
            int l = srcSegmentList.Count;
            for (int i = l - 1; i >= 0; i--)
            {
                Baton bat = srcSegmentList[i];
                if (!IsBatonInSticksList(bat))
                {
                    AddStick(bat.Number1, bat.Number2);
                }
            }
        }

        /// <summary>
        /// The index must be valid for this list.
        /// </summary>
        public bool IsStickInSegmentList(int index, CSegments srcSegmentList)
        {
            bool isIn = false;
            Stick stick = this[index];
            for (int i = srcSegmentList.Count - 1; i >= 0 && !isIn; i--)
            {
                Baton bat = srcSegmentList[i];
                // Endpoint order is ignored, so a baton (3,5) matches a stick (5,3).
                if ((bat.Number1 == stick.Number1 && bat.Number2 == stick.Number2) || (bat.Number1 == stick.Number2 && bat.Number2 == stick.Number1))
                {
                    isIn = true;
                }
            }
            return isIn;
        }


        public bool IsBatonInSticksList(Baton theBaton)
        {
            bool isIn = false;
            for (int i = Count - 1; i >= 0 && !isIn; i--)
            {
                Stick stick = this[i];
                if ((theBaton.Number1 == stick.Number1 && theBaton.Number2 == stick.Number2) || (theBaton.Number1 == stick.Number2 && theBaton.Number2 == stick.Number1))
                {
                    isIn = true;
                }
            }
            return isIn;
        }

        

        public void AddStick(int Number1, int Number2)
        {
            Stick stick = new Stick();
            stick.Number1 = Number1;
            stick.Number2 = Number2;
            Add(stick);
        }


        public List<CSticks> FindSticksByMarker (int nbMarqueurs)
        {
            List<CSticks> result = new List<CSticks>();
            CSticks stick = null;
            // Marker numbers start at 1, so result[k] holds the sticks touching marker k+1. A
            // marker with no stick gets an empty list. The same Stick object can appear in two
            // lists.
            for (int i = 1; i <= nbMarqueurs; ++i)
            {
                stick = new CSticks();
                for (int j = 0; j < this.Count; ++j)
                {
                    Stick tempStick = this[j];

                    if (tempStick.Number1 == i || tempStick.Number2 == i)
                    {
                        stick.Add(tempStick);
                    }
                }
                result.Add(stick);
            }

            return result;
        }

        /// <summary>
        /// Methode virtuelle pure, mais elle est réellement implmenté pour le cas 2D
        /// </summary>
        public virtual void CalculStickLength(int Im, CDataAccess dataPath)
        { }
    }
    /// <summary>
    /// Classe qui gère l'objet stick
    /// </summary>
    public class Stick 
    {

        public bool distAvailable;
        public double dist;
        public double vadist;
        public int Number1;
        public int Number2;
        /// <summary>
        /// Etat d'affichage du baton.
        /// </summary>
        public int etat1;
    }


    /// <summary>
    /// Acquisition de la distance des sauts en 2D
    /// </summary>
    public class CSticks2D : CSticks
    {
        /// <summary>
        /// Calcul des distances des sauts entre marqueurs
        /// </summary>
        /// <param name="Im">numero de l'acquisition</param>
        /// <param name="dataPath">acces aux données</param>
        public override void CalculStickLength(int Im, CDataAccess dataPath)
        {
            CData2DAccess data = dataPath as CData2DAccess;

            // Any access object that is not 2D leaves every stick untouched.
            if (data == null)
                return;
            SPoint2D pointSource = new SPoint2D();
            SPoint2D pointDest = new SPoint2D();
            int l = this.Count;
            for (int i = 0; i < l; i++)
            {
                Stick tempStick = this[i];
                // If either marker has no coordinate for this acquisition, the stick keeps its
                // previous dist, vadist and distAvailable.
                if (data.GetMarkerCoord(Im, tempStick.Number1, ref pointSource) && data.GetMarkerCoord(Im, tempStick.Number2, ref pointDest))
                {

                    double newDist = pointSource.DistanceTo(pointDest);
                    // distAvailable stays true once set, for as long as this stick exists.
                    if (tempStick.distAvailable)
                    {
                        // The first distance only sets distAvailable and leaves vadist unchanged.
                        // Later frames store the absolute change, e.g. 10.0 then 12.5 gives 2.5.
                        tempStick.vadist = System.Math.Abs(tempStick.dist - newDist);
                    }
                    else
                    {
                        tempStick.distAvailable = true;
                    }
                    tempStick.dist = newDist;
                }
            }
        }
    }
}
