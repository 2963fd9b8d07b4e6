using System;
using System.Collections.Specialized;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Windows.Forms;

using Ralralin.Utility_classes;

namespace Ralralin
{
    public partial class CameraMixForm : Form, IPrintableContents , IVideoForm, ICameraMixForm
    {
        /// <summary>
        /// PlaySequencesDelegate is the type of _playSequencesDelegate, whose IAsyncResult is kept
        /// in _playSequencesResult.
        /// </summary>
        private delegate void PlaySequencesDelegate(double[] begin, double[] end, float interSequenceTime);
        private delegate void SetStatusTextDelegate(string currentStateText, Color color);
        private delegate void SetPlayButtonEnabledDelegate(bool enableButton);
        private delegate void ManagePngExportToolStripDelegate(bool visible, int value);
        private delegate void VoidCallback();
        private delegate void StatusMessageDelegate(bool nonExportAppearence, string message);
    }

    /// <summary>
    /// Menu item to select one camera on the current device
    /// </summary>
    public class PlaceCameraMenuItem : ToolStripMenuItem
    { 
        /// <summary>
        /// number of the video device
        /// </summary>
        private int nuCamPair;
        /// <summary>
        /// number of cameras on the device
        /// </summary>
        private int nbCamsInPair;

        /// <summary>
        /// menu item of the camera nuCamPair, placing it at the place of one of the nbCamsInPair cameras
        /// </summary>
        public PlaceCameraMenuItem(int nuCamPair, int nbCamsInPair)
        {
            this.nuCamPair = nuCamPair;
            this.nbCamsInPair = nbCamsInPair;
            Text = Utilities.GetString("Place camera");
            for (int ndev = 0; ndev < nbCamsInPair; ndev++)
            {
                // The caption is ndev + 1 while nuCam stays zero-based; with nbCamsInPair 2 the
                // items read "1" and "2" and carry nuCam 0 and 1.
                CameraNumMenuItem cell = new CameraNumMenuItem { nuCam = ndev, Text = (ndev + 1).ToString() };
                cell.Click += emitChangeCamera;
                DropDownItems.Add(cell);
            }
            // Enabled states are recomputed on every opening, so a later change of nuCamPair shows
            // up without rebuilding the items.
            DropDownOpening += selectCell_Click;
        }

        /// <summary>
        /// callback method called by activating the menu item
        /// </summary>
        /// <param name="obj"></param>
        /// <param name="ea"></param>
        private void selectCell_Click(object obj, EventArgs ea)
        {
            // Relies on DropDownItems holding exactly the nbCamsInPair items added by the
            // constructor, in that order. The item at index nuCamPair is disabled and all others
            // are enabled; if nuCamPair is not below nbCamsInPair, every item stays enabled.
            for (int ndev = 0; ndev < nbCamsInPair; ndev++)
            {
                DropDownItems[ndev].Enabled = (ndev != nuCamPair);
            }
        }

        /// <summary>
        /// callback method called when thumb click asks to change the camera on the device
        /// </summary>
        /// <param name="obj"></param>
        /// <param name="ea"></param>
        private void emitChangeCamera(object obj, EventArgs ea)
        {
            // Clicks from any sender other than a CameraNumMenuItem raise nothing.
            CameraNumMenuItem clicCell = obj as CameraNumMenuItem;
            if (clicCell != null)
            {
                // The handler is copied to a local first, so an unsubscription between the null
                // test and the call cannot leave a null delegate to invoke.
                EventHandler<CameraPairEventArgs> handler = ChangeCamera;
                if (handler != null)
                    handler(this, new CameraPairEventArgs(nuCamPair, clicCell.nuCam));
            }
        }

        /// <summary>
        /// respond to change camera requests
        /// </summary>
        public event EventHandler<CameraPairEventArgs> ChangeCamera;

    }

    /// <summary>
    /// Bulk object containing data send to video device with new camera selection
    /// </summary>
    public class CameraPairEventArgs : EventArgs
    {
        /// <summary>
        /// As raised by PlaceCameraMenuItem, Cam0 is the menu's nuCamPair and Cam1 is the
        /// zero-based index of the clicked sub-item.
        /// </summary>
        public int Cam0;
        public int Cam1;

        public CameraPairEventArgs(int cam0, int cam1)
        {
            Cam0 = cam0;
            Cam1 = cam1;
        }
    }

    /// <summary>
    /// Header of a session file, read without loading the whole document. isValid is true only when
    /// the version prefix matched and every field through the photo name was read.
    /// </summary>
    public class DocInfo
    {
        public bool isValid;

        string fileName;
        string photoFileName;
        string filmFileName;
        public string nom;
        public int testNumber;
        public DateTime SessionDate;
        public double duration;		// durée en secondes
        public int nb_video;          // nombre de cameras magnétoscopées
        public string comment;           // zone de saisie des commentaires

        private StringCollection friendlyNames;
        // video files names
        private StringCollection videoFileNames;

        /// <summary>
        /// A missing file, a wrong prefix or any read or parse exception leaves isValid false,
        /// because the catch swallows everything. Fields are read in file order: version string,
        /// name, test number, six date parts, duration, comment, video count, then the
        /// version-dependent blocks.
        /// </summary>
        public DocInfo(string fileName)
        {
            comment = "";
            this.fileName = fileName;

            try
            {
                if (File.Exists(this.fileName))
                {
                    BinaryReader stmt = new BinaryReader(File.OpenRead(this.fileName), System.Text.Encoding.Default);
                    string version = stmt.ReadString();
                    if (version.StartsWith(CDocument.VersionString))
                    {
                        // The rest of the version string after the prefix must parse as an
                        // integer, or Convert throws; for example, the prefix followed by "7"
                        // gives nuver 7.
                        version = version.Substring(CDocument.VersionString.Length, version.Length - CDocument.VersionString.Length);
                        int nuver = System.Convert.ToInt32(version);
                        nom = stmt.ReadString();
                        testNumber = stmt.ReadInt32();
                        // Arguments are evaluated left to right, so the six Int32 values must be
                        // stored as year, month, day, hour, minute, second; an out-of-range value
                        // throws and leaves isValid false.
                        SessionDate = new DateTime(stmt.ReadInt32(), stmt.ReadInt32(), stmt.ReadInt32(), stmt.ReadInt32(), stmt.ReadInt32(), stmt.ReadInt32());
                        duration = stmt.ReadDouble();
                        comment = stmt.ReadString();
                        nb_video = stmt.ReadInt32();
                        if (nuver >= 3)
                        {
                            // version 2.2.0 change, reading the v2.1.0 format data and discarding them
                            int nbCam;
                            for (int ic = 0; ic < 4; ic++)
                                stmt.ReadDouble();
                            // Then come a count and that many stored video names. Replace turns
                            // every ".moc" in a name into ".avi", not only the extension.
                            nbCam = stmt.ReadInt32();
                            videoFileNames = new StringCollection();
                            for (int ic = 0; ic < nbCam; ic++)
                                videoFileNames.Add(stmt.ReadString().Replace(".moc", ".avi"));
                        }
                        // The film name is derived from the session file name, not read from it:
                        // folder\run.ext gives folder\run_1.avi.
                        filmFileName = Path.GetDirectoryName(this.fileName) + Path.DirectorySeparatorChar +
                            Path.GetFileNameWithoutExtension(this.fileName) +
                            "_1.avi";
                        // Below version 7 no photo name is stored. photoFileName is still null
                        // here, so the getter returns the derived default name.
                        if (nuver < 7)
                            photoFileName = PhotoFileName;
                        else
                            photoFileName = stmt.ReadString();
                        // Set only after the last field has been read, so a short or truncated
                        // file stays invalid.
                        isValid = true;
                    }
                    stmt.Close();
                }
            }
            catch (Exception e) { }
        }

        public string FileName
        {
            get
            {
                return fileName;
            }
        }

        public string PhotoFileName
        {
            get
            {
                // A stored name wins. Otherwise the name is the session name in the same folder,
                // with ImageFormat.Jpeg.ToString() as the extension.
                if (photoFileName != null)
                    return photoFileName;
                ImageFormat imageFormat = ImageFormat.Jpeg;
                return Path.GetDirectoryName(fileName) + Path.DirectorySeparatorChar +
                    Path.GetFileNameWithoutExtension(fileName) + "." + imageFormat.ToString();
            }
        }

        #region complete file deletion
        /// <summary>
        /// delete the photo, video and data files of the session, then the session file
        /// </summary>
        /// <returns></returns>
        public bool DeleteFiles()
        {
            // Videos are removed before the session file, and the session file is removed last.
            // Only a video File.Delete that throws makes this return false and stops before the
            // later deletions; DeleteFile absorbs its own errors.
            try
            {
                // delete the photo file
                DeleteFile(photoFileName);

                // delete videofiles
                bool endOfFiles = false;
                // Stops at the first missing number, at most four, so videos after a gap in the
                // numbering are not deleted.
                for (int i = 1; (!endOfFiles) && (i <= 4); i++)
                {
                    // gets the name of this video camera
                    string videoPath = GetVideoFileName(i, true);
                    if (File.Exists(videoPath))
                    {
                        // delete this video camera
                        File.Delete(videoPath);
                    }
                    else
                        endOfFiles = true;
                }

                // delete the .cmx file
                DeleteFile(CSagaFile.FormCmxFileName(FileName, TreeFolderNames.Org2DCoordinates));
                DeleteFile(CSagaFile.FormCmxFileName(FileName, TreeFolderNames.Id2DCoordinates));

                //v2.1.0 : delete markers and sticks definition files
                DeleteFile(CSagaFile.FormCmxFileName(FileName, TreeFolderNames.MarkersDefinitions));
                DeleteFile(CSagaFile.FormCmxFileName(FileName, TreeFolderNames.SticksDefinitions));
                DeleteFile(CSagaFile.FormCmxFileName(FileName, TreeFolderNames.DynMeasuresDeinitions));
                // delete the session file
                DeleteFile(this.fileName);

                return true;

            }
            catch {
                return false;
            }
        }

        /// <summary>
        /// A missing file counts as success; false only when the delete throws.
        /// </summary>
        private bool DeleteFile(string fileName)
        {
            try
            {
                // delete files
                if (File.Exists(fileName))
                    File.Delete(fileName);
                return true;
            }                
            catch
            {
                return false;
            }
        }
        #endregion

        /// <summary>
        /// Counts consecutive existing videos from 1 up to at most 4, stopping at the first missing
        /// one. With native false, numbers above nbUsed resolve through the stored names.
        /// </summary>
        public int CountVideoFiles()
        {
            int i;
            bool loopTested = false;
            int nbVideoFiles = 0;
            // exploring session parameters from loaded file
            for (i = 1; !loopTested && (i <= 4); i++)
            {
                // scan the videos (variable number) associated to this session (at least 1)
                if (File.Exists(GetVideoFileName(i, false)))
                // there is a video file ...
                {
                    nbVideoFiles++;
                }
                else
                    // ...no more video file
                    loopTested = true;
            }
            return nbVideoFiles;
        }

        /// <summary>
        /// Numbers 1 to nbUsed, or any number when native is true, take the "_&lt;n&gt;.avi"
        /// convention; higher numbers index the stored names. Returns null when neither gives a
        /// name.
        /// </summary>
        public string GetVideoFileName(int nuVideo, bool native)
        {
            string videoFileName = null;
            string ext;
            int nbUsed = nb_video;

            // For example, nb_video 3 with one stored name gives nbUsed 2: videos 1 and 2 are
            // derived, and video 3 comes from the stored list.
            if (videoFileNames != null)
                nbUsed -= videoFileNames.Count;

            if (native || nuVideo <= nbUsed)
            {
                // if it's a native video file for the player (video 1 - nb_video)
                if (friendlyNames != null && nuVideo - 1 < friendlyNames.Count)
                    // video file name already recorded
                    videoFileName = friendlyNames[nuVideo - 1];
                else
                    // other video file name, following the default name convention
                    videoFileName = null;
                // File.Exists(null) is false, so a null name falls through to the derived one.
                if (!File.Exists(videoFileName))
                {
                    ext = Path.GetExtension(filmFileName);
                    // A name is derived only for a ".avi" film name; otherwise the result stays as
                    // chosen above, possibly null.
                    if (ext != null && ext.Equals(".avi"))
                    {
                        // avi video file name format : <nom>_<numero video starting from 1>.avi
                        videoFileName = String.Copy(filmFileName);
                        // replace the default "1.avi" ending by the video number and extension
                        if (videoFileName.EndsWith("_1.avi"))
                        {
                            // Drops the trailing "1.avi" (5 characters) and keeps the underscore:
                            // run_1.avi with nuVideo 3 becomes run_3.avi.
                            videoFileName = videoFileName.Substring(0, filmFileName.Length - 5);
                            videoFileName = videoFileName + nuVideo + ext;
                        }
                    }
                }
            }
            else
                if (videoFileNames != null)
            {
                // if it's a last (non native) video file for the player for synchronization only
                // (video nb_video+1 - 4)
                int otherVideoIndex = nuVideo - nb_video + videoFileNames.Count - 1;
                string path =
                    (fileName != null) ?
                    Path.GetDirectoryName(fileName) : null;
                // With nb_video 3 and one stored name, video 3 gives index 3 - 3 + 1 - 1 = 0 and
                // video 4 gives 1, which is past the list, so the result stays null. Stored names
                // are combined with the session file's folder when that folder is known.
                if (otherVideoIndex < videoFileNames.Count)
                    if (path != null) 
                        videoFileName =
                        Path.Combine(
                            path,
                            videoFileNames[otherVideoIndex]);
                    else videoFileName = videoFileNames[otherVideoIndex];
            }
            return videoFileName;
        }
    }
}
