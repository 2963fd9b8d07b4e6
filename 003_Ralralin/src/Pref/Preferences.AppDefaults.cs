using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;

namespace Ralralin.Pref
{
    public partial class Preferences
    {
        /// <summary>
        /// Number format of the figures the program shows with their units (the one Preferences.xml is written with).
        /// </summary>
        public static NumberFormatInfo NFI = CultureInfo.InvariantCulture.NumberFormat;

        /// <summary>
        /// Opens the preferences window of the running program on the given category.
        /// </summary>
        public static void ShowPreferencesForm(PrefCategories prefCategory)
        {
            // When Program.startup is null, nothing is shown.
            if (Program.startup != null)
            {
                Program.startup.ShowPreferencesForm(prefCategory);
            }
        }

        /// <summary>
        /// Folder proposed to save files: the default export folder when it exists, otherwise the user's documents.
        /// </summary>
        public static string GetDefSavingDirectory()
        {
            string folder = Preferences.Export.defaultExportFolder;
            // A null or non-existing export folder falls back to the user's documents; existence
            // is checked on every call.
            return (folder != null) && Directory.Exists(folder) ? folder : Environment.GetFolderPath(Environment.SpecialFolder.MyDocuments);
        }

        public partial class CapturePref
        {
            /// <summary>
            /// Capture preferences before Preferences.xml is read: no temporary AVI folder, no compressor,
            /// the basic image format, the frame rate the preferences window starts with.
            /// </summary>
            public CapturePref()
            {
                // Starts empty; Capture.GetPreferences clears it and refills it, one entry per
                // TempAviStorageFolder element.
                this.TempAviStorageFolders = new List<string>();
                this.CompressorName = this.GenICamCompressorName = Utilities.GetString(Utilities.GUINoCompressor);
                // one compressor for each camera, read by number from Preferences.xml:
                // 4 DirectShow cameras (the number of cameras the window allows), 8 GenICam ones (its master cameras)
                this.CompressorsNames = new List<string>();
                this.CompressionsQualities = new List<int>();
                // The per-camera lists get their sizes here because GetPreferences only replaces
                // entries whose 1-based number lies within Count; the file cannot add entries.
                for (int i = 0; i < 4; i++)
                {
                    this.CompressorsNames.Add(Utilities.GetString(Utilities.GUINoCompressor));
                    this.CompressionsQualities.Add(AviSettings.DEFAULT_COMPRESSION_QUALITY);
                }
                this.GenICamCompressorsNames = new List<string>();
                this.GenICamCompressionsQualities = new List<int>();
                this.GenICamRTCompressorsTypes = new List<PelneVex.BayerCompressors>();
                this.GenICamRTCompressionsQualities = new List<int>();
                for (int i = 0; i < 8; i++)
                {
                    this.GenICamCompressorsNames.Add(Utilities.GetString(Utilities.GUINoCompressor));
                    // Field initializers run before this body, so GenICamCompQuality,
                    // GenICamCompressorType and GenICamRTCompQuality already hold their declared
                    // defaults here.
                    this.GenICamCompressionsQualities.Add(this.GenICamCompQuality);
                    this.GenICamRTCompressorsTypes.Add(this.GenICamCompressorType);
                    this.GenICamRTCompressionsQualities.Add(this.GenICamRTCompQuality);
                }
                // The format found for a null name gives the default image format, whose name both
                // the DirectShow and GenICam settings start with.
                this.ImageFormatName = this.GenICamImageFormatName = ImageFormatG.ImageFormatFrom((string)null).Name;
                this.FrameRate = this.GenICamFrameRate = 100f;
            }
        }

        public partial class PlayPref
        {
            /// <summary>
            /// The videos are played without their sound.
            /// </summary>
            public bool Mute;
        }
    }
}
