// Part of the stand-in for the host program's libraries, which cannot be had here: what its items
// share in holding their defined limits and giving them as display text.
using System.Globalization;

namespace HostStubs
{
	/// <summary>
	/// Limits that are each defined or not; a null Min or Max is not defined.
	/// </summary>
	public abstract class OptionalLimits
	{
        public double? Min { get; set; }
        public double? Max { get; set; }

        public double GetMin()
        {
            return Min.GetValueOrDefault();
        }

        public double GetMax()
        {
            return Max.GetValueOrDefault();
        }

        public string GetDisplayedMin()
        {
            return Text(Min);
        }

        public string GetDisplayedMax()
        {
            return Text(Max);
        }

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

	/// <summary>
	/// A range that is defined as a whole or not; Min and Max count only where MinMaxDefined is set.
	/// </summary>
	public abstract class DefinedRange
	{
        public bool MinMaxDefined { get; set; }
        public double Min { get; set; }
        public double Max { get; set; }

        public bool HasMinMaxDefined()
        {
            return MinMaxDefined;
        }

        public string GetDisplayedMin()
        {
            return OptionalLimits.Text(MinMaxDefined ? Min : (double?)null);
        }

        public string GetDisplayedMax()
        {
            return OptionalLimits.Text(MinMaxDefined ? Max : (double?)null);
        }
	}
}
