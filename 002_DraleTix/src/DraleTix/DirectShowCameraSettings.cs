/*
 * Holds a camera's settings as public fields, copies them between instances and round-trips them
 * through XML. Each "support" flag records whether a setting applies, and Save writes several
 * optional elements only when their flag is set. CreateFrom sets the flags for the exposure mode,
 * exposure, gain mode, gain boost and white balance mode whenever it reads those elements, so a
 * file written by Save restores them. Hardware gain is kept as two four-slot arrays, where index 0
 * is total, 1 red, 2 green and 3 blue, and the Get/Set pairs read and write them in that order.
 */
using System;
using System.Xml;

namespace DraleTix
{
    /// <summary>
    /// Fields that the constructor does not assign (supportVPA_*, supportAutoFocus,
    /// supportManualFocus, gainBoostEnabled, Focus) start at the language defaults, false or 0.
    /// </summary>
    public class DirectShowCameraSettings
    {
        public String deviceName;
        public ExposureAutoModes exposureAutoMode;
        public float exposure;
        public GainAutoModes gainAutoMode;
        public WhiteBalanceModes whiteBalanceAutoMode;
        public Boolean supportAutoExposure;
        public Boolean supportExposure;
        public Boolean supportGainAuto;
        public Boolean supportWhiteBalanceAuto;
        /// <summary>
        /// The VPA flags are read only by Save, where each one widens the condition for writing the
        /// gain or white balance mode; CreateFrom never sets them.
        /// </summary>
        public Boolean supportVPA_WhiteBalanceAuto;
        public Boolean supportVPA_GainAuto;
        public Boolean supportGainBoost;
        public Boolean gainBoostEnabled;
        public Boolean LeftRightMirror;
        public Boolean UpDownMirror;
        /// <summary>
        /// Every indexed accessor here touches slots 0 to 3, so both arrays need at least four
        /// entries; CreateFrom replaces them with whatever Utilities.ReadElementIntTab returns.
        /// </summary>
        public int[] HwGain;
        public int[] HwGainFactor;
        public Boolean supportBacklightCompensation;
        public Boolean supportWideDynamicRange;
        public Boolean supportNoiseReduction;
        public Boolean supportAntiFlicker;
        public Boolean supportAutoFocus;
        public Boolean supportManualFocus;
        public Boolean supportZoom;
        public Boolean supportContrast;
        public Boolean supportSharpness;
        public Boolean supportBrightness;
        public Boolean BacklightCompensationEnabled;
        public Boolean WideDynamicRangeEnabled;
        public Boolean NoiseReductionEnabled;
        public Boolean AntiFlickerEnabled;
        public Boolean AutoFocusEnabled;
        public double ZoomFactor;
        public double Contrast;
        public int Focus;
        public int Sharpness;
        public int Brightness;

        public DirectShowCameraSettings()
        {
            deviceName = null;
            exposureAutoMode = ExposureAutoModes.Off;
            // Exposure starts at 10000 even though supportExposure is false, so Save leaves it out
            // until the flag is set.
            exposure = 10000f;
            gainAutoMode = GainAutoModes.Off;
            whiteBalanceAutoMode = WhiteBalanceModes.Off;

            supportWhiteBalanceAuto = false;
            supportGainAuto = false;
            supportExposure = false;
            supportAutoExposure = false;
            supportWideDynamicRange = false;
            supportNoiseReduction = false;
            supportAntiFlicker = false;
            supportBacklightCompensation = false;
            supportBrightness = false;
            supportSharpness = false;
            supportContrast = false;
            supportZoom = false;
            supportGainBoost = false;

            // Four slots matching the total, red, green, blue order used by GetHwGain and
            // SetHwGain.
            HwGain = new int[4];
            HwGainFactor = new int[4];

            UpDownMirror = false;
            LeftRightMirror = false;
            BacklightCompensationEnabled = false;
            WideDynamicRangeEnabled = false;
            NoiseReductionEnabled = false;
            AntiFlickerEnabled = false;
            AutoFocusEnabled = false;
            ZoomFactor = 0f;
            Brightness = 0;
            Sharpness = 0;
            Contrast = 0f;
        }

        /// <summary>
        /// Copies the setting values but not deviceName or any support flag, so the target keeps
        /// its own device identity and capabilities. The gain arrays are copied slot by slot into
        /// the existing arrays rather than shared, so later edits to the source do not reach this
        /// instance.
        /// </summary>
        public void CopyFrom(DirectShowCameraSettings cameraSettings)
        {

            exposureAutoMode = cameraSettings.exposureAutoMode;
            exposure = cameraSettings.exposure;

            gainAutoMode = cameraSettings.gainAutoMode;

            gainBoostEnabled = cameraSettings.gainBoostEnabled;

            // Both sources and targets must hold at least four entries, or this loop throws
            // IndexOutOfRangeException.
            for (int i = 0; i < 4; i++)
            {
                HwGain[i] = cameraSettings.HwGain[i];
                HwGainFactor[i] = cameraSettings.HwGainFactor[i];
            }

            whiteBalanceAutoMode = cameraSettings.whiteBalanceAutoMode;

            LeftRightMirror = cameraSettings.LeftRightMirror;
            UpDownMirror = cameraSettings.UpDownMirror;
            AutoFocusEnabled = cameraSettings.AutoFocusEnabled;
            Focus = cameraSettings.Focus;

            BacklightCompensationEnabled = cameraSettings.BacklightCompensationEnabled;

            WideDynamicRangeEnabled = cameraSettings.WideDynamicRangeEnabled;

            NoiseReductionEnabled = cameraSettings.NoiseReductionEnabled;

            AntiFlickerEnabled = cameraSettings.AntiFlickerEnabled;

            ZoomFactor = cameraSettings.ZoomFactor;
            Sharpness = cameraSettings.Sharpness;
            Brightness = cameraSettings.Brightness;
            Contrast = cameraSettings.Contrast;
        }

        /// <summary>
        /// True only when all four slots are zero; for example {0,0,0,0} gives true and {0,5,0,0}
        /// gives false.
        /// </summary>
        public Boolean IsHwGainZero()
        {
            int[] gain = HwGain;
            return (gain[0] == 0 && gain[1] == 0 && gain[2] == 0 && gain[3] == 0);
        }

        /// <summary>
        /// Same four-slot test as IsHwGainZero, applied to the gain factors.
        /// </summary>
        public Boolean IsHwGainFactorZero()
        {
            int[] gain = HwGainFactor;
            return (gain[0] == 0 && gain[1] == 0 && gain[2] == 0 && gain[3] == 0);
        }
        /// <summary>
        /// Returns the four values through ref parameters in total, red, green, blue order.
        /// </summary>
        public void GetHwGain(ref int gTotal, ref int gRed, ref int gGreen, ref int gBlue)
        {
            gTotal = HwGain[0];
            gRed = HwGain[1];
            gGreen = HwGain[2];
            gBlue = HwGain[3];
        }

        /// <summary>
        /// Overwrites the existing array in place, so any reference to the old array sees the new
        /// values.
        /// </summary>
        public void SetHwGain(int gTotal, int gRed, int gGreen, int gBlue)
        {
            HwGain[0] = gTotal;
            HwGain[1] = gRed;
            HwGain[2] = gGreen;
            HwGain[3] = gBlue;
        }

        public void GetHwGainFactor(ref int gTotal, ref int gRed, ref int gGreen, ref int gBlue)
        {
            gTotal = HwGainFactor[0];
            gRed = HwGainFactor[1];
            gGreen = HwGainFactor[2];
            gBlue = HwGainFactor[3];
        }

        public void SetHwGainFactor(int gTotal, int gRed, int gGreen, int gBlue)
        {
            HwGainFactor[0] = gTotal;
            HwGainFactor[1] = gRed;
            HwGainFactor[2] = gGreen;
            HwGainFactor[3] = gBlue;
        }

        #region Read & Save
        // Save stream element camra settings
        static String XmlElm_DeviceName = "Name";
        /// <summary>
        /// These names are shared by CreateFrom and Save. If one is renamed, CreateFrom skips the
        /// matching element in XML that uses the old name, and the field keeps its constructor
        /// default.
        /// </summary>
        static String XmlElm_ExposureAutoMode = "ExposureAutoMode";
        static String XmlElm_Exposure = "Exposure";
        static String XmlElm_GainAutoMode = "GainAutoMode";
        static String XmlElm_WhiteBalanceAutoMode = "WhiteBalanceAutoMode";
        static String XmlElm_GainBoostEnabled = "GainBoostEnabled";
        static String XmlElm_HwGain = "HwGain";
        static String XmlElm_HwGainFactor = "HwGainFactor";
        static String XmlElm_LeftRightMirror = "LeftRightMirror";
        static String XmlElm_UpDownMirror = "UpDownMirror";
        static String XmlElm_BacklightCompensationEnabled = "BacklightCompensationEnabled";
        static String XmlElm_WideDynamicRangeEnabled = "WideDynamicRangeEnabled";
        static String XmlElm_NoiseReductionEnabled = "NoiseReductionEnabled";
        static String XmlElm_AntiFlickerEnabled = "AntiFlickerEnabled";
        static String XmlElm_AutoFocusEnabled = "AutoFocusEnabled";
        static String XmlElm_Focus = "Focus";
        static String XmlElm_ZoomFactor = "ZoomFactor";
        static String XmlElm_Brightness = "Brightness";
        static String XmlElm_Contrast = "Contrast";
        static String XmlElm_Sharpness = "Sharpness";
        /// <summary>
        /// Save wraps its output in this element. CreateFrom does not check the name; it reads from
        /// whatever element the reader is on.
        /// </summary>
        public static String XmlElm_DirectShowCameraSettings = "DirectShowCameraSettings";

        /// <summary>
        /// Expects the reader to be on the wrapper's start element. Returns a fresh instance filled
        /// from the recognised children, or null if any read throws, for example when an int
        /// element holds "abc", so callers never get a partly filled object.
        /// </summary>
        public static DirectShowCameraSettings CreateFrom(XmlReader reader)
        {
            try
            {
                DirectShowCameraSettings cameraSettings = new DirectShowCameraSettings();
                // Stores the wrapper's name so the loop stops at the first end element that has
                // it; children with other names never stop it.
                String end = reader.Name;
                reader.Read();
                while (true)
                {
                    // Reaching the wrapper's closing tag is the only normal exit from the loop.
                    if (reader.NodeType == XmlNodeType.EndElement && reader.Name.Equals(end))
                    {
                        return cameraSettings;
                    }
                    else if (reader.NodeType == XmlNodeType.Element)
                    {
                        if (reader.Name.Equals(XmlElm_DeviceName))
                        {
                            // ReadElementContentAs* reads the value and moves past the element's
                            // end tag, which is why the recognised branches do not call Read
                            // themselves.
                            reader.MoveToContent();
                            cameraSettings.deviceName = reader.ReadElementContentAsString();
                        }
                        else if (reader.Name.Equals(XmlElm_ExposureAutoMode))
                        {
                            reader.MoveToContent();
                            cameraSettings.exposureAutoMode = (ExposureAutoModes)reader.ReadElementContentAsInt();
                            // Reading the element also marks the capability as supported, and Save
                            // writes it again only under that flag, so the element survives a read
                            // and save cycle.
                            cameraSettings.supportAutoExposure = true;
                        }
                        else if (reader.Name.Equals(XmlElm_Exposure))
                        {
                            reader.MoveToContent();
                            cameraSettings.exposure = reader.ReadElementContentAsFloat();
                            cameraSettings.supportExposure = true;
                        }
                        else if (reader.Name.Equals(XmlElm_GainAutoMode))
                        {
                            reader.MoveToContent();
                            cameraSettings.gainAutoMode = (GainAutoModes)reader.ReadElementContentAsInt();
                            cameraSettings.supportGainAuto = true;
                        }
                        else if (reader.Name.Equals(XmlElm_GainBoostEnabled))
                        {
                            reader.MoveToContent();
                            cameraSettings.gainBoostEnabled = reader.ReadElementContentAsBoolean();
                            cameraSettings.supportGainBoost = true;
                        }
                        else if (reader.Name.Equals(XmlElm_HwGain))
                        {
                            reader.MoveToContent();
                            // Replaces the constructor's array with the parsed one, whose length
                            // comes from the file and not from the fixed four.
                            cameraSettings.HwGain = Utilities.ReadElementIntTab(reader);
                        }
                        else if (reader.Name.Equals(XmlElm_HwGainFactor))
                        {
                            reader.MoveToContent();
                            cameraSettings.HwGainFactor = Utilities.ReadElementIntTab(reader);
                        }
                        else if (reader.Name.Equals(XmlElm_WhiteBalanceAutoMode))
                        {
                            reader.MoveToContent();
                            cameraSettings.whiteBalanceAutoMode = (WhiteBalanceModes)reader.ReadElementContentAsInt();
                            cameraSettings.supportWhiteBalanceAuto = true;
                        }
                        else if (reader.Name.Equals(XmlElm_LeftRightMirror))
                        {
                            reader.MoveToContent();
                            // The mirror flags set no support flag because Save always writes
                            // them.
                            cameraSettings.LeftRightMirror = reader.ReadElementContentAsBoolean();
                        }
                        else if (reader.Name.Equals(XmlElm_UpDownMirror))
                        {
                            reader.MoveToContent();
                            cameraSettings.UpDownMirror = reader.ReadElementContentAsBoolean();
                        }
                        else if (reader.Name.Equals(XmlElm_AutoFocusEnabled))
                        {
                            reader.MoveToContent();
                            // Absence leaves false; Save writes this element only when it is true,
                            // so both cases round-trip.
                            cameraSettings.AutoFocusEnabled = reader.ReadElementContentAsBoolean();
                        }
                        else if (reader.Name.Equals(XmlElm_Focus))
                        {
                            reader.MoveToContent();
                            // Reading Focus does not set supportManualFocus, and Save writes Focus
                            // only under that flag, so the value is dropped on save unless the
                            // flag is set first. Zoom, brightness, contrast and sharpness behave
                            // the same way with their flags.
                            cameraSettings.Focus = reader.ReadElementContentAsInt();
                        }
                        else if (reader.Name.Equals(XmlElm_BacklightCompensationEnabled))
                        {
                            reader.MoveToContent();
                            cameraSettings.BacklightCompensationEnabled = reader.ReadElementContentAsBoolean();
                        }
                        else if (reader.Name.Equals(XmlElm_WideDynamicRangeEnabled))
                        {
                            reader.MoveToContent();
                            cameraSettings.WideDynamicRangeEnabled = reader.ReadElementContentAsBoolean();
                        }
                        else if (reader.Name.Equals(XmlElm_NoiseReductionEnabled))
                        {
                            reader.MoveToContent();
                            cameraSettings.NoiseReductionEnabled = reader.ReadElementContentAsBoolean();
                        }
                        else if (reader.Name.Equals(XmlElm_AntiFlickerEnabled))
                        {
                            reader.MoveToContent();
                            cameraSettings.AntiFlickerEnabled = reader.ReadElementContentAsBoolean();
                        }
                        else if (reader.Name.Equals(XmlElm_ZoomFactor))
                        {
                            reader.MoveToContent();
                            cameraSettings.ZoomFactor = reader.ReadElementContentAsDouble();
                        }
                        else if (reader.Name.Equals(XmlElm_Brightness))
                        {
                            reader.MoveToContent();
                            cameraSettings.Brightness = reader.ReadElementContentAsInt();
                        }
                        else if (reader.Name.Equals(XmlElm_Contrast))
                        {
                            reader.MoveToContent();
                            cameraSettings.Contrast = reader.ReadElementContentAsDouble();
                        }
                        else if (reader.Name.Equals(XmlElm_Sharpness))
                        {
                            reader.MoveToContent();
                            cameraSettings.Sharpness = reader.ReadElementContentAsInt();
                        }
                        else
                        {
                            // Unknown elements are skipped whole, so newer or foreign children do
                            // not stop the parse.
                            Utilities.SkipElement(reader);
                        }
                    }
                    else
                    {
                        // Whitespace, comments and end tags of other elements advance by one node.
                        reader.Read();
                    }
                }
            }
            catch (Exception) { return null; }
        }

        /// <summary>
        /// Writes one wrapper element. The device name, the two mirror flags and both gain arrays
        /// are always written; every other child depends on a support flag or on its boolean being
        /// true. Any writer exception is passed on to the caller.
        /// </summary>
        public void Save(XmlWriter writer)
        {
            Exception exceptionResult = null;
            try
            {
                writer.WriteStartElement(XmlElm_DirectShowCameraSettings);
                // deviceName may be null when the instance came from the constructor or from XML
                // without a name element.
                Utilities.WriteElement(writer, XmlElm_DeviceName, this.deviceName);
                if (supportAutoExposure)
                    Utilities.WriteElement(writer, XmlElm_ExposureAutoMode, (int)this.exposureAutoMode);
                if (supportExposure)
                    Utilities.WriteElement(writer, XmlElm_Exposure, this.exposure);
                // Written when either the general or the VPA gain flag is set; CreateFrom then
                // sets only supportGainAuto on read.
                if (supportGainAuto || supportVPA_GainAuto)
                    Utilities.WriteElement(writer, XmlElm_GainAutoMode, (int)this.gainAutoMode);
                if (supportGainBoost)
                    Utilities.WriteElement(writer, XmlElm_GainBoostEnabled, this.gainBoostEnabled);
                if (supportWhiteBalanceAuto || supportVPA_WhiteBalanceAuto)
                    Utilities.WriteElement(writer, XmlElm_WhiteBalanceAutoMode, (int)this.whiteBalanceAutoMode);
                Utilities.WriteElement(writer, XmlElm_LeftRightMirror, LeftRightMirror);
                Utilities.WriteElement(writer, XmlElm_UpDownMirror, UpDownMirror);

                // Only a true value is written. CreateFrom leaves the default false when the
                // element is absent, so false needs no element.
                Boolean tmpBool = AutoFocusEnabled;
                if (tmpBool == true)
                    Utilities.WriteElement(writer, XmlElm_AutoFocusEnabled, tmpBool);
                // Focus depends on supportManualFocus, not on AutoFocusEnabled, so a manual focus
                // value can be saved while autofocus is off.
                if (supportManualFocus)
                    Utilities.WriteElement(writer, XmlElm_Focus, Focus);

                // Same true-only rule as autofocus, applied to backlight compensation, wide
                // dynamic range, noise reduction and anti-flicker.
                tmpBool = BacklightCompensationEnabled;
                if (tmpBool == true)
                    Utilities.WriteElement(writer, XmlElm_BacklightCompensationEnabled, tmpBool);
                tmpBool = WideDynamicRangeEnabled;
                if (tmpBool == true)
                    Utilities.WriteElement(writer, XmlElm_WideDynamicRangeEnabled, tmpBool);
                tmpBool = NoiseReductionEnabled;
                if (tmpBool == true)
                    Utilities.WriteElement(writer, XmlElm_NoiseReductionEnabled, tmpBool);
                tmpBool = AntiFlickerEnabled;
                if (tmpBool == true)
                    Utilities.WriteElement(writer, XmlElm_AntiFlickerEnabled, tmpBool);
                // These four values are written only under their support flags, which the
                // constructor leaves false.
                if (supportZoom)
                    Utilities.WriteElement(writer, XmlElm_ZoomFactor, ZoomFactor);
                if (supportBrightness)
                    Utilities.WriteElement(writer, XmlElm_Brightness, Brightness);
                if (supportContrast)
                    Utilities.WriteElement(writer, XmlElm_Contrast, Contrast);
                if (supportSharpness)
                    Utilities.WriteElement(writer, XmlElm_Sharpness, Sharpness);
                // Arrays are written whole, with whatever length they hold, and are read back by
                // Utilities.ReadElementIntTab.
                Utilities.WriteElement(writer, XmlElm_HwGain, HwGain);
                Utilities.WriteElement(writer, XmlElm_HwGainFactor, HwGainFactor);
                // Closes the wrapper element; CreateFrom ends its loop at this tag.
                writer.WriteEndElement();
            }
            catch (Exception e) { exceptionResult = e; throw exceptionResult; }
        }

        #endregion
    }
}
