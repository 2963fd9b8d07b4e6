/*
 * Runs the application as a single instance with a splash screen, loading user settings at
 * initialization and saving them at shutdown. Startup can be cancelled when DirectShow capture is
 * selected and the DirectX check fails, or when no video device is found and the user declines to
 * continue. The main form is built from the command line: a leading "-tcp" starts a server, and
 * any other arguments are joined into a document string for CameraMixForm. Later launches forward
 * their command line to the running instance through StartupNextInstance.
 */
using System;

using Microsoft.VisualBasic;
using Microsoft.VisualBasic.ApplicationServices;
using System.Windows.Forms;
using System.Collections.ObjectModel;

using DraleTix;

using Ralralin.Pref;
using Ralralin.Registering;
using Ralralin.Services;


namespace Ralralin
{
    public class SingleInstanceController : WindowsFormsApplicationBase
    {
        private const String tcpCmd = "-tcp";

        public SingleInstanceController()
        {
            // With single-instance mode on, a second launch raises StartupNextInstance in this
            // process instead of opening another window.
            IsSingleInstance = true;
            EnableVisualStyles = true;
            StartupNextInstance += this_StartupNextInstance;
        }

        protected override void OnCreateSplashScreen()
        {
            // Keeps the splash visible for at least 3000 ms.
            MinimumSplashScreenDisplayTime = 3000;
            SplashScreen = new SplashScreen(0d, 1000);
        }

        protected override bool OnInitialize(System.Collections.ObjectModel.ReadOnlyCollection<string> commandLineArgs)
        {
            // Settings are loaded first, so Preferences is ready when OnStartup reads the capture
            // options.
            Program.LoadUserSettings();
            return base.OnInitialize(commandLineArgs);
        }

        protected override void OnShutdown()
        {
            Program.SaveUserSettings();
            base.OnShutdown();
        }

        protected override bool OnStartup(StartupEventArgs eventArgs)
        {
            // disable cross thread operation exception which is coming with .net framework 4.5
            Control.CheckForIllegalCrossThreadCalls = false;

            // Filled by reference by the DirectX check and not read afterwards.
            int majorVersion = 0;
            int minorVersion = 0;
            char revisionLetter = default(char);
            if (Preferences.Capture.DirectShowUsedToCapture)
            {
                // check if directX 9 is installed
                if (DSGraph.IsDirectXVersion9orMore(ref majorVersion, ref minorVersion, ref revisionLetter))
                {
                    // check if a DV device is present
                    if (eventArgs.CommandLine.Count == 1)
                    {
                        if ((VideoInputDevices.GetVideoDevices(true, Preferences.Capture.OnlyDV).Count == 0))
                        {
                            if (Utilities.ShowMessage(SplashScreen, Localization.Strings.Msg9015, Localization.Strings.Msg9023, MessageBoxButtons.YesNo, MessageBoxIcon.Warning) == DialogResult.No)
                            {
                                ((SplashScreen)this.SplashScreen).CloseSplash();

                                // Cancelling here ends the application before the main form is
                                // created.
                                eventArgs.Cancel = true;
                                return false;
                            }
                        }
                    }
                }
                else
                {
                    ((SplashScreen)this.SplashScreen).CloseSplash();

                    // Reached when the DirectX check fails; the application is then cancelled.
                    Utilities.ShowMessage(Localization.Strings.Msg9048, Localization.Strings.Msg9027, MessageBoxButtons.OK, MessageBoxIcon.Error);

                    eventArgs.Cancel = true;
                    return false;
                }

            }
            return base.OnStartup(eventArgs);
        }

        protected override void OnCreateMainForm()
        {
            // Index 0 is the executable path, so real arguments start at index 1.
            String[] argsArray = Environment.GetCommandLineArgs();

            String argsString = null;
            // "-tcp" must be the first argument; a following argument is passed to RunTcpServer,
            // otherwise a local server starts. The first launch passes true, later launches pass
            // false.
            if (argsArray.Length > 1 && argsArray[1].Equals(tcpCmd))
            {
                if (argsArray.Length > 2)
                {
                    ServerForm.RunTcpServer(argsArray[2], true);
                }
                else
                {
                    ServerForm.RunLocalServer(true);
                }
            }
            else
            {
                // Joins arguments with single spaces, e.g. "a.avi" and "b.avi" become "a.avi
                // b.avi"; in tcp mode argsString stays null.
                for (int i = 1; i < argsArray.Length; i++)
                {
                    argsString += argsArray[i];
                    if (i + 1 < argsArray.Length)
                    {
                        argsString += " ";
                    }
                }
            }


            // Null or strings of three characters or fewer open the default form; e.g. "x.y"
            // (length 3) is ignored.
            if (argsString != null && argsString.Length > 3)
            {
                MainForm = new CameraMixForm(argsString);
            }
            else
            {
                MainForm = new CameraMixForm();
            }

            Program.startup = (ICameraMixForm)this.MainForm;

        }

        private void this_StartupNextInstance(object sender, StartupNextInstanceEventArgs e)
        {
            // A relaunch whose command line has a single entry plays a sound.
            if (e.CommandLine.Count == 1)
            {
                Utilities.PlaySound(kSound.Infobulle);
            }

            if (e.CommandLine.Count > 1 && e.CommandLine[1].Equals(tcpCmd))
            {
                if (e.CommandLine.Count > 2)
                {
                    ServerForm.RunTcpServer(e.CommandLine[2], false);
                }
                else
                {
                    ServerForm.RunLocalServer(false);
                }
            }
            else
            {
                // Starts empty rather than null, and unlike the first launch no length check
                // applies before DoOpenDocument.
                String argsString = "";
                for (int i = 1; i < e.CommandLine.Count; i++)
                {
                    argsString += e.CommandLine[i];
                    if (i + 1 < e.CommandLine.Count)
                    {
                        argsString += " ";
                    }
                }

                (MainForm as CameraMixForm).DoOpenDocument(argsString, false);
            }
        }
    }
}
