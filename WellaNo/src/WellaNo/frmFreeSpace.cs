/*
 * Shows the total, used and free bytes of the storage named by Address. Load sets the title from
 * Address and asks GetDiskFreeSpaceEx for the sizes, then formats them with Commander.GetSize the
 * way the lists do. When the call fails, it shows a message and leaves the three number labels
 * empty. Close only ends the dialog with OK.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using System.Runtime.InteropServices;

namespace WellaNo
{
	/// <summary>
	/// Shows the total, used and free space of one storage: Address is "." for INTERNAL or ".\"
	/// followed by a card name.
	/// </summary>
	public class frmFreeSpace : System.Windows.Forms.Form
	{
		private System.Windows.Forms.MainMenu mainMenu;
		private System.Windows.Forms.MenuItem miClose;
		private System.Windows.Forms.Label lTitle;
		private System.Windows.Forms.Label lTotal;
		private System.Windows.Forms.Label lTotalData;
		private System.Windows.Forms.Label lUsed;
		private System.Windows.Forms.Label lUsedData;
		private System.Windows.Forms.Label lFree;
		private System.Windows.Forms.Label lFreeData;
		private System.ComponentModel.IContainer components = null;

		public string Address = ".";

		private class Win32
		{
			/// <summary>
			/// GetDiskFreeSpaceEx from the Windows CE core library. It returns false on failure,
			/// and the out values are not read then.
			/// </summary>
			[DllImport("coredll.dll")]
			public static extern bool GetDiskFreeSpaceEx(string lpDirectoryName, out ulong lpFreeBytesAvailable, out ulong lpTotalNumberOfBytes, out ulong lpTotalNumberOfFreeBytes);
		}

		public frmFreeSpace()
		{
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();
		}

		private void frmFreeSpace_Load(object sender, System.EventArgs e)
		{
			// Substring(2) drops the leading ".\" of a card address; for example, ".\Card" gives
			// the title "Card".
			lTitle.Text = (Address == ".") ? "INTERNAL" : Address.Substring(2);
			ulong freeBytes, totalBytes, totalFreeBytes;
			// Only totalBytes and totalFreeBytes are shown; freeBytes, the space available to the
			// caller, is fetched but not used.
			if (!Win32.GetDiskFreeSpaceEx(Address, out freeBytes, out totalBytes, out totalFreeBytes))
			{
				MessageBox.Show("The process failed: the free space of \"" + lTitle.Text + "\" is unknown.", "Error", MessageBoxButtons.OK, MessageBoxIcon.Exclamation, MessageBoxDefaultButton.Button1);
				return;
			}
			// The lists format sizes this way.
			Commander com = new Commander();
			lTotalData.Text = com.GetSize((long)totalBytes);
			// Used space is total minus all free bytes; for example, 1000 total and 300 free show
			// 700. The ulong values are cast to long for GetSize.
			lUsedData.Text = com.GetSize((long)(totalBytes - totalFreeBytes));
			lFreeData.Text = com.GetSize((long)totalFreeBytes);
		}

		private void miClose_Click(object sender, System.EventArgs e)
		{
			DialogResult = DialogResult.OK;
			Close();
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
			this.mainMenu = new System.Windows.Forms.MainMenu();
			this.miClose = new System.Windows.Forms.MenuItem();
			this.lTitle = new System.Windows.Forms.Label();
			this.lTotal = new System.Windows.Forms.Label();
			this.lTotalData = new System.Windows.Forms.Label();
			this.lUsed = new System.Windows.Forms.Label();
			this.lUsedData = new System.Windows.Forms.Label();
			this.lFree = new System.Windows.Forms.Label();
			this.lFreeData = new System.Windows.Forms.Label();
			this.SuspendLayout();
			// 
			// mainMenu
			// 
			this.mainMenu.MenuItems.Add(this.miClose);
			// 
			// miClose
			// 
			this.miClose.Text = "Close";
			this.miClose.Click += new System.EventHandler(this.miClose_Click);
			// 
			// lTitle
			// 
			this.lTitle.Font = new System.Drawing.Font("Tahoma", 10F, System.Drawing.FontStyle.Bold);
			this.lTitle.ForeColor = System.Drawing.Color.Navy;
			this.lTitle.Location = new System.Drawing.Point(6, 12);
			this.lTitle.Name = "lTitle";
			this.lTitle.Size = new System.Drawing.Size(468, 40);
			// 
			// lTotal
			// 
			this.lTotal.ForeColor = System.Drawing.Color.Black;
			this.lTotal.Location = new System.Drawing.Point(6, 70);
			this.lTotal.Name = "lTotal";
			this.lTotal.Size = new System.Drawing.Size(200, 34);
			this.lTotal.Text = "Total:";
			// 
			// lTotalData
			// 
			this.lTotalData.ForeColor = System.Drawing.Color.Black;
			this.lTotalData.Location = new System.Drawing.Point(210, 70);
			this.lTotalData.Name = "lTotalData";
			this.lTotalData.Size = new System.Drawing.Size(264, 34);
			// 
			// lUsed
			// 
			this.lUsed.ForeColor = System.Drawing.Color.Black;
			this.lUsed.Location = new System.Drawing.Point(6, 110);
			this.lUsed.Name = "lUsed";
			this.lUsed.Size = new System.Drawing.Size(200, 34);
			this.lUsed.Text = "Used:";
			// 
			// lUsedData
			// 
			this.lUsedData.ForeColor = System.Drawing.Color.Black;
			this.lUsedData.Location = new System.Drawing.Point(210, 110);
			this.lUsedData.Name = "lUsedData";
			this.lUsedData.Size = new System.Drawing.Size(264, 34);
			// 
			// lFree
			// 
			this.lFree.ForeColor = System.Drawing.Color.Black;
			this.lFree.Location = new System.Drawing.Point(6, 150);
			this.lFree.Name = "lFree";
			this.lFree.Size = new System.Drawing.Size(200, 34);
			this.lFree.Text = "Free:";
			// 
			// lFreeData
			// 
			this.lFreeData.ForeColor = System.Drawing.Color.Black;
			this.lFreeData.Location = new System.Drawing.Point(210, 150);
			this.lFreeData.Name = "lFreeData";
			this.lFreeData.Size = new System.Drawing.Size(264, 34);
			// 
			// frmFreeSpace
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(192F, 192F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
			this.BackColor = System.Drawing.Color.DarkSeaGreen;
			this.ClientSize = new System.Drawing.Size(480, 536);
			this.ControlBox = false;
			this.Controls.Add(this.lFreeData);
			this.Controls.Add(this.lFree);
			this.Controls.Add(this.lUsedData);
			this.Controls.Add(this.lUsed);
			this.Controls.Add(this.lTotalData);
			this.Controls.Add(this.lTotal);
			this.Controls.Add(this.lTitle);
			this.Location = new System.Drawing.Point(0, 52);
			this.Menu = this.mainMenu;
			this.MinimizeBox = false;
			this.Name = "frmFreeSpace";
			this.Text = "Free space";
			this.Load += new System.EventHandler(this.frmFreeSpace_Load);
			this.ResumeLayout(false);
		}
		#endregion
	}
}
