/*
 * Shows a folder-picker tree for the device's internal storage and each flash drive, returning the
 * picked folder as a relative path in Address. Load adds one root node per storage area. If
 * Address names a folder, ExpandSpace opens the tree down to it. Otherwise each root only gets a
 * "ph_p_v_p_hp" placeholder child. A placeholder marks a node whose real children have not been
 * read yet. AfterSelect and BeforeExpand swap placeholders for real subfolders through NewExpand,
 * and all disk listing goes through Directories.
 */
using System;
using System.Drawing;
using System.Collections;
using System.Windows.Forms;
using System.IO;

using Microsoft.Win32;
using Microsoft.WindowsCE.Forms;

namespace WellaNo
{
	public class frmChooseFolder : System.Windows.Forms.Form
	{
		private System.Windows.Forms.MainMenu mm;
		private System.Windows.Forms.MenuItem miChooseFolder;
		private System.Windows.Forms.MenuItem miCancel;
		private System.Windows.Forms.TreeView tv;
		private System.Windows.Forms.ImageList imageList;
		private System.ComponentModel.IContainer components = null;
        /// <summary>
        /// Input and output: on entry the path to open the tree at (empty makes Load build
        /// nothing), on Choose the selected folder as an IO path.
        /// </summary>
        public string Address="";
        /// <summary>
        /// Stays false while Load builds the tree, so the selections and expansions Load makes
        /// itself do not trigger lazy loading in the tree event handlers.
        /// </summary>
        private bool stopLoading=false;
        /// <summary>
        /// Must be set before the form loads; its FlashDrives, DeviceName and Filter_Dirs are used
        /// throughout.
        /// </summary>
        public Commander comm;

		public frmChooseFolder()
		{
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();
		}

		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if(components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

        /// <summary>
        /// Returns the names of path's subfolders, filtered by comm and sorted with
        /// NumericComparer; any exception, such as a missing folder, yields an empty list.
        /// </summary>
        private ArrayList Directories(string path)
        {
            NumericComparer nc = new NumericComparer();
            ArrayList dir = new ArrayList();
            try
            {
                // Load in the directories from the default location and trim off the left part of the string
                string[] directories = System.IO.Directory.GetDirectories(path);
                if (directories.Length != 0)
                {
                    for (short i = 0; i < directories.Length; i++)
                        directories[i] = Path.GetFileName(directories[i]);
                    directories=comm.Filter_Dirs(directories, path);
                    //Sort the directories using our IComparer
                    nc = new NumericComparer();
                    Array.Sort(directories, nc);
                    // Output the sorted list of directories to the user
                    dir = new ArrayList(directories.Length);
                    for (short i = 0; i < directories.Length; i++)
                        dir.Add(directories[i]);
                }
            }
            catch
            {
            }
            return dir;
        }

        /// <summary>
        /// Recursively opens the tree along addr, a backslash-terminated path of node texts. For
        /// example, "INTERNAL\Music\" with fulladdr "" loads the children of ".\", then recurses
        /// with "Music\" and ".\" to load ".\Music\".
        /// </summary>
        private void ExpandSpace(TreeNodeCollection tv, string addr, string fulladdr)
        {
            // Recursion ends when no terminated segment remains.
            if ((addr.Length == 0) || (addr.IndexOf(@"\")==-1)) return;
            // First path segment, the node text to match at this level.
            string root = addr.Remove(addr.IndexOf(@"\"), addr.Length - addr.IndexOf(@"\"));
            string tv_root="";
            string cur = "";
            for (short i = 0; i < tv.Count; i++)
            {
                // Maps the node text to its disk path: "INTERNAL" becomes ".", a flash drive name
                // becomes ".\" plus the name.
                if (tv[i].Text.IndexOf("INTERNAL") != -1)
                    tv_root = tv[i].Text.Replace("INTERNAL", ".");
                else
                {
                    bool isFound = false;
                    foreach (string s in comm.FlashDrives)
                    {
                        if (tv[i].Text.IndexOf(s) != -1)
                        {
                            tv_root = tv[i].Text.Replace(s, @".\"+s);
                            isFound = true;
                        }
                    }
                    if (!isFound) tv_root = tv[i].Text;
                }
                // Nodes off the path stay collapsed and only get a placeholder if they have
                // subfolders.
                if (tv[i].Text != root)
                {
                    if (Directories(fulladdr + tv_root + @"\").Count != 0)
                        tv[i].Nodes.Add("ph_p_v_p_hp");
                    continue;
                }
                // The node on the path gets its real children now, each with a placeholder if it
                // has subfolders itself.
                tv[i].Nodes.Clear();
                // Load in the directories from the default location and trim off the left part of the string
                ArrayList directories = Directories(fulladdr + tv_root + @"\");

                foreach (string stz in directories)
                {
                    string sz = stz.Remove(0, stz.LastIndexOf(@"\") + 1);
                    tv[i].Nodes.Add(sz);
                    if (Directories(fulladdr + tv_root + @"\" + sz.Remove(0, sz.LastIndexOf(@"\") + 1)).Count > 0) tv[i].Nodes[tv[i].Nodes.Count - 1].Nodes.Add("ph_p_v_p_hp");
                }
                if (root.IndexOf("INTERNAL") != -1)
                    cur = root.Replace("INTERNAL", ".");
                else
                {
                    bool isFound = false;
                    foreach (string s in comm.FlashDrives)
                    {
                        if (root.IndexOf(s) != -1)
                        {
                            cur = root.Replace(s, @".\" + s);
                            isFound = true;
                        }
                    }
                    if (!isFound) cur = root;
                }
                tv[i].Expand();
                // Selecting here does not load anything because stopLoading is still false.
                tv[i].TreeView.SelectedNode = tv[i];
                // Continues with the rest of addr beneath this node, extending the disk prefix by
                // this segment.
                ExpandSpace(tv[i].Nodes, addr.Remove(0, addr.IndexOf(@"\") + 1), fulladdr + cur + @"\");
            }
        }

		private void frmChooseFolder_Load(object sender, System.EventArgs e)
		{
            // With no starting address the tree is left empty.
            if (Address=="") return;
            stopLoading = false;
            tv.ImageList = imageList;
            tv.Nodes.Clear();
            tv.BeginUpdate();
            // Create the root node which simply serves as the start point for all other
            TreeNode t0 = new TreeNode("INTERNAL");
            t0.ForeColor = Color.Navy;
            t0.ImageIndex=1; t0.SelectedImageIndex = 1;
            tv.Nodes.Add(t0);
            foreach (string s in comm.FlashDrives) {
                t0 = new TreeNode(s); t0.ForeColor = Color.DarkRed;
                t0.ImageIndex = 2; t0.SelectedImageIndex = 2;
                tv.Nodes.Add(t0);
            }
            // When Address is the device name, only the roots are shown. INTERNAL always gets a
            // placeholder, and a flash drive gets one only if it has any (unfiltered) subfolder.
            if (Address==comm.DeviceName) {
                tv.Nodes[0].Nodes.Add("ph_p_v_p_hp");
                for (short i = 0; i < comm.FlashDrives.Count; i++)
                    if (Directory.GetDirectories(@".\"+(string)comm.FlashDrives[i]).Length > 0) tv.Nodes[i + 1].Nodes.Add("ph_p_v_p_hp");
            }
            else {
                ExpandSpace(tv.Nodes, Address+"\\", "");
            }
            tv.EndUpdate();
            stopLoading = true;
		}

        private void miCancel_Click(object sender, System.EventArgs e)
        {
            this.DialogResult = DialogResult.Cancel;
            this.Close();
        }

        /// <summary>
        /// Turns a tree FullPath into a relative IO path, e.g. "INTERNAL\Docs" becomes ".\Docs" (8
        /// is the length of "INTERNAL"), "SD\x" with flash drive "SD" becomes ".\SD\x"; other paths
        /// are returned unchanged.
        /// </summary>
        private string FullIOPath(string fp)
        {
            if (fp.IndexOf("INTERNAL") == 0) return "." + fp.Substring(8); 
            foreach (string flash in comm.FlashDrives)
                if (fp.IndexOf(flash) == 0) return @".\" + fp;
            return fp;
        }

        /// <summary>
        /// Adds tn's subfolders from disk as children, giving each a placeholder if it has
        /// subfolders, so they can be expanded later.
        /// </summary>
        private void NewExpand(TreeNode tn)
        {
            string path=FullIOPath(tn.FullPath);

            ArrayList directories = Directories(path);

                foreach (string stz in directories)
                {
                    // Keeps only the text after the last backslash; a plain name without one is
                    // left as is.
                    string sz = stz.Remove(0, stz.LastIndexOf(@"\") + 1);
                    tn.Nodes.Add(sz);
                    if (Directories(path + @"\" + sz.Remove(0, sz.LastIndexOf(@"\") + 1)).Count > 0)
                        tn.Nodes[tn.Nodes.Count - 1].Nodes.Add("ph_p_v_p_hp");
                }
        }

        private void tv_AfterSelect(object sender, System.Windows.Forms.TreeViewEventArgs e)
        {
            // Ignores selections made while Load is still building the tree.
            if (!stopLoading) return;
            TreeNode le=tv.SelectedNode;
            if (le.Nodes.Count == 0) return;
            // Only nodes whose children are still a placeholder are loaded; already loaded nodes
            // are left alone.
            if (le.Nodes[0].Text != "ph_p_v_p_hp") return;
            Cursor.Current = Cursors.WaitCursor;
            tv.BeginUpdate();
            le.Nodes.Clear();
            NewExpand(le);
            tv.EndUpdate();
            tv.SelectedNode.Expand();
            tv.SelectedNode.EnsureVisible();
            Cursor.Current = Cursors.Default;
        }

        private void tv_BeforeExpand(object sender, System.Windows.Forms.TreeViewCancelEventArgs e)
        {
            // Same lazy load as AfterSelect, but without changing the selection or scrolling.
            if (!stopLoading) return;
            TreeNode le = e.Node;
            if (le.Nodes.Count == 0) return;
            if (le.Nodes[0].Text != "ph_p_v_p_hp") return;
            Cursor.Current = Cursors.WaitCursor;
            tv.BeginUpdate();
            le.Nodes.Clear();
            NewExpand(e.Node);
            tv.EndUpdate();
            Cursor.Current = Cursors.Default;
        }

        private void miChooseFolder_Click(object sender, System.EventArgs e)
        {
            // Converts the selected node into the returned path; the caller reads Address after
            // DialogResult OK.
            Address = FullIOPath(tv.SelectedNode.FullPath);
            DialogResult = DialogResult.OK;
            this.Close();
        }

        private void frmChooseFolder_KeyDown(object sender, System.Windows.Forms.KeyEventArgs e)
        {
            // KeyPreview lets the form see Enter before the tree, so Enter acts like Choose.
            if (e.KeyCode == System.Windows.Forms.Keys.Enter)
                miChooseFolder_Click(this, new EventArgs());
        }

        private void tv_KeyPress(object sender, System.Windows.Forms.KeyPressEventArgs e)
        {
            // Keeps the selected node scrolled into view after keyboard navigation.
            tv.SelectedNode.EnsureVisible();
        }

        private void tv_KeyUp(object sender, System.Windows.Forms.KeyEventArgs e)
        {
            tv.SelectedNode.EnsureVisible();
        }

		#region Windows Form Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(frmChooseFolder));
            this.mm = new System.Windows.Forms.MainMenu();
            this.miChooseFolder = new System.Windows.Forms.MenuItem();
            this.miCancel = new System.Windows.Forms.MenuItem();
            this.tv = new System.Windows.Forms.TreeView();
            this.imageList = new System.Windows.Forms.ImageList();
            this.SuspendLayout();
            // 
            // mm
            // 
            this.mm.MenuItems.Add(this.miChooseFolder);
            this.mm.MenuItems.Add(this.miCancel);
            // 
            // miChooseFolder
            // 
            this.miChooseFolder.Text = "Choose";
            this.miChooseFolder.Click += new System.EventHandler(this.miChooseFolder_Click);
            // 
            // miCancel
            // 
            this.miCancel.Text = "Cancel";
            this.miCancel.Click += new System.EventHandler(this.miCancel_Click);
            // 
            // tv
            // 
            this.tv.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tv.ForeColor = System.Drawing.Color.Black;
            this.tv.Indent = 16;
            this.tv.Location = new System.Drawing.Point(0, 0);
            this.tv.Name = "tv";
            this.tv.PathSeparator = "\\";
            this.tv.Size = new System.Drawing.Size(480, 536);
            this.tv.TabIndex = 0;
            this.tv.BeforeExpand += new System.Windows.Forms.TreeViewCancelEventHandler(this.tv_BeforeExpand);
            this.tv.AfterSelect += new System.Windows.Forms.TreeViewEventHandler(this.tv_AfterSelect);
            this.tv.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.tv_KeyPress);
            this.tv.KeyUp += new System.Windows.Forms.KeyEventHandler(this.tv_KeyUp);
            // 
            // imageList
            // 
            this.imageList.ImageSize = new System.Drawing.Size(32, 32);
            this.imageList.Images.Clear();
            this.imageList.Images.Add(((System.Drawing.Icon)(resources.GetObject("resource"))));
            this.imageList.Images.Add(((System.Drawing.Icon)(resources.GetObject("resource1"))));
            this.imageList.Images.Add(((System.Drawing.Icon)(resources.GetObject("resource2"))));
            // 
            // frmChooseFolder
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(192F, 192F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.BackColor = System.Drawing.Color.DarkSeaGreen;
            this.ClientSize = new System.Drawing.Size(480, 536);
            this.ControlBox = false;
            this.Controls.Add(this.tv);
            this.KeyPreview = true;
            this.Location = new System.Drawing.Point(0, 52);
            this.Menu = this.mm;
            this.Name = "frmChooseFolder";
            this.Text = "Choose folder";
            this.KeyDown += new System.Windows.Forms.KeyEventHandler(this.frmChooseFolder_KeyDown);
            this.Load += new System.EventHandler(this.frmChooseFolder_Load);
            this.ResumeLayout(false);

		}
		#endregion
	}
}
