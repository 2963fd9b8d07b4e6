/*
 * A user control that pairs a TrackBar with a Label showing the bar's position as a scaled double.
 * InitializeComponent wires trackBarValueChanged to the bar's ValueChanged, so every position
 * change rewrites the label. Each constructor sets the range and position, places the label beside
 * or below the bar, then calls thisResize to fit the control around both. The double variants map
 * the range onto integer steps 0..(maximum-minimum)/valueScale; the integer variants use the range
 * as given.
 */
using System;
using System.Windows.Forms;
using System.Drawing;

namespace Ralralin.UserControls
    {
    public class SliderValue : UserControl
        {
        /// <summary>
        /// These are the ends of the displayed range. In the double variants the track bar itself
        /// starts at 0, so ScaledValue adds minimum back.
        /// </summary>
        private double minimum, maximum, valueScale;
        /// <summary>
        /// A composite format applied to ScaledValue; when it is null the label uses
        /// ScaledValue.ToString() instead.
        /// </summary>
        private string valueFormat;

        public SliderValue()
            {
            InitializeComponent();
            }
        // Create new instance of a slider
        public SliderValue(Orientation orientation, int minimum, int maximum,
            int value, int valueScale, int smallChange, int largeChange)
            {
            InitializeComponent();

            this.trackBar.Orientation = orientation;
            this.minimum = this.trackBar.Minimum = minimum;
            this.maximum = this.trackBar.Maximum = maximum;
            this.trackBar.Value = value;
            this.valueScale = valueScale;

            this.trackBar.SmallChange = smallChange;
            this.trackBar.LargeChange = largeChange;
            this.trackBar.TickStyle = TickStyle.Both;
            this.trackBar.TickFrequency = (maximum-minimum)/2;

            // The bar length in pixels is maximum clamped to 150..350, so maximum 50 gives 150 and
            // 1000 gives 350.
            int TrackBarLength = maximum > 350 ? 350 : maximum < 150 ? 150 : maximum;
            if (orientation == Orientation.Horizontal)
                {
                this.trackBar.Width = TrackBarLength;
                Point point = this.label.Location;
                this.label.Location = new Point(TrackBarLength + 9, point.Y);
                }
            // Or make it a vertical slider
            else
                {
                // The designer height, which is the bar's thickness, becomes the new width before
                // the height is stretched to the bar length; the label then goes directly below
                // the bar.
                this.trackBar.Width = this.trackBar.Height;
                this.trackBar.Height = TrackBarLength;
                this.label.Location = new Point(0, this.trackBar.Height);
                }
            thisResize();
            }

        /// <summary>
        /// Changes the range without calling thisResize, so the control keeps its earlier width
        /// even if the new limits give longer label text.
        /// </summary>
        public void SetLimits(int minimum,int maximum, int value)
            {
            this.minimum = this.trackBar.Minimum = minimum;
            this.maximum = this.trackBar.Maximum = maximum;
            this.trackBar.TickFrequency = (maximum-minimum)/2;
            this.trackBar.Value = value;
            }

        // Create new instance of a slider with a 
        // limited number of decimal
        public SliderValue(Orientation orientation, 
            double minimum, double maximum, double value,
            double valueScale, int largeChange)
            {
            InitializeComponent();

            this.trackBar.Orientation = orientation;
            this.minimum = minimum;
            this.maximum = maximum;
            this.valueScale = valueScale;

            int min = 0;
            // The step count is truncated: minimum 2, maximum 4 and valueScale 0.25 give positions
            // 0..8, and value 3 becomes position 4.
            int max = (int)((maximum - minimum) / valueScale);

            this.trackBar.Minimum = min;
            this.trackBar.Maximum = max;

            this.trackBar.Value = (int)((value - minimum) / valueScale);

            this.trackBar.SmallChange = 1;
            this.trackBar.LargeChange = largeChange;
            this.trackBar.TickStyle = TickStyle.Both;
            this.trackBar.TickFrequency = (max-min)/2;

            int TrackBarLength = max > 350 ? 350 : max < 150 ? 150 : max;

            if (orientation == Orientation.Horizontal)
                {
                this.trackBar.Width = TrackBarLength;
                Point point = this.label.Location;
                this.label.Location = new Point(TrackBarLength + 9, point.Y);
                }
            // Make vertical slider
            else
                {
                this.trackBar.Width = this.trackBar.Height;
                this.trackBar.Height = TrackBarLength;
                this.label.Location = new Point(0, this.trackBar.Height);
                }
            thisResize();
            }

        /// <summary>
        /// Reuses the valueScale set at construction. The value is converted to a step only after
        /// the new Maximum is in place, so the assignment stays in range.
        /// </summary>
        public void SetLimits(double minimum, double maximum, double value)
            {
            this.minimum = minimum;
            this.maximum = maximum;
            int min = 0;
            int max = (int)((maximum - minimum) / valueScale);

            this.trackBar.Minimum = min;
            this.trackBar.Maximum = max;

            this.trackBar.TickFrequency = (max-min)/2;
            this.trackBar.Value = (int)((value - minimum) / valueScale);
            }


        /// <summary>
        /// Measures the label at both ends of the range, keeps the narrower width, then sizes the
        /// control. Horizontally, the control ends at the label's right edge. Vertically, the bar
        /// is centred above the label when the label is wider; otherwise the label is right-aligned
        /// under the bar. The explicit trackBarValueChanged calls refresh the label even when
        /// setting Value leaves the position unchanged and so raises no event.
        /// </summary>
        private void thisResize()
            {
            int oldvalue = trackBar.Value;
            trackBar.Value = trackBar.Maximum;
            trackBarValueChanged(null, null);
            int width = label.Width;
            trackBar.Value = trackBar.Minimum;
            trackBarValueChanged(null, null);

            if (width > label.Width)
                width = label.Width;


            if (this.trackBar.Orientation == Orientation.Horizontal)
                this.Width = label.Location.X + label.Width;
            else
                {
                if (width > this.trackBar.Width)
                    {
                    this.Width = width;
                    // Shifting right by 1 halves the spare width, so a 60-pixel label over a
                    // 45-pixel bar puts the bar at X 7.
                    trackBar.Location = new Point((width - this.trackBar.Width)>>1, 0);
                    label.Location = new Point(0, this.trackBar.Height);

                    }
                else
                    {
                    this.Width = this.trackBar.Width;
                    trackBar.Location = new Point(0, 0);
                    label.Location = new Point(this.trackBar.Width - width, this.trackBar.Height);
                    }
                }




            // Restoring the position raises ValueChanged only if it differs from Minimum;
            // otherwise the label already shows the minimum's text from the second refresh.
            trackBar.Value = oldvalue;
            }

        public int Value
            {
            get { return this.trackBar.Value; }
            set { this.trackBar.Value = value; }
            }


        public double ValueScale
            {
            get { return this.valueScale; }
            }

        // format string for display value. e.g. "{0:F1}"
        public String ValueFormat
            {
            get { return this.valueFormat; }
            set { 
                this.valueFormat = value;
                // Refits the control because the format changes the label width, then redraws the
                // label text in the new format.
                thisResize();
                trackBarValueChanged(null, null);
                }
            }


        public double ScaledValue
            {
            // Computes the offset from the track bar's Minimum, multiplies it by the step and adds
            // minimum: position 4, Minimum 0, step 0.25 and minimum 2 give 3.
            get { return (this.trackBar.Value - this.trackBar.Minimum) * this.valueScale + this.minimum; }

            set
                {
                this.trackBar.Value = (int)((value - this.minimum) / this.valueScale);
                }
            }


        public TrackBar TrackBar
            {
            get { return this.trackBar; }
            }

        private void trackBarValueChanged(object sender, EventArgs e)
            {
            if (this.valueFormat != null)
                label.Text = String.Format(this.valueFormat, this.ScaledValue);
            else
                label.Text = this.ScaledValue.ToString();
            }

        protected override void Dispose(bool disposing)
            {
            if (disposing && (components != null))
                {
                components.Dispose();
                }
            base.Dispose(disposing);
            }

        #region Component Designer generated code

        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
            {
            this.trackBar = new System.Windows.Forms.TrackBar();
            this.label = new System.Windows.Forms.Label();
            ((System.ComponentModel.ISupportInitialize)(this.trackBar)).BeginInit();
            this.SuspendLayout();
            // 
            // trackBar
            // 
            this.trackBar.Location = new System.Drawing.Point(3, 3);
            this.trackBar.Name = "trackBar";
            this.trackBar.Size = new System.Drawing.Size(153, 45);
            this.trackBar.TabIndex = 0;
            this.trackBar.TickStyle = System.Windows.Forms.TickStyle.Both;
            this.trackBar.ValueChanged += new System.EventHandler(this.trackBarValueChanged);
            // 
            // label
            // 
            this.label.AutoSize = true;
            this.label.Location = new System.Drawing.Point(162, 18);
            this.label.Name = "label";
            this.label.Size = new System.Drawing.Size(37, 13);
            this.label.TabIndex = 1;
            this.label.Text = "label1";
            // 
            // SliderValue
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.label);
            this.Controls.Add(this.trackBar);
            this.Name = "SliderValue";
            this.Size = new System.Drawing.Size(202, 48);
            ((System.ComponentModel.ISupportInitialize)(this.trackBar)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

            }

        #endregion

        private System.ComponentModel.IContainer components = null;
        private TrackBar trackBar;
        private Label label;

        }
    }
