/*
 * Carries to event handlers a bit mask naming which preference categories changed, and exposes one
 * boolean per known category, each testing its own bit of that mask.
 */
namespace Ralralin.Pref
{
    public class PreferencesChangedEventArgs : System.EventArgs
    {
        /// <summary>
        /// Holds the same mask as preferenceCategoriesChanged; the category properties read this
        /// copy.
        /// </summary>
        uint categories;
        readonly uint preferenceCategoriesChanged;
        public uint PreferenceCategoriesChanged { [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]get { return preferenceCategoriesChanged; } }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public PreferencesChangedEventArgs(uint preferenceCategoriesChanged)
        {
            this.categories = preferenceCategoriesChanged;
            this.preferenceCategoriesChanged = preferenceCategoriesChanged;
        }

        /// <summary>
        /// Each property tests a single bit: 1, 4, 8, 16, 32, 64, 512 or 2048. Bits 2, 128, 256 and
        /// 1024 have no property here but are still visible through PreferenceCategoriesChanged.
        /// For example, a mask of 36 (4 + 32) makes only CapturePrefChanged and MeasuresPrefChanged
        /// true, and a mask of 0 makes every property false.
        /// </summary>
        public bool GeneralitiesPrefChanged { [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]get { return (categories & 1u) != 0; } }
        public bool CapturePrefChanged { [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]get { return (categories & 4u) != 0; } }
        public bool PlayPrefChanged { [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]get { return (categories & 8u) != 0; } }
        public bool TimeEventsPrefChanged { [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]get { return (categories & 16u) != 0; } }
        public bool MeasuresPrefChanged { [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]get { return (categories & 32u) != 0; } }
        public bool PressuresPrefChanged { [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]get { return (categories & 64u) != 0; } }
        public bool GraphsPrefChanged { [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]get { return (categories & 512u) != 0; } }
        public bool B3DViewPrefChanged { [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]get { return (categories & 2048u) != 0; } }

    }
}
