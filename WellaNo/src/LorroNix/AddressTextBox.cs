/*
 * A breadcrumb-style path bar for WinForms. InitAddressLine stores a backslash-separated path and
 * draws it as one 40-pixel row of green LinkLabels joined by "\" Labels. When the path is longer
 * than maxSymbols, leading segments are hidden behind a ".." link. CreateAddressLine lays out each
 * row and gives every link a Tag holding the path up to its segment. Clicking ".." redraws the
 * full stored path over several rows and sets Open, clicking another link puts its path in
 * NewAddr, and clicking the background or calling ResetAddressOpen clears both and redraws the
 * short form.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace LorroNix
{
    public class AddressTextBox : UserControl
    {
        #region Fields (5) 

        IContainer components = null;
        string Address = "";
        /// <summary>
        /// Character limit for the single-row display; InitAddressLine compares the whole string's
        /// length against it, while the ".." expansion compares summed segment lengths against
        /// maxSymbols - 2.
        /// </summary>
        public int maxSymbols = 29;
        /// <summary>
        /// Path chosen by the last non-".." link click, without its trailing backslash; empty after
        /// a reset or an expansion.
        /// </summary>
        string NewAddress = "";
        /// <summary>
        /// True only while the expanded multi-row view from a ".." click is shown.
        /// </summary>
        bool open = false;

        #endregion Fields 

        #region Constructors (2) 

        public AddressTextBox()
        {
            InitializeComponent();
        }
        /// <summary>
        /// Copies the path state of atb, including the current selection and expansion flag.
        /// </summary>
        public AddressTextBox(AddressTextBox atb)
        {
            Address = atb.Addr;
            maxSymbols = atb.maxSymbols;
            NewAddress = atb.NewAddr;
            open = atb.open;
        }

        #endregion Constructors 

        #region Properties (3) 

        /// <summary>
        /// Адрес
        /// </summary>
        public string Addr
        {
            get { return Address; }
        }

        /// <summary>
        /// Новый адрес
        /// </summary>
        public string NewAddr
        {
            get { return NewAddress; }
        }

        /// <summary>
        /// Папка или файл
        /// </summary>
        public bool Open
        {
            get
            {
                return open;
            }
        }

        #endregion Properties 

        #region Methods (8) 


        /// <summary>
        /// Изменение размера LinkLabel под размер текста
        /// </summary>
        /// <param name="control"></param>
        /// <param name="textPadding"></param>
        void AutoSizeControl(Control control, int textPadding)
        {
            // Measures with this control's Graphics, so the child's text is sized for the
            // control's own device context.
            Graphics graphicsObject = CreateGraphics();

            Size size =
                graphicsObject.MeasureString(control.Text, control.Font).ToSize();

            // Padding is added on both sides, so a padding of 2 makes the link 4 pixels wider and
            // 4 pixels taller than its text.
            control.ClientSize = new Size(
                size.Width + textPadding * 2,
                size.Height + textPadding * 2);
            graphicsObject.Dispose();
        }

        /// <summary>
        /// Создание одной строки адреса
        /// </summary>
        /// <param name="Address"></param>
        /// <param name="prevaddr"></param>
        /// <param name="pnt"></param>
        /// <param name="onerow"></param>
        void CreateAddressLine(string[] Address, string prevaddr, Point pnt, bool onerow)
        {
            Label LabelDown;
            LinkLabel LinkLabel_Root;
            int i;

            // In the first row the first segment is a link with no separator before it. In later
            // rows a zero-size dummy link makes each row start with a "\" separator at pnt.X.
            if (onerow)
            {
                LinkLabel_Root = new LinkLabel();
                LinkLabel_Root.Location = new Point(pnt.X, pnt.Y);
                LinkLabel_Root.Text = Address[0];
                // The ".." link gets an empty Tag because its click is handled by its text.
                // prevaddr already holds the hidden prefix, so it is not extended here.
                if (Address[0] == "..")
                    LinkLabel_Root.Tag = "";
                else
                {
                    // A root tag such as "C:" has no backslash, so LinkLabel_Click keeps it whole
                    // as NewAddress.
                    LinkLabel_Root.Tag = Address[0];
                    prevaddr += Address[0] + "\\";
                }
                AutoSizeControl(LinkLabel_Root, 2);
                LinkLabel_Root.TextAlign = ContentAlignment.TopLeft;
                LinkLabel_Root.ForeColor = Color.DarkGreen;
                LinkLabel_Root.Click += new EventHandler(LinkLabel_Click);
                Controls.Add(LinkLabel_Root);
                for (i = 1; i < Address.Length; i++)
                {
                    LabelDown = new Label();
                    LabelDown.Text = "\\";
                    LabelDown.Size = new Size(14, 40);
                    // The separator is placed right after the previous link's measured width.
                    pnt = new Point(pnt.X + LinkLabel_Root.Size.Width, pnt.Y);
                    LabelDown.Location = new Point(pnt.X, pnt.Y);
                    Controls.Add(LabelDown);
                    // A trailing backslash in the path yields an empty last segment, so the row
                    // ends with a separator and no link.
                    if (Address[i] == "")
                        break;
                    LinkLabel_Root = new LinkLabel();
                    LinkLabel_Root.Text = Address[i];
                    prevaddr += Address[i] + "\\";
                    // Each link's Tag is the cumulative path with a trailing backslash, e.g.
                    // "C:\aaaa\".
                    LinkLabel_Root.Tag = prevaddr;
                    LinkLabel_Root.ForeColor = Color.DarkGreen;
                    LinkLabel_Root.Click += new EventHandler(LinkLabel_Click);
                    AutoSizeControl(LinkLabel_Root, 2);
                    LinkLabel_Root.TextAlign = ContentAlignment.TopLeft;
                    // The next link starts after the 14-pixel separator plus a 1-pixel gap.
                    pnt = new Point(pnt.X + LabelDown.Size.Width + 1, pnt.Y);
                    LinkLabel_Root.Location = new Point(pnt.X, pnt.Y);
                    Controls.Add(LinkLabel_Root);
                }
            }
            else
            {
                LinkLabel_Root = new LinkLabel();
                // A zero-size starting link lets the first separator sit exactly at the row's
                // start point.
                LinkLabel_Root.Size=new Size(0,0);
                for (i = 0; i < Address.Length; i++)
                {
                    LabelDown = new Label();
                    LabelDown.Text = "\\";
                    LabelDown.Size = new Size(14, 40);
                    pnt = new Point(pnt.X + LinkLabel_Root.Size.Width, pnt.Y);
                    LabelDown.Location = new Point(pnt.X, pnt.Y);
                    Controls.Add(LabelDown);
                    if (Address[i] == "")
                        break;
                    LinkLabel_Root = new LinkLabel();
                    LinkLabel_Root.Text = Address[i];
                    prevaddr += Address[i] + "\\";
                    LinkLabel_Root.Tag = prevaddr;
                    LinkLabel_Root.ForeColor = Color.DarkGreen;
                    LinkLabel_Root.Click += new EventHandler(LinkLabel_Click);
                    AutoSizeControl(LinkLabel_Root, 2);
                    LinkLabel_Root.TextAlign = ContentAlignment.TopLeft;
                    pnt = new Point(pnt.X + LabelDown.Size.Width + 1, pnt.Y);
                    LinkLabel_Root.Location = new Point(pnt.X, pnt.Y);
                    Controls.Add(LinkLabel_Root);
                }
            }
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Инициализация строки адреса
        /// Вызывается 1 раз перед обновлением содержимого TreeView
        /// </summary>
        /// <param name="address"></param>
        public void InitAddressLine(string address)
        {
            // Address is stored in its own case, and every Tag built from it keeps that case.
            Address = address;
            string prevaddr = "";

            // Example with maxSymbols 29: "C:\aaaa\bbbb\cccc\dddd\eeee\ffff" (32 chars) loses
            // "C:\", which leaves 29 chars and stops the loop. It is shown as "..\aaaa\...\ffff"
            // with prevaddr "C:\".
            if (address.Length > maxSymbols)
            {
                prevaddr = address;
                // Stops early if no backslash is left, so a single long segment is shown
                // untrimmed.
                while (address.Length > maxSymbols && address.IndexOf("\\") != -1)
                {
                    address = address.Remove(0, address.IndexOf("\\") + 1);
                }
                // prevaddr becomes the dropped prefix with its trailing backslash, so the links
                // after ".." still carry full paths.
                prevaddr = prevaddr.Remove(prevaddr.IndexOf(address), address.Length);
                address = "..\\" + address;
            }


            Controls.Clear();
            // Resets the height to one 40-pixel row, undoing any multi-row expansion.
            Size = new Size(Size.Width, 40);
            // After truncation the first split element is "..", which becomes the root link.
            CreateAddressLine(address.Split('\\'), prevaddr, new Point(2, 2), true);
        }

        void InitializeComponent()
        {
            this.SuspendLayout();
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Inherit;
            this.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(192)))), ((int)(((byte)(255)))), ((int)(((byte)(192)))));
            this.BorderStyle = BorderStyle.FixedSingle;
            this.ForeColor = System.Drawing.Color.Black;
            this.Name = "AddressTextBox";
            this.Size = new System.Drawing.Size(277, 25);
            this.Click += new EventHandler(AddressTextBox_Click);
            this.ResumeLayout(false);
        }

        /// <summary>
        /// Сброс установок (при клике на TreeView)
        /// </summary>
        public void ResetAddressOpen()
        {
            // Same reset as a background click: clears the selection and collapses back to the
            // one-row view of the stored Address.
            NewAddress = "";
            open = false;
            InitAddressLine(Address);
        }

        void AddressTextBox_Click(object sender, EventArgs e)
        {
            NewAddress = "";
            open = false;
            InitAddressLine(Address);
        }

        /// <summary>
        /// Обработчик переключения на другую строку в AddressTextBox
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        void LinkLabel_Click(object sender, EventArgs e)
        {
            // Works from the full stored Address, not the truncated text on screen.
            string[] Lines=Address.Split('\\');
            int splitted_1=0;
            if ((sender as LinkLabel).Text == "..")
            {
                string[][] NewLine = new string[15][];
                int count = 0;
                int splitted = 0;
                for (int i = 0; i < Lines.Length; i++)
                {
                    // count sums segment lengths without separators. When it passes maxSymbols -
                    // 2, segments from splitted_1 up to i-1 become a row and their lengths are
                    // subtracted. Example: segments of 2, 20 and 10 characters give row 1 ["C:",
                    // 20 chars] and row 2 [10 chars].
                    count += Lines[i].Length;
                    if (count > maxSymbols - 2)
                    {
                        splitted++;
                        NewLine[splitted - 1] = new string[i - splitted_1];
                        for (int j = splitted_1; j < i; j++)
                        {
                            NewLine[splitted - 1][j - splitted_1] = Lines[j];
                            count -= Lines[j].Length;
                        }
                        splitted_1 = i;
                    }
                }
                // Whatever segments remain after the loop form the last row.
                splitted++;
                NewLine[splitted - 1] = new string[Lines.Length - splitted_1];
                for (int j = splitted_1; j < Lines.Length; j++)
                {
                    NewLine[splitted - 1][j - splitted_1] = Lines[j];
                }
                // Each row is 40 pixels high, so two rows make the control 80 pixels tall.
                Size = new Size(Size.Width, 40 * splitted);
                Controls.Clear();
                string prevaddr = "";
                for (int i = 0; i < splitted; i++)
                {
                    // Only row 0 uses the root-link layout. Later rows start with a separator, and
                    // prevaddr carries the segments of earlier rows so their Tags hold full paths.
                    CreateAddressLine(NewLine[i], prevaddr, new Point(2, 2 + i * 40), (i == 0));
                    for (int j = 0; j < NewLine[i].Length; j++)
                    {
                        prevaddr += NewLine[i][j] + "\\";
                    }
                }
                NewAddress = "";
                open = true;
            }
            else
            {
                open = false;
                // Only LinkLabels created by CreateAddressLine subscribe to this handler, so the
                // cast has a Tag to read.
                NewAddress = (string)(sender as LinkLabel).Tag;
                if(NewAddress.IndexOf("\\")!=-1)
                    NewAddress = NewAddress.Substring(0, NewAddress.Length - 1);//убираем последний '\\'
                
            }

        }
        #endregion Methods 



    }
}
