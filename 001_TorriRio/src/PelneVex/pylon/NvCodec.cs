/*
 * Defines codec, rate-control and preset choices for an encoder.
 */
namespace PelneVex
{
    #region Using Directives


    #endregion

    #region Enum Definitions    

    public enum NvCodec
    {
        H264,
        HEVC
    }

    public enum RateControlMode
    {
        CONSTQP = 0,
        VBR,
        CBR,
        /// <summary>
        /// The first three members count 0 to 2; from here on, the values are powers of two from 4
        /// to 32.
        /// </summary>
        VBR_MINQP = 0x4,        // deprecated
        _2_PASS_QUALITY = 0x8,
        _2_PASS_FRAMESIZE_CAP = 0x10, 
        _2_PASS_VBR = 0x20
    }

    public enum EncoderPreset
    {        
        Default = 0,
        HQ = 1,
        LowLatencyHP = 2,
        HP = 3,
        LowLatencyHQ = 4,
        Lossless = 5,       
    }
    #endregion
}
