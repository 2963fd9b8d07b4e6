/*
 * Window that plays one video file through a VideoPlayer drawn into a panel that fills the form.
 * The constructor loads the file and sizes the window to the video. If loading fails, the player
 * is dropped, and OnShown reports the error and closes the form. Playback starts from the
 * beginning on the first activation only. Player notification messages reaching the window go to
 * VideoPlayer.ProcessEvent in WndProc, and the player is disposed when the form closes.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;
using System.Drawing;
using System.IO;
using System.Net.Mail;
using Microsoft.VisualBasic.FileIO;

using DraleTix;

using Ralralin.Pref;

namespace Ralralin.Application_Forms
{
    /// <summary>
    /// Formulaire permettant de visualiser une vidéo acquise par l'application
    /// </summary>
    public class VideoDisplayer : Form
    {
        /// <summary>
        /// Null when the file could not be loaded; every handler checks for null before using it.
        /// </summary>
        private VideoPlayer mControlPlayer = null;
        /// <summary>
        /// True until the first activation starts playback, so later reactivations, such as focus
        /// coming back to the window, do not restart the video.
        /// </summary>
        private bool mFirstActivated = true;

        /// <summary>
        /// Constructeur
        /// </summary>
        /// <param name="videoFileName">Nom du fichier vidéo, avec le chemin complet</param>
        public VideoDisplayer(string videoFileName)
        {
            InitializeComponent();

            Icon = Utilities.GetApplicationIcon();

            // Appends the file name without folder or extension to the designer caption; for
            // example, clips/cam1.avi gives "Video - cam1".
            this.Text += " - " + Path.GetFileNameWithoutExtension(videoFileName);

            // OnResize refits the picture whenever the window changes size, and does nothing when
            // loading failed.
            Resize += OnResize;

            // Reading Handle here creates the window handle during construction so that it can be
            // given to the player.
            mControlPlayer = new VideoPlayer(panelDisplay, Handle, Preferences.Play.PlayRendererType, 1);
            // A return of 0 is the success path; any other value drops the player.
            if (mControlPlayer.AddSrcFileName(videoFileName) == 0)
            {
                dsRect vRectSrc = new dsRect();
                mControlPlayer.GetVideoSize(vRectSrc);
                
                // Width and height come from the rectangle's edges; for example, left 0, right
                // 640, top 0 and bottom 480 give 640x480.
                Size vVideoSize = new Size(vRectSrc.right - vRectSrc.left, vRectSrc.bottom - vRectSrc.top);

                float vSizeFactor = Preferences.Generalities.GetSizeFactor(Preferences.Generalities.SizeMode);

                // The client area is the video size scaled by the preference factor and truncated
                // to int: 640x480 at 1.5 gives 960x720, and at 0.75 gives 480x360.
                this.ClientSize = new Size((int)(vVideoSize.Width * vSizeFactor), (int)(vVideoSize.Height * vSizeFactor));

                mControlPlayer.FitToContainer(panelDisplay);
                
                // Le son ne peut être désactivé que si une source son est disponible
                mControlPlayer.Mute = Preferences.Play.Mute;
            }
            else
            {
                // Disposed and set to null, so that OnShown shows the error and every other
                // handler skips the player.
                mControlPlayer.Dispose();
                mControlPlayer = null;
            }
        }

        /// <summary>
        /// Démarre la lecture lorsque la vidéo est affichée
        /// </summary>
        /// <param name="e"> Arguments de l'évènement.</param>
        protected override void OnShown(EventArgs e)
        {
            // The error is shown once the window is up, and then the form closes. base.OnShown is
            // skipped on this path, so Shown handlers do not run.
            if (mControlPlayer == null)
            {
                Utilities.ShowError("Failed to display the video !", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);

                this.Close();

                return;
            }

            base.OnShown(e);
        }

        private void OnResize(object sender, EventArgs e)
        {
            if (mControlPlayer != null)
            {
                mControlPlayer.FitToContainer(panelDisplay);
            }
        }

        /// <summary>
        /// Libère les ressources utilisées
        /// </summary>
        /// <param name="e"> Arguments de l'évènement.</param>
        protected override void OnClosing(CancelEventArgs e)
        {
            if (mControlPlayer != null) mControlPlayer.Dispose();
            base.OnClosing(e);
        }

        /// <summary>
        /// Si la vidéo doit démarrer automatiquement, c'est ici que l'action est faite
        /// </summary>
        /// <param name="e"> Arguments de l'évènement.</param>
        protected override void OnActivated(EventArgs e)
        {
            if (mControlPlayer != null && mFirstActivated)
            {
                // Plays the whole file from 0 to its duration; for example, a 12.5 s clip gets
                // start 0.0 and stop 12.5 before MC_Run starts it.
                mControlPlayer.StartTime = 0.0;
                double lDuration = 0;
                mControlPlayer.GetDuration(ref lDuration); 
                mControlPlayer.StopTime = lDuration;
                mControlPlayer.SetPositions(0.0, lDuration);
                mControlPlayer.DoAction(dsConst.MC_Run, 0);
                
                mFirstActivated = false;
            }
            
            base.OnActivated(e);
        }

        /// <summary>
        /// Traite les messages Windows.
        /// </summary>
        /// <param name="m"> Message Windows à traiter.</param>
        protected override void WndProc(ref Message m)
        {
            if (mControlPlayer != null)
            {
                // Player notification messages are consumed by ProcessEvent and never reach the
                // base window procedure; all other messages, and every message when there is no
                // player, go to base.
                if (m.Msg == VideoPlayer.mWM_GRAPHNOTIFY)
                {
                    mControlPlayer.ProcessEvent();
                }
                else
                {
                    base.WndProc(ref m);
                }
            }
            else
            {
                base.WndProc(ref m);
            }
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

        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(VideoDisplayer));
            this.panelDisplay = new System.Windows.Forms.Panel();
            this.SuspendLayout();
            // 
            // panelDisplay
            // 
            this.panelDisplay.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panelDisplay.Location = new System.Drawing.Point(0, 0);
            this.panelDisplay.Name = "panelDisplay";
            this.panelDisplay.Size = new System.Drawing.Size(284, 262);
            this.panelDisplay.TabIndex = 0;
            // 
            // VideoDisplayer
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(284, 262);
            this.Controls.Add(this.panelDisplay);
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.MinimizeBox = false;
            this.Name = "VideoDisplayer";
            this.ShowInTaskbar = false;
            this.Text = "Video";
            this.ResumeLayout(false);

        }

        private System.ComponentModel.IContainer components = null;
        private System.Windows.Forms.Panel panelDisplay;

        #endregion
    }
}
