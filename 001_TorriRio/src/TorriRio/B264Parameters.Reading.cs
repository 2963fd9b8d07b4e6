/*
 * Reads a B264Parameters element back from XML, filling a device-0 default with each known child
 * element and leaving the reader just past the element.
 */
using System;
using System.Xml;

namespace PelneVex
{
    public partial struct B264Parameters
    {
        /// <summary>
        /// Reads the parameters that <see cref="Save"/> wrote; the reader is on their element.
        /// <paramref name="ofAttribute"/> receives its "of" attribute. Missing values keep the defaults of device 0.
        /// </summary>
        public static B264Parameters CreateFrom(XmlReader reader, ref string ofAttribute)
        {
            // Starting from device 0's defaults means any missing child keeps that default.
            B264Parameters parameters = new B264Parameters(0);
            ofAttribute = reader.GetAttribute("of");
            // An empty element has no children or end tag, so one Read moves past it.
            if (reader.IsEmptyElement)
            {
                reader.Read();
                return parameters;
            }
            string elmName = reader.Name;
            reader.Read();
            // Loops until the end tag with the start element's name; child names are matched
            // case-sensitively.
            while (!(reader.NodeType == XmlNodeType.EndElement && reader.Name.Equals(elmName)))
            {
                // Text, whitespace and comments are stepped over one node at a time.
                if (reader.NodeType != XmlNodeType.Element)
                {
                    reader.Read();
                }
                else if (reader.Name.Equals(XmlElmDeviceId))
                {
                    // Each ReadElementContentAs call consumes the whole child element, so no extra
                    // Read follows it.
                    parameters.DeviceId = reader.ReadElementContentAsInt();
                }
                else if (reader.Name.Equals(XmlElmCodec))
                {
                    // Enum.Parse accepts only a name or number of NvCodec and throws
                    // ArgumentException for other text; the same holds for the other enum
                    // children.
                    parameters.Codec = (NvCodec)Enum.Parse(typeof(NvCodec), reader.ReadElementContentAsString());
                }
                else if (reader.Name.Equals(XmlElmEncoderPreset))
                {
                    parameters.encoderPreset = (EncoderPreset)Enum.Parse(typeof(EncoderPreset), reader.ReadElementContentAsString());
                }
                else if (reader.Name.Equals(XmlElmHighLevelControlWithPreset))
                {
                    parameters.highLevelControlWithPreset = reader.ReadElementContentAsBoolean();
                }
                else if (reader.Name.Equals(XmlElmBitRate))
                {
                    parameters.BitRate = reader.ReadElementContentAsInt();
                }
                else if (reader.Name.Equals(XmlElmRcMode))
                {
                    parameters.RcMode = (RateControlMode)Enum.Parse(typeof(RateControlMode), reader.ReadElementContentAsString());
                }
                else if (reader.Name.Equals(XmlElmQP))
                {
                    parameters.QP = reader.ReadElementContentAsInt();
                }
                else if (reader.Name.Equals(XmlElmGopLength))
                {
                    parameters.GopLength = reader.ReadElementContentAsInt();
                }
                else if (reader.Name.Equals(XmlElmNumB))
                {
                    parameters.NumB = reader.ReadElementContentAsInt();
                }
                else
                {
                    // Unknown children are skipped whole, so elements with extra children still
                    // read.
                    Utilities.SkipElement(reader);
                }
            }
            // Moves past the end tag so the caller continues with the next node.
            reader.Read();
            return parameters;
        }
    }
}
