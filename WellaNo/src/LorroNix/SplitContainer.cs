/*
 * Splits its area into a top panel and a bottom panel, divided by a thin horizontal strip that the
 * user drags to move the split. The Resize handler lays out all three panels from
 * splitterLocation. Dragging moves the panels directly and stores the new position back in
 * splitterLocation for the next layout. With OneWindow set, the top panel fills the control and
 * the other two shrink to nothing.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace LorroNix
{
	public class SplitContainer : System.Windows.Forms.UserControl
	{
		private System.Windows.Forms.Panel pSplitter;
		private System.Windows.Forms.Panel pFirst;
		private System.Windows.Forms.Panel pSecond;
		private System.ComponentModel.IContainer components = null;

		//Minimum size of part
		private float minPart=0.3f;			//between 0 and 1
		/// <summary>
		/// Only Y is read; -1 marks it unset, and Resize then puts the split at half the height.
		/// </summary>
		public Point splitterLocation=new Point(-1,-1);
		public bool landscape=false;		//only when OneWindow is false!
		private bool oneWindow=false;

		#region ctor's

		public SplitContainer()
		{
			// This call is required by the Windows.Forms Designer.
			InitializeComponent();
		}

		#endregion //ctor's



		#region Properties

		public Panel First
		{
			get{return pFirst;}
		}

		public Panel Second
		{
			get{return pSecond;}
		}

		/// <summary>
		/// Fraction of the height each part must keep while dragging; Resize does not apply it.
		/// </summary>
		public float MinPartOfScreen
		{
			set{minPart=value;}
			get{return minPart;}
		}

		public bool OneWindow
		{
			set{oneWindow=value;}
			get{return oneWindow;}
		}

		#endregion



		#region Events

		/// <summary>
		/// Mouse coordinates are relative to the splitter, so adding its location gives the
		/// position in this control. With Height 200 and minPart 0.3, minHeight is 60 and the split
		/// may move between 60 and 140.
		/// </summary>
		private void pSplitter_MouseMove(object sender, System.Windows.Forms.MouseEventArgs e)
		{
			Point newLocation=new Point(pSplitter.Location.X+e.X,pSplitter.Location.Y+e.Y);
			//if user want to move splitter and it is inside an allowed area...
			int minHeight=(int)(this.Height*this.minPart);
			if(newLocation.Y>=minHeight && newLocation.Y<=this.Height-minHeight)
			{
				//move splitter
				pSplitter.Location=new Point(0,newLocation.Y);
				//see first part of it
				pFirst.Size=new Size(pFirst.Width,pSplitter.Location.Y-1);
				//see second part of it
				pSecond.Location=new Point(0,pSplitter.Location.Y+pSplitter.Size.Height+1);
				pSecond.Size=new Size(pSecond.Size.Width,this.Height-pSplitter.Location.Y-pSplitter.Size.Height-1);
				// Stored as Y+2, so the next Resize puts the splitter top at Y-1 and makes the
				// first panel Y-2 tall.
				splitterLocation=new Point(0,newLocation.Y+2);
			}
		}

		#endregion //Events



		#region Overwritten UserControl events

		/// <summary>
		/// Clears splitterLocation, which brings the split back to the middle, when the primary
		/// screen's orientation does not match landscape; a square screen counts as landscape.
		/// </summary>
		private void SplitContainer_Resize(object sender, System.EventArgs e)
		{
			//take care of user landscape/portrait user settings
			if((Screen.PrimaryScreen.Bounds.Width<Screen.PrimaryScreen.Bounds.Height && this.landscape==true) ||
				(Screen.PrimaryScreen.Bounds.Width>=Screen.PrimaryScreen.Bounds.Height && this.landscape==false))
				this.splitterLocation=new Point(-1,-1);
			if(this.oneWindow==true)
			{
				pFirst.Location=new Point(0,0);
				pFirst.Size=new Size(this.Width,this.Height);
				pSecond.Location=new Point(0,this.Height);
				pSecond.Size=new Size(0,0);
				pSplitter.Location=new Point(0,this.Height);
				pSplitter.Size=new Size(0,0);
			}
			else
			{
				// The splitter is 6 pixels tall, starting 3 above Y; the panels end 4 above Y and
				// start 4 below it. With Height 200 and no stored split: Y is 100, the first panel
				// is 96 tall, the splitter covers 97 to 102, and the second panel starts at 104
				// and is 96 tall.
				if(splitterLocation.Y==-1)
					splitterLocation=new Point(0,this.Height/2);
				pFirst.Location=new Point(0,0);
				pFirst.Size=new Size(this.Width,splitterLocation.Y-4);
				pSecond.Location=new Point(0,splitterLocation.Y+4);
				pSecond.Size=new Size(this.Width,this.Height-splitterLocation.Y-4);
				pSplitter.Location=new Point(0,splitterLocation.Y-3);
				pSplitter.Size=new Size(this.Width,6);
			}
		}

		#endregion //Overwritten UserControl events



		#region Additional methods

		/// <summary>
		/// Setting OneWindow, landscape or splitterLocation does not relayout by itself; this
		/// reruns the Resize layout, and its EventHandler shape lets it be attached to events.
		/// </summary>
		public void RefreshView(object sender, EventArgs e)
		{
			this.SplitContainer_Resize(sender,e);
		}

		#endregion //Additional methods

		#region Windows Form Designer generated code

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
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

		//Needed by designer
		private void InitializeComponent()
		{
			this.pSplitter = new System.Windows.Forms.Panel();
			this.pFirst = new System.Windows.Forms.Panel();
			this.pSecond = new System.Windows.Forms.Panel();
			this.SuspendLayout();
			// 
			// pSplitter
			// 
			this.pSplitter.BackColor = System.Drawing.Color.DarkGreen;
			this.pSplitter.Location = new System.Drawing.Point(3, 13);
			this.pSplitter.Name = "pSplitter";
			this.pSplitter.Size = new System.Drawing.Size(100, 4);
			this.pSplitter.MouseMove += new System.Windows.Forms.MouseEventHandler(this.pSplitter_MouseMove);
			// 
			// pFirst
			// 
			this.pFirst.BackColor = System.Drawing.Color.DarkSeaGreen;
			this.pFirst.Location = new System.Drawing.Point(3, 23);
			this.pFirst.Name = "pFirst";
			this.pFirst.Size = new System.Drawing.Size(100, 49);
			// 
			// pSecond
			// 
			this.pSecond.BackColor = System.Drawing.Color.DarkSeaGreen;
			this.pSecond.Location = new System.Drawing.Point(3, 78);
			this.pSecond.Name = "pSecond";
			this.pSecond.Size = new System.Drawing.Size(100, 53);
			// 
			// SplitContainer
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
			this.BackColor = System.Drawing.Color.DarkSeaGreen;
			this.Controls.Add(this.pSecond);
			this.Controls.Add(this.pFirst);
			this.Controls.Add(this.pSplitter);
			this.Name = "SplitContainer";
			this.Size = new System.Drawing.Size(163, 203);
			this.Resize += new System.EventHandler(this.SplitContainer_Resize);
			this.ResumeLayout(false);
		}
		#endregion
	}
}
