/*
 * Numbers the pixel formats. Explicit values run up to 20, then implicit consecutive values
 * follow, ending with RGB12V1Packed at 46.
 */
namespace PelneVex
{

    #region Pixel format

    ///<summary>
    /// Pixel format for the input image based GenICam support.
    ///</summary>
    public enum PixelFormatGenICam
    {
        Mono8 = 0,
        Mono8Signed,

        Mono10 = 2,
        Mono10Packed,

        Mono12 = 4,
        Mono12Packed,

        Mono16 = 6,
        Mono16Signed,

        BayerGR8 = 8,
        BayerRG8 = 9,
        BayerGB8 = 10,
        BayerBG8 = 11,

        BayerGR10 = 12,
        BayerRG10 = 13,
        BayerGB10 = 14,
        BayerBG10 = 15,

        BayerGR12 = 16,
        BayerRG12 = 17,
        BayerGB12 = 18,
        BayerBG12 = 19,

        /// <summary>
        /// From here on, values are implicit, so inserting a member renumbers everything after it.
        /// </summary>
        RGB8Packed = 20,
        BGR8Packed,
        RGBA8Packed,
        BGRA8Packed,

        RGB10Packed,
        BGR10Packed,

        RGB12Packed,
        BGR12Packed,

        RGB10V1Packed,

        RGB10V2Packed, 

        YUV411Packed,

        YUV422Packed,

        YUV444Packed,

        RGB8Planar,
        RGB10Planar,
        RGB12Planar,
        RGB16Planar,

        YUV422_YUYV_Packed,

        /// <summary>
        /// This packed Bayer group runs GB, GR, RG, BG at 38 to 41, unlike the GR, RG, GB, BG order
        /// of the groups above.
        /// </summary>
        BayerGB12Packed,

        BayerGR12Packed,
        BayerRG12Packed,
        BayerBG12Packed,

        BayerGR16,
        BayerRG16,
        BayerGB16,
        BayerBG16,

        RGB12V1Packed,
    }

    #endregion
}
