// Part of the stand-in for the host program's libraries, which cannot be had here.
using System.Globalization;

namespace HostStubs
{
	/// <summary>
	/// Display text that the stand-in's items give for their own defined limits.
	/// </summary>
	internal static class DisplayedLimit
	{
        /// <summary>
        /// Gives a defined limit as text in the current culture, or "--" where there is none.
        /// </summary>
        internal static string Text(double? limit)
        {
            if (!limit.HasValue)
            {
                return "--";
            }
            return limit.Value.ToString(CultureInfo.CurrentCulture);
        }
	}
}
