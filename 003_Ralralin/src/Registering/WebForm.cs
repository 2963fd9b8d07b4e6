/*
 * Form that hosts a web browser control with a status bar showing the current address and a
 * version label. Setting Url loads a page and shows its address.
 */
namespace Ralralin.Registering
{
    public class WebForm : System.Windows.Forms.Form
    {
        System.ComponentModel.IContainer components;
        System.Windows.Forms.WebBrowser webBrowser;
        System.Windows.Forms.StatusStrip statusStrip;
        System.Windows.Forms.ToolStripStatusLabel urlLabel;
        System.Windows.Forms.ToolStripStatusLabel aboutLabel;

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public WebForm()
        {
            InitializeComponent();
            Icon = global::Ralralin.Properties.Resources.AppIcon;
            // The product version is appended to a fixed product label shown in the status bar.
            aboutLabel.Text = "CameraMix-FI v" + Utilities.GetProductVersion();
        }

        /// <summary>
        /// Write-only: the address cannot be read back through this property.
        /// </summary>
        public string Url
        {
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            set
            {
                // System.Uri throws UriFormatException for a relative or malformed string, and in
                // that case the status label is not updated.
                webBrowser.Url = new System.Uri(value);  // browse the URL
                urlLabel.Text = value;  // display the URL in the status bar
            }
        }

        /// <summary>
        /// Releases the designer container when disposing and then lets the base form clean up its
        /// own controls.
        /// </summary>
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
            System.ComponentModel.ComponentResourceManager resources = new global::Ralralin.ResourcesMgr.FormResources(typeof(Registering.WebForm));
            this.webBrowser = new System.Windows.Forms.WebBrowser();
            this.statusStrip = new System.Windows.Forms.StatusStrip();
            this.urlLabel = new System.Windows.Forms.ToolStripStatusLabel();
            this.aboutLabel = new System.Windows.Forms.ToolStripStatusLabel();
            this.statusStrip.SuspendLayout();
            this.SuspendLayout();
            // 
            // webBrowser
            // 
            resources.ApplyResources(this.webBrowser, OLHYB9L5Yp8bb8e1uqr.ShCkPTLxto2KbuDO31l.MRfwC2f9ni(57468));
            this.webBrowser.MinimumSize = new System.Drawing.Size(20, 20);
            this.webBrowser.Name = OLHYB9L5Yp8bb8e1uqr.ShCkPTLxto2KbuDO31l.MRfwC2f9ni(57468);
            this.webBrowser.Url = new System.Uri("", System.UriKind.Relative);
            // 
            // statusStrip
            // 
            this.statusStrip.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.urlLabel,
            this.aboutLabel});
            resources.ApplyResources(this.statusStrip, OLHYB9L5Yp8bb8e1uqr.ShCkPTLxto2KbuDO31l.MRfwC2f9ni(16024));
            this.statusStrip.Name = OLHYB9L5Yp8bb8e1uqr.ShCkPTLxto2KbuDO31l.MRfwC2f9ni(16024);
            // 
            // urlLabel
            // 
            this.urlLabel.Name = OLHYB9L5Yp8bb8e1uqr.ShCkPTLxto2KbuDO31l.MRfwC2f9ni(57494);
            resources.ApplyResources(this.urlLabel, OLHYB9L5Yp8bb8e1uqr.ShCkPTLxto2KbuDO31l.MRfwC2f9ni(57494));
            // 
            // aboutLabel
            // 
            this.aboutLabel.ForeColor = System.Drawing.Color.RoyalBlue;
            this.aboutLabel.Name = OLHYB9L5Yp8bb8e1uqr.ShCkPTLxto2KbuDO31l.MRfwC2f9ni(57526);
            resources.ApplyResources(this.aboutLabel, OLHYB9L5Yp8bb8e1uqr.ShCkPTLxto2KbuDO31l.MRfwC2f9ni(57526));
            // 
            // WebForm
            // 
            resources.ApplyResources(this, OLHYB9L5Yp8bb8e1uqr.ShCkPTLxto2KbuDO31l.MRfwC2f9ni(1896));
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.statusStrip);
            this.Controls.Add(this.webBrowser);
            this.Name = OLHYB9L5Yp8bb8e1uqr.ShCkPTLxto2KbuDO31l.MRfwC2f9ni(57586);
            this.statusStrip.ResumeLayout(false);
            this.statusStrip.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();

        }
    }
}
