/*
 * Holds small helpers for graph documents: fixed graduation sizes and counts, a menu item that
 * carries an integer, and an event category that round-trips through XML. GetFrom reads one
 * element's attributes and skips the element in a finally block, so the reader moves past it
 * whether parsing succeeds, yields null or throws. PutTo writes name then selected, the order
 * GetFrom requires.
 */
using System;
using System.Windows.Forms;
using Ralralin.ControlsLib;
using System.Xml;

namespace Ralralin.DocClasses.Graph_Classes
{
    //structure qui défini quelques grandeurs essentielles
    public struct kGraduations
    {
        public const int Height = 5;
        public const int Width = 5;
        /// <summary>
        /// Mutable statics shared by all users, starting at 4 and 2 from the static constructor.
        /// </summary>
        public static int NbGrad_X, NbGrad_Y;
        static kGraduations()
        {
            NbGrad_X = 4;
            NbGrad_Y = 2;
        }
    }

    /// <summary>
    /// Classe qui gère un menu permettant de gérer l'affichage en N vues d'un graphe
    /// </summary>
    public class ToolStripIndexMenuItem : ToolStripMenuItem
    {
        public ToolStripIndexMenuItem(string text) : base(text) { }

        int zValue;
        public int Value
        {
            get { return zValue; }
            set { zValue = value; }
        }
    }

    public class TimeEventCategory
    {
        string zName;
        bool zSelected;
        public TimeEventCategory(string name, bool selected)
        {
            zName = name;
            zSelected = selected;
        }
        public string Name
        {
            get { return zName; }
            set { zName = value; }
        }
        public bool Selected
        {
            get { return zSelected; }
            set { zSelected = value; }
        }
        /// <summary>
        /// Compares only the name, ordinal and case-sensitive, ignoring Selected.
        /// </summary>
        public bool Equals(string name)
        {
            return zName.Equals(name);
        }


        public static string XmlElementName
        {
            get { return public_strings.kEventCategory; }
        }


        public static TimeEventCategory GetFrom(XmlReader reader)
        {
            TimeEventCategory tec = null;

            try
            {
                string[,] p = XmlUtilities.ReadElementAttributes(reader);
                // Name must be the first attribute and selected the second, or null is returned;
                // Boolean.Parse throws on anything other than true or false.
                if (p[0, 0].Equals(public_strings.kName) && p[1, 0].Equals(public_strings.kSelected))
                {
                    tec = new TimeEventCategory(p[0, 1], Boolean.Parse(p[1, 1]));
                }
            }
            finally
            {
                XmlUtilities.SkipElement(reader);
            }
            return tec;
        }

        public void PutTo(XmlWriter writer)
        {
            String[,] p = new String[2, 2];
            p[0, 0] = public_strings.kName;
            p[0, 1] = zName;
            p[1, 0] = public_strings.kSelected;
            // bool.ToString gives "True" or "False", which Boolean.Parse in GetFrom accepts.
            p[1, 1] = zSelected.ToString();

            XmlUtilities.WriteElement(writer, public_strings.kEventCategory, p);
        }
    }


}
