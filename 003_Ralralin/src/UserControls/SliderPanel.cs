/*
 * Wraps a TrackBar in two ways: one whose integer range is given directly, and one that maps a
 * double range onto integer steps of size valueScale and exposes the mapped number through
 * ScaledValue. Both constructors set Minimum and Maximum before Value, because TrackBar rejects a
 * Value outside that range, and then size the bar from the range.
 */
using System.Windows.Forms;

namespace Ralralin.UserControls
    {
    public class SliderPanel : TrackBar
        {
        public SliderPanel()
            {
            this.DoubleBuffered = true;
            this.AutoSize = false;
            }

        public SliderPanel(Orientation orientation,
            int minimum, int maximum, int value, int smallChange, int largeChange)
            {
            this.AutoSize = true;
            this.Padding = new Padding(0, 0, 0, 0);

            this.Orientation = orientation;
            this.Minimum = minimum;
            this.Maximum = maximum;
            this.Value = value;
            SmallChange = smallChange;
            LargeChange = largeChange;
            TickStyle = TickStyle.Both;
            // Integer division, so a range of 7 gives a tick frequency of 3.
            TickFrequency = (maximum-minimum) / 2; 

            // The bar length in pixels is maximum itself clamped to 150..350, so maximum 1000
            // gives 350, 100 gives 150 and 200 gives 200.
            int TrackBarLength = maximum > 350 ? 350 : maximum < 150 ? 150 : maximum;


            if (orientation == Orientation.Horizontal)
                this.Width = TrackBarLength;
            else
                this.Height = TrackBarLength;


            this.DoubleBuffered = true;
            }


        public SliderPanel(Orientation orientation,
            double minimum, double maximum, double value,
            double valueScale, int largeChange)
            {
            this.AutoSize = true;
            this.Padding = new Padding(0, 0, 0, 0);


            this.Orientation = orientation;
            this.minimum = minimum;
            this.maximum = maximum;
            this.valueScale = valueScale;

            int min = 0;
            // The step count is truncated: minimum 1, maximum 6 and valueScale 0.5 give a track
            // bar range of 0..10, and value 2.5 becomes (2.5-1)/0.5 = 3.
            int max = (int)((maximum - minimum) / valueScale);

            this.Minimum = min;
            this.Maximum = max;


            this.Value = (int)((value - minimum) / valueScale);
            SmallChange = 1;
            LargeChange = largeChange;
            TickStyle = TickStyle.Both;
            this.TickFrequency = (max-min)/2;

            int TrackBarLength = max > 350 ? 350 : max < 150 ? 150 : max;


            if (orientation == Orientation.Horizontal)
                this.Width = TrackBarLength;
            else
                this.Height = TrackBarLength;


            this.DoubleBuffered = true;
            }

        public double ScaledValue
            {
            // Maps the integer position back into the double range: position 3 with minimum 1 and
            // step 0.5 gives 2.5.
            get { return this.minimum + this.Value * this.valueScale; }

            set
                {
                // The cast truncates toward zero, so 2.7 with those settings lands on position 3;
                // a result outside Minimum..Maximum makes the TrackBar throw.
                this.Value = (int)((value - this.minimum) / this.valueScale);
                }
            }


        private double minimum, maximum, valueScale;

        }
    }
