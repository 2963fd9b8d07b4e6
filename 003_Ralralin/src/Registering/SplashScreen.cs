namespace Ralralin.Registering
{
    public class SplashScreen : System.Windows.Forms.Form
    {
        /// <summary>
        /// Sum of timer intervals since the fade started, in milliseconds; compared with
        /// timeToBeOpaque to decide when to stop.
        /// </summary>
        int elapsedTime;
        System.ComponentModel.IContainer components;
        System.Windows.Forms.Label productNameVersionCpu_Label;
        System.Windows.Forms.Label embellishments_Label;
        System.Windows.Forms.Label copyright_Label;
        System.Windows.Forms.PictureBox logo_PictureBox;
        System.Windows.Forms.LinkLabel linkLabel_Url;
        /// <summary>
        /// Duration of the fade in milliseconds; it is also the divisor for the opacity step.
        /// </summary>
        int timeToBeOpaque;
        double startingOpacity;
        System.Timers.Timer opacityTimer;

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public SplashScreen(double startingOpacity, int timeToBeOpaque)
        {
            InitializeComponent();
            this.startingOpacity = startingOpacity;
            this.timeToBeOpaque = timeToBeOpaque;
            linkLabel_Url.Text = Utilities.GetDefaultAlias();
            productNameVersionCpu_Label.Text = Utilities.ProductNameVersionCpu;
            copyright_Label.Text = Utilities.GetCopyright();
            this.opacityTimer = new System.Timers.Timer();
            opacityTimer.Interval = 20;  // One step every 20 ms
            opacityTimer.Elapsed +=
                new System.Timers.ElapsedEventHandler(this.OpacityTimer_Elapsed);
            // Makes the timer raise Elapsed on the form's thread, so the tick handler may touch
            // the form directly.
            opacityTimer.SynchronizingObject = this;  // avoid hangup
            opacityTimer.Start();
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        protected override void OnLoad(System.EventArgs e)
        {
            // The designer sets Opacity to 0; applying the starting value here, before the base
            // load shows the form, sets the first visible frame.
            Opacity = startingOpacity;  // to avoid flashing
            base.OnLoad(e);
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public void StopOpacityProgression()
        {
            // Only disables the timer; the current opacity stays as it is.
            opacityTimer.Enabled = false;
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public void CloseSplash()
        {
            // Close must run on the thread that owns the form, so a call from another thread is
            // re-sent through a blocking Invoke of this same method.
            if (InvokeRequired)  // are we on a different thread?
            {
                CloseSplashDelegate closeSplashDelegate = new CloseSplashDelegate(CloseSplash);
                Invoke(closeSplashDelegate);  // relaunch on the right thread
            }
            else
                Close();
        }

        // ================================== PRIVATE ================================== 

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        void OpacityTimer_Elapsed(object sender, System.Timers.ElapsedEventArgs e)
        {
            // Each tick adds Interval / timeToBeOpaque to the opacity, in floating point. For
            // example, with 1000 ms the step is 20 / 1000 = 0.02, so 50 ticks take a starting
            // opacity of 0 to 1, and the 51st tick stops the timer. A timeToBeOpaque of 0 stops on
            // the first tick, before any division.
            if ((elapsedTime += (int)opacityTimer.Interval) <= timeToBeOpaque)
                Opacity_Set(Opacity + opacityTimer.Interval / timeToBeOpaque);  // max opacity reached after timeToBeOpaque
            else
                opacityTimer.Stop();
        }

        private delegate void CloseSplashDelegate();

        // to be called by the timer/thread
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        void Opacity_Set(double opacity)
        {
            // Any call that arrives off the UI thread is re-sent synchronously with its argument.
            if (InvokeRequired)  // are we on a different thread?
            {
                OpacitySetDelegate opacitySetDelegate = new OpacitySetDelegate(Opacity_Set);
                // relaunch in the right thread
                Invoke(opacitySetDelegate, new object[] { opacity });
            }
            else
            {
                Opacity = opacity;
                // Repaints at once so each fade step is visible even while the UI thread is busy
                // elsewhere.
                Refresh();  // forces the splashscreen to be repainted
            }
        }

        private delegate void OpacitySetDelegate(double opacity);

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        void LinkLabel_Url_LinkClicked(object sender, System.Windows.Forms.LinkLabelLinkClickedEventArgs e)
        {
            linkLabel_Url.LinkVisited = true;
            // Launches the link label's text through the shell, which opens a web address in the
            // default handler.
            System.Diagnostics.Process.Start(linkLabel_Url.Text);  // open the browser
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        void InitializeComponent()
        {
            this.productNameVersionCpu_Label = new System.Windows.Forms.Label();
            this.embellishments_Label = new System.Windows.Forms.Label();
            this.copyright_Label = new System.Windows.Forms.Label();
            this.logo_PictureBox = new System.Windows.Forms.PictureBox();
            this.linkLabel_Url = new System.Windows.Forms.LinkLabel();
            ((System.ComponentModel.ISupportInitialize)(this.logo_PictureBox)).BeginInit();
            this.SuspendLayout();
            // 
            // productNameVersionCpu_Label
            // 
            this.productNameVersionCpu_Label.AutoSize = true;
            this.productNameVersionCpu_Label.Location = new System.Drawing.Point(269, 68);
            this.productNameVersionCpu_Label.Name = "productNameVersionCpu_Label";
            this.productNameVersionCpu_Label.Size = new System.Drawing.Size(168, 13);
            this.productNameVersionCpu_Label.TabIndex = 6;
            this.productNameVersionCpu_Label.Text = "productNameVersionCpu_Label";
            // 
            // embellishments_Label
            // 
            this.embellishments_Label.AutoSize = true;
            this.embellishments_Label.Location = new System.Drawing.Point(304, 126);
            this.embellishments_Label.Name = "embellishments_Label";
            this.embellishments_Label.Size = new System.Drawing.Size(93, 13);
            this.embellishments_Label.TabIndex = 5;
            this.embellishments_Label.Text = "";
            // 
            // copyright_Label
            // 
            this.copyright_Label.AutoSize = true;
            this.copyright_Label.Location = new System.Drawing.Point(271, 99);
            this.copyright_Label.Name = "copyright_Label";
            this.copyright_Label.Size = new System.Drawing.Size(164, 13);
            this.copyright_Label.TabIndex = 4;
            this.copyright_Label.Text = "copyright_Label";
            // 
            // logo_PictureBox
            // 
            this.logo_PictureBox.BackColor = System.Drawing.Color.Transparent;
            this.logo_PictureBox.Image = global::Ralralin.Properties.Resources.Logo_RalralinCompact;
            this.logo_PictureBox.Location = new System.Drawing.Point(5, 5);
            this.logo_PictureBox.Name = "logo_PictureBox";
            this.logo_PictureBox.Size = new System.Drawing.Size(256, 256);
            this.logo_PictureBox.SizeMode = System.Windows.Forms.PictureBoxSizeMode.AutoSize;
            this.logo_PictureBox.TabIndex = 7;
            this.logo_PictureBox.TabStop = false;
            // 
            // LinkLabel_Url
            // 
            this.linkLabel_Url.AutoSize = true;
            this.linkLabel_Url.Location = new System.Drawing.Point(296, 166);
            this.linkLabel_Url.Name = "site_web";
            this.linkLabel_Url.Size = new System.Drawing.Size(114, 13);
            this.linkLabel_Url.TabIndex = 8;
            this.linkLabel_Url.TabStop = true;
            this.linkLabel_Url.Text = "Lien vers le site web";
            this.linkLabel_Url.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.LinkLabel_Url_LinkClicked);
            // 
            // SplashScreen
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(500, 266);
            this.Controls.Add(this.linkLabel_Url);
            this.Controls.Add(this.productNameVersionCpu_Label);
            this.Controls.Add(this.embellishments_Label);
            this.Controls.Add(this.copyright_Label);
            this.Controls.Add(this.logo_PictureBox);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
            this.Name = "Splash";
            this.Opacity = 0D;
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "Splash";
            ((System.ComponentModel.ISupportInitialize)(this.logo_PictureBox)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

    }
}
