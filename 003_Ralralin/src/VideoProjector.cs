/*
 * Base class for per-video projectors, holding the video number, camera name, blob magnification,
 * success flag and RMS error; it also has event args that pair a projector with a video number.
 * Its Project methods return Point.Empty, and subtypes override them along with TypeString. Save
 * writes the common fields inside a VideoProjector element tagged with the subtype's type string,
 * then SaveElements adds the subtype's own elements. Load reads the type attribute and creates a
 * DLT or coplanar projector. It then fills the common fields from child elements and hands any
 * other element to LoadElements, skipping it when that returns false.
 */
using System;
using System.Xml;
using System.Drawing;
using System.Windows.Forms;

using NR4B;

namespace Ralralin.Document_Forms.ViewForms
{
	/// <summary>
	/// <see cref="VideoCalibratedEventArgs"/> クラス
	/// </summary>
	public class VideoCalibratedEventArgs : EventArgs
	{
		#region Member variables
		public IVideoProjector videoProjector;

		public int nuVideo;
		#endregion

		/// <summary>
		///  <see cref="VideoCalibratedEventArgs"/> 構築方法の標準部品、オブジェクトを初期化する。
		/// </summary>
		public VideoCalibratedEventArgs(
			IVideoProjector videoProjector,
			int nuVideo)
		{
			this.videoProjector = videoProjector;
			this.nuVideo = nuVideo;
		}
	}

	/// <summary>
	/// <see cref="VideoProjector"/> クラス
	/// </summary>
	public class VideoProjector : IVideoProjector
	{
		// common members
		protected int nuVideo;
		/// <summary>
		/// CoplanarProjector.Project divides by this value; it starts at 1, so results are unscaled
		/// by default.
		/// </summary>
		protected int blobsMagnification;
		protected string cameraName;

		/// <summary>
		/// Subtypes set this flag, e.g. CoplanarProjector when it is given a matrix; Succeeded
		/// returns it.
		/// </summary>
		protected bool succeeded;
		protected double rmsError;
		
		public VideoProjector(int nuVideo)
		{
			blobsMagnification = 1;

			this.nuVideo = nuVideo;
		}

		public VideoProjector(int nuVideo, string cameraName)
		{
			blobsMagnification = 1;

			this.nuVideo = nuVideo;
			this.cameraName = cameraName;
		}

		public int NuVideo
		{
			get { return nuVideo; }
		}

		public string CameraName
		{
			get { return cameraName; }
		}

		public int BlobsMagnification
		{
			get { return blobsMagnification; }
			set { blobsMagnification = value; }
		}

		#region Member variables for calibration information
		public virtual string TypeString
		{
			// Save writes this value as the type attribute, and Load recreates only the types
			// whose string matches the DLT or coplanar type string.
			get { return null; }
		}

		/// <summary>
		/// 計算が成功したかどうか
		/// </summary>
		public virtual bool Succeeded
		{
			get { return succeeded; }
		}
		
		public virtual VectorD OpticalCenter
		{
			get { return null; }
		}

		/// <summary>
		/// エラー公差
		/// </summary>
		public virtual double RmsError
		{
			get { return rmsError; }
			set { rmsError = value; }
		}

		/// <param name="t3d">Coordonatele 3D tripletul.</param>
		public virtual Point Project(float[] t3d)
		{
			return Point.Empty;
		}

		/// <param name="t3d">Coordonatele 3D tripletul.</param>
		public virtual Point ProjectToCam(float[] t3d)
		{
			return Point.Empty;
		}
		#endregion

		#region Xml

		/// <summary>
		/// This Xml Element Name
		/// </summary>
		static public string XmlVP_Element
		{
			get { return "VideoProjector"; }
		}
		
		// Xml Elements
		static protected string VP_AttributeType = "type";
		/// <summary>
		/// Element name for the video number.
		/// </summary>
		static protected string VP_NuVideo = "videoProjector";
		static string VP_BlobsMagnification = "blobsMagnification";
		static string VP_CameraName = "cameraName";
		static string VP_RMS_Error = "RmsError";

		public void Save(XmlWriter writer)
		{
			writer.WriteStartElement(XmlVP_Element);

			// タイプ・オブジェクトのストレージ
			writer.WriteAttributeString(VP_AttributeType, TypeString);

			XmlUtilities.WriteElement(writer, VP_NuVideo, nuVideo);

			XmlUtilities.WriteElement(writer, VP_BlobsMagnification, blobsMagnification);

			XmlUtilities.WriteElement(writer, VP_RMS_Error, rmsError);

			// When the camera name is null, the element is omitted, and on load the subtype
			// constructor's name remains, e.g. "Cam...0" for a coplanar projector.
			if (cameraName != null)
			{
				XmlUtilities.WriteElement(writer, VP_CameraName, cameraName);
			}

			// Subtype elements follow the common ones inside the same VideoProjector element.
			SaveElements(writer);

			writer.WriteEndElement();
		}

		protected virtual void SaveElements(XmlWriter writer)
		{
		}

		public static VideoProjector Load(XmlReader reader)
		{
			try
			{
				VideoProjector obj = null;
				// The type attribute is read while the reader is still on the start element,
				// before it moves into the children.
				string type = reader.GetAttribute(VP_AttributeType);

				if (type != null)
				{
					if (type.Equals(VideoDltCalibator.VP_Type))
					{
						// The projector is created with video number 0; a videoProjector child
						// element, if present, overwrites it.
						obj = new VideoDltCalibator(0);
					}
					else
					{
						if (type.Equals(CoplanarProjector.VP_Type))
						{
							obj = new CoplanarProjector(0);
						}
					}
				}

				// With a missing or unknown type, the whole element is skipped so the reader moves
				// past it, and null is returned.
				if (obj == null)
				{
					XmlUtilities.SkipElement(reader);
					return null;
				}

				reader.Read();

				// The loop stops at the end tag named VideoProjector.
				while (reader.NodeType != XmlNodeType.EndElement || !reader.Name.Equals(XmlVP_Element))
				{
					if (reader.NodeType == XmlNodeType.Element)
					{
						if (reader.Name.Equals(VP_NuVideo))
						{
							reader.MoveToContent();
							obj.nuVideo = reader.ReadElementContentAsInt();
						}
						else
						{
							if (reader.Name.Equals(VP_BlobsMagnification))
							{
								reader.MoveToContent();
								obj.blobsMagnification = reader.ReadElementContentAsInt();
							}
							else
							{
								if (reader.Name.Equals(VP_RMS_Error))
								{
									reader.MoveToContent();
									obj.rmsError = reader.ReadElementContentAsDouble();
								}
								else
								{
									if (reader.Name.Equals(VP_CameraName))
									{
										reader.MoveToContent();
										obj.cameraName = reader.ReadElementContentAsString();
									}
									else
									{
										// The subtype gets every element the base does not
										// recognise; false means it did not consume the element,
										// so the element is skipped.
										if (!obj.LoadElements(reader))
										{
											// こちらの要素をスキップする
											XmlUtilities.SkipElement(reader);
										}
									}
								}
							}// end if
						}
					}
					else
					{	// ステップ転送
						// Non-element nodes are stepped over one node at a time.
						reader.Read();
					}
				}// end while -> read the entire child nodes

				return obj;
			}
			catch
			{
				// Any exception during reading yields null rather than a partly filled projector.
				return null;
			}
		}

		protected virtual bool LoadElements(XmlReader reader)
		{
			// The base class consumes no extra elements, so every unrecognised element is skipped.
			return false;
		}
		#endregion
	}// end class VideoProjector
}
