/*
 * Increments column-style letter labels, where A comes first, B follows A and AA follows Z.
 * Add(letter) trims the input and advances its last character, carrying over when that character
 * is Z. Add(letter, count) applies that step count times.
 */
using System;
using System.Linq;

namespace Report.Bll.BCommons
{
    class LetterMath
    {
        public const string Frist = "A";
        public const string Last = "Z";

        /// <summary>
        /// A count of zero or less returns the input unchanged and untrimmed.
        /// </summary>
        public static string Add(string letter, int count)
        {
            string temp = letter;
            for (int i = 1; i <= count; i++)
            {
                temp = LetterMath.Add(temp);
            }
            return temp;
        }

        public static string Add(string letter)
        {
            if (string.IsNullOrEmpty(letter))
            {
                return LetterMath.Frist;
            }
            string temp = "";

            temp = letter.Trim();

            string end = temp.Substring(temp.Length - 1, 1);
            string fristLetter = temp.Substring(0, 1);

            if (end == LetterMath.Last)
            {
                // When every character is Z, each one becomes A and one more A is appended, so ZZ
                // gives AAA. Otherwise the prefix is incremented recursively, so AZ gives BA.
                if (temp.Trim(LetterMath.Last[0]).Length == 0)
                {
                    return temp.Replace("Z", "A") + "A";
                }
                else
                {
                    return LetterMath.Add(temp.Substring(0, temp.Length - 1)) + "A";
                }
            }
            else
            {
                string qianhou = temp.Substring(0, temp.Length - 1);
                // Any last character other than Z moves to the next character code, so AC gives
                // AD.
                end = (Convert.ToChar(Convert.ToInt32(end[0]) + 1).ToString()) ?? "";
                return qianhou + end;
            }
        }
    }
}
