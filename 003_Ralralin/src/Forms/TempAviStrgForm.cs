using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using Microsoft.WindowsAPICodePack.Dialogs;

namespace Ralralin.Application_Forms
{
    /// <summary>
    /// Form used to configure the storage folders of temporary AVI video files (while recording).
    /// </summary>
    public partial class TempAviStrgForm : Form
    {
        #region Event OnTempAviStrgChanges

        /// <summary>
        /// Event raised when the form has Ok-ed (i.e., the user has changed the settings and closed the form).
        /// </summary>
        public event System.EventHandler<TempAviStrgChangesEventArg> OnTempAviStrgChanges;

        #endregion

        #region Localization

        /// <summary>
        /// Gets the localized text for the given key.
        /// </summary>
        /// <param name="key">The key of the localized text.</param>
        private static string GetString(string key)
        {
            return Utilities.GetString(key);
        }

        #endregion

        #region Constructor

        /// <summary>
        /// Construct a new <see cref="TempAviStrgForm"/> with the current temporary AVI storage settings.
        /// </summary>
        /// <param name="useDefaultTemporaryFolder">Whether the system-default folder or one out of a list of folders is used for temporary AVI files.</param>
        /// <param name="tempAviStorageFolders">The custom folders for temporary AVI files.</param>
        public TempAviStrgForm(bool useDefaultTemporaryFolder, List<string> tempAviStorageFolders)
        {
            InitializeComponent();

            Icon = Properties.Resources.iconFilm;

            // The designer default is true, so CheckedChanged fires here only when false is
            // passed.
            this.checkBox_UseDefaultTmpFolder.Checked = useDefaultTemporaryFolder;

            this.listBox_Folders.Items.AddRange(tempAviStorageFolders.ToArray());
        }

        #endregion

        #region EventHandler / Handler methods

        /// <summary>
        /// Handler for 'Use system default temporary folder' checkbox changed.
        /// </summary>
        private void checkBox_UseDefaultTmpFolder_CheckedChanged(object sender, System.EventArgs e)
        {
            // The folder list and its buttons are usable only while custom folders are chosen.
            this.listBox_Folders.Enabled = this.button_Browse.Enabled = this.buttonDeleteFolder.Enabled = !this.checkBox_UseDefaultTmpFolder.Checked;
        }

        /// <summary>
        /// Handler for 'Browse' button clicked.
        /// </summary>
        private void button_Browse_Click(object sender, System.EventArgs e)
        {
            using (var fbdFolderDialog = new CommonOpenFileDialog())
            {
                fbdFolderDialog.Title = GetString("DataFolderChoose");

                fbdFolderDialog.IsFolderPicker = true;

                // The last entry seeds the dialog, so each browse starts near the most recently
                // added folder.
                if (this.listBox_Folders.Items.Count > 0)
                {

                    string lastValidPath = this.listBox_Folders.Items[this.listBox_Folders.Items.Count-1].ToString();
                    fbdFolderDialog.DefaultFileName = lastValidPath;
                    string initialDirectory = System.IO.Path.GetDirectoryName(lastValidPath);
                    // For "D:\Temp\Avi" the start folder is "D:\Temp"; a root such as "D:\" yields
                    // null and a bare name yields "", and both fall back to the entry itself.
                    fbdFolderDialog.InitialDirectory = (initialDirectory != null && initialDirectory.Length > 0) ? initialDirectory : lastValidPath;
                }

                // Passing the handle makes this window the dialog's owner.
                if (fbdFolderDialog.ShowDialog(this.Handle) == CommonFileDialogResult.Ok)
                {
                    // New folders go to the end, where the next browse picks them up as its seed.
                    this.listBox_Folders.Items.Add(fbdFolderDialog.FileName);
                }
            }
        }

        /// <summary>
        /// Handler for 'Delete' button clicked.
        /// </summary>
        private void buttonDeleteFolder_Click(object sender, System.EventArgs e)
        {
            // Runs from the highest selected index down, so each removal leaves the indices still
            // to be removed unshifted. With 1 and 3 selected, 3 goes first.
            for (int i = this.listBox_Folders.SelectedIndices.Count - 1; i >= 0; i--)
            {
                this.listBox_Folders.Items.RemoveAt(this.listBox_Folders.SelectedIndices[i]);
            }
        }

        /// <summary>
        /// Handler for 'Cancel' button clicked.
        /// </summary>
        private void buttonCancel_Click(object sender, System.EventArgs e)
        {
            DialogResult = System.Windows.Forms.DialogResult.Cancel;
            Close();
        }

        /// <summary>
        /// Handler for 'Ok' button clicked.
        /// </summary>
        private void buttonOK_Click(object sender, System.EventArgs e)
        {
            // Handlers are notified before the form closes. Cast is deferred, so the folders are
            // read from the list box when a handler enumerates them.
            OnTempAviStrgChanges(this, new TempAviStrgChangesEventArg(this.checkBox_UseDefaultTmpFolder.Checked,this.listBox_Folders.Items.Cast<string>()));
            DialogResult = System.Windows.Forms.DialogResult.OK;
            Close();
        }

        #endregion
    }

    /// <summary>Custom <see cref="System.EventArgs"/> for <see cref="TempAviStrgForm.OnTempAviStrgChanges"/> events.</summary>
    public class TempAviStrgChangesEventArg : System.EventArgs
    {
        #region constructor

        /// <summary>Construct a new pair of parameters.</summary>
        /// <param name="useDefaultTemporaryFolder">Whether the system-default folder or one out of a list of folders is used for temporary AVI files.</param>
        /// <param name="tempAviStorageFolders">The custom folders for temporary AVI files.</param>
        public TempAviStrgChangesEventArg(bool useDefaultTemporaryFolder, IEnumerable<string> tempAviStorageFolders)
        {
            UseDefaultTemporaryFolder = useDefaultTemporaryFolder;
            // The sequence is kept as passed, without a copy.
            TempAviStorageFolders = tempAviStorageFolders;
        }

        #endregion
        #region Data members
        /// <summary>Whether the system-default folder or one out of a list of folders is used for temporary AVI files.</summary>
        public bool UseDefaultTemporaryFolder;
        /// <summary>The custom folders for temporary AVI files.</summary>
        public IEnumerable<string> TempAviStorageFolders;
        #endregion
    }
}
