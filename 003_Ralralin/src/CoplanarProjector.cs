/*
 * Maps 3D points to 2D pixel positions for one video through a transformation matrix, as the
 * VideoProjector subtype with type string "Coplanar". Project and ProjectToCam both pass the point
 * through Util.Project and then shift it so the image centre is the origin with y pointing up.
 * Project also divides by the blob magnification. SaveElements writes the video size and matrix,
 * and the base class Load passes each child element it does not handle to LoadElements.
 */
using System;
using System.Xml;
using System.Drawing;
using System.Windows.Forms;

using NR4B;

namespace Ralralin.Document_Forms.ViewForms
{
	public class CoplanarProjector : VideoProjector
	{
		// simple coplanar point transformation
		private Size videoSize;
		private MatrixD mat;

		public MatrixD Transformation
		{
			get { return mat; }
			set
			{
				mat = value;
				// Assigning any matrix marks the projector as succeeded.
				succeeded = true;
			}
		}

		public Size VideoSize
		{
			get { return videoSize; }
			set { videoSize = value; }
		}

		/// <summary>
		/// <see cref="CoplanarProjector"/> コンストラクタの標準部品、オブジェクトを初期化します
		/// </summary>
		public CoplanarProjector(int nuVideo)
			: base(nuVideo)
		{
			this.nuVideo = nuVideo;
			// Without a given name, the camera name is built from the video number, e.g. 3 gives
			// "Cam...3".
			cameraName = "Cam..." + nuVideo;
		}

		/// <summary>
		/// <see cref="CoplanarProjector"/> コンストラクタの標準部品、オブジェクトを初期化します
		/// </summary>
		public CoplanarProjector(int nuVideo, string cameraName)
			: base(nuVideo, cameraName)
		{
			this.nuVideo = nuVideo;
			this.cameraName = cameraName;
		}

		public override Point Project(float[] t3d)
		{
			try
			{
				PointD dest = Util.Project(new PointD(t3d[0], t3d[1], t3d[2]), mat, videoSize.Width);

				// Example: with a 640×480 size, dest (10, 20) and magnification 2, x = 320 + 5 =
				// 325 and y = 240 − 10 = 230; the int casts truncate toward zero.
				return new Point((videoSize.Width >> 1) + (int)(dest.X / blobsMagnification), (videoSize.Height >> 1) - (int)(dest.Y / blobsMagnification));
			}
			catch
			{
				// Any exception, e.g. t3d having fewer than three values, returns Point.Empty.
				return Point.Empty;
			}
		}

		public override Point ProjectToCam(float[] t3d)
		{
			try
			{
				PointD dest = Util.Project(new PointD(t3d[0], t3d[1], t3d[2]), mat, videoSize.Width);

				// Same centring as Project, but without dividing by the blob magnification.
				return new Point((videoSize.Width >> 1) + (int)(dest.X), (videoSize.Height >> 1) - (int)(dest.Y));
			}
			catch
			{
				return Point.Empty;
			}
		}

		public override string TypeString
		{
			get { return VP_Type; }
		}

		public static string VP_Type
		{
			get { return "Coplanar"; }
		}

		#region Xml specific part
		static string XmlVidSize = "VideoSize";
		static string XmlTransform = "Transformation";

		protected override void SaveElements(XmlWriter writer)
		{
			XmlUtilities.WriteElement(writer, XmlVidSize, videoSize);
			// The matrix is written under the name "Transformation", which is the name
			// LoadElements checks for.
			mat.WriteTo(writer, XmlTransform, null);
		}

		protected override bool LoadElements(XmlReader reader)
		{
			if (reader.Name.Equals(XmlVidSize))
			{
				reader.MoveToContent();

				videoSize = XmlUtilities.ReadElementSize(reader);

				// Returning true tells the base Load that this element has been consumed.
				return true;
			}
			else
			{
				if (reader.Name.Equals(MatrixD.XmlElm_MatrixD))
				{
					string name;

					MatrixD m = MatrixD.ReadFrom(reader, out name);

					// Only a matrix named "Transformation" is kept as the projection matrix.
					if (name.Equals(XmlTransform))
					{
						mat = m;
						return true;
					}
				}
			}
			// Returning false makes the base Load skip the current element.
			return false;
		}
		#endregion
	}
}
