using System;
using System.Collections;
using System.Drawing;
using System.Windows.Forms;
using LorroNix;

namespace WellaNo
{
	/// <summary>
	/// The main window: two panels, upper/left and lower/right, each an address line over a list,
	/// browsing the device through one Commander. The upper panel is Commander's left one.
	/// </summary>
	public class frmMain : System.Windows.Forms.Form
	{
		private LorroNix.SplitContainer sc;
		private LorroNix.AddressTextBox atbUpper;
		private LorroNix.AddressTextBox atbLower;
		private System.Windows.Forms.ListView lvUpper;
		private System.Windows.Forms.ListView lvLower;
		private System.Windows.Forms.ImageList imageList;
		private System.ComponentModel.IContainer components = null;

		private Commander comm;
		/// <summary>
		/// True while the upper/left list is the active panel, the list that last had focus.
		/// </summary>
		private bool activeLeft = true;

		public frmMain()
		{
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();

			comm = new Commander();
			// 0 memory card, 1 internal storage, 2 up; the file icons are added after them.
			comm.baseLst = imageList;
			foreach (ListView lv in new ListView[] { lvUpper, lvLower })
			{
				lv.Columns.Add(new ColHeader("Name", 200, HorizontalAlignment.Left, true));
				lv.Columns.Add(new ColHeader("Size", 100, HorizontalAlignment.Left, true));
				lv.Columns.Add(new ColHeader("Date", 120, HorizontalAlignment.Left, true));
				lv.Columns.Add(new ColHeader("Attributes", 160, HorizontalAlignment.Left, true));
			}
			string address;
			comm.InitView(out address, lvUpper, true);
			atbUpper.InitAddressLine(address);
			comm.InitView(out address, lvLower, false);
			atbLower.InitAddressLine(address);
		}

		/// <summary>
		/// A hardware button registered as hot key id was pressed.
		/// </summary>
		public void ButtonPressed(int id)
		{
		}

		private void lv_ItemActivate(object sender, System.EventArgs e)
		{
			bool left = (sender == lvUpper);
			string address;
			if (comm.ChooseDirectory(out address, (ListView)sender, left))
				(left ? atbUpper : atbLower).InitAddressLine(address);
		}

		private void lv_GotFocus(object sender, System.EventArgs e)
		{
			activeLeft = (sender == lvUpper);
		}

		/// <summary>
		/// A click in the list folds an address line that ".." expanded.
		/// </summary>
		private void lv_Click(object sender, System.EventArgs e)
		{
			AddressTextBox atb = (sender == lvUpper) ? atbUpper : atbLower;
			if (atb.Open) atb.ResetAddressOpen();
		}

		private void lv_ColumnClick(object sender, System.Windows.Forms.ColumnClickEventArgs e)
		{
			ListView lv = sender as ListView;
			// The device list carries no sort values.
			if (lv.Items.Count == 0 || lv.Items[0].SubItems[0] as LVSubItem == null)
				return;
			Cursor.Current = Cursors.WaitCursor;
			ColHeader header = (ColHeader)lv.Columns[e.Column];
			header.ascending = !header.ascending;
			// ".." stays on top; its empty sort values are not of the column's type.
			ListViewItem up = null;
			ArrayList wraps = new ArrayList();
			foreach (ListViewItem item in lv.Items)
			{
				if ((string)item.Tag == "..") up = item;
				else wraps.Add(new SortWrapper(item, e.Column));
			}
			wraps.Sort(new SortWrapper.SortComparer(header.ascending));
			lv.BeginUpdate();
			lv.Items.Clear();
			if (up != null) lv.Items.Add(up);
			foreach (SortWrapper wrap in wraps)
				lv.Items.Add(wrap.sortItem);
			lv.EndUpdate();
			Cursor.Current = Cursors.Default;
		}

		/// <summary>
		/// Each link of an address line also goes to the folder it names, after the line itself
		/// has taken the click.
		/// </summary>
		private void atbUpper_ControlAdded(object sender, System.Windows.Forms.ControlEventArgs e)
		{
			if (e.Control is LinkLabel) e.Control.Click += new System.EventHandler(this.atbUpperLink_Click);
		}

		private void atbLower_ControlAdded(object sender, System.Windows.Forms.ControlEventArgs e)
		{
			if (e.Control is LinkLabel) e.Control.Click += new System.EventHandler(this.atbLowerLink_Click);
		}

		private void atbUpperLink_Click(object sender, System.EventArgs e)
		{
			GoToAddress(true);
		}

		private void atbLowerLink_Click(object sender, System.EventArgs e)
		{
			GoToAddress(false);
		}

		/// <summary>
		/// Goes to the folder of the address link just clicked; ".." only expands the line.
		/// </summary>
		private void GoToAddress(bool left)
		{
			AddressTextBox atb = left ? atbUpper : atbLower;
			if (atb.Open || atb.NewAddr == "") return;
			string address;
			comm.ChooseDirectoryByAddress(out address, comm.GetFullIOPath(atb.NewAddr), left ? lvUpper : lvLower, left);
			atb.InitAddressLine(address);
		}

		/// <summary>
		/// The split goes back to the middle whenever the panels change size.
		/// </summary>
		private void sc_Resize(object sender, System.EventArgs e)
		{
			sc.splitterLocation = new Point(-1, -1);
			sc.RefreshView(sender, e);
		}

		#region Windows Form Designer generated code

		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if (components != null) 
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		private void InitializeComponent()
		{
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(frmMain));
			this.sc = new LorroNix.SplitContainer();
			this.atbUpper = new LorroNix.AddressTextBox();
			this.atbLower = new LorroNix.AddressTextBox();
			this.lvUpper = new System.Windows.Forms.ListView();
			this.lvLower = new System.Windows.Forms.ListView();
			this.imageList = new System.Windows.Forms.ImageList();
			this.SuspendLayout();
			// 
			// sc
			// 
			this.sc.Dock = System.Windows.Forms.DockStyle.Fill;
			this.sc.First.Controls.Add(this.lvUpper);
			this.sc.First.Controls.Add(this.atbUpper);
			this.sc.Second.Controls.Add(this.lvLower);
			this.sc.Second.Controls.Add(this.atbLower);
			this.sc.Location = new System.Drawing.Point(0, 0);
			this.sc.Name = "sc";
			this.sc.Size = new System.Drawing.Size(480, 536);
			this.sc.Resize += new System.EventHandler(this.sc_Resize);
			// 
			// atbUpper
			// 
			this.atbUpper.Dock = System.Windows.Forms.DockStyle.Top;
			this.atbUpper.Name = "atbUpper";
			this.atbUpper.ControlAdded += new System.Windows.Forms.ControlEventHandler(this.atbUpper_ControlAdded);
			// 
			// atbLower
			// 
			this.atbLower.Dock = System.Windows.Forms.DockStyle.Top;
			this.atbLower.Name = "atbLower";
			this.atbLower.ControlAdded += new System.Windows.Forms.ControlEventHandler(this.atbLower_ControlAdded);
			// 
			// lvUpper
			// 
			this.lvUpper.Activation = System.Windows.Forms.ItemActivation.OneClick;
			this.lvUpper.BackColor = System.Drawing.Color.FromArgb(192, 255, 192);
			this.lvUpper.Dock = System.Windows.Forms.DockStyle.Fill;
			this.lvUpper.ForeColor = System.Drawing.Color.Black;
			this.lvUpper.FullRowSelect = true;
			this.lvUpper.Name = "lvUpper";
			this.lvUpper.TabIndex = 0;
			this.lvUpper.View = System.Windows.Forms.View.List;
			this.lvUpper.ItemActivate += new System.EventHandler(this.lv_ItemActivate);
			this.lvUpper.GotFocus += new System.EventHandler(this.lv_GotFocus);
			this.lvUpper.Click += new System.EventHandler(this.lv_Click);
			this.lvUpper.ColumnClick += new System.Windows.Forms.ColumnClickEventHandler(this.lv_ColumnClick);
			// 
			// lvLower
			// 
			this.lvLower.Activation = System.Windows.Forms.ItemActivation.OneClick;
			this.lvLower.BackColor = System.Drawing.Color.FromArgb(192, 255, 192);
			this.lvLower.Dock = System.Windows.Forms.DockStyle.Fill;
			this.lvLower.ForeColor = System.Drawing.Color.Black;
			this.lvLower.FullRowSelect = true;
			this.lvLower.Name = "lvLower";
			this.lvLower.TabIndex = 1;
			this.lvLower.View = System.Windows.Forms.View.List;
			this.lvLower.ItemActivate += new System.EventHandler(this.lv_ItemActivate);
			this.lvLower.GotFocus += new System.EventHandler(this.lv_GotFocus);
			this.lvLower.Click += new System.EventHandler(this.lv_Click);
			this.lvLower.ColumnClick += new System.Windows.Forms.ColumnClickEventHandler(this.lv_ColumnClick);
			// 
			// imageList
			// 
			this.imageList.ImageSize = new System.Drawing.Size(32, 32);
			this.imageList.Images.Clear();
			this.imageList.Images.Add(((System.Drawing.Icon)(resources.GetObject("resource"))));
			this.imageList.Images.Add(((System.Drawing.Icon)(resources.GetObject("resource1"))));
			this.imageList.Images.Add(((System.Drawing.Icon)(resources.GetObject("resource2"))));
			// 
			// frmMain
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(192F, 192F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
			this.BackColor = System.Drawing.Color.DarkSeaGreen;
			this.ClientSize = new System.Drawing.Size(480, 536);
			this.Controls.Add(this.sc);
			this.Location = new System.Drawing.Point(0, 52);
			this.Name = "frmMain";
			this.Text = "WellaNo";
			this.ResumeLayout(false);
		}
		#endregion
	}
}
