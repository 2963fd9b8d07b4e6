using System;

namespace Ralralin
{
    /// <summary>Mode de mixage d'une vue vidéo.</summary>
    public enum MixModes
    {
        Car,
        Mix_FI
    }

    /// <summary>Dimension des éléments affichés (2D ou 3D).</summary>
    public enum DisplayElementDimention
    {
        d_2d,
        d_3d
    }

    /// <summary>Constantes du document.</summary>
    public static class Cmx
    {
        /// <summary>Code du commentaire d'un nouveau document.</summary>
        public const string MSG_NEW_DOCUMENT_COMMENT = "NewDocumentComment";
        /// <summary>Nom d'un nouveau document.</summary>
        public const string NewDocumentString = "Untitled";
    }

    /// <summary>Balises XML partagées par les graphes.</summary>
    public static class XmlTags
    {
        public const string XmlTag_TimeEventCategorie = "TimeEventCategories";
    }

    public static class UI_Helper
    {
        public const string degreeSym = "\u00b0";
    }

    public static class AviSettings
    {
        /// <summary>Qualité de compression par défaut (1 à 100).</summary>
        public const int DEFAULT_COMPRESSION_QUALITY = 75;
    }

    /// <summary>Session de capture (fenêtre principale).</summary>
    public class SessionInfo
    {
    }

    /// <summary>Appel asynchrone de la fenêtre principale.</summary>
    public class AsyncCall
    {
    }

    /// <summary>Gestion de l'impression: celle de la fenêtre principale.</summary>
    public static class PrintingManager
    {
        public static ICameraMixForm Current
        {
            get { return Program.startup; }
        }
    }
}

namespace Ralralin.Time_Events
{
    /// <summary>Taille des images des event times dans la liste.</summary>
    public enum DisplayTEMode
    {
        NoImages,
        BasicImages,
        LargeImages,
        ExtraLargeImages
    }

    /// <summary>Event times joués par la lecture des séquences.</summary>
    public enum TimeEventsPlayingOrder
    {
        EachTimeEvents,
        SelectedTimeEvents,
        SameCategory
    }

    /// <summary>Nouvelle position du curseur de temps (ms).</summary>
    public class TimeCursorEventArg : EventArgs
    {
        public TimeCursorEventArg(int time)
        {
            Time = time;
        }

        public int Time { get; private set; }
    }
}

namespace Ralralin.DocClasses.Markers_Classes
{
    public static class MarkersCommonData
    {
        /// <summary>Classe des textes des marqueurs et segments.</summary>
        public const string fClassString = "Markers";
    }
}

namespace Ralralin.Measure.DrawingTools
{
    /// <summary>Dessin des mesures statiques.</summary>
    public static class Measures
    {
        public const string FontName = "Arial";
        /// <summary>Format des valeurs affichées (décimales du NumberFormatInfo de la mesure).</summary>
        public const string MeasureCharFormat = "F";
    }
}

namespace Ralralin.ControlsLib
{
    /// <summary>Noms XML des catégories d'event times.</summary>
    public static class public_strings
    {
        public const string kEventCategory = "EventCategory";
        public const string kName = "Name";
        public const string kSelected = "Selected";
    }
}

namespace Ralralin.ApCode
{
    public enum AxisOrigines
    {
        Begin,
        Center,
        End
    }

    public enum AxisMode
    {
        None,
        Cross
    }
}

namespace Ralralin.ApCode.Pref
{
    public enum eCaptureDevices
    {
        DirectShow,
        GenICam
    }
}

namespace Ralralin.Setup
{
    /// <summary>Extensions des fichiers.</summary>
    public static class Paths
    {
        /// <summary>Pressions au format binaire Footscan ('B','v').</summary>
        public const string footscanFileExtension = ".fsb";
        /// <summary>Pressions exportées en texte par le logiciel footscan.</summary>
        public const string mixPressureDataFileExtension = ".txt";
        /// <summary>Documents (tests).</summary>
        public const string mixAuxFileExtension = ".cmx";
    }
}
