/*
 * Returns num1 as a percentage of num2, rounded to two decimals, or 0 when num2 is zero.
 */
using System;

namespace Report.MainReport.Utils
{
    public class NumberHelper
    {
        public static double GetNumPercent(double num1, double num2)
        {
            if (num2 == 0) return 0;
            return Math.Round(num1 * 100 / num2, 2);
        }
    }
}
