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
    }
}
