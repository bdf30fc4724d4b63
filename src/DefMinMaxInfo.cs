using System;

namespace Vector.CANalyzer.ValueObjects
{
	/// <summary>
	/// Default raw limits derived from a bit width, paired with the minimum that MinMaxInfo
	/// computes inline.
	/// </summary>
	public sealed class DefMinMaxInfo
	{
        /// <summary>
        /// Returns the highest raw value of a bit width before conversion: 2^(n-1)-1 for a signed
        /// width n, 2^n-1 for an unsigned one, and 0 for a zero width.
        /// </summary>
        public static double CalcDefaultRangeMax(UInt32 bitCount, bool isSigned)
        {
            // A zero bit width gives zero rather than a shift by 64.
            if (bitCount == 0)
            {
                return 0;
            }
            if (isSigned)
            {
                // For example 8 bits give 127 and 64 bits give long.MaxValue.
                return long.MaxValue >> (int)(64 - bitCount);
            }
            // For example 8 bits give 255 and 64 bits give ulong.MaxValue.
            return ulong.MaxValue >> (int)(64 - bitCount);
        }
	}
}
