using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Text;
using System.IO;
using System.Windows.Forms;
using System.Drawing;
using System.Xml;
using System.Runtime.CompilerServices;
using Microsoft.WindowsAPICodePack.Dialogs;
using Ralralin.Document_Forms;
using Ralralin.Document_Forms.Pressures;
using Ralralin.Document_Forms.ViewForms;
using Ralralin.DocClasses;
using Ralralin.DocClasses.Markers_Classes;
using Ralralin.DocClasses.Variable_Classes;
using Ralralin.Measure;
using Ralralin.Time_Events;
using Ralralin.InOut;
using Ralralin.Utility_classes;
using System.Diagnostics;

namespace Ralralin
{
    /// <summary>
    /// Document de l'application
    /// </summary>
    public class CDocument : IDisposable
    {
        #region Private members
        private string name; // nom/prenom du sujet
        private int testNumber; // numero du test

        private DateTime dateTime; // date et heure de l'enregistrement

        private double duration; // duree de l'enregistrement
        private double[] durations; // durees des videos

        private int nbVidStream; // nombre de videos stream

        private double frameRate; // taux de rafraichissement du display pendant l'enregistrement

        private string comment; // commentaire quelconque

        private int nbVideo;  // nombre d'enregistrement video

        private int dnewImag = 0; // debut de la numerotation des images lors de la sauvegarde
        private int dbImag = 0, nbf;               // sequence des images lors de l'enregistrement
        private int fnImag = 0;

        // le document a ete modifie
        private bool dirty;
        private bool prev_dirty;

        // liste des fenetres associee au document
        private List<System.Windows.Forms.Form> animatedViews;

        // forms du document
        public docChangeDlg docChangeDlg;
        // la fenetre supportant le document
        private ICameraMixForm docForm;

        // prise de photo
        private bool photoPresent;
        private string photoFile;

        // nom du fichier du document associe au document
        private string fileName;

        // nom du fichier contenant les videos du document associe au document
        private string videoFullPath_r;

        // liste des videos importees en plus
        private StringCollection importedVideos;

        // les videos importees remplacent les videos enregistrees
        private bool isVideoImportedOnly;

        // data 2D
        public VoieVideo3DList voies;
        private bool dat2d_present;

        // l'enregistrement video est dans une serie de fichier
        private bool recVideoInPreparation;

        // l'enregistrement video a ete fait
        private bool recVideoPresent;

        // le document vient d'etre enregistre
        private bool docRecorded;

        // chargement du document en cours
        private bool aLaysLaysASuppr;

        // la correspondance des temps video
        public double[] SyncOffsets;

        // liste des fichiers video captures
        private StringCollection fileNames_r;

        // gestion des messages
        public CTimeEventArray itsTimeEventArray;

        // gestions des listes de forces
        public CVarArray tabvar;

        // gestion des mesures
        public Ralralin.Measure.CMeasureArray itsMeasures;

        // gestion des pressions
        public Footscan footscan;

        // les projecteurs video
        private List<IVideoProjector> videoProjectors;

        // gestion "calcule" des marquers dynamiques
        public CMarkers MarkersDef;

        // enregistrement des marqueurs
        public CSegments Segments;

        // definition des marqueurs dynamiques
        public DynMeasures DynMeasures;

        // fichier xml auxiliaire en cours d'ecriture
        private XmlWriter xw_w;
        private string xmlSavedPath_r;
        private string xmlBackupedPath_w;
        #endregion
        #region private static variables
        /// <summary>
        /// Written into the header by SaveFile. LoadFile gates its reads on versions 2 to 7, so a
        /// file at this version goes through every branch.
        /// </summary>
        private static int CURRENT_FORMAT_VERSION = 10;
        #endregion
        #region public constants

        /// <summary>
        /// Version d'interpretation des fichiers dans le
        /// format actuel
        /// </summary>

        public const string VersionString = "CmxFileVersion:";
        #endregion
        #region private shared members
        private static string xmlRoot = Utilities.GetCompanyName() + "_" + Utilities.GetProductName() + "_Doc"; // balise racine des fichiers xml de Process
        #endregion
        #region public functions
        /// <summary>
        /// construction simple: etats et variables initialises
        /// </summary>
        public CDocument()
        {
            this.comment = Utilities.GetString(CategoryMess.Info, Cmx.MSG_NEW_DOCUMENT_COMMENT) + Utilities.GetProductName();
            this.photoFile = "";

            // Four slots, matching the four native video numbers that CountVideoFiles, LoadFile
            // and SaveFile loop over.
            SyncOffsets = new double[4];

            this.animatedViews = new List<System.Windows.Forms.Form>();

            this.name = Cmx.NewDocumentString; // nom du document
            this.dateTime = System.DateTime.Now;

            this.nbVideo = 0;
            this.photoPresent = false; // pas de photo
            this.docForm = null;    // aucune fenetre attachee au document
            this.fileName = null; // aucun nom de fichier

            this.MarkersDef = new CMarkers();
            this.MarkersDef.listChange += MarkersDefChanged;
            this.Segments = new CSegments();
            this.Segments.listChange += SegmentsChanged;
            this.DynMeasures = new DynMeasures();
            this.DynMeasures.listChange += DynMeasuresChanged;

            this.itsTimeEventArray = new CTimeEventArray();
            this.itsTimeEventArray.listChange = new listChangeHandler(this.OnTimeEventChanged);
            this.itsMeasures = new CMeasureArray();
            this.itsMeasures.listChange += new listChangeHandler(this.itsMeasures_ListChanged);
            // Delegates run in subscription order: measure changes first mark the document dirty,
            // then reach the time event array.
            this.itsMeasures.listChange += new listChangeHandler(this.itsTimeEventArray.OnMeasureChanged);
            
            importedVideos = new StringCollection();

            this.videoProjectors = new List<IVideoProjector>();

            // Both receive a back-reference to this document, so they are built after every list
            // above exists.
            this.voies = new VoieVideo3DList(this);
            this.tabvar = new CVarArray(this);
        }
 
        [MethodImpl(MethodImplOptions.NoInlining)]
        public void Dispose()
        {
            // Views are closed before the lists are cleared. Clearing raises change notifications,
            // so the document ends up marked as changed.
            if (footscan != null)
                footscan.Dispose();
            CloseAnimatedViews();
            ClearDocument();
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void ClearDocument()
        {
            // Each Clear may notify. Handlers that accept the Cleared reason mark the document
            // changed, while SegmentsChanged and MarkersDefChanged ignore it.
            this.itsTimeEventArray.Clear();
            this.itsMeasures.Clear();
            this.DynMeasures.Clear();
            this.Segments.Clear();
            this.MarkersDef.Clear();
            this.tabvar.Clear();
        }

        /// <summary>
        /// attache la fenetre portant ce document
        /// </summary>
        /// <param name="aCameraMixForm">la fenêtre portant ce document</param>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public void SetDocForm(ICameraMixForm aCameraMixForm)
        {
            this.docForm = aCameraMixForm;
        }

        /// <summary>
        /// Returns the main window  of the document
        /// </summary>
        /// <returns>the main window or null</returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public ICameraMixForm GetItsDocForm()
        {
            return docForm;
        }

        /// <summary>
        /// Indique que le contenu du document a change
        /// ce changement est apparent par toutes les vues du document
        /// </summary>
        /// <param name="reason">type de modif du document</param>
        /// <param name="info">information sur la nature du changement</param>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public void BroadcastDocChanged(kDocChgReasons reason, object info)
        {
            // broadcast le changement aux fenetres associee a ce document
            // les callbacks doivent traiter l'information 
            // de maniere a eviter les cycles de modifications

            if(this.docChangeDlg != null)
                this.docChangeDlg(reason, info);
        }

        /// <summary>
        /// Initialise le document
        /// </summary>
        /// <param name="fileName">nom du fichier</param>
        /// <returns>true si le document est valide</returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public bool InitDoc(string fileName)
        {
            // aLaysLaysASuppr makes OnTimeEventChanged ignore notifications while the file is
            // read. Any exception is swallowed and yields false, just like a failed video check.
            bool ret = false;
            try
            {
                aLaysLaysASuppr = true;
                this.fileName = fileName;

                this.SuppressImportedVideo();
                LoadFile();
                // marque le document comme non modifie
                this.dirty = this.prev_dirty = false;
                CountVideoFiles();
                ret = CheckVideoFilesToBeAuthored();
                if(!ret)
                {
                    Utilities.ShowMessage("erreur fichiers video avec rtemps de creation differents", "Unité de synchronisation est manquante", MessageBoxButtons.OK, MessageBoxIcon.Hand);
                }
            }
            catch { }
            // Reached on every path because the catch swallows everything, so the flag never stays
            // set after a failed load.
            aLaysLaysASuppr = false;
            return ret;
        }

        /// <summary>
        /// Vérifie autant que possible si les fichiers video sont appairés
        /// </summary>
        /// <returns>true si les fichiers video sont d'un même enregistrement</returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private bool CheckVideoFilesToBeAuthored()
        {
            // Scans native files 1 to 4 and stops at the first missing one or the first one that
            // fails. With no native file at all the result is true.
            bool trueFalse = true;
            bool doneOK = false;

            // While the About window is visible, every existing file passes without being
            // examined.
            bool asAviAdAuthored = Ralralin.Registering.AboutForm.IsVisible(); // fenetre About ouverte: pas de verification

            for (int nuVideo = 1; trueFalse && !doneOK && (nuVideo <= 4); nuVideo++)
            {
                string fileName = GetVideoFileName(nuVideo, true);
                if(File.Exists(fileName))
                {
                    if (!asAviAdAuthored)
                    {
                        if (IsAviAuthored(fileName))
                            trueFalse = true;
                        else
                        {
                            DateTime last_LastWriteTime = File.GetLastWriteTime(fileName);
                            // Only the hour and minute are compared, and seconds are ignored. A
                            // document at 14:05 accepts a file written at 14:12 the same day
                            // (difference 7), but not one written at 14:15 (difference 10, and the
                            // test is strictly below 10).
                            long diff_min = Math.Abs((long)last_LastWriteTime.Hour * 60L + (long)last_LastWriteTime.Minute - ((long)(this.dateTime.Hour) * 60L + (long)dateTime.Minute));
                            if (last_LastWriteTime.Date.Equals(this.dateTime.Date) & diff_min < 10)
                                trueFalse = true;
                            else
                                trueFalse = false;
                        }
                    }
                }
                else
                    doneOK = true;
            }
            return trueFalse;
        }

        /// <summary>
        /// Vérifie si le fichier video a été produit par une application reconnue
        /// </summary>
        /// <returns>true si l'auteur du fichier video est reconnu</returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public bool IsAviAuthored(string fileName)
        {
            // Builds a player on a throwaway panel just to read the author tag. It is disposed on
            // both the success and the exception path, and any exception gives false.
            DraleTix.VideoPlayer vidPlay = null;
            bool ret = false;
            try
            {
                vidPlay = new DraleTix.VideoPlayer(new System.Windows.Forms.Panel(), Ralralin.Pref.Preferences.Play.PlayRendererType, 0);

                vidPlay.AddSrcFileName(fileName);

                string authorName = vidPlay.GetAuthorName();

                ((DraleTix.DSGraph)vidPlay).Dispose();
                vidPlay = null;

                // A null author, or one that starts with none of the listed prefixes, rejects the
                // file.
                if (authorName != null
                    && (authorName.StartsWith(Utilities.GetProductName())
                     || authorName.StartsWith("Ralralin")
                     || authorName.StartsWith("CameraMixerMP")
                     || authorName.StartsWith("Evvivo")
                        ))
                    ret = true;
                else
                    ret = false; // auteur inconnu: le fichier est refusé
            }
            catch
            {
                if (vidPlay != null)
                    ((DraleTix.DSGraph)vidPlay).Dispose();
            }
            return ret;
        }
        /// <summary>
        /// Vérifie le nombre de fichiers vidéo associé au document
        /// </summary>
        /// <returns>le nombre de fichiers vidéo associé au document</returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public int CountVideoFiles()
        {
            // Native files are counted consecutively from 1. A gap stops the count even if higher
            // numbers exist on disk.
            bool endLoop = false;                       // marque pour fin de boucle

            this.nbVideo = 0;            //initialise le nombre de videos à 0

            for (int nuVideo = 1; !endLoop && (nuVideo <= 4); nuVideo++)
            {
                if (File.Exists(GetVideoFileName(nuVideo, true)))
                    this.nbVideo++;
                else
                    endLoop = true;
            }

            // parcours la liste des importedFiles
            string folder = fileName != null ? Path.GetDirectoryName(fileName) : null;
            // Imported names are combined with the document folder. Path.Combine keeps a rooted
            // name as it is, so absolute paths still resolve. Imported files missing from disk are
            // not counted.
            for (int i = 0; i < importedVideos.Count; i++)
            {
                string importedFullPath;
                if (folder != null)
                    importedFullPath = Path.Combine(folder, importedVideos[i]);
                else
                    importedFullPath = importedVideos[i];
                if (File.Exists(importedFullPath))
                    this.nbVideo++;
            }

            if (this.nbVideo > 0)
                this.recVideoPresent = true;
            else
                this.recVideoPresent = false;

            return this.nbVideo;                         // retourne le nombre de videos
        }

        /// <summary>
        /// retourne le chemin du fichier vidéo dans le répertoire de projet
        /// </summary>
        /// <param name="nuVideo">index du fichier vidéoà retourner</param>
        /// <returns>the path of the video file of the document wether it
        /// is native for imported</returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public string GetVideoFileName(int nuVideo)
        {
            return GetVideoFileName(nuVideo, false);
        }
        /// <summary>
        /// retourne le chemin du fichier vidéo dans le répertoire de projet
        /// </summary>
        /// <param name="nuVideo">index du fichier vidéoà retourner</param>
        /// <param name="native">true pour le fichier natif uniquement false
        /// pour les fichiers imported</param>
        /// <returns>the path of the video file of the document wether it
        /// is native for imported</returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public string GetVideoFileName(int nuVideo, bool native)
        {
            string fullPath = null;             // path du fichier

            // count of real video files
            int realFilesCount = nbVideo;
            // realFilesCount is the number of native videos: nbVideo minus the imported ones,
            // which come after them in the numbering.
            if (importedVideos != null)
                realFilesCount -= importedVideos.Count;

            // cherche un vidéo natif dont l'index est inférieur au nombre de fichiers vidéo natif ou sucessifs existants
            if (native || nuVideo <= realFilesCount)
            {
                // cherche si le chemin est dans la liste des fichiers captures
                if (fileNames_r != null && nuVideo - 1 < fileNames_r.Count) 
                    fullPath = fileNames_r[nuVideo - 1];
                else
                    fullPath = null;

                // File.Exists(null) is false, so a missing captured entry falls through to the
                // path derived from the first video.
                if (!File.Exists(fullPath) && videoFullPath_r != null)
                {
                    // controle si d'extension autorisee
                    string extension = Path.GetExtension(videoFullPath_r);
                    // The comparison is case-sensitive, so a first-video path ending in ".AVI" is
                    // returned without derivation.
                    if (extension != null && extension.Equals(".avi")) // oui
                    {
                        // calcule le chemin de la video nuVideo à partir du chemin
                        // de la premiere video

                        fullPath = string.Copy(this.videoFullPath_r);
                        // The last five characters, "1.avi", are replaced: "C:\d\test_1.avi" with
                        // nuVideo 3 becomes "C:\d\test_3.avi".
                        if (fullPath.EndsWith("_1.avi"))
                        {
                            // supprime le rang et l'extension
                            fullPath = fullPath.Substring(0, this.videoFullPath_r.Length - 5);
                                                                                                              // ajoute le rang de la video et son extension
                            fullPath = fullPath + nuVideo.ToString() + extension;
                        }
                    }
                }
            }
            // sinon on cherche dans les fichiers vidéos les fichiers imported
            else if(importedVideos != null)
            {
                // With nbVideo 4 and 2 imported files, nuVideo 3 gives index 3-4+2-1 = 0 and
                // nuVideo 4 gives 1.
                int importedIndex = nuVideo - nbVideo + importedVideos.Count - 1; // index @ 0 dans importedVideos, partant du dernier ajouté
                string folder = fileName != null ? Path.GetDirectoryName(fileName) : null;
                // An index past the imported list yields null.
                if (importedIndex < importedVideos.Count)
                {
                    if (folder != null)
                        fullPath = Path.Combine(folder, importedVideos[importedIndex]);
                    else
                        fullPath = importedVideos[importedIndex];
                }
            }
            return fullPath;
        }

        #endregion
        #region public properties
        /// <summary>
        /// Nom du document sujet, le texte est égalment associé à 
        /// l'onglet du ViewProcessDocForm
        /// </summary>
        public string Name
        {
            get { return name; }
            // Broadcasts on every assignment, even when the value is unchanged.
            set
            {
                name = value;
                BroadcastDocChanged(kDocChgReasons.NameChanged, this);
            }
        }

        /// <summary>
        /// Numéro du document: dans le cas d'une série
        /// </summary>
        public int TestNumber
        {
            get { return testNumber; }
            set
            {
                testNumber = value;
                BroadcastDocChanged(kDocChgReasons.TestNumberChanged, this);
            }
        }
        /// <summary>
        /// fusion du nom du document sujet et de la série
        /// </summary>
        public string Name_TestNum
        {
            get
            {
                return name + " (" + testNumber;
            }
        }
        /// <summary>
        /// date de la photo au format court
        /// </summary>
        public string Date
        {
            get { return this.dateTime.ToShortDateString(); }
        }

        /// <summary>
        /// heure de la photo au format court
        /// </summary>
        public string Time
        {
            get { return this.dateTime.ToShortTimeString(); }
        }

        /// <summary>
        /// heure de la photo au format DateTime
        /// </summary>
        public DateTime DateTimeOfRecording
        {
            get { return dateTime; }
        }

        /// <summary>
        /// Durée de l'enregistrement
        /// </summary>
        public string DurationInSec
        {
            get { return Utilities.GetTimeString(duration, Utilities.TimeFormat.HHMMSSxx); }
        }

        /// <summary>
        /// Durée de l'enregistrement
        /// </summary>
        public double Duration
        {
            get { return duration; }
            set { duration = value; }
        }

        /// <summary>
        /// Nombre de videos de l'enregistrement
        /// </summary>
        public int NbVideo
        {
            get { return nbVideo; }
            set { nbVideo = value; }
        }

        public bool VideoImportedOnly
        {
            get { return isVideoImportedOnly; }
        }

        public string FileName
        {
            get { return fileName; }
            set { fileName = value; }
        }

        public string PhotoFile
        {
            get { return photoFile; }
            set { photoFile = value; }
        }

        public string Comment
        {
            get { return comment; }
            set { comment = value; }
        }


        /// <summary>
        /// raconte que le document correspond à un enregistrement
        /// à cheval sur plusieurs fichiers de vidéos
        /// </summary>
        public bool VideoFilesInPreparation
        {
            get { return recVideoInPreparation; }
            set { recVideoInPreparation = value; }
        }

        public bool Data2DPresent
        {
            get { return dat2d_present; }
            set { dat2d_present = value; }
        }

        #endregion
        #region public functions

        [MethodImpl(MethodImplOptions.NoInlining)]
        public void ResetSessionDate()
        {
            this.dateTime = DateTime.Now;                   // initialise date de la session a la date courante
        }

        // initialise la liste des fichiers video captures
        [MethodImpl(MethodImplOptions.NoInlining)]
        public void SetVideoCaptureFileNames(StringCollection videoFileNames)
        {
            // Null discards the captured list, so GetVideoFileName falls back to deriving paths
            // from videoFullPath_r.
            if (videoFileNames == null)
            {
                if (fileNames_r != null)
                    fileNames_r.Clear();
                fileNames_r = null;
                return;
            }

            if (fileNames_r == null)
                fileNames_r = new StringCollection();
            else
                fileNames_r.Clear();

            // nbVideo becomes the number of captured names and replaces any earlier count,
            // imported files included.
            this.nbVideo = 0;

            foreach (string sFile in videoFileNames)	// et initialise la liste des fichiers video
            {
                fileNames_r.Add(sFile);
                this.nbVideo++;
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public bool CheckAndWaitNewVideo()
        {
            // The dialog appears only while a recording spread over several files is being
            // prepared. Otherwise the check succeeds at once.
            if (recVideoInPreparation)
            {
                VideoFilesCheckerForm waitForm = new Document_Forms.VideoFilesCheckerForm(this);

                return waitForm.ShowDialog() == DialogResult.OK;
            }
            return true;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        void DynMeasuresChanged(int reason, object obj)
        {
            // Unlike SegmentsChanged, the Cleared reason also marks the document changed here.
            switch (reason)
            {
                case ListChangeReason.Added:
                case ListChangeReason.Modified:
                case ListChangeReason.Removed:
                case ListChangeReason.Restructured:
                case ListChangeReason.NameChanged:
                case ListChangeReason.NumberChanged:
                case ListChangeReason.Cleared:
                    this.SetChanged(true);
                    break;
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        void SegmentsChanged(int reason, object obj)
        {
            // The Cleared reason is not in this list, so clearing the segments leaves the dirty
            // flag untouched.
            switch (reason)
            {
                case ListChangeReason.Added:
                case ListChangeReason.Modified:
                case ListChangeReason.Removed:
                case ListChangeReason.Restructured:
                case ListChangeReason.NameChanged:
                case ListChangeReason.NumberChanged:
                    this.SetChanged(true);
                    break;
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        void MarkersDefChanged(int reason, object obj)
        {
            // Renaming or restructuring markers pushes the new names into segments and dynamic
            // measures before the document is marked changed.
            switch (reason)
            {
                case ListChangeReason.NameChanged:
                case ListChangeReason.Modified:
                case ListChangeReason.Restructured:
                    if (Segments != null)
                        Segments.UpdateNamesFrom(MarkersDef);
                    if (DynMeasures != null)
                        DynMeasures.UpdateNamesFrom(MarkersDef);
                    this.SetChanged(true);
                    break;
            }
        }

        /// <summary>
        /// Indique que le document a changé pour ce qui est des mesures
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        void itsMeasures_ListChanged(int reason, object obj)
        {
            // PostRestructure and UnitChanged count as changes here, but the Cleared reason does
            // not.
            switch (reason)
            {
                case ListChangeReason.Added:
                case ListChangeReason.NameChanged:
                case ListChangeReason.Modified:
                case ListChangeReason.Removed:
                case ListChangeReason.Restructured:
                case ListChangeReason.UnitChanged:
                case ListChangeReason.PostRestructure:
                case ListChangeReason.NumberChanged:
                    this.SetChanged(true);
                    break;
            }
        }

        /// <summary>
        /// recoit une notification de changement de la list d'event
        /// changée par l'utilisateur
        /// </summary>
        /// <param name="reason">raison du changement d'évent</param>
        /// <param name="obj">information sur le changement</param>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public void OnTimeEventChanged(int reason, object obj)
        {
            // Ignored during InitDoc so that filling the time events from the file does not mark
            // the document changed.
            if (aLaysLaysASuppr) return;
            switch (reason)
            {
                case ListChangeReason.Added:
                case ListChangeReason.NameChanged:
                case ListChangeReason.Modified:
                case ListChangeReason.Removed:
                case ListChangeReason.Restructured:
                case ListChangeReason.Cleared:
                case ListChangeReason.NumberChanged:
                case ListChangeReason.TimeChanged:
                    this.SetChanged(true);
                    break;
            }
        }

        // valide les modif de la liste de message
        [MethodImpl(MethodImplOptions.NoInlining)]
        public void SetChanged(bool isChanged)
        {
            // prev_dirty keeps the value from before this call. The save button always follows the
            // new flag when a window is attached.
            this.prev_dirty = this.dirty;
            this.dirty = isChanged;

            if (docForm != null)
                docForm.EnableSaveButton(isChanged);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public bool GetChanged()
        {
            return this.dirty;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public void SetPhoto(bool newPhotoTaken)
        {
            this.photoPresent = newPhotoTaken;
            SetChanged(true);
        }

        public bool PhotoPresent
        {
            get { return this.photoPresent; }
        }

        public bool VideoFilesPresent
        {
            get { return this.recVideoPresent; }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public void SetVideoFilesPresent()
        {
            // Dropping the cached first-video path stops GetVideoFileName from deriving names from
            // a previous document's video.
            this.recVideoPresent = true;
            this.videoFullPath_r = null;

        }

        public bool NewDocRecorded
        {
            get { return docRecorded; }
            // Only true marks the document changed. Setting false leaves the dirty flag as it is.
            set
            {
                docRecorded = value;
                if (docRecorded)
                    this.SetChanged(true);
            }
        }

        public double FrameRate
        {
            get { return this.frameRate; }
            set { this.frameRate = value; }
        }

        public double FramePeriod
        {
            // A zero frameRate gives infinity here, not an exception.
            get { return 1000.0 / this.frameRate; }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public int GetNbImage()
        {
            // Counts both ends: frameRate 25 and duration 4000 give 100 + 1 = 101 images.
            return (int)(this.frameRate * this.duration / 1000.0) + 1;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public int GetCurrentImage()
        {
            // Truncates: time 39 at frameRate 25 gives 0.975, so image 0.
            return (int)(Program.startup.GetCurrentTime() * this.frameRate / 1000.0);
        }

        /// <summary>
        /// Retourne le temps de l'image du début Sequence en cours
        /// </summary>
        /// <returns></returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public int GetDBTime()
        {
            return ConvImageToTime(dbImag);
        }
        /// <summary>
        /// retourne le n° de l'image du début Sequence
        /// </summary>
        /// <returns></returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public int GetDBImag()
        {
            return dbImag;
        }
        /// <summary>
        /// Place le n° de l'image du début Sequence
        /// </summary>
        /// <param name="Im"></param>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public void SetDBImag(int Im) { dbImag = Im; }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public int GetFNTime()
        {
            return ConvImageToTime(fnImag);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public int GetFNImag()
        {
            return fnImag;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public void SetFNImag(int Im) { fnImag = Im; }

        /// <summary>
        /// Fixe la plage de la timeBar à l'enregistrement entier
        /// </summary>
        /// <returns>le nombre d'images</returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public int FixSeqMax()
        {
            dnewImag = dbImag = 0;
            // The last index leaves out the extra image that GetNbImage counts: frameRate 25 and
            // duration 4000 give the range 0..99 and a return of 100.
            dnewImag = fnImag = (int)(this.duration * this.frameRate / 1000.0) - 1;
            BroadcastDocChanged(kDocChgReasons.PDImagChanged, null);
            return fnImag - dbImag + 1;
        }

        /// <summary>
        /// Fixe la plage de la timeBar à l'intervalle de temps indiqué
        /// </summary>
        /// <param name="ImP">image de début</param>
        /// <param name="ImD">image de fin</param>
        /// <returns>le nombre d'images</returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public int FixSequence(int ImP, int ImD)
        {
            // The bounds may come in either order, and the count includes both. (50, 20) sets
            // 20..50 and returns 31.
            this.dbImag = ImP < ImD ? ImP : ImD;
            this.fnImag = ImP < ImD ? ImD : ImP;
            BroadcastDocChanged(kDocChgReasons.PDImagChanged, null);
            return this.fnImag - this.dbImag + 1;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public int Get_Nbf_t()
        {
            return this.nbf;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public void Set_Nbf_t(int theNbft)
        {
            this.nbf = theNbft;
        }

        public int Nbf
        {
            get { return nbf; }
            set { nbf = value; }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public int ConvImageToTime(int Im)
        {
            // Im * 1000 is integer arithmetic before the division, and the result is truncated.
            // Image 1 at 30 gives 33, and ConvTimeToImage(33) gives 0.99, truncated to 0.
            return (int)(Im * 1000 / frameRate);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public int ConvTimeToImage(double time)
        {
            // Truncates toward zero, like ConvImageToTime.
            return (int)(time * this.frameRate / 1000.0);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public double GetImageTimeBase()
        {
            return 1000.0 / this.frameRate;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public double GetPeriod()
        {
            return 1000.0 / this.frameRate;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public double GetCurrentTime()
        {
            return Program.startup.GetCurrentTime();
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public void SetCurrentTime(double aTime, object timeSrcObj)
        {
            Program.startup.SetCurrentTime(aTime);
            BroadcastDocChanged(kDocChgReasons.NewCurrentTime, timeSrcObj);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public string AddTextToFileName(string aText)
        {
            // Keeps only the file name, not the folder: "C:\a\b.cmx" with "x" gives "b.cmx?x".
            return Path.GetFileNameWithoutExtension(fileName) + Path.GetExtension(fileName) + "?" + aText;
        }

        public int AnimatedViewCount
        {
            get { return animatedViews.Count; }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public void AddAnimatedView(object animatedObject)
        {
            System.Windows.Forms.Form form = animatedObject as System.Windows.Forms.Form;
            if (form != null)
                animatedViews.Add(form);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public void RemoveAnimatedView(object animatedObject)
        {
            System.Windows.Forms.Form form = animatedObject as System.Windows.Forms.Form;
            if (form != null)
                animatedViews.Remove(form);
        }

        /// <summary>
        /// Runs from the end so the indices stay valid if a closing form removes itself through
        /// RemoveAnimatedView.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public void CloseAnimatedViews()
        {
            // ferme tous les forms
            for (int i = animatedViews.Count - 1; i >= 0; i--)
                animatedViews[i].Close();
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public bool IsAnimationRunning()
        {
            return (Program.startup.Playing);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public void LoadFile()
        {
            try
            {
                if (File.Exists(fileName))
                {
                    // Encoding.Default must match the one SaveFile uses, or the length-prefixed
                    // strings will not read back.
                    BinaryReader br = new BinaryReader(File.OpenRead(fileName), Encoding.Default);

                    string versionString = br.ReadString();
                    // A file without the version prefix loads nothing. Projectors and the sequence
                    // range are still set up below.
                    if (versionString.StartsWith(VersionString))
                    {
                        string fileFormatVersionString = versionString.Substring(VersionString.Length, versionString.Length - VersionString.Length);
                        int formatVersion;
                        formatVersion = Convert.ToInt32(fileFormatVersionString);

                        /// lecture de données générales
                        name = br.ReadString();
                        testNumber = br.ReadInt32();
                        // Year, month, day, hour, minute and second, in the order SaveFile writes
                        // them.
                        dateTime = new DateTime(br.ReadInt32(), br.ReadInt32(), br.ReadInt32(), br.ReadInt32(), br.ReadInt32(), br.ReadInt32());
                        duration = br.ReadDouble();
                        comment = br.ReadString();

                        // Views are closed and the lists emptied only after the general fields are
                        // read and before the lists are filled from the file.
                        CloseAnimatedViews();
                        ClearDocument();

                        this.nbVideo = br.ReadInt32();

                        // Every read below must mirror SaveFile's write order exactly, and each
                        // version gate must match the version that added the field.
                        if (formatVersion >= 3)
                        {
                            for (int i = 0; i < 4; i++)
                                this.SyncOffsets[i] = br.ReadDouble();

                            int nbImported = br.ReadInt32();
                            this.SuppressImportedVideo();
                            // Names stored with "_native_" are read back with "_imported_" in its
                            // place.
                            for (int i = 0; i < nbImported; i++)
                                this.importedVideos.Add(br.ReadString().Replace("_native_", "_imported_"));
                        }
                        else
                            this.ClearSyncOffsets();

                        // Follows the "_<n>.avi" naming that SavevideoFullPath_r_File gives
                        // captured files, so GetVideoFileName can derive the other videos from it.
                        this.videoFullPath_r = Path.GetDirectoryName(fileName) + Path.DirectorySeparatorChar + Path.GetFileNameWithoutExtension(fileName) + "_1.avi";
                        // jusqu'au format 6 la image de photo n'etait pas codée
                        // la defaut est le path du document associé à l'extension JPG
                        if (formatVersion >= 7)
                        {
                            this.photoFile = br.ReadString();
                        }
                        else
                        {
                            this.photoFile =
                                Path.GetDirectoryName(fileName) + Path.DirectorySeparatorChar +
                                Path.GetFileNameWithoutExtension(fileName) + "."
                                + System.Drawing.Imaging.ImageFormat.Jpeg.ToString(); // on va comme d'habitude chercher la photo dans le même répertoire que le fichier ...
                        }

                        // Versions below 2 store no time events, and the list stays empty after
                        // the clear above.
                        if (formatVersion >= 2)
                        {
                            this.itsTimeEventArray.GetFrom(br, formatVersion);
                        }

                        // Below version 5, frameRate is not read and keeps its previous value.
                        if (formatVersion >= 4)
                        {
                            this.itsMeasures.GetFrom(br, formatVersion);

                            if (formatVersion >= 5)
                            {
                                frameRate = br.ReadDouble();
                                // An integer greater than zero flags a footprint block. The
                                // footscan gets the file version minus 4.
                                if (br.ReadInt32() > 0)
                                {
                                    // lit l'empreinte et l'adapte au mesures à partir des reperes
                                    footscan = new Footscan(br, formatVersion - 4, Ralralin.Pref.Preferences.Pressures.filterSize, Ralralin.Pref.Preferences.Pressures.interpolate);
                                    footscan.BuildFootBitmaps(true, 0, Ralralin.Pref.Preferences.Pressures.videoFramesOnly ? (int)frameRate : 0);
                                }
                            }
                        }
                        // Offsets in files older than version 6 are normalised, and measure times
                        // shifted with them.
                        if (formatVersion < 6)
                        {
                            AdaptRepereForcesFromNumberedMultiple();
                        }

                        // The main reader is closed before the side files are opened.
                        br.Close();
                        // lit le fichier 2d
                        LfS_r_dat2d();
                        // Nbf must come from the 2D data before the markers load, because
                        // LfM_markers trims and pads the markers to Nbf.
                        Nbf = this.voies.Nbf;
                        LfS_r_markers();

                        LfS_r_segmt();

                        LfS_r_DynMeasures();

                        // Segments and dynamic measures take their numbers from MarkersDef, so the
                        // markers are loaded first.
                        MarkersDef.AddUpTo(this.Nbf);

                        this.NewDocRecorded = false;
                        // Undoes the dirty flags raised by list notifications during the load.
                        this.SetChanged(false);
                    }
                    LoadVideoProjectors(); 
                }
                // Runs even when the file does not exist, taking the range from the current
                // duration and frameRate.
                FixSeqMax();
            }
            catch { throw; }
        }

        #endregion
        #region Standard save/load capture document

        /// <summary>
        /// présente un chemin standard pour le joueur d'un fichier de test,
        /// il est fonction du nom du document (sujet) et du numéro du test
        /// </summary>
        /// <param name="destFolder">répertoire de destination du fichier vidéo</param>
        /// <param name="checkIfExists">si true, le numéro est incrémenté tant qu'un fichier du même nom
        /// existe</param>
        /// <returns>le chemin standard pour l'enregistrement d'ne vidéo</returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public string GetStandardTestFilePath(string destFolder, bool checkIfExists)
        {
            // The test number is padded to four digits. With checkIfExists, "_1", "_2" and so on
            // are tried until a name is free.
            string standardTestFilePath = destFolder + Path.DirectorySeparatorChar + Name + " (" + TestNumber.ToString("0000") + ".avi";
            int n = 1;
            while (checkIfExists && File.Exists(standardTestFilePath))
            {
                standardTestFilePath = destFolder + Path.DirectorySeparatorChar + Name + " (" + TestNumber.ToString("0000") + ")_" + n + ".avi";
                n++;
            }

            return standardTestFilePath;
        }
        /// <summary>
        /// retourne le chemin du fichier où enregistrer le document ou le chemin par défaut
        /// </summary>
        /// <param name="destFolder">le chemin du répertoire de destination</param>
        /// <param name="alwaysFromTestFileName">toujours prendre le nom du fichier de test en cours</param>
        /// <param name="extension">l'extension du fichier</param>
        /// <param name="checkIfExists">true pour vérifier l'existence du fichier de destination</param>
        /// <returns></returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public string GetStandardFilePath(string destFolder, bool alwaysFromTestFileName, string extension,
            bool checkIfExists)
        {
            try
            {
                string shortName;
                if (alwaysFromTestFileName && fileName != null)
                    shortName = Path.GetFileNameWithoutExtension(fileName);
                else
                    shortName = Name + " (" + TestNumber.ToString("0000");

                // le répertoire de destination est-il accessible
                if (destFolder != null)
                {
                    // A folder that cannot be created counts as missing and falls back to the
                    // document's folder or the desktop.
                    try
                    {
                        if (!Directory.Exists(destFolder))
                            Directory.CreateDirectory(destFolder);
                    }
                    catch
                    {
                        destFolder = null;
                    }
                }

                // le répertoire de destination n'a pas convenu
                if (destFolder == null)
                {
                    // With no file name yet, the desktop is used.
                    if (fileName != null)
                        destFolder = Path.GetDirectoryName(fileName);
                    else
                        destFolder = Environment.GetFolderPath(Environment.SpecialFolder.Desktop);
                }

                string standardFilePath = destFolder + Path.DirectorySeparatorChar + shortName + extension;

                int n = 1;
                // The counter goes before the extension, which must include its leading dot. Any
                // exception in this method returns null.
                while (checkIfExists && File.Exists(standardFilePath))
                {
                    standardFilePath = destFolder + Path.DirectorySeparatorChar + shortName + "_" + n + extension;
                    n++;
                }
                return standardFilePath;
            }
            catch { return null;  }
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        public void SaveFile()
        {
            BinaryWriter bw = null;
            string fileName = null;
            string backupFileName = null;
            bool movedToBackup = false;

            try
            {

                // The current file is moved to ".000" so the catch below can put it back if
                // writing fails. An existing ".000" is deleted first.
                if (File.Exists(fileName = this.fileName))
                {
                    backupFileName = Path.GetDirectoryName(fileName) + Path.DirectorySeparatorChar + Path.GetFileNameWithoutExtension(fileName) + ".000";
                    if (File.Exists(backupFileName))
                        File.Delete(backupFileName);
                    File.Move(fileName, backupFileName);
                    movedToBackup = true;
                }

                // A null file name throws here. The exception is rethrown after the cleanup.
                bw = new BinaryWriter(File.Create(fileName), Encoding.Default);

                // The header becomes "CmxFileVersion:" followed by the number. LoadFile reads it
                // back with the same prefix.
                bw.Write(VersionString + CURRENT_FORMAT_VERSION); // accompagnement qui indique la version courante du format

                bw.Write(name);                             // ecrit les informations bloc informatio CmxFile
                bw.Write(testNumber);
                bw.Write(dateTime.Year);
                bw.Write(dateTime.Month);
                bw.Write(dateTime.Day);
                bw.Write(dateTime.Hour);
                bw.Write(dateTime.Minute);
                bw.Write(dateTime.Second);
                bw.Write(duration);
                bw.Write(comment);

                bw.Write(this.nbVideo);

                for (int i = 0; i < 4; i++)
                    bw.Write(SyncOffsets[i]);
                // Each name may be written relative to the document folder. Readers combine it
                // with that folder again.
                bw.Write(importedVideos.Count);
                for (int i = 0; i < importedVideos.Count; i++)
                {
                    string str;
                    // The branch depends on a static setting of ImportMoviesForm, not on the
                    // document.
                    if(ImportMoviesForm.UseRelativePath)
                        str = Utilities.GetRelativePath(importedVideos[i], Path.GetDirectoryName(fileName));
                    else
                        str = importedVideos[i];
                    bw.Write(str);
                }
                // Runs before photoFile is written because it may replace photoFile with the new
                // image path.
                SfM_Photo();

                bw.Write(photoFile);

                itsTimeEventArray.PutTo(bw);

                itsMeasures.PutTo(bw);

                bw.Write(frameRate);
                if (footscan != null)
                {
                    bw.Write(1);
                    footscan.PutTo(bw);
                }
                else
                    bw.Write(0);

                // renomme les fichiers video captures
                SavevideoFullPath_r_File();
                // sauvegarde le fichier 2d
                if (this.voies.Count > 0)
                    SavedatFile2DCoordinates(ref this.voies[0].data_b, TreeFolderNames.Org2DCoordinates);
                // The side files are written while the main file is still open. If one throws, the
                // catch restores only the main file, and videos already renamed stay renamed.
                string chemin_fichier = null;
                SfM_s_markers(ref chemin_fichier);
                string chemin_fichier1 = null;
                SfM_s_segmt(ref chemin_fichier1);
                string chemin_fichier2 = null;
                SfM_s_DynMeasures(ref chemin_fichier2);
                bw.Close();

                // détruit l'ancien fichier
                if (backupFileName != null)
                    File.Delete(backupFileName);

                // Runs after the backup is deleted. An exception from here on no longer leads to a
                // restore, because the backup is gone.
                SaveVideoProjectors();

                // Reached only when every write succeeded.
                this.SetChanged(false);		        // marquage du document inchange
                this.NewDocRecorded = false;
            }
            catch
            {
                if (bw != null)
                    bw.Close();
                // The backup exists only if the original was moved. Any partial new file is
                // deleted before the backup takes its name back.
                if (movedToBackup && File.Exists(backupFileName))
                {
                    if (File.Exists(fileName))
                        File.Delete(fileName);
                    File.Move(backupFileName, fileName);
                }
                throw;
            }
        }

        /// <summary>
        /// Manages the video files associated with the document
        /// when the image video rendering from the Process form 
        /// is used
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private string SavevideoFullPath_r_File()
        {
            // purge the list of native video file names
            if (fileNames_r != null)
            {
                int count;
                if ((count = fileNames_r.Count) > 0)
                {
                    string baseFileName = Path.GetDirectoryName(this.fileName) + Path.DirectorySeparatorChar + Path.GetFileNameWithoutExtension(this.fileName) + "_";

                    // rename the captured files after the document name
                    for (int i = count - 1; i >= 0; i--)
                    {
                        string destFileName = baseFileName + (i + 1).ToString() + ".avi";
                        if (File.Exists(destFileName))
                            File.Delete(destFileName);
                        // A failed move throws to SaveFile, and files already moved stay renamed.
                        File.Move(fileNames_r[i], destFileName);
                        Utilities.AddReadAccessRightdToAllUsersTo(destFileName);

                        if (i == 0)
                            videoFullPath_r = destFileName;
                    }

                    // After renaming, the captured list is dropped and the count recomputed from
                    // disk, so later lookups go through the derived names.
                    fileNames_r.Clear();
                    fileNames_r = null;
                    CountVideoFiles();
                }
            }
            return videoFullPath_r;
        }
        // сохранение фотографии,если она отображается
        [MethodImpl(MethodImplOptions.NoInlining)]
        public bool SfM_Photo()
        {
            string oldGifFileName = null;
            bool fileOk = false;
            try
            {
                // Exceptions, including one from a missing document window, are swallowed.
                if (photoPresent)
                {
                    Image image = docForm.GetPhoto();
                    // GIF and PNG keep their format, and anything else is saved as JPEG. The
                    // format name becomes the extension.
                    System.Drawing.Imaging.ImageFormat ff = image.RawFormat.Guid.Equals(System.Drawing.Imaging.ImageFormat.Gif.Guid) ? System.Drawing.Imaging.ImageFormat.Gif : image.RawFormat.Guid.Equals(System.Drawing.Imaging.ImageFormat.Png.Guid) ? System.Drawing.Imaging.ImageFormat.Png : System.Drawing.Imaging.ImageFormat.Jpeg;

                    // le nom du fichier contenant la photo est le nom du fichier de 
                    // sauvegarde du fichier vidéo
                    string newGifFileName =
                        Path.GetDirectoryName(fileName) + Path.DirectorySeparatorChar +
                        Path.GetFileNameWithoutExtension(fileName) + "."
                        + ff.ToString();

                    // The existing file is moved aside to ".bakGIF" whatever its format. A failed
                    // move is ignored.
                    if (File.Exists(newGifFileName))
                    {
                        // backup of the file
                        oldGifFileName =
                           Path.GetDirectoryName(fileName) + Path.DirectorySeparatorChar +
                           Path.GetFileNameWithoutExtension(fileName) + ".bakGIF";
                        try
                        {
                            if (File.Exists(oldGifFileName))
                                File.Delete(oldGifFileName);
                            File.Move(newGifFileName, oldGifFileName);
                        }
                        catch { }
                    }

                    // creation of the new file
                    try
                    {
                        // If saving fails, the moved-aside file is restored and photoFile is not
                        // changed.
                        Ralralin.Utility_classes.GifWriter.Save(image, newGifFileName);
                        photoFile = newGifFileName;
                    }
                    catch
                    {
                        // restauration of the file
                        if (oldGifFileName != null)
                            File.Move(oldGifFileName, newGifFileName);
                    }

                    // detruit l'ancien fichier
                    if (oldGifFileName != null)
                        File.Delete(oldGifFileName);
                }
                else
                {
                    // cleanup
                    if (photoFile != null && Path.GetFileNameWithoutExtension(photoFile).Equals(Path.GetFileNameWithoutExtension(fileName)) && File.Exists(photoFile))
                        File.Delete(photoFile);
                    // Emptied even when the file was kept because its base name differs from the
                    // document's.
                    photoFile = "";
                }
            }
            catch { }
            return fileOk;
        }

        #endregion
        #region le projecteur video, gestion de l'écran VP
        // gestion des écrans video projetables
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void SaveVideoProjectors()
        {
            // With no projectors, the XML file is neither written nor removed, and an existing one
            // stays on disk.
            if (this.videoProjectors.Count > 0)
            {
                XmlWriter xw = XmlInitializeDoc();
                if (xw != null)
                {
                    xw.WriteComment("contains parameters of the video projections");

                    for (int i = 0; i < this.videoProjectors.Count; i++)
                        this.videoProjectors[i].Save(xw);
                }
            }
            // Returns at once when no writer was opened.
            XmlFinalizeDoc();
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private bool LoadVideoProjectors()
        {
            // Projectors read here are added to the current list, which is not emptied first.
            bool succeeded = false;
            System.Xml.XmlReader xr = null;
            try
            {
                // A document without a file name gives a null path, and File.Exists(null) is
                // false, so nothing is read.
                string fileName = XmlPathName();
                if (File.Exists(fileName))
                {
                    System.Xml.XmlReaderSettings xrs = new System.Xml.XmlReaderSettings();
                    xrs.IgnoreComments = true;
                    xrs.IgnoreWhitespace = true;

                    // Comments and whitespace are skipped so that the loops below see only
                    // elements and end elements.
                    xr = System.Xml.XmlReader.Create(fileName, xrs);

                    // lit la racine
                    do
                        xr.Read();
                    while (xr.NodeType != System.Xml.XmlNodeType.Element);

                    // The root name is built as company_product_Doc by XmlInitializeDoc.
                    string root = xr.Name;
                    string[] names = root.Split('_');
                    if (names.Length != 3 && !names[0].Equals(Utilities.GetCompanyName()) && !names[2].Equals("Doc"))
                        throw new Exception(); // ce fichier ne concerne pas ce format de document

                    // Steps past the root start tag. The loop below runs until the root's end tag.
                    xr.Read();
                    // lit les élément du fichier
                    while (!(xr.NodeType == System.Xml.XmlNodeType.EndElement && xr.Name.Equals(root)))
                    {
                        // Unknown elements are skipped whole. VideoProjector.Load is expected to
                        // move the reader past its own element.
                        if (xr.NodeType == System.Xml.XmlNodeType.Element)
                        {
                            if (xr.Name.Equals(VideoProjector.XmlVP_Element))
                            {
                                IVideoProjector videoProjector = VideoProjector.Load(xr);
                                if(videoProjector != null)
                                    this.videoProjectors.Add(videoProjector);
                            }
                            else
                                XmlUtilities.SkipElement(xr);
                        }
                        else
                            xr.Read();
                    }

                    succeeded = true;
                }
            }
            catch { }
            finally
            {
                if (xr != null)
                    xr.Close();
            }
            return succeeded;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        string XmlPathName()
        {
            // No file name gives no XML path, and callers then write or read nothing.
            if (fileName == null) return null;
            return Path.GetDirectoryName(fileName) + Path.DirectorySeparatorChar + Path.GetFileNameWithoutExtension(fileName) + ".xml";
        }

        // produit les fichiers auxiliaires xml du document:
        [MethodImpl(MethodImplOptions.NoInlining)]
        XmlWriter XmlInitializeDoc()
        {
            try
            {
                // A writer that is already open is reused, so several savers write into the same
                // root element.
                if (xw_w != null)
                    return xw_w;

                xmlSavedPath_r = XmlPathName();
                if (xmlSavedPath_r == null)
                    return null;
                // The existing file is moved to ".xml.backup". If that name already exists, the
                // move throws, the exception is swallowed and null is returned.
                if (File.Exists(xmlSavedPath_r))
                {
                    xmlBackupedPath_w = xmlSavedPath_r + ".backup";
                    File.Move(xmlSavedPath_r, xmlBackupedPath_w);
                }

                XmlWriterSettings xrs = new XmlWriterSettings();
                xrs.Indent = true;
                xw_w = XmlWriter.Create(xmlSavedPath_r, xrs);

                xw_w.WriteComment(Utilities.GetProductName() + " files auxiliary to projects");
                xw_w.WriteComment("produced by " + Utilities.GetProductNameAndVersion());

                // Same root name that LoadVideoProjectors checks when it splits on '_'.
                xw_w.WriteStartElement(Utilities.GetCompanyName() + @"_" + Utilities.GetProductName() + "_Doc");
            }
            catch { }
            return xw_w;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        void XmlFinalizeDoc()
        {
            try
            {
                // Nothing was opened, so there is no backup to delete or restore.
                if (xw_w == null)
                    return;
                xw_w.WriteEndElement();
                xw_w.Flush();
                xw_w.Close();
                // Cleared before the backup is handled so the finally block does not close the
                // writer a second time.
                xw_w = null;

                // After a successful close the backup is deleted and its path cleared, so the
                // finally block restores the backup only when a step above threw.
                if (xmlBackupedPath_w != null)
                {
                    // destroy backup file 
                    File.Delete(xmlBackupedPath_w);
                    xmlBackupedPath_w = null;
                }
            }
            finally
            {
                if (xw_w != null)
                    xw_w.Close();
                // Restores the previous XML file over any partial one.
                if (xmlBackupedPath_w != null)
                {
                    // recover backupFile file 
                    if (File.Exists(xmlSavedPath_r))
                        File.Delete(xmlSavedPath_r);
                    File.Move(xmlBackupedPath_w, xmlSavedPath_r);
                }
            }
        }

        #endregion
        #region data 2D
        // labels de fichiers

        [MethodImpl(MethodImplOptions.NoInlining)]
        public bool LfS_r_dat2di()
        {
            try
            {
                // Same loading as LfS_r_dat2d but from the Id2DCoordinates tree. A failure leaves
                // dat2d_present as it was.
                CSagaFile fi = new CSagaFile(CSagaFile.FormCmxFileName(this.FileName, TreeFolderNames.Id2DCoordinates), TreeFolderNames.Id2DCoordinates);
                if (voies.r_dat2d(fi))
                {
                    this.dat2d_present = true;
                    return true;
                }
                return false;
            }
            catch { return false; }
        }
        /// <summary>
        /// charge les fichier des voies
        /// </summary>
        /// <returns>true if loading probes in file</returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public bool LfS_r_dat2d()
        {
            try
            {
                // dat2d_present is only ever set here, never reset, so a failed read keeps an
                // earlier true.
                CSagaFile fi = new CSagaFile(CSagaFile.FormCmxFileName(this.FileName, TreeFolderNames.Org2DCoordinates), TreeFolderNames.Org2DCoordinates);
                if (voies.r_dat2d(fi))
                {
                    this.dat2d_present = true;
                    return true;
                }
                return false;
            }
            catch { return false; }
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        private bool SavedatFile2DCoordinates(ref string fileName, TreeFolderNames folderName)
        {
            try
            {
                // Images 0 to GetNbImage() - 1 are written, and fileName receives the path
                // actually used.
                if (dat2d_present)
                {
                    CSagaFile fi = new CSagaFile(this, fileName, folderName, false);
                    if (fi.PreserveOld())
                    {
                        voies.s_dat2d(fi, 0, GetNbImage() - 1);
                        fi.PurgeOld();
                        fileName = fi.GetPath();
                        return true;
                    }
                }
                return false;
            }
            catch { return false; }
        }
        #endregion
        #region marqueursre fichiers
        [MethodImpl(MethodImplOptions.NoInlining)]
        public bool LfS_r_markers()
        {
            // lit de manière inconditionelle le fichier des labels
            // et le patche de manière à avoir un marquage à partir de 
            // l'image 0 jusqu'à la dernière image

            string fileName = CSagaFile.FormCmxFileName(this.FileName, TreeFolderNames.MarkersDefinitions);
            return LfM_markers(fileName);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public bool LfM_markers(string fileName)
        {
            CSagaFile fi = null;
            bool loaded = false;
            try
            {
                fi = new CSagaFile(fileName, TreeFolderNames.MarkersDefinitions);
                // The markers are replaced only when this check returns 0. Otherwise the current
                // markers are kept.
                if ((int)fi.tvers(2, 1) == 0)
                {
                    MarkersDef.Purge();
                    MarkersDef.GetFrom(fi.BinaryReaderStream, fi.Version);
                    fi.Close();
                    loaded = true;
                }

                // purger les images au-delà de Nbf
                MarkersDef.PurgeAfter(Nbf - 1);
                // Trimming and padding run whether or not the file was read, so the markers always
                // span images 0 to Nbf - 1.
                MarkersDef.AddUpTo(Nbf);

                return loaded;
            }
            catch
            {
                if (fi != null)
                    fi.Close();
                return false;
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public bool SfM_s_markers(ref string fileName)
        {
            CSagaFile fi = null;
            bool marquersSaved = false;
            // An empty list writes nothing and leaves any existing file on disk.
            if (MarkersDef.Count == 0)
                return marquersSaved;

            try
            {
                fi = new CSagaFile(this, fileName, TreeFolderNames.MarkersDefinitions, false);
                if (fi.PreserveOld())
                {

                    // The version written here must be accepted by the tvers call in LfM_markers.
                    fi.putvers(true, 2);

                    MarkersDef.PutTo(fi.BinaryWriterStream);

                    marquersSaved = fi.PurgeOld();
                    fileName = fi.GetPath();
                    marquersSaved = true;
                }
            }
            catch
            {
                if (fi != null)
                    fi.Close();
            }
            return marquersSaved;
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        public bool LfS_r_segmt()
        {
            string fileName = CSagaFile.FormCmxFileName(this.FileName, TreeFolderNames.SticksDefinitions);
            return LfM_segmt(fileName);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public bool LfM_segmt(string fileName)
        {
            CSagaFile fi = null;
            bool loaded = false;
            try
            {
                fi = new CSagaFile(fileName, TreeFolderNames.SticksDefinitions);
                if ((int)fi.tvers(1, 1) == 0)
                {
                    Segments.Clear();

                    Segments.GetFrom(fi.BinaryReaderStream);
                    fi.Close();

                    // Needs MarkersDef loaded first, which is why LoadFile reads markers before
                    // segments.
                    Segments.UpdateNumbersFrom(MarkersDef);

                    loaded = true;
                }
            }
            catch
            {
                if (fi != null)
                    fi.Close();
            }
            return loaded;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public bool SfM_s_segmt(ref string fileName)
        {
            CSagaFile fi = null;
            bool segmsSaved = false;
            // An empty list writes nothing and leaves any existing file on disk.
            if (Segments.Count == 0)
                return segmsSaved;

            try
            {
                fi = new CSagaFile(this, fileName, TreeFolderNames.SticksDefinitions, false);
                if (fi.PreserveOld())
                {

                    fi.putvers(true, 1);

                    Segments.PutTo(fi.BinaryWriterStream);

                    segmsSaved = fi.PurgeOld();
                    fileName = fi.GetPath();
                    segmsSaved = true;
                }
            }
            catch
            {
                if (fi != null)
                    fi.Close();
            }
            return segmsSaved;
        }

        #endregion
        #region dynamic measures
        [MethodImpl(MethodImplOptions.NoInlining)]
        public bool LfS_r_DynMeasures()
        {
            CSagaFile fi = null;
            bool loaded = false;
            try
            {
                fi = new CSagaFile(CSagaFile.FormCmxFileName(this.FileName, TreeFolderNames.DynMeasuresDeinitions), TreeFolderNames.DynMeasuresDeinitions);
                if ((int)fi.tvers(1, 1) == 0)
                {
                    // Emptied only once the version check passes, so a rejected file keeps the
                    // current dynamic measures.
                    this.DynMeasures.Clear();

                    this.DynMeasures.GetFrom(fi.BinaryReaderStream, fi.Version);
                    fi.Close();

                    // Depends on MarkersDef being loaded first, like the segments.
                    this.DynMeasures.UpdateNumbersFrom(MarkersDef);

                    loaded = true;
                }
            }
            catch
            {
                if (fi != null)
                    fi.Close();
            }
            return loaded;
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        public bool LfM_DynMeasures(string fileName)
        {
            // Always returns false without reading anything.
            return false;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public bool SfM_s_DynMeasures(ref string fileName)
        {
            CSagaFile fi = null;
            bool segmsSaved = false;

            // Unlike markers and segments, an empty list deletes the existing file. A null
            // fileName is first resolved from the document name.
            if (this.DynMeasures.Count == 0)
            {
                // pas de mesures dynamiques: supprime le fichier existant
                if (fileName == null)
                    fileName = CSagaFile.FormCmxFileName(this.FileName, TreeFolderNames.DynMeasuresDeinitions);

                if (fileName != null && File.Exists(fileName))
                    File.Delete(fileName);

                return segmsSaved;
            }

            try
            {
                fi = new CSagaFile(this, fileName, TreeFolderNames.DynMeasuresDeinitions, false);
                if (fi.PreserveOld())
                {

                    fi.putvers(true, 1);

                    this.DynMeasures.PutTo(fi.BinaryWriterStream);

                    segmsSaved = fi.PurgeOld();
                    fileName = fi.GetPath();
                    segmsSaved = true;
                }
            }
            catch
            {
                if (fi != null)
                    fi.Close();
            }
            return segmsSaved;
        }
        #endregion
        #region manage imported and translated video files

        /// <summary>
        /// Supprime les videos importées associées au document
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public void SuppressImportedVideo()
        {
            // Also clears the imported-only state. nbVideo is left unchanged.
            importedVideos.Clear();
            this.isVideoImportedOnly = false;
        }
        /// <summary>
        /// importe une image video
        /// </summary>
        /// <param name="movieFileNames">une liste de fichiers video</param>
        /// <param name="replaceVideo">si true, les videos sont replacées,
        /// si false les videos sont ajoutées</param>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public void AddImportedMovies(string[] movieFileNames, bool replaceVideo)
        {
            // Replacing drops the earlier imports before the new names are added.
            if (replaceVideo)
                SuppressImportedVideo();

            isVideoImportedOnly = replaceVideo;
            importedVideos.AddRange(movieFileNames); // ajoute les fichiers importés à la suite
            
            if (replaceVideo)
            {
                this.nbVideo = importedVideos.Count;

                // With no document file, imported names are used as given in CountVideoFiles and
                // GetVideoFileName, and no XML file is saved.
                this.FileName = null;

                // à cause de cette mise en cache, la non mise à zéro entre les
                // documents videocapture entraîne un Fail de Countvideo
                this.videoFullPath_r = null;// on peut oublier le vidéo d'un autre process
                this.Name = "unknown";
                this.TestNumber = 0;
                this.PhotoFile = null;
                this.dateTime = DateTime.Now;
                this.itsTimeEventArray.Clear();
                this.itsMeasures.Clear();
                ClearSyncOffsets();
            }
            else
            {
                // suppress measures of the camera to be synchronised
                for (int nuVideo = this.nbVideo + 1; nuVideo <= this.nbVideo + movieFileNames.Length; nuVideo++)
                    itsMeasures.RemoveMeasuresOfCamera(nuVideo);

                // Only the first new slot is zeroed, in an array of four. With 2 native videos and
                // 1 added, the measures of camera 3 are removed, SyncOffsets[2] becomes 0 and
                // nbVideo becomes 3.
                this.SyncOffsets[this.nbVideo] = 0;
                this.nbVideo += movieFileNames.Length;
            }
            this.recVideoPresent = true;
        }

        /// <summary>
        /// nettoye le tableau des offsets de synchronisation des videos
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public void ClearSyncOffsets()
        {
            // Only the first nbVideo slots are zeroed. The others keep their values.
            for (int i = 0; i < this.nbVideo; i++)
                this.SyncOffsets[i] = 0.0;
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void AdaptRepereForcesFromNumberedMultiple()
        {
            // adapte les offsets et les mesures pour un enregistrement absolu à partir de temps 0
            // n'est pas utile pour les nouveaux enregistrments mis à zero d'office

            double[] offsets = new double[this.nbVideo];
            // Offsets {-2, 0, 3}: the minimum -2 is removed first, giving {0, 2, 5}.
            double min = double.MaxValue;
            for (int i = 0; i < this.nbVideo; i++)
            {
                offsets[i] = SyncOffsets[i];
                if (SyncOffsets[i] < min)
                    min = SyncOffsets[i];
            }
            if (min < 0)
                for (int i = 0; i < this.nbVideo; i++)
                    SyncOffsets[i] -= min;

            // The maximum is 5, so the offsets become {5, 3, 0}: the video with the largest offset
            // gets 0, and the measures are shifted by 5.
            double maxOffset = double.MinValue;
            for (int nuVideo = 0; nuVideo < this.nbVideo; nuVideo++)
            {
                if (SyncOffsets[nuVideo] > maxOffset)
                    maxOffset = SyncOffsets[nuVideo];
            }

            for (int nuVideo = 0; nuVideo < this.nbVideo; nuVideo++)
                SyncOffsets[nuVideo] = Math.Abs(SyncOffsets[nuVideo] - maxOffset);

            // adjust accordingly measures
            itsMeasures.UpdateTime(maxOffset);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public void SetSyncOffsets(double[] offsets)
        {
            // offsets must hold at least nbVideo entries.
            for (int i = 0; i < nbVideo; i++)
                SyncOffsets[i] = offsets[i];
        }
        public int NbVideoStream
        {
            get { return nbVidStream; }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public double ComputeDuration(double[] durations)
        {
            // nbVidStream follows the number of durations given, and the common-time properties
            // loop over that count.
            this.nbVidStream = durations.Length;
            double duration = ComputeDuration(this.nbVidStream, durations, this.SyncOffsets);
            this.Durations = durations;
            return duration;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static double ComputeDuration(int nbVideo, double[] durations, double[] syncOffsets)
        {
            // Durations {10, 12} with offsets {3, 0} give max(13, 12) = 13. An empty array gives
            // double.MinValue.
            double maxDuration = double.MinValue;
            for (int i = 0; i < nbVideo; i++)
            {
                if (durations[i] + syncOffsets[i] > maxDuration)
                    maxDuration = durations[i] + syncOffsets[i];
            }
            return maxDuration;
        }
        public double[] Durations
        {
            get { return durations; }
            set { durations = value; }
        }

        public double FirstCommonTime
        {
            // first time for which all the videos have data 
            // (excluding the post end of data of each individual video)
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                // The largest offset: {3, 0} gives 3. With no streams the result is
                // double.MinValue.
                double max = double.MinValue;
                for (int nuVideo = 0; nuVideo < nbVidStream; nuVideo++)
                {
                    if (SyncOffsets[nuVideo] > max)
                        max = SyncOffsets[nuVideo];
                }
                return max;
            }
        }
        public double LastCommonTime
        {
            // last master time for which any of the videos has valid data
            [MethodImpl(MethodImplOptions.NoInlining)] 
            get
            {
                // The earliest end: durations {10, 12} with offsets {3, 0} give min(13, 12) = 12.
                // Relies on Durations set by ComputeDuration.
                double min = double.MaxValue;
                for (int nuVideo = 0; nuVideo < nbVidStream; nuVideo++)
                {
                    if (durations[nuVideo] + SyncOffsets[nuVideo] < min)
                        min = durations[nuVideo] + SyncOffsets[nuVideo];
                }
                return min;
            }
        }

        public List<IVideoProjector> VideoProjectors
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return videoProjectors; }
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        public IVideoProjector FindProjector(int nuVideo)
        {
            // Returns the first projector for nuVideo, or null if none matches.
            if (this.videoProjectors == null) return null;
            IVideoProjector ret = null;
            for (int i = 0; i < this.videoProjectors.Count && ret == null; i++)
            {
                if(this.videoProjectors[i].NuVideo == nuVideo)
                     ret = this.videoProjectors[i];
            }
            return ret;
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        public void SetVideoProjector(int nuVideo, IVideoProjector videoProjector)
        {
            // A projector that did not succeed is ignored. Otherwise it replaces the one for the
            // same video and marks the document changed.
            if (videoProjector.Succeeded)
            {
                IVideoProjector oldProjector = FindProjector(nuVideo);
                if (oldProjector != null)
                    this.videoProjectors.Remove(oldProjector);
                this.videoProjectors.Add(videoProjector);
                this.SetChanged(true);
            }
        }
        #endregion
    }
}
