/*
 * Column header that also stores a sort direction flag, set once with text, width and alignment.
 */
using System;
using System.Windows.Forms;

namespace WellaNo
{
    public class ColHeader : ColumnHeader
    {
        public Boolean ascending;
        public ColHeader(String text, Int32 width, HorizontalAlignment align, Boolean asc)
        {
            this.Text = text;
            this.Width = width;
            TextAlign = align;
            ascending = asc;
        }
    }
}
