/*
 * Builds a B264Parameters from the XML element that the reader is positioned on. It starts from
 * new B264Parameters(0) and overwrites each value whose child element is found. Children may come
 * in any order, and unknown ones are skipped. Any exception is caught and reported through msg,
 * and the values read up to that point are still returned.
 */
using System;
using System.Xml;

namespace DraleTix
{
    public partial struct B264Parameters
    {
        /// <summary>
        /// reads the element written by Save; msg receives the reason when the element is not valid
        /// </summary>
        public static B264Parameters CreateFrom(XmlReader reader, ref string msg)
        {
            B264Parameters parameters = new B264Parameters(0);
            try
            {
                // An empty element such as <B264Parameters/> has no end tag, so ReadStartElement
                // and ReadEndElement cannot be used. Read steps past it and the defaults are
                // returned.
                if (reader.IsEmptyElement)
                {
                    reader.Read();
                    return parameters;
                }
                reader.ReadStartElement();
                // Each ReadElementContentAs call consumes the whole child, end tag included. Text,
                // whitespace and comments between children are passed over by Read.
                while (reader.NodeType != XmlNodeType.EndElement)
                {
                    if (reader.NodeType != XmlNodeType.Element)
                    {
                        reader.Read();
                    }
                    else if (reader.Name == XmlElm_DeviceId)
                    {
                        parameters.DeviceId = reader.ReadElementContentAsInt();
                    }
                    else if (reader.Name == XmlElm_Codec)
                    {
                        // Enum.Parse is case-sensitive and also accepts a number. An unknown name
                        // throws ArgumentException, which ends up in msg.
                        parameters.Codec = (NvCodec)Enum.Parse(typeof(NvCodec), reader.ReadElementContentAsString());
                    }
                    else if (reader.Name == XmlElm_EncoderPreset)
                    {
                        // encoderPreset and highLevelControlWithPreset are assigned as fields,
                        // while the other values are set through their capitalised members.
                        parameters.encoderPreset = (EncoderPreset)Enum.Parse(typeof(EncoderPreset), reader.ReadElementContentAsString());
                    }
                    else if (reader.Name == XmlElm_HighLevelControlWithPreset)
                    {
                        // Accepts the xs:boolean forms true, false, 1 and 0.
                        parameters.highLevelControlWithPreset = reader.ReadElementContentAsBoolean();
                    }
                    else if (reader.Name == XmlElm_BitRate)
                    {
                        parameters.BitRate = reader.ReadElementContentAsInt();
                    }
                    else if (reader.Name == XmlElm_RcMode)
                    {
                        parameters.RcMode = (RateControlMode)Enum.Parse(typeof(RateControlMode), reader.ReadElementContentAsString());
                    }
                    else if (reader.Name == XmlElm_QP)
                    {
                        parameters.QP = reader.ReadElementContentAsInt();
                    }
                    else if (reader.Name == XmlElm_GopLength)
                    {
                        parameters.GopLength = reader.ReadElementContentAsInt();
                    }
                    else if (reader.Name == XmlElm_NumB)
                    {
                        parameters.NumB = reader.ReadElementContentAsInt();
                    }
                    else
                    {
                        // Any other child, with its own children, is skipped whole so the loop
                        // stays on sibling level.
                        Utilities.SkipElement(reader);
                    }
                }
                // Consumes the end tag, leaving the caller on the node after this element.
                reader.ReadEndElement();
            }
            catch (Exception e)
            {
                // The reader may be left inside the element. msg names the element so the caller
                // can tell which block failed.
                msg = XmlElm_B264Parameters + ": " + e.Message;
            }
            return parameters;
        }
    }
}
