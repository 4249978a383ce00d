/*
 * Rounds a double to the nearest multiple of an integer step, with halves going away from zero.
 */
using System;

namespace Lormenex.Mobile.Additional.Helpers
{
    public static class MathHelper
    {
        public static double Round(this double val, int dest)
        {
            // For example, 17 with step 5 has x=2, below 2.5, so it gives 15. The value 18 gives
            // 20, and -18 gives -20.
            var x = val % dest;

            if (x == 0) return val;

            if (Math.Abs(x) < dest / 2.0)
            {
                return val - x;
            }
            else
            {
                if (x > 0)
                {
                    return val - x + dest;
                }
                else
                {
                    return val - x - dest;
                }
            }
        }
    }
}
