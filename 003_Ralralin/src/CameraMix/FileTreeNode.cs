/*
 * Builds and maintains a Windows Forms tree that mirrors a directory on disk, where folder nodes
 * stand for directories and leaf nodes for matching test files, each node carrying its full path.
 * createSubNodes fills the tree from the file system, and the search methods look nodes up by
 * path, comparing either the path alone or the path together with the node's image index.
 * expandTreeToSubPath grafts a new path under its nearest existing ancestor folder, and
 * updateSubNodesPaths rewrites stored paths after a rename. removeBranch deletes test files and
 * directories on disk and removes the test-file nodes from the tree, while getLeaves and
 * getFilepaths collect the test-file paths of a subtree.
 */
using Ralralin;
using Utility_classes = Ralralin.Utility_classes;
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Windows.Forms;
using System.IO;
using System.Runtime.CompilerServices;

namespace CameraMix
{
    class FileTreeNode : TreeNode
    {
        /// <summary>
        /// Full path of the directory or file this node stands for; every lookup and every
        /// file-system call in this class reads it.
        /// </summary>
        private string nodePath;
        /// <summary>
        /// Stored and returned by the accessors only; no method here reads it.
        /// </summary>
        private string guid;

        /// <summary>
        /// Uses the same image index for the normal and the selected state, so isTestFile and the
        /// searches can tell folders from test files by ImageIndex alone.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public FileTreeNode(string Text, string filePath, Utility_classes.NodeImageIndex nodeImage)
            : base(Text, (int)nodeImage, (int)nodeImage)
        {
            this.nodePath = filePath;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public FileTreeNode(String Text, string filePath)
            : base(Text)
        {
            this.nodePath = filePath;
        }

        /// <summary>
        /// Leaves the path null until setFilepath is called.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public FileTreeNode(string Text)
            : base(Text)
        {
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public string getGuid()
        {
            return this.guid;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public void setGuid(string guid)
        {
            this.guid = guid;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public string getFilePath()
        {
            return this.nodePath;
        }

        /// <summary>
        /// Unlike the constructors, also refreshes the shown text and tooltip from the new path, so
        /// the label drops the extension, e.g. a path ending in "run.tst" shows "run".
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public void setFilepath(string filePath)
        {
            this.nodePath = filePath;
            this.Text = Path.GetFileNameWithoutExtension(nodePath); 
            ToolTipText = nodePath;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public string getDirectory()
        {
            return Path.GetDirectoryName(nodePath);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public bool isTestFile()
        {
            return ImageIndex == (int)Utility_classes.NodeImageIndex.testFile;
        }

        // List all directories and files including them in the tree
        [MethodImpl(MethodImplOptions.NoInlining)]
        public void createSubNodes(ContextMenuStrip folderContextMenuStrip, ContextMenuStrip subDirContextMeneStrip)
        {
            try
            {
                // Subdirectories are added before files, so in each folder the folder nodes come
                // first; a directory carrying any of the Hidden, System, Temporary or Offline
                // attributes is skipped together with its whole subtree.
                foreach (string dirName in Directory.GetDirectories(nodePath))
                {
                    System.IO.FileAttributes dirAttr = File.GetAttributes(dirName);
                    System.IO.FileAttributes flag = System.IO.FileAttributes.Hidden | System.IO.FileAttributes.System | System.IO.FileAttributes.Temporary | System.IO.FileAttributes.Offline;
                    if ((int)(flag & dirAttr) == 0)
                    {
                        // The label also drops anything after the last dot, so a directory named
                        // "v1.2" shows as "v1".
                        var node = new FileTreeNode(Path.GetFileNameWithoutExtension(dirName), dirName, Utility_classes.NodeImageIndex.folder);
                        node.ToolTipText = dirName;
                        node.ContextMenuStrip = folderContextMenuStrip;
                        
                        this.Nodes.Add(node);
                        // Nested folders receive the same two menu strips, so every folder at any
                        // depth shares one menu, and every test file shares the other.
                        node.createSubNodes(folderContextMenuStrip, subDirContextMeneStrip);
                    }
                }
                
                // Files are not filtered by attribute, only by the name suffix returned by the
                // call below.
                foreach (String fileName in Directory.GetFiles(nodePath))
                {
                    if (fileName.EndsWith(OLHYB9L5Yp8bb8e1uqr.ShCkPTLxto2KbuDO31l.MRfwC2f9ni(1226)))
                    {
                        var node = new FileTreeNode(Path.GetFileNameWithoutExtension(fileName),fileName,Utility_classes.NodeImageIndex.testFile);
                        node.ToolTipText = fileName;
                        node.ContextMenuStrip = subDirContextMeneStrip;
                        this.Nodes.Add(node);
                    }
                }
            }
            catch
            {
            }
        }

        // Find node with specified filepath
        [MethodImpl(MethodImplOptions.NoInlining)]
        public FileTreeNode findDirNode(string filePath, Utility_classes.NodeImageIndex imageIndex)
        {
            if (this.nodePath.Equals(filePath) && this.ImageIndex == (int)imageIndex)
            {
                return this;
            }
            foreach (TreeNode n in this.Nodes)
            {
                FileTreeNode fN = (FileTreeNode)n;
                if (fN.ImageIndex == (int)imageIndex && fN.nodePath.Equals(filePath))
                {
                    return fN;
                }
                if (fN.ImageIndex == (int)Utility_classes.NodeImageIndex.folder)
                {
                    FileTreeNode tmp = fN.findDirNode(filePath, imageIndex);
                    if (tmp != null)
                    {
                        return tmp;
                    }
                }
            }
            return null;
        }

        // Check if this node or any node below it has the specified filepath
        [MethodImpl(MethodImplOptions.NoInlining)]
        public bool hasChildNodeOneLevel(string filePath)
        {
            if (filePath == null)
            {
                return false;
            }
            int i = this.Nodes.Count - 1;
            while (i >= 0 && !((FileTreeNode)this.Nodes[i]).hasChildNodeOneLevel(filePath))
            {
                i--;
            }
            if (i >= 0)
            {
                return true;
            }
            return this.nodePath.Equals(filePath);
        }

        // Find node along specified path
        [MethodImpl(MethodImplOptions.NoInlining)]
        public FileTreeNode getNodeOnFilePath(string filePath)
        {
            if (filePath == null)
            {
                return null;
            }
            if (this.nodePath.Equals(filePath))
            {
                return this;
            }
            else
            {
                FileTreeNode tmp = null;
                int i = this.Nodes.Count - 1;
                // The index is decremented inside the condition, so the loop body is empty; it
                // stops at the first child subtree that yields a node.
                while (i >= 0 && (tmp = ((FileTreeNode)this.Nodes[i--]).getNodeOnFilePath(filePath)) == null)
                {
                    // nothing
                }
                return tmp;
            }
        }

        // Expand tree to match search criteria
        [MethodImpl(MethodImplOptions.NoInlining)]
        public FileTreeNode expandTreeToSubPath(string filePath)
        {
            FileTreeNode node = null;
            string str = string.Copy(filePath);
            
            // While there is a directory path, find a node in the tree
            // matching a directory name
            while ((str = Path.GetDirectoryName(str)) != null && node==null)
            {
                // Get an exact node with specified path
                node = findDirNode(str, Utility_classes.NodeImageIndex.folder);
            }

            // If found
            if (node != null)
            {
                // Create a document node containing the specified path
                var docnode = new FileTreeNode(Path.GetFileNameWithoutExtension(filePath), filePath, Utility_classes.NodeImageIndex.folder);

                // Set path information and context menu strip
                docnode.ToolTipText = filePath;
                // New nodes take this node's menu strip, not the strips passed to createSubNodes.
                docnode.ContextMenuStrip = this.ContextMenuStrip;
                
                // Create a tree path up to to the
                // top of the tree from the found node
                str = string.Copy(filePath);
                node = docnode;
                bool done = false;
                // Builds the missing chain bottom-up: continuing the example, C:\a\b is not found,
                // so a new folder node wraps the C:\a\b\c node; then C:\a is found and the chain
                // is attached there. The loop ends because the first search proved an ancestor
                // exists.
                do
                {
                    str = Path.GetDirectoryName(str);
                    var fnode = this.findDirNode(str, Utility_classes.NodeImageIndex.folder);
                    if (fnode != null)
                    {
                        fnode.Nodes.Add(node);
                        done = true;
                    }
                    else
                    {
                        fnode = new FileTreeNode(Path.GetFileNameWithoutExtension(str), str, Utility_classes.NodeImageIndex.folder);
                        fnode.ToolTipText = str;
                        fnode.ContextMenuStrip = this.ContextMenuStrip; 
                        fnode.Nodes.Add(node);
                        node = fnode;
                    }
                } while (!done);

                // Returns the newly created leaf of the chain, not the top of the new branch;
                // nothing is added when no ancestor folder exists.
                return docnode;
            }
            return null;
        }

        // Replace a subpath of all node paths
        [MethodImpl(MethodImplOptions.NoInlining)]
        public void updateSubNodesPaths(string oldFilepath, string newFilepath)
        {
            // Replaces every occurrence, not just a leading prefix; e.g. renaming C:\x to C:\y
            // turns C:\x\run into C:\y\run. The node's Text is left as it was.
            nodePath = nodePath.Replace(oldFilepath, newFilepath);
            switch ((Utility_classes.NodeImageIndex)this.ImageIndex)
            {
                case Utility_classes.NodeImageIndex.folder:
                    ToolTipText = ToolTipText.Replace(oldFilepath, newFilepath);
                    // Only folder nodes pass the rename down; nodes of any other image kind update
                    // their own path and stop there.
                    foreach (FileTreeNode node in Nodes) node.updateSubNodesPaths(oldFilepath, newFilepath);
                    break;
                case Utility_classes.NodeImageIndex.testFile:
                    {
                        ToolTipText = ToolTipText.Replace(oldFilepath, newFilepath);
                    }
                    break;
            }
        }

        // Remove a tree branch where the leaves are test files
        [MethodImpl(MethodImplOptions.NoInlining)]
        public bool removeBranch()
        {
            try
            {
                // First traverse branch
                foreach (FileTreeNode node in Nodes)
                {
                    if (node.ImageIndex == (int)Utility_classes.NodeImageIndex.folder)
                    {
                        if (!node.removeBranch())
                        {
                            return false;
                        }
                    }
                }
                // Then remove leaves
                for (int i = Nodes.Count - 1; i >= 0; i--)
                {
                    FileTreeNode node = (FileTreeNode)Nodes[i];
                    if (node.ImageIndex == (int)Utility_classes.NodeImageIndex.testFile)
                    {
                        DocInfo docinfo = new DocInfo(node.nodePath);
                        docinfo.DeleteFiles();
                        Nodes.Remove(node);
                    }
                }

                // Only delete directory if it is already empty. 
                if (Directory.GetFiles(nodePath).Length != 0)
                {
                    return false;
                }

                // Remove current directory in the file system
                Directory.Delete(nodePath);
            }
            catch
            {
                return false;
            }
            return true;
        }

        /// <summary>
        /// Appends test-file nodes in depth-first tree order and recurses into every other child,
        /// so the caller supplies and owns the list.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public void getLeaves(List<FileTreeNode> L)
        {
            foreach (FileTreeNode node in Nodes)
            {
                if (node.isTestFile())
                {
                    L.Add(node);
                }
                else node.getLeaves(L);
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public string[] getFilepaths()
        {
            // Returns the paths in the same depth-first order as getLeaves, an empty array for a
            // subtree without test files, and null only if an exception is thrown.
            try
            {
                List<FileTreeNode> L = new List<FileTreeNode>();
                this.getLeaves(L);
                string[] res = new string[L.Count];
                for (int i = 0; i < L.Count; i++)
                {
                    res[i] = L[i].nodePath;
                }
                return res;                
            }
            catch
            {
                return null;
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public string[] getFilepathes(Utility_classes.NodeImageIndex type)
        {
            StringCollection sc = new StringCollection();
            foreach (FileTreeNode node in Nodes)
            {
                if (node.ImageIndex == (int)type)
                {
                    sc.Add(node.nodePath);
                }
            }
            if (sc.Count > 0)
            {
                string[] res = new string[sc.Count];
                sc.CopyTo(res, 0);
                return res;
            }
            return null;
        }
    }
}
