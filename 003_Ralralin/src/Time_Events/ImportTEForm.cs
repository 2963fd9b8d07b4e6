/*
 * Loads time events from a text or CSV file in one of two layouts, shows them in a grid and shifts
 * them all so that a chosen event lands on a time picked with a slider. The open-file button reads
 * the layout from the combo box and sends the path to one of two readers. A successful read
 * replaces _importedTimeEvents, rebuilds the grid bound to it and enables the grid and slider.
 * Slider moves raise CursorMove with the value snapped down to a multiple of the frame period. OK
 * rewrites every event time in place, so callers should read ImportedTimeEvents only after the
 * dialog closes.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Globalization;
using System.IO;
using System.Text;
using System.Windows.Forms;
using Ralralin.Pref;

namespace Ralralin.Time_Events
{
    public class ImportTEForm : Form
    {
        /// <summary>
        /// Holds what LoadFormatData reads from the layout file: a two-field author pair that the
        /// PKMAS header must match, and one SingleFormat per recognised line.
        /// </summary>
        private class FormatData
        {
            public string[] Author;

            public List<SingleFormat> FormatList;

            public FormatData()
            {
                FormatList = new List<SingleFormat>(2);
            }
        }

        /// <summary>
        /// Describes one marker family in a PKMAS file: the prefix that data lines must start with,
        /// plus the title and signal prefixes for the left and right event built from each line.
        /// </summary>
        private class SingleFormat
        {
            public string TEFile;

            public string LeftTitle;

            public string LeftSignal;

            public string RightTitle;

            public string RightSignal;
        }

        /// <summary>
        /// Total width the grid needs, kept in step with the form's client width so that
        /// dataGridViewEvents_SizeChanged can give any difference to the first column.
        /// </summary>
        private int _width;

        /// <summary>
        /// Passed unchanged to every TimeEvent the readers create.
        /// </summary>
        private readonly int _nbVideo;

        /// <summary>
        /// Stays null until a file is read successfully; the grid binds to this array and OK shifts
        /// its events in place.
        /// </summary>
        private CTimeEventArray _importedTimeEvents;

        private string _initialDirectory;

        private IContainer components;

        private Label label1;

        private ComboBox comboBoxFormat;

        private Button buttonOpenFile;

        private DataGridView dataGridViewEvents;

        private Label label2;

        private TrackBar trackBarTime;

        private Button buttonCancel;

        private Button buttonOK;

        /// <summary>
        /// Starting folder for the open-file dialog; the constructor sets it to the user's Desktop.
        /// </summary>
        public string InitialDirectory
        {
            get
            {
                return _initialDirectory;
            }
            set
            {
                _initialDirectory = value;
            }
        }

        /// <summary>
        /// Raised on every slider value change with the snapped TimeValue, so a listener can follow
        /// the cursor while the user drags.
        /// </summary>
        public event EventHandler<TimeCursorEventArg> CursorMove;

        /// <summary>
        /// Returns the live array, including events that OK has shifted below zero or past the
        /// slider maximum.
        /// </summary>
        public CTimeEventArray AllImportedTimeEvents => _importedTimeEvents;

        /// <summary>
        /// Builds a new array of copies, keeping only events whose time falls within the slider
        /// range of 0 to duration, and reorders it. After OK, events shifted out of that range are
        /// dropped here.
        /// </summary>
        public CTimeEventArray ImportedTimeEvents
        {
            get
            {
                CTimeEventArray cTimeEventArray = new CTimeEventArray();
                foreach (TimeEvent importedTimeEvent in _importedTimeEvents)
                {
                    if (importedTimeEvent.Time >= 0f && importedTimeEvent.Time <= (float)trackBarTime.Maximum)
                    {
                        cTimeEventArray.Add(importedTimeEvent.Copy());
                    }
                }
                cTimeEventArray.ReorderTimeEvent();
                return cTimeEventArray;
            }
        }

        /// <summary>
        /// Rounds the slider value down to a multiple of SmallChange, so the reported time is
        /// always on a frame boundary. Example: SmallChange 40 and value 1234 give 1234 / 40 * 40 =
        /// 1200.
        /// </summary>
        public int TimeValue
        {
            get
            {
                int value = trackBarTime.Value;
                if (value % trackBarTime.SmallChange != 0)
                {
                    value = trackBarTime.Value / trackBarTime.SmallChange * trackBarTime.SmallChange;
                }
                return value;
            }
        }

        /// <summary>
        /// Values are truncated to int for the slider: duration sets the maximum, framePeriod sets
        /// the step and tick spacing, and a large step is ten frames.
        /// </summary>
        public ImportTEForm(double duration, double framePeriod, double currentTime, int nbVideo)
        {
            _initialDirectory = Environment.GetFolderPath(Environment.SpecialFolder.Desktop);
            InitializeComponent();
            base.Icon = RalralinIcons.CreateFormIcon();
            _nbVideo = nbVideo;
            // Items are the enum names in order; buttonOpenFile_Click casts the selected index
            // back to TE_Formats, so position i in the list must be enum value i.
            comboBoxFormat.Items.AddRange(Enum.GetNames(typeof(TE_Formats)));
            comboBoxFormat.SelectedIndex = 0;
            trackBarTime.Minimum = 0;
            trackBarTime.Maximum = (int)duration;
            trackBarTime.TickFrequency = (trackBarTime.SmallChange = (int)framePeriod);
            trackBarTime.LargeChange = (int)framePeriod * 10;
            trackBarTime.Value = (int)currentTime;
        }

        /// <summary>
        /// Rebuilds the columns and binding. With refreshBinding, the grid also refreshes the
        /// currency manager for the current array, so a newly assigned array's rows are shown.
        /// </summary>
        private void UpdateData(bool refreshBinding)
        {
            ClearDataGridView();
            if (refreshBinding)
            {
                ((CurrencyManager)dataGridViewEvents.BindingContext[_importedTimeEvents]).Refresh();
                return;
            }
            dataGridViewEvents.Refresh();
        }

        /// <summary>
        /// The data source is cleared before the columns, then columns are recreated before
        /// binding, because AutoGenerateColumns is turned off and only these three columns show
        /// data.
        /// </summary>
        private void ClearDataGridView()
        {
            dataGridViewEvents.DataSource = null;
            dataGridViewEvents.Columns.Clear();
            CreateDataGridViewTimeEvents();
            BindDataGridViewTimeEvents();
        }

        private void CreateDataGridViewTimeEvents()
        {
            // Reset here because BindDataGridViewTimeEvents adds the widths of the columns created
            // below on top of this value.
            _width = 0;
            // Columns are not sortable, which keeps grid row indices equal to array indices;
            // buttonOK_Click relies on that when it looks up the selected event.
            dataGridViewEvents.Columns.Add(new DataGridViewTextBoxColumn
            {
                Name = "Title",
                DataPropertyName = "Name",
                HeaderText = GetString("Title"),
                SortMode = DataGridViewColumnSortMode.NotSortable,
                Width = 202
            });
            dataGridViewEvents.Columns.Add(new DataGridViewTextBoxColumn
            {
                Name = "Type_",
                DataPropertyName = "ShortName",
                HeaderText = GetString("Channel"),
                SortMode = DataGridViewColumnSortMode.NotSortable,
                Width = 95,
                DefaultCellStyle =
                {
                    Alignment = DataGridViewContentAlignment.MiddleCenter
                }
            });
            dataGridViewEvents.Columns.Add(new DataGridViewTextBoxColumn
            {
                Name = "TimeString",
                DataPropertyName = "TimeString",
                HeaderText = GetString("Time"),
                SortMode = DataGridViewColumnSortMode.NotSortable,
                ReadOnly = true,
                Width = 100,
                DefaultCellStyle =
                {
                    Alignment = DataGridViewContentAlignment.MiddleCenter
                }
            });
            dataGridViewEvents.AutoSizeRowsMode = DataGridViewAutoSizeRowsMode.AllCells;
        }

        /// <summary>
        /// Adds up the column widths, the vertical scroll bar if shown, a small border margin and
        /// the row headers. If the form is wider, the form's width is kept and stored in _width.
        /// Otherwise the form is widened to fit. Either way, _width ends equal to the client width.
        /// </summary>
        private void BindDataGridViewTimeEvents()
        {
            dataGridViewEvents.AutoGenerateColumns = false;
            dataGridViewEvents.DataSource = _importedTimeEvents;
            Size clientSize = base.ClientSize;
            for (int i = 0; i < dataGridViewEvents.ColumnCount; i++)
            {
                _width += dataGridViewEvents.Columns[i].Width;
            }
            if (IsVScrollBarVisible(dataGridViewEvents))
            {
                _width += SystemInformation.VerticalScrollBarWidth;
            }
            _width += 4;
            if (dataGridViewEvents.RowHeadersVisible)
            {
                _width += dataGridViewEvents.RowHeadersWidth;
            }
            if (clientSize.Width > _width)
            {
                _width = clientSize.Width;
            }
            else
            {
                base.ClientSize = new Size(_width, clientSize.Height);
            }
        }

        /// <summary>
        /// Gives any gap between the client width and _width to the first column and updates _width
        /// by the same amount. Example: client 520 and _width 500 add 20 to the title column.
        /// </summary>
        private void dataGridViewEvents_SizeChanged(object sender, EventArgs e)
        {
            if (dataGridViewEvents.ColumnCount != 0)
            {
                int num = base.ClientSize.Width - _width;
                if (num != 0)
                {
                    dataGridViewEvents.Columns[0].Width += num;
                    _width += num;
                }
            }
        }

        /// <summary>
        /// Reads the PKMAS layout. Any parse or I/O error, a missing or malformed layout file, or a
        /// header that does not match returns null. Each accepted data line yields two events, a
        /// left one and a right one.
        /// </summary>
        private CTimeEventArray ReadTimeEventsFileMarkerMoticon(string fileToImport)
        {
            FormatData formatData = LoadFormatData();
            if (formatData == null)
            {
                return null;
            }
            StreamReader streamReader = null;
            CTimeEventArray cTimeEventArray = null;
            try
            {
                Encoding encoding = GetEncoding(fileToImport);
                // With no byte-order mark found, the file is read as UTF-16 little-endian.
                streamReader = new StreamReader(fileToImport, encoding ?? Encoding.Unicode);
                // The header check consumes six lines. The four lines skipped next mean that data
                // starts on the eleventh line.
                if (!CheckGenLockSyncInPKMasHeader(streamReader, formatData))
                {
                    return null;
                }
                for (int i = 0; i < 4; i++)
                {
                    streamReader.ReadLine();
                }
                cTimeEventArray = new CTimeEventArray();
                char[] separator = new char[1]
                {
                    ';'
                };
                string text;
                while ((text = streamReader.ReadLine()) != null)
                {
                    string[] array = text.Split(separator);
                    SingleFormat singleFormat = null;
                    // Lines with fewer than four fields get -1 and are skipped. Otherwise the
                    // formats are scanned from last to first, so a later entry wins when several
                    // prefixes match field 1.
                    int num = (array.Length < 4) ? (-1) : (formatData.FormatList.Count - 1);
                    while (num >= 0 && !array[1].StartsWith(formatData.FormatList[num].TEFile))
                    {
                        num--;
                    }
                    if (num >= 0)
                    {
                        singleFormat = formatData.FormatList[num];
                        // The number follows the prefix plus one separator character. Example:
                        // prefix "L" and field "L_3" give 3. A non-numeric remainder throws, and
                        // the whole import returns null.
                        int num2 = int.Parse(array[1].Substring(singleFormat.TEFile.Length + 1));
                        double num3 = GetDouble(array[2]);
                        // Fields 2 and 3 are times scaled by 1000, and the number is appended to
                        // both the title and the signal name.
                        TimeEvent item = new TimeEvent(singleFormat.LeftTitle + " " + num2, singleFormat.LeftSignal + num2, (float)(num3 * 1000.0), _nbVideo);
                        cTimeEventArray.Add(item);
                        num3 = GetDouble(array[3]);
                        item = new TimeEvent(singleFormat.RightTitle + " " + num2, singleFormat.RightSignal + num2, (float)(num3 * 1000.0), _nbVideo);
                        cTimeEventArray.Add(item);
                    }
                }
                return cTimeEventArray;
            }
            catch
            {
                if (cTimeEventArray != null)
                {
                    cTimeEventArray = null;
                }
                return cTimeEventArray;
            }
            finally
            {
                streamReader?.Close();
            }
        }

        /// <summary>
        /// Looks for MLSFormats.ini in the user folder first, then beside the executable. Returns
        /// null on any error or if the first line does not split into exactly two fields. Later
        /// lines without exactly five fields are ignored.
        /// </summary>
        private FormatData LoadFormatData()
        {
            FormatData result = null;
            StreamReader streamReader = null;
            try
            {
                string userFolderPath = Preferences.UserFolderPath;
                string path = userFolderPath + Path.DirectorySeparatorChar + "MLSFormats.ini";
                if (!File.Exists(path))
                {
                    string startupPath = Application.StartupPath;
                    path = startupPath + Path.DirectorySeparatorChar + "MLSFormats.ini";
                }
                streamReader = new StreamReader(path, Encoding.Default);
                string text;
                char[] separator = new char[1]
                {
                    ';'
                };
                FormatData fd = new FormatData();
                text = streamReader.ReadLine();
                string[] array = text.Split(separator);
                if (array.Length != 2)
                {
                    return null;
                }
                fd.Author = array;
                while ((text = streamReader.ReadLine()) != null)
                {
                    array = text.Split(separator);
                    if (array.Length == 5)
                    {
                        SingleFormat singleFormat = new SingleFormat();
                        singleFormat.TEFile = array[0];
                        singleFormat.LeftTitle = array[1];
                        // Column order in the file is prefix, left title, right title, left
                        // signal, right signal, which differs from the field order in
                        // SingleFormat.
                        singleFormat.RightTitle = array[2];
                        singleFormat.LeftSignal = array[3];
                        singleFormat.RightSignal = array[4];
                        fd.FormatList.Add(singleFormat);
                    }
                }
                result = fd;
            }
            catch
            {
            }
            finally
            {
                streamReader?.Close();
            }
            return result;
        }

        /// <summary>
        /// Skips five lines and accepts the sixth only if it has at least four fields and fields 2
        /// and 3 equal the two author values. Any exception counts as a mismatch. The reader is
        /// left positioned after the sixth line.
        /// </summary>
        private bool CheckGenLockSyncInPKMasHeader(StreamReader sr, FormatData fd)
        {
            bool result = false;
            try
            {
                for (int i = 0; i < 5; i++)
                {
                    sr.ReadLine();
                }
                string text = sr.ReadLine();
                char[] separator = new char[1]
                {
                    ';'
                };
                string[] array = text.Split(separator);
                if (array.Length < 4)
                {
                    return false;
                }
                if (array[2].Equals(fd.Author[0]) && array[3].Equals(fd.Author[1]))
                {
                    result = true;
                }
            }
            catch
            {
            }
            return result;
        }

        /// <summary>
        /// Reads the simple layout, split on tabs or semicolons. The first line decides the layout.
        /// Exactly two fields with a non-numeric first field means a title plus a time. A numeric
        /// first field makes the method return null. Any other count uses field 0 as the time. The
        /// first line is then parsed as data too, so a non-numeric value in the time column fails
        /// the whole import.
        /// </summary>
        private CTimeEventArray ReadTimeEventsFileOtherMarkerColumns(string fileToImport)
        {
            StreamReader streamReader = null;
            CTimeEventArray cTimeEventArray = null;
            try
            {
                Encoding encoding = GetEncoding(fileToImport);
                streamReader = new StreamReader(fileToImport, encoding ?? Encoding.Default);
                int num = 0;
                char[] separator = new char[2]
                {
                    '\t',
                    ';'
                };
                // An empty file returns null here, because splitting the null line throws and the
                // catch returns null.
                string text = streamReader.ReadLine();
                double num2;
                do
                {
                    string[] array = text.Split(separator);
                    if (cTimeEventArray == null)
                    {
                        if (array.Length <= 2 && array.Length == 2)
                        {
                            if (double.TryParse(array[0], out num2))
                            {
                                break;
                            }
                            num = 1;
                        }
                        cTimeEventArray = new CTimeEventArray();
                    }
                    // Lines too short to hold the time column are skipped. The marker number is
                    // the count before adding, so numbering starts at 0.
                    if (cTimeEventArray != null && array.Length > num)
                    {
                        num2 = GetDouble(array[num]);
                        if (num == 0)
                        {
                            cTimeEventArray.Add(new TimeEvent(cTimeEventArray.Count, (float)(num2 * 1000.0), _nbVideo));
                        }
                        else
                        {
                            cTimeEventArray.Add(new TimeEvent(array[0], "Marker " + cTimeEventArray.Count, (float)(num2 * 1000.0), _nbVideo));
                        }
                    }
                    if (cTimeEventArray != null)
                    {
                        string text2 = streamReader.ReadLine();
                        text = text2;
                        continue;
                    }
                    break;
                }
                while (text != null);
                return cTimeEventArray;
            }
            catch
            {
                if (cTimeEventArray != null)
                {
                    cTimeEventArray = null;
                }
                return cTimeEventArray;
            }
            finally
            {
                streamReader?.Close();
            }
        }

        /// <summary>
        /// Converts both '.' and ',' to the current culture's decimal separator before parsing, so
        /// files written with either convention parse. Example: under a '.' culture, "1,5" becomes
        /// "1.5" and parses to 1.5.
        /// </summary>
        private double GetDouble(string s)
        {
            double result;
            string numberDecimalSeparator = CultureInfo.CurrentCulture.NumberFormat.NumberDecimalSeparator;
            if (numberDecimalSeparator.Equals("."))
            {
                result = double.Parse(s.Replace(",", numberDecimalSeparator));
            }
            else
            {
                result = double.Parse(s.Replace(".", numberDecimalSeparator));
            }
            return result;
        }

        private string GetString(string id)
        {
            return Utilities.GetString(CategoryMess.Info, id);
        }

        private bool IsVScrollBarVisible(Control c)
        {
            return Utilities.IsVScrollBarVisible(c);
        }

        /// <summary>
        /// Compares the first four bytes with the byte-order marks of the encodings listed below
        /// and returns null when none matches or the file cannot be opened. Callers then fall back
        /// to their own default. Inside the first branch, UTF-32 is tested before UTF-16
        /// little-endian because its mark begins with the same two bytes.
        /// </summary>
        public static Encoding GetEncoding(string fileName)
        {
            Encoding result = null;
            try
            {
                using FileStream fileStream = File.Open(fileName, FileMode.Open);
                _ = fileStream.Length;
                byte[] array = new byte[4];
                fileStream.Read(array, 0, 4);
                if (array[0] == byte.MaxValue && array[1] == 254)
                {
                    if (array[2] == 0 && array[3] == 0)
                    {
                        result = Encoding.UTF32;
                    }
                    else
                    {
                        result = Encoding.Unicode;
                    }
                }
                else if (array[0] == 43 && array[1] == 47 && array[2] == 118)
                {
                    result = Encoding.UTF7;
                }
                else if (array[0] == 239 && array[1] == 187 && array[2] == 191)
                {
                    result = Encoding.UTF8;
                }
                else if (array[0] == 254 && array[1] == byte.MaxValue)
                {
                    result = Encoding.BigEndianUnicode;
                }
                return result;
            }
            catch
            {
                return result;
            }
        }

        /// <summary>
        /// When the user releases the mouse, the slider value is snapped down to a frame boundary
        /// so that the thumb matches TimeValue.
        /// </summary>
        private void trackBarTime_MouseUp(object sender, MouseEventArgs e)
        {
            if (trackBarTime.Value % trackBarTime.SmallChange != 0)
            {
                trackBarTime.Value = trackBarTime.Value / trackBarTime.SmallChange * trackBarTime.SmallChange;
            }
        }

        private void trackBarTime_ValueChanged(object sender, EventArgs e)
        {
            this.CursorMove?.Invoke(this, new TimeCursorEventArg(TimeValue));
        }

        /// <summary>
        /// Disposes the designer component container along with the form.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Creates the controls and wires their handlers. Layout and captions come from the form
        /// resources through ApplyResources.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new global::Ralralin.ResourcesMgr.FormResources(typeof(ImportTEForm));
            this.label1 = new System.Windows.Forms.Label();
            this.comboBoxFormat = new System.Windows.Forms.ComboBox();
            this.buttonOpenFile = new System.Windows.Forms.Button();
            this.dataGridViewEvents = new System.Windows.Forms.DataGridView();
            this.label2 = new System.Windows.Forms.Label();
            this.trackBarTime = new System.Windows.Forms.TrackBar();
            this.buttonCancel = new System.Windows.Forms.Button();
            this.buttonOK = new System.Windows.Forms.Button();
            ((System.ComponentModel.ISupportInitialize)(this.dataGridViewEvents)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.trackBarTime)).BeginInit();
            this.SuspendLayout();
            // 
            // label1
            // 
            resources.ApplyResources(this.label1, "label1");
            this.label1.Name = "label1";
            // 
            // comboBoxFormat
            // 
            this.comboBoxFormat.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboBoxFormat.FormattingEnabled = true;
            resources.ApplyResources(this.comboBoxFormat, "comboBoxFormat");
            this.comboBoxFormat.Name = "comboBoxFormat";
            // 
            // buttonOpenFile
            // 
            resources.ApplyResources(this.buttonOpenFile, "buttonOpenFile");
            this.buttonOpenFile.Name = "buttonOpenFile";
            this.buttonOpenFile.UseVisualStyleBackColor = true;
            this.buttonOpenFile.Click += new System.EventHandler(buttonOpenFile_Click);
            // 
            // dataGridViewEvents
            // 
            this.dataGridViewEvents.AllowUserToAddRows = false;
            resources.ApplyResources(this.dataGridViewEvents, "dataGridViewEvents");
            this.dataGridViewEvents.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.dataGridViewEvents.MultiSelect = false;
            this.dataGridViewEvents.Name = "dataGridViewEvents";
            this.dataGridViewEvents.SelectionMode = System.Windows.Forms.DataGridViewSelectionMode.FullRowSelect;
            this.dataGridViewEvents.SizeChanged += new System.EventHandler(dataGridViewEvents_SizeChanged);
            // 
            // label2
            // 
            resources.ApplyResources(this.label2, "label2");
            this.label2.Name = "label2";
            // 
            // trackBarTime
            // 
            resources.ApplyResources(this.trackBarTime, "trackBarTime");
            this.trackBarTime.Name = "trackBarTime";
            this.trackBarTime.TickStyle = System.Windows.Forms.TickStyle.None;
            this.trackBarTime.ValueChanged += new System.EventHandler(trackBarTime_ValueChanged);
            this.trackBarTime.MouseUp += new System.Windows.Forms.MouseEventHandler(trackBarTime_MouseUp);
            // 
            // buttonCancel
            // 
            resources.ApplyResources(this.buttonCancel, "buttonCancel");
            this.buttonCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.buttonCancel.Name = "buttonCancel";
            this.buttonCancel.UseVisualStyleBackColor = true;
            this.buttonCancel.Click += new System.EventHandler(buttonCancel_Click);
            // 
            // buttonOK
            // 
            resources.ApplyResources(this.buttonOK, "buttonOK");
            this.buttonOK.Name = "buttonOK";
            this.buttonOK.UseVisualStyleBackColor = true;
            this.buttonOK.Click += new System.EventHandler(buttonOK_Click);
            // 
            // ImportTEForm
            // 
            this.AcceptButton = this.buttonOK;
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.buttonCancel;
            this.Controls.Add(this.buttonOK);
            this.Controls.Add(this.buttonCancel);
            this.Controls.Add(this.trackBarTime);
            this.Controls.Add(this.label2);
            this.Controls.Add(this.dataGridViewEvents);
            this.Controls.Add(this.buttonOpenFile);
            this.Controls.Add(this.comboBoxFormat);
            this.Controls.Add(this.label1);
            this.Name = "ImportTEForm";
            ((System.ComponentModel.ISupportInitialize)(this.dataGridViewEvents)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.trackBarTime)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        /// <summary>
        /// Parses the chosen file with the reader for the selected layout. On success, the new
        /// array replaces the old one and the grid and slider are enabled. A null result, including
        /// a layout with no case here, shows a bad-file message and keeps the previous events.
        /// </summary>
        private void buttonOpenFile_Click(object sender, EventArgs e)
        {
            using Microsoft.WindowsAPICodePack.Dialogs.CommonOpenFileDialog commonOpenFileDialog = new Microsoft.WindowsAPICodePack.Dialogs.CommonOpenFileDialog();
            commonOpenFileDialog.Title = GetString("ImportTE_ST");
            commonOpenFileDialog.InitialDirectory = _initialDirectory;
            commonOpenFileDialog.Filters.Add(new Microsoft.WindowsAPICodePack.Dialogs.CommonFileDialogFilter(GetString("Filter_TXT"), "*.txt"));
            commonOpenFileDialog.Filters.Add(new Microsoft.WindowsAPICodePack.Dialogs.CommonFileDialogFilter(GetString("Filter_CSV"), "*.csv"));
            if (commonOpenFileDialog.ShowDialog(this.Handle) == Microsoft.WindowsAPICodePack.Dialogs.CommonFileDialogResult.Ok)
            {
                CTimeEventArray cTimeEventArray = null;
                switch ((TE_Formats)comboBoxFormat.SelectedIndex)
                {
                    case TE_Formats.PKMAS:
                        cTimeEventArray = ReadTimeEventsFileMarkerMoticon(commonOpenFileDialog.FileName);
                        break;
                    case TE_Formats.Simple:
                        cTimeEventArray = ReadTimeEventsFileOtherMarkerColumns(commonOpenFileDialog.FileName);
                        break;
                }
                if (cTimeEventArray != null)
                {
                    _importedTimeEvents = cTimeEventArray;
                    cTimeEventArray.ReorderTimeEvent();
                    UpdateData(refreshBinding: true);
                    dataGridViewEvents.Enabled = (label2.Enabled = (trackBarTime.Enabled = true));
                }
                else
                {
                    Utilities.ShowMessage(null, "Import_BadFile", MessageBoxButtons.OK, MessageBoxIcon.Hand);
                }
            }
        }

        /// <summary>
        /// Shifts every event by the selected event's time minus the cursor time, so the selected
        /// event lands on the cursor. Example: selected 5000, cursor 1200 gives an offset of 3800,
        /// which moves 6000 to 2200 and 1000 to -2800; ImportedTimeEvents later drops the latter.
        /// With no selection, the offset is zero.
        /// </summary>
        private void buttonOK_Click(object sender, EventArgs e)
        {
            if (_importedTimeEvents != null)
            {
                double num = (dataGridViewEvents.SelectedRows.Count == 0) ? 0.0 : ((double)_importedTimeEvents[dataGridViewEvents.SelectedRows[0].Index].Time - (double)TimeValue);
                foreach (TimeEvent importedTimeEvent in _importedTimeEvents)
                {
                    importedTimeEvent.Time = (float)((double)importedTimeEvent.Time - num);
                    // OK is set only when there is at least one event to shift.
                    base.DialogResult = DialogResult.OK;
                }
            }
            Close();
        }

        /// <summary>
        /// Leaves the events unshifted and reports Cancel.
        /// </summary>
        private void buttonCancel_Click(object sender, EventArgs e)
        {
            base.DialogResult = DialogResult.Cancel;
            Close();
        }
    }
}
