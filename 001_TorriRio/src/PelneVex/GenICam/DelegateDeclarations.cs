/*
 * Callback signatures that build camera settings from XML, or that give per-video file names and
 * compressor choices, with quality as an out parameter.
 */
namespace PelneVex
{
    public delegate CameraSettings CreateCameraSettingsFromDlg(System.Xml.XmlReader reader);

    public delegate string TemporaryAviFileNameProviderDlg(int videoNum);

    public delegate BayerCompressors CompressorTypeProviderDlg(int videoNum, out int quality);

    public delegate string CompressorNameProviderDlg(int videoNum, out int quality);
}
