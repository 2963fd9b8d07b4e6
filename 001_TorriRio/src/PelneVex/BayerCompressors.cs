namespace PelneVex
{
    /// <summary>
    /// Values are stored as plain ints in both the XML and binary settings through
    /// RTCompressorType, so existing numbers must not change.
    /// </summary>
    public enum BayerCompressors
    {
        none = -1,
        // Dortevia0 = BGR 3 components, all same size, Blue, Green, Red order
        // Dortevia1 = Dortevia0 + downsize color compoenent (typically RG, halve width & height
        // Dortevia2 = Dortevia0 + downsize RG & BG
        // B264 = yuv420 + downsize U,V
        Dortevia0 = 0, Dortevia1 = 1, Dortevia2 = 2, B264 = 3,
        Jpeg2000 = 4, LossLess = 5, RACL1 = 6, BAYERRG = 7,
    }
}
