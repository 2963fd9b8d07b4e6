using System.Runtime.CompilerServices;
using System.Windows.Forms;

namespace v6yElRkj2pYap79Eyr
{
    /// <summary>
    /// Program paths used by the help menu's windows.
    /// </summary>
    internal static class nHDF0dsQ2B8mIJ8Api
    {
        /// <summary>
        /// Folder of the executable: the registration window saves the key file there.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static string ucmAsrFK4O()
        {
            return Application.StartupPath;
        }

        /// <summary>
        /// The modules' settings file: the support mail attaches it with the preferences and the camera settings.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static string cA2A7gD5A6()
        {
            return Ralralin.Program.SettingsFileName;
        }
    }
}
