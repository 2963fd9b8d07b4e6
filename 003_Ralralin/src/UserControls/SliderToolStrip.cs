/*
 * Hosts a SliderPanel in a tool strip and re-raises its position changes as ValueEventArgs
 * carrying both the integer position and the scaled value. The tool strip framework calls the
 * subscribe and unsubscribe overrides as the control is attached and detached.
 */
namespace Ralralin.UserControls
    {
    public class SliderToolStrip : System.Windows.Forms.ToolStripControlHost
        {   
        public event System.EventHandler<ValueEventArgs> ValueChanged;

        public SliderToolStrip(System.Windows.Forms.Orientation orientation,
            int minimum, int maximum, int value, int smallChange, int largeChange)
            : base(new SliderPanel(orientation, minimum, maximum, value, smallChange, largeChange))
            {
            }

        public SliderToolStrip(System.Windows.Forms.Orientation orientation,
            double minimum, double maximum, double value, double valueScale, int largeChange)
            : base(new SliderPanel(orientation, minimum, maximum, value, valueScale, largeChange))
            {
            }


        /// <summary>
        /// Keeps the delegate so that OnUnsubscribeControlEvents removes exactly the handler that
        /// was added; it stays null until the first subscribe.
        /// </summary>
        System.EventHandler changed;


        protected override void OnSubscribeControlEvents(System.Windows.Forms.Control control)
            {
            base.OnSubscribeControlEvents(control);

            var sp = (SliderPanel)control;
            this.changed = new System.EventHandler(sliderpanel_ValueChanged);
            sp.ValueChanged += this.changed;
            }

        protected override void OnUnsubscribeControlEvents(System.Windows.Forms.Control control)
            {
            base.OnUnsubscribeControlEvents(control);

            var sp = (SliderPanel)control;
            if (this.changed != null)
                sp.ValueChanged -= this.changed;
            }

        /// <summary>
        /// Runs only when this host has listeners. The sender passed on is the SliderPanel, not
        /// this host. The tooltip is updated only in that case, and it shows the integer position,
        /// not the scaled value.
        /// </summary>
        void sliderpanel_ValueChanged(object sender, System.EventArgs e)
            {
            if (this.ValueChanged != null)
                {
                this.ValueChanged(sender, new ValueEventArgs(((SliderPanel)sender).Value, ((SliderPanel)sender).ScaledValue));
                this.ToolTipText = ((System.Windows.Forms.TrackBar)sender).Value.ToString();
                }
            }


        /// <summary>
        /// Value and ScaledValue read and write straight through to the hosted SliderPanel.
        /// </summary>
        public int Value
            {
            get { return ((SliderPanel)this.Control).Value; }

            set { ((SliderPanel)this.Control).Value = value; }
            }

        public double ScaledValue
            {
            get { return ((SliderPanel)this.Control).ScaledValue; }
            set { ((SliderPanel)this.Control).ScaledValue = value; }
            }
        }
    }
