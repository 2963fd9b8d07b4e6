namespace Ralralin.UserControls
    {
    public class SliderToolStrip : System.Windows.Forms.ToolStripControlHost
        {   
        public event System.EventHandler<ValueEventArgs> ValueChanged;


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

        void sliderpanel_ValueChanged(object sender, System.EventArgs e)
            {
            if (this.ValueChanged != null)
                {
                this.ValueChanged(sender, new ValueEventArgs(((SliderPanel)sender).Value, ((SliderPanel)sender).ScaledValue));
                this.ToolTipText = ((System.Windows.Forms.TrackBar)sender).Value.ToString();
                }
            }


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
