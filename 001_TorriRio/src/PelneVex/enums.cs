/*
 * Defines small enums for colour components, trigger sources and activations, and white-balance,
 * spot, gain and AOI position modes.
 */
namespace PelneVex
{
    public enum Component
    {
        RED = 0,
        GREEN = 1,
        BLUE = 2,
        MONO = 3,
    }

    /// <summary>
    /// Trigger Source being supported.
    /// </summary>
    public enum TriggerSources
    {
        /// <summary>
        /// Values after Software = 0 are implicit, so GPIn0Falling is 21; inserting a member shifts
        /// every later value.
        /// </summary>
        Software = 0,
        Line1,
        Line2,
        Line3,
        Line4,
        Line5,
        Line6,
        Line7,
        Line8,
        CC1,
        CC2,
        CC3,
        CC4,
        ShaftEncoderModuleOut,
        FrequencyConverter,
        Timer1Start,
        Timer1End,
        Counter1Start,
        Counter1End,
        UserOutput1,
        UserOutput2,
        GPIn0Falling,
    }

    public enum TriggerActivations
    {
        /// <summary>
        /// Stored as an int in both settings file forms through CameraSettingsList.EdgeMode, so
        /// changing these numbers changes how saved files are read back.
        /// </summary>
        RisingEdge = 0,
        FallingEdge,
        AnyEdge,
        LevelHigh,
        LevelLow,
    }

    public enum WhiteBalanceModes
    {
        Off = 0,
        Once = 1,
        Continous = 2,
    }

    public enum SpotModes
    {
        Off = 0,
        _1over2 = 1,
        _1over4 = 2,
        _1over8 = 3,
        _1over16 = 4,
    }

    public enum GainAutoModes
    {
        Off = 0,       
        Once = 1,       
        Continous = 2,
    }

    public enum AOI_Positions
    {
        TopLeft = 0,
        TopRight = 1,
        BottomLeft = 2,
        BottomRight = 3,
        Center = 4,
        Bottom = 5,
    }    

}
