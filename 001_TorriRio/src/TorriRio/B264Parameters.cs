/*
 * Holds encoder settings (device, codec, preset, rate control, QP, GOP length, B-frame count) and
 * writes them out as one XML element. The shorter constructors fill the rate fields with fixed
 * defaults: BitRate 5000000, RcMode CONSTQP, QP 28, GopLength -1, NumB 0. Save writes each field
 * through the typed Utilities.WriteElement overloads.
 */
using System;
using System.Xml;

namespace PelneVex
{
    public partial struct B264Parameters
    {
        /// <summary>
        /// Public name of the wrapping element, so code that reads the saved XML can match it. The
        /// child element names below are private to the struct.
        /// </summary>
        public static string XmlElm_B264Parameters = "GenICamB264Parameters";

        static string XmlElmDeviceId = "DeviceId";
        static string XmlElmCodec = "Codec";
        static string XmlElmEncoderPreset = "EncoderPreset";
        static string XmlElmHighLevelControlWithPreset = "highLevelControlWithPreset";
        static string XmlElmBitRate = "BitRate";
        static string XmlElmRcMode = "RcMode";
        static string XmlElmQP = "QP";
        static string XmlElmGopLength = "GopLength";
        static string XmlElmNumB = "NumB";

        public int DeviceId;
        public NvCodec Codec;
        public EncoderPreset encoderPreset;
        public bool highLevelControlWithPreset;
        public int BitRate;
        public RateControlMode RcMode;
        public int QP;
        public int GopLength;
        public int NumB;

        /// <summary>
        /// Full constructor: every field comes from the arguments, including
        /// highLevelControlWithPreset.
        /// </summary>
        public B264Parameters(int deviceId, NvCodec codec, EncoderPreset encoderPreset, bool highLevelControlWithPreset, int bitRate, RateControlMode rcMode, int qp, int gopLength, int numB)
        {
            DeviceId = deviceId;
            Codec = codec;
            this.encoderPreset = encoderPreset;
            this.highLevelControlWithPreset = highLevelControlWithPreset;
            BitRate = bitRate;
            RcMode = rcMode;
            QP = qp;
            GopLength = gopLength;
            NumB = numB;
        }

        /// <summary>
        /// Takes explicit rate-control values. The preset is fixed at EncoderPreset.Default and
        /// highLevelControlWithPreset is set to false.
        /// </summary>
        public B264Parameters(int deviceId, NvCodec codec, int bitRate, RateControlMode rcMode, int qp, int gopLength, int numB)
        {
            highLevelControlWithPreset = false;
            DeviceId = deviceId;
            Codec = codec;
            encoderPreset = EncoderPreset.Default;
            BitRate = bitRate;
            RcMode = rcMode;
            QP = qp;
            GopLength = gopLength;
            NumB = numB;
        }

        /// <summary>
        /// Preset-driven constructor: sets highLevelControlWithPreset to true and fills the rate
        /// fields with the same defaults as the device-only constructor.
        /// </summary>
        public B264Parameters(int deviceId, NvCodec codec, EncoderPreset encoderPreset)
        {
            DeviceId = deviceId;
            Codec = codec;
            this.encoderPreset = encoderPreset;
            highLevelControlWithPreset = true;
            BitRate = 5000000;
            RcMode = RateControlMode.CONSTQP;
            QP = 28;
            GopLength = -1;
            NumB = 0;
        }

        /// <summary>
        /// Device-only constructor: H264 with the Default preset, highLevelControlWithPreset false,
        /// and the fixed rate defaults.
        /// </summary>
        public B264Parameters(int deviceId)
        {
            highLevelControlWithPreset = false;
            DeviceId = deviceId;
            Codec = NvCodec.H264;
            encoderPreset = EncoderPreset.Default;
            BitRate = 5000000;
            RcMode = RateControlMode.CONSTQP;
            QP = 28;
            GopLength = -1;
            NumB = 0;
        }

        /// <summary>
        /// Writes one element named by XmlElm_B264Parameters, and adds an "of" attribute only when
        /// ofAttribute is not null. Children come in a fixed order: DeviceId, Codec, EncoderPreset,
        /// highLevelControlWithPreset, BitRate, RcMode, QP, GopLength, NumB, with XML comments
        /// placed between them. The caller owns the writer, and it must be at a position where an
        /// element may start.
        /// </summary>
        public void Save(XmlWriter writer, string ofAttribute)
        {
            Exception exc = null;
            try
            {
                writer.WriteStartElement(XmlElm_B264Parameters);
                if (ofAttribute != null)
                {
                    writer.WriteAttributeString("of", ofAttribute);
                }
                Utilities.WriteElement(writer, XmlElmDeviceId, DeviceId);
                writer.WriteComment("Codec: H264/HEVC, EncoderPreset: Default/HQ/LowLatencyHP/HP/LowLatencyHQ/Lossless");
                // Codec, EncoderPreset and RcMode are written with ToString, so they appear as
                // enum member names rather than numbers.
                Utilities.WriteElement(writer, XmlElmCodec, Codec.ToString());
                Utilities.WriteElement(writer, XmlElmEncoderPreset, encoderPreset.ToString());
                writer.WriteComment("highLevelControlWithPreset: if true only Codec and EcoderPreset are used");
                Utilities.WriteElement(writer, XmlElmHighLevelControlWithPreset, highLevelControlWithPreset);
                writer.WriteComment("RcMode: CONSTQP / VBR / CBR / VBR_MINQP / _2_PASS_QUALITY / _2_PASS_FRAMESIZE_CAP / _2_PASS_VBR");
                writer.WriteComment("QP (used w CONSTQP or as initial value): low: high quality & BitRate, high: low quality & BitRate, default=28(?)");
                writer.WriteComment("GopLength: -1 = infinite or 2 for seconds, NumB : 3(optimal)");
                Utilities.WriteElement(writer, XmlElmBitRate, BitRate);
                Utilities.WriteElement(writer, XmlElmRcMode, RcMode.ToString());
                Utilities.WriteElement(writer, XmlElmQP, QP);
                Utilities.WriteElement(writer, XmlElmGopLength, GopLength);
                Utilities.WriteElement(writer, XmlElmNumB, NumB);

                // If an earlier write throws, this line is not reached and the element stays open
                // in the writer.
                writer.WriteEndElement();
            }
            catch (Exception excLoc)
            {
                // A failure from the writer is caught and thrown again, so callers still see it.
                exc = excLoc;
                throw exc;
            }
        }
    }
}
