namespace DraleTix
{
    /// <summary>
    /// Each member is a single bit, so preferences combine with bitwise OR. Bits 0x1-0x8 cover
    /// decimation and aspect, 0x10-0x200 filtering, 0x400-0x8000 render target, and 0x10000 upward
    /// dynamic behaviour.
    /// </summary>
    public enum VMRMixerPrefs
    {
        NoDecimation = 0x00001, // Only rendered at native resolution.
        DecimateOutput = 0x00002, // Decimates before final blit.
        ARAdjustXorY = 0x00004, // Adjusts non-square pixels on x axis.
        NonSquareMixing = 0x00008, // Allow non-square pixel mixing.
        BiLinearFiltering = 0x00010, // Bilinear Image Filtering when scaling
        PointFiltering = 0x00020, // Point Filtering when scaling
        AnisotropicFiltering = 0x00040, // Not supported
        PyramidalQuadFiltering = 0x00080, // Not supported
        GaussianQuadFiltering = 0x00100, // Not supported
        FilteringReserved = 0x00200, // Not supported
        RenderTargetRGB = 0x00400, // Que. RGB images through RGB RT.
        RenderTargetYUV = 0x00800, // Que. YUV (240P) through YUV Planar RT.
        RenderTargetYUV420 = 0x01000, // Que. YUV420 planar RT.
        RenderTargetYUV422 = 0x02000, // Que. YUV422 planar RT.
        RenderTargetYUV444 = 0x04000, // Que. YUV444 planar RT.
        RenderTargetReserved = 0x08000, // Que. Undefined RT.
        DynamicSwitchToBOB = 0x10000, // Do bobbing when video changes heights.
        DynamicDecimateBy2 = 0x20000, // Dynamic Render Target resizer.
        DynamicReserved = 0x40000 // Not supported.
    }
}
