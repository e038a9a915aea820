/*
 * Converts with Convert.ToInt32, so null gives 0 and input that cannot be parsed throws.
 */
using System;

namespace Torvoza.Core
{
    public class ConvertService
    {
        public static int ConvertToInt(object value)
        {
            return Convert.ToInt32(value);
        }
    }
}
