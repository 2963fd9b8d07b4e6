/*
 * Lets the user pick movie files to import into a document and hands back the paths that are
 * checked. Files can be dragged onto a checked list or chosen in a multi-select open dialog. The
 * replace-video and relative-path options live in static fields, so every new dialog starts from
 * the last choices: the constructor copies them into the check boxes and Dispose copies them back.
 * OK and Cancel set a flag that OnClosing reads to enforce a limit of four videos, keeping the
 * form open if the limit would be passed. LoadSettings and SaveSettings store the two static
 * options as XML.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Text;
using System.Windows.Forms;
using System.Xml;
using Microsoft.WindowsAPICodePack.Dialogs;

namespace Ralralin.InOut
{
    public class ImportMoviesForm : Form
    {
        private Label descriptionLabel;
        private Button addButton;
        private ToolTip toolTip;
        private Button removeButton;
        private Button okButton;
        private Button cancelButton;
        private CheckedListBox movieListBox;
        private CheckBox extraCheckBox;
        private CheckBox replaceVideoCheckBox;
        private System.ComponentModel.IContainer components;
        private CDocument document;
        private CheckBox relativePathCheckBox;
        /// <summary>
        /// Starts true, so closing the window any way other than OK counts as a cancel and skips
        /// the video limit check.
        /// </summary>
        private bool isCancelled = true;
        /// <summary>
        /// Shared by all instances and written back only in Dispose, so these survive between
        /// dialogs and are what SaveSettings stores.
        /// </summary>
        private static bool replaceVideoSetting = false;
        private static bool useRelativePathSetting = true;
        /// <summary>
        /// Checked against lowercased extensions, so a dropped file named clip.MP4 matches .mp4.
        /// </summary>
        private List<string> movieExtensions = new List<string>(new string[]{".avi", ".mp4", ".moj", ".mov", ".m2v"});

        public ImportMoviesForm()
        {
            InitializeComponent();
            this.Icon = InOutMP.Resources.Resources.AppIcon;
            movieListBox.DragEnter += this.MovieList_DragEnter;
            movieListBox.DragDrop += this.MovieList_DragDrop;
            replaceVideoCheckBox.Checked = replaceVideoSetting;
            relativePathCheckBox.Checked = useRelativePathSetting;
        }

        /// <summary>
        /// Must be called before the user confirms with replacement off, because OnClosing then
        /// reads the document's NbVideo count.
        /// </summary>
        public void RegisterDoc(CDocument aDoc)
        {
            document = aDoc;
        }

        protected override void Dispose(bool disposing)
        {
            // Saving here rather than on OK keeps the options even when the dialog is cancelled.
            replaceVideoSetting = replaceVideoCheckBox.Checked;
            useRelativePathSetting = relativePathCheckBox.Checked;

            if (disposing && components != null)
            {
                components.Dispose();
            }

            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new global::Ralralin.ResourcesMgr.FormResources(typeof(ImportMoviesForm));
            movieListBox = new CheckedListBox();
            descriptionLabel = new Label();
            addButton = new Button();
            toolTip = new ToolTip(components);
            removeButton = new Button();
            okButton = new Button();
            cancelButton = new Button();
            replaceVideoCheckBox = new CheckBox();
            extraCheckBox = new CheckBox();
            relativePathCheckBox = new CheckBox();
            SuspendLayout();
            // 
            // movieListBox
            // 
            movieListBox.AllowDrop = true;
            resources.ApplyResources(movieListBox, "cyvH74HBjt");
            movieListBox.Name = "cyvH74HBjt";
            toolTip.SetToolTip(movieListBox, resources.GetString("cyvH74HBjt.ToolTip"));
            // 
            // descriptionLabel
            // 
            resources.ApplyResources(descriptionLabel, "daSHsAS771");
            descriptionLabel.Name = "daSHsAS771";
            // 
            // addButton
            // 
            resources.ApplyResources(addButton, "opQH8s40q5");
            addButton.Name = "opQH8s40q5";
            toolTip.SetToolTip(addButton, resources.GetString("opQH8s40q5.ToolTip"));
            addButton.Click += new System.EventHandler(this.AddButton_Click);
            // 
            // removeButton
            // 
            resources.ApplyResources(removeButton, "NsrHAUPrIt");
            removeButton.Name = "NsrHAUPrIt";
            toolTip.SetToolTip(removeButton, resources.GetString("NsrHAUPrIt.ToolTip"));
            removeButton.Click += new System.EventHandler(this.RemoveButton_Click);
            // 
            // okButton
            // 
            resources.ApplyResources(okButton, "gwaHJPgeXE");
            okButton.DialogResult = DialogResult.OK;
            okButton.Name = "gwaHJPgeXE";
            toolTip.SetToolTip(okButton, resources.GetString("gwaHJPgeXE.ToolTip"));
            okButton.Click += new System.EventHandler(this.OkButton_Click);
            // 
            // cancelButton
            // 
            resources.ApplyResources(cancelButton, "RfuHb2muEk");
            cancelButton.DialogResult = DialogResult.Cancel;
            cancelButton.Name = "RfuHb2muEk";
            toolTip.SetToolTip(cancelButton, resources.GetString("RfuHb2muEk.ToolTip"));
            cancelButton.Click += new System.EventHandler(this.CancelButton_Click);
            // 
            // replaceVideoCheckBox
            // 
            resources.ApplyResources(replaceVideoCheckBox, "AukHqiSqmH");
            replaceVideoCheckBox.Name = "AukHqiSqmH";
            toolTip.SetToolTip(replaceVideoCheckBox, resources.GetString("AukHqiSqmH.ToolTip"));
            // 
            // extraCheckBox
            // 
            resources.ApplyResources(extraCheckBox, "z6xHE5UFYm");
            extraCheckBox.Name = "z6xHE5UFYm";
            // 
            // relativePathCheckBox
            // 
            resources.ApplyResources(relativePathCheckBox, "qE2HSHR1x6");
            relativePathCheckBox.Name = "qE2HSHR1x6";
            relativePathCheckBox.UseVisualStyleBackColor = true;
            // 
            // ImportMoviesForm
            // 
            AcceptButton = cancelButton;
            resources.ApplyResources(this, "$this");
            Controls.Add(relativePathCheckBox);
            Controls.Add(replaceVideoCheckBox);
            Controls.Add(extraCheckBox);
            Controls.Add(cancelButton);
            Controls.Add(okButton);
            Controls.Add(removeButton);
            Controls.Add(addButton);
            Controls.Add(descriptionLabel);
            Controls.Add(movieListBox);
            MinimizeBox = false;
            this.Name = "ImportMoviesForm";
            ResumeLayout(false);
            PerformLayout();
        }

        private void MovieList_DragEnter(object sender, DragEventArgs e)
        {
            // Accepts the drag as a copy as soon as one dropped file has a movie extension;
            // otherwise the cursor shows that no drop is allowed.
            if (e.Data.GetDataPresent(DataFormats.FileDrop))
            {
                string[] files = ((string[])(e.Data.GetData(DataFormats.FileDrop)));

                if (files != null)
                {
                    for (int i = 0; (i < files.Length); i++)
                    {
                        string extension = (Path.GetExtension(files[i]).ToLower());

                        if (((extension != null)
                            && movieExtensions.Contains(extension)))
                        {
                            e.Effect = DragDropEffects.Copy;
                            return;
                        }
                    }
                }
            }
            e.Effect = DragDropEffects.None;
        }

        private void MovieList_DragDrop(object sender, DragEventArgs e)
        {
            if (((e.Effect == DragDropEffects.Copy)
                        && e.Data.GetDataPresent(DataFormats.FileDrop)))
            {
                string[] files = ((string[])(e.Data.GetData(DataFormats.FileDrop)));

                if (files != null)
                {
                    // A drop can mix file types, so each file is filtered again and only movie
                    // files are added, already checked.
                    for (int i = 0; (i < files.Length); i++)
                    {
                        string extension = (Path.GetExtension(files[i]).ToLower());

                        if (((extension != null)
                                    && movieExtensions.Contains(extension)))
                        {
                            movieListBox.Items.Add(files[i], CheckState.Checked);
                        }
                    }
                }
            }
        }

        private void AddButton_Click(object sender, EventArgs e)
        {
            using (CommonOpenFileDialog dialog = new CommonOpenFileDialog())
            {
                dialog.Title = (Utilities.GetString("openMovieDialog.Title"));
                dialog.Multiselect = true;
                dialog.Filters.Add(new CommonFileDialogFilter(Utilities.GetString("movieFiles"), ".avi"));
                dialog.Filters.Add(new CommonFileDialogFilter(Utilities.GetString("movieFiles"), ".mp4"));
                dialog.Filters.Add(new CommonFileDialogFilter(Utilities.GetString("othermovieFiles"), "*.moj;*.mov;*.m2v"));

                if ((dialog.ShowDialog(Handle) == CommonFileDialogResult.Ok))
                {
                    // Items are added without a duplicate check, so a file chosen twice appears
                    // twice and counts twice toward the limit.
                    foreach (string fileName in dialog.FileNames)
                    {
                        movieListBox.Items.Add(fileName, CheckState.Checked);
                    }
                }
            }
        }

        private void RemoveButton_Click(object sender, EventArgs e)
        {
            movieListBox.Items.Remove(movieListBox.SelectedItem);
        }

        private void CancelButton_Click(object sender, EventArgs e)
        {
            isCancelled = true;
        }

        private void OkButton_Click(object sender, EventArgs e)
        {
            isCancelled = false;
        }

        protected override void OnClosing(CancelEventArgs e)
        {
            if (!isCancelled)
            {
                // With replacement on, only the checked files count toward the limit of four. With
                // it off, they are added to the document's existing videos: for example, 3
                // existing plus 2 checked gives 5, and the close is refused.
                if (replaceVideoCheckBox.Checked)
                {
                    if ((movieListBox.CheckedItems.Count > 4))
                    {
                        Utilities.ShowMessage(this, "nbVideoLimit1", "nbVideoLimit2", MessageBoxButtons.OK, MessageBoxIcon.Hand);
                        // Cancelling the close keeps the dialog open so the user can uncheck
                        // files.
                        e.Cancel = true;
                    }
                }
                else if (((document.NbVideo
                            + movieListBox.CheckedItems.Count)
                            > 4))
                {
                    Utilities.ShowMessage(this, "nbVideoLimit1", "nbVideoLimit3", MessageBoxButtons.OK, MessageBoxIcon.Hand);
                    e.Cancel = true;
                }
            }
            base.OnClosing(e);
        }

        public string[] VideoFiles
        {
            get
            {
                // Only checked items are returned, in list order, so unchecking a row leaves it
                // out without removing it.
                string[] files = new string[movieListBox.CheckedItems.Count];
                for (int i = 0; (i < movieListBox.CheckedItems.Count); i ++)
                {
                    files[i] = movieListBox.CheckedItems[i].ToString();
                }
                return files;
            }
        }

        public bool ReplaceVideo
        {
            get { return replaceVideoCheckBox.Checked; }
        }

        /// <summary>
        /// Returns the static setting, which picks up the check box only after a form has been
        /// disposed, not while it is open.
        /// </summary>
        public static bool UseRelativePath
        {
            get { return useRelativePathSetting; }
        }

        public static string XmlSettingsCategoryName
        {
            get
            {
                return "ImportMoviesForm";
            }
        }

        public static void LoadSettings(XmlReader reader)
        {
            // Any XML error is swallowed, leaving the options read so far and the previous values
            // for the rest.
            try
            {
                // The reader starts on the category element, and the loop runs until that
                // element's matching end tag, reading known options and skipping other elements.
                string categoryName = reader.Name;
                reader.Read();
                while (((reader.NodeType != XmlNodeType.EndElement)
                            || !reader.Name.Equals(categoryName)))
                {
                    if ((reader.NodeType == XmlNodeType.Element))
                    {
                        if (reader.Name.Equals("ReplaceVideo"))
                        {
                            reader.MoveToContent();
                            // Reading the content also moves the reader past the element, so this
                            // branch needs no extra Read.
                            replaceVideoSetting = reader.ReadElementContentAsBoolean();
                        }
                        else if (reader.Name.Equals("UseRelativePath"))
                        {
                            reader.MoveToContent();
                            useRelativePathSetting = reader.ReadElementContentAsBoolean();
                        }
                        else
                        {
                            XmlUtilities.SkipElement(reader);
                        }
                    }
                    else
                    {
                        reader.Read();
                    }
                }
            }
            catch { }
        }

        public static void SaveSettings(XmlWriter writer)
        {
            XmlUtilities.WriteCategorySettingsHeader(writer, XmlSettingsCategoryName);
            // These element names match the ones LoadSettings looks for, so the two methods must
            // change together.
            XmlUtilities.WriteElement(writer, "ReplaceVideo", replaceVideoSetting);
            XmlUtilities.WriteElement(writer, "UseRelativePath", useRelativePathSetting);
            writer.WriteEndElement();
        }
    }
}
