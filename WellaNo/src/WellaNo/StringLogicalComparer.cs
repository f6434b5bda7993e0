using System;
using System.Windows.Forms;

namespace WellaNo
{
    /// <summary>
    /// Compares strings in a logical fashion. This is especially useful when sorting file-names, because by using simple
    /// alphabetical sorting "File10" is "less" than "File5". By using the string-logical comparison, this problem is solved.
    /// Strings are compared similar to the Windows Explorer file-listing, meaning, that case-differences are not important.
    /// </summary>
    public class StringLogicalComparer
    {

        /// <summary>
        /// Compares two strings in a logical way, similar to the way Windows Explorer does. For example if you have
        /// the strings "File1.txt" and "File10.txt", "File1.txt" is considered to be "lower" than "File10.txt". This is
        /// not the case, if it is compared using string.Compare().
        /// </summary>
        /// <param name="s1">The first string.</param>
        /// <param name="s2">The second string.</param>
        /// <returns>
        /// A signed number indicating the relative values of strA and strB. Return value Meaning
        /// &lt; 0 s1 is less than s2.
        /// 0 s1 equals s2.
        /// &gt; 0 s1 is greater than s2.
        /// </returns>
        public static int Compare(string s1, string s2)
        {
            if ((s1 == null) && (s2 == null))
                return 0;
            if (s1 == null)
                return -1;
            if (s2 == null)
                return 1;
            if (s1.Equals(String.Empty) && s2.Equals(String.Empty))
                return 0;
            if (s1.Equals(String.Empty))
                return -1;
            if (s2.Equals(String.Empty))
                return 1;

            // A name starting with a non-alphanumeric character sorts after any name starting with
            // a letter or digit, e.g. "_a" after "z".
            bool s1Alphanumeric = Char.IsLetterOrDigit(s1, 0);
            bool s2Alphanumeric = Char.IsLetterOrDigit(s2, 0);
            if ((!s1Alphanumeric) && (s2Alphanumeric))
                return 1;
            if ((s1Alphanumeric) && (!s2Alphanumeric))
                return -1;
            int index1 = 0;
            int index2 = 0;
            int result = 0;
            while (true)
            {
                // Walks both strings in step; CompareNum consumes a digit run whole and leaves the
                // index on its last digit, so the increments below step past it.
                bool num1 = Char.IsDigit(s1, index1);
                bool num2 = Char.IsDigit(s2, index2);
                if ((!num1) && (!num2))
                {
                    // At the same position a letter sorts before any other non-digit character.
                    bool letter1 = Char.IsLetter(s1, index1);
                    bool letter2 = Char.IsLetter(s2, index2);
                    // Two letters compare ignoring case; two other non-digit characters compare by
                    // code value.
                    if ((letter1 && letter2) || (!letter1 && !letter2))
                    {
                        if (letter1 && letter2)
                        {
                            result = Char.ToLower(s1[index1]).CompareTo(Char.ToLower(s2[index2]));
                        }
                        else
                        {
                            result = s1[index1].CompareTo(s2[index2]);
                        }
                        if (result != 0)
                            return result;
                    }
                    else if (letter1 && !letter2)
                        return -1;
                    else if (!letter1 && letter2)
                        return 1;
                }
                else if (num1 && num2)
                {
                    result = CompareNum(s1, ref index1, s2, ref index2);
                    if (result != 0)
                        return result;
                }
                else if (num1)
                {
                    // A digit sorts before a letter or symbol at the same position, e.g. "a1"
                    // before "ab".
                    return -1;
                }
                else if (num2)
                {
                    return 1;
                }
                index1++;
                index2++;
                // If all else matched, the string that ends first is lower, e.g. "file" before
                // "file2".
                if ((index1 >= s1.Length) && (index2 >= s2.Length))
                {
                    return 0;
                }
                else if (index1 >= s1.Length)
                {
                    return -1;
                }
                else if (index2 >= s2.Length)
                {
                    return 1;
                }
            }
        }

        /// <summary>
        /// Compares digit runs by value without parsing, so any length works without overflow.
        /// Leading zeros are skipped; a longer significant part is larger, equal lengths compare
        /// digit by digit. Equal values put more leading zeros first: "007" before "07".
        /// </summary>
        private static int CompareNum(string s1, ref int i1, string s2, ref int i2)
        {
            int nzStart1 = i1, nzStart2 = i2;
            int end1 = i1, end2 = i2;

            ScanNumEnd(s1, i1, ref end1, ref nzStart1);
            ScanNumEnd(s2, i2, ref end2, ref nzStart2);
            int start1 = i1; i1 = end1 - 1; 
            int start2 = i2; i2 = end2 - 1; 

            int nzLength1 = end1 - nzStart1;
            int nzLength2 = end2 - nzStart2;

            if (nzLength1 < nzLength2)
                return -1;
            else if (nzLength1 > nzLength2)
                return 1;

            for (int i = nzStart1, j = nzStart2; i <= i1; i++, j++)
            {
                int result = s1[i].CompareTo(s2[j]);
                if (result != 0)
                    return result;
            }

            int length1 = end1 - start1;
            int length2 = end2 - start2;
            if (length1 == length2)
                return 0;
            if (length1 > length2)
                return -1;

            return 1;
        }

        /// <summary>
        /// Finds the exclusive end of the digit run and its first non-zero digit; for "0042x" from
        /// 0, nzStart is 2 and end is 4. An all-zero run gives nzStart equal to end.
        /// </summary>
        private static void ScanNumEnd(string s, int start, ref int end, ref int nzStart)
        {
            nzStart = start;
            end = start;
            bool countZeros = true;
            while (char.IsDigit(s, end))
            {
                if ((countZeros) && (s[end].Equals('0')))
                {
                    nzStart++;
                }
                else
                    countZeros = false;
                end++;
                // Stops at the string's end, since Char.IsDigit throws past it.
                if (end >= s.Length)
                    return;
            }
        }
    }
}
