namespace WellaNo
{
    partial class frmOpenWith
    {
        private System.ComponentModel.IContainer components = null;

        private System.Windows.Forms.MainMenu mainMenu;
        private System.Windows.Forms.MenuItem miOpen;
        private System.Windows.Forms.MenuItem miCancel;
        private System.Windows.Forms.Label lFileName;
        private System.Windows.Forms.TextBox tbFileName;
        private System.Windows.Forms.ImageList imageList;
        private System.Windows.Forms.TabControl tcSelectMethod;
        private System.Windows.Forms.TabPage tpMemory;
        private System.Windows.Forms.TabPage tpManualSearch;
        private System.Windows.Forms.TreeView tvMain;
        private System.Windows.Forms.Label lChooseAppManual;
        private System.Windows.Forms.Label lChooseAppMemory;
        private System.Windows.Forms.ListView lvMemory;
        private System.Windows.Forms.ImageList imageListMemoryProgramms;
        private System.Windows.Forms.ColumnHeader chFileName;
        private System.Windows.Forms.ColumnHeader chApplication;

        protected override void Dispose(bool disposing) {
            if (disposing && (components != null)) {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent() {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(frmOpenWith));
            System.Windows.Forms.TreeNode treeNode1 = new System.Windows.Forms.TreeNode("Node0");
            this.mainMenu = new System.Windows.Forms.MainMenu();
            this.miOpen = new System.Windows.Forms.MenuItem();
            this.miCancel = new System.Windows.Forms.MenuItem();
            this.imageList = new System.Windows.Forms.ImageList();
            this.lFileName = new System.Windows.Forms.Label();
            this.tbFileName = new System.Windows.Forms.TextBox();
            this.tcSelectMethod = new System.Windows.Forms.TabControl();
            this.tpMemory = new System.Windows.Forms.TabPage();
            this.lChooseAppMemory = new System.Windows.Forms.Label();
            this.lvMemory = new System.Windows.Forms.ListView();
            this.chFileName = new System.Windows.Forms.ColumnHeader();
            this.chApplication = new System.Windows.Forms.ColumnHeader();
            this.imageListMemoryProgramms = new System.Windows.Forms.ImageList();
            this.tpManualSearch = new System.Windows.Forms.TabPage();
            this.tvMain = new System.Windows.Forms.TreeView();
            this.lChooseAppManual = new System.Windows.Forms.Label();
            this.tcSelectMethod.SuspendLayout();
            this.tpMemory.SuspendLayout();
            this.tpManualSearch.SuspendLayout();
            this.SuspendLayout();
            // 
            // mainMenu
            // 
            this.mainMenu.MenuItems.Add(this.miOpen);
            this.mainMenu.MenuItems.Add(this.miCancel);
            // 
            // miOpen
            // 
            this.miOpen.Text = "Open";
            this.miOpen.Click += new System.EventHandler(this.miOpen_Click);
            // 
            // miCancel
            // 
            this.miCancel.Text = "Cancel";
            this.miCancel.Click += new System.EventHandler(this.miCancel_Click);
            // 
            // imageList
            // 
            this.imageList.ImageSize = new System.Drawing.Size(32, 32);
            this.imageList.Images.Clear();
            this.imageList.Images.Add(((System.Drawing.Icon)(resources.GetObject("resource"))));
            this.imageList.Images.Add(((System.Drawing.Icon)(resources.GetObject("resource1"))));
            this.imageList.Images.Add(((System.Drawing.Icon)(resources.GetObject("resource2"))));
            // 
            // lFileName
            // 
            this.lFileName.Font = new System.Drawing.Font("Tahoma", 9F, System.Drawing.FontStyle.Bold);
            this.lFileName.ForeColor = System.Drawing.Color.Black;
            this.lFileName.Location = new System.Drawing.Point(4, 493);
            this.lFileName.Name = "lFileName";
            this.lFileName.Size = new System.Drawing.Size(62, 32);
            this.lFileName.Text = "File:";
            // 
            // tbFileName
            // 
            this.tbFileName.BackColor = System.Drawing.Color.Beige;
            this.tbFileName.ForeColor = System.Drawing.Color.Black;
            this.tbFileName.Location = new System.Drawing.Point(72, 489);
            this.tbFileName.Name = "tbFileName";
            this.tbFileName.ReadOnly = true;
            this.tbFileName.Size = new System.Drawing.Size(403, 41);
            this.tbFileName.TabIndex = 4;
            this.tbFileName.Text = "FileName";
            // 
            // tcSelectMethod
            // 
            this.tcSelectMethod.Controls.Add(this.tpMemory);
            this.tcSelectMethod.Controls.Add(this.tpManualSearch);
            this.tcSelectMethod.Location = new System.Drawing.Point(0, 0);
            this.tcSelectMethod.Name = "tcSelectMethod";
            this.tcSelectMethod.SelectedIndex = 0;
            this.tcSelectMethod.Size = new System.Drawing.Size(480, 487);
            this.tcSelectMethod.TabIndex = 7;
            // 
            // tpMemory
            // 
            this.tpMemory.BackColor = System.Drawing.Color.DarkSeaGreen;
            this.tpMemory.Controls.Add(this.lChooseAppMemory);
            this.tpMemory.Controls.Add(this.lvMemory);
            this.tpMemory.Location = new System.Drawing.Point(0, 0);
            this.tpMemory.Name = "tpMemory";
            this.tpMemory.Size = new System.Drawing.Size(480, 443);
            this.tpMemory.Text = "Programs in storage memory";
            // 
            // lChooseAppMemory
            // 
            this.lChooseAppMemory.Font = new System.Drawing.Font("Tahoma", 9F, System.Drawing.FontStyle.Bold);
            this.lChooseAppMemory.ForeColor = System.Drawing.Color.Navy;
            this.lChooseAppMemory.Location = new System.Drawing.Point(6, 6);
            this.lChooseAppMemory.Name = "lChooseAppMemory";
            this.lChooseAppMemory.Size = new System.Drawing.Size(304, 32);
            this.lChooseAppMemory.Text = "Select the application:";
            // 
            // lvMemory
            // 
            this.lvMemory.BackColor = System.Drawing.Color.LightYellow;
            this.lvMemory.Columns.Add(this.chFileName);
            this.lvMemory.Columns.Add(this.chApplication);
            this.lvMemory.ForeColor = System.Drawing.Color.Black;
            this.lvMemory.FullRowSelect = true;
            this.lvMemory.Location = new System.Drawing.Point(3, 38);
            this.lvMemory.Name = "lvMemory";
            this.lvMemory.Size = new System.Drawing.Size(471, 401);
            this.lvMemory.SmallImageList = this.imageListMemoryProgramms;
            this.lvMemory.TabIndex = 0;
            this.lvMemory.View = System.Windows.Forms.View.Details;
            // 
            // chFileName
            // 
            this.chFileName.Text = "File name";
            this.chFileName.Width = 224;
            // 
            // chApplication
            // 
            this.chApplication.Text = "Application";
            this.chApplication.Width = 393;
            // 
            // imageListMemoryProgramms
            // 
            this.imageListMemoryProgramms.ImageSize = new System.Drawing.Size(32, 32);
            // 
            // tpManualSearch
            // 
            this.tpManualSearch.BackColor = System.Drawing.Color.DarkSeaGreen;
            this.tpManualSearch.Controls.Add(this.tvMain);
            this.tpManualSearch.Controls.Add(this.lChooseAppManual);
            this.tpManualSearch.Location = new System.Drawing.Point(0, 0);
            this.tpManualSearch.Name = "tpManualSearch";
            this.tpManualSearch.Size = new System.Drawing.Size(480, 443);
            this.tpManualSearch.Text = "Manual search";
            // 
            // tvMain
            // 
            this.tvMain.ForeColor = System.Drawing.Color.Black;
            this.tvMain.ImageIndex = 0;
            this.tvMain.ImageList = this.imageList;
            this.tvMain.Indent = 15;
            this.tvMain.Location = new System.Drawing.Point(4, 38);
            this.tvMain.Name = "tvMain";
            treeNode1.Text = "Node0";
            this.tvMain.Nodes.AddRange(new System.Windows.Forms.TreeNode[] {
            treeNode1});
            this.tvMain.PathSeparator = "\\";
            this.tvMain.SelectedImageIndex = 0;
            this.tvMain.Size = new System.Drawing.Size(470, 403);
            this.tvMain.TabIndex = 3;
            this.tvMain.BeforeExpand += new System.Windows.Forms.TreeViewCancelEventHandler(this.tvMain_BeforeExpand);
            this.tvMain.AfterExpand += new System.Windows.Forms.TreeViewEventHandler(this.tvMain_AfterExpand);
            // 
            // lChooseAppManual
            // 
            this.lChooseAppManual.Font = new System.Drawing.Font("Tahoma", 9F, System.Drawing.FontStyle.Bold);
            this.lChooseAppManual.ForeColor = System.Drawing.Color.Navy;
            this.lChooseAppManual.Location = new System.Drawing.Point(8, 4);
            this.lChooseAppManual.Name = "lChooseAppManual";
            this.lChooseAppManual.Size = new System.Drawing.Size(304, 32);
            this.lChooseAppManual.Text = "Select the application:";
            // 
            // frmOpenWith
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(192F, 192F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.AutoScroll = true;
            this.BackColor = System.Drawing.Color.DarkSeaGreen;
            this.ClientSize = new System.Drawing.Size(480, 553);
            this.ControlBox = false;
            this.Controls.Add(this.tcSelectMethod);
            this.Controls.Add(this.tbFileName);
            this.Controls.Add(this.lFileName);
            this.Location = new System.Drawing.Point(0, 52);
            this.Menu = this.mainMenu;
            this.Name = "frmOpenWith";
            this.Text = "Open with ...";
            this.Resize += new System.EventHandler(this.frmOpenWith_Resize);
            this.Load += new System.EventHandler(this.frmOpenWith_Load);
            this.tcSelectMethod.ResumeLayout(false);
            this.tpMemory.ResumeLayout(false);
            this.tpManualSearch.ResumeLayout(false);
            this.ResumeLayout(false);
        }
    }
}
