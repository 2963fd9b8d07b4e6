/*
 * Holds the settings of one numbered image overlay and converts them to and from an XML element.
 * GetFrom reads a PictureOverlay element starting at its start tag, fills fields from the child
 * elements it knows, skips any others, and returns null if anything throws. PutTo writes the same
 * element shape back, but writes nothing when the source is None.
 */
using System;

using System.Xml;



namespace Ralralin.Application_Forms.Pref {
	/// <summary>
	/// PictureOverlay represents details of an image overlay
	/// </summary>
	public class PictureOverlay {

		public SAGAControlsLib1.PictureSource PictureSrc;
		public SAGAControlsLib1.Position PicturePosition;
		public SAGAControlsLib1.PictureSizeRatio PictureSizeRatio;
		public string PictureFile;
		/// <summary>
		/// Written as the Number attribute and read back from it; it stays 0 when the element has
		/// no attributes.
		/// </summary>
		public int number;

		public const string XmlElm_PictureOverlay = "PictureOverlay";

		// start of fuctions
		public PictureOverlay(int number) {
			this.number = number;
		} // PictureOverlay() //

		public PictureOverlay(int number, SAGAControlsLib1.PictureSource pictureSrc, SAGAControlsLib1.Position position, SAGAControlsLib1.PictureSizeRatio sizeRatio, string pictureFile) {
			this.number = number;
			this.PictureSrc = pictureSrc;
			this.PicturePosition = position;
			this.PictureSizeRatio = sizeRatio;
			this.PictureFile = pictureFile;
		} // PictureOverlay() //

		public static PictureOverlay GetFrom(XmlReader reader) {
			try {
				// The start tag's name is kept so the loop stops at the matching end tag.
				string elementName = reader.Name;
				int pictureNumber = 0;
				// If attributes exist but Number is missing or not an integer, int.Parse throws
				// and the catch returns null.
				if (reader.HasAttributes)
					pictureNumber = int.Parse(reader.GetAttribute("Number"));

				reader.Read();
				PictureOverlay pictureOverlay = new PictureOverlay(pictureNumber);
				// read all the options //
				while ((reader.NodeType != XmlNodeType.EndElement) || (!reader.Name.Equals(elementName))) {
					// Each element branch consumes its element, so the reader keeps advancing,
					// while non-element nodes such as whitespace are stepped over by Read.
					if (reader.NodeType == XmlNodeType.Element) {
						if (reader.Name.Equals("PictureSource"))
							pictureOverlay.PictureSrc = (SAGAControlsLib1.PictureSource) XmlUtilities.ReadElementEnum(reader, typeof(SAGAControlsLib1.PictureSource), SAGAControlsLib1.PictureSource.None);
						else if (reader.Name.Equals("PicturePosition"))
							pictureOverlay.PicturePosition = (SAGAControlsLib1.Position) XmlUtilities.ReadElementEnum(reader, typeof(SAGAControlsLib1.Position), SAGAControlsLib1.Position.NorthWest);
						else if (reader.Name.Equals("PictureSizeRatio"))
							pictureOverlay.PictureSizeRatio = (SAGAControlsLib1.PictureSizeRatio) XmlUtilities.ReadElementEnum(reader, typeof(SAGAControlsLib1.PictureSizeRatio), SAGAControlsLib1.PictureSizeRatio.Quarter);
						else if (reader.Name.Equals("PictureFile")) {
							reader.MoveToContent();
							pictureOverlay.PictureFile = reader.ReadElementContentAsString();
						}
						else // skip item //
							XmlUtilities.SkipElement(reader);
					}
					else
						reader.Read();
				}

				// The reader is left on the end tag; the caller must move past it.
				return pictureOverlay;
			}
			catch {
				return null;
			}
		} // GetFrom() //

		public void PutTo(XmlWriter writer) {
			// An overlay with source None writes no element, so a later GetFrom never sees it.
			if (PictureSrc == SAGAControlsLib1.PictureSource.None)
				return;

			writer.WriteStartElement("PictureOverlay");
			writer.WriteAttributeString("Number", this.number.ToString());
			XmlUtilities.WriteElement(writer, "PictureSource", this.PictureSrc.ToString());
			XmlUtilities.WriteElement(writer, "PicturePosition", this.PicturePosition.ToString());
			XmlUtilities.WriteElement(writer, "PictureSizeRatio", this.PictureSizeRatio.ToString());
			XmlUtilities.WriteElement(writer, "PictureFile", this.PictureFile);
			writer.WriteEndElement();
		} // PutTo() //
	} // PictureOverlay //
} // Ralralin.Application_Forms.Pref //
