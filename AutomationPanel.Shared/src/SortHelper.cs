/*
 * Compares two strings in natural order. Runs of digits compare by numeric value and other
 * characters compare one at a time ignoring case, so "file2" sorts before "file10". Each string
 * has its own cursor, and a digit run is collected over several iterations. The two parsed numbers
 * are compared only once both runs have ended.
 */
using System;
using System.Linq;

namespace Console.Shared
{
    public static class SortHelper
    {
        public static int CompareNatural(string s1, string s2)
        {
            var i = 0;

            var pos1 = 0;
            var pos2 = 0;

            var start1 = -1;
            var end1 = -1;

            var start2 = -1;
            var end2 = -1;

            var dig1 = -1;
            var dig2 = -1;

            // An empty string sorts before any non-empty one, and two empty strings are equal.
            if (s1.Length == 0 || s2.Length == 0)
            {
                return s1.Length.CompareTo(s2.Length);
            }

            // The loop stops at the first difference or after as many steps as the longer string
            // has characters. Each cursor stops on its string's last character instead of running
            // past it.
            for (var k = 0; k < Math.Max(s1.Length, s2.Length) && i == 0; k++)
            {
                var c1 = s1[pos1];
                var c2 = s2[pos2];

                if (dig1 == -1)
                {
                    var b1 = char.IsDigit(c1);
                    var isLast1 = pos1 + 1 == s1.Length;

                    if (b1)
                    {
                        if (start1 == -1)
                        {
                            end1 = start1 = pos1;
                        }
                        else
                        {
                            end1++;
                        }
                    }

                    if (!b1 || isLast1)
                    {
                        if (start1 != -1)
                        {
                            dig1 = int.Parse(s1.Substring(start1, end1 - start1 + 1));
                        }

                        start1 = end1 = -1;
                    }

                    if (!isLast1)
                    {
                        pos1++;
                    }
                }

                // same process with s2
                if (dig2 == -1)
                {
                    var b2 = char.IsDigit(c2);
                    var isLast = pos2 + 1 == s2.Length;

                    if (b2)
                    {
                        if (start2 == -1)
                        {
                            end2 = start2 = pos2;
                        }
                        else
                        {
                            end2++;
                        }
                    }

                    if (!b2 || isLast)
                    {
                        if (start2 != -1)
                        {
                            dig2 = int.Parse(s2.Substring(start2, end2 - start2 + 1));
                        }

                        start2 = end2 = -1;
                    }

                    if (!isLast)
                    {
                        pos2++;
                    }
                }

                // Both numbers are ready, so their difference is the result: "a2" against "a10"
                // gives 2 - 10 = -8. A tie resets both for the next run.
                if (dig1 != -1 && dig2 != -1)
                {
                    i = dig1 - dig2;
                    dig1 = dig2 = -1;
                }

                // Characters are not compared while both sides are inside digit runs, which leaves
                // the decision to the numeric difference.
                var skipCompare = (dig1 != -1 || start1 != -1) && (dig2 != -1 || start2 != -1);
                if (i == 0 && !skipCompare)
                {
                    i = char.ToLower(c1).CompareTo(char.ToLower(c2));
                }
            }

            return i;
        }
    }
}
