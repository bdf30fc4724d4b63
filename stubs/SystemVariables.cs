// Stand-in for the host program's system variable library, which cannot be had here: called
// members only, each item holding what its caller sets.
using HostStubs;

namespace Vector.CANoe.SystemVariables
{
	/// <summary>
	/// A system variable with optional defined limits.
	/// </summary>
	public interface ISystemVariable
	{
        bool HasMinValue { get; }
        bool HasMaxValue { get; }
        double GetMin();
        double GetMax();
        string GetDisplayedMin();
        string GetDisplayedMax();
	}

	/// <summary>
	/// A system variable; a null Min or Max is not defined.
	/// </summary>
	public class SystemVariable : ISystemVariable
	{
        public double? Min { get; set; }
        public double? Max { get; set; }

        public bool HasMinValue
        {
            get { return Min.HasValue; }
        }

        public bool HasMaxValue
        {
            get { return Max.HasValue; }
        }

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
            return DisplayedLimit.Text(Min);
        }

        public string GetDisplayedMax()
        {
            return DisplayedLimit.Text(Max);
        }
	}
}
