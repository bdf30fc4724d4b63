using Vector.COMdbLib;
using Xunit;

namespace Vector.CANalyzer.ValueObjects.Tests
{
	public class SignalTests
	{
        [Fact]
        public void SignalRangeComesFromItsBitWidth()
        {
            Signal signal = new Signal { MaxBasedMinDeduction = true, IsSigned = true, Bitcount = 8, Factor = 0.5 };

            Assert.Equal(-64.0, MinMaxInfo.GetRangeMin(signal));
            Assert.Equal(63.5, MinMaxInfo.GetRangeMax(signal));
        }
	}
}
