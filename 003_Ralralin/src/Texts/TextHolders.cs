// The other names under which the code asks for texts. Their texts are in UtilsStrings.resx (Utilities.GetString),
// the program's table of text codes; the holders that the code hands to GetString or ShowMessage give codes.

namespace Ralralin.Pref
{
    /// <summary>Text codes of the video export window.</summary>
    public static class Strings
    {
        public const string NoCompress = "NoCompress";
        public const string SelectVideoOutputDirectory = "SelectVideoOutputDirectory";
        public const string VideoFiles = "VideoFiles";
        public const string Ready = "Ready";
        public const string InfoExportCanceled = "InfoExportCanceled";
        public const string InfoExportVideo = "InfoExportVideo";
        public const string InfoConvertingImages = "InfoConvertingImages";
        public const string ErrorConvertingImages = "ErrorConvertingImages";
        public const string InfoCompressingFile = "InfoCompressingFile";
        public const string ErrorCompressingFile = "ErrorCompressingFile";
        public const string ErrorCreateFilter = "ErrorCreateFilter";

        /// <summary>Shown as it is (Utilities.ShowError), so this one is the text.</summary>
        public static string ErrorBadFramerate => Utilities.GetString("ErrorBadFramerate");
    }

    /// <summary>Error message codes of the video export window.</summary>
    public static class Errors
    {
        public const string Error = "error";
        public const string ErrorCreateFilter = "ErrorCreateFilter";
    }
}

namespace Ralralin.Localization
{
    /// <summary>Message codes of the start checks.</summary>
    public static class Strings
    {
        public const string Msg9015 = "Msg9015";
        public const string Msg9023 = "Msg9023";
        public const string Msg9027 = "Msg9027";
        public const string Msg9048 = "Msg9048";
    }
}

namespace Ralralin.Language.UsrRsrc
{
    /// <summary>Names given to the dynamic angles.</summary>
    public static class AppRsrc
    {
        public static string g_Angle => Utilities.GetString("g_Angle");
        public static string g_AngleBy3Pts_Dyn => Utilities.GetString("g_AngleBy3Pts_Dyn");
        public static string g_AngleHori_Dyn => Utilities.GetString("g_AngleHori_Dyn");
        public static string g_Horizontal => Utilities.GetString("g_Horizontal");
    }
}

namespace Ralralin
{
    public static class I18n
    {
        /// <summary>The text of a message key.</summary>
        public static string XPG(string key) => Utilities.GetString(key);
    }
}
