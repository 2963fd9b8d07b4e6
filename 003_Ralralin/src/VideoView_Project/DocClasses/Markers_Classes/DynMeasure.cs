/*
 * Base class for a dynamic measure drawn over a video container. It keeps the start and end points
 * the user picks, the container size they were picked on, the marker numbers and names used, and
 * the pens, brushes and fonts for drawing. A measure starts in the constructor that takes a
 * container, or in OnMouseDown, takes its end point in OnMouseUp, and is cancelled by OnEscape,
 * which repaints a saved area from a scaled copy of the current video frame. AdaptToNativeVideo
 * later maps the points into native video coordinates, and PutTo and GetFrom write and read the
 * same fields in the same order.
 */
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;
using System.IO;
using Ralralin.Pref;
using Ralralin.Document_Forms.Markers;

namespace Ralralin.DocClasses.Markers_Classes
{
	//***********************************
	// classe gerant une mesure dynamique
	//***********************************
	public class DynMeasure : IDisposable
	{
		// TYPE ET COMPOSITION DE LA MESURE
		protected DynMeasureTypes	typeOfMeasure;
		protected string 			name;
		protected bool				visible;
		protected bool				changed;
		protected string 			unit;
		/// <summary>
		/// Only entries 0 to ptCnt-1 are used by the marker loops, but the arrays are never
		/// allocated here, and Copy fills existing arrays in place, so they must already be at
		/// least as long as the source's.
		/// </summary>
		protected int[]				markerNumbers;
		protected string[] 			markerNames;

		/// <summary>
		/// Stored one-based: NuVideo reads and writes the same value zero-based, so NuVideo = 0
		/// means Camera = 1.
		/// </summary>
		private int camera;

		// POINTS DE DEPART, DE DEPART PRECEDENT et DE FIN
		protected Point			startPt;
		protected Point			endPt;
		protected Point			prevPt;

		// GRAPHIC OBJECTS
		protected Pen				movPen;
		protected Pen				endPen;
		protected	Pen				endArcPen;
		protected SolidBrush		textBrush;
		protected SolidBrush		pieBrush;

		// container provided to draw its measure
		protected System.Windows.Forms.Control	container;
		
		// VIDEO SCALING VARIABLES
		protected Bitmap		videoBitmap;
		protected Bitmap		videoBitmapScaled;
		/// <summary>
		/// Rectangle.Empty means there is nothing to restore, and OnEscape then skips repainting.
		/// </summary>
		protected Rectangle		videoRectToRestore;

		// MEASURES DATAS
		protected bool			measureStarted;
		protected int			ptCnt;
		/// <summary>
		/// Container size at the moment the points were taken, and the divisor for point scaling,
		/// so it must not be zero when scaling.
		/// </summary>
		protected Size			measureSize;
		protected Size			videoSize;
		protected float			measure;
		/// <summary>
		/// Set again whenever Changed is set to true.
		/// </summary>
		protected bool			needInnerBuild;
		protected Font			font;
		protected Font			endFont;
		protected System.Globalization.NumberFormatInfo	numFormat;

		public virtual bool MeasureEnded { get { return false; } }
		
		//**************
		// INITIALISATION
		//**************
		public DynMeasure()
			: base() { visible = true; unit = ""; measure = Single.NaN; needInnerBuild = true; CommonInit(); }
		
		/// <summary>
		/// Starts the measure at once, so a later OnMouseDown keeps this start point.
		/// </summary>
		public DynMeasure(Control control, Size videoSize, Point startPoint)
		{
			visible = true; unit = ""; measure = Single.NaN; needInnerBuild = true;
			container = control;
			this.videoSize = videoSize;
			CommonInit();
			// set the starting informations (current screen size and start point)
			this.startPt = startPoint;
			if (container != null)
				this.measureSize = container.Size;
			this.measureStarted = true;

		}

		public string Name { get { return name; } set { name = value; } }
		
		public int				Camera { get { return camera; } set { camera = value; } }
		public	int				NuVideo { get { return	camera - 1; } set { camera = value + 1; } }
		public ICineContainer	CineContainer { get { return container	as ICineContainer; } set { container = value as Control; } }
		public	DynMeasureTypes DynMeasureType { get { return typeOfMeasure; } }
		public virtual string	DynMeasureTypeName { get { return ""; } }
		public	bool			Visible { get { return visible; } set { visible = value; } }
		/// <summary>
		/// Setting true also requests a rebuild; setting false leaves needInnerBuild as it was.
		/// </summary>
		public	bool			Changed { get { return changed; } set { changed = value; if (changed) needInnerBuild = true; } }
		public virtual float	Measure { get { return measure; } }
		/// <summary>
		/// numFormat is a culture-independent format, so "F1" gives one decimal with a dot, e.g.
		/// 12.34 with unit "°" gives "12.3°".
		/// </summary>
		public virtual string	MeasureText	{ get { return Measure.ToString("F1", numFormat) + Unit; } }
		public virtual string	Unit { get { return unit; } }
		public virtual string[]	MarkerNames	{ get { return markerNames; } }
		public virtual float	StartAngle { get { return 0.0f; } }

		protected virtual Color EndColor { get { return Color.White; } }
		protected virtual Color TextColor { get { return Color.White; } }
		protected virtual Color PieColor { get { return Color.White; } }

		//***********************
		// ACCESSEUR DES ATTRIBUTS
		//***********************
		public virtual DynMeasure Copy()
		{
		 return null;
		}
		/// <summary>
		/// Shares the container reference and copies marker arrays element by element; points and
		/// the measured value are not copied, and the copy starts as unchanged.
		/// </summary>
		public virtual void Copy(DynMeasure srcDynMeasure)
		{
			container = srcDynMeasure.container;
			typeOfMeasure = srcDynMeasure.typeOfMeasure;
			name = srcDynMeasure.Name;
			visible = srcDynMeasure.Visible;
			camera = srcDynMeasure.camera;
			ptCnt = srcDynMeasure.ptCnt;
			srcDynMeasure.markerNumbers.CopyTo(markerNumbers, 0);
			srcDynMeasure.markerNames.CopyTo(markerNames, 0);
			unit = srcDynMeasure.unit;
			changed = false;
		}
		
		//*********************************
		// INITIALISATION DES OBJETS GRAPHQ
		//*********************************
		protected virtual void CommonInit()
		{
			CreateGraphicObjects();
			numFormat = new System.Globalization.NumberFormatInfo();
			numFormat.NumberDecimalDigits = 1;
			if (container != null)
			{
				container.Focus();
				UpdateVideoBitmap();
			}
		}

		/// <summary>
		/// Only acts for a VideoPanel: it keeps the current frame plus a copy resized to the panel,
		/// so OnEscape can copy pixels using panel coordinates; older bitmaps are disposed first.
		/// </summary>
		protected void UpdateVideoBitmap()
		{
			// mise a jour de la source video pour restauration dans le cas d'annulation de mesure
			VideoPanel panel = container as VideoPanel;
			if (panel != null)
			{
				DraleTix.DSGraph videoPlayer = panel.VideoPlayer;
				if (videoBitmap != null) videoBitmap.Dispose();
				videoBitmap = videoPlayer.GetCurrentImage();
				if (videoBitmapScaled != null)
					videoBitmapScaled.Dispose();
				videoBitmapScaled = new Bitmap(videoBitmap, panel.Size);
				videoRectToRestore = Rectangle.Empty;
			}
		}

		public virtual void Dispose()
		{
			DisposeGraphicObjects();
			// The scaled bitmap is made together with the frame, so it is released inside the same
			// check.
			if (videoBitmap != null)
			{
				videoBitmap.Dispose();
				if (videoBitmapScaled != null)
					videoBitmapScaled.Dispose();
			}
		}
		
		/// <summary>
		/// Creates only missing objects, so DrawMeasure can call it on every draw and objects come
		/// back after DisposeGraphicObjects. Colours come from virtual properties; font is two
		/// points larger than endFont.
		/// </summary>
		protected virtual void CreateGraphicObjects()
		{
			// mov pen
			if (movPen == null)
				movPen = new Pen(EndColor, 1.0f);
			if (endPen == null)
				endPen = new Pen(EndColor, 2.0f);
			if (endArcPen == null)
				endArcPen = new Pen(EndColor, 2.0f);
			// pie brush
			if (pieBrush == null)
				pieBrush = new SolidBrush(PieColor);
			if (textBrush == null)
				textBrush = new SolidBrush(TextColor);
			if (font == null)
				font = new Font("Arial",
					Preferences.Measures.MeasuresFontSize + 2, FontStyle.Regular);
			if (endFont == null)
				endFont = new System.Drawing.Font("Arial",
					Preferences.Measures.MeasuresFontSize, FontStyle.Regular);
		}

		/// <summary>
		/// Each object is set to null after disposal so CreateGraphicObjects will rebuild it.
		/// </summary>
		public virtual void DisposeGraphicObjects()
		{
			if (movPen != null)
			{
				movPen.Dispose();
				movPen = null;
			}

			if (endPen != null)
			{
				endPen.Dispose();
				endPen = null;
			}

			if (endArcPen != null)
			{
				endArcPen.Dispose();
				endArcPen = null;
			}
			// pie brush
			if (pieBrush != null)
			{
				pieBrush.Dispose();
				pieBrush = null;
			}

			if (textBrush != null)
			{
				textBrush.Dispose();
				textBrush = null;
			}

			if (font != null)
			{
				font.Dispose();
				font = null;
			}

			if (endFont != null)
			{
				endFont.Dispose();
				endFont = null;
			}
		}
		
		// mise a jour des noms de marqueurs en fonction des numeros
		public virtual void UpdateNamesFrom(CMarkers markers)
		{
			if (markers == null)
				return;
			// The marker returned by GetMarkerByNumber is used directly, so each stored number
			// must match an existing marker.
			for (int i = 0; i < ptCnt; i++)
				markerNames[i] = markers.GetMarkerByNumber(markerNumbers[i]).Name;

		}

		// mise a jour des numeros de marqueurs en fonction des noms
		public virtual void UpdateNumbersFrom(CMarkers markers)
		{
			if (markers == null)
				return;
			for (int i = 0; i < ptCnt; i++)
				markerNumbers[i] = markers.GetNumberByName(markerNames[i]);

		}
		
		//*****************
		// FCTS DE GESTION
		//*****************
		public virtual void OnMouseDown(Point startPt)
		{
			// Ignored once started, so the constructor's start point is kept.
			if (!measureStarted)
			{
				this.measureSize = container.Size;
				this.startPt = startPt;
				this.measureStarted = true;
			}
		}
		
		/// <summary>
		/// Scans only the first ptCnt entries.
		/// </summary>
		public virtual bool MarkerAlreadyPointed(int markerNum)
		{
			for (int i = 0; i < ptCnt; i++)
				if (this.markerNumbers[i] == markerNum)
					return true;
			return false;
		}
		
		public virtual void OnMouseMove(Point currPt)
		{
		}

		public virtual void OnMouseUp(Point endPt)
		{
			// on stocke le point courant de fin
			this.endPt = endPt;
			// on stocke le la taille de l'ecran qui a ete utilisee pour dessiner
			this.measureSize = container.Size;
		}

		/// <summary>
		/// The base ignores markerIdx and behaves like the single-point overload.
		/// </summary>
		public virtual void OnMouseUp(int markerIdx, Point position)
		{
			// on stocke le point courant de fin
			this.endPt = position;
			// on stocke le la taille de l'ecran qui a ete utilisee pour dessiner
			this.measureSize = container.Size;
		}

		public virtual void OnEscape()
		{
			// The scaled frame matches the panel size, so the same rectangle is both source and
			// destination.
			if (container != null && videoBitmapScaled != null && !videoRectToRestore.Equals(Rectangle.Empty))
			{
				//restauration de l'image
				Graphics g = container.CreateGraphics();
				g.DrawImage(videoBitmapScaled, videoRectToRestore,
					videoRectToRestore, GraphicsUnit.Pixel);
				g.Dispose();
			}
			// Forgets all pointed markers.
			ptCnt = 0;
		}

		public virtual void DrawMeasure(ICineContainer cineContainer, UGraphics g, float timeValue)
		{
			// Rebuilds any disposed graphic objects before the subclass hook; the base draws
			// nothing itself.
			CreateGraphicObjects();
			InitBeforeDrawing(cineContainer);
		}

		protected virtual void InitBeforeDrawing(ICineContainer cineContainer) {}

		/// <summary>
		/// Integer math, multiplying before dividing: container 400x300, video 800x600, point
		/// (100,50) becomes (200,100).
		/// </summary>
		protected Point ScalePtToVideo(Point Pt)
		{
			return new Point((Pt.X*videoSize.Width/measureSize.Width),
				(Pt.Y*videoSize.Height/measureSize.Height));
		}

		//**********************
		// REORIENTATION DE LA MESURE EN FONCTION DU SCALING
		//**********************
		Rectangle	srcVideoRect, nativeVideoRect;
		/// <summary>
		/// Order matters: the points are converted with the old measureSize, which is replaced by
		/// the native size only afterwards.
		/// </summary>
		public virtual void AdaptToNativeVideo(Rectangle srcRect, Rectangle nativeRect)
		{
			this.srcVideoRect = srcRect;
			this.nativeVideoRect = nativeRect;
			// on remet les points et la taille de mesure a l'echelle d'origine de la video
			AdaptPointsToNativeVideo();

			this.measureSize = nativeRect.Size;
		}

		protected virtual void AdaptPointsToNativeVideo()
		{
			// on remet les points et la taille de mesure a l'echelle d'origine de la video
			this.startPt = PointToNativeVideoPoint(startPt);
			this.endPt = PointToNativeVideoPoint(endPt);
		}

		protected	Point PointToNativeVideoPoint(Point Pt)
		{
			// Example: srcVideoRect (10,20,640,480), measureSize 320x240, point (100,50) gives
			// (10+200, 20+100) = (210,120).
			return new Point(
				this.srcVideoRect.Left+(Pt.X*this.srcVideoRect.Width/this.measureSize.Width),
				this.srcVideoRect.Top+(Pt.Y*this.srcVideoRect.Height/this.measureSize.Height));
		}


		protected Size SizeToNativeVideoSize(Size size)
		{
			// Scales by the source-to-native ratio: size 100x50 with source 640x480 and native
			// 320x240 gives 200x100.
			return new Size(size.Width*srcVideoRect.Width/this.nativeVideoRect.Width,
				size.Height*srcVideoRect.Height/this.nativeVideoRect.Height);
		}

		public virtual void FinishBuild(CMarkers markers)
		{
		}

		//****************************
		// SAUVEGARDE ET RESTAURATION
		//****************************
		public virtual void PutTo(BinaryWriter bWriter)
		{
			// The type comes first and GetFrom starts after it; the remaining fields must stay in
			// the same order as GetFrom reads them. BinaryWriter throws on a null string, so name
			// and Unit must be set.
			bWriter.Write((int)typeOfMeasure);
			bWriter.Write(name);
			bWriter.Write(visible);
			bWriter.Write(camera);
			// Writes the Unit property, so an overriding subclass saves its own unit text.
			bWriter.Write(Unit);
			bWriter.Write(ptCnt);
			// Writes markerNames.Length names, not ptCnt, so the array length fixes the record
			// size.
			for (int i = 0; i < markerNames.Length; i++)
				bWriter.Write(markerNames[i]);
		}

		public virtual void GetFrom(BinaryReader bReader, int version)
		{
			// The base ignores version; the number of names read is set by the existing array
			// length.
			name = bReader.ReadString();
			visible = bReader.ReadBoolean();
			camera = bReader.ReadInt32();
			unit = bReader.ReadString();
			ptCnt = bReader.ReadInt32();
			for (int i = 0; i < markerNames.Length; i++)
				markerNames[i] = bReader.ReadString();
		}

		public static DynMeasure CreateMeasure(DynMeasureTypes measureType)
		{
			DynMeasure dynMeas = null;
			// Any type not listed returns null.
			switch (measureType)
			{
				case DynMeasureTypes.Angle3Pts:
					dynMeas = new DynAngle3Pts();
					break;
				case DynMeasureTypes.AngleHori:
					dynMeas = new DynAngleH();
					break;
				case DynMeasureTypes.AngleVerti:
					dynMeas = new DynAngleV();
					break;
			}
			return dynMeas;
		}
	}
}
