using System;
using System.ComponentModel;
using System.Diagnostics;
using System.IO;
using System.Threading;
using System.Windows.Forms;
using Ralralin.Pref;

namespace Ralralin.Application_Forms
{
    /// <summary>Window for release notes of the software.</summary>
    public partial class ReleaseNotesForm : Form
    {
        #region Constructor

        /// <summary>
        ///     Creates a new instance of the release notes that informs the user about
        ///     changes through versions. A checkbox to suppress this at the next start
        ///     is automatically created.
        /// </summary>
        public ReleaseNotesForm()
        {
            InitializeComponent();
            Icon = Properties.Resources.iconFilm;
            // Any failure here, such as an unreadable RTF file, is swallowed and the box keeps
            // whatever it already holds; the form still opens.
            try
            {
                // Builds "<StartupPath>\<product>_history." with a trailing dot, so the culture
                // code and the extension can be appended directly.
                string infoPath = System.Windows.Forms.Application.StartupPath +
                                  Path.DirectorySeparatorChar +
                                  Utilities.GetProductName() +
                                  "_history.";
                string tce = Thread.CurrentThread.CurrentCulture.TwoLetterISOLanguageName;
                // For a German culture this gives "..._history.de.rtf"; if that file is missing,
                // "..._history.rtf" is tried next.
                string infoLocalized = infoPath + tce + ".rtf";
                if (!File.Exists(infoLocalized))
                {
                    infoLocalized = infoPath + "rtf";
                    if (!File.Exists(infoLocalized))
                    {
                        // Neither file exists, so a fixed line is shown and LoadFile is skipped.
                        textBox_Info.Text = "Innovation propelled by passion for the future of microscopy!";
                        return;
                    }
                }
                textBox_Info.LoadFile(infoLocalized);
            }
            catch
            {
            }
        }

        #endregion

        #region File Handling

        /// <summary>Gets the path to the current file with the release notes already read.</summary>
        private static string GetReleaseInfoPath
        {
            get
            {
                return Preferences.UserFolderPath + Path.DirectorySeparatorChar + "ReleaseReadInfo.txt";
            }
        }
        #endregion

        #region overrides

        /// <summary>
        /// Show the form, if the current view is not yet known.
        /// </summary>
        /// <param name="ownerForm">The form which shows the release notes dialog.</param>
        public static void ShowAtStartup(Form ownerForm)
        {
            try
            {
                string infoPath = GetReleaseInfoPath;
                if (File.Exists(infoPath))
                {
                    var srInfoFile = new StreamReader(infoPath);
                    string strLine = srInfoFile.ReadLine();
                    srInfoFile.Close();
                    // Only the first line is read and compared by prefix with the current version,
                    // so the notes come back after every version change.
                    if (strLine.StartsWith(Utilities.GetProductVersion().ToString()))
                        return;
                }
                // Non-modal, so startup continues while the notes are open.
                var rnfReleaseNotesForm = new ReleaseNotesForm {Owner = ownerForm};
                rnfReleaseNotesForm.Show();
            }
            catch
            {
            }
        }

        /// <summary>
        ///     Close the form.
        /// </summary>
        /// <param name="e">A CancelEventArgs that contains the event data.</param>
        protected override void OnClosing(CancelEventArgs e)
        {
            if (checkBox_DontShowInfo.Enabled)
            {
                if (checkBox_DontShowInfo.Checked)
                {
                    // The file is overwritten, so it only ever holds the version of the last hide
                    // request.
                    using (var sw = new StreamWriter(GetReleaseInfoPath))
                    {
                        sw.WriteLine(Utilities.GetProductVersion().ToString());
                    }
                }
            }
            base.OnClosing(e);
        }

        #endregion

        #region EventHandler / Handler methods

        /// <summary>Event handler for clicking at the text box.</summary>
        private void textBox_Info_LinkClicked(object sender, LinkClickedEventArgs e)
        {
            Process.Start(e.LinkText);
        }
        #endregion

        #region public properties

        public static bool NoLongerShowReleasesNotes = false;

        #endregion
    }
}
