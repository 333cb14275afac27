/*
 * Rounds decimals, keeping banker's rounding for ToEven and rounding halves away from zero for any
 * other mode.
 */
using System;


namespace Zalvovex.Renrerix.Utils
{
    public static class MathExt
    {
        public static decimal Round(decimal d, MidpointRounding mode)
        { 
            return Round(d, 0, mode);
        }

        public static decimal Round(decimal d, int decimals, MidpointRounding mode)
        {
            if (mode == MidpointRounding.ToEven)
            {
                return decimal.Round(d, decimals);
            }

            decimal mult = Convert.ToDecimal(Math.Pow(10, decimals));
            int sign = Math.Sign(d);

            // Example: 2.345 at 2 places gives 234.5 + 0.5 = 235, truncated, then divided by 100:
            // 2.35; -2.345 gives -2.35.
            return decimal.Truncate((d * mult) + (0.5M * sign)) / mult;
        }
    }
}
