/*
 * Drives the browsing side of the camera-mix form. It keeps a tree of folder and test-file nodes
 * rooted at the folders in m_dataFolderList, and its API methods answer path queries by walking
 * that tree. Its event handlers create, rename, remove or open items. Mouse clicks record the
 * clicked node in selectedTreeNode, and the context-menu Opening handlers reselect that node so
 * the later Click handlers can work on SelectedNode. Selecting a test file loads its DocInfo into
 * the detail fields and preview picture, and the docInfo built when the menu opens is reused by
 * the video handlers.
 */
using DraleTix.VideoSettings;
using Ralralin;
using Ralralin.Utility_classes;
using OLHYB9L5Yp8bb8e1uqr;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Windows.Forms;
using CameraMix;

namespace Ralralin {

	public partial class CameraMixForm : Form, IPrintableContents, IVideoForm, ICameraMixForm {
		#region Constant data
		/// <summary>
		/// Looks up string 7794 on every read, with no caching.
		/// </summary>
		public static String XmlSettingsCategoryName	{ get { return ShCkPTLxto2KbuDO31l.MRfwC2f9ni(7794); } }
		#endregion constant data
		#region API Interface
		/// <summary>
		/// Gathers the leaves of every root node through getLeaves into one list, then maps each
		/// leaf to its file path. Any exception, such as a root that is not a FileTreeNode, makes
		/// the whole result null instead of a partial array.
		/// </summary>
		public String[] GetAllTestPaths() {
			try {
				List<FileTreeNode> paths = new List<FileTreeNode>();
				foreach (var n in itemsTreeView.Nodes)
					((FileTreeNode)n).getLeaves(paths);
				String[] res = new String[paths.Count];
				for (int i = 0; i < paths.Count; i++)
					res[i] = paths[i].getFilePath();
				return res;
			} catch {
				return null;
			}
		}

		/// <summary>
		/// Returns null both when no node matches folder and when the lookup throws, so callers
		/// cannot tell the two cases apart.
		/// </summary>
		public String[] GetTestPaths(string folder) {
			try {
				FileTreeNode node = this.GetNodeFromPath(folder);
				if (node != null)
					return node.getFilepaths();
			} catch { }
			return null;
		}

		/// <summary>
		/// Returns the registered root folders in list order, or null if the list is unset or the
		/// conversion throws.
		/// </summary>
		public string[] GetRootFoldersPaths() {
			try {
				return m_dataFolderList.ToArray();
			} catch {
				return null;
			}
		}

		/// <summary>
		/// Same lookup as GetTestPaths, but it keeps only child paths whose node kind is
		/// NodeImageIndex.folder.
		/// </summary>
		public string[] GetFoldersPathsIn(string folder) {
			try {
				FileTreeNode node = this.GetNodeFromPath(folder);
				if (node != null)
					return node.getFilepathes(NodeImageIndex.folder);
			} catch { }
			return null;
		}

		/// <summary>
		/// Same lookup, but it keeps only paths whose node kind is NodeImageIndex.testFile.
		/// </summary>
		public string[] GetTestsPathsIn(string folder) {
			try {
				FileTreeNode node = this.GetNodeFromPath(folder);
				if (node != null)
					return node.getFilepathes(NodeImageIndex.testFile);
			} catch { }
			return null;
		}
		#endregion API Interface
		#region Shared methods

		#region methods linked with folder sub-tree
		private FileTreeNode AddFolderNode(String folderPath) {
			// Folders flagged hidden, system, temporary or offline are refused with an error and
			// null. File.GetAttributes throws if the path does not exist, and nothing here catches
			// that.
			if (((FileAttributes.Hidden | FileAttributes.System | FileAttributes.Temporary | FileAttributes.Offline) & File.GetAttributes(folderPath)) != 0) {
				Utilities.ShowMessage(this, null, ShCkPTLxto2KbuDO31l.MRfwC2f9ni(7162), ShCkPTLxto2KbuDO31l.MRfwC2f9ni(7210) + folderPath +
					ShCkPTLxto2KbuDO31l.MRfwC2f9ni(5914), MessageBoxButtons.OK, MessageBoxIcon.Error);
				return null;
			}
			if (Utilities.IsDirectoryAccessAllowed(folderPath)) {
				Cursor.Current = Cursors.WaitCursor;
				// The label comes from Path.GetFileNameWithoutExtension, so a folder named "v1.2"
				// is shown as "v1". The node is added to the tree before createSubNodes builds its
				// subtree.
				FileTreeNode aNode = new FileTreeNode(Path.GetFileNameWithoutExtension(folderPath),
																									folderPath, NodeImageIndex.folder);
				aNode.ContextMenuStrip = folderContextMenu;
				aNode.ToolTipText = folderPath;
				itemsTreeView.Nodes.Add(aNode);
				aNode.createSubNodes(folderContextMenu, testContextMenu);
				Cursor.Current = Cursors.Default;
				return aNode;
			} else {
				Utilities.ShowMessage(this, null, ShCkPTLxto2KbuDO31l.MRfwC2f9ni(7218), ShCkPTLxto2KbuDO31l.MRfwC2f9ni(7210) + folderPath +
					ShCkPTLxto2KbuDO31l.MRfwC2f9ni(5914), MessageBoxButtons.OK, MessageBoxIcon.Error);
			}
			return null;
		}
		#endregion
		#endregion Shared methods
		#region events handling
		/// <summary>
		/// Records the node for any mouse button. A right-click does not change SelectedNode in a
		/// TreeView, so the Opening handlers use this value to find the true target.
		/// </summary>
		private void m_folderTreeView_NodeMouseClick(object sender, TreeNodeMouseClickEventArgs e) {
			selectedTreeNode = e.Node as FileTreeNode;
		}

		/// <summary>
		/// Opens the selected test file through OpenDocument, which asks about unsaved changes
		/// first. Folder nodes and an empty selection are ignored.
		/// </summary>
		private void m_deleteSpotMenuItem_Click(object sender, EventArgs e) {
			FileTreeNode aNode = (FileTreeNode)this.itemsTreeView.SelectedNode;
			if (aNode != null && aNode.isTestFile())
				OpenDocument(aNode.getFilePath());
		}

		private void m_folderTreeView_BeforeLabelEdit(object sender, NodeLabelEditEventArgs e) {
			// LabelEdit is set per node before editing starts: test files are refused with a
			// warning, and folders have editing turned on.
			if (((FileTreeNode)e.Node).isTestFile()) {
				this.itemsTreeView.LabelEdit = false;
				Utilities.ShowMessage(ShCkPTLxto2KbuDO31l.MRfwC2f9ni(4180), ShCkPTLxto2KbuDO31l.MRfwC2f9ni(7268), MessageBoxButtons.OK, MessageBoxIcon.Warning);
			}
			else this.itemsTreeView.LabelEdit = true;
		}

		private void m_folderTreeView_AfterLabelEdit(object sender, NodeLabelEditEventArgs e) {
			try {
				bool edit = false;
				// A null Label means the edit was cancelled or the text was unchanged, so nothing
				// happens.
				if (e.Label != null) {
					if (e.Label.Length > 0) {
						// An empty name, or one containing \ / : * < > |, gets a warning and sets
						// edit, which cancels the change and reopens the editor.
						if (e.Label.IndexOfAny(new char[] { '\\', '/', ':', '*', '<', '>', '|' }) == -1) {
							FileTreeNode node = (FileTreeNode)e.Node;
							if (node.ImageIndex == (int)NodeImageIndex.folder || node.ImageIndex == (int)NodeImageIndex.defFolder) {
								// The disk rename only runs for folder or default-folder nodes
								// while folderMenuAction is rename.
								if (folderMenuAction == FolderMenuAction.rename) {
									String parentFolder = Path.GetDirectoryName(node.getFilePath());
									// The target sits beside the old folder. For a node at
									// Root\Old labelled New, the rename goes to Root\New.
									String newFolderName = parentFolder + Path.DirectorySeparatorChar + e.Label;
									// An existing target folder aborts with a warning and keeps
									// the editor open, so nothing is overwritten or merged.
									if (Directory.Exists(newFolderName)) { 
										Utilities.ShowMessage(ShCkPTLxto2KbuDO31l.MRfwC2f9ni(4180), ShCkPTLxto2KbuDO31l.MRfwC2f9ni(7316), MessageBoxButtons.OK, MessageBoxIcon.Warning);
										edit = true;
									}
									else if (Utilities.RenameDirectory(node.getFilePath(), newFolderName)) {
										// A renamed root keeps its place in m_dataFolderList: the
										// entry at the same index is replaced rather than
										// appended.
										if (m_dataFolderList.Contains(node.getFilePath())) {
											var ind = m_dataFolderList.IndexOf(node.getFilePath());
											m_dataFolderList.RemoveAt(ind);
											m_dataFolderList.Insert(ind, newFolderName);
										}
										// node.Text still holds the old name here, because the
										// label is committed only after this handler, so child
										// paths are rewritten from old to new.
										node.updateSubNodesPaths(node.Text, e.Label);
										node.ToolTipText = node.getFilePath();
										if (node.ImageIndex == (int)NodeImageIndex.defFolder)
											m_defaultFolderPath = newFolderName;
									} else edit = true;
								}
							}
							e.Node.EndEdit(false);
						}
						else { 
							Utilities.ShowMessage(ShCkPTLxto2KbuDO31l.MRfwC2f9ni(4180), ShCkPTLxto2KbuDO31l.MRfwC2f9ni(7352), MessageBoxButtons.OK, MessageBoxIcon.Warning);
							edit = true;
						}
					}
					else { 
						Utilities.ShowMessage(ShCkPTLxto2KbuDO31l.MRfwC2f9ni(4180), ShCkPTLxto2KbuDO31l.MRfwC2f9ni(7352), MessageBoxButtons.OK, MessageBoxIcon.Warning);
						edit = true;
					} 
					// When edit is set the change is undone and editing restarts. Otherwise
					// LabelEdit is switched off so later clicks do not start edits.
					if (edit) {
						e.CancelEdit = true;
						e.Node.BeginEdit();
					}
					else this.itemsTreeView.LabelEdit = false;
				}
			}
			catch {
				// Any exception during the rename, such as a node that is not a FileTreeNode, ends
				// in a generic error message.
				Utilities.ShowMessage(ShCkPTLxto2KbuDO31l.MRfwC2f9ni(3128), ShCkPTLxto2KbuDO31l.MRfwC2f9ni(7044), MessageBoxButtons.OK, MessageBoxIcon.Error);
			}
		}

		private void m_folderTreeView_AfterSelect(object sender, TreeViewEventArgs e) {
			FileTreeNode node = (FileTreeNode)e.Node;
			// Only test-file nodes refresh the detail fields. Selecting a folder leaves
			// currentDocInfo and the displayed values as they were.
			if (node.isTestFile())
				currentDocInfo = LoadDocument(node.getFilePath());
		}

		/// <summary>
		/// Fills the detail fields from a freshly read DocInfo and returns it. An invalid file or
		/// any exception returns null without clearing the fields.
		/// </summary>
		private DocInfo LoadDocument(String fileName) {
			try {
				DocInfo aDocInfo = new DocInfo(fileName);
				if (aDocInfo.isValid) {
					itemNameTextBox.Text = aDocInfo.nom;
					itemNumberTextBox.Text = aDocInfo.testNumber.ToString();
					itemDateLabel.Text = aDocInfo.SessionDate.ToShortDateString();
					itemTimeLabel.Text = aDocInfo.SessionDate.ToShortTimeString();
					itemRichTextBox.Text = aDocInfo.comment;
					SetPhoto(aDocInfo.PhotoFileName);
					return aDocInfo;
				}
			} catch { }
			return null;
		}

		private void m_DocumentUpdateReceived(String filename) {
			// Refreshes the fields only when the updated file is the one shown in the browser. The
			// values come from document, not from a reread DocInfo.
			if (currentDocInfo != null && currentDocInfo.FileName.Equals(filename)) {
				itemNameTextBox.Text = document.Name;
				itemNumberTextBox.Text = document.TestNumber.ToString();
				itemDateLabel.Text = document.Date;
				itemTimeLabel.Text = document.Time;
				itemRichTextBox.Text = document.Comment;
				SetPhoto(document.PhotoFile);
			}
		}

		/// <summary>
		/// The finally block also runs when ImageFromFile throws, so the default photo is still
		/// applied before the exception propagates. The old image is disposed only when a
		/// replacement exists; if both loads yield null, the previous picture stays.
		/// </summary>
		private void SetPhoto(string photoFileName) {
			Image aImage = null;
			try {
				if (photoFileName != null && File.Exists(photoFileName)) {
					aImage = GifWriter.ImageFromFile(photoFileName);
				}
			} finally {
				if (aImage == null)
					aImage = Pref.Preferences.Generalities.GetDefaultPhoto();
				if (aImage != null) {
					if (previewPictureBox.Image != null)
						previewPictureBox.Image.Dispose();
					previewPictureBox.Image = aImage;
				}
			}
		}

		private void m_folderContextMenu_Opening(object sender, System.ComponentModel.CancelEventArgs e) {
			FileTreeNode node = (FileTreeNode)this.itemsTreeView.SelectedNode;
			if (node != selectedTreeNode)
				itemsTreeView.SelectedNode = node = selectedTreeNode;
			// Remove is offered only for registered root folders. New, rename, delete and
			// set-default also need the folder to be accessible and writable.
			removeFolderMenuItem.Enabled = m_dataFolderList.Contains(node.getFilePath());
			bool allowed = Utilities.IsDirectoryAccessAllowed(node.getFilePath()) && Utilities.IsDirectoryWritable(node.getFilePath());
			newFolderMenuItem.Enabled = renameFolderMenuItem.Enabled = deleteFolderMenuItem.Enabled = setDefaultFolderMenuItem.Enabled = allowed;
		}

		private void m_folderContextMenu_Click(object sender, EventArgs e) {
			FileTreeNode node = (FileTreeNode)this.itemsTreeView.SelectedNode;
			// Assigns the path and then reads the property back. If DefaultFolderPath does not
			// hold this path afterwards, the change counts as rejected and a warning names the
			// folder.
			DefaultFolderPath = node.getFilePath();
			if (!node.getFilePath().Equals(DefaultFolderPath))
				Utilities.ShowMessage(this, null, ShCkPTLxto2KbuDO31l.MRfwC2f9ni(7398), ShCkPTLxto2KbuDO31l.MRfwC2f9ni(7210) + node.getFilePath() +
					ShCkPTLxto2KbuDO31l.MRfwC2f9ni(5914), MessageBoxButtons.OK, MessageBoxIcon.Warning);
		}

		/// <summary>
		/// Searches each root in order and returns the first match, so with overlapping roots the
		/// earlier root wins.
		/// </summary>
		FileTreeNode GetNodeFromPath(String folder) {
			foreach (var node in itemsTreeView.Nodes) {
				FileTreeNode res = ((FileTreeNode)node).getNodeOnFilePath(folder);
				if (res != null)
					return res;
			}
			return null;
		}

		private void m_newFolderMenuItem_Click(object sender, EventArgs e) {
			EnableFolderWatchers(false);
			String name = Utilities.GetString(CategoryMess.Info, ShCkPTLxto2KbuDO31l.MRfwC2f9ni(7452));
			// GetUniqueFolderName takes name by ref, and the node is labelled with whatever value
			// it leaves there.
			String path = Utilities.GetUniqueFolderName(((FileTreeNode)this.itemsTreeView.SelectedNode).getFilePath(), ref name);
			Directory.CreateDirectory(path);
			FileTreeNode aNode = new FileTreeNode(name, path, NodeImageIndex.folder);
			aNode.ContextMenuStrip = folderContextMenu;
			// Setting rename before BeginEdit means AfterLabelEdit renames the new folder on disk
			// to the name the user types.
			folderMenuAction = FolderMenuAction.rename;
			this.itemsTreeView.SelectedNode.Nodes.Add(aNode);
			this.itemsTreeView.SelectedNode = aNode;
			this.itemsTreeView.LabelEdit = true;
			aNode.BeginEdit();
			EnableFolderWatchers(true);
		}

		private void m_renameFolderMenuItem_Click(object sender, EventArgs e) {
			EnableFolderWatchers(false);
			FileTreeNode node = (FileTreeNode)this.itemsTreeView.SelectedNode;
			// Renaming is refused while the open document's test file lies under this folder,
			// because the rename would move that file.
			if (document == null || node.findDirNode(document.FileName, NodeImageIndex.testFile) == null) {
				folderMenuAction = FolderMenuAction.rename;
				this.itemsTreeView.LabelEdit = true;
				node.BeginEdit();
			}
			else
				Utilities.ShowMessage(ShCkPTLxto2KbuDO31l.MRfwC2f9ni(4180), ShCkPTLxto2KbuDO31l.MRfwC2f9ni(7482), MessageBoxButtons.OK, MessageBoxIcon.Warning);
			EnableFolderWatchers(true);
		}

		/// <summary>
		/// Removes the folder from the browser only: its watcher, list entry and top-level node are
		/// dropped, and nothing is deleted on disk.
		/// </summary>
		private void m_deleteFolderMenuItem_Click(object sender, EventArgs e) {
			EnableFolderWatchers(false);
			FileTreeNode node = (FileTreeNode)this.itemsTreeView.SelectedNode;
			if (node != null && m_defaultFolderPath != null) {
				// The default folder is cleared when it is this folder or when
				// hasChildNodeOneLevel reports it beneath this node.
				if (node.hasChildNodeOneLevel(m_defaultFolderPath) || node.getFilePath().Equals(m_defaultFolderPath))
					DefaultFolderPath = null;
			}
			if (selectedTreeNode != null && selectedTreeNode.getFilePath().Equals(node.getFilePath()))
				selectedTreeNode = null;
			RemoveFolderWatcher(node.getFilePath());
			m_dataFolderList.Remove(node.getFilePath());
			this.itemsTreeView.Nodes.Remove(node);
			EnableFolderWatchers(true);
		}

		private void m_deleteFolderMenuItem_Click_old(object sender, EventArgs e) {
			EnableFolderWatchers(false);

			// Asks for confirmation first. It then deletes the branch through removeBranch, unless
			// the open document lies inside it.
			if (Utilities.ShowError(Utilities.GetString(CategoryMess.Warning, ShCkPTLxto2KbuDO31l.MRfwC2f9ni(7516)) + Path.GetFileNameWithoutExtension(((FileTreeNode)this.itemsTreeView.SelectedNode).getFilePath()) + Utilities.GetString(CategoryMess.Warning, ShCkPTLxto2KbuDO31l.MRfwC2f9ni(7570)), MessageBoxButtons.YesNo, MessageBoxIcon.Question) == System.Windows.Forms.DialogResult.Yes) {
				FileTreeNode node = (FileTreeNode)this.itemsTreeView.SelectedNode;
				if (document != null && node.findDirNode(document.FileName, NodeImageIndex.testFile) != null)
					Utilities.ShowMessage(ShCkPTLxto2KbuDO31l.MRfwC2f9ni(4180), ShCkPTLxto2KbuDO31l.MRfwC2f9ni(7626), MessageBoxButtons.OK, MessageBoxIcon.Warning);
				else if (node.removeBranch()) {
					if (m_dataFolderList.Contains(node.getFilePath())) {
						RemoveFolderWatcher(node.getFilePath());
						m_dataFolderList.Remove(node.getFilePath());
					}
					if (m_defaultFolderPath != null && m_defaultFolderPath.Equals(node.getFilePath())) {
						m_defaultFolderPath = null;
						m_defaultFolderTreeNode = null;
					}
					if (selectedTreeNode != null && selectedTreeNode.getFilePath().Equals(node.getFilePath()))
						selectedTreeNode = null;
					this.itemsTreeView.Nodes.Remove(node);
				}
				else
					Utilities.ShowMessage(ShCkPTLxto2KbuDO31l.MRfwC2f9ni(4180), ShCkPTLxto2KbuDO31l.MRfwC2f9ni(7658), MessageBoxButtons.OK, MessageBoxIcon.Warning);
			}
			EnableFolderWatchers(true);
		}

		private void m_spotContextMenu_Opening(object sender, System.ComponentModel.CancelEventArgs e) {
			FileTreeNode node = (FileTreeNode)this.itemsTreeView.SelectedNode;
			if (node != selectedTreeNode)
				itemsTreeView.SelectedNode = node = selectedTreeNode;
			ToolStripMenuItem i=openTestMenuItem, j=deleteSessionMenuItem;
			// Open and delete start enabled only for a test-file node; a null node leaves them
			// disabled.
			bool enabled = node != null && node.isTestFile();
			j.Enabled = i.Enabled = enabled;
			if (openTestMenuItem.Enabled) {
				docInfo = new DocInfo(node.getFilePath());
				bool enabled0 = docInfo.isValid;
				if (enabled0) {
					// Each view needs count to reach its position. For example, count 2 enables
					// front and right but not left or total.
					int count = docInfo.CountVideoFiles();
					openFrontVideoMenuItem.Enabled = count >= 1;
					openRightVideoMenuItem.Enabled = count >= 2;
					openLeftVideoMenuItem.Enabled = count >= 3;
					openTotalVideoMenuItem.Enabled = count >= 4;
				} else {
					openFrontVideoMenuItem.Enabled = openRightVideoMenuItem.Enabled = false;
					openLeftVideoMenuItem.Enabled = openTotalVideoMenuItem.Enabled = false;
				}
				// An invalid document also disables open and delete, even though the node is a
				// test file.
				openTestMenuItem.Enabled = deleteSessionMenuItem.Enabled = enabled0;
			} else docInfo = null;
		}

		private void m_renameMenuItem_Click(object sender, EventArgs e) {
			OpenDocument(((FileTreeNode)this.itemsTreeView.SelectedNode).getFilePath());
		}

		/// <summary>
		/// Opens only when ConfirmSaveChanges returns true.
		/// </summary>
		private void OpenDocument(String documentName) {
			if (ConfirmSaveChanges())
				DoOpenDocument(documentName, false);
		}

		private void m_deleteSessionMenuItem_Click(object sender, EventArgs e) {
			FileTreeNode aNode = (FileTreeNode)this.itemsTreeView.SelectedNode;
			if (aNode == null || !aNode.isTestFile())
				return;
			EnableFolderWatchers(false);

			// Watchers stay disabled across both the confirmation dialog and the deletion.
			if (Utilities.ShowError(Utilities.GetString(CategoryMess.Warning, ShCkPTLxto2KbuDO31l.MRfwC2f9ni(7706)) + Path.GetFileNameWithoutExtension(((FileTreeNode)this.itemsTreeView.SelectedNode).getFilePath()) + ShCkPTLxto2KbuDO31l.MRfwC2f9ni(7756), MessageBoxButtons.YesNo, MessageBoxIcon.Question) == System.Windows.Forms.DialogResult.Yes) {
				DeleteSelectedDocument();
			}

			EnableFolderWatchers(true);
		}

		private void DeleteSelectedDocument() {
			// Rereads the selected file's DocInfo. Files are deleted and the node removed only
			// when it is valid and is not the open document; otherwise a warning is shown.
			docInfo = new DocInfo(((FileTreeNode)this.itemsTreeView.SelectedNode).getFilePath());
			if (docInfo != null && docInfo.isValid) {
				if (!CloseDocumentIfSelected(((FileTreeNode)this.itemsTreeView.SelectedNode).getFilePath())) {
					docInfo.DeleteFiles();
					FileTreeNode node = (FileTreeNode)this.itemsTreeView.SelectedNode;
					node.Remove();
				} else
					Utilities.ShowMessage(ShCkPTLxto2KbuDO31l.MRfwC2f9ni(4180), ShCkPTLxto2KbuDO31l.MRfwC2f9ni(7764), MessageBoxButtons.OK, MessageBoxIcon.Warning);
			}
		}

		private bool CloseDocumentIfSelected(String fileName) {
			// Compares with a plain String.Equals, which is case-sensitive. With no open document
			// the result is false.
			return document != null && fileName.Equals(document.FileName);
		}

		private void m_openFrontVideoMenuItem_Click(object sender, EventArgs e) {
			// Slots 1 to 4 map to front, right, left and total, matching the count thresholds set
			// when the menu opened.
			OpenVisibleVideoRecord(docInfo.GetVideoFileName(1, false));
		}
		
		private void m_openRightVideoMenuItem_Click(object sender, EventArgs e) {
			OpenVisibleVideoRecord(docInfo.GetVideoFileName(2, false));
		}

		private void m_openLeftVideoMenuItem_Click(object sender, EventArgs e) {
			OpenVisibleVideoRecord(docInfo.GetVideoFileName(3, false));
		}

		private void m_openTotalVideoMenuItem_Click(object sender, EventArgs e) {
			OpenVisibleVideoRecord(docInfo.GetVideoFileName(4, false));
		}

		/// <summary>
		/// Opens a non-modal viewer titled with the menu text plus the file name. Any exception
		/// from creating or showing it is swallowed.
		/// </summary>
		private void OpenVisibleVideoRecord(string filename) {
			try {
				Application_Forms.VideoDisplayer view = new Application_Forms.VideoDisplayer(filename) { Text = openVideoMenuItem.Text + Path.GetFileNameWithoutExtension(filename) };
				view.Show();
			} catch { }
		}

		#endregion
	}
}
