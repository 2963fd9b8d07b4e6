// Stands in for DirectShow: the media control commands DraleTix graphs accept in DoAction.
namespace DraleTix
{
    public static class dsConst
    {
        public const int MC_Stop = 0;
        public const int MC_Run = 1;
        public const int MC_Pause = 2;
        public const int MC_RunAndPause = 3;
        public const int MC_Preview = 4;
        public const int MC_StartSyncRecording = 5;
        public const int MC_StopRecording = 6;
    }
}
