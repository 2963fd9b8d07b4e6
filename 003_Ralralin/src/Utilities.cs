/*
 * Collects static helpers for a Windows Forms application: a file logger, file-system and
 * permission probes, temporary-folder cleanup, time formatting, local address lookup, sound
 * playback, screen and form capture, control geometry, localized message boxes, registry lookups,
 * assembly metadata and a reflection-driven relocalization of open forms. Most methods stand
 * alone. The shared state is the logger's static writer, the mSoundOn switch read by PlaySound,
 * and the two ResourceManagers built by the static constructor, which GetString, ShowMessage and
 * ShowError all read. Logger.Init must run before Logger.WriteLine writes anything. Many helpers
 * swallow exceptions and return null, false, an empty string, an empty list or DialogResult.Cancel
 * instead of throwing.
 */
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Drawing;
using System.Drawing.Imaging;
using System.Drawing.Printing;
using System.IO;
using System.Management;
using System.Media;
using System.Net;
using System.Net.Sockets;
using System.Reflection;
using System.Resources;
using System.Runtime.InteropServices;
using System.Security;
using System.Security.AccessControl;
using System.Security.Permissions;
using System.Security.Principal;
using System.Windows.Forms;
using Microsoft.Win32;
using Microsoft.WindowsAPICodePack.Dialogs;


namespace Ralralin
{
    /// <summary>
    /// Classes de fonctions utilitaires.
    /// </summary>
    public partial class Utilities
    {
        /// <summary>
        /// Selects a layout for GetTimeString and a label for GetTimeFormatString. The members keep
        /// their default values 0 to 4, and GetTimeFormatsStrings returns labels in that order, so
        /// a label's index equals the enum's integer value.
        /// </summary>
        public enum TimeFormat
        {
            /// <summary>
            /// Hours, minutes and seconds, two digits each.
            /// </summary>
            HHMMSS,
            /// <summary>
            /// Adds a two-digit hundredths-of-a-second field.
            /// </summary>
            HHMMSSxx,
            /// <summary>
            /// Adds a five-digit fraction field computed as whole milliseconds times 100.
            /// </summary>
            HHMMSSxxxxx,
            /// <summary>
            /// Minutes and seconds followed by the five-digit fraction; hours are not printed.
            /// </summary>
            MMSSxxxxx,
            /// <summary>
            /// Total seconds as one number with two decimals.
            /// </summary>
            TotalSec
        }

        /// <summary>
        /// Classe de gestion des log des exe.
        /// </summary>
        public class Logger : IDisposable
        {
            /// <summary>
            /// The Logger created by Init. Close reaches Dispose through this field.
            /// </summary>
            private static Logger mInstance = null;
            /// <summary>
            /// Static writer shared by every Logger instance and by the static methods. Init opens
            /// it in append mode. While it is non-null, Init returns early and WriteLine writes.
            /// </summary>
            private static StreamWriter mSW = null;
            //
            public void Dispose()
            {
                // Because mSW is static, disposing any Logger instance closes the one shared
                // writer.
                if (mSW != null)
                {
                    mSW.Close();
                    mSW.Dispose();
                }
            }
            //
            public static void Init(string firstInfo=null)
            {
                // Any exception during setup, such as an unwritable folder, is swallowed. If it
                // happens before the writer is assigned, mSW stays null and every later WriteLine
                // does nothing.
                try
                {
                    // Repeated calls change nothing while a writer exists, so only the first
                    // caller's firstInfo reaches the log.
                    if (mSW != null)
                        return;
                    mInstance = new Logger();
                    // The file name is the executing assembly's simple name plus "_logs.txt",
                    // placed in Pref.Preferences.UserFolderPath. For an assembly named Ralralin
                    // this gives "<UserFolderPath>\Ralralin_logs.txt". The true argument appends,
                    // so entries from earlier runs are kept.
                    mSW = new StreamWriter(Pref.Preferences.UserFolderPath + Path.DirectorySeparatorChar + Assembly.GetExecutingAssembly().GetName().Name + "_logs.txt", true);
                    // Each line is flushed to disk as soon as it is written, so the file is
                    // current even if the process ends without calling Close.
                    mSW.AutoFlush=true;
                    // A separator line followed by the local date and time marks the start of each
                    // session inside the appended file.
                    WriteLine("=========================================");
                    WriteLine(string.Format("              {0}    ", DateTime.Now.ToString()));
                    if (firstInfo != null)
                        WriteLine(firstInfo);
                }
                catch
                {
                }
            }
            //
            public static void Close()
            {
                // Acts only once per Init. A second call finds mInstance null and does nothing.
                if (mInstance != null)
                {
                    mInstance.Dispose();
                    mInstance = null;
                }
            }
            //
            public static void WriteLine(string line)
            {
                // Lines are dropped silently when Init has not run or did not create the writer.
                if (mSW != null)
                    mSW.WriteLine(line);
            }
        }


        /// <summary>
        /// Windows func
        /// </summary>
        [DllImport("quartz.dll")]
        public static extern IntPtr AMGetErrorTextW(int hResult, IntPtr buffer, uint bufferLength);
        //
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public static string GetRelativePath(string fileName, string dirName)
        {
            // A relative input is returned unchanged and dirName is not looked at.
            if (!Path.IsPathRooted(fileName))
                return fileName;      // c'est déjà un chemin relatif
            // FileInfo and DirectoryInfo supply fully qualified names, so both URIs below are
            // built from absolute paths.
            FileInfo fileToUri = new FileInfo(fileName);
            DirectoryInfo dirToUri = new DirectoryInfo(dirName);
            // Gives directory names a trailing separator. Uri.MakeRelativeUri treats a final
            // segment without a slash as a file name. Without the separator, dir "C:\a\b" and file
            // "C:\a\b\c.txt" would give "b/c.txt" instead of "c.txt".
            Func<FileSystemInfo, string> pf1 = (fsInfo) =>
            {
                string fullName = fsInfo.FullName;
                if (fsInfo is DirectoryInfo && fullName[fullName.Length - 1] != Path.DirectorySeparatorChar)
                    fullName = fullName + Path.DirectorySeparatorChar;
                return fullName;
            };
            string strFileToUri = pf1(fileToUri);
            string strDirToUri = pf1(dirToUri);
            // Absolute Windows paths become file: URIs, so MakeRelativeUri can compare them
            // segment by segment.
            Uri u1 = new Uri(strFileToUri);
            Uri u2 = new Uri(strDirToUri);
            // MakeRelativeUri returns an escaped, slash-separated path, so it is unescaped and the
            // slashes are turned into backslashes. Example: file "C:\data\my pics\a.png" and dir
            // "C:\data\docs" give "../my%20pics/a.png", which becomes "..\my pics\a.png".
            return Uri.UnescapeDataString(u2.MakeRelativeUri(u1).OriginalString).Replace("/", "\\");
        }
        //
        public static bool RenameDirectory(string oldPath, string newPath)
        {
            // Returns true only after MoveTo succeeds. When the source is missing, the target
            // exists or the folder is in use, the exception message is shown in a box and false is
            // returned.
            bool rslt = false;
            try
            {
                DirectoryInfo dirInfo = new DirectoryInfo(oldPath);
                dirInfo.MoveTo(newPath);
                rslt = true;
            }
            catch (Exception e)
            {
                // With the Hand icon, ShowError takes its title from the "error" resource string.
                Utilities.ShowError(e.Message, MessageBoxButtons.OK, MessageBoxIcon.Hand);
            }
            return rslt;
        }
        //
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public static string GetUniqueFolderName(string path, ref string baseName)
        {
            // Tries baseName first, then baseName-1, baseName-2 and so on, until no directory of
            // that name exists under path. Example: path "C:\work", baseName "Proj", with Proj and
            // Proj-1 already present, returns "C:\work\Proj-2" and sets baseName to "Proj-2".
            string fullPath;
            string localBaseName = baseName;
            int num = 0;
            do
            {
                // The first pass (num 0) uses the bare name with no suffix.
                if (num != 0)
                    localBaseName = baseName + "-" + num;
                fullPath = path + Path.DirectorySeparatorChar + localBaseName;
                num++;
            } while (Directory.Exists(fullPath));
            // The ref parameter is updated so the caller learns which name was chosen. The folder
            // itself is not created here, and only Directory.Exists is consulted.
            baseName = localBaseName;
            return fullPath;
        }
        //
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public static bool IsDirectoryWritable(string path)
        {
            // A path carrying any of these attributes is reported as not writable before any write
            // is tried. The flags are cast to int so they can be tested with a bitwise AND.
            int mask = (int)(FileAttributes.ReadOnly | FileAttributes.Hidden | FileAttributes.System | FileAttributes.Temporary | FileAttributes.Offline);
            // The path must exist: GetAttributes runs outside the try, so a missing path throws to
            // the caller instead of returning false.
            FileAttributes attributes = File.GetAttributes(path);
            if ((mask & (int)attributes) != 0)
                return false;
            FileIOPermission permission = new FileIOPermission(
                FileIOPermissionAccess.Write, path);
            try
            {
                // The permission check is only a first filter. Writability is then confirmed by
                // creating and deleting a real file.
                if (SecurityManager.IsGranted(permission))
                {
                    // The probe name is fixed. FileMode.Create truncates an existing file of that
                    // name, and the file is then deleted.
                    string tempFileName = path + @"\TestWriteable.txt";
                    // The stream is closed at once, so File.Delete does not fail on an open
                    // handle.
                    new FileStream(tempFileName, System.IO.FileMode.Create).Close();
                    File.Delete(tempFileName);
                    return true;
                }
                return false;
            }
            catch
            {
                // Any failure of the probe, such as an access denial or a path that is too long,
                // yields false.
                return false;
            }
        }
        //
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public static bool IsDirectoryAccessAllowed(string path)
        {
            // Looks for an Allow rule in the directory's ACL whose identity is the current user,
            // Everyone, or Authenticated Users (the last only when the current identity is
            // authenticated).
            bool isaccessible = false;
            WindowsIdentity winIdentity = WindowsIdentity.GetCurrent();
            // The well-known SIDs are translated to account names because the rules below are
            // fetched as NTAccount values and compared as strings.
            NTAccount account1 = new SecurityIdentifier(WellKnownSidType.WorldSid, null).Translate(typeof(NTAccount)) as NTAccount;
            NTAccount account2 = new SecurityIdentifier(WellKnownSidType.AuthenticatedUserSid, null).Translate(typeof(NTAccount)) as NTAccount;
            try
            {
                // The two true arguments include both explicit and inherited rules.
                System.Security.AccessControl.AuthorizationRuleCollection authRules = Directory.GetAccessControl(path).GetAccessRules(true, true, typeof(System.Security.Principal.NTAccount));
                // The loop stops at the first matching Allow rule.
                for (int i = 0; (!isaccessible) && (i < authRules.Count); i++)
                {
                    System.Security.AccessControl.AccessRule authRule = authRules[i] as AccessRule;
                    if (authRule != null)
                    {
                        IdentityReference idRef = authRule.IdentityReference;
                        if ((idRef.Value.Equals(winIdentity.Name)) || (idRef.Value.Equals(account1.Value)) || (idRef.Value.Equals(account2.Value) && winIdentity.IsAuthenticated))
                        {
                            // Only the access type is checked, not which rights the rule grants. A
                            // matching Deny rule leaves the result as it was.
                            if (authRule.AccessControlType == AccessControlType.Allow)
                            {
                                isaccessible = true;
                            }
                        }
                    }
                }
            }
            catch (PlatformNotSupportedException) { isaccessible = Directory.Exists(path); } catch { } // no access rules on this platform
            // On PlatformNotSupportedException the result falls back to whether the directory
            // exists. Any other exception leaves it false.
            return isaccessible;
        }
        //
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public static string GetTemporaryFolder(bool create)
        {
            // The path is the system temp path plus the executing assembly's name plus a
            // separator, e.g. "%TEMP%\Ralralin\". Path.GetTempPath already ends with a separator,
            // so plain concatenation is enough. The returned path always ends with a separator.
            string tempFolder = Path.GetTempPath() + GetProductName() + Path.DirectorySeparatorChar;
            if ((create) && (!Directory.Exists(tempFolder)))
                Directory.CreateDirectory(tempFolder);
            return tempFolder;
        }
        //
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public static void DeleteTemporaryFolder(bool onlyContents)
        {
            try
            {
                // Passing create false means nothing is created just to be deleted. Deletion is
                // recursive, and any exception is swallowed, so the folder may be left partly
                // cleared without notice.
                DeleteFolder(GetTemporaryFolder(false), onlyContents, true);
            }
            catch { }
        }
        //
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public static void DeleteFolder(string folder, bool onlyContents, bool recursive)
        {
            // A missing folder is a no-op.
            if (Directory.Exists(folder))
            {
                if (onlyContents)
                {
                    // The subfolder list is taken before files are deleted, and top-level files
                    // are removed first.
                    string[] subFolders = Directory.GetDirectories(folder);
                    foreach (string file in Directory.GetFiles(folder))
                    {
                        File.Delete(file);
                    }
                    foreach (string subFolder in subFolders)
                    {
                        // With recursive set, every nested folder is emptied, but the folders
                        // themselves remain because the recursive call passes onlyContents true.
                        // Example: folder\a.txt, folder\sub\b.txt and folder\sub\deep\c.txt all
                        // go, while sub and deep stay. Without recursive, only a.txt and b.txt go.
                        if (recursive)
                            DeleteFolder(subFolder, true, recursive);
                        else
                            foreach (string file in Directory.GetFiles(subFolder))
                            {
                                File.Delete(file);
                            }
                    }
                }
                else
                {
                    // Directory.Delete with recursive false throws IOException when the folder is
                    // not empty. Exceptions from any deletion in this method propagate and stop it
                    // partway.
                    Directory.Delete(folder, recursive);
                }
            }
        }
        //
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public static void DeleteFiles(StringCollection fileNames)
        {
            // A null collection and paths that do not exist are skipped. The first deletion that
            // throws ends the loop, leaving the remaining files in place without any report.
            try
            {
                if (fileNames != null)
                {
                    foreach (string fileName in fileNames)
                    {
                        if (File.Exists(fileName))
                            File.Delete(fileName);
                    }
                }
            }
            catch { }
        }
        //
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public static void AddReadAccessRightdToAllUsersTo(string fileName)
        {
            try
            {
                // Reads the file's ACL, adds an Allow Read rule for the Everyone SID and writes
                // the ACL back. Failures, such as lacking the right to change permissions, are
                // swallowed, so the caller cannot tell whether the rule was added.
                FileSecurity fileSecurity = File.GetAccessControl(fileName);
                FileSystemAccessRule accessRole = new FileSystemAccessRule(new SecurityIdentifier(WellKnownSidType.WorldSid, null), FileSystemRights.Read, AccessControlType.Allow);
                fileSecurity.AddAccessRule(accessRole);
                File.SetAccessControl(fileName, fileSecurity);
            }
            catch { }
        }
        //
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public static string DefaultPrinter()
        {
            // A new PageSettings is bound to default PrinterSettings, whose PrinterName is the
            // system default printer.
            PageSettings settings = new PageSettings();
            return settings.PrinterSettings.PrinterName;
        }
        //
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public static List<string> GetRemovableDrives()
        {
            // Every ready drive whose file system is not CDFS is included, whatever its DriveType.
            // Each entry is the root followed by the volume label, e.g. "E:\" and "BACKUP" give
            // "E:\BACKUP".
            List<string> drives = new List<string>();
            DriveInfo[] allDrives = DriveInfo.GetDrives();
            foreach (DriveInfo d in allDrives)
            {
                // IsReady is tested first because DriveFormat throws on a drive that is not ready,
                // such as an empty card reader.
                if (d.IsReady && !d.DriveFormat.Equals("CDFS"))
                    drives.Add(d.Name + d.VolumeLabel);
            }
            return drives;
        }
        //
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public static string ConvertBytesToSring(byte[] bytes)
        {
            // Writes two uppercase hex digits per byte, with no separators. Example: {0x0A, 0xFF}
            // gives "0AFF". An empty array gives "", and a null array throws.
            string s = "";
            for (int i = 0; i < bytes.Length; i++)
            {
                s = s + bytes[i].ToString("X2");
            }
            return s;
        }
        //
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public static string GetTimeFormatString(TimeFormat timeFormat)
        {
            // Returns display labels for a user interface. They are not .NET format strings and
            // are not passed to any ToString call here.
            switch (timeFormat)
            {
                case TimeFormat.HHMMSS:
                    return "HH:mm:ss";
                case TimeFormat.HHMMSSxx:
                    return "HH:mm:ss.xx";
                case TimeFormat.HHMMSSxxxxx:
                    return "HH:mm:ss.xx.xx.xx";
                case TimeFormat.MMSSxxxxx:
                    return "mm:ss.xx.xx.xx";
                case TimeFormat.TotalSec:
                    return "SSSSSS.xx";
            }
            // Reached only for integers cast to TimeFormat that match no member.
            return null;
        }
        //
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public static string[] GetTimeFormatsStrings()
        {
            // Enum.GetValues returns the members sorted by value, so rslt[i] is the label of enum
            // value i.
            TimeFormat[] values = (TimeFormat[])TimeFormat.GetValues(typeof(TimeFormat));
            string[] rslt = new string[values.Length];

            for (int i = 0; i < values.Length; i++)
                rslt[i] = GetTimeFormatString(values[i]);
            return rslt;
        }
        //
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public static string GetTimeString(double time, TimeFormat format)
        {
            string str = null;
            // time is in milliseconds: one tick is 100 ns, so 10000 ticks make 1 ms, and any
            // fraction of a tick is truncated by the cast. Example: 3723456.7 ms is 1 h 2 min
            // 3.4567 s.
            TimeSpan ts = new TimeSpan((long)(time * 10000));

            switch (format)
            {
                // ts.Hours is the hour component from 0 to 23, and days are not printed. Example:
                // 90,000,000 ms (25 h) gives "01:00:00".
                case TimeFormat.HHMMSS:
                    str = ts.Hours.ToString("00") + ":" + ts.Minutes.ToString("00") + ":" + ts.Seconds.ToString("00");
                    break;
                case TimeFormat.HHMMSSxx:
                    // Subtracts the whole seconds from the total and keeps the remainder as
                    // hundredths. For 3723456.7 ms: 3723456.7 - 3723000 = 456.7, divided by 10 and
                    // truncated is 45, giving "01:02:03.45".
                    int hundreds1 = (int)((ts.TotalMilliseconds - ((ts.Hours * 3600) + (ts.Minutes * 60) + ts.Seconds) * 1000) / 10);
                    str = ts.Hours.ToString("00") + ":" + ts.Minutes.ToString("00") + ":" + ts.Seconds.ToString("00") + "." + hundreds1.ToString("00");
                    break;
                case TimeFormat.HHMMSSxxxxx:
                    // The millisecond remainder is truncated to an int before being multiplied by
                    // 100, so the five-digit field always ends in "00". For 3723456.7 ms: 456 ×
                    // 100 = 45600, giving "01:02:03.45600".
                    int hundreds = (int)((ts.TotalMilliseconds - ((ts.Hours * 3600) + (ts.Minutes * 60) + ts.Seconds) * 1000)) * 100;
                    str = ts.Hours.ToString("00") + ":" + ts.Minutes.ToString("00") + ":" + ts.Seconds.ToString("00") + "." + hundreds.ToString("00000");
                    break;
                case TimeFormat.MMSSxxxxx:
                    // Only minutes and seconds are subtracted before the fraction is taken. For
                    // 123456.7 ms: 123456.7 - 123000 = 456.7, truncated to 456, times 100 gives
                    // "02:03.45600".
                    hundreds = (int)((ts.TotalMilliseconds - ((ts.Minutes * 60) + ts.Seconds) * 1000)) * 100;
                    str = ts.Minutes.ToString("00") + ":" + ts.Seconds.ToString("00") + "." + hundreds.ToString("00000");
                    break;
                case TimeFormat.TotalSec:
                    // The "#" placeholders drop a leading zero, and the decimal separator comes
                    // from the current culture. Example: 3723456.7 ms gives "3723.46", and 500 ms
                    // gives ".50".
                    str = ts.TotalSeconds.ToString("######.00");
                    break;
            }
            // Null only for an integer cast to TimeFormat that matches no member.
            return str;
        }
        //
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public static IPAddress GetLocalIPAddress()
        {
            // Resolves the machine's own host name. DNS failures, and an empty address list on the
            // single-address branch, are not caught here.
            IPAddress adress = null;
            IPHostEntry host = Dns.GetHostEntry(Dns.GetHostName());
            // With several addresses, the first IPv4 one is preferred. If there is none, the first
            // entry, for example an IPv6 address, is used.
            if (host.AddressList.Length > 1)
            {
                for (int i = 0; i < host.AddressList.Length && adress == null; i++)
                {
                    if (host.AddressList[i].AddressFamily == AddressFamily.InterNetwork)
                        adress = host.AddressList[i];
                }
                if (adress == null)
                    adress = host.AddressList[0];
            }
            else
            {
                adress = host.AddressList[0];
            }
            return adress;
        }
        //
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public static List<IPAddress> GetLocalIPAddresses()
        {
            // Keeps only IPv4 addresses, in the order DNS returns them. Any resolution failure
            // yields an empty list.
            List<IPAddress> adresses = new List<IPAddress>();
            try
            {
                IPHostEntry host = Dns.GetHostEntry(Dns.GetHostName());
                if (host.AddressList.Length > 0)
                {
                    foreach (IPAddress ipAddr in host.AddressList)
                    {
                        if (ipAddr.AddressFamily == AddressFamily.InterNetwork)
                            adresses.Add(ipAddr);
                    }
                }
            }
            catch { }
            return adresses;
        }
        //
        private static bool mSoundOn = true;
        /// <summary>
        /// Process-wide switch, on by default. While it is false, PlaySound plays nothing and
        /// returns false.
        /// </summary>
        public static bool SoundOn
        {
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            get { return mSoundOn; }
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            set { mSoundOn = value; }
        }
        //
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public static bool PlaySound(kSound code)
        {
            // Plays synchronously, so the caller waits until the clip ends.
            return PlaySound(code, false);
        }
        //
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public static bool PlaySound(kSound code, bool async)
        {
            // rslt becomes true only when a wave file is played. The system-sound branches below
            // return true directly.
            bool rslt = false;
            if (mSoundOn)
            {
                try
                {
                    string soundFileName = null;
                    // The media folder is the parent of the system directory plus "media", e.g.
                    // "C:\Windows\System32" leads to "C:\Windows\media\".
                    string path = System.IO.Path.GetDirectoryName(Environment.SystemDirectory) + System.IO.Path.DirectorySeparatorChar + "media" + System.IO.Path.DirectorySeparatorChar;
                    switch (code)
                    {
                        // OK uses one fixed file. If that file is absent, the Beep system sound
                        // plays instead and true is returned.
                        case kSound.OK:
                            soundFileName = path + "Windows XP Ding.wav";
                            if (!File.Exists(soundFileName))
                            {
                                SystemSounds.Beep.Play();
                                return true;
                            }
                            break;
                        // soundFileName is still null when these three cases run, so Error,
                        // Warning and AttentionPlease always play a system sound (Asterisk, Beep
                        // and Exclamation) and return true without reading any file.
                        case kSound.Error:
                            if (soundFileName == null)
                            {
                                SystemSounds.Asterisk.Play();
                                return true;
                            }
                            break;
                        case kSound.Warning:
                            if (soundFileName == null)
                            {
                                SystemSounds.Beep.Play();
                                return true;
                            }
                            break;
                        case kSound.AttentionPlease:
                            if (soundFileName == null)
                            {
                                SystemSounds.Exclamation.Play();
                                return true;
                            }
                            break;

                        // GetSoundFile tries the first name, then the second. When neither exists
                        // it returns null, and the method returns false without sound.
                        case kSound.Add:
                            soundFileName = GetSoundFile(path + "Windows XP Menu Command.wav", path + "Windows Menu Command.wav");
                            break;

                        case kSound.Cut:
                            soundFileName = GetSoundFile(path + "Windows XP Error.wav", path + "Windows Error.wav");
                            break;

                        case kSound.Clear:
                            soundFileName = GetSoundFile(path + "Windows XP Battery Low.wav", path + "Windows Battery Low.wav");
                            break;

                        case kSound.Completed:
                            soundFileName = GetSoundFile(path + "Windows XP Ding.wav", path + "Windows Ding.wav");
                            break;

                        case kSound.Completed2:
                            soundFileName = GetSoundFile(path + "Windows XP Background.wav", path + "Windows Feed Discovered.wav");
                            break;

                        // Success has no fallback, so it returns false when its single file is
                        // missing. Discovered below follows the same rule.
                        case kSound.Success:
                            soundFileName = path + "Windows XP Default.wav";
                            if (!File.Exists(soundFileName))
                                return false;
                            break;

                        case kSound.Infobulle:
                            soundFileName = GetSoundFile(path + "Windows XP Notify.wav", path + "Windows Notify.wav");
                            break;

                        case kSound.PrintFinished:
                            soundFileName = GetSoundFile(path + "Windows XP Print complete.wav", path + "Windows Print complete.wav");
                            break;
                        case kSound.Discovered:
                            soundFileName = path + "Windows XP Background.wav";
                            if (!File.Exists(soundFileName))
                                return false;
                            break;
                    }
                    // soundFileName is null for codes with no case and for files that were not
                    // found, and both of these end with false.
                    if (path != null && soundFileName != null)
                    {
                        SoundPlayer player = new SoundPlayer(soundFileName);
                        // PlaySync blocks until the clip finishes. Play returns at once and lets
                        // the clip play in the background.
                        if (async)
                            player.Play();
                        else
                            player.PlaySync();
                        player.Dispose();
                        // Any exception, such as an unreadable wave file or a missing audio
                        // device, skips this line and leaves false.
                        rslt = true;
                    }
                }
                catch { }
            }
            return rslt;
        }
        //
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private static string GetSoundFile(string xpSoundFile, string winSoundFile)
        {
            // The first name is preferred, so on systems that have both files the first one is
            // played.
            if (File.Exists(xpSoundFile))
                return xpSoundFile;
            if (File.Exists(winSoundFile))
                return winSoundFile;
            return null;
        }
        //
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public static Bitmap MakeGrayscale(Bitmap original, float alpha = 0.5F)
        {
            //create a blank bitmap the same size as original
            Bitmap newBitmap = new Bitmap(original.Width, original.Height);

            //get a graphics object from the new image
            Graphics g = Graphics.FromImage(newBitmap);

            //create the grayscale ColorMatrix
            ColorMatrix colorMatrix = new ColorMatrix(
            new float[][]
            {
                new float[] {.3f, .3f, .3f, 0, 0},
                new float[] {.59f, .59f, .59f, 0, 0},
                new float[] {.11f, .11f, .11f, 0, 0},
                new float[] {0, 0, 0, 0.5f, 0},
                new float[] {0, 0, 0, 0, 1}
            });


            //create some image attributes
            ImageAttributes attributes = new ImageAttributes();

            //set the color matrix attribute
            attributes.SetColorMatrix(colorMatrix);

            //draw the original image on the new image using the grayscale color matrix
            g.DrawImage(original, new Rectangle(0, 0, original.Width, original.Height),
                        0, 0, original.Width, original.Height, GraphicsUnit.Pixel, attributes);
            
            //dispose the Graphics object
            g.Dispose();
            // The caller owns the returned bitmap and must dispose it. The matrix mixes 0.3 R +
            // 0.59 G + 0.11 B into every channel and scales alpha by 0.5. Example: an opaque red
            // pixel (255, 0, 0, 255) becomes about (77, 77, 77, 128).
            return newBitmap;
        }
        //
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public static string SelectImageFile(IntPtr ownerWindowHandle)
        {
            // Returns null unless the user confirms a file.
            string filename = null;
            using (CommonOpenFileDialog dialog = new CommonOpenFileDialog())
            {
                // The title and filter labels come from GetString's Info table, so a missing key
                // shows as "??? " plus the key.
                dialog.Title = GetString("selectImage");
                dialog.Multiselect = false;
                dialog.Filters.Add(new CommonFileDialogFilter(GetString("PNGFiles"),"*.png"));
                dialog.Filters.Add(new CommonFileDialogFilter(GetString("JPGFiles"), "*.jp?g"));
                dialog.Filters.Add(new CommonFileDialogFilter(GetString("GIFFiles"), "*.gif"));
                dialog.Filters.Add(new CommonFileDialogFilter(GetString("TIFFiles"), "*.tif"));
                // Passing the owner handle makes the dialog modal to that window.
                if (dialog.ShowDialog(ownerWindowHandle) == CommonFileDialogResult.Ok)
                    filename = dialog.FileName;
            }
            return filename;
        }
        //
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public static ImageCodecInfo GetImageEncoderInfo(ImageFormat format)
        {
            // Matches encoders by FormatID against the format's Guid, e.g. ImageFormat.Png finds
            // the PNG encoder. Returns null when no encoder matches. The result is what Image.Save
            // expects together with encoder parameters.
            foreach (ImageCodecInfo codec in ImageCodecInfo.GetImageEncoders())
            {
                if (codec.FormatID == format.Guid)
                    return codec;
            }
            return null;
        }
        //
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public static bool IsPointInControl(Point p, System.Windows.Forms.Control c)
        {
            // p is in screen coordinates. It is converted to client coordinates, so borders and
            // caption count as outside the control.
            Point localPoint = c.PointToClient(p);
            return c.ClientRectangle.Contains(localPoint);
        }
        //
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public static Point LocationInControl(Control container, Control children)
        {
            // Sums each Location while walking up the parent chain until container is reached.
            // Example: a child at (5,5) inside a panel at (10,20) inside container gives (15,25).
            // If container is not an ancestor, the walk runs to the top-level control and adds its
            // Location too.
            int x = children.Location.X;
            int y = children.Location.Y;
            Control parent = children.Parent;
            while (parent != container && parent != null)
            {
                x += parent.Location.X;
                y += parent.Location.Y;
                parent = parent.Parent;
            }
            return new Point(x, y);
        }
        //
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public static Screen GetScreen(Point location)
        {
            // Returns the first screen whose bounds contain the point, or null when the point
            // falls outside all of them, such as in a gap between monitors.
            foreach (Screen screen in Screen.AllScreens)
            {
                if (screen.Bounds.Contains(location))
                    return screen;
            }
            return null;
        }
        //
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public static Bitmap GetFormBitmap(Form aForm)
        {
            try
            {
                // Copies the pixels currently on screen over the client area, so any window
                // covering the form is captured as well. The caller owns the bitmap.
                Bitmap bitmap = new Bitmap(aForm.ClientSize.Width, aForm.ClientSize.Height);
                Graphics graphics = Graphics.FromImage(bitmap);
                Point destPoint = new Point(0, 0);
                // The client origin (0,0) is converted to screen coordinates, because
                // CopyFromScreen reads screen pixels.
                Point sourcePoint = aForm.PointToScreen(destPoint);
                graphics.CopyFromScreen(sourcePoint, destPoint, aForm.ClientSize, CopyPixelOperation.SourceCopy);
                graphics.Dispose();
                return bitmap;
            }
            catch
            {
            }
            // Null on failure, e.g. a minimized form with a zero-size client area makes the Bitmap
            // constructor throw.
            return null;
        }
        //
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public static Bitmap GetFormBitmap(Form aForm, int left, int top, int width, int height)
        {
            try
            {
                // left and top are client coordinates of the form, and width and height are in
                // pixels. Null is returned on failure.
                Bitmap bitmap = new Bitmap(width, height);
                Graphics graphics = Graphics.FromImage(bitmap);
                Point p = aForm.PointToScreen(new Point(left, top));
                graphics.CopyFromScreen(p.X, p.Y, 0, 0, new Size(width, height), CopyPixelOperation.SourceCopy);
                graphics.Dispose();
                return bitmap;
            }
            catch
            {
            }
            return null;
        }
        //
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public static Bitmap GetScreenBitmap(System.Drawing.Rectangle zone)
        {
            // A ratio of 1 returns the capture at full size.
            return GetScreenBitmap(zone, 1.0f);
        }
        //
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public static Bitmap GetScreenBitmap(System.Drawing.Rectangle zone, float sizeRatio)
        {
            // zone is in virtual-screen coordinates, so on multi-monitor setups it can start at
            // negative values.
            Bitmap bitmap = new Bitmap(zone.Width, zone.Height);
            Graphics graphics = Graphics.FromImage(bitmap);
            graphics.CopyFromScreen(zone.Left, zone.Top, 0, 0, zone.Size, CopyPixelOperation.SourceCopy);
            graphics.Dispose();
            // Only an exact ratio of 1 skips scaling. Otherwise a resized copy replaces the
            // capture. Example: 1920×1080 at 0.5 gives 960×540, and 1366 × 0.3 = 409.8 is
            // truncated to 409. A ratio that gives a zero size makes the Bitmap constructor throw.
            if (sizeRatio == 1.0f)
                return bitmap;
            Bitmap ratioBitmap = new Bitmap(bitmap, new Size((int)(zone.Width * sizeRatio), (int)(zone.Height * sizeRatio)));
            bitmap.Dispose();
            return ratioBitmap;
        }
        //
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public static Bitmap GetScreenBitmap(float sizeRatio)
        {
            // A Graphics for window handle zero gives the desktop's visible bounds. Their size is
            // copied starting at screen origin (0,0).
            System.Drawing.Graphics g = System.Drawing.Graphics.FromHwnd(IntPtr.Zero);
            int width = (int)g.VisibleClipBounds.Width;
            int height = (int)g.VisibleClipBounds.Height;
            Bitmap bitmap = new Bitmap(width, height);
            Graphics graphics = Graphics.FromImage(bitmap);
            graphics.CopyFromScreen(0, 0, 0, 0, new Size(width, height), CopyPixelOperation.SourceCopy);
            graphics.Dispose();
            g.Dispose();
            if (sizeRatio == 1.0f)
                return bitmap;
            Bitmap ratioBitmap = new Bitmap(bitmap, new Size((int)(width * sizeRatio), (int)(height * sizeRatio)));
            bitmap.Dispose();
            return ratioBitmap;
        }
        //
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public static Bitmap GetWoleDesktopAsBitmap(float sizeRatio)
        {
            // With a single screen, the capture uses the desktop bounds. Otherwise all screen
            // bounds are unioned, e.g. 1920×1080 at (0,0) plus 1280×1024 at (1920,0) gives
            // (0,0,3200,1080).
            if (Screen.AllScreens.Length == 1)
                return GetScreenBitmap(sizeRatio);
            Rectangle bounds = Rectangle.Empty;
            foreach (Screen screen in Screen.AllScreens)
            {
                bounds = Rectangle.Union(bounds, screen.Bounds);
            }
            return GetScreenBitmap(bounds, sizeRatio);
        }
        //
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public static bool IsVScrollBarVisible(Control control)
        {
            // Looks only at direct children whose type is exactly VScrollBar, not subclasses, and
            // reports the first one's Visible. Scroll bars shown by AutoScroll are not child
            // controls, so they are not seen here.
            foreach (Control ctrl in control.Controls)
            {
                if (ctrl.GetType().Equals(typeof(VScrollBar)))
                    return ctrl.Visible;
            }
            return false;
        }
        //
        delegate void SetToolStripButtonImageDelegate(Form form, ToolStripButton toolStripButton, Image image, bool enable);

        /// <summary>
        /// On a worker thread, the call is marshalled to the form's UI thread with Invoke, which
        /// blocks until the image and Enabled state are applied. On the UI thread they are set
        /// directly.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public static void SetToolStripButtonImage(Form form, ToolStripButton toolStripButton, Image image, bool enable)
        {
            if (form.InvokeRequired)
            {
                // The delegate points back to this method, so the invoked call re-enters it on the
                // UI thread, where InvokeRequired is false.
                SetToolStripButtonImageDelegate del = SetToolStripButtonImage;
                form.Invoke(del, new object[] { form, toolStripButton, image, enable });
            }
            else
            {
                toolStripButton.Image = image;
                toolStripButton.Enabled = enable;
            }
        }
        //
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public static Control FindFocused(Control control)
        {
            // Descends only into branches whose ContainsFocus is true and returns the control
            // whose Focused is true. Children are tried from the last index to the first, stopping
            // at the first hit. Null is returned for a null control or a tree without focus.
            // Example: form, then panel, then a focused text box returns the text box.
            Control focused = null;
            if (control != null)
            {
                if (control.ContainsFocus)
                {
                    if (control.Focused)
                        focused = control;
                    else
                    {
                        int count = control.Controls.Count - 1;
                        while (count >= 0 && (focused = FindFocused(control.Controls[count])) == null)
                        {
                            count--;
                        }
                    }
                }
            }
            return focused;
        }
        //
        static ResourceManager mRmUtilities = null;
        /// <summary>
        /// mRmUtilities serves the Error, Warning and Info categories and every ShowMessage and
        /// ShowError text. mRmPvgUtils serves only the PVG category.
        /// </summary>
        static ResourceManager mRmPvgUtils = null;
        //
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        static Utilities()
        {
            // Runs once, before any static member is first used. ResourceManager loads lazily, so
            // a missing resource set only shows when a string is first requested, as
            // MissingManifestResourceException.
            mRmUtilities = new ResourceManager("Ralralin.UtilsStrings", System.Reflection.Assembly.GetExecutingAssembly());
            mRmPvgUtils = new ResourceManager("Ralralin.PvgUtilsStrings", System.Reflection.Assembly.GetExecutingAssembly());
        }
        //
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public static string GetString(CategoryMess category, string stringCode)
        {
            // Error, Warning and Info read the same table. Only PVG reads the second one. An
            // exception from ResourceManager.GetString is not caught here.
            string str = null;
            switch (category)
            {
                case CategoryMess.Error:
                    if (mRmUtilities != null)
                        str = mRmUtilities.GetString(stringCode);
                    break;
                case CategoryMess.Warning:
                    if (mRmUtilities != null)
                        str = mRmUtilities.GetString(stringCode);
                    break;
                case CategoryMess.Info:
                    if (mRmUtilities != null)
                        str = mRmUtilities.GetString(stringCode);
                    break;
                case CategoryMess.PVG:
                    if (mRmPvgUtils != null)
                        str = mRmPvgUtils.GetString(stringCode);
                    break;
                default:
                    // An unknown category returns this fixed text instead of a lookup.
                    str ="GetString ??? ";
                    break;
            }
            // A missing key comes back as "??? " plus the key, e.g. "??? selectImage", so missing
            // translations stay visible instead of blank.
            if (str == null)
                return "??? "+stringCode;
            return str;
        }
        //
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public static string GetString(string stringCode)
        {
            // Reads the Info category, which shares its table with Error and Warning.
            return GetString(CategoryMess.Info, stringCode);
        }
        //
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public static string GetErrorMessage(string stringCode)
        {
            return GetString(CategoryMess.Error, stringCode);
        }
        //
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public static string GetWinErrorMessage(int hResult)
        {
            // Reserves 512 UTF-16 characters (1024 bytes). The same count is passed to
            // AMGetErrorTextW as the buffer length.
            IntPtr ptr = Marshal.AllocHGlobal(512 * sizeof(char));
            // quartz.dll writes the text for hResult into the buffer. Its return value is not
            // checked.
            AMGetErrorTextW(hResult, ptr, 512);
            // Copies characters up to the first null into a managed string, so the buffer can be
            // freed straight after.
            string errText = Marshal.PtrToStringUni(ptr);
            Marshal.FreeHGlobal(ptr);

            return errText;
        }
        //
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public static DialogResult ShowWinError(Form owner, int hResult, MessageBoxButtons buttons, MessageBoxIcon icon)
        {
            try
            {
                // The title comes from the "error" resource. Any failure, including a missing
                // quartz.dll, returns Cancel and shows no box.
                string titre = GetString("error");
                //
                string messWin = GetWinErrorMessage(hResult);
                //
                return MessageBox.Show(owner, messWin, titre, buttons, icon);
            }
            catch { }
            return DialogResult.Cancel;
        }
        //
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public static DialogResult ShowMessage(string titleCode, string messCode, MessageBoxButtons buttons, MessageBoxIcon icon)
        {
            // Both codes are keys in the utilities table. A null or missing title key falls back
            // to "error", and a null or missing message key falls back to "unknownError". Without
            // an owner, the box is not tied to any window.
            try
            {
                string title;
                if (titleCode == null || (title = mRmUtilities.GetString(titleCode)) == null)
                    title = mRmUtilities.GetString("error");

                string errText;
                if (messCode == null || (errText = mRmUtilities.GetString(messCode)) == null)
                    errText = mRmUtilities.GetString("unknownError");

                return MessageBox.Show(errText, title, buttons, icon);
            }
            catch { }
            // Also returned when a resource lookup or MessageBox throws, so the caller cannot tell
            // this from the user pressing Cancel.
            return DialogResult.Cancel;
        }
        //
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public static DialogResult ShowMessage(Form owner, string titleCode, string messCode, MessageBoxButtons buttons, MessageBoxIcon icon)
        {
            // Same lookups and fallbacks as the ownerless overload, but the box is modal to owner.
            try
            {
                string title;
                if (titleCode == null || (title = mRmUtilities.GetString(titleCode)) == null)
                    title = mRmUtilities.GetString("error");

                string errText;
                if (messCode == null || (errText = mRmUtilities.GetString(messCode)) == null)
                    errText = mRmUtilities.GetString("unknownError");

                return MessageBox.Show(owner, errText, title, buttons, icon);
            }
            catch { }
            return DialogResult.Cancel;
        }
        //
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public static DialogResult ShowMessage(Form owner, string titleCode, string messCode, string param, MessageBoxButtons buttons, MessageBoxIcon icon)
        {
            try
            {
                string title;
                if (titleCode == null || (title = mRmUtilities.GetString(titleCode)) == null)
                    title = mRmUtilities.GetString("error");

                string errText;
                if (messCode == null || (errText = mRmUtilities.GetString(messCode)) == null)
                    errText = mRmUtilities.GetString("unknownError");

                // param is appended directly to the resolved text with no separator, e.g. a text
                // ending in ": " plus "a.txt".
                return MessageBox.Show(owner, errText + param, title, buttons, icon);
            }
            catch { }
            return DialogResult.Cancel;
        }
        //
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public static DialogResult ShowMessage(Form owner, string titleCode, string messCode, string[] parameters, MessageBoxButtons buttons, MessageBoxIcon icon)
        {
            // The resolved text is a composite format filled from parameters.
            try
            {
                string title;
                if (titleCode == null || (title = mRmUtilities.GetString(titleCode)) == null)
                    title = mRmUtilities.GetString("error");

                string errText;
                if (messCode == null || (errText = mRmUtilities.GetString(messCode)) == null)
                    errText = mRmUtilities.GetString("unknownError");
                else
                    errText = String.Format(errText, parameters);

                return MessageBox.Show(owner, errText, title, buttons, icon);
            }
            catch { }
            return DialogResult.Cancel;
        }
        //
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public static DialogResult ShowError(string message, MessageBoxButtons buttons, MessageBoxIcon icon)
        {
            // Picks the title from the icon. MessageBoxIcon aliases share values, so Hand also
            // covers Error and Stop, Asterisk covers Information, and Exclamation covers Warning.
            // message is shown verbatim, not looked up, and nothing here is inside a try.
            string title;
            switch (icon)
            {
                case MessageBoxIcon.Hand:
                    title = mRmUtilities.GetString("error");
                    break;
                case MessageBoxIcon.Asterisk:
                    title = mRmUtilities.GetString("information");
                    break;
                case MessageBoxIcon.Exclamation:
                    title = mRmUtilities.GetString("warning");
                    break;
                case MessageBoxIcon.Question:
                    title = mRmUtilities.GetString("question");
                    break;
                default:
                    title = mRmUtilities.GetString("error");
                    break;
            }
            return MessageBox.Show(message, title, buttons, icon);
        }
        //
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public static string GetCurrSmtpServerName(string emailAddress)
        {
            // Searches HKEY_CURRENT_USER (held in the variable hklm) under the first mail-accounts
            // key that exists. It looks for an account whose "SMTP User Name" equals emailAddress
            // with a case-sensitive comparison, and returns that account's "SMTP Server" value, or
            // null.
            string server = null;
            RegistryKey hklm;
            RegistryKey hWM;
            RegistryKey key;
            string[] subKeys;
            string _email;
            int i;
            bool found = false;

            hklm = Registry.CurrentUser;
            if (hklm != null)
            {
                hWM = hklm.OpenSubKey(@"Software\Microsoft\Windows Mail\Accounts");
                if (hWM == null)
                {
                    hWM = hklm.OpenSubKey(@"Software\Microsoft\Windows Live Mail");
                }
                if (hWM != null)
                {
                    i = hWM.SubKeyCount;
                    subKeys = hWM.GetSubKeyNames();
                    // The loop ends at the first match that also has a server value. A match
                    // without a server keeps the search going.
                    for (i = 0; i < subKeys.Length && !found; i++)
                    {
                        key = hWM.OpenSubKey(subKeys[i]); 
                        if (key != null)
                        {
                            _email = key.GetValue("SMTP User Name") as string;
                            if (_email != null && _email.Equals(emailAddress))
                            {
                                server = key.GetValue("SMTP Server") as string;
                                if (server != null)
                                    found = true;
                            }
                        }
                    }
                }
            }
            return server;
        }
        //
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public static RegistryKey GetRegistryKey()
        {
            // Opens HKLM\SOFTWARE read-only. The caller owns the key and should close it.
            return Registry.LocalMachine.OpenSubKey("SOFTWARE");
        }
        //
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public static string GetSoftwareKey()
        {
            RegistryKey key;
            // The subkey uses Application.ProductName, not GetProductName, e.g.
            // "SOFTWARE\<ProductName>".
            string subkey = @"SOFTWARE\";
            subkey += Application.ProductName;

            // HKCU is tried first. If that key exists, its value is returned even when it is null,
            // and HKLM is not consulted.
            key = Registry.CurrentUser.OpenSubKey(subkey, false);
            if (key != null)
                return key.GetValue("SoftwareKey") as string;
            key = Registry.LocalMachine.OpenSubKey(subkey, false);
            if (key != null)
                return key.GetValue("SoftwareKey") as string;
            // Null when the product key exists in neither hive.
            return null;
        }
        //
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public static bool PutSoftwareKey(string softwareKey)
        {
            // Writes only under HKCU, so it needs no machine-wide rights.
            RegistryKey key, userKey;
            string subkey = @"SOFTWARE\";
            subkey += Application.ProductName;
            //
            key = Registry.CurrentUser;
            //
            userKey = key.OpenSubKey(subkey, true);
            if (userKey == null)
            {
                try
                {
                    // A key that cannot be created returns false.
                    userKey = key.CreateSubKey(subkey);
                }
                catch
                {
                    return false;
                }
            }


            if (userKey != null)
            {
                // SetValue is outside any try, so its exceptions, such as ArgumentNullException
                // for a null softwareKey, reach the caller.
                userKey.SetValue("SoftwareKey", softwareKey);
                return true;
            }
            return false;
        }
        //
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public static bool IsWindows10()
        {
            try
            {
                // Reads the ProductName registry value. A missing key or value throws and is
                // caught as false.
                RegistryKey local_key = Registry.LocalMachine.OpenSubKey(@"SOFTWARE\Microsoft\Windows NT\CurrentVersion");
                string productname = (string)local_key.GetValue("ProductName");
                local_key.Close();
                // Compares the prefix without regard to case, so any "Windows 10 …" edition
                // counts.
                return productname.StartsWith("Windows 10", StringComparison.OrdinalIgnoreCase);
            }
            catch { }
            return false;
        }

        public static Version OsVersion
        {
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            get
            {
                RegistryKey rk = null;
                // -1 marks a component that was not read. Reading stops at the first exception, so
                // the version is built from whatever was read before it.
                int major = -1, minor = -1, build = -1, revision = -1;
                Version osVersion = null;
                try
                {
                    rk = Registry.LocalMachine.OpenSubKey(@"SOFTWARE\Microsoft\Windows NT\CurrentVersion");

                    // Splits the "major.minor" string, e.g. "6.3" gives major 6 and minor 3.
                    string[] version = ((string)rk.GetValue("CurrentVersion")).Split('.');
                    major = int.Parse(version[0]);
                    minor = int.Parse(version[1]);
                    build = int.Parse((string)rk.GetValue("CurrentBuild"));
                    // UBR is a DWORD, unboxed to int. When it is missing, GetValue returns null,
                    // the cast throws, and revision stays -1, giving a three-part version.
                    revision = (int)rk.GetValue("UBR");
                }
                catch { }
                finally
                {
                    // The finally block builds the result even after an exception. Example: 6, 3,
                    // 19045 and 3570 give 6.3.19045.3570.
                    if (rk != null)
                        rk.Close();
                    if (major >= 0 && minor >= 0)
                    {
                        if (build >= 0)
                        {
                            if (revision >= 0)
                                osVersion = new Version(major, minor, build, revision);
                            else
                                osVersion = new Version(major, minor, build);
                        }
                        else
                            osVersion = new Version(major, minor);
                    }
                }
                // Null when major or minor could not be read.
                return osVersion;
            }
        }

        public static int OsRelease
        {
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            get
            {
                // Parses the ReleaseId string, e.g. "2009" gives 2009. A missing key or value, or
                // text that is not numeric, yields 0.
                try
                {
                    RegistryKey rk;

                    rk = Registry.LocalMachine.OpenSubKey(@"SOFTWARE\Microsoft\Windows NT\CurrentVersion");
                    int releaseId = int.Parse((string)rk.GetValue("ReleaseId"));
                    rk.Close();
                    return releaseId;
                }
                catch { }
                return 0;
            }
        }
        //
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public static string GetCompanyName()
        {
            try
            {
                // Reads from the entry assembly, the launched executable, unlike the product
                // methods below, which read the executing assembly. No attribute (index out of
                // range) or no entry assembly yields "".
                object[] attributes = Assembly.GetEntryAssembly().GetCustomAttributes(typeof(AssemblyCompanyAttribute), true);
                return ((AssemblyCompanyAttribute)attributes[0]).Company;
            }
            catch
            {
                return "";
            }
        }
        //
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public static string GetCopyright()
        {
            try
            {
                object[] attributes = Assembly.GetEntryAssembly().GetCustomAttributes(typeof(AssemblyCopyrightAttribute), true);
                return ((AssemblyCopyrightAttribute)attributes[0]).Copyright;
            }
            catch
            {
                return "";
            }
        }
        //
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public static string GetTrademark()
        {
            try
            {
                // Same pattern for the trademark. ProductNameVersionCpu uses it as its leading
                // text.
                object[] attributes = Assembly.GetEntryAssembly().GetCustomAttributes(typeof(AssemblyTrademarkAttribute), true);
                return ((AssemblyTrademarkAttribute)attributes[0]).Trademark;
            }
            catch
            {
                return "";
            }
        }
        //
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public static string GetDefaultAlias()
        {
            try
            {
                // Same pattern for the default alias.
                object[] attributes = Assembly.GetEntryAssembly().GetCustomAttributes(typeof(AssemblyDefaultAliasAttribute), true);
                return ((AssemblyDefaultAliasAttribute)attributes[0]).DefaultAlias;
            }
            catch
            {
                return "";
            }
        }

        //
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public static string GetConfiguration()
        {
            try
            {
                // Same pattern for the build configuration text.
                object[] attributes = Assembly.GetEntryAssembly().GetCustomAttributes(typeof(AssemblyConfigurationAttribute), true);
                return ((AssemblyConfigurationAttribute)attributes[0]).Configuration;
            }
            catch
            {
                return "";
            }
        }
        //
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public static string GetProductName()
        {
            try
            {
                // The simple name of the assembly containing this code. It is the same name the
                // logger file and the temporary folder use.
                return System.Reflection.Assembly.GetExecutingAssembly().GetName().Name;
            }
            catch
            {
                return "";
            }
        }
        //
        public static Version ProductVersion
        {
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            get
            {
                try
                {
                    // Null when the name cannot be read.
                    return System.Reflection.Assembly.GetExecutingAssembly().GetName().Version;
                }
                catch
                {
                }
                return null;
            }
        }

        //
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public static string GetProductVersion()
        {
            try
            {
                return System.Reflection.Assembly.GetExecutingAssembly().GetName().Version.ToString();
            }
            catch
            {
                return "";
            }
        }
        //
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public static string GetProductMainVersion()
        {
            try
            {
                System.Reflection.AssemblyName name = System.Reflection.Assembly.GetExecutingAssembly().GetName();
                return name.Version.Major.ToString() + "." + name.Version.Minor.ToString() + "." + name.Version.Build.ToString();
            }
            catch
            {
                return "";
            }
        }
        //
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public static int GetProductMajorVersion()
        {
            try
            {
                System.Reflection.AssemblyName name = System.Reflection.Assembly.GetExecutingAssembly().GetName();
                // 0 on failure.
                return name.Version.Major;
            }
            catch
            {
                return 0;
            }
        }
        //
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public static string GetProductNameAndVersion()
        {
            try
            {
                System.Reflection.AssemblyName name = System.Reflection.Assembly.GetExecutingAssembly().GetName();
                return name.Name + " Ver " + name.Version.ToString();
            }
            catch
            {
                return "";
            }
        }
        //
        public static string ProductNameVersionCpu
        {
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            get { return GetTrademark() + " version " + GetProductVersion() + " cpu="; }
        }

        //
        // Sert à mettre à jour l'aspect d'une fenêtre en fonction de la Culture courante
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public static void UpdateFormToCulture(System.Windows.Forms.Form form)
        {
            // Any exception ends the pass at that point, leaving the form partly updated.
            try
            {
                // Owned forms are relocalized first, recursively.
                for (int i = 0; i < form.OwnedForms.Length; i++)
                {
                    UpdateFormToCulture(form.OwnedForms[i]);
                }
                // Reads the resources named after the form's type, which the designer produces for
                // localizable forms. Lookups resolve against the current UI culture.
                ResourceManager resources = new ResourceManager(form.GetType());
                //
                form.Text = resources.GetString("$this.Text");
                ToolTip toolTip1 = null;
                // Only fields visible on the form's runtime type are found. Private fields
                // declared in a base form are not returned.
                System.Reflection.FieldInfo[] fieldInfos = form.GetType().GetFields(System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.NonPublic);
                // The first ToolTip field found serves every control below.
                for (int i = 0; i < fieldInfos.Length && toolTip1 == null; i++)
                {
                    if (fieldInfos[i].FieldType == typeof(ToolTip))
                    {
                        toolTip1 = fieldInfos[i].GetValue(form) as ToolTip;
                    }
                }
                // Types must match exactly, so subclasses of these controls are skipped. Keys are
                // the field name plus ".Text" or ".ToolTipText", e.g. "buttonOk.Text". A missing
                // key yields null, which blanks that text.
                for(int i=0; i<fieldInfos.Length; i++)
                {
                    System.Reflection.FieldInfo fieldInfo = fieldInfos[i];
                    if (fieldInfo.FieldType == typeof(ToolStripMenuItem))
                    {
                        ToolStripMenuItem item = (ToolStripMenuItem)fieldInfo.GetValue(form);
                        // Menu items, context menus and MenuItem skip null fields. The other types
                        // are used without a null check, so a null field throws and the outer
                        // catch stops the pass.
                        if (item == null)
                            continue;
                        item.Text = resources.GetString(fieldInfo.Name + ".Text");
                        item.ToolTipText = resources.GetString(fieldInfo.Name + ".ToolTipText");
                    }
                    else if (fieldInfo.FieldType == typeof(ToolStripButton))
                    {
                        ToolStripButton item = (ToolStripButton)fieldInfo.GetValue(form);
                        item.Text = resources.GetString(fieldInfo.Name + ".Text");
                        item.ToolTipText = resources.GetString(fieldInfo.Name + ".ToolTipText");
                    }
                    else if (fieldInfo.FieldType == typeof(ContextMenuStrip))
                    {
                        ContextMenuStrip item = (ContextMenuStrip)fieldInfo.GetValue(form);
                        if (item == null)
                            continue;
                        item.Text = resources.GetString(fieldInfo.Name + ".Text");
                    }
                    else if (fieldInfo.FieldType == typeof(StatusStrip))
                    {
                        StatusStrip statusStrip = (StatusStrip)fieldInfo.GetValue(form);
                        statusStrip.Text = resources.GetString(fieldInfo.Name + ".Text");
                    }
                    else if (fieldInfo.FieldType == typeof(Button))
                    {
                        Button item = (Button)fieldInfo.GetValue(form);
                        item.Text = resources.GetString(fieldInfo.Name + ".Text");
                    }
                    else if (fieldInfo.FieldType == typeof(Label))
                    {
                        Label item = (Label)fieldInfo.GetValue(form);
                        item.Text = resources.GetString(fieldInfo.Name + ".Text");
                    }
                    else if (fieldInfo.FieldType == typeof(GroupBox))
                    {
                        GroupBox item = (GroupBox)fieldInfo.GetValue(form);
                        item.Text = resources.GetString(fieldInfo.Name + ".Text");
                    }
                    else if (fieldInfo.FieldType == typeof(CheckBox))
                    {
                        CheckBox item = (CheckBox)fieldInfo.GetValue(form);
                        item.Text = resources.GetString(fieldInfo.Name + ".Text");
                    }
                    else if (fieldInfo.FieldType == typeof(RadioButton))
                    {
                        RadioButton item = (RadioButton)fieldInfo.GetValue(form);
                        item.Text = resources.GetString(fieldInfo.Name + ".Text");
                    }
                    else if (fieldInfo.FieldType == typeof(TabPage))
                    {
                        TabPage item = (TabPage)fieldInfo.GetValue(form);
                        item.Text = resources.GetString(fieldInfo.Name + ".Text");
                        item.ToolTipText = resources.GetString(fieldInfo.Name + ".ToolTipText");
                    }
#pragma warning disable 618
                    else if (fieldInfo.FieldType == typeof(ToolBarButton))
                    {
                        // For ToolBarButton, only the tooltip text is refreshed.
                        ToolBarButton item = (ToolBarButton)fieldInfo.GetValue(form);
                        item.ToolTipText = resources.GetString(fieldInfo.Name + ".ToolTipText");
                    }
                    else if (fieldInfo.FieldType == typeof(MenuItem))
                    {
                        MenuItem item = (MenuItem)fieldInfo.GetValue(form);
                        if (item == null)
                            continue;
                        item.Text = resources.GetString(fieldInfo.Name + ".Text");
                    }
#pragma warning restore 618
                    // For every field holding a Control, the form's tooltip is set from the
                    // ".ToolTip" key. The inner try keeps a failure here from ending the loop.
                    try
                    {
                        if (toolTip1 != null)
                        {
                            Control ctrl = fieldInfo.GetValue(form) as Control;
                            if (ctrl != null)
                                toolTip1.SetToolTip(ctrl, resources.GetString(fieldInfo.Name + ".ToolTip"));
                        }
                    }
                    catch { }
                }
            }
            catch { }
        }
    }
}
