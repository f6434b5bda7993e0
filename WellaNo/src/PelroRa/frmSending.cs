/*
 * A form that finds IrDA or Bluetooth devices, lists them, and sends the objects in alObjects to
 * the one the user picks. The constructor's flag chooses the transport, and each later step
 * branches on that same flag. Send starts a worker thread that calls the transport's blocking Send
 * and reports the result through a message box shown on the form's thread. Meanwhile a timer reads
 * the transport's General and Current percentages into the progress bars. It restores the controls
 * once General reaches 100 or IsError is set. Cancel sets IsError and zeroes both percentages.
 */
using System;
using System.Collections;
using System.ComponentModel;
using System.Drawing;
using System.Threading;
using System.Windows.Forms;

namespace PelroRa
{
	public class frmSending : System.Windows.Forms.Form
	{
		#region Designer Generated Code
		private System.Windows.Forms.MainMenu mainMenu;
		private System.Windows.Forms.Label lFoundDevices;
		private System.Windows.Forms.Button bSend;
		private System.Windows.Forms.LinkLabel llRefreshDevicesLst;
		private System.Windows.Forms.Label lGeneral;
		private System.Windows.Forms.ProgressBar pbGeneral;
		private System.Windows.Forms.Label lPrGeneral;
		private System.Windows.Forms.Label lPrCurrent;
		private System.Windows.Forms.ProgressBar pbCurrent;
		private System.Windows.Forms.Label lCurrent;
		private System.Windows.Forms.Button bCancel;
		private System.Windows.Forms.Timer timerSending;
		private System.Windows.Forms.ListView lvDevices;
		private System.Windows.Forms.ImageList imageList;
		#endregion
		
		/// <summary>
		/// Only one of irdaClass and bthClass is created, depending on the constructor's flag, and
		/// the other stays null. Every use must sit behind the matching IrDA branch.
		/// </summary>
		private IrDAClass irdaClass;
		private Thread thread;
		/// <summary>
		/// This is handed to the transport's Files when sending starts. The caller must fill it
		/// before Send is pressed, because nothing in this form assigns it.
		/// </summary>
		public ArrayList alObjects;
		private Bluetooth bthClass;
		
		protected override void Dispose( bool disposing ) {
			if( disposing ) {
				if( components != null ) {
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}
		
		/// <summary>
		/// The positions set here are the same as the portrait branch of frmSending_Resize. The
		/// progress labels, bars and Cancel button start hidden and appear only while a send runs.
		/// </summary>
		private void InitializeComponent() {
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(frmSending));
				this.mainMenu = new System.Windows.Forms.MainMenu();
				this.lFoundDevices = new System.Windows.Forms.Label();
				this.bSend = new System.Windows.Forms.Button();
				this.llRefreshDevicesLst = new System.Windows.Forms.LinkLabel();
				this.lGeneral = new System.Windows.Forms.Label();
				this.pbGeneral = new System.Windows.Forms.ProgressBar();
				this.lPrGeneral = new System.Windows.Forms.Label();
				this.lPrCurrent = new System.Windows.Forms.Label();
				this.pbCurrent = new System.Windows.Forms.ProgressBar();
				this.lCurrent = new System.Windows.Forms.Label();
				this.bCancel = new System.Windows.Forms.Button();
				this.timerSending = new System.Windows.Forms.Timer();
				this.lvDevices = new System.Windows.Forms.ListView();
				this.imageList = new System.Windows.Forms.ImageList();
				this.SuspendLayout();
				
				//
				// lFoundDevices
				//
				this.lFoundDevices.Font = new System.Drawing.Font("Tahoma", 9f, System.Drawing.FontStyle.Bold);
				this.lFoundDevices.ForeColor = System.Drawing.Color.Black;
				this.lFoundDevices.Location = new System.Drawing.Point(2, 8);
				this.lFoundDevices.Name = "lFoundDevices";
				this.lFoundDevices.Size = new System.Drawing.Size(200, 28);
				this.lFoundDevices.Text = "Found devices:";
				
				//
				// bSend
				//
				this.bSend.BackColor = System.Drawing.Color.Green;
				this.bSend.ForeColor = System.Drawing.Color.Beige;
				this.bSend.Location = new System.Drawing.Point(331, 229);
				this.bSend.Name = "bSend";
				this.bSend.Size = new System.Drawing.Size(144, 34);
				this.bSend.TabIndex = 4;
				this.bSend.Text = "Send";
				this.bSend.Click += new System.EventHandler(this.bSend_Click);
				
				//
				// llRefreshDevicesLst
				//
				this.llRefreshDevicesLst.ForeColor = System.Drawing.Color.Indigo;
				this.llRefreshDevicesLst.Location = new System.Drawing.Point(244, 8);
				this.llRefreshDevicesLst.Name = "llRefreshDevicesLst";
				this.llRefreshDevicesLst.Size = new System.Drawing.Size(230, 28);
				this.llRefreshDevicesLst.TabIndex = 6;
				this.llRefreshDevicesLst.Text = " Refresh devices list ";
				this.llRefreshDevicesLst.Click += new System.EventHandler(this.llRefreshDevicesLst_Click);
				
				//
				// lGeneral
				//
				this.lGeneral.Font = new System.Drawing.Font("Tahoma", 9f, System.Drawing.FontStyle.Bold);
				this.lGeneral.ForeColor = System.Drawing.Color.Navy;
				this.lGeneral.Location = new System.Drawing.Point(5, 298);
				this.lGeneral.Name = "lGeneral";
				this.lGeneral.Size = new System.Drawing.Size(447, 31);
				this.lGeneral.Text = "General process execution";
				this.lGeneral.Visible = false;
				
				//
				// pbGeneral
				//
				this.pbGeneral.Location = new System.Drawing.Point(5, 330);
				this.pbGeneral.Name = "pbGeneral";
				this.pbGeneral.Size = new System.Drawing.Size(469, 46);
				this.pbGeneral.Visible = false;
				
				//
				// lPrGeneral
				//
				this.lPrGeneral.BackColor = System.Drawing.Color.Gainsboro;
				this.lPrGeneral.Font = new System.Drawing.Font("Tahoma", 9f, System.Drawing.FontStyle.Bold);
				this.lPrGeneral.ForeColor = System.Drawing.Color.Black;
				this.lPrGeneral.Location = new System.Drawing.Point(93, 338);
				this.lPrGeneral.Name = "lPrGeneral";
				this.lPrGeneral.Size = new System.Drawing.Size(285, 30);
				this.lPrGeneral.Text = "0 %";
				this.lPrGeneral.TextAlign = System.Drawing.ContentAlignment.TopCenter;
				this.lPrGeneral.Visible = false;
				
				//
				// lPrCurrent
				//
				this.lPrCurrent.BackColor = System.Drawing.Color.Gainsboro;
				this.lPrCurrent.Font = new System.Drawing.Font("Tahoma", 9f, System.Drawing.FontStyle.Bold);
				this.lPrCurrent.ForeColor = System.Drawing.Color.Black;
				this.lPrCurrent.Location = new System.Drawing.Point(93, 439);
				this.lPrCurrent.Name = "lPrCurrent";
				this.lPrCurrent.Size = new System.Drawing.Size(280, 30);
				this.lPrCurrent.Text = "0 %";
				this.lPrCurrent.TextAlign = System.Drawing.ContentAlignment.TopCenter;
				this.lPrCurrent.Visible = false;
				
				//
				// pbCurrent
				//
				this.pbCurrent.Location = new System.Drawing.Point(5, 431);
				this.pbCurrent.Name = "pbCurrent";
				this.pbCurrent.Size = new System.Drawing.Size(468, 46);
				this.pbCurrent.Visible = false;
				
				//
				// lCurrent
				//
				this.lCurrent.Font = new System.Drawing.Font("Tahoma", 9f, System.Drawing.FontStyle.Bold);
				this.lCurrent.ForeColor = System.Drawing.Color.Navy;
				this.lCurrent.Location = new System.Drawing.Point(4, 397);
				this.lCurrent.Name = "lCurrent";
				this.lCurrent.Size = new System.Drawing.Size(470, 36);
				this.lCurrent.Text = "Current process execution";
				this.lCurrent.Visible = false;
				
				//
				// bCancel
				//
				this.bCancel.BackColor = System.Drawing.Color.Linen;
				this.bCancel.ForeColor = System.Drawing.Color.DarkOliveGreen;
				this.bCancel.Location = new System.Drawing.Point(331, 494);
				this.bCancel.Name = "bCancel";
				this.bCancel.Size = new System.Drawing.Size(144, 38);
				this.bCancel.TabIndex = 17;
				this.bCancel.Text = "Cancel";
				this.bCancel.Visible = false;
				this.bCancel.Click += new System.EventHandler(this.bCancel_Click);
				
				//
				// timerSending
				//
				this.timerSending.Tick += new System.EventHandler(this.timerSending_Tick);
				
				//
				// lvDevices
				//
				this.lvDevices.BackColor = System.Drawing.Color.Beige;
				this.lvDevices.ForeColor = System.Drawing.Color.Black;
				this.lvDevices.LargeImageList = this.imageList;
				this.lvDevices.Location = new System.Drawing.Point(4, 42);
				this.lvDevices.Name = "lvDevices";
				this.lvDevices.Size = new System.Drawing.Size(473, 183);
				this.lvDevices.TabIndex = 18;
				
				//
				// imageList
				//
				this.imageList.ImageSize = new System.Drawing.Size(64, 64);
				this.imageList.Images.Clear();
				this.imageList.Images.Add((Icon)(resources.GetObject("resource")));
				this.imageList.Images.Add((Icon)(resources.GetObject("resource1")));
				
				//
				// frmSending
				//
				this.AutoScaleDimensions = new System.Drawing.SizeF(192f, 192f);
				this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
				this.AutoScroll = true;
				this.BackColor = System.Drawing.Color.DarkSeaGreen;
				this.ClientSize = new System.Drawing.Size(480, 553);
				this.Controls.Add(this.lvDevices);
				this.Controls.Add(this.bCancel);
				this.Controls.Add(this.lPrCurrent);
				this.Controls.Add(this.pbCurrent);
				this.Controls.Add(this.lCurrent);
				this.Controls.Add(this.lPrGeneral);
				this.Controls.Add(this.pbGeneral);
				this.Controls.Add(this.lGeneral);
				this.Controls.Add(this.llRefreshDevicesLst);
				this.Controls.Add(this.bSend);
				this.Controls.Add(this.lFoundDevices);
				this.Location = new System.Drawing.Point(0, 52);
				this.Menu = this.mainMenu;
				this.MinimizeBox = false;
				this.Name = "frmSending";
				this.Text = "frmSending";
				this.Resize += new System.EventHandler(this.frmSending_Resize);
				this.Load += new System.EventHandler(this.frmSending_Load);
				this.Closing += new System.ComponentModel.CancelEventHandler(this.frmSending_Closing);
				this.ResumeLayout(false);
		}
		
		private IContainer components = null;
		
		/// <summary>
		/// The constructor always overwrites this default.
		/// </summary>
		private bool IrDA = true;
		public frmSending(bool irda)
		{
			InitializeComponent();
			
			IrDA = irda;
			if (IrDA) {
				irdaClass = new IrDAClass();
			}
			else {
				bthClass = new Bluetooth();
				bthClass.Owner = this;
			}
			
		}
		
		/// <summary>
		/// Discovery runs on the calling thread, which is the UI thread, so the form blocks until
		/// it returns. If discovery fails, the list is cleared so no stale devices from an earlier
		/// search remain selectable.
		/// </summary>
		private void FillDevicesList()
		{
			if (IrDA) {
				
				if (irdaClass.DiscoverDevices() == false) {
					lvDevices.Items.Clear();
				}
				else {
					irdaClass.FillDevicesList(lvDevices);
				}
				
			}
			else {
				
				if (bthClass.DiscoverDevices() == false) {
					lvDevices.Items.Clear();
				}
				else {
					bthClass.FillDevicesList(lvDevices);
				}
				
			}
		}
		
		/// <summary>
		/// MessageBox.Show, for a message of the send thread, which is shown on the form's thread
		/// through Control.Invoke: only that thread may touch the forms.
		/// </summary>
		internal delegate DialogResult ShowMessage(string text, string caption, MessageBoxButtons buttons, MessageBoxIcon icon, MessageBoxDefaultButton defaultButton);
		
		/// <summary>
		/// This runs on the worker thread. Invoke blocks the worker until the message box is
		/// dismissed, so the thread ends only after the user closes it.
		/// </summary>
		private void IrDA_Send()
		{
			if (irdaClass.Send() == false) {
				Invoke(new ShowMessage(MessageBox.Show), new object[] { "Sending data failed.", "Error", MessageBoxButtons.OK, MessageBoxIcon.Error, MessageBoxDefaultButton.Button1 });
			}
			else Invoke(new ShowMessage(MessageBox.Show), new object[] { "Sending data finished successfully.", "Sending finished", MessageBoxButtons.OK, MessageBoxIcon.Asterisk, MessageBoxDefaultButton.Button1 });
		}
		
		private void Bth_Send()
		{
			if (bthClass.Send() == false) {
				Invoke(new ShowMessage(MessageBox.Show), new object[] { "Sending data failed.", "Error", MessageBoxButtons.OK, MessageBoxIcon.Error, MessageBoxDefaultButton.Button1 });
			}
			else Invoke(new ShowMessage(MessageBox.Show), new object[] { "Sending data finished successfully.", "Sending finished", MessageBoxButtons.OK, MessageBoxIcon.Asterisk, MessageBoxDefaultButton.Button1 });
		}
		
		/// <summary>
		/// In IrDA mode devices are discovered at load. In Bluetooth mode the list stays empty
		/// until the user presses the refresh link.
		/// </summary>
		private void frmSending_Load(object sender, System.EventArgs e)
		{
			if (IrDA) {
				
				if (irdaClass != null) {
					FillDevicesList();
				}
				
				// The first device is preselected so that Send works without the user having to
				// pick one.
				if (lvDevices.Items.Count > 0) {
					lvDevices.Items[0].Selected = true;
					lvDevices.Focus();
				}
				
				this.Text = "Sending via IrDA";
				
			}
			else {
				this.Text = "Sending via Bluetooth";
			}
			
			Cursor.Current = Cursors.Default;
		}
		
		private void llRefreshDevicesLst_Click(object sender, System.EventArgs e)
		{
			// The wait cursor covers the blocking discovery in FillDevicesList.
			Cursor.Current = Cursors.WaitCursor;
			FillDevicesList();
			if (lvDevices.Items.Count > 0) {
				lvDevices.Items[0].Selected = true;
				lvDevices.Items[0].Focused = true;
				lvDevices.Focus();
			}
			Cursor.Current = Cursors.Default;
		}
		
		private void bSend_Click(object sender, System.EventArgs e)
		{
			// The selected list index is passed on as IdDevice, so it depends on the order in
			// which FillDevicesList added the items.
			if (lvDevices.SelectedIndices.Count == 0) {
				MessageBox.Show("First of all you need to choose the device.", "Attention", MessageBoxButtons.OK, MessageBoxIcon.Asterisk, MessageBoxDefaultButton.Button1);
				return;
			}
			else {
				// Disabling Send and the list stops a second worker thread from starting, and
				// stops the selection from changing, while a send runs.
				lGeneral.Visible = lCurrent.Visible = lPrGeneral.Visible = lPrCurrent.Visible = pbGeneral.Visible = pbCurrent.Visible = bCancel.Visible = true;
				bSend.Enabled = false;
				lvDevices.Enabled = false;
				if (IrDA) {
					irdaClass.IdDevice = lvDevices.SelectedIndices[0];
					// The progress values and the error flag are reset before the thread starts.
					// Otherwise the first timer tick could still see 100 or IsError from the
					// previous run and end the display at once.
					irdaClass.General = 0;
					irdaClass.Current = 0;
					irdaClass.IsError = false;
					irdaClass.Files = alObjects;
					System.Threading.ThreadStart ts = new System.Threading.ThreadStart(IrDA_Send);
					thread = new Thread(ts);
					thread.Start();
				}
				else {
					bthClass.IdDevice = lvDevices.SelectedIndices[0];
					bthClass.Files = alObjects;
					bthClass.General = 0;
					bthClass.Current = 0;
					bthClass.IsError = false;
					System.Threading.ThreadStart ts = new System.Threading.ThreadStart(Bth_Send);
					thread = new Thread(ts);
					thread.Start();
				}
				// The timer's Interval is never set in this form, so it ticks at the control's
				// default rate.
				timerSending.Enabled = true;
			}
		}
		
		/// <summary>
		/// The progress bars keep their default range of 0 to 100, and the setter rejects any
		/// General or Current value outside it. For example, General = 40 shows a 40% bar and the
		/// text "40 %".
		/// </summary>
		private void timerSending_Tick(object sender, System.EventArgs e)
		{
			if (IrDA) {
				
				pbGeneral.Value = irdaClass.General;
				pbCurrent.Value = irdaClass.Current;
				lPrGeneral.Text = irdaClass.General.ToString() + " %";
				lPrCurrent.Text = irdaClass.Current.ToString() + " %";
				// Refresh repaints the labels at once instead of waiting for the next paint.
				lPrGeneral.Refresh();
				lPrCurrent.Refresh();
				// Either a completed transfer or an error or cancel ends the display. The success
				// or failure message still comes separately from the worker thread.
				if (irdaClass.General == 100 || irdaClass.IsError) {
					timerSending.Enabled = false;
					lGeneral.Visible = lCurrent.Visible = lPrGeneral.Visible = lPrCurrent.Visible = pbGeneral.Visible = pbCurrent.Visible = bCancel.Visible = false;
					bSend.Enabled = true;
					lvDevices.Enabled = true;
				}
				
			}
			else {
				
				pbGeneral.Value = bthClass.General;
				pbCurrent.Value = bthClass.Current;
				lPrGeneral.Text = bthClass.General.ToString() + " %";
				lPrCurrent.Text = bthClass.Current.ToString() + " %";
				lPrGeneral.Refresh();
				lPrCurrent.Refresh();
				if (bthClass.General == 100 || bthClass.IsError) {
					timerSending.Enabled = false;
					lGeneral.Visible = lCurrent.Visible = lPrGeneral.Visible = lPrCurrent.Visible = pbGeneral.Visible = pbCurrent.Visible = bCancel.Visible = false;
					bSend.Enabled = true;
					lvDevices.Enabled = true;
				}
				
			}
			
		}
		
		/// <summary>
		/// thread stays null until the first Send, so Cancel does nothing before then. Setting
		/// IsError makes the next tick hide the progress display. The worker thread is neither
		/// joined nor stopped here.
		/// </summary>
		private void bCancel_Click(object sender, System.EventArgs e)
		{
			if (thread == null) return;
			if (IrDA) {
				irdaClass.IsError = true;
				irdaClass.General = 0;
				irdaClass.Current = 0;
			}
			else {
				bthClass.IsError = true;
				bthClass.General = 0;
				bthClass.Current = 0;
			}
		}
		
		/// <summary>
		/// The layout is chosen by the primary screen's orientation, not by the form's own size.
		/// The portrait values are the same as in InitializeComponent.
		/// </summary>
		private void frmSending_Resize(object sender, System.EventArgs e)
		{
			// landscape
			if (Screen.PrimaryScreen.Bounds.Width > Screen.PrimaryScreen.Bounds.Height) {

				lFoundDevices.Location = new System.Drawing.Point(2, 8);
				lFoundDevices.Size = new System.Drawing.Size(200, 28);
				bSend.Location = new System.Drawing.Point(170, 312);
				bSend.Size = new System.Drawing.Size(144, 34);
				llRefreshDevicesLst.Location = new System.Drawing.Point(190, 8);
				llRefreshDevicesLst.Size = new System.Drawing.Size(230, 28);
				lGeneral.Location = new System.Drawing.Point(322, 76);
				lGeneral.Size = new System.Drawing.Size(229, 54);
				pbGeneral.Location = new System.Drawing.Point(328, 136);
				pbGeneral.Size = new System.Drawing.Size(276, 46);
				lPrGeneral.Location = new System.Drawing.Point(416, 144);
				lPrGeneral.Size = new System.Drawing.Size(92, 30);
				lPrCurrent.Location = new System.Drawing.Point(416, 252);
				lPrCurrent.Size = new System.Drawing.Size(92, 30);
				pbCurrent.Location = new System.Drawing.Point(328, 244);
				pbCurrent.Size = new System.Drawing.Size(280, 46);
				lCurrent.Location = new System.Drawing.Point(322, 186);
				lCurrent.Size = new System.Drawing.Size(206, 56);
				bCancel.Location = new System.Drawing.Point(460, 308);
				bCancel.Size = new System.Drawing.Size(144, 38);
				lvDevices.Location = new System.Drawing.Point(4, 42);
				lvDevices.Size = new System.Drawing.Size(314, 266);
				
			}
			// portrait
			else {
				
				lFoundDevices.Location = new System.Drawing.Point(2, 8);
				lFoundDevices.Size = new System.Drawing.Size(200, 28);
				bSend.Location = new System.Drawing.Point(331, 229);
				bSend.Size = new System.Drawing.Size(144, 34);
				llRefreshDevicesLst.Location = new System.Drawing.Point(244, 8);
				llRefreshDevicesLst.Size = new System.Drawing.Size(230, 28);
				lGeneral.Location = new System.Drawing.Point(5, 298);
				lGeneral.Size = new System.Drawing.Size(447, 31);
				pbGeneral.Location = new System.Drawing.Point(5, 330);
				pbGeneral.Size = new System.Drawing.Size(469, 46);
				lPrGeneral.Location = new System.Drawing.Point(93, 338);
				lPrGeneral.Size = new System.Drawing.Size(285, 30);
				lPrCurrent.Location = new System.Drawing.Point(93, 439);
				lPrCurrent.Size = new System.Drawing.Size(280, 30);
				pbCurrent.Location = new System.Drawing.Point(5, 431);
				pbCurrent.Size = new System.Drawing.Size(468, 46);
				lCurrent.Location = new System.Drawing.Point(4, 397);
				lCurrent.Size = new System.Drawing.Size(470, 36);
				bCancel.Location = new System.Drawing.Point(331, 494);
				bCancel.Size = new System.Drawing.Size(144, 38);
				lvDevices.Location = new System.Drawing.Point(4, 42);
				lvDevices.Size = new System.Drawing.Size(473, 183);
			}
		}
		
		/// <summary>
		/// Only the Bluetooth transport is switched off on close. A running send thread is not
		/// waited for.
		/// </summary>
		private void frmSending_Closing(object sender, System.ComponentModel.CancelEventArgs e)
		{
			if (!IrDA) bthClass.SetBthOff();
		}
	}
}
