/*
 * Holds a named projector calibration model: a calibration method, a focal distance, an expected
 * distance to the camera and a list of 3D target points. It also has event args that pair a video
 * number with a projector, and a comparer that counts models as equal when their names match. Each
 * constructor derives the name from the method, and callers may overwrite it afterwards.
 * CreateFrom reads a model from the reader's current element, and SaveSettings writes the same
 * layout back. SaveSettings writes the focal distance only for coplanar models and the target
 * distance only for the other methods. Clone copies every target point.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml;
using System.Windows.Forms;
using System.Globalization;

using NR4B;

namespace Ralralin.Document_Forms.ViewForms
{
	/// <summary>
	/// <see cref="EventArgs"/> object for the RecalibRequested event.
	/// </summary>
	public class ProjectorCalibEventArgs : EventArgs
	{
		#region Member variables

		public IVideoProjector Projector;

		public int NuVideo;

		#endregion

		/// <summary>
		/// オブジェクトを初期化します
		/// </summary>
		public ProjectorCalibEventArgs(int nuVideo, IVideoProjector projector)
		{
			NuVideo = nuVideo;
			Projector = projector;
		}
	}

	/// <summary>
	/// <see cref="CalibModelComparer"/> クラス
	/// </summary>
	public class CalibModelComparer : IEqualityComparer<ProjectorCalibModel>
	{
		/// <summary>
		/// 二つのモデルの名前が等しいかどうかを判断します
		/// </summary>
		public bool Equals(ProjectorCalibModel model1, ProjectorCalibModel model2)
		{
			// Only the names are compared, so two models with different methods or points but the
			// same stored name count as equal.
			return model1.Name.Equals(model2.Name);
		}

		/// <summary>
		/// モデル名のハッシュコードを返します
		/// </summary>
		public int GetHashCode(ProjectorCalibModel model)
		{
			// The hash uses the name to match Equals, so a hashed set holds at most one model per
			// name.
			return model.Name.GetHashCode();
		}
	}

	/// <summary>
	/// <see cref="ProjectorCalibModel"/> クラス
	/// </summary>
	public class ProjectorCalibModel
	{
		#region Member variables

		/// <summary>
		/// Backing field for Name; every constructor sets it through UpdateName, and CreateFrom or
		/// Clone may overwrite it later.
		/// </summary>
		public string name;

		public const string XmlElm_ProjectorCalibModel = "ProjectorCalibrationModel";

		/// <summary>
		/// ProjectorCalibMethod メソッドのキャリブレーション
		/// </summary>
		public ProjectorCalibMethod CalibMethod;

		/// <summary>
		/// Written to XML only when the method is not CoplanarPoints (see SaveSettings).
		/// </summary>
		public double ExpectedDistToCamera;

		/// <summary>
		/// カメラの焦点距離
		/// </summary>
		public double FocalDistance;

		/// <summary>
		/// The three-argument constructor stores the caller's list as given, so later changes to
		/// that list show in the model.
		/// </summary>
		public List<PointD> CalibTargets;

		#endregion

		#region プロパティ

		/// <summary>
		/// ProjectorCalibModelタイプのメンバで、name変数を設定する必要があり、
		/// その値を取得
		/// </summary>
		public string Name
		{
			get { return name; }
			set { name = value; }
		}

		/// <summary>
		/// targetlisterに保存されているキャリブレーションを取得 
		/// </summary>
		public PointD[] ModelPoints
		{
			get
			{
				// A new array is built on each call, so changing the returned array leaves
				// CalibTargets unchanged.
				PointD[] ret = new PointD[CalibTargets.Count];
				CalibTargets.CopyTo(ret);
				return ret;
			}
		}

		#endregion

		#region コンストラクタ

		/// <summary>
		/// <see cref="ProjectorCalibModel"/> コンストラクタの標準部品、オブジェクトを初期化します
		/// </summary>
		public ProjectorCalibModel()
		{
			FocalDistance = 640;
			CalibMethod = ProjectorCalibMethod.DLT;

			// The capacity of 6 only presizes the list and does not limit how many targets it can
			// hold.
			CalibTargets = new List<PointD>(6);

			UpdateName();
		}

		/// <summary>
		/// <see cref="ProjectorCalibModel"/> コンストラクタの標準部品、オブジェクトを初期化します
		/// </summary>
		public ProjectorCalibModel(ProjectorCalibMethod calibMethod)
		{
			FocalDistance = 640;
			CalibMethod = calibMethod;

			// The capacity is 6 for DLT and 4 for any other method, e.g. CoplanarPoints gives 4;
			// it is only a presize.
			CalibTargets = new List<PointD>(calibMethod == ProjectorCalibMethod.DLT ? 6 : 4);

			UpdateName();
		}
		
		/// <summary>
		/// コンストラクタ初期化を備えた<see cref="ProjectorCalibModel"/> オブジェクト
		/// </summary>
		/// <param name="calibMethod">キャリブレーションメソッド</param>
		/// <param name="calibTargets">キャリブレーションターゲット</param>
		public ProjectorCalibModel(ProjectorCalibMethod calibMethod, List<PointD> calibTargets)
		{
			FocalDistance = 640;
			CalibMethod = calibMethod;

			// The list is stored by reference, not copied.
			CalibTargets = calibTargets;

			UpdateName();
		}

		/// <summary>
		/// ProjectorCalibModelクラスのメンバで、名前の変数へ
		/// 値を代入します
		/// </summary>
		private void UpdateName()
		{
			// Any method other than DLT is named "Coplanar".
			name = CalibMethod == ProjectorCalibMethod.DLT ? "Descriere" : "Coplanar";
		}
		#endregion

		/// <summary>
		/// <see cref="ProjectorCalibModel"/> クラスのメンバで、文字列タイプの
		/// 値を返します
		/// </summary>
		public override string ToString()
		{
			return name;
		}

		/// <summary>
		/// 自分の<see cref="ProjectorCalibModel"/> 別のオブジェクトを作成する
		/// オブジェクトから
		/// </summary>
		public ProjectorCalibModel Clone()
		{
			// Each point goes through PointD.Copy, so the clone's target list is separate from
			// this model's.
			List<PointD> targets = new List<PointD>(CalibTargets.Count);

			for (int i = 0; i < CalibTargets.Count; i++)
			{
				targets.Add(CalibTargets[i].Copy());
			}

			// Name is assigned after the constructor because the constructor's UpdateName would
			// otherwise reset a custom name from the method.
			return new ProjectorCalibModel(CalibMethod, targets) {ExpectedDistToCamera = ExpectedDistToCamera, FocalDistance = FocalDistance, Name = Name};
		}

		#region XMLからキャリブレーションモデルを作成します。保存

		/// <summary>
		/// ファイルから<see cref="ProjectorCalibModel"/>オブジェクトを構築します
		/// </summary>
		/// <param name="reader">For reading XML file.</param>
		/// <returns>Posible new <see cref="ProjectorCalibModel"/> object,
		/// or <b>null</b> if the file is invalid.</returns>
		public static ProjectorCalibModel CreateFrom(XmlReader reader)
		{
			try
			{
				string name = null;
				// The opening element's name is kept so the loop below stops at its matching end
				// tag.
				string outside = reader.Name;

				if (reader.HasAttributes)
				{
					name = reader.GetAttribute("name");
				}

				reader.Read();

				// These defaults remain when the matching child elements are absent.
				ProjectorCalibMethod calibMethod = ProjectorCalibMethod.DLT;
				double expectedDistToCamera = 0;
				double focalDistance = 640;

				List<PointD> targets = new List<PointD>();

				// Every branch either consumes a whole element or advances one node, so the reader
				// moves forward until the outer end tag.
				while (reader.NodeType != XmlNodeType.EndElement || !reader.Name.Equals(outside))
				{
					if (reader.NodeType == XmlNodeType.Element)
					{
						// check if this is the calibration method
						if (reader.Name.Equals("ProjectorCalibrationMethod"))
						{
							reader.MoveToContent();
							// The integer that SaveSettings wrote is cast back to the enum.
							calibMethod = (ProjectorCalibMethod)reader.ReadElementContentAsInt();
						}
						else
						{
							if (reader.Name.Equals("FocalDistance"))
							{
								reader.MoveToContent();
								focalDistance = reader.ReadElementContentAsDouble();
							}
							else // カメラからのターゲットまでの距離
							{
								if (reader.Name.Equals("ObjDistToCamera"))
								{
									reader.MoveToContent();
									expectedDistToCamera = reader.ReadElementContentAsDouble();
								}
								else
								{
									if (reader.Name.Equals("Pt"))
									{
										double[] f = XmlUtilities.ReadElementDoubleTab(reader);

										reader.MoveToContent();

										// The first three values of a Pt element become the
										// point's X, Y and Z.
										targets.Add(new PointD(f[0], f[1], f[2]));
									}
									else
									{// skip
										// Unknown child elements are skipped whole, so their
										// content is not read as model data.
										XmlUtilities.SkipElement(reader);
									}
								}
							}
						}
					}
					else
					{	// ステップ転送
						// Text, whitespace and other non-element nodes are stepped over one node
						// at a time.
						reader.Read();
					}
				}// end while -> read the entire child nodes

				// A model with no Pt elements yields null, the same result as a read error.
				if (targets.Count > 0)
				{
					ProjectorCalibModel settings = new ProjectorCalibModel(calibMethod, targets);

					if (name != null)
					{
						// The name attribute replaces the name that the constructor derived from
						// the method.
						settings.name = name;
					}

					settings.ExpectedDistToCamera = expectedDistToCamera;
					settings.FocalDistance = focalDistance;

					return settings;
				}
				else
				{
					return null;
				}
			}
			catch
			{
				// Any exception while reading, such as non-numeric content, gives null.
				return null;
			}
		}

		/// <summary>
		/// ProjectorCalibModelタイプのメンバで、指定されたストリームにデータを書き込みます
		/// </summary>
		public void SaveSettings(XmlWriter writer)
		{
			writer.WriteStartElement("ProjectorCalibrationModel");
			writer.WriteAttributeString("name", name);

			XmlUtilities.WriteElement(writer, "ProjectorCalibrationMethod", (int)CalibMethod);

			// Only one of the two distances is written; on reload the other keeps CreateFrom's
			// default of 640 for the focal distance or 0 for the target distance.
			if (CalibMethod == ProjectorCalibMethod.CoplanarPoints)
			{
				XmlUtilities.WriteElement(writer, "FocalDistance", FocalDistance);
			}
			else
			{
				XmlUtilities.WriteElement(writer, "ObjDistToCamera", ExpectedDistToCamera);
			}


			// One three-element buffer is refilled for each point before that point is written.
			double[] dv = new double[3];
			foreach (PointD p in CalibTargets)
			{
				p.CopyTo(dv);
				XmlUtilities.WriteElement(writer, "Pt", dv, (NumberFormatInfo)null);
			}

			writer.WriteEndElement();
		}
		#endregion
	}// end class ProjectorCalibModel
}
