/*
 * Maps Bayer conversion names to integer codes; each RGB name reuses a BGR code, so BG2RGB equals
 * RG2BGR at 48.
 */
namespace PelneVex
{
    #region Using Directives

    using System;
    using System.Drawing.Imaging;

    #endregion

    #region Enum Definitions

    public enum CV_Bayer
    {
        BG2BGR = 46,
        GB2BGR = 47,
        RG2BGR = 48,
        GR2BGR = 49,

        BG2RGB = 48,
        GB2RGB = 49,
        RG2RGB = 46,
        GR2RGB = 47,
    }

    #endregion
}
