/*
 * List view sub-item that keeps a typed Value and a byte Priority next to its display text, both
 * as plain fields; the parameterless constructor leaves Value null and Priority zero.
 */
using System;
using System.Windows.Forms;

namespace WellaNo
{
    public class LVSubItem : ListViewItem.ListViewSubItem
    {
        private Object strValue;
        private Byte strPriority;
        public Object Value
        {
            get { return strValue; }
            set { strValue = value; }
        }
        public Byte Priority
        {
            get { return strPriority; }
            set { strPriority = value; }
        }
        public LVSubItem() : base()
        {
            strValue = null;
            strPriority = 0;
        }

        public LVSubItem(String text, Object value, Byte priority) : base()
        {
            Text = text;
            strValue = value;
            strPriority = priority;
        }
    }
}
