/*
 * Non-generic comparer that orders two strings with StringLogicalComparer; when either argument is
 * not a string it returns -1, ranking x first.
 */
using System.Collections.Generic;
using System.Collections;
using System.Windows.Forms;

namespace WellaNo
{
    public class NumericComparer : IComparer
    {
        public NumericComparer()
        {
        }

        public int Compare(object x, object y)
        {
            if (x is string && y is string)
            {
                return StringLogicalComparer.Compare((string)x, (string)y);
            }
            else
            {
                return -1;
            }
        }
    }
}
