using System;
using System.Xml;

namespace Ralralin.MathLib1
{
	/// <summary>
	/// Filter family. FIR: windowed FIR applied around each sample; Firls: the same FIR run as a
	/// recursive filter; IIR: mkfilter resonator; Butterworth, Bessel, Chebyshev: mkfilter designs.
	/// </summary>
	public enum MkFilterType : short { Aucun, FIR, IIR, Firls, Butterworth, Bessel, Chebyshev }

	/// <summary>
	/// Pass mode. SinCardinal is the windowed sinc low pass of the FIR filters.
	/// </summary>
	public enum MkFilterMode : short { LowPass, HighPass, BandPass, BandStop, AllPass, SinCardinal }

	public enum FilterWindowMode : short { Rectangular, Hanning, Hamming, Blackman }

	/// <summary>
	/// Filter specification (frequencies in Hz, Chebyshev ripple in dB)
	/// </summary>
	public struct FilterSpecs
	{
		public static string XmlEltFilterSpecs = "FilterSpecs";

		public MkFilterType filterType;
		public MkFilterMode passMode;
		public FilterWindowMode windowMode;
		public int order;
		public double sampleRate;
		public double corner1;
		public double corner2;
		public double chebrip;

		public FilterSpecs(MkFilterType filterType, MkFilterMode passMode, FilterWindowMode windowMode, int order,
			int corner1, int corner2, int chebrip, int sampleRate)
		{
			this.filterType = filterType;
			this.passMode = passMode;
			this.windowMode = windowMode;
			this.order = order;
			this.corner1 = corner1;
			this.corner2 = corner2;
			this.chebrip = chebrip;
			this.sampleRate = sampleRate;
		}

		public void PutTo(XmlWriter writer)
		{
			writer.WriteStartElement(XmlEltFilterSpecs);
			writer.WriteElementString("filterType", filterType.ToString());
			writer.WriteElementString("passMode", passMode.ToString());
			writer.WriteElementString("windowMode", windowMode.ToString());
			writer.WriteElementString("order", XmlConvert.ToString(order));
			writer.WriteElementString("sampleRate", XmlConvert.ToString(sampleRate));
			writer.WriteElementString("corner1", XmlConvert.ToString(corner1));
			writer.WriteElementString("corner2", XmlConvert.ToString(corner2));
			writer.WriteElementString("chebrip", XmlConvert.ToString(chebrip));
			writer.WriteEndElement();
		}

		/// <summary>
		/// Reads the FilterSpecs element the reader is on, and moves past it
		/// </summary>
		public void LoadFrom(XmlReader reader)
		{
			if (reader.IsEmptyElement)
			{
				reader.Read();
				return;
			}
			string rootName = reader.Name;
			reader.Read();
			while (!(reader.NodeType == XmlNodeType.EndElement && reader.Name.Equals(rootName)))
			{
				if (reader.NodeType != XmlNodeType.Element)
				{
					reader.Read();
					continue;
				}
				string name = reader.Name;
				string value = reader.ReadElementContentAsString();
				switch (name)
				{
					case "filterType": filterType = (MkFilterType)Enum.Parse(typeof(MkFilterType), value); break;
					case "passMode": passMode = (MkFilterMode)Enum.Parse(typeof(MkFilterMode), value); break;
					case "windowMode": windowMode = (FilterWindowMode)Enum.Parse(typeof(FilterWindowMode), value); break;
					case "order": order = XmlConvert.ToInt32(value); break;
					case "sampleRate": sampleRate = XmlConvert.ToDouble(value); break;
					case "corner1": corner1 = XmlConvert.ToDouble(value); break;
					case "corner2": corner2 = XmlConvert.ToDouble(value); break;
					case "chebrip": chebrip = XmlConvert.ToDouble(value); break;
				}
			}
			reader.Read();
		}
	}

	/// <summary>
	/// Angle unit conversions
	/// </summary>
	public static class VectUtilities
	{
		public static double dgtord(double degrees)
		{
			return degrees * Math.PI / 180.0;
		}

		public static double dgtogd(double degrees)
		{
			return degrees * 400.0 / 360.0;
		}

		public static double rdtodg(double radians)
		{
			return radians * 180.0 / Math.PI;
		}
	}
}
