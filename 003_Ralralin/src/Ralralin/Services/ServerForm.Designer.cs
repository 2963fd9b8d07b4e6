namespace Ralralin.Services
{
    partial class ServerForm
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

        /// <summary>
        /// Required method for Designer support.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new global::Ralralin.Pref.FallbackResourceManager(typeof(ServerForm), true);
            this.radioButton_LocalServer = new System.Windows.Forms.RadioButton();
            this.radioButton_TcpServer = new System.Windows.Forms.RadioButton();
            this.listBoxLoggingServer = new System.Windows.Forms.ListBox();
            this.ButtonStopServer = new System.Windows.Forms.Button();
            this.StartButton = new System.Windows.Forms.Button();
            this.toolTip1 = new System.Windows.Forms.ToolTip(this.components);
            this.label1 = new System.Windows.Forms.Label();
            this.label2 = new System.Windows.Forms.Label();
            this.ComboBox_localAddress = new System.Windows.Forms.ComboBox();
            this.SuspendLayout();
            // 
            // radioButton_LocalServer
            // 
            resources.ApplyResources(this.radioButton_LocalServer, "radioButton_LocalServer");
            this.radioButton_LocalServer.Name = "radioButton_LocalServer";
            this.toolTip1.SetToolTip(this.radioButton_LocalServer, resources.GetString("radioButton_LocalServer.ToolTip"));
            this.radioButton_LocalServer.UseVisualStyleBackColor = true;
            this.radioButton_LocalServer.CheckedChanged += new System.EventHandler(this.radioButton_LocalServer_CheckedChanged);
            // 
            // radioButton_TcpServer
            // 
            resources.ApplyResources(this.radioButton_TcpServer, "radioButton_TcpServer");
            this.radioButton_TcpServer.Checked = true;
            this.radioButton_TcpServer.Name = "radioButton_TcpServer";
            this.radioButton_TcpServer.TabStop = true;
            this.toolTip1.SetToolTip(this.radioButton_TcpServer, resources.GetString("radioButton_TcpServer.ToolTip"));
            this.radioButton_TcpServer.UseVisualStyleBackColor = true;
            // 
            // listBoxLoggingServer
            // 
            resources.ApplyResources(this.listBoxLoggingServer, "listBoxLoggingServer");
            this.listBoxLoggingServer.FormattingEnabled = true;
            this.listBoxLoggingServer.Name = "listBoxLoggingServer";
            // 
            // ButtonStopServer
            // 
            resources.ApplyResources(this.ButtonStopServer, "ButtonStopServer");
            this.ButtonStopServer.Name = "ButtonStopServer";
            this.toolTip1.SetToolTip(this.ButtonStopServer, resources.GetString("ButtonStopServer.ToolTip"));
            this.ButtonStopServer.UseVisualStyleBackColor = true;
            this.ButtonStopServer.Click += new System.EventHandler(this.ButtonStopServer_Click);
            // 
            // StartButton
            // 
            resources.ApplyResources(this.StartButton, "StartButton");
            this.StartButton.Name = "StartButton";
            this.toolTip1.SetToolTip(this.StartButton, resources.GetString("StartButton.ToolTip"));
            this.StartButton.UseVisualStyleBackColor = true;
            this.StartButton.Click += new System.EventHandler(this.RadioButton_StartServer_CheckedChanged);
            // 
            // label1
            // 
            resources.ApplyResources(this.label1, "label1");
            this.label1.Name = "label1";
            // 
            // label2
            // 
            resources.ApplyResources(this.label2, "label2");
            this.label2.Name = "label2";
            // 
            // ComboBox_localAddress
            // 
            resources.ApplyResources(this.ComboBox_localAddress, "ComboBox_localAddress");
            this.ComboBox_localAddress.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.ComboBox_localAddress.FormattingEnabled = true;
            this.ComboBox_localAddress.Name = "ComboBox_localAddress";
            this.ComboBox_localAddress.SelectedIndexChanged += new System.EventHandler(this.ComboBox_localAddress_SelectedIndexChanged);
            // 
            // ServerForm
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.ComboBox_localAddress);
            this.Controls.Add(this.label2);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.radioButton_LocalServer);
            this.Controls.Add(this.radioButton_TcpServer);
            this.Controls.Add(this.listBoxLoggingServer);
            this.Controls.Add(this.ButtonStopServer);
            this.Controls.Add(this.StartButton);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.Name = "ServerForm";
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        private System.Windows.Forms.RadioButton radioButton_LocalServer;
        private System.Windows.Forms.RadioButton radioButton_TcpServer;
        private System.Windows.Forms.ListBox listBoxLoggingServer;
        private System.Windows.Forms.Button ButtonStopServer;
        private System.Windows.Forms.Button StartButton;
        private System.Windows.Forms.ToolTip toolTip1;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.ComboBox ComboBox_localAddress;
    }
}
