namespace Ralralin.Application_Forms
{
    partial class ReleaseNotesForm
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new global::Ralralin.Pref.FallbackResourceManager(typeof(ReleaseNotesForm), true);
            this.textBox_Info = new System.Windows.Forms.RichTextBox();
            this.checkBox_DontShowInfo = new System.Windows.Forms.CheckBox();
            this.SuspendLayout();
            // 
            // textBox_Info
            // 
            resources.ApplyResources(this.textBox_Info, "textBox_Info");
            this.textBox_Info.Name = "textBox_Info";
            this.textBox_Info.ReadOnly = true;
            this.textBox_Info.LinkClicked += new System.Windows.Forms.LinkClickedEventHandler(this.textBox_Info_LinkClicked);
            // 
            // checkBox_DontShowInfo
            // 
            resources.ApplyResources(this.checkBox_DontShowInfo, "checkBox_DontShowInfo");
            this.checkBox_DontShowInfo.Name = "checkBox_DontShowInfo";
            this.checkBox_DontShowInfo.UseVisualStyleBackColor = true;
            // 
            // ReleaseNotesForm
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.checkBox_DontShowInfo);
            this.Controls.Add(this.textBox_Info);
            this.Name = "ReleaseNotesForm";
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private System.Windows.Forms.RichTextBox textBox_Info;
        private System.Windows.Forms.CheckBox checkBox_DontShowInfo;
    }
}
