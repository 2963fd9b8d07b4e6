using System;
using System.Collections.Generic;
using System.Linq;
using System.ServiceModel;
using System.ServiceModel.Description;
using System.Windows.Forms;
using System.Xml;

namespace Ralralin.Services
{
    /// <summary>
    /// Form implementing external Application call API
    /// Shows the status of started server and allows termination of the started server.
    /// Only one server can be started!
    /// There are two call types: Local and TCP/IP.
    /// Local: Different processes on the same computer can access the service. 
    /// TCP/IP: Processes on different computers (or virtual machines) can access the service.
    /// </summary>
    public partial class ServerForm : Form
    {
        /// <summary>
        /// The one and only instance of This class!
        /// </summary>
        public static ServerForm AppServerForm = null;
        /// <summary>
        /// Instance of the service host.
        /// </summary>
        private static ServiceHost serviceHost;
        /// <summary>
        /// Log items saved between displays of server form.
        /// </summary>
        private static ListBox.ObjectCollection logItems = null;
        /// <summary>
        /// Delegate for this class, here to unregister
        /// </summary>
        private CmxService.CmxEventDelegate myCmxServiceCB = null;

        /// <summary>
        /// Executed flag.
        /// </summary>
        protected Boolean enterDialog = true;

        /// <summary>
        ///  If TRUE => RunLocalServer, else => RunTcpServer.
        /// </summary>
        static bool Local_Server = true;

        /// <summary>
        /// Saved IP address.
        /// </summary>
        static string ipAddress = null;

        /// <summary>
        /// Delegate for synchronizing dialog updates with the GUI thread.
        /// </summary>
        /// <param name="info">Text to log, or null</param>
        private delegate void ExtendedGuiUpdate_Delegate(string info);

        //
        // CLASS 'ServerForm' biginning...
        //
        public ServerForm()
        {
            // Start dialog now executing...
            enterDialog = true;

            // Needed for Windows Form Designer support
            InitializeComponent();

            Icon = Resources.favicon;

            serverForm_Init();

        }

        /// <summary>
        /// All initialisation for form is executed here.
        /// </summary>
        private void serverForm_Init()
        {
            try
            {
                // Index 0 is always the placeholder entry, so real addresses start at index 1.
                ComboBox_localAddress.Items.Add(Resources.ID0687_choose);

                List<System.Net.IPAddress> localAddresses = Utilities.GetLocalIPAddresses();
                if (localAddresses.Count > 0)
                {
                    foreach (System.Net.IPAddress addr in localAddresses)
                    {
                        ComboBox_localAddress.Items.Add(addr.ToString());
                    }
                    // This selects the first local address.
                    ComboBox_localAddress.SelectedIndex = 1;
                }
                else
                {
                    // Only the placeholder exists when no local address was found.
                    ComboBox_localAddress.SelectedIndex = 0;
                }

                // Set gui values.
                AppServerForm = this;
                // Setting Checked fires radioButton_LocalServer_CheckedChanged, which enables or
                // disables the address list and writes Local_Server back with the same value.
                radioButton_LocalServer.Checked = Local_Server;
                if (ipAddress != null)
                {
                    // A saved address may not be among the local ones, so it is appended before it
                    // is selected; after that IndexOf cannot return -1.
                    int index;
                    // the address of the settings or of the -tcp argument (e.g. the loopback) is offered too
                    if (!ComboBox_localAddress.Items.Contains(ipAddress))
                        ComboBox_localAddress.Items.Add(ipAddress);
                    index = ComboBox_localAddress.Items.IndexOf(ipAddress);
                    if (index >= 0) ComboBox_localAddress.SelectedIndex = index;
                }
                else
                {
                    // With no saved address, the current selection becomes the saved one. The
                    // SelectedIndexChanged handler ignores changes while enterDialog is true, so
                    // it has to be stored here.
                    ipAddress = ComboBox_localAddress.SelectedItem.ToString();
                }

                // Button states follow whether a host is running; null adds nothing to the log.
                SetDialogValues(null);

                //
                // Copy saved log items to logged items.
                //
                if ((serviceHost != null) && (logItems != null))
                {
                    // The log is restored only while a server still runs, matching OnClosing,
                    // which keeps the items only in that case.
                    listBoxLoggingServer.Items.AddRange(logItems);
                }

                // The delegate instance is kept so the same instance can be removed in OnClosing
                // and passed to Invoke when marshalling events.
                myCmxServiceCB = new CmxService.CmxEventDelegate(CmxService_OnCmxServiceEvent);
                CmxService.OnCmxServiceEvent += myCmxServiceCB; //Add Callback


                // Start dialog ended.
                enterDialog = false;
            }
            catch
            {

            }
        }

        /// <summary>
        /// When closing form log items are saved between.
        /// </summary>
        /// <param name="e"></param>
        protected override void OnClosing(System.ComponentModel.CancelEventArgs e)
        {
            // Stop watching the events, this class is to be destroyed.
            if (myCmxServiceCB != null)
            {
                // The event is static, so without removal it would keep this closed form
                // referenced and keep calling into it.
                CmxService.OnCmxServiceEvent -= myCmxServiceCB;
            }
            //
            // Save log items to be able to copy to new dialogs.
            //
            logItems = (serviceHost != null) ? listBoxLoggingServer.Items : null;

            base.OnClosing(e);

            // Once this is cleared, RunTcpServer and RunLocalServer stop updating a form that is
            // closing.
            ServerForm.AppServerForm = null;
        }

        /// <summary>
        /// Start server button pushed.
        /// </summary>
        /// <param name="sender">Button pushed </param>
        /// <param name="e">Not used</param>
        private void RadioButton_StartServer_CheckedChanged(object sender, EventArgs e)//OK
        {
            // StartServer already logs its own errors to the list.
            try
            {
                // Execute started?
                StartServer(radioButton_TcpServer.Checked);
            }
            catch
            {
            }
        }

        /// <summary>
        /// Stop server button pushed.
        /// </summary>
        /// <param name="sender">Not used</param>
        /// <param name="e">Not used</param>
        private void ButtonStopServer_Click(object sender, EventArgs e)//OK
        {
            try
            {
                StopServer();
            }
            catch
            {
            }
        }

        /// <summary>
        /// Further down delegate in this source for synchornization (multi-thread safe) between caller and "real" GUI thread.
        /// 
        /// If purpose here is to update GUI depending on internal interlock.
        /// The input parameter 'info' is logged if not null.
        /// @see http://stackoverflow.com/questions/9731452/simple-instance-of-delegate-in-c-sharp
        /// 
        /// If InvokeRequired  is true,
        ///    Create a Delegate with a signature *exactly* like the function we want to call.
        ///    Then Invoke that delegate.
        /// </summary>
        /// <param name="info"></param>
        private void SetDialogValues(string info)
        {
            // The call can come from another thread. Invoke runs this method again on the GUI
            // thread and waits for it to finish.
            if (InvokeRequired)
            {
                ExtendedGuiUpdate_Delegate SetDelegate = new ExtendedGuiUpdate_Delegate(SetDialogValues);
                this.Invoke(SetDelegate, new object[] { info });
                return;
            }

            // The actual updating of the datasource behind the Gui
            bool started = (serviceHost != null);
            // Only one server may run, so starting and changing the mode are locked while a host
            // exists, and stopping is allowed only then.
            this.radioButton_TcpServer.Enabled = this.radioButton_LocalServer.Enabled = this.StartButton.Enabled = !started;
            this.ButtonStopServer.Enabled = started;

            // Local_Server changes only after a successful Open, so the radio buttons show the
            // mode actually in use.
            this.radioButton_LocalServer.Checked = Local_Server;
            this.radioButton_TcpServer.Checked = !Local_Server;
            if (info != null)
                this.listBoxLoggingServer.Items.Add(info);
        }

        /// <summary>
        /// Local server radio button toggled: address selection only applies to TCP/IP.
        /// </summary>
        /// <param name="sender">Not used</param>
        /// <param name="e">Not used</param>
        private void radioButton_LocalServer_CheckedChanged(object sender, EventArgs e)
        {
            // This also fires when the TCP button becomes checked, because grouped radio buttons
            // uncheck each other. That way the address controls are enabled only for TCP/IP.
            label2.Enabled = ComboBox_localAddress.Enabled = radioButton_TcpServer.Checked;
            Local_Server = radioButton_LocalServer.Checked;
        }

        /// <summary>
        /// Selected local address changed: save it.
        /// </summary>
        /// <param name="sender">Not used</param>
        /// <param name="e">Not used</param>
        private void ComboBox_localAddress_SelectedIndexChanged(object sender, EventArgs e)
        {
            // Selections made during initialisation are ignored here; serverForm_Init stores the
            // address itself.
            if (!enterDialog)
            {
                ipAddress = ComboBox_localAddress.SelectedItem.ToString();
            }
        }

        /// <summary>
        /// Either start with TCP/IP link or with local link.
        /// </summary>
        /// <param name="startTcp">If TRUE => TCP/IP, else local.</param>
        private void StartServer(bool startTcp)
        {
            try
            {
                if (startTcp == true)
                {
                    RunTcpServer(ComboBox_localAddress.Items[ComboBox_localAddress.SelectedIndex].ToString(), false);
                }
                else
                {
                    RunLocalServer(false);
                }
            }
            catch (Exception exc)
            {
                // Exceptions rethrown by RunTcpServer and RunLocalServer appear here as log lines.
                listBoxLoggingServer.Items.Add(exc.Message);
            }
        }

        /// <summary>
        /// Start TCP/IP server.
        /// </summary>
        /// <param name="ipAddress">IP Address </param>
        /// <param name="startup">If TRUE server is started at startup (dialog is not updated)</param>
        public static void RunTcpServer(string ipAddress, bool startup)
        {
            try
            {
                // A second start is refused with just a sound, with no exception or log entry.
                if (serviceHost != null)
                {
                    Utilities.PlaySound(kSound.Infobulle);
                    return;        // only one server instance allowed!
                }


                Uri baseAddress = new Uri("net.tcp://" + ipAddress + ":8010/SampleServerApp/"); //Could taken from service configuration file, however default not used here.

                // Create the ServiceHost.
                serviceHost = new ServiceHost(typeof(Ralralin.Services.CmxService), baseAddress);
                //
                // Add the Service endpoint.
                //
                NetTcpBinding binding = new NetTcpBinding(SecurityMode.None); // Change binding to NetTcpBinding
                // Messages up to 1,000,000 bytes and arrays up to 1,000,000 elements are accepted,
                // well above WCF's defaults of 65536 and 16384. Larger requests are rejected by
                // WCF.
                binding.MaxReceivedMessageSize = 1000000;
                binding.ReaderQuotas.MaxArrayLength = 1000000;

                // An empty relative address puts the endpoint at the base address.
                serviceHost.AddServiceEndpoint(typeof(ICmxService), binding, ""); // Change to reflect new binding

                //
                // Enable meta data exchange (mex).
                //
                ServiceMetadataBehavior smb = new ServiceMetadataBehavior();
                serviceHost.Description.Behaviors.Add(smb);
                serviceHost.Description.Behaviors.Add(new SynchronizationContextBehavior());

                // Start the service host now.
                serviceHost.Open();

                // Mode and address are recorded only after Open succeeds, so a failed start leaves
                // the saved settings unchanged.
                Local_Server = false;
                ServerForm.ipAddress = ipAddress;

                // At startup there is no form yet, so the dialog update is skipped.
                if ((startup == false) && (ServerForm.AppServerForm != null))
                {
                    ServerForm.AppServerForm.SetDialogValues("start TCP/IP: " + ipAddress);
                }
            }
            catch (Exception exc)
            {
                // Attempt to close server.
                if (serviceHost != null)
                {
                    // serviceHost is reset so that a later start is not blocked by the
                    // single-instance check.
                    if (serviceHost.State == CommunicationState.Opened)
                        serviceHost.Close();
                    serviceHost = null;
                }
                throw exc; //The calling function handles exception in order to place it on the dialog.
            }
        }

        /// <summary>
        /// Start local server.
        /// </summary>
        /// <param name="startup">If TRUE server is started at startup (dialog is not updated)</param>
        public static void RunLocalServer(bool startup)
        {
            try
            {
                if (serviceHost != null)
                {
                    Utilities.PlaySound(kSound.Infobulle);
                    return;        // only one server instance allowed!
                }

                // Named pipes reach only processes on this computer, so no address selection is
                // needed.
                Uri baseAddress = new Uri("net.pipe://localhost/SampleServerApp/"); //Could taken from service configuration file, however default not used here.

                // Create the ServiceHost.
                serviceHost = new ServiceHost(typeof(Ralralin.Services.CmxService), baseAddress);

                //
                // Add the Service endpoint.
                //
                NetNamedPipeBinding binding = new NetNamedPipeBinding(NetNamedPipeSecurityMode.None); // Change binding to NetNamedPipeBinding
                binding.MaxReceivedMessageSize = 1000000;
                binding.ReaderQuotas.MaxArrayLength = 1000000;
                // The endpoint is placed at the absolute base address.
                serviceHost.AddServiceEndpoint(typeof(ICmxService), binding, baseAddress);

                //
                // Enable meta data exchange (mex).
                //
                ServiceMetadataBehavior smb = new ServiceMetadataBehavior();
                serviceHost.Description.Behaviors.Add(smb);
                serviceHost.Description.Behaviors.Add(new SynchronizationContextBehavior());

                // Start the service host now.
                serviceHost.Open();

                // ipAddress is left as it is, so the TCP/IP address is kept for a later switch
                // back.
                Local_Server = true;


                if ((startup == false) && (ServerForm.AppServerForm != null))
                {
                    ServerForm.AppServerForm.SetDialogValues("start Local Server ");
                }
            }
            catch (Exception exc)
            {
                // Attempt to close server.
                if (serviceHost != null)
                {
                    if (serviceHost.State == CommunicationState.Opened)
                        serviceHost.Close();
                    serviceHost = null;
                }
                throw exc; //The calling function handles exception in order to place it on the dialog.
            }
        }

        /// <summary>
        /// Stop server buttonpush.. Works both on local and wcf server...
        /// </summary>
        private void StopServer()
        {
            try
            {
                // This normally runs only with a host present, because the Stop button is disabled
                // otherwise. A missing host ends up in the log through the catch.
                if (serviceHost.State == CommunicationState.Opened)
                    serviceHost.Close();
                // Clearing the host allows a new start; SetDialogValues then unlocks the start
                // controls.
                serviceHost = null;

                SetDialogValues("stop");
            }
            catch (Exception exc)
            {
                //
                // Log message.
                //
                listBoxLoggingServer.Items.Add(exc.Message);
            }
        }

        /// <summary>
        /// Delegate for synchronizing with caller GUI (if on different threads)
        /// </summary>
        /// <param name="a"></param>
        /// <param name="b"></param>
        private void CmxService_OnCmxServiceEvent(object a, CmxEventArgs b)
        {
            if (this.InvokeRequired)
            {
                // The same delegate is run again on the GUI thread, where InvokeRequired is false.
                this.Invoke(this.myCmxServiceCB, new object[] { a, b });
            }
            else
            {
                //
                // Single thread...
                //
                listBoxLoggingServer.Items.Add(b.ToString());
            }
        }


        //
        // ------------
        // XML Settings
        // ------------
        //

        /// <summary>
        /// The Category name.
        /// </summary>
        public static string XmlSettingsCategoryName { get { return "Ep.Service"; } }

        /// <summary>
        /// Load the settings from XML file
        /// </summary>
        /// <param name="reader"></param>
        public static void LoadSettings(XmlReader reader)
        {
            // Any read error ends loading silently, and values read so far are kept.
            try
            {
                //
                // First find the Category that we loaded it from...
                //
                string category_name = reader.Name;

                //
                // Start from next element...
                //
                reader.Read();
                //
                // We need to read until we get to the end of this Category tag or we
                // reach the end of the XML file...
                //
                while ((reader.NodeType != XmlNodeType.EndElement) ||
                       (reader.Name.Equals(category_name) == false))
                {

                    //
                    // Look for any element nodes that we recognise.
                    //
                    if (reader.NodeType == XmlNodeType.Element)
                    {
                        // ReadElementContentAs* moves past the element's end tag, so no extra Read
                        // is needed in these branches.
                        if (reader.Name.Equals("LocalServer"))
                        {
                            reader.MoveToContent();
                            // The text must be an xs:boolean such as true, false, 1 or 0; anything
                            // else throws and stops the load.
                            Local_Server = reader.ReadElementContentAsBoolean();
                        }
                        else if (reader.Name.Equals("ServerIpAdress"))
                        {
                            reader.MoveToContent();
                            ipAddress = reader.ReadElementContentAsString();
                        }
                        else
                        {
                            //
                            // This whole element is spurious...
                            //
                            XmlUtilities.SkipElement(reader);
                        }
                    }
                    else
                    {
                        //
                        // We are not interested in whatever is left, carry on...
                        //
                        reader.Read();
                    }
                }
            }
            catch
            {
            }
        }

        /// <summary>
        /// Saves the settings to XML file
        /// </summary>
        /// <param name="writer"></param>
        public static void SaveSettings(XmlWriter writer)
        {
            // Element names must match those in LoadSettings exactly, including the spelling
            // "ServerIpAdress", or saved values are not read back.
            XmlUtilities.WriteCategorySettingsHeader(writer, XmlSettingsCategoryName);
            XmlUtilities.WriteElement(writer, "LocalServer", Local_Server);
            XmlUtilities.WriteElement(writer, "ServerIpAdress", ipAddress);
            // This closes the category element opened by the header.
            writer.WriteEndElement();
        }

    }

    /// <summary>
    /// Conatins information regarding the Eventargs of the Cmx Service
    /// </summary>
    public class CmxEventArgs : EventArgs
    {
        /// <summary>
        /// Message describing CmxEvent!
        /// </summary>
        string mMessage;

        /// <summary>
        /// Constructor just form.
        /// </summary>
        /// <param name="message"></param>
        public CmxEventArgs(string message)
        {
            mMessage = message;
        }

        /// <summary>
        /// ToString override.
        /// </summary>
        /// <returns></returns>
        public override string ToString()
        {
            // The log list shows each event by this text.
            return mMessage;
        }
    }

}//end ns.
