/*
 * Form that asks the update service whether a newer build exists and, if one does, downloads it to
 * update.cab beside the executable. Check for update calls the service synchronously and stores
 * the download address in url, which also decides whether Download is shown. Download starts an
 * asynchronous HTTP request whose callbacks run off the form's thread. ResponseReceived opens the
 * file and starts reading, and OnDataRead writes each chunk and chains the next read until the
 * stream ends. Progress and completion are marshalled back to the form through Invoke.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using System.Net;
using System.IO;
using System.Reflection;

namespace WellaNo
{
	public class frmUpdate : System.Windows.Forms.Form
	{
		/// <summary>
		/// Size of dataBuffer and the most bytes asked for per read; a read may return fewer.
		/// </summary>
		private const int DataBlockSize = 65536;

		private System.Windows.Forms.Label lCurrentVertion;
		private System.Windows.Forms.Label lLastVersion;
		private System.Windows.Forms.Label lCurVer;
		private System.Windows.Forms.Label lLastVer;
		private System.Windows.Forms.Button bCheckUpdate;
		private System.Windows.Forms.Button bDownload;
		private System.Windows.Forms.Label lProcents;
		private System.Windows.Forms.ProgressBar prbProcess;
		private System.Windows.Forms.MainMenu mainMenu;
		private System.Windows.Forms.MenuItem miFree;
		private System.Windows.Forms.MenuItem miExit;
		private System.ComponentModel.IContainer components = null;

		/// <summary>
		/// Download address from the last check. It stays empty until a check reports an update,
		/// and while it is empty bDownload_Click does nothing.
		/// </summary>
		string url;
		private Version ver;
		private HttpWebRequest m_req;
		private HttpWebResponse m_resp;
		private FileStream m_fs;
		private byte[] dataBuffer;
		/// <summary>
		/// Bytes written so far and the total from Content-Length; UpdateProgressValue turns them
		/// into the bar value and the percentage text.
		/// </summary>
		private int pbVal;
		private int maxVal;

		protected override void Dispose( bool disposing )
		{
			if( disposing && components!=null )
				components.Dispose();
			base.Dispose( disposing );
		}

		#region Windows Form Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.lCurrentVertion = new System.Windows.Forms.Label();
			this.lLastVersion = new System.Windows.Forms.Label();
			this.lCurVer = new System.Windows.Forms.Label();
			this.lLastVer = new System.Windows.Forms.Label();
			this.bCheckUpdate = new System.Windows.Forms.Button();
			this.bDownload = new System.Windows.Forms.Button();
			this.lProcents = new System.Windows.Forms.Label();
			this.prbProcess = new System.Windows.Forms.ProgressBar();
			this.mainMenu = new System.Windows.Forms.MainMenu();
			this.miFree = new System.Windows.Forms.MenuItem();
			this.miExit = new System.Windows.Forms.MenuItem();
			this.SuspendLayout();
			// 
			// lCurrentVertion
			// 
			this.lCurrentVertion.Font = new System.Drawing.Font("Tahoma", 9F, System.Drawing.FontStyle.Bold);
			this.lCurrentVertion.ForeColor = System.Drawing.Color.Navy;
			this.lCurrentVertion.Location = new System.Drawing.Point(108, 129);
			this.lCurrentVertion.Name = "lCurrentVertion";
			this.lCurrentVertion.Size = new System.Drawing.Size(216, 32);
			this.lCurrentVertion.Text = "Current version:";
			// 
			// lLastVersion
			// 
			this.lLastVersion.Font = new System.Drawing.Font("Tahoma", 9F, System.Drawing.FontStyle.Bold);
			this.lLastVersion.ForeColor = System.Drawing.Color.Navy;
			this.lLastVersion.Location = new System.Drawing.Point(108, 171);
			this.lLastVersion.Name = "lLastVersion";
			this.lLastVersion.Size = new System.Drawing.Size(202, 32);
			this.lLastVersion.Text = "Latest version:";
			// 
			// lCurVer
			// 
			this.lCurVer.ForeColor = System.Drawing.Color.Black;
			this.lCurVer.Location = new System.Drawing.Point(320, 129);
			this.lCurVer.Name = "lCurVer";
			this.lCurVer.Size = new System.Drawing.Size(74, 32);
			this.lCurVer.Text = "1.01";
			// 
			// lLastVer
			// 
			this.lLastVer.ForeColor = System.Drawing.Color.Black;
			this.lLastVer.Location = new System.Drawing.Point(320, 171);
			this.lLastVer.Name = "lLastVer";
			this.lLastVer.Size = new System.Drawing.Size(74, 32);
			this.lLastVer.Text = "----";
			// 
			// bCheckUpdate
			// 
			this.bCheckUpdate.BackColor = System.Drawing.Color.Green;
			this.bCheckUpdate.ForeColor = System.Drawing.Color.FromArgb(((System.Byte)(192)), ((System.Byte)(255)), ((System.Byte)(192)));
			this.bCheckUpdate.Location = new System.Drawing.Point(120, 227);
			this.bCheckUpdate.Name = "bCheckUpdate";
			this.bCheckUpdate.Size = new System.Drawing.Size(242, 40);
			this.bCheckUpdate.TabIndex = 6;
			this.bCheckUpdate.Text = "Check for update";
			this.bCheckUpdate.Click += new System.EventHandler(this.bCheckUpdate_Click);
			// 
			// bDownload
			// 
			this.bDownload.BackColor = System.Drawing.Color.Green;
			this.bDownload.ForeColor = System.Drawing.Color.FromArgb(((System.Byte)(192)), ((System.Byte)(255)), ((System.Byte)(192)));
			this.bDownload.Location = new System.Drawing.Point(120, 301);
			this.bDownload.Name = "bDownload";
			this.bDownload.Size = new System.Drawing.Size(242, 40);
			this.bDownload.TabIndex = 7;
			this.bDownload.Text = "Download update";
			this.bDownload.Visible = false;
			this.bDownload.Click += new System.EventHandler(this.bDownload_Click);
			// 
			// lProcents
			// 
			this.lProcents.BackColor = System.Drawing.Color.Gainsboro;
			this.lProcents.ForeColor = System.Drawing.Color.Black;
			this.lProcents.Location = new System.Drawing.Point(202, 363);
			this.lProcents.Name = "lProcents";
			this.lProcents.Size = new System.Drawing.Size(76, 32);
			this.lProcents.Text = "0%";
			this.lProcents.TextAlign = System.Drawing.ContentAlignment.TopCenter;
			this.lProcents.Visible = false;
			// 
			// prbProcess
			// 
			this.prbProcess.Location = new System.Drawing.Point(32, 353);
			this.prbProcess.Name = "prbProcess";
			this.prbProcess.Size = new System.Drawing.Size(418, 50);
			this.prbProcess.Visible = false;
			// 
			// mainMenu
			// 
			this.mainMenu.MenuItems.Add(this.miFree);
			this.mainMenu.MenuItems.Add(this.miExit);
			// 
			// miFree
			// 
			this.miFree.Text = " ";
			// 
			// miExit
			// 
			this.miExit.Text = "Exit";
			this.miExit.Click += new System.EventHandler(this.miExit_Click);
			// 
			// frmUpdate
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(192F, 192F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
			this.AutoScroll = true;
			this.BackColor = System.Drawing.Color.DarkSeaGreen;
			this.ClientSize = new System.Drawing.Size(480, 553);
			this.ControlBox = false;
			this.Controls.Add(this.lProcents);
			this.Controls.Add(this.prbProcess);
			this.Controls.Add(this.bDownload);
			this.Controls.Add(this.bCheckUpdate);
			this.Controls.Add(this.lLastVer);
			this.Controls.Add(this.lCurVer);
			this.Controls.Add(this.lLastVersion);
			this.Controls.Add(this.lCurrentVertion);
			this.Location = new System.Drawing.Point(0, 52);
			this.Menu = this.mainMenu;
			this.MinimizeBox = false;
			this.Name = "frmUpdate";
			this.Text = "Update product";
			this.Resize += new System.EventHandler(this.frmUpdate_Resize);
			this.ResumeLayout(false);

		}
		#endregion

		public frmUpdate()
		{
			InitializeComponent();   
			url = "";
			ver = Assembly.GetExecutingAssembly().GetName().Version;
			// Shows Major, a dot, then Minor and Build with no separator, so version 1.0.1 shows
			// as 1.01.
			lCurVer.Text = ver.Major.ToString() + "." + ver.Minor.ToString() + ver.Build.ToString();
		}

		private void miExit_Click(object sender, System.EventArgs e)
		{
			DialogResult=DialogResult.Cancel;
			Close();
		}

		private void frmUpdate_Resize(object sender, System.EventArgs e)
		{
			// Chooses the layout by the shape of the screen's working area, not the form's size;
			// the portrait values repeat the designer's.
			if (Screen.PrimaryScreen.WorkingArea.Width>Screen.PrimaryScreen.WorkingArea.Height)
				// landscape mode
			{
				lCurrentVertion.Location=new Point(188, 52);
				lCurrentVertion.Size=new Size(216, 32);
				lLastVersion.Location=new Point(188, 94);
				lLastVersion.Size=new Size(202, 32);
				lCurVer.Location=new Point(400, 52);
				lCurVer.Size=new Size(74, 32);
				lLastVer.Location=new Point(400, 94);
				lLastVer.Size=new Size(74, 32);
				bCheckUpdate.Location=new Point(200, 150);
				bCheckUpdate.Size=new Size(242, 40);
				bDownload.Location=new Point(200, 224);
				bDownload.Size=new Size(242, 40);
				lProcents.Location=new Point(282, 286);
				lProcents.Size=new Size(76, 32);
				prbProcess.Location=new Point(112, 276);
				prbProcess.Size=new Size(418, 50);
			}
			else
			{
				lCurrentVertion.Location=new Point(108, 129);
				lCurrentVertion.Size=new Size(216, 32);
				lLastVersion.Location=new Point(108, 171);
				lLastVersion.Size=new Size(202, 32);
				lCurVer.Location=new Point(320, 129);
				lCurVer.Size=new Size(74, 32);
				lLastVer.Location=new Point(320, 171);
				lLastVer.Size=new Size(74, 32);
				bCheckUpdate.Location=new Point(120, 227);
				bCheckUpdate.Size=new Size(242, 40);
				bDownload.Location=new Point(120, 301);
				bDownload.Size=new Size(242, 40);
				lProcents.Location=new Point(202, 363);
				lProcents.Size=new Size(76, 32);
				prbProcess.Location=new Point(32, 353);
				prbProcess.Size=new Size(418, 50);
			}
		}

		private void bCheckUpdate_Click(object sender, System.EventArgs e)
		{
			// The service call blocks the form's thread, so the wait cursor stays until a reply or
			// an error comes back.
			Cursor.Current=Cursors.WaitCursor;
			try
			{
				com.garvavia.Service s = null;
				s = new com.garvavia.Service();
				s.Url = "http://updates.example/Service.asmx";

				com.garvavia.UpdateInfo update = s.GetUpdateInfo("WellaNo", "480x640",
					ver.Major, ver.Minor, ver.Build);

				if (update.IsAvailable)
				{
					MessageBox.Show("Update is available.", "",
						MessageBoxButtons.OK, MessageBoxIcon.Asterisk, 
						MessageBoxDefaultButton.Button1);

					lLastVer.Text = update.newVersion;
					url = update.Url;
					bDownload.Visible = true;
				}
				else
				{
					MessageBox.Show("Update is not available.", "",
						MessageBoxButtons.OK, MessageBoxIcon.Asterisk, 
						MessageBoxDefaultButton.Button1);
					bDownload.Visible = false;
					lLastVer.Text = "---";
					url = "";
				}
			}
			catch(Exception ex)
			{
				MessageBox.Show(ex.Message);
			}
			Cursor.Current=Cursors.Default;
		}
		
		private void bDownload_Click(object sender, System.EventArgs e)
		{
			if (url=="") return;
			prbProcess.Visible = lProcents.Visible = true;
			m_req = (HttpWebRequest)WebRequest.Create(url);
			// Returns at once; ResponseReceived runs later on another thread.
			m_req.BeginGetResponse(new AsyncCallback(ResponseReceived), null);
			Cursor.Current=Cursors.WaitCursor;
		}

		private void ResponseReceived(IAsyncResult res)
		{
			try
			{
				m_resp = (HttpWebResponse)m_req.EndGetResponse(res);
			}
			catch (WebException ex)
			{
				System.Windows.Forms.MessageBox.Show(ex.Message);
				return;
			}
			catch (Exception ex)
			{
				System.Windows.Forms.MessageBox.Show(ex.Message);
				return;
			}
			dataBuffer = new byte[DataBlockSize];
	
			// Content-Length becomes the progress maximum. It is applied through Invoke because
			// this callback is not on the form's thread.
			maxVal = (int)m_resp.ContentLength;
			prbProcess.Invoke(new EventHandler(SetProgressMax));
			if (File.Exists(GetCurrentDirectory() + @"\update.cab"))
				File.Delete(GetCurrentDirectory() + @"\update.cab");
			m_fs = new System.IO.FileStream(GetCurrentDirectory() + @"\update.cab",FileMode.Create);
			// Starts the read chain: each OnDataRead call issues the next read until one returns 0
			// bytes.
			m_resp.GetResponseStream().BeginRead(dataBuffer, 0, DataBlockSize, new AsyncCallback(OnDataRead), this);
		}  // ResponseReceived

		private void OnDataRead(IAsyncResult res)
		{
			int read;
			try
			{
				read = m_resp.GetResponseStream().EndRead(res);
				// A connection that ends before the announced length was dropped.
				if (read == 0 && pbVal < maxVal)
					throw new IOException("The connection was closed before the whole update arrived.");
				m_fs.Write(dataBuffer, 0, read);
			}
			catch (Exception ex)
			{
				// The partial update file is deleted, and the error is shown on the form's thread,
				// where Download can be tapped again.
				m_fs.Close();
				m_fs = null;
				m_resp.Close();
				File.Delete(GetCurrentDirectory() + @"\update.cab");
				// Resetting pbVal lets a retried download count from zero.
				pbVal = 0;
				this.Invoke(new EventHandler(delegate { Cursor.Current=Cursors.Default; MessageBox.Show(ex.Message); }));
				return;
			}
			pbVal += read;
			// Both calls run UpdateProgressValue on the form's thread, so it runs twice per chunk.
			prbProcess.Invoke(new EventHandler(UpdateProgressValue));
			lProcents.Invoke(new EventHandler(UpdateProgressValue));
			
			// A zero read with pbVal at or past maxVal is the normal end of the body.
			if (read > 0)
			{
				m_resp.GetResponseStream().BeginRead(dataBuffer, 0, DataBlockSize, new AsyncCallback(OnDataRead), this);
			}
			else
			{
				// The file and response are closed before AllDone, so update.cab is complete when
				// the form closes with OK.
				m_fs.Close();
				m_fs = null;
				m_resp.Close();
				this.Invoke(new EventHandler(AllDone));
			}
		}  // OnDataRead

		private void AllDone(object sender, System.EventArgs e)
		{
			Cursor.Current=Cursors.Default;
			// OK tells the caller the download finished; Exit returns Cancel instead.
			DialogResult=DialogResult.OK;
			System.Windows.Forms.MessageBox.Show("The update downloaded successfuly. Now the program will close and new version of the program will be installed.","Success", MessageBoxButtons.OK, MessageBoxIcon.Asterisk, MessageBoxDefaultButton.Button1);
			Close();
		}  //  AllDone
		
		public void UpdateProgressValue(object sender, System.EventArgs e)
		{
			prbProcess.Value = pbVal;
			// The cast to long keeps pbVal * 100 from overflowing int on files above about 21 MB.
			// For example, 32768 of 131072 bytes gives 25 %.
			lProcents.Text = ((long)prbProcess.Value * 100 / prbProcess.Maximum).ToString() + " %";
			Application.DoEvents();
		}     //  UpdateProgressValue
		
		public void SetProgressMax(object sender, System.EventArgs e)
		{
			prbProcess.Maximum = maxVal;
			Application.DoEvents();
		}     //  SetProgressMax

		private string GetCurrentDirectory()
		{
			// Directory of the main module's file, used as the folder for update.cab.
			return Path.GetDirectoryName(System.Reflection.Assembly.GetExecutingAssembly().GetModules()[0].FullyQualifiedName); 
		}
	}
}
