using System.Runtime.CompilerServices;

namespace IIYlonLXOSD1u6rvxXt
{
    /// <summary>
    /// Runtime initialisation called first by the support window's constructor: the project's
    /// runtime initializer (RuntimeSupport.RuntimeInitializer), which has nothing to prepare.
    /// </summary>
    internal static class Xmrc0PLVk3JE1Im8Evv
    {
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void AhPwgMmzX6pKn()
        {
            RuntimeSupport.RuntimeInitializer.Initialize();
        }
    }
}
