/*
 * Draws overlays onto video frame bitmaps and hosts the settings dialog that edits them. OverlayOn
 * is the per-frame entry point: it draws up to two pictures through lazily created static
 * PictureArtefact instances and records where each one landed. It then draws the test-info block,
 * which uses those rectangles to stay clear of a picture in the same corner, and finally the
 * one-line comment. Pictures, brushes and rectangles are static and shared across calls until
 * CleanOverlay releases them. The form copies Preferences.VideoScreen values into its controls on
 * construction and writes them back when it closes.
 */
using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.Windows.Forms;
using System.IO;

using Ralralin.Pref;
using Ralralin.Utility_classes;

namespace Ralralin.Application_Forms.Pref
				{
				public class VideoScreenOverlaySetupForm : Form
								{
								/// <summary>
								/// Holds one picture overlay's settings and the image loaded for
								/// it. A multi-frame image is split into separate frames on first
								/// use, and successive DrawPicture calls then step through those
								/// frames.
								/// </summary>
								private class PictureArtefact : IDisposable
												{
												/// <summary>
												/// Settings read on every draw: source, file, size
												/// ratio and position.
												/// </summary>
												private PictureOverlay Overlay;
												/// <summary>
												/// Loaded on the first successful draw and kept until
												/// Dispose, so changing the source or file has no
												/// effect until this instance is replaced.
												/// </summary>
												private Image Photo;
												/// <summary>
												/// One image per time frame, filled only when the
												/// loaded photo has more than one frame; otherwise it
												/// stays null and Photo is drawn directly.
												/// </summary>
												private Image [] PhotoFrames;
												/// <summary>
												/// FrameNb is the index of the frame shown next. L
												/// counts the DrawPicture calls made since the last
												/// frame advance and starts again at 1 after each
												/// advance.
												/// </summary>
												private int FrameNb, L;
												/// <summary>
												/// Taken from the document once, at construction; L
												/// divided by this rate is compared with T to decide
												/// when to advance.
												/// </summary>
												private double PhotoFrameRate;
												/// <summary>
												/// Threshold read from the image's property item and
												/// scaled by 0.01; it stays 0 if that item is not
												/// read.
												/// </summary>
												private double T;
								
												public PictureArtefact(CDocument Doc, PictureOverlay PX)
																{
																// The document is used only for its frame rate; the
																// overlay settings are kept by reference and read on
																// each draw.
																PhotoFrameRate=Doc.FrameRate;
																Overlay=PX;
																}

												/// <summary>
												/// Disposes every cloned frame and the photo, then
												/// nulls them so a second Dispose call does nothing.
												/// </summary>
												public void Dispose()
																{
																if(PhotoFrames!=null)
																				{
																				foreach(Image Ix in PhotoFrames)
																								Ix.Dispose();
																				
																				PhotoFrames=null;
																				}
												
																if(Photo!=null)
																				{																				
																				Photo.Dispose();
																				Photo=null;
																				} 																					
																}
								

//******************************************************************************
								public Rectangle DrawPicture(Bitmap BM, Graphics G)// If a picture is overlaid , return the rectangle hosting this image
												{
												// With no source, nothing is loaded or drawn and the
												// caller gets an empty rectangle, which has zero
												// height for the test-info layout.
												if(Overlay.PictureSrc==SAGAControlsLib1.PictureSource.none)
																return Rectangle.Empty;
								
												try
																{
																Image Im=null;
								
																// Loading happens only while Photo is null. A
																// missing or unreadable user file leaves it null, so
																// the load is tried again on every call.
																if(Photo==null && Overlay.PictureSrc!=SAGAControlsLib1.PictureSource.none)
																				{
																				// The live capture frame is cloned because Dispose
																				// later disposes Photo, and the clone keeps the
																				// shared startup image out of that.
																				if(Overlay.PictureSrc==SAGAControlsLib1.PictureSource.defaultPhoto)
																								Photo=Preferences.Generalities.GetDefaultPhoto();
																								
																				else if(Overlay.PictureSrc==SAGAControlsLib1.PictureSource.liveCaptureFrame)
																								Photo=(Image)Program.startup.Photo.Clone();
																								
																				else if(Overlay.PictureSrc==SAGAControlsLib1.PictureSource.userFile)
																								{
																								// A null path or a file that does not exist skips
																								// loading without throwing.
																								if(Overlay.PictureFile!=null && File.Exists(Overlay.PictureFile))
																												{
																												Image IX=GifWriter.ImageFromFile(Overlay.PictureFile);
																								
																												if(IX!=null)
																																{
																																Photo=IX;
																																}
																												}
																								}
																				if(Photo!=null)
																								{
								//Si c'est un gif, l'animer !
																								int FrameCount=Array.IndexOf(Photo.FrameDimensionsList, FrameDimension.Time.Guid)<0?1:Photo.GetFrameCount(FrameDimension.Time);
																
																								if(FrameCount>1)// Image is a Gif with more than 1 image
																												{
																												PhotoFrames=new Image[FrameCount];
																				
																												for(int I=0;I<FrameCount;I++)
																																{
																																Photo.SelectActiveFrame(FrameDimension.Time, I);
																																PhotoFrames[I]=(Image)Photo.Clone();
																																}
																				
																												FrameNb=0;	
																												// The first call shows frame 0 and leaves FrameNb at
																												// 1, so the next call continues from frame 1.
																												Im=PhotoFrames[FrameNb++];
																
																												PropertyItem PIx=Photo.GetPropertyItem(0x5100);
																		
																												if(PIx!=null)
																																{
																																// The first four bytes are read as an Int32 and
																																// scaled by 0.01. For example, a value of 10 gives
																																// T=0.1.
																																T=BitConverter.ToInt32(PIx.Value, 0)*0.01;
																																L=1;
																																}
																												}																											
																								else
																												Im=Photo;
																			
																								}
																				}
																else if(PhotoFrames!=null && PhotoFrames.Length>1)
																				{
																				Im=PhotoFrames[FrameNb];
																
																				// With T=0.1 and a frame rate of 25, the ratios are
																				// 1/25=0.04, then 0.08, then 0.12. Only the third
																				// exceeds T, so each frame is drawn on three calls
																				// before FrameNb moves on and wraps modulo the frame
																				// count.
																				if(L/PhotoFrameRate>T)
																								{
																								FrameNb++;
																								FrameNb%=PhotoFrames.Length;
																								
																								L=1;
																								}
																				else
																								L++;
																				}
																else
																				Im=Photo;
																
																// D starts at the photo's native size and is
																// replaced by the ratio switch below. The size
																// always comes from Photo, not from the current
																// frame Im.
																Size D=Photo.Size;																
																				
																if(Photo!=null)
																				{
																				// Each ratio is a right shift of both sides. For
																				// example, 640x480 becomes 20x15 with s32, 160x120
																				// with s4 and 320x240 with s2.
																				switch(Overlay.PictureSizeRatio)
																								{
																								case SAGAControlsLib1.PictureSizeRatio.s32:
																								D=new Size(Photo.Width>>5, Photo.Height>>5);
																								break;
										
																								case SAGAControlsLib1.PictureSizeRatio.s16:
																								D=new Size(Photo.Width>>4, Photo.Height>>4);
																								break;
							
																								case SAGAControlsLib1.PictureSizeRatio.s8:
																								D=new Size(Photo.Width>>3, Photo.Height>>3);
																								break;
		
																								case SAGAControlsLib1.PictureSizeRatio.s4:
																								D=new Size(Photo.Width>>2, Photo.Height>>2);
																								break;

																								case SAGAControlsLib1.PictureSizeRatio.s2:
																								D=new Size(Photo.Width>>1, Photo.Height>>1);
																								break;

																								case SAGAControlsLib1.PictureSizeRatio.full:
																								default:
																								D=Photo.Size;
																								break;
																								}
										
																				Point Px;
																				
																				// The corner is computed from the bitmap and the
																				// scaled size. For a 640x480 bitmap and a 160x120
																				// picture, bottomRight gives (480,360). Any unlisted
																				// position falls back to the top-left corner.
																				switch(Overlay.PicturePosition)
																								{									
																								case SAGAControlsLib1.Position.bottomLeft:
																								Px=new Point(0, BM.Height-D.Height);
																								break;

																								case SAGAControlsLib1.Position.bottomRight:
																								Px=new Point(BM.Width-D.Width, BM.Height-D.Height);
																								break;
																								
																								case SAGAControlsLib1.Position.topRight:
																								Px=new Point(BM.Width-D.Width, 0);
																								break;

																								case SAGAControlsLib1.Position.topLeft:
																								default:
																								Px=new Point(0, 0);
																								break;
																								}
																
																				// Full size draws with only a location, at the
																				// image's own size. The other ratios draw scaled
																				// into the rectangle D.
																				if(Overlay.PictureSizeRatio==SAGAControlsLib1.PictureSizeRatio.full)
																								G.DrawImage(Im, Px);
																				else
																								G.DrawImage(Im, new Rectangle(Px, D));
																
																				// The returned rectangle is stored by OverlayOn and
																				// read by TestInfo_Overlay to shift text away from a
																				// picture in the same corner.
																				return new Rectangle(Px, D);
																				}
											
																return Rectangle.Empty;
																}
												catch
																{
																// Any failure while loading or drawing gives an
																// empty rectangle, so the frame is still produced
																// without this picture.
																return Rectangle.Empty;
																}
												}
								}
								
/*********************************************************************************/				
								private static PictureArtefact Pixel1, Pixel2;
								/// <summary>
								/// Created on first use and reused on later frames, with only the
								/// color refreshed from preferences each time. They are disposed by
								/// CleanOverlay or by the form's color-change handlers.
								/// </summary>
								private static SolidBrush Brush_Txt_Overlay, Brush_Comment_Overlay;
								/// <summary>
								/// Set on each OverlayOn call before the text is drawn;
								/// Rectangle.Empty means no picture was drawn in that slot.
								/// </summary>
								private static Rectangle PictureRectangle1, PictureRectangle2;

								private System.ComponentModel.IContainer components;
								private System.Windows.Forms.Label label1;
								private System.Windows.Forms.ComboBox comboBox1;
								private System.Windows.Forms.Label label2;
								private System.Windows.Forms.Label label3;
								private System.Windows.Forms.ComboBox comboBox2;
								private System.Windows.Forms.Label label5;
								private System.Windows.Forms.Label label7;
								private System.Windows.Forms.RadioButton commentUpRadioButton;
								private System.Windows.Forms.RadioButton commentDownRadioButton;
								private System.Windows.Forms.Panel panel3;
								private System.Windows.Forms.ToolTip toolTip1;
								private System.Windows.Forms.GroupBox Comment_GroupBox;
								private System.Windows.Forms.GroupBox TestInfo_GroupBox;
								private System.Windows.Forms.GroupBox groupBox9;
								private System.Windows.Forms.GroupBox groupBox7;
								private SAGAControlsLib1.ImageOverlayUserControl imageOverlayUserControl1;
								private SAGAControlsLib1.ImageOverlayUserControl imageOverlayUserControl2;
								private Ralralin.UserControls.FontSetupUserControl fontSetupUserControl2;
								private Ralralin.UserControls.FontSetupUserControl fontSetupUserControl1;
								private SAGAControlsLib1.PositionLRTB_UserControl positionLRTB_UserControl1;

								/// <summary>
								/// Draws onto BM in place. The two pictures must be drawn before
								/// the test info, because TestInfo_Overlay reads the rectangles
								/// they store. The comment is drawn last, so it appears over the
								/// other overlays.
								/// </summary>
								public static void OverlayOn(Bitmap BM, CDocument Doc, double time)
												{
												Graphics G=null;
								
												try
																{
																G=Graphics.FromImage(BM);
																
																// Each artefact is created once with the current
																// overlay settings object and then reused on every
																// later frame until CleanOverlay clears it.
																if(Pixel1==null)
																				Pixel1=new PictureArtefact(Doc, Preferences.VideoScreen.PictureOverlay1);

																PictureRectangle1=Pixel1.DrawPicture(BM, G);
																
																if(Pixel2==null)
																				Pixel2=new PictureArtefact(Doc, Preferences.VideoScreen.PictureOverlay2);

																PictureRectangle2=Pixel2.DrawPicture(BM, G);
								
																if(Preferences.VideoScreen.OverlayTestInfo!=TestInfoMode.none)
																				TestInfo_Overlay(BM, G, Doc);
																				
																if(Preferences.VideoScreen.OverlayCommentMode!=CommentMode.none)
																				Comment_Overlay(BM, G, Doc);	
																}
												catch
																{
																// An exception stops the remaining overlays for this
																// frame only; the finally block still disposes the
																// Graphics.
																return;
																}
												finally
																{
																if(G!=null)
																				G.Dispose();
																}
												}

								/// <summary>
								/// Index 0 disables the test-info font, label and position
								/// controls. StorePreferences casts the index straight to
								/// TestInfoMode, so the item order must follow the enum values.
								/// </summary>
								private void comboBox1_SelectedIndexChanged(object sender, EventArgs e)
												{
												bool Enabled;
												label2.Enabled=Enabled=fontSetupUserControl1.Enabled=(comboBox1.SelectedIndex!=0);
												positionLRTB_UserControl1.Enabled=Enabled;
												}

								/// <summary>
								/// Same rule for the comment: index 0 disables the font control,
								/// the up/down panel and its label, and the index is cast to
								/// CommentMode on store.
								/// </summary>
								private void comboBox2_SelectedIndexChanged(object sender, EventArgs e)
												{
												bool Enabled;
												fontSetupUserControl2.Enabled=Enabled=panel3.Enabled=(comboBox2.SelectedIndex!=0);
												label5.Enabled=Enabled;
												}

								/// <summary>
								/// Releases both cached pictures and both brushes so that the next
								/// OverlayOn reloads the images and recreates the brushes from
								/// current preferences.
								/// </summary>
								public static void CleanOverlay()
												{
													if(Pixel1!=null)
													{
														Pixel1.Dispose();
														Pixel1=null;
													}
													
													if(Pixel2!=null)
													{
														Pixel2.Dispose();
														Pixel2=null;
													}
													
													if(Brush_Txt_Overlay!=null)
													{
														Brush_Txt_Overlay.Dispose();
														Brush_Txt_Overlay = null;		
													}
													
													if(Brush_Comment_Overlay != null)
													{
														Brush_Comment_Overlay.Dispose();
														Brush_Comment_Overlay = null;
													}
												}

								/// <summary>
								/// Draws the document name, and depending on the mode also the date
								/// and time, as a block of lines at the chosen corner, aligned
								/// within the width of the widest of the three strings.
								/// </summary>
								private static void TestInfo_Overlay(Bitmap B, Graphics G, CDocument Doc)
												{
												try
																{
																if(Preferences.VideoScreen.OverlayTestInfo==TestInfoMode.none)
																				return;
	
																Font F=Preferences.VideoScreen.OverlayTestInfoFont;

																// H is the block height, one font height per line.
																// nameDate doubles it and nameDateHour triples it;
																// any other mode keeps a single line.
																int H=F.Height;

																if(Preferences.VideoScreen.OverlayTestInfo==TestInfoMode.nameDate)
																				H<<=1;
																else if(Preferences.VideoScreen.OverlayTestInfo==TestInfoMode.nameDateHour)
																				H*=3;
																				
																SizeF SX1=G.MeasureString(Doc.Name, F);
																SizeF SX2=G.MeasureString(Doc.Date, F);
																SizeF SX3=G.MeasureString(Doc.Time, F);
																
																// Wx is the widest of the three measured strings,
																// whatever the mode. For example, widths 120, 80 and
																// 60 give Wx=120.
																int Wx=(int)(SX1.Width>SX2.Width?
																				(SX1.Width>SX3.Width?SX1.Width:SX3.Width):
																				(SX2.Width>SX3.Width?SX2.Width:SX3.Width));
																
																PointF Start=PointF.Empty;
									
																// When the text shares a corner with picture 1, it
																// is moved below a top picture or above a bottom one
																// by that picture's height. Picture 1 is tested
																// first, so if both pictures share the corner only
																// picture 1's height is used.
																if(Preferences.VideoScreen.OverlayTestInfoPosition==Preferences.VideoScreen.PictureOverlay1.PicturePosition)
																				{																
																				switch(Preferences.VideoScreen.OverlayTestInfoPosition)
																								{
																								case SAGAControlsLib1.Position.topLeft:
																								Start=new PointF(0, PictureRectangle1.Height);
																								break;
						
																								case SAGAControlsLib1.Position.topRight:
																								Start=new PointF(B.Width-Wx, PictureRectangle1.Height);
																								break;
																								
																								case SAGAControlsLib1.Position.bottomRight:
																								Start=new PointF(B.Width-Wx, B.Height-H-PictureRectangle1.Height);
																								break;
									
																								case SAGAControlsLib1.Position.bottomLeft:
																								Start=new PointF(0, B.Height-H-PictureRectangle1.Height);
																								break;
																								
																								// An unlisted position leaves Start at (0,0).
																								default:
																								break;
																								}
																				}
																else if(Preferences.VideoScreen.OverlayTestInfoPosition==Preferences.VideoScreen.PictureOverlay2.PicturePosition)
																				{																
																				switch(Preferences.VideoScreen.OverlayTestInfoPosition)
																								{
																								case SAGAControlsLib1.Position.topLeft:
																								Start=new PointF(0, PictureRectangle2.Height);
																								break;
						
																								case SAGAControlsLib1.Position.topRight:
																								Start=new PointF(B.Width-Wx, PictureRectangle2.Height);
																								break;
																								
																								case SAGAControlsLib1.Position.bottomRight:
																								Start=new PointF(B.Width-Wx, B.Height-H-PictureRectangle2.Height);
																								break;
									
																								case SAGAControlsLib1.Position.bottomLeft:
																								Start=new PointF(0, B.Height-H-PictureRectangle2.Height);
																								break;
																								
																								default:
																								break;
																								}
																				}
																else	
																				{											
																				switch(Preferences.VideoScreen.OverlayTestInfoPosition)
																								{
																								case SAGAControlsLib1.Position.topLeft:
																								Start=new PointF(0, 0);
																								break;
						
																								case SAGAControlsLib1.Position.topRight:
																								Start=new PointF(B.Width-Wx, 0);
																								break;
																								
																								case SAGAControlsLib1.Position.bottomRight:
																								Start=new PointF(B.Width-Wx, B.Height-H);
																								break;
									
																								case SAGAControlsLib1.Position.bottomLeft:
																								Start=new PointF(0, B.Height-H);
																								break;
																								
																								default:
																								break;
																								}
																				}
																				
																if(Brush_Txt_Overlay==null)
																				Brush_Txt_Overlay=new SolidBrush(Preferences.VideoScreen.OverlayTestInfoColor);
																else
																				Brush_Txt_Overlay.Color=Preferences.VideoScreen.OverlayTestInfoColor;

																// Lines are stacked one font height apart. The >=
																// tests rely on nameDateHour being greater than
																// nameDate, so the higher mode draws all three
																// lines.
																if(Preferences.VideoScreen.OverlayTestInfoHAlignment==HorizontalAlignment.Left)
																				{
																				G.DrawString(Doc.Name, F, Brush_Txt_Overlay, 
																								Start);
																								
																				if(Preferences.VideoScreen.OverlayTestInfo>=TestInfoMode.nameDate)
																								{
																								G.DrawString(Doc.Date, F, Brush_Txt_Overlay, 
																												Start.X, Start.Y+F.Height);

																								if(Preferences.VideoScreen.OverlayTestInfo>=TestInfoMode.nameDateHour)
																												G.DrawString(Doc.Time, F, Brush_Txt_Overlay, 
																																Start.X, Start.Y+F.Height*2);
																					
																								}																				
																				}
																else if(Preferences.VideoScreen.OverlayTestInfoHAlignment==HorizontalAlignment.Center)
																				{
																				// Each line is centred inside the block. For
																				// example, with Wx=120 and a date width of 80, the
																				// date starts 20 pixels to the right of Start.X.
																				G.DrawString(Doc.Name, F, Brush_Txt_Overlay, 
																								Start.X+(Wx-SX1.Width)/2, Start.Y);
																								
																				if(Preferences.VideoScreen.OverlayTestInfo>=TestInfoMode.nameDate)
																								{
																								G.DrawString(Doc.Date, F, Brush_Txt_Overlay, 
																												Start.X+(Wx-SX2.Width)/2, Start.Y+F.Height);

																								if(Preferences.VideoScreen.OverlayTestInfo>=TestInfoMode.nameDateHour)
																												G.DrawString(Doc.Time, F, Brush_Txt_Overlay, 
																																Start.X+(Wx-SX3.Width)/2, Start.Y+F.Height*2);
																					
																								}																				
																				}
																else	//Right aligned
																				{
																				// Each line ends at the block's right edge,
																				// Start.X+Wx.
																				G.DrawString(Doc.Name, F, Brush_Txt_Overlay, 
																								Start.X+Wx-SX1.Width, Start.Y);
																								
																				if(Preferences.VideoScreen.OverlayTestInfo>=TestInfoMode.nameDate)
																								{
																								G.DrawString(Doc.Date, F, Brush_Txt_Overlay, 
																												Start.X+Wx-SX2.Width, Start.Y+F.Height);

																								if(Preferences.VideoScreen.OverlayTestInfo>=TestInfoMode.nameDateHour)
																												G.DrawString(Doc.Time, F, Brush_Txt_Overlay, 
																																Start.X+Wx-SX3.Width, Start.Y+F.Height*2);
																					
																								}																				
																				}
																				

																}
												catch
																{
																// Any failure skips the test info for this frame
																// without affecting the comment overlay drawn after
																// it.
																return;
																}
												}

							/// <summary>
							/// Draws one line of text across the top or bottom edge of the frame,
							/// using a preferences font, color and alignment.
							/// </summary>
							private static void Comment_Overlay(Bitmap B, Graphics G, CDocument Doc)
												{
												try
																{
																if(Preferences.VideoScreen.OverlayCommentMode==CommentMode.none)
																				return;
																				
																string S=null;

																// The two name/date modes build the text from the
																// document. Any other non-none mode uses the startup
																// comment text instead.
																if(Preferences.VideoScreen.OverlayCommentMode==CommentMode.nameDate)
																				S=Doc.Name+" - "+Doc.Date;
																else if(Preferences.VideoScreen.OverlayCommentMode==CommentMode.nameDateHour)
																				S=Doc.Name+" - "+Doc.Date+" - "+Doc.Time;
																else
																				S=Program.startup.Comment;
																				
																Font F=Preferences.VideoScreen.OverlayCommentFont;
																
																SizeF Wx=G.MeasureString(S, F);

																if(Brush_Comment_Overlay==null)
																				Brush_Comment_Overlay=new SolidBrush(Preferences.VideoScreen.OverlayCommentColor);
																else
																				Brush_Comment_Overlay.Color=Preferences.VideoScreen.OverlayCommentColor;

																// Bottom placement puts the text's measured height
																// flush with the lower edge; otherwise the text
																// starts at y=0.
																int Y=Preferences.VideoScreen.OverlayCommentBottom?(int)(B.Height-Wx.Height):0;
																int X;
																
																if(Preferences.VideoScreen.OverlayCommentHAlignment==HorizontalAlignment.Left)
																				X=0;
																else if(Preferences.VideoScreen.OverlayCommentHAlignment==HorizontalAlignment.Center)
																				X=(int)(B.Width-Wx.Width)/2;
																else
																				X=(int)(B.Width-Wx.Width);

																G.DrawString(S, F, Brush_Comment_Overlay, X, Y);

																}
												catch
																{
																return;
																}
												}
					

								/// <summary>
								/// Dropping the brush forces TestInfo_Overlay to create a new one
								/// on its next draw.
								/// </summary>
								private void fontSetupUserControl1_ForeColorChanged(object sender, EventArgs e)
{
if (Brush_Txt_Overlay != null)
{
Brush_Txt_Overlay.Dispose();
Brush_Txt_Overlay = null;
}
}

private void fontSetupUserControl2_ForeColorChanged(object sender, EventArgs e)
{
if (Brush_Comment_Overlay != null)
{
Brush_Comment_Overlay.Dispose();
Brush_Comment_Overlay = null;
}
}
/// <summary>
/// The combo boxes' SelectedIndexChanged handlers are wired in InitializeComponent, so
/// SetPreferences setting their indices also applies the enabled states of the dependent controls.
/// </summary>
public VideoScreenOverlaySetupForm()
				{
				InitializeComponent();
				
				this.Icon=Resources.ResMan.ReconstructIcon();
				this.fontSetupUserControl1.ForeColorChanged += new EventHandler(this.fontSetupUserControl1_ForeColorChanged);
				this.fontSetupUserControl2.ForeColorChanged += new EventHandler(this.fontSetupUserControl2_ForeColorChanged);
				
				this.SetPreferences();
				}

/// <summary>
/// Preferences are written back after the base handler runs, whatever e.Cancel holds at that point.
/// </summary>
protected override void OnClosing(System.ComponentModel.CancelEventArgs e)
{
base.OnClosing(e);
this.StorePreferences();
}

/// <summary>
/// imageOverlayUserControl2 shows PictureOverlay1 and imageOverlayUserControl1 shows
/// PictureOverlay2. StorePreferences uses the same pairing, so each value returns to the setting it
/// came from.
/// </summary>
private void SetPreferences()
{
imageOverlayUserControl2.Source=Preferences.VideoScreen.PictureOverlay1.PictureSrc;
imageOverlayUserControl2.Position=Preferences.VideoScreen.PictureOverlay1.PicturePosition;
imageOverlayUserControl2.SizeRatio=Preferences.VideoScreen.PictureOverlay1.PictureSizeRatio;
imageOverlayUserControl2.FileName=Preferences.VideoScreen.PictureOverlay1.PictureFile;

imageOverlayUserControl1.Source=Preferences.VideoScreen.PictureOverlay2.PictureSrc;
imageOverlayUserControl1.Position=Preferences.VideoScreen.PictureOverlay2.PicturePosition;
imageOverlayUserControl1.SizeRatio=Preferences.VideoScreen.PictureOverlay2.PictureSizeRatio;
imageOverlayUserControl1.FileName=Preferences.VideoScreen.PictureOverlay2.PictureFile;
				
// The enum value is used directly as the list index, so it must lie within the four items loaded
// from resources.
comboBox1.SelectedIndex=(int)Preferences.VideoScreen.OverlayTestInfo;
				
fontSetupUserControl1.FontFont=Preferences.VideoScreen.OverlayTestInfoFont;
fontSetupUserControl1.FontHorizontalAlignment=Preferences.VideoScreen.OverlayTestInfoHAlignment;
fontSetupUserControl1.FontForeColor=Preferences.VideoScreen.OverlayTestInfoColor;			

positionLRTB_UserControl1.Position=Preferences.VideoScreen.OverlayTestInfoPosition;

comboBox2.SelectedIndex=(int)Preferences.VideoScreen.OverlayCommentMode;

fontSetupUserControl2.FontFont=Preferences.VideoScreen.OverlayCommentFont;
fontSetupUserControl2.FontHorizontalAlignment=Preferences.VideoScreen.OverlayCommentHAlignment;
fontSetupUserControl2.FontForeColor=Preferences.VideoScreen.OverlayCommentColor;
			
if(Preferences.VideoScreen.OverlayCommentBottom)
				commentDownRadioButton.Checked=true;
else
				commentUpRadioButton.Checked=true;
}

/// <summary>
/// Copies every control back into Preferences.VideoScreen. The cached pictures keep their loaded
/// images until CleanOverlay is called.
/// </summary>
private void StorePreferences()
{				
Preferences.VideoScreen.PictureOverlay1.PictureSrc=imageOverlayUserControl2.Source;
Preferences.VideoScreen.PictureOverlay1.PicturePosition=imageOverlayUserControl2.Position;
Preferences.VideoScreen.PictureOverlay1.PictureSizeRatio=imageOverlayUserControl2.SizeRatio;
Preferences.VideoScreen.PictureOverlay1.PictureFile=imageOverlayUserControl2.FileName;

Preferences.VideoScreen.PictureOverlay2.PictureSrc=imageOverlayUserControl1.Source;
Preferences.VideoScreen.PictureOverlay2.PicturePosition=imageOverlayUserControl1.Position;
Preferences.VideoScreen.PictureOverlay2.PictureSizeRatio=imageOverlayUserControl1.SizeRatio;
Preferences.VideoScreen.PictureOverlay2.PictureFile=imageOverlayUserControl1.FileName;

Preferences.VideoScreen.OverlayTestInfo=(TestInfoMode)this.comboBox1.SelectedIndex;

Preferences.VideoScreen.OverlayTestInfoFont=fontSetupUserControl1.FontFont;
Preferences.VideoScreen.OverlayTestInfoHAlignment=fontSetupUserControl1.FontHorizontalAlignment;
Preferences.VideoScreen.OverlayTestInfoColor=fontSetupUserControl1.FontForeColor;			

Preferences.VideoScreen.OverlayTestInfoPosition=positionLRTB_UserControl1.Position;

Preferences.VideoScreen.OverlayCommentMode=(CommentMode)this.comboBox2.SelectedIndex;

Preferences.VideoScreen.OverlayCommentFont=fontSetupUserControl2.FontFont;
Preferences.VideoScreen.OverlayCommentHAlignment=fontSetupUserControl2.FontHorizontalAlignment;
Preferences.VideoScreen.OverlayCommentColor=fontSetupUserControl2.FontForeColor;

Preferences.VideoScreen.OverlayCommentBottom=commentDownRadioButton.Checked;
}
/// <summary>
/// Only the designer container is disposed here; the static pictures and brushes are released
/// solely by CleanOverlay.
/// </summary>
protected override void Dispose(bool disposing)
{
if (disposing && this.components != null)
{
this.components.Dispose();
}
base.Dispose(disposing);
}

/// <summary>
/// Builds the controls and loads their text, layout and combo items from the form's resources. The
/// order of the combo items is what the enum casts in SetPreferences and StorePreferences depend
/// on.
/// </summary>
private void InitializeComponent()
{
this.components = new System.ComponentModel.Container();
System.ComponentModel.ComponentResourceManager resources = new global::Ralralin.ResourcesMgr.FormResources(typeof(Ralralin.Application_Forms.Pref.VideoScreenOverlaySetupForm));
this.label1 = new System.Windows.Forms.Label();
this.comboBox1 = new System.Windows.Forms.ComboBox();
this.label2 = new System.Windows.Forms.Label();
this.label3 = new System.Windows.Forms.Label();
this.comboBox2 = new System.Windows.Forms.ComboBox();
this.label5 = new System.Windows.Forms.Label();
this.label7 = new System.Windows.Forms.Label();
this.commentUpRadioButton = new System.Windows.Forms.RadioButton();
this.commentDownRadioButton = new System.Windows.Forms.RadioButton();
this.panel3 = new System.Windows.Forms.Panel();
this.toolTip1 = new System.Windows.Forms.ToolTip(this.components);
this.TestInfo_GroupBox = new System.Windows.Forms.GroupBox();
this.fontSetupUserControl1 = new Ralralin.UserControls.FontSetupUserControl();
this.Comment_GroupBox = new System.Windows.Forms.GroupBox();
this.fontSetupUserControl2 = new Ralralin.UserControls.FontSetupUserControl();
this.groupBox9 = new System.Windows.Forms.GroupBox();
this.imageOverlayUserControl2 = new SAGAControlsLib1.ImageOverlayUserControl();
this.groupBox7 = new System.Windows.Forms.GroupBox();
this.imageOverlayUserControl1 = new SAGAControlsLib1.ImageOverlayUserControl();
this.positionLRTB_UserControl1 = new SAGAControlsLib1.PositionLRTB_UserControl();
this.panel3.SuspendLayout();
this.TestInfo_GroupBox.SuspendLayout();
this.Comment_GroupBox.SuspendLayout();
this.groupBox9.SuspendLayout();
this.groupBox7.SuspendLayout();
this.SuspendLayout();
resources.ApplyResources(this.label1, "label1");
this.label1.Name = "label1";
this.comboBox1.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
this.comboBox1.FormattingEnabled = true;
this.comboBox1.Items.AddRange(new object[] {
											resources.GetString("comboBox1.Items"),
											resources.GetString("comboBox1.Items1"),
											resources.GetString("comboBox1.Items2"),
											resources.GetString("comboBox1.Items3")});
resources.ApplyResources(this.comboBox1, "comboBox1");
this.comboBox1.Name = "comboBox1";
this.toolTip1.SetToolTip(this.comboBox1, resources.GetString("comboBox1.ToolTip"));
this.comboBox1.SelectedIndexChanged += new System.EventHandler(this.comboBox1_SelectedIndexChanged);
resources.ApplyResources(this.label2, "label2");
this.label2.Name = "label2";
resources.ApplyResources(this.label3, "label3");
this.label3.Name = "label3";
this.comboBox2.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
this.comboBox2.FormattingEnabled = true;
this.comboBox2.Items.AddRange(new object[] {
													resources.GetString("comboBox2.Items"),
													resources.GetString("comboBox2.Items1"),
													resources.GetString("comboBox2.Items2"),
													resources.GetString("comboBox2.Items3")});
resources.ApplyResources(this.comboBox2, "comboBox2");
this.comboBox2.Name = "comboBox2";
this.toolTip1.SetToolTip(this.comboBox2, resources.GetString("comboBox2.ToolTip"));
this.comboBox2.SelectedIndexChanged += new System.EventHandler(this.comboBox2_SelectedIndexChanged);
resources.ApplyResources(this.label5, "label5");
this.label5.Name = "label5";
resources.ApplyResources(this.label7, "label7");
this.label7.Name = "label7";
this.toolTip1.SetToolTip(this.label7, resources.GetString("label7.ToolTip"));
resources.ApplyResources(this.commentUpRadioButton, "commentUpRadioButton");
this.commentUpRadioButton.Checked = true;
this.commentUpRadioButton.Image = global::Ralralin.Resources.ResMan.CommentUpImage();
this.commentUpRadioButton.Name = "commentUpRadioButton";
this.commentUpRadioButton.TabStop = true;
this.commentUpRadioButton.UseVisualStyleBackColor = true;
resources.ApplyResources(this.commentDownRadioButton, "commentDownRadioButton");
this.commentDownRadioButton.Image = global::Ralralin.Resources.ResMan.CommentDownImage();
this.commentDownRadioButton.Name = "commentDownRadioButton";
this.commentDownRadioButton.UseVisualStyleBackColor = true;
this.panel3.Controls.Add(this.commentDownRadioButton);
this.panel3.Controls.Add(this.commentUpRadioButton);
this.panel3.Controls.Add(this.label7);
resources.ApplyResources(this.panel3, "panel3");
this.panel3.Name = "panel3";
resources.ApplyResources(this.TestInfo_GroupBox, "TestInfo_GroupBox");
this.TestInfo_GroupBox.Controls.Add(this.positionLRTB_UserControl1);
this.TestInfo_GroupBox.Controls.Add(this.fontSetupUserControl1);
this.TestInfo_GroupBox.Controls.Add(this.label1);
this.TestInfo_GroupBox.Controls.Add(this.comboBox1);
this.TestInfo_GroupBox.Controls.Add(this.label2);
this.TestInfo_GroupBox.Name = "TestInfo_GroupBox";
this.TestInfo_GroupBox.TabStop = false;
this.fontSetupUserControl1.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
this.fontSetupUserControl1.FontFont = new System.Drawing.Font("Arial", 8F);
this.fontSetupUserControl1.FontForeColor = System.Drawing.SystemColors.ControlText;
this.fontSetupUserControl1.FontHorizontalAlignment = System.Windows.Forms.HorizontalAlignment.Left;
this.fontSetupUserControl1.FontName = "Arial";
this.fontSetupUserControl1.FontSize = 8;
this.fontSetupUserControl1.FontStyle = System.Drawing.FontStyle.Regular;
resources.ApplyResources(this.fontSetupUserControl1, "userControl1");
this.fontSetupUserControl1.Name = "userControl1";
resources.ApplyResources(this.Comment_GroupBox, "Comment_GroupBox");
this.Comment_GroupBox.Controls.Add(this.fontSetupUserControl2);
this.Comment_GroupBox.Controls.Add(this.comboBox2);
this.Comment_GroupBox.Controls.Add(this.label5);
this.Comment_GroupBox.Controls.Add(this.panel3);
this.Comment_GroupBox.Controls.Add(this.label3);
this.Comment_GroupBox.Name = "Comment_GroupBox";
this.Comment_GroupBox.TabStop = false;
this.fontSetupUserControl2.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
this.fontSetupUserControl2.FontFont = new System.Drawing.Font("Arial", 8F);
this.fontSetupUserControl2.FontForeColor = System.Drawing.SystemColors.ControlText;
this.fontSetupUserControl2.FontHorizontalAlignment = System.Windows.Forms.HorizontalAlignment.Left;
this.fontSetupUserControl2.FontName = "Arial";
this.fontSetupUserControl2.FontSize = 8;
this.fontSetupUserControl2.FontStyle = System.Drawing.FontStyle.Regular;
resources.ApplyResources(this.fontSetupUserControl2, "userControl2");
this.fontSetupUserControl2.Name = "userControl2";
this.groupBox9.Controls.Add(this.imageOverlayUserControl2);
resources.ApplyResources(this.groupBox9, "groupBox9");
this.groupBox9.Name = "groupBox9";
this.groupBox9.TabStop = false;
this.imageOverlayUserControl2.FileName = "";
resources.ApplyResources(this.imageOverlayUserControl2, "imageOverlayUserControl3");
this.imageOverlayUserControl2.Name = "imageOverlayUserControl3";
this.imageOverlayUserControl2.Position = SAGAControlsLib1.Position.topLeft;
this.groupBox7.Controls.Add(this.imageOverlayUserControl1);
resources.ApplyResources(this.groupBox7, "groupBox7");
this.groupBox7.Name = "groupBox7";
this.groupBox7.TabStop = false;
this.imageOverlayUserControl1.FileName = "";
resources.ApplyResources(this.imageOverlayUserControl1, "imageOverlayUserControl2");
this.imageOverlayUserControl1.Name = "imageOverlayUserControl2";
this.imageOverlayUserControl1.Position = SAGAControlsLib1.Position.topLeft;
resources.ApplyResources(this.positionLRTB_UserControl1, "positionLRTB_UserControl2");
this.positionLRTB_UserControl1.Name = "positionLRTB_UserControl2";
this.positionLRTB_UserControl1.Position = SAGAControlsLib1.Position.topLeft;
resources.ApplyResources(this, "$this");
this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
this.Controls.Add(this.groupBox7);
this.Controls.Add(this.groupBox9);
this.Controls.Add(this.TestInfo_GroupBox);
this.Controls.Add(this.Comment_GroupBox);
this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
this.MaximizeBox = false;
this.MinimizeBox = false;
this.Name = "VideoScreenOverlaySetupForm";
this.TopMost = true;
this.panel3.ResumeLayout(false);
this.panel3.PerformLayout();
this.Comment_GroupBox.ResumeLayout(false);
this.Comment_GroupBox.PerformLayout();
this.TestInfo_GroupBox.ResumeLayout(false);
this.TestInfo_GroupBox.PerformLayout();
this.groupBox9.ResumeLayout(false);
this.groupBox7.ResumeLayout(false);
this.ResumeLayout(false);
}
}
}
