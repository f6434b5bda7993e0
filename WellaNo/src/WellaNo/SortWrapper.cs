/*
 * Pairs one list view row with a column index so rows can be sorted by that column. SortComparer
 * reads each wrapper's sub-item as an LVSubItem and compares its Value by runtime type. Strings
 * compare logically, Int64 and DateTime compare numerically, and ties on a non-zero column are
 * broken by column 0. The ascending flag sets the sign of each result.
 */
using System;
using System.Collections.Generic;
using System.Collections;
using System.Windows.Forms;

namespace WellaNo
{
    public class SortWrapper
    {

        public class SortComparer : IComparer
        {
            private Boolean ascending = false;
            public SortComparer(Boolean asc)
            {
                ascending = asc;
            }

            /// <summary>
            /// The type is taken from v1 alone, so v2 is cast on the assumption that it has the
            /// same type. Any other type misses every case and compares equal (0).
            /// </summary>
            public Int32 Compare(Object x, Object y)
            {
                SortWrapper x1 = x as SortWrapper;
                SortWrapper y1 = y as SortWrapper;
                Int32 result = 0;
                // Type check
                Object v1 = (x1.sortItem.SubItems[x1.sortColumn] as LVSubItem).Value;
                Object v2 = (y1.sortItem.SubItems[y1.sortColumn] as LVSubItem).Value;
                Type t = v1.GetType();

                switch (t.Name)
                {
                    case "String":
                        // With ascending false, "File2" against "File10" gives -1 * -1 = 1, so
                        // File10 sorts first.
                        result = StringLogicalComparer.Compare(v1.ToString(), v2.ToString()) * (ascending ? 1 : -1);
                        break;
                    case "Int64":
                        // Equal values fall back to comparing column 0 of both rows, which applies
                        // the direction itself; the column-0 check ends the recursion.
                        if (((Int64)v1).CompareTo((Int64)v2) != 0 || x1.sortColumn == 0)
                            result = ((Int64)v1).CompareTo((Int64)v2) * (ascending ? 1 : -1);
                        else
                            result = Compare(new SortWrapper(x1.sortItem, (0)), new SortWrapper(y1.sortItem, (0)));
                        break;
                    case "DateTime":
                        if (((DateTime)v1).CompareTo((DateTime)v2) != 0 || x1.sortColumn == 0)
                            result = ((DateTime)v1).CompareTo((DateTime)v2) * (ascending ? 1 : -1);
                        else
                            result = Compare(new SortWrapper(x1.sortItem, (0)), new SortWrapper(y1.sortItem, (0)));
                        break;
                }
                return result;
            }
        }
        
        /// <summary>
        /// The column must index an LVSubItem in this row, since both the comparer and Text cast to
        /// it.
        /// </summary>
        internal ListViewItem sortItem;
        internal Int32 sortColumn;
        public SortWrapper(ListViewItem Item, Int32 iColumn)
        {
            sortItem = Item;
            sortColumn = iColumn;
        }
        public String Text { get { return ((sortItem.SubItems[sortColumn] as LVSubItem).Text); } }
    }
}
