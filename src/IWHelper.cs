/*
 * Formats a byte count as text with two decimals in the largest unit it exceeds.
 */
using System;

namespace CalviMex
{
    class IWHelper
    {
        //格式化存储大小
        public static string FormatSize(long space)
        {
            string result;

            // Bounds are strictly greater, so exactly 1024 gives "1024Bytes" while 1536 gives
            // "1.50K"; negative counts fall through to Bytes.
            if (space > 1024 * 1024 * 1024)
            {
                double GBSpace = space / (1024 * 1024 * 1024.0);
                result = GBSpace.ToString("0.00") + "G";
            }
            else if (space > 1024 * 1024)
            {
                double MSpace = space / (1024 * 1024.0);
                result = MSpace.ToString("0.00") + "M";
            }
            else if (space > 1024)
            {
                double KSpace = space / 1024.0;
                result = KSpace.ToString("0.00") + "K";
            }
            else {
                result = space.ToString() + "Bytes";
            }


            return result;
        }
    }
}
