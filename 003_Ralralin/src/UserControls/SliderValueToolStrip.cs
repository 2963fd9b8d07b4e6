/*
 * Hosts a SliderValue in a tool strip, forwards limits, value and format to it, and re-raises
 * position changes as ValueEventArgs. SliderValue has no change event of its own, so the host
 * hooks the inner TrackBar's ValueChanged when the framework subscribes control events and removes
 * the same stored delegate on unsubscribe.
 */
namespace Ralralin.UserControls
    {
    public class  SliderValueToolStrip : System.Windows.Forms.ToolStripControlHost
        {   
        public event System.EventHandler<ValueEventArgs> ValueChanged;

        public SliderValueToolStrip(System.Windows.Forms.Orientation orientation, int minimum, int maximum,
            int value, int valueScale, int smallChange, int largeChange)
            : base(new SliderValue(orientation, minimum, maximum, value, valueScale, smallChange, largeChange))
            {
            }

        public SliderValueToolStrip(System.Windows.Forms.Orientation orientation,
            double minimum, double maximum, double value, double valueScale, int largeChange)
            : base(new SliderValue(orientation, minimum, maximum, value, valueScale, largeChange))
            {
            }

        /// <summary>
        /// Both SetLimits overloads pass straight to SliderValue, and neither one refits the hosted
        /// control's width.
        /// </summary>
        public void SetLimits(int minimum, int maximum, int value)
            {
            ((SliderValue)this.Control).SetLimits(minimum, maximum, value);
            }

        public void SetLimits(double minimum, double maximum, double value)
            {
            ((SliderValue)this.Control).SetLimits(minimum, maximum, value);
            }


        System.EventHandler changed;


        protected override void OnSubscribeControlEvents(System.Windows.Forms.Control control)
            {
            base.OnSubscribeControlEvents(control);

            var sv = (SliderValue)control;
            this.changed = new System.EventHandler(slider_ValueChanged);
            // SliderValue attached its label handler earlier, in InitializeComponent, so that
            // handler runs first and the label is current before this host's handler fires.
            sv.TrackBar.ValueChanged += this.changed;
            }

        protected override void OnUnsubscribeControlEvents(System.Windows.Forms.Control control)
            {
            base.OnUnsubscribeControlEvents(control);

            var sv = (SliderValue)control;
            if (this.changed != null)
                sv.TrackBar.ValueChanged -= this.changed;
            }

        /// <summary>
        /// Runs only when this host has listeners. The sender forwarded is the inner TrackBar, and
        /// the scaled value is read back from the SliderValue. The tooltip shows the scaled value's
        /// default text, not ValueFormat.
        /// </summary>
        void slider_ValueChanged(object sender, System.EventArgs e)
            {
            if (this.ValueChanged != null)
                {
                int value = ((System.Windows.Forms.TrackBar)sender).Value;
                double scaledValue = ((SliderValue)this.Control).ScaledValue;
                this.ValueChanged(sender, new ValueEventArgs(value, scaledValue));
                this.ToolTipText = scaledValue.ToString();
                }
            }


        public int Value
            {
            get { return ((SliderValue)this.Control).Value; }

            set { ((SliderValue)this.Control).Value = value; }
            }

        public double ScaledValue
            {
            get { return ((SliderValue)this.Control).ScaledValue; }
            set { ((SliderValue)this.Control).ScaledValue = value; }
            }

        /// <summary>
        /// Setting the format through SliderValue also refits the control and refreshes its label.
        /// </summary>
        public string ValueFormat
            {
            get { return ((SliderValue)this.Control).ValueFormat; }
            set { ((SliderValue)this.Control).ValueFormat=value; }
            }

        }
    }
