/*
 * Defines CameraModels, which numbers camera models in blocks. unknown is 0, the first group runs
 * from 1 to 7, and the later groups start at 1001, 2001 and 3001, leaving room to add members
 * inside each block without touching the others.
 */
namespace PelneVex
{
    #region Using Directives

    using System.Windows.Forms;

    #endregion

    /// <summary>
    /// enum for camera models
    /// </summary>
    public enum CameraModels
    {
        unknown = 0,

        scA640_120gc = 1,
        piA640_210gc = 2,
        acA640_100gc = 3,        
        acA645_100gc = 4,
        acA2000_50gc = 5,
        acA640_120gc = 6,
        av = 7,

        /// <summary>
        /// This block runs without gaps from 1001 to 1029, including the ueye members at the end.
        /// </summary>
        ui122xle_c = 1001,
        ui124xle_c = 1002,
        ui522x_c = 1003,
        ui524x_c = 1004,
        ui525x_c = 1005,
        ui324x_c = 1006,
        ui325x_c = 1007,
        ui336x_c = 1008,
        ui337x_c = 1009,
        ui306x_c = 1010,
        ui314x_c = 1011,
        ui326x_c = 1012,

        ui3013xc = 1013,
        ui1050xs = 1014,

        ui359x_c = 1015,

        M114MU50 = 1016,
        M128MU50 = 1017,
        M132MU50 = 1018,
        M133MU50 = 1019,
        M135MU50 = 1020,
        M145MU50 = 1021,
        UI3370CP_M_GL = 1022,
        ueye_se_UI155x_C = 1023,
        ueye_se_UI155x_M = 1024,
        ueye_se_UI222x = 1025,
        ueye_usb_xs = 1026,
        ueye_usb_xc = 1027,
        ueye_usb_3_um = 1028,
        ueye_usb_3_ge = 1029,

        /// <summary>
        /// This block runs from 2001 to 2012.
        /// </summary>
        FL3_U3_60S4C_C = 2001,
        FL3_U3_88S2M_CS = 2002,
        FL3_U3_90S6M_C = 2003,
        Grasshopper3GS3U3_91S6C_C = 2004,
        Grasshopper3GS3U3_122S6C_C = 2005,
        Grasshopper3GS3U3_123S6M_C = 2006,
        Grasshopper3GS3U3_200S6C_C = 2007,
        Grasshopper3GS3U3_267S6M_C = 2008,
        Oryx10GigE_10GS51S5M_C = 2009,
        Oryx10GigE_23S6M_C = 2010,
        Oryx10GigE_25S5M_C = 2011,
        Oryx10GigE_65S6M_C = 2012,

        /// <summary>
        /// This block holds three members, 3001 to 3003.
        /// </summary>
        P15CMOSA = 3001,
        P25CMOSA = 3002,
        P25CMOSALLLSpecialOrder = 3003,
    }
}
