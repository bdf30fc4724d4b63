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
	/// A system variable.
	/// </summary>
	public class SystemVariable : OptionalLimits, ISystemVariable
	{
        public bool HasMinValue
        {
            get { return Min.HasValue; }
        }

        public bool HasMaxValue
        {
            get { return Max.HasValue; }
        }
	}
}
