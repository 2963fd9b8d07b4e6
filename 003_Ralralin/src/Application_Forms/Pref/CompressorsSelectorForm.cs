/*
 * Dialog that lets the user pick a video compressor and a quality, either once for all cameras or
 * per camera, in one of two modes chosen by the constructor. In one mode the compressors are the
 * names returned by DraleTix.Utilities.GetVideoCompressors, with a no-compression entry put first;
 * in the other they are the names of the BayerCompressors enum. Each constructor fills the same
 * combo box and quality box, plus a three-column grid with one row per camera (number, compressor,
 * quality), and the checkbox decides whether the single choice or the grid can be edited. After
 * the dialog closes, the caller reads the choices back with the GetValues overload that matches
 * the constructor it used, since each overload parses the grid in its own mode's format.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.ComponentModel;

using EmbeddedRsrc;

using DraleTix;
using PelneVex;


namespace Ralralin.Application_Forms.Pref
{
    /// <summary>
    /// Shows the camera compressor settings and holds them until GetValues copies them out; nothing
    /// here writes them anywhere else.
    /// </summary>
    public class CompressorsSelectorForm : Form
    {
        /// <summary>
        /// Name-mode list that feeds both the combo box and the grid's compressor column. Index 0
        /// is the no-compression entry, so it has one more item than GetVideoCompressors returned.
        /// </summary>
        private List<String> mCompressorsNames = null;
        /// <summary>
        /// The caller's per-camera compressor names in name mode, indexed by grid row.
        /// DataGridCompressors_DataError reads it to name the camera whose compressor is missing;
        /// it stays null in the other two constructors, which turns that warning off.
        /// </summary>
        private List<String> mCompressorsDisplayNames = null;
        /// <summary>
        /// BayerCompressors enum names in Bayer mode, used both as combo box items and as the grid
        /// column's data source, so that GetValues can turn each one back into a value with
        /// Enum.Parse.
        /// </summary>
        private List<String> mBayerCompressorsNames = null;
        /// <summary>
        /// Grid rows already warned about, so each unavailable compressor is reported once even
        /// when the grid raises DataError again for the same cell.
        /// </summary>
        private HashSet<int> mWarnedCompressorRows = new HashSet<int>();

        /// <summary>
        /// Constructeur
        /// </summary>
        public CompressorsSelectorForm()
        {
            // With this constructor no list is filled, the grid has no rows and DataError is not
            // hooked.
            InitializeComponent();

            Icon = Utilities.GetApplicationIcon();
        }

        /// <summary>
        /// Constructeur
        /// </summary>
        public CompressorsSelectorForm(bool sameCompressorForAllCameras, string compressorName, int compressionQuality, List<string> compressorsNames, List<int> compressionsQualities, bool mjpegCompatibility)
        {
            // InitializeComponent must run first, because it creates the combo, grid and boxes
            // that the rest of this constructor fills.
            InitializeComponent();

            Icon = Utilities.GetApplicationIcon();

            // Sauvegarde la liste des noms de compresseurs
            mCompressorsDisplayNames = compressorsNames;

            // La façon dont les compresseurs sont identifiés dans la caméra est différente 
            // 1/ Chercher le nom du compresseur dans la liste des compresseurs supportés par le DirectShowLib est nécessaire
            // 2/ Afficher la chaine de caractères correspondant au nom d'affichage DirestShowLib du compresseur
            mCompressorsNames = DraleTix.Utilities.GetVideoCompressors();

            // Remplit la combo box avec les noms d'affichage des compresseurs de DirectShow
            compressionCombo.Items.Clear();
            // Ajoute un élément "None" au début de la liste
            mCompressorsNames.Insert(0, Utilities.GetString("MsgNoCompression"));
            // The items are the GetVideoCompressors names plus the leading no-compression entry;
            // SelectedItem below is matched against them by string equality.
            compressionCombo.Items.AddRange(mCompressorsNames.ToArray());
            compressionCombo.SelectedItem = compressorName;
            // A name that is not among the items leaves SelectedIndex at -1, so it falls back to
            // 0, the no-compression entry; for example, a compressor that is no longer installed
            // shows as no compression.
            if (compressionCombo.SelectedIndex < 0)
            {
                compressionCombo.SelectedIndex = 0;
            }

            // Remplit la valeur de qualité de compression (pour les compresseurs qui le prennent en charge)
            // -1 : aucune qualité choisie, celle du concepteur reste
            if (compressionQuality >= 0) numericCompressionQuality.Value = compressionQuality;

            // Associe les détails des compresseurs supportés par DSLib à la liste de compresseurs du support DirectShow
            // Si le compresseur n'est pas supporté, la valeur pour le type du compresseur doit être affichée
            dataGridCompressors.DataError += DataGridCompressors_DataError;
            (dataGridCompressors.Columns[1] as DataGridViewComboBoxColumn).DataSource = mCompressorsNames;
            // One row per entry in the caller's list. compressionsQualities must have at least as
            // many entries, or the loop's index goes out of range.
            dataGridCompressors.RowCount = compressorsNames.Count;
            for (int i = 0; i < dataGridCompressors.RowCount; i++)
            {
                // Column 0 is a read-only camera number counted from 1, so row 0 shows 1, the same
                // number the DataError warning prints.
                dataGridCompressors.Rows[i].Cells[0].Value = i + 1;
                // A name that is not in mCompressorsNames is still stored, but the combo column
                // cannot show it and raises DataError, which DataGridCompressors_DataError
                // handles.
                dataGridCompressors.Rows[i].Cells[1].Value = compressorsNames[i];
                dataGridCompressors.Rows[i].Cells[2].Value = compressionsQualities[i];
            }

            // The designer starts this box checked, so passing false raises CheckedChanged, which
            // enables the grid and disables the single combo.
            sameCompressorCheckBox.Checked = sameCompressorForAllCameras;
            mjpegCompatibiltyCheckBox.Checked = mjpegCompatibility;
        }

        /// <summary>
        /// Handles only errors from the compressor column; errors from the other columns pass
        /// through this handler untouched.
        /// </summary>
        private void DataGridCompressors_DataError(object sender, DataGridViewDataErrorEventArgs e)
        {
            if (e.ColumnIndex == 1)
            {
                // Warns only in name mode, only for the one HResult tested here, and only the
                // first time for a given row, since HashSet.Add returns false for a row already
                // present.
                if ((mCompressorsDisplayNames != null) && (e.Exception.HResult == -2147024809) && mWarnedCompressorRows.Add(e.RowIndex))
                {
                    String lCompressorDisplayName = mCompressorsDisplayNames[e.RowIndex];
                    // The row index starts at 0; adding 1 gives the camera number shown in column
                    // 0, so row 2 reports camera 3.
                    String lMsgCompressorDisplayName = "The compressor \"" + lCompressorDisplayName + "\" of camera " + (e.RowIndex + 1) + " is not available.";

                    Utilities.ShowMessage(this, "Message", "MsgCompressorDisplayName", lMsgCompressorDisplayName, MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                }
            }
        }

        /// <summary>
        /// Constructeur
        /// </summary>
        public CompressorsSelectorForm(bool sameCompressorForAllCameras, BayerCompressors compressorType, int compressionQuality, List<BayerCompressors> compressorsTypes, List<int> compressionsQualities, bool mjpegCompatibility)
        {
            InitializeComponent();

            Icon = Utilities.GetApplicationIcon();

            // La façon dont les compresseurs sont identifiés dans la caméra est différente 
            // 1/ Chercher le nom du compresseur dans la liste des compresseurs supportés par le DirectShowLib est nécessaire
            // 2/ Afficher la chaine de caractères correspondant au nom d'affichage DirestShowLib du compresseur
            mBayerCompressorsNames = new List<string>(Enum.GetNames(typeof(BayerCompressors)));

            // Remplit la combo box avec les noms d'affichage des compresseurs de DirectShow
            compressionCombo.Items.Clear();
            // The combo items are the enum names, so compressorType.ToString() selects the
            // matching one. A value with no name matches nothing and falls back to index 0, the
            // first name Enum.GetNames returned.
            compressionCombo.Items.AddRange(mBayerCompressorsNames.ToArray());
            compressionCombo.SelectedItem = compressorType.ToString();
            if (compressionCombo.SelectedIndex < 0)
            {
                compressionCombo.SelectedIndex = 0;
            }

            // Remplit la valeur de qualité de compression (pour les compresseurs qui le prennent en charge)
            numericCompressionQuality.Value = compressionQuality;

            // Associe les détails des compresseurs supportés par DSLib à la liste de compresseurs du support DirectShow
            // Si le compresseur n'est pas supporté, la valeur pour le type du compresseur doit être affichée
            (dataGridCompressors.Columns[1] as DataGridViewComboBoxColumn).DataSource = mBayerCompressorsNames;
            // Rows follow compressorsTypes, and compressionsQualities must be at least as long.
            // DataError is not hooked in this mode, so an unmatched cell gets the grid's default
            // DataError handling.
            dataGridCompressors.RowCount = compressorsTypes.Count;
            for (int i = 0; i < dataGridCompressors.RowCount; i++)
            {
                dataGridCompressors.Rows[i].Cells[0].Value = i + 1;
                // Stored as the enum name, so the combo column, whose items are those names, can
                // show it and GetValues can parse it back.
                dataGridCompressors.Rows[i].Cells[1].Value = compressorsTypes[i].ToString();
                dataGridCompressors.Rows[i].Cells[2].Value = compressionsQualities[i];
            }

            sameCompressorCheckBox.Checked = sameCompressorForAllCameras;
            mjpegCompatibiltyCheckBox.Checked = mjpegCompatibility;
        }

        /// <summary>
        /// The cancel button is also the form's CancelButton and carries DialogResult.Cancel from
        /// the designer, so pressing Esc ends here too.
        /// </summary>
        private void cancelButton_Click(object sender, EventArgs e)
        {
            DialogResult = DialogResult.Cancel;
        }

        /// <summary>
        /// OK is the form's AcceptButton, so pressing Enter ends here as well; the caller should
        /// read GetValues only after this result.
        /// </summary>
        private void okButton_Click(object sender, EventArgs e)
        {
            DialogResult = DialogResult.OK;

            Close();
        }
        
        /// <summary>
        /// Récupère les valeurs entrées
        /// </summary>
        /// <param name="sameCompressorForAllCameras"></param>
        /// <param name="compressorName"></param>
        /// <param name="compressorsNames"></param>
        /// <param name="compressionsQualities"></param>
        public void GetValues(ref bool sameCompressorForAllCameras, ref string compressorName, ref int compressionQuality, ref List<string> compressorsNames, ref List<int> compressionsQualities, ref bool mjpegCompatibility)
        {
            // Reads every control as it stands, whatever its enabled state, so both the single
            // choice and every grid row are returned whatever the checkbox says.
            mjpegCompatibility = mjpegCompatibiltyCheckBox.Checked;
            sameCompressorForAllCameras = sameCompressorCheckBox.Checked;
            // In name mode, index 0 gives the localized no-compression text, and the caller
            // receives that text as the compressor name.
            compressorName = compressionCombo.SelectedItem.ToString();
            compressionQuality = (int)numericCompressionQuality.Value;

            // The caller's lists are emptied and refilled in grid row order, so entry i belongs to
            // camera i + 1.
            compressorsNames.Clear();
            compressionsQualities.Clear();
            for (int i = 0; i < dataGridCompressors.RowCount; i++)
            {
                compressorsNames.Add(dataGridCompressors.Rows[i].Cells[1].Value.ToString());
                // Parses the text of the quality cell. CellValidating keeps edited cells between 1
                // and 100, and cells that were never edited keep the integer the constructor put
                // there.
                compressionsQualities.Add(int.Parse(dataGridCompressors.Rows[i].Cells[2].Value.ToString()));
            }
        }

        /// <summary>
        /// Récupère les valeurs entrées
        /// </summary>
        public void GetValues(ref bool sameCompressorForAllCameras, ref BayerCompressors compressorType, ref int compressionQuality, ref List<BayerCompressors> compressorsTypes, ref List<int> compressionsQualities, ref bool mjpegCompatibility)
        {
            mjpegCompatibility = mjpegCompatibiltyCheckBox.Checked;
            sameCompressorForAllCameras = sameCompressorCheckBox.Checked;
            // In this mode the combo items come from Enum.GetNames, so the selected text parses
            // back into a BayerCompressors value.
            compressorType = (BayerCompressors)Enum.Parse(typeof(BayerCompressors), compressionCombo.SelectedItem.ToString());
            compressionQuality = (int)numericCompressionQuality.Value;

            compressorsTypes.Clear();
            compressionsQualities.Clear();
            for (int i = 0; i < dataGridCompressors.RowCount; i++)
            {
                compressorsTypes.Add((BayerCompressors)Enum.Parse(typeof(BayerCompressors), dataGridCompressors.Rows[i].Cells[1].Value.ToString()));
                compressionsQualities.Add(int.Parse(dataGridCompressors.Rows[i].Cells[2].Value.ToString()));
            }
        }

        /// <summary>
        /// Checked means one setting for all cameras: the single combo, its label and the quality
        /// box become editable and the grid is disabled; unchecked does the opposite.
        /// </summary>
        private void sameCompressorCheckBox_CheckedChanged(object sender, EventArgs e)
        {
            bool lChecked = sameCompressorCheckBox.Checked;
            compressionCombo.Enabled = lChecked;
            compressionLabel.Enabled = lChecked;
            numericCompressionQuality.Enabled = lChecked;
            dataGridCompressors.Enabled = !lChecked;
        }

        private void dataGridCompressors_CellValidating(object sender, DataGridViewCellValidatingEventArgs e)
        {
            // Only column 2, the quality, is checked; the compressor column is limited by its
            // drop-down list.
            if (e.ColumnIndex == 2)
            {
                int lQuality;
                // Rejects text that is not an integer or lies outside 1 to 100: "0", "101" and
                // "abc" fail, and "75" passes.
                if (!int.TryParse(e.FormattedValue.ToString(), out lQuality) || lQuality <= 0 || lQuality > 100)
                {
                    Utilities.PlaySound(kSound.Warning);

                    String lError = "The quality must be a number between 1 and 100.";
                    dataGridCompressors.Rows[e.RowIndex].Cells[e.ColumnIndex].ErrorText = lError;
                    Utilities.ShowMessage(null, lError, MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                    // Cancelling validation keeps the user in the cell until a valid value is
                    // entered.
                    e.Cancel = true;
                }
                else
                {
                    dataGridCompressors.Rows[e.RowIndex].Cells[e.ColumnIndex].ErrorText = null;
                }
            }
        }

        private void dataGridCompressors_CellValidated(object sender, DataGridViewCellEventArgs e)
        {
            // Lorsque les valeurs sont correctes, efface toute erreur
            dataGridCompressors.Rows[e.RowIndex].Cells[e.ColumnIndex].ErrorText = null;
        }

        /// <summary>
        /// Libère les ressources
        /// </summary>
        /// <param name="disposing"></param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Code généré par le Concepteur Windows Form

        /// <summary>
        /// Méthode requise pour la prise en charge du concepteur - ne modifiez pas
        /// le contenu de cette méthode avec l'éditeur de code.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new global::Ralralin.ResourcesMgr.FormResources(typeof(CompressorsSelectorForm));
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle1 = new System.Windows.Forms.DataGridViewCellStyle();
            this.okButton = new System.Windows.Forms.Button();
            this.cancelButton = new System.Windows.Forms.Button();
            this.sameCompressorCheckBox = new System.Windows.Forms.CheckBox();
            this.dataGridCompressors = new System.Windows.Forms.DataGridView();
            this.compressorNumber = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.compressorCombo = new System.Windows.Forms.DataGridViewComboBoxColumn();
            this.compressorCompression = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.compressionCombo = new System.Windows.Forms.ComboBox();
            this.numericCompressionQuality = new System.Windows.Forms.NumericUpDown();
            this.compressionLabel = new System.Windows.Forms.Label();
            this.mjpegCompatibiltyCheckBox = new System.Windows.Forms.CheckBox();
            ((System.ComponentModel.ISupportInitialize)(this.dataGridCompressors)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.numericCompressionQuality)).BeginInit();
            this.SuspendLayout();
            // 
            // okButton
            // 
            resources.ApplyResources(this.okButton, "okButton");
            this.okButton.Name = "okButton";
            this.okButton.UseVisualStyleBackColor = true;
            this.okButton.Click += new System.EventHandler(this.okButton_Click);
            // 
            // cancelButton
            // 
            resources.ApplyResources(this.cancelButton, "cancelButton");
            this.cancelButton.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.cancelButton.Name = "cancelButton";
            this.cancelButton.UseVisualStyleBackColor = true;
            this.cancelButton.Click += new System.EventHandler(this.cancelButton_Click);
            // 
            // sameCompressorCheckBox
            // 
            resources.ApplyResources(this.sameCompressorCheckBox, "sameCompressorCheckBox");
            this.sameCompressorCheckBox.Checked = true;
            this.sameCompressorCheckBox.CheckState = System.Windows.Forms.CheckState.Checked;
            this.sameCompressorCheckBox.Name = "sameCompressorCheckBox";
            this.sameCompressorCheckBox.UseVisualStyleBackColor = true;
            this.sameCompressorCheckBox.CheckedChanged += new System.EventHandler(this.sameCompressorCheckBox_CheckedChanged);
            // 
            // dataGridCompressors
            // 
            resources.ApplyResources(this.dataGridCompressors, "dataGridCompressors");
            this.dataGridCompressors.AllowUserToAddRows = false;
            this.dataGridCompressors.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.dataGridCompressors.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
            this.compressorNumber,
            this.compressorCombo,
            this.compressorCompression});
            this.dataGridCompressors.Name = "dataGridCompressors";
            this.dataGridCompressors.RowHeadersVisible = false;
            this.dataGridCompressors.CellValidated += new System.Windows.Forms.DataGridViewCellEventHandler(this.dataGridCompressors_CellValidated);
            this.dataGridCompressors.CellValidating += new System.Windows.Forms.DataGridViewCellValidatingEventHandler(this.dataGridCompressors_CellValidating);
            // 
            // compressorNumber
            // 
            dataGridViewCellStyle1.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleCenter;
            this.compressorNumber.DefaultCellStyle = dataGridViewCellStyle1;
            resources.ApplyResources(this.compressorNumber, "compressorNumber");
            this.compressorNumber.Name = "compressorNumber";
            this.compressorNumber.ReadOnly = true;
            // 
            // compressorCombo
            // 
            resources.ApplyResources(this.compressorCombo, "compressorCombo");
            this.compressorCombo.Name = "compressorCombo";
            // 
            // compressorCompression
            // 
            resources.ApplyResources(this.compressorCompression, "compressorCompression");
            this.compressorCompression.Name = "compressorCompression";
            // 
            // compressionCombo
            // 
            this.compressionCombo.AccessibleRole = System.Windows.Forms.AccessibleRole.None;
            this.compressionCombo.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.compressionCombo.FormattingEnabled = true;
            this.compressionCombo.Items.AddRange(new object[] {
            resources.GetString("compressionCombo.Items"),
            resources.GetString("compressionCombo.Items1"),
            resources.GetString("compressionCombo.Items2"),
            resources.GetString("compressionCombo.Items3")});
            resources.ApplyResources(this.compressionCombo, "compressionCombo");
            this.compressionCombo.Name = "compressionCombo";
            // 
            // numericCompressionQuality
            // 
            resources.ApplyResources(this.numericCompressionQuality, "numericCompressionQuality");
            this.numericCompressionQuality.Name = "numericCompressionQuality";
            this.numericCompressionQuality.Value = new decimal(new int[] {
            75,
            0,
            0,
            0});
            // 
            // compressionLabel
            // 
            resources.ApplyResources(this.compressionLabel, "compressionLabel");
            this.compressionLabel.Name = "compressionLabel";
            // 
            // mjpegCompatibiltyCheckBox
            // 
            resources.ApplyResources(this.mjpegCompatibiltyCheckBox, "mjpegCompatibiltyCheckBox");
            this.mjpegCompatibiltyCheckBox.Name = "mjpegCompatibiltyCheckBox";
            this.mjpegCompatibiltyCheckBox.UseVisualStyleBackColor = true;
            // 
            // CompressorsSelectorForm
            // 
            resources.ApplyResources(this, "$this");
            this.AcceptButton = this.okButton;
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.cancelButton;
            this.Controls.Add(this.mjpegCompatibiltyCheckBox);
            this.Controls.Add(this.numericCompressionQuality);
            this.Controls.Add(this.compressionLabel);
            this.Controls.Add(this.compressionCombo);
            this.Controls.Add(this.dataGridCompressors);
            this.Controls.Add(this.sameCompressorCheckBox);
            this.Controls.Add(this.okButton);
            this.Controls.Add(this.cancelButton);
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "CompressorsSelectorForm";
            ((System.ComponentModel.ISupportInitialize)(this.dataGridCompressors)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.numericCompressionQuality)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        private System.ComponentModel.IContainer components = null;
        private System.Windows.Forms.Button okButton;
        private System.Windows.Forms.Button cancelButton;
        private System.Windows.Forms.CheckBox sameCompressorCheckBox;
        private System.Windows.Forms.DataGridView dataGridCompressors;
        private System.Windows.Forms.ComboBox compressionCombo;
        private System.Windows.Forms.NumericUpDown numericCompressionQuality;
        private System.Windows.Forms.Label compressionLabel;
        private System.Windows.Forms.DataGridViewTextBoxColumn compressorNumber;
        private System.Windows.Forms.DataGridViewComboBoxColumn compressorCombo;
        private System.Windows.Forms.DataGridViewTextBoxColumn compressorCompression;
        private System.Windows.Forms.CheckBox mjpegCompatibiltyCheckBox;

        #endregion
    }
}
