// Stand-in for Microsoft.VisualBasic.ApplicationServices.WindowsFormsApplicationBase and its event
// arguments (Microsoft.VisualBasic.dll), which Debian's Mono does not ship. Only the members the
// program's SingleInstanceController uses. Run shows the splash screen on its own thread, calls
// OnInitialize, OnStartup, OnCreateMainForm, runs the main form, then OnShutdown. A single instance
// owns a loopback TCP port derived from the program and the user; a second start hands its command
// line to it (StartupNextInstance) and ends. As the callers read it, CommandLine[0] is the program.
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Diagnostics;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;

namespace Microsoft.VisualBasic.ApplicationServices
{
    public class StartupEventArgs : CancelEventArgs
    {
        public StartupEventArgs(ReadOnlyCollection<string> args) { CommandLine = args; }
        public ReadOnlyCollection<string> CommandLine { get; private set; }
    }

    public class StartupNextInstanceEventArgs : EventArgs
    {
        public StartupNextInstanceEventArgs(ReadOnlyCollection<string> args) { CommandLine = args; }
        public ReadOnlyCollection<string> CommandLine { get; private set; }
    }

    public delegate void StartupNextInstanceEventHandler(object sender, StartupNextInstanceEventArgs e);

    public class WindowsFormsApplicationBase
    {
        const string Greeting = "WindowsFormsApplicationBase.NextInstance";
        TcpListener listener;
        volatile bool listenerStopped;
        readonly Stopwatch splashShown = new Stopwatch();

        public bool IsSingleInstance { get; set; }
        public bool EnableVisualStyles { get; set; }
        public int MinimumSplashScreenDisplayTime { get; set; } = 2000;
        public Form MainForm { get; set; }
        public Form SplashScreen { get; set; }

        public event StartupNextInstanceEventHandler StartupNextInstance;

        public void Run(string[] commandLine)
        {
            List<string> line = new List<string>();
            // Puts the program's path ahead of the arguments in every CommandLine this stub hands
            // out, including those sent on by a next instance; the Visual Basic class gives only
            // the arguments there.
            line.Add(Assembly.GetEntryAssembly() != null ? Assembly.GetEntryAssembly().Location : Environment.GetCommandLineArgs()[0]);
            line.AddRange(commandLine);
            ReadOnlyCollection<string> args = line.AsReadOnly();

            if (IsSingleInstance && !ListenAsFirstInstance() && SendToFirstInstance(args))
                return;
            try
            {
                if (OnInitialize(args))
                {
                    StartupEventArgs e = new StartupEventArgs(args);
                    if (OnStartup(e) && !e.Cancel)
                    {
                        OnRun();
                        OnShutdown();
                    }
                }
            }
            finally
            {
                if (listener != null)
                {
                    listenerStopped = true;
                    listener.Stop();
                }
                HideSplashScreen();
            }
        }

        protected virtual bool OnInitialize(ReadOnlyCollection<string> commandLineArgs)
        {
            if (EnableVisualStyles)
                Application.EnableVisualStyles();
            Application.SetCompatibleTextRenderingDefault(false);
            ShowSplashScreen();
            return true;
        }

        protected virtual bool OnStartup(StartupEventArgs eventArgs)
        {
            // Raises nothing: this stub declares no Startup event, which the Visual Basic class
            // raises here before reading Cancel.
            return !eventArgs.Cancel;
        }

        protected virtual void OnCreateSplashScreen()
        {
        }

        protected virtual void OnCreateMainForm()
        {
        }

        protected virtual void OnRun()
        {
            OnCreateMainForm();
            if (MainForm == null)
                throw new InvalidOperationException("No main form was created by OnCreateMainForm.");
            MainForm.Load += MainForm_Load;
            Application.Run(MainForm);
        }

        /// <summary>
        /// Empty here, where the Visual Basic class raises its Shutdown event.
        /// </summary>
        protected virtual void OnShutdown()
        {
        }

        protected virtual void OnStartupNextInstance(StartupNextInstanceEventArgs eventArgs)
        {
            StartupNextInstanceEventHandler handler = StartupNextInstance;
            if (handler != null)
                handler(this, eventArgs);
            // Restores and activates the main form after every next start; the Visual Basic class
            // does so only while the handler leaves BringToForeground true, a property these
            // arguments lack.
            if (MainForm != null && !MainForm.IsDisposed)
            {
                if (MainForm.WindowState == FormWindowState.Minimized)
                    MainForm.WindowState = FormWindowState.Normal;
                MainForm.Activate();
            }
        }

        void ShowSplashScreen()
        {
            OnCreateSplashScreen();
            Form splash = SplashScreen;
            if (splash == null)
                return;
            splashShown.Start();
            Thread thread = new Thread(() => Application.Run(splash));
            thread.SetApartmentState(ApartmentState.STA);
            thread.IsBackground = true;
            thread.Name = "Splash screen";
            thread.Start();
        }

        void MainForm_Load(object sender, EventArgs e)
        {
            MainForm.Load -= MainForm_Load;
            while (SplashScreen != null && splashShown.ElapsedMilliseconds < MinimumSplashScreenDisplayTime)
            {
                Application.DoEvents();
                Thread.Sleep(10);
            }
            HideSplashScreen();
            MainForm.Activate();
        }

        void HideSplashScreen()
        {
            Form splash = SplashScreen;
            SplashScreen = null;
            if (splash == null || splash.IsDisposed)
                return;
            try
            {
                if (splash.IsHandleCreated)
                    splash.Invoke(new MethodInvoker(splash.Close));
            }
            catch (ObjectDisposedException) { }
            catch (InvalidOperationException) { }
        }

        // ---- single instance: the first instance listens on a loopback port of its own ----

        int InstancePort()
        {
            Assembly entry = Assembly.GetEntryAssembly() ?? GetType().Assembly;
            string id = entry.Location + "|" + Environment.UserName;
            uint hash = 2166136261;
            foreach (char c in id)
                hash = (hash ^ c) * 16777619;
            // Takes the place of the Visual Basic class's own channel between instances: the same
            // program path and user name give the same port at every start. The remainder by 16000
            // lies between 0 and 15999, so the port lies between 49152 and 65151; a remainder of 5
            // gives port 49157.
            return 49152 + (int)(hash % 16000);
        }

        bool ListenAsFirstInstance()
        {
            try
            {
                listener = new TcpListener(IPAddress.Loopback, InstancePort());
                listener.Start();
            }
            catch (SocketException)
            {
                listener = null;
                return false;
            }
            Thread thread = new Thread(AcceptNextInstances);
            thread.IsBackground = true;
            thread.Name = "Next instances";
            thread.Start();
            return true;
        }

        void AcceptNextInstances()
        {
            while (true)
            {
                List<string> args = new List<string>();
                try
                {
                    using (TcpClient client = listener.AcceptTcpClient())
                    using (NetworkStream stream = client.GetStream())
                    {
                        stream.ReadTimeout = 5000;
                        BinaryReader reader = new BinaryReader(stream);
                        if (reader.ReadString() != Greeting)
                            continue;
                        int count = reader.ReadInt32();
                        for (int i = 0; i < count; i++)
                            args.Add(reader.ReadString());
                        stream.WriteByte(1);
                    }
                }
                catch (Exception)
                {
                    if (listenerStopped)
                        return;
                    continue;
                }

                Form main = MainForm;
                while (main == null || !main.IsHandleCreated)
                {
                    Thread.Sleep(50);
                    main = MainForm;
                }
                StartupNextInstanceEventArgs e2 = new StartupNextInstanceEventArgs(args.AsReadOnly());
                try { main.BeginInvoke(new MethodInvoker(() => OnStartupNextInstance(e2))); }
                catch (InvalidOperationException) { return; }
            }
        }

        bool SendToFirstInstance(ReadOnlyCollection<string> args)
        {
            try
            {
                using (TcpClient client = new TcpClient())
                {
                    client.Connect(IPAddress.Loopback, InstancePort());
                    using (NetworkStream stream = client.GetStream())
                    {
                        stream.ReadTimeout = 10000;
                        BinaryWriter writer = new BinaryWriter(stream);
                        writer.Write(Greeting);
                        writer.Write(args.Count);
                        foreach (string arg in args)
                            writer.Write(arg);
                        writer.Flush();
                        return stream.ReadByte() == 1;
                    }
                }
            }
            catch (SocketException) { return false; }
            catch (IOException) { return false; }
        }
    }
}

namespace Microsoft.VisualBasic
{
    // Stand-in for Microsoft.VisualBasic.Constants (Microsoft.VisualBasic.dll): the member the program uses.
    public static class Constants
    {
        public const string vbCrLf = "\r\n";
    }
}

namespace Microsoft.VisualBasic.FileIO
{
    // Imported by VideoDisplayer.cs, which uses none of its types.
}
