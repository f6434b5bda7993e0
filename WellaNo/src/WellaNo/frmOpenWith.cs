/*
 * Lets the user pick an application to open a file with, either from a list of executables
 * recorded under the registry's AppInstall key or by browsing a folder tree of the internal store
 * and each flash drive the Commander reports. Loading first builds the tree roots while
 * stopLoading is false, then sets it so the expand handlers start swapping placeholder children
 * for real folders and files through NewExpand. Icons come from SHGetFileInfo and are copied into
 * the two image lists. miOpen_Click turns the current selection into ApplicationPath and sets
 * DialogResult before closing.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using System.IO;
using Microsoft.Win32;
using System.Collections;
using System.Runtime.InteropServices;

namespace WellaNo
{
    public partial class frmOpenWith : Form
    {
        /// <summary>
        /// Holds the shell imports; every call in this form passes SHGFI_ICON | SHGFI_SMALLICON, so
        /// only a small icon handle is ever requested.
        /// </summary>
        private class Win32 {
            [DllImport("coredll.dll")]
            public static extern IntPtr SHGetFileInfo(string pszPath, uint dwFileAttributes, ref SHFILEINFO psfi, uint cbSizeFileInfo, uint uFlags);
            // The icon that SHGetFileInfo gives belongs to the caller. An image list keeps its own
            // copy, so the icon is destroyed once it is added.
            [DllImport("coredll.dll")]
            public static extern bool DestroyIcon(IntPtr hIcon);

            public const uint SHGFI_ICON = 0x000000100;     // get icon
            public const uint SHGFI_LARGEICON = 0x000000000;    // get large icon
            public const uint SHGFI_SMALLICON = 0x000000001;    // get small icon
        }
        
        /// <summary>
        /// Field order and the fixed string sizes must match the native structure, because
        /// Marshal.SizeOf of this struct is passed as cbSizeFileInfo and the native call fills it
        /// in place.
        /// </summary>
        [StructLayout(LayoutKind.Sequential)]
        public struct SHFILEINFO {
            public IntPtr hIcon;            // out: icon
            public IntPtr iIcon;            // out: icon index
            public uint dwAttributes;       // out: SFGAO_ flags
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 260)]
            public string szDisplayName;    // out: display name (or path)
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 80)]
            public string szTypeName;       // out: type name
        }

        private string strFileFilter;
        /// <summary>
        /// Built in the two-argument constructor; FillTreeView, Directories, Files and FullIOPath
        /// all use it, so the parameterless constructor alone leaves it null and loading stops at
        /// the first use.
        /// </summary>
        private Commander comm;
        private string strFileName;
        /// <summary>
        /// False while the tree roots are built, so the expand handlers ignore the placeholder
        /// children added then; true once the roots exist, which enables lazy loading.
        /// </summary>
        private bool stopLoading;
        /// <summary>
        /// Next free slot in imageList; the designer loads three icons at indices 0 to 2 (internal
        /// store, flash drive, folder), so file icons begin at 3.
        /// </summary>
        private int icnIndex;
        /// <summary>
        /// Result of the dialog: a full executable path after Open, an empty string after Cancel or
        /// before any choice.
        /// </summary>
        private string strAppPath;

        public string FileFilter {
            get {
                return strFileFilter;
            }
            set {
                strFileFilter = value;
            }
        }

        /// <summary>
        /// Expected to be set before the form loads, since frmOpenWith_Load copies it into the
        /// read-only text box.
        /// </summary>
        public string FileName {
            get {
                return strFileName;
            }
            set {
                strFileName = value;
            }
        }

        public string ApplicationPath {
            get {
                return strAppPath;
            }
            set {
                strAppPath = value;
            }
        }

        public frmOpenWith() {
            InitializeComponent();
            strFileFilter = "*.*";
            stopLoading = false;
            // Starts after the three fixed icons the designer puts in imageList.
            icnIndex = 3;
            strAppPath = "";
        }

        public frmOpenWith(Commander comm, string filefilter) : this() {
            // Works on a new Commander built from the one passed in rather than holding the
            // caller's reference.
            this.comm = new Commander(comm);
            this.strFileFilter = filefilter;
        }

        private void miCancel_Click(object sender, EventArgs e) {
            DialogResult = DialogResult.Cancel;
            // Clearing the path means a caller reading ApplicationPath after Cancel gets an empty
            // string, not an earlier choice.
            strAppPath = "";
            Close();
        }

        private void miOpen_Click(object sender, EventArgs e) {
            string appfull, appsimple;
            appfull = appsimple = "";
            bool IsMemoryMethod, IsManualMethod;
            // A tree selection counts even when it is a drive or folder node, which is why the
            // manual path is checked with File.Exists further down.
            IsManualMethod = tvMain.SelectedNode != null;
            IsMemoryMethod = lvMemory.SelectedIndices.Count != 0;
            // Oболочка до проверки обоих случаев
            if (IsMemoryMethod || IsManualMethod)
            {
                // Извлечь из storage memory информаию о файле
                if (IsMemoryMethod) {
                    // The list item's Tag holds the executable path exactly as read from the
                    // registry value name, so no path building is needed here.
                    appfull = (string)lvMemory.Items[lvMemory.SelectedIndices[0]].Tag;
                }
                // Получить полный путь к программе
                if (IsManualMethod)
                {
                    // Tree nodes show file names without extensions, so ".exe" is appended; for
                    // example a selected node "INTERNAL\Apps\Tool" gives ".\Apps\Tool.exe".
                    appsimple = FullIOPath(tvMain.SelectedNode.FullPath) + ".exe";
                }
                // Если 1-й метод выбора - память, и выбрана какая-либо программа
                if (IsMemoryMethod && !IsManualMethod)
                {
                    // A registry path is taken as is, with no check that the file exists.
                    strAppPath = appfull;
                }
                else
                // Если 2-й метод выбора - вручную и выбрана какая-либо программа
                if (!IsMemoryMethod && IsManualMethod)
                {
                    strAppPath = appsimple;
                    // Fails when a drive or folder node is selected or the file is not an .exe,
                    // and the dialog stays open for another choice.
                    if (!File.Exists(strAppPath))
                    {
                        MessageBox.Show("You have to choose the executable file application.", "Attention", MessageBoxButtons.OK, MessageBoxIcon.Exclamation, MessageBoxDefaultButton.Button1);
                        return;
                    }
                }
                else
                // Если выбраны оба метода выбора 
                if (IsMemoryMethod && IsManualMethod)
                {
                    // Инициализировать диалоговое окно
                    DialogResult result = MessageBox.Show("If you want to choose the program from storage memory, tap \"Yes\", manually - tap \"No\".", 
                                                          "Question", MessageBoxButtons.YesNo, MessageBoxIcon.Question, 
                                                          MessageBoxDefaultButton.Button1);

                    // Yes takes the list entry, No takes the tree entry, which then gets the same
                    // existence check.
                    if (result == DialogResult.Yes)
                        strAppPath = appfull;
                    else
                    {
                        strAppPath = appsimple;
                        if (!File.Exists(strAppPath))
                        {
                            MessageBox.Show("You have to choose the executable file application.", "Attention", MessageBoxButtons.OK, MessageBoxIcon.Exclamation, MessageBoxDefaultButton.Button1);
                            return;
                        }
                    }    

                }

                // Reached only when a path was accepted; every failed check returns before this
                // point.
                DialogResult = DialogResult.OK; 
                Close();  
            }
            else
            {
                // Neither the list nor the tree has a selection, so the form stays open.
                MessageBox.Show("You have to choose the program or executable file application.", "Attention", MessageBoxButtons.OK, MessageBoxIcon.Exclamation, MessageBoxDefaultButton.Button1);
            }
        }

        /// <summary>
        /// Builds the storage-memory list: each subkey of HKLM\Security\AppInstall is an
        /// application, and the value names under its ExecutableFiles subkey are the executable
        /// paths shown as rows.
        /// </summary>
        private void FillProgrammList() {
            string subkey = @"Security\AppInstall";

            // If the key is missing, reg is null and the next call throws; frmOpenWith_Load
            // catches it and the list stays empty.
            RegistryKey reg = Registry.LocalMachine.OpenSubKey(subkey);
            string[] subkeys = reg.GetSubKeyNames();
            reg.Close();
            NumericComparer nc = new NumericComparer();
            // Application names are ordered with NumericComparer, so their numeric parts compare
            // by value.
            Array.Sort(subkeys, nc);
            ArrayList arr = new ArrayList(subkeys);
            // One named subkey is dropped before the walk, so its executables never show up in the
            // list.
            arr.Remove("VelreRix Software WellaNo");

            Icon ico;
            int index = 0;
            bool flag = false;

            SHFILEINFO shinfo = new SHFILEINFO();
            ListViewItem lvi = new ListViewItem();

            foreach (string st in arr)
            {
                reg = Registry.LocalMachine.OpenSubKey(subkey + @"\" + st + @"\ExecutableFiles");
                // Applications with no ExecutableFiles subkey add no rows.
                if (reg == null)
                    continue;

                string[] names = reg.GetValueNames();
                reg.Close();
                nc = new NumericComparer();
                Array.Sort(names, nc);
                foreach (string n in names) {
                    // The same SHFILEINFO is reused for every file, so a failed lookup leaves the
                    // previous file's icon handle, already destroyed, in it.
                    Win32.SHGetFileInfo(n, 0, ref shinfo, (uint)Marshal.SizeOf(shinfo), Win32.SHGFI_ICON | Win32.SHGFI_SMALLICON);

                    ico = Icon.FromHandle(shinfo.hIcon);
                    // imageListMemoryProgramms starts empty and gets one icon per row, so index
                    // counts in step with it: the first row uses image 0, the second image 1, and
                    // so on.
                    imageListMemoryProgramms.Images.Add(ico);
                    // The image list already holds its own copy, so the native handle can be
                    // destroyed right away.
                    Win32.DestroyIcon(shinfo.hIcon);
                    lvi = new ListViewItem();
                    // The full path is kept in Tag for miOpen_Click, while the first column shows
                    // only the bare file name.
                    lvi.Tag = n;
                    lvi.SubItems[0] = new LVSubItem(Path.GetFileNameWithoutExtension(n), Path.GetFileNameWithoutExtension(n), 1);
                    lvi.SubItems.Add(new LVSubItem(st, st, 1));
                    lvi.ImageIndex = index++;
                    if (flag)
                        lvi.BackColor = Color.Beige;
                    else
                        lvi.BackColor = Color.LightYellow;
                    // Rows alternate between Beige and LightYellow, starting with LightYellow.
                    flag = !flag;
                    lvMemory.Items.Add(lvi);
                }
            }
        }

        /// <summary>
        /// Builds only the top level: INTERNAL first, then one node per flash drive in the order
        /// Comm reports them, each given a placeholder child so it can be expanded and filled
        /// later.
        /// </summary>
        private void FillTreeView() {
            // Removes the designer's sample node, so the root indices below line up with the drive
            // list.
            tvMain.Nodes.Clear();

            tvMain.BeginUpdate();
            // Первый вариант - INTERNAL
            TreeNode tn = new TreeNode("INTERNAL");
            tn.ForeColor = Color.Navy;
            tn.ImageIndex = 0;
            tn.SelectedImageIndex = 0;
            tvMain.Nodes.Add(tn);
            // Все остальные варианты - *.\DSK
            foreach (string s in comm.FlashDrives) {
                tn = new TreeNode(s);
                tn.ForeColor = Color.DarkRed;
                tn.ImageIndex = 1;
                tn.SelectedImageIndex = 1;
                tvMain.Nodes.Add(tn);
            }
            // The placeholder text is the marker both expand handlers test for; while stopLoading
            // is false these children are never replaced.
            tvMain.Nodes[0].Nodes.Add("ph_p_v_p_hp");
            for (short i = 0; i < comm.FlashDrives.Count; i++) {
                // Root i + 1 matches flash drive i because INTERNAL sits at index 0.
                tvMain.Nodes[i + 1].Nodes.Add("ph_p_v_p_hp");
            }

            tvMain.EndUpdate();
        }

        /// <summary>
        /// Order matters here: the tree is built while stopLoading is false, and expansion is
        /// enabled only afterwards. Any exception, such as a missing registry key, is swallowed,
        /// leaving whatever was filled so far.
        /// </summary>
        private void frmOpenWith_Load(object sender, EventArgs e) {
            try {
                Cursor.Current = Cursors.WaitCursor;

                stopLoading = false;
                tbFileName.Text = strFileName;
                FillTreeView();
                stopLoading = true;
                // The list is filled after the flag is set, so a failure here still leaves the
                // tree usable.
                FillProgrammList();
            }
            catch {
                ;
            }
            finally {
                Cursor.Current = Cursors.Default;
            }
        }

        /// <summary>
        /// Returns the bare names of the subdirectories of path after Comm's filter, sorted with
        /// NumericComparer; an empty folder gives an empty list.
        /// </summary>
        private ArrayList Directories(string path) {
            ArrayList alist = new ArrayList();
            NumericComparer comparer = new NumericComparer();
            string[] dirs = Directory.GetDirectories(path);

            if (dirs.Length != 0) {
                for (short i = 0; i < dirs.Length; i++) {
                    // GetDirectories returns full paths; only the last segment is kept, so
                    // "\Windows\Fonts" becomes "Fonts".
                    dirs[i] = Path.GetFileName(dirs[i]);
                }

                dirs = comm.Filter_Dirs(dirs, path);
                comparer = new NumericComparer();
                Array.Sort(dirs, comparer);
                alist = new ArrayList(dirs.Length);
                for (short i = 0; i < dirs.Length; i++)
                    alist.Add(dirs[i]);
            }
            return alist;
        }

        /// <summary>
        /// Same as Directories but for files matching FileFilter, which defaults to "*.*".
        /// </summary>
        private ArrayList Files(string path) {
            ArrayList alist = new ArrayList();
            NumericComparer comparer = new NumericComparer();
            string[] files = Directory.GetFiles(path, strFileFilter);

            if (files.Length != 0) {
                for (short i = 0; i < files.Length; i++) {
                    files[i] = Path.GetFileName(files[i]);
                }

                files = comm.Filter_Files(files, path);
                comparer = new NumericComparer();
                Array.Sort(files, comparer);
                alist = new ArrayList(files.Length);
                for (short i = 0; i < files.Length; i++)
                    alist.Add(files[i]);
            }
            return alist;
        }

        /// <summary>
        /// Turns a tree path into a file path: "INTERNAL\Apps" drops its first 8 characters (the
        /// length of "INTERNAL") and becomes ".\Apps", a path starting with a flash drive name gets
        /// ".\" in front, and any other path is returned unchanged.
        /// </summary>
        private string FullIOPath(string fp) {
            if (fp.IndexOf("INTERNAL") == 0) {
                return @"." + fp.Substring(8);
            }
            else {
                foreach (string s in comm.FlashDrives) {
                    if (fp.IndexOf(s) == 0)
                        return @".\" + fp;
                }
                return fp;
            }
        }

        /// <summary>
        /// Fills a node whose placeholder was just removed. Each subfolder is added, and gets its
        /// own placeholder if it has subfolders; a subfolder without any is filled with its files
        /// at once and expanded. The node's own files come last.
        /// </summary>
        private void NewExpand(TreeNode tn) {
            SHFILEINFO shinfo = new SHFILEINFO();
            Icon ico = null;
            TreeNode new_tn;
            ArrayList files_list;
            string FullIOPath_tn = FullIOPath(tn.FullPath);
            ArrayList inside_dirs_list = Directories(FullIOPath_tn);

            foreach (string s in inside_dirs_list)
            {
                // The name is already bare, so LastIndexOf gives -1 and Remove(0, 0) leaves it
                // unchanged; a name such as "A\B" would become "B".
                new_tn = new TreeNode(s.Remove(0, s.LastIndexOf(@"\") + 1));
                new_tn.ImageIndex = 2;
                new_tn.SelectedImageIndex = 2;
                tn.Nodes.Add(new_tn);
                // Если в директории есть подкаталоги
                if (Directories(FullIOPath_tn + @"\" + s.Remove(0, s.LastIndexOf(@"\") + 1)).Count > 0)
                    tn.Nodes[tn.Nodes.Count - 1].Nodes.Add("ph_p_v_p_hp");
                else {
                    files_list = Files(FullIOPath_tn + @"\" + s.Remove(0, s.LastIndexOf(@"\") + 1));
                    foreach (string f1 in files_list) {
                        new_tn = new TreeNode(Path.GetFileNameWithoutExtension(f1));
                        Win32.SHGetFileInfo(FullIOPath_tn + @"\" +
                                            s.Remove(0, s.LastIndexOf(@"\") + 1) + @"\" + f1,
                                            0, ref shinfo, (uint)Marshal.SizeOf(shinfo), Win32.SHGFI_ICON | Win32.SHGFI_SMALLICON);
                        ico = Icon.FromHandle(shinfo.hIcon);
                        imageList.Images.Add(ico);
                        Win32.DestroyIcon(shinfo.hIcon);
                        // The image index is read before the increment, so both indices name the
                        // icon just added: with icnIndex at 3 the node gets 3 and icnIndex becomes
                        // 4.
                        new_tn.ImageIndex = icnIndex++;
                        new_tn.SelectedImageIndex = icnIndex - 1;
                        tn.Nodes[tn.Nodes.Count - 1].Nodes.Add(new_tn);
                    }
                    // Expanding a node that has no placeholder does nothing in the handlers,
                    // because their marker test fails.
                    tn.Nodes[tn.Nodes.Count - 1].Expand();
                }
            } // конец foreach (string s in inside_dirs_list)

            files_list = Files(FullIOPath_tn);
            if (files_list.Count > 0)
            {
                foreach (string f1 in files_list)
                {
                    new_tn = new TreeNode(Path.GetFileNameWithoutExtension(f1));
                    Win32.SHGetFileInfo(FullIOPath_tn + @"\" + f1,
                                        0, ref shinfo, (uint)Marshal.SizeOf(shinfo), Win32.SHGFI_ICON | Win32.SHGFI_SMALLICON);
                    ico = Icon.FromHandle(shinfo.hIcon);
                    imageList.Images.Add(ico);
                    Win32.DestroyIcon(shinfo.hIcon);
                    new_tn.ImageIndex = icnIndex++;
                    new_tn.SelectedImageIndex = icnIndex - 1;
                    tn.Nodes.Add(new_tn);
                }
                // The node is expanded only when it has direct files; a node holding only folders
                // stays as the caller leaves it.
                tn.Expand();
            }

            // Only the last icon created is disposed; each icon's handle is destroyed once the
            // image list has its copy.
            if (ico != null)
                ico.Dispose();
        }

        /// <summary>
        /// Handles the selected node, which need not be the node just expanded, if it still holds
        /// the placeholder; this catches cases BeforeExpand did not fill.
        /// </summary>
        private void tvMain_AfterExpand(object sender, TreeViewEventArgs e) {
            TreeNode selectednode = tvMain.SelectedNode;

            // Если загрузка была закончена и предок содержит потомков, в тч. заглушку
            if (stopLoading && selectednode != null && selectednode.Nodes.Count != 0 && selectednode.Nodes[0].Text == "ph_p_v_p_hp") {
                Cursor.Current = Cursors.WaitCursor;

                tvMain.BeginUpdate();
                selectednode.Nodes.Clear();
                NewExpand(selectednode);
                tvMain.EndUpdate();
                // Re-expands the selected node so its new children are shown after the tree
                // redraws.
                tvMain.SelectedNode.Expand();

                Cursor.Current = Cursors.Default;
            }
        }

        /// <summary>
        /// Main lazy-load path: the expanding node's placeholder is removed and replaced with real
        /// content before it opens, inside BeginUpdate/EndUpdate so the tree redraws only once.
        /// </summary>
        private void tvMain_BeforeExpand(object sender, TreeViewCancelEventArgs e) {
            TreeNode tn = (TreeNode)e.Node;
            // Если загрузка была закончена и предок содержит потомков, в тч. заглушку
            if (stopLoading && tn.Nodes.Count != 0 && tn.Nodes[0].Text == "ph_p_v_p_hp") {
                Cursor.Current = Cursors.WaitCursor;

                tvMain.BeginUpdate();
                tn.Nodes.Clear();
                NewExpand(e.Node);
                tvMain.EndUpdate();
                Cursor.Current = Cursors.Default;
            }
        }

        /// <summary>
        /// Picks a layout from the screen's shape: the portrait branch repeats the designer's
        /// 480-wide values, the landscape branch widens to 640 and shortens the tab pages. Column
        /// widths are the same in both.
        /// </summary>
        private void frmOpenWith_Resize(object sender, EventArgs e) {
            if (Screen.PrimaryScreen.Bounds.Width < Screen.PrimaryScreen.Bounds.Height) {
                lFileName.Location = new Point(4, 493);
                lFileName.Size = new Size(62, 32);
                tbFileName.Location = new Point(72, 489);
                tbFileName.Size = new Size(403, 41);
                tcSelectMethod.Location = new Point(0, 0);
                tcSelectMethod.Size = new Size(480, 487);
                tpMemory.Location = new Point(0, 0);
                tpMemory.Size = new Size(480, 443);
                lChooseAppMemory.Location = new Point(6, 6);
                lChooseAppMemory.Size = new Size(304, 32);
                lvMemory.Location = new Point(3, 38);
                lvMemory.Size = new Size(471, 401);
                chFileName.Width = 224;
                chApplication.Width = 393;
                tpManualSearch.Location = new Point(0, 0);
                tpManualSearch.Size = new Size(480, 443);
                tvMain.Location = new Point(4, 38);
                tvMain.Size = new Size(470, 403);
                lChooseAppManual.Location = new Point(8, 4);
                lChooseAppManual.Size = new Size(304, 32);
            }
            else {
                lFileName.Location = new Point(4, 335);
                lFileName.Size = new Size(62, 32);
                tbFileName.Location = new Point(72, 331);
                tbFileName.Size = new Size(564, 41);
                tcSelectMethod.Location = new Point(0, 0);
                tcSelectMethod.Size = new Size(640, 328);
                tpMemory.Location = new Point(0, 0);
                tpMemory.Size = new Size(640, 284);
                lChooseAppMemory.Location = new Point(6, 6);
                lChooseAppMemory.Size = new Size(304, 32);
                lvMemory.Location = new Point(6, 38);
                lvMemory.Size = new Size(630, 243);
                chFileName.Width = 224;
                chApplication.Width = 393;
                tpManualSearch.Location = new Point(0, 0);
                tpManualSearch.Size = new Size(640, 284);
                tvMain.Location = new Point(4, 38);
                tvMain.Size = new Size(633, 243);
                lChooseAppManual.Location = new Point(8, 4);
                lChooseAppManual.Size = new Size(304, 32);
            }
        }
    }
}
