/*
 * Reads and writes the form's saved settings as one XML category and exposes the current test's
 * fields through properties that keep the form's controls and the current document in step.
 * LoadSettings walks the child elements of the category and fills the static fields that
 * SaveSettings later writes back in a fixed order. DefaultFolderPath links the chosen folder to a
 * node in the data-directory tree and marks that node with an icon. Dispose runs OtherDispose
 * before releasing the designer components.
 */
using System;
using System.IO;
using System.Runtime.CompilerServices;
using System.Windows.Forms;
using System.Xml;

using BioControls;
using BioBasicGenICam;
using DraleTix;
using SELRIREN.Ralralin;
using Ralralin.Utility_classes;
using Ralralin.IO_files;
using NR4B.Ralralin.Utility_classes;

namespace Ralralin
{
	public partial class CameraMixForm: Form, IPrintableContents, IVideoForm, ICameraMixForm
	{
		[MethodImplAttribute(MethodImplOptions.NoInlining)]
			public static void LoadSettings(XmlReader reader)
			{
				// Any exception ends loading quietly: fields already read keep their new values
				// and the rest keep their earlier ones.
				try
				{
					// The opening element's name is kept so the loop stops at the end tag with
					// that same name.
					string startTag = reader.Name;
					reader.Read();
					// Unknown elements are skipped whole, and non-element nodes such as whitespace
					// are passed with Read, so the reader always moves on.
					while (reader.NodeType != XmlNodeType.EndElement || !reader.Name.Equals(startTag))
					{
						if (reader.NodeType == XmlNodeType.Element)
						{
							if (reader.Name.Equals(XmlElm_DataFolder))
							{
								reader.MoveToContent();
								string dataFolder = reader.ReadElementContentAsString();
								// Each DataFolder element appends one entry, duplicates included,
								// and nothing here clears the list, so loading twice adds every
								// folder twice.
								m_dataFolderList.Add(dataFolder);
							}
							else if (reader.Name.Equals(XmlElm_defaultFolderPath))
							{
								reader.MoveToContent();
								string folderPath = reader.ReadElementContentAsString();
								// A folder that no longer exists is ignored, and the earlier
								// default stays.
								if (System.IO.Directory.Exists(folderPath))
								m_defaultFolderPath = folderPath;
							}
							else if (reader.Name.Equals(PelneVex.CameraInfoList.XmlElm_GenICameraInfoList))
							{
								cameraDispInfoList =PelneVex.CameraInfoList.CreateFrom(reader);
							}
							else if (reader.Name.Equals(DraleTix.DirectShowCameraSettings.XmlElm_DirectShowCameraSettings))
							{
								DirectShowCameraSettings cameraInfo=DraleTix.DirectShowCameraSettings.CreateFrom(reader);
								// A null result from CreateFrom is not added to the list.
								if (cameraInfo!=null) m_DirectShowCameraSettingsList.Add(cameraInfo);
							}
							else if (reader.Name.Equals(XmlElm_AudioCaptureEnabled))
							{
								reader.MoveToContent();
								audioCaptureEnabled=reader.ReadElementContentAsBoolean();
							}
							else if (reader.Name.Equals(XmlElm_unicameraMode))
							{
								reader.MoveToContent();
								m_unicameraMode=reader.ReadElementContentAsBoolean();
							}
							else if (reader.Name.Equals(XmlElm_captureDuration))
							{
								reader.MoveToContent();
								m_captureDuration=XmlUtilities.ReadElementIntTab(reader );
							}
							else if (reader.Name.Equals(XmlUtilities.XmlPrintSettingsCategoryName))
							{
								XmlUtilities.LoadPrintSettings(reader, out printerName, out m_pageSettings);
							}
							else
								XmlUtilities.SkipElement(reader);
						}
						else
							reader.Read();
					}
				}
				catch { }
			}
		[MethodImplAttribute(MethodImplOptions.NoInlining)]
			public static void SaveSettings(XmlWriter writer)
			{
				// The header opens the category element, and the WriteEndElement at the end closes
				// it. Since loading matches elements by name, the order written here only has to
				// stay inside that element.
				XmlUtilities.WriteCategorySettingsHeader(writer, XmlSettingsCategoryName);
				for (int I = 0; I < m_dataFolderList.Count; I++)
					XmlUtilities.WriteElement(writer, XmlElm_DataFolder, m_dataFolderList[I]);
				// This uses the same existence check as loading, so a folder removed from disk is
				// not saved.
				if (m_defaultFolderPath!= null && System.IO.Directory.Exists(m_defaultFolderPath))
				  XmlUtilities.WriteElement(writer,  XmlElm_defaultFolderPath, m_defaultFolderPath);
				if (cameraDispInfoList != null) cameraDispInfoList.Save(writer);
				foreach (DirectShowCameraSettings cameraInfo in m_DirectShowCameraSettingsList)
					cameraInfo.Save(writer);
				XmlUtilities.WriteElement(writer, XmlElm_AudioCaptureEnabled, audioCaptureEnabled);
				XmlUtilities.WriteElement(writer, XmlElm_unicameraMode, m_unicameraMode);
				XmlUtilities.WriteElement(writer, XmlElm_captureDuration, m_captureDuration);
				XmlUtilities.SavePrintSettings(writer, printerName, m_pageSettings);
				writer.WriteEndElement();
			}
		public string DefaultFolderPath
		{
			[MethodImplAttribute(MethodImplOptions.NoInlining)]
			get
			{
				return m_defaultFolderPath;
			}
			[MethodImplAttribute(MethodImplOptions.NoInlining)]
			set
			{
				// A null or missing path clears both the path and its tree node.
				if (value == null || !System.IO.Directory.Exists(value))
				{
					m_defaultFolderPath = null;
					m_defaultFolderTreeNode = null;
					return;
				}
				// The previous node is kept so that its icon can be reset, or so it can be
				// restored if the new folder is rejected.
				var folderPathTreeNode=m_defaultFolderTreeNode;
				var existingTreeNode = _isInDataDirTree(value);
				if (existingTreeNode!=null)
					m_defaultFolderTreeNode=existingTreeNode;
				else
					m_defaultFolderTreeNode = _addToMainDataDirectory(value);
				if (m_defaultFolderTreeNode!=null)
				{
					// Only a writable, accessible folder becomes the default. Its node gets icon 2
					// and the previous node goes back to 0. For a read-only folder the node
					// reverts and m_defaultFolderPath keeps its old value.
					if (Utilities.IsDirectoryWritable(value) && Utilities.IsDirectoryAccessAllowed(value))
					{	m_defaultFolderPath = value;
						m_defaultFolderTreeNode.ImageIndex = m_defaultFolderTreeNode.SelectedImageIndex = 2;
						if (folderPathTreeNode!=null) folderPathTreeNode.ImageIndex=folderPathTreeNode.SelectedImageIndex=0;
					}
					else m_defaultFolderTreeNode = folderPathTreeNode;
				}
			}
		}
		public CDocument CurrentDocument { [MethodImplAttribute(MethodImplOptions.NoInlining)] get { return m_currentDocument; } }
		public string TestName
		{
			[MethodImplAttribute(MethodImplOptions.NoInlining)]
			get { return testName_tb.Text; }
			[MethodImplAttribute(MethodImplOptions.NoInlining)]
			set
			{
				// The name is written to both the text box and the current document, so
				// m_currentDocument must not be null.
				testName_tb.Text = m_currentDocument.Name = value;
			}
		}
		public int TestNumber
		{
			[MethodImplAttribute(MethodImplOptions.NoInlining)]
			get
			{
				// This throws if the text box holds anything that is not an integer, including
				// empty text.
				return int.Parse(testNumber_tb.Text);
			}
			[MethodImplAttribute(MethodImplOptions.NoInlining)]
			set
			{
				testNumber_tb.Text = value.ToString();
				m_currentDocument.TestNumber=value;
			}
		}
		public string Comment
		{
			[MethodImplAttribute(MethodImplOptions.NoInlining)]
			get { return commentText_rtb.Text; }
			[MethodImplAttribute(MethodImplOptions.NoInlining)]
			set
			{
				commentText_rtb.Text = m_currentDocument.Comment = value;
			}
		}
		public double CaptureDuration
        {
			[MethodImplAttribute(MethodImplOptions.NoInlining)]
			get { return captureDuration_tb.Value; }
			[MethodImplAttribute(MethodImplOptions.NoInlining)]
			set
			{
				// Zero or negative durations are ignored, and the control keeps its value.
				if (value>0)
					captureDuration_tb.Value= value;
			}
		}

		public double FrameRate
        {
			[MethodImplAttribute(MethodImplOptions.NoInlining)]
			get
			{
				   // The first source that applies wins: the document's rate, then the GenICam
				   // tool, then the first capture graph. With none of them, the result is 0.
				   if (m_useCameraCaptureDuration)
                      return m_currentDocument.FrameRate;
				    if (m_genICamTool!=null)
		                 return m_genICamTool.FrameRate;
				   if (m_CaptureGraphList.Count>0)
						return m_CaptureGraphList[0].FrameRate;
				   return 0;
			}
        }

		public UndoManager UndoMgr { [MethodImplAttribute(MethodImplOptions.NoInlining)] get { return m_undoMgr; } }


		[MethodImplAttribute(MethodImplOptions.NoInlining)]
			protected override void Dispose(bool disposing)
			{
				// OtherDispose runs on every call, even when disposing is false.
				OtherDispose();
				if (disposing && (components != null))
				{
					components.Dispose();
				}
				base.Dispose(disposing);
			}
	}
}
