namespace Ralralin.Application_Forms
{
    partial class TempAviStrgForm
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
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(TempAviStrgForm));
            this.checkBox_UseDefaultTmpFolder = new System.Windows.Forms.CheckBox();
            this.listBox_Folders = new System.Windows.Forms.ListBox();
            this.button_Browse = new System.Windows.Forms.Button();
            this.buttonDeleteFolder = new System.Windows.Forms.Button();
            this.buttonCancel = new System.Windows.Forms.Button();
            this.buttonOK = new System.Windows.Forms.Button();
            this.toolTip1 = new System.Windows.Forms.ToolTip(this.components);
            this.SuspendLayout();
            // 
            // checkBox_UseDefaultTmpFolder
            // 
            resources.ApplyResources(this.checkBox_UseDefaultTmpFolder, "checkBox_UseDefaultTmpFolder");
            this.checkBox_UseDefaultTmpFolder.Checked = true;
            this.checkBox_UseDefaultTmpFolder.CheckState = System.Windows.Forms.CheckState.Checked;
            this.checkBox_UseDefaultTmpFolder.Name = "checkBox_UseDefaultTmpFolder";
            this.toolTip1.SetToolTip(this.checkBox_UseDefaultTmpFolder, resources.GetString("checkBox_UseDefaultTmpFolder.ToolTip"));
            this.checkBox_UseDefaultTmpFolder.UseVisualStyleBackColor = true;
            this.checkBox_UseDefaultTmpFolder.CheckedChanged += new System.EventHandler(this.checkBox_UseDefaultTmpFolder_CheckedChanged);
            // 
            // listBox_Folders
            // 
            resources.ApplyResources(this.listBox_Folders, "listBox_Folders");
            this.listBox_Folders.FormattingEnabled = true;
            this.listBox_Folders.Name = "listBox_Folders";
            this.listBox_Folders.SelectionMode = System.Windows.Forms.SelectionMode.MultiSimple;
            this.toolTip1.SetToolTip(this.listBox_Folders, resources.GetString("listBox_Folders.ToolTip"));
            // 
            // button_Browse
            // 
            resources.ApplyResources(this.button_Browse, "button_Browse");
            this.button_Browse.Image = global::Ralralin.Application_Forms.Properties.Resources.icoDatenpfad;
            this.button_Browse.Name = "button_Browse";
            this.toolTip1.SetToolTip(this.button_Browse, resources.GetString("button_Browse.ToolTip"));
            this.button_Browse.UseVisualStyleBackColor = true;
            this.button_Browse.Click += new System.EventHandler(this.button_Browse_Click);
            // 
            // buttonDeleteFolder
            // 
            resources.ApplyResources(this.buttonDeleteFolder, "buttonDeleteFolder");
            this.buttonDeleteFolder.Image = global::Ralralin.Application_Forms.Properties.Resources.IconUserManager_16px;
            this.buttonDeleteFolder.Name = "buttonDeleteFolder";
            this.toolTip1.SetToolTip(this.buttonDeleteFolder, resources.GetString("buttonDeleteFolder.ToolTip"));
            this.buttonDeleteFolder.UseVisualStyleBackColor = true;
            this.buttonDeleteFolder.Click += new System.EventHandler(this.buttonDeleteFolder_Click);
            // 
            // buttonCancel
            // 
            resources.ApplyResources(this.buttonCancel, "buttonCancel");
            this.buttonCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.buttonCancel.Name = "buttonCancel";
            this.toolTip1.SetToolTip(this.buttonCancel, resources.GetString("buttonCancel.ToolTip"));
            this.buttonCancel.UseVisualStyleBackColor = true;
            this.buttonCancel.Click += new System.EventHandler(this.buttonCancel_Click);
            // 
            // buttonOK
            // 
            resources.ApplyResources(this.buttonOK, "buttonOK");
            this.buttonOK.Name = "buttonOK";
            this.toolTip1.SetToolTip(this.buttonOK, resources.GetString("buttonOK.ToolTip"));
            this.buttonOK.UseVisualStyleBackColor = true;
            this.buttonOK.Click += new System.EventHandler(this.buttonOK_Click);
            // 
            // TempAviStrgForm
            // 
            this.AcceptButton = this.buttonOK;
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.buttonCancel;
            this.Controls.Add(this.buttonOK);
            this.Controls.Add(this.buttonCancel);
            this.Controls.Add(this.buttonDeleteFolder);
            this.Controls.Add(this.button_Browse);
            this.Controls.Add(this.listBox_Folders);
            this.Controls.Add(this.checkBox_UseDefaultTmpFolder);
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "TempAviStrgForm";
            this.toolTip1.SetToolTip(this, resources.GetString("$this.ToolTip"));
            this.TopMost = true;
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private System.Windows.Forms.CheckBox checkBox_UseDefaultTmpFolder;
        private System.Windows.Forms.ListBox listBox_Folders;
        private System.Windows.Forms.Button button_Browse;
        private System.Windows.Forms.Button buttonDeleteFolder;
        private System.Windows.Forms.Button buttonCancel;
        private System.Windows.Forms.Button buttonOK;
        private System.Windows.Forms.ToolTip toolTip1;
    }
}
