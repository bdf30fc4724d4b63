/*
 * Classifies a range bound's source: defined, calculated or arbitrary.
 */
namespace Vector.CANalyzer.ValueObjects
{
	public enum RangeMinMaxType
	{
		Defined = 0,
		Calculated = 1,
		Arbitrary = 2
	}
}
