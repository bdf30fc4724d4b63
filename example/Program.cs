/*
 * Builds one value source of each kind that the host libraries offer. It asks MinMaxInfo for that
 * source's limits, where each limit came from, and their display text, then prints one line per
 * source through Print. Each block builds its own source and shares no state with the others, so
 * the blocks can run in any order.
 */
using System;
using Vector.CANalyzer.ValueObjects;
using Vector.CANoe.FunctionBus;
using Vector.CANoe.SystemVariables;
using Vector.COMdbLib;

namespace Example
{
	/// <summary>
	/// Does the host program's part: makes one value source of each kind from the stand-in's
	/// classes and prints what MinMaxInfo gives for it.
	/// </summary>
	public static class Program
	{
        public static void Main()
        {
            // Limits from the bit width: 16 unsigned bits, each raw step 0.01.
            LinearEncodings encodings = new LinearEncodings { Encodings = new ILinearEncoding[] { new LinearEncoding { Factor = 0.01 } } };
            // MaxBasedMinDeduction derives both limits from the 16 unsigned bits. Raw 0 to 65535,
            // passed through the one encoding of factor 0.01, gives 0 to about 655.35, and both
            // limits are reported as Calculated.
            SemanticDataType dataType = new SemanticDataType
            {
                DataType = new IntegerDataType { BitCount = 16 },
                NumericProperties = new NumericProperties { ImplToPhysEncodings = new ImplToPhysEncodings { LinearEncodings = encodings } },
                MaxBasedMinDeduction = true
            };
            Print("semantic data type", MinMaxInfo.GetRangeMin(dataType), MinMaxInfo.GetRangeMax(dataType), MinMaxInfo.GetRangeMinType(dataType), MinMaxInfo.GetRangeMaxType(dataType), MinMaxInfo.GetDisplayedMin(dataType), MinMaxInfo.GetDisplayedMax(dataType));

            // A defined range from two encodings, and a calculated one of 8 unsigned bits.
            SignalEncodingAccess access = new SignalEncodingAccess();
            // Each raw bound converts with the first encoding whose bounds hold it, so the order
            // of adding matters. This encoding turns 0 into -50 and 200 into 50.
            access.Encodings.Add(new LinearEncodingRange { LowerBound = 0, UpperBound = 200, Factor = 0.5, Offset = -50 });
            // This encoding turns 201 and 255 into themselves, so the converted bounds of both
            // encodings span -50 to 255.
            access.Encodings.Add(new LinearEncodingRange { LowerBound = 201, UpperBound = 255, Factor = 1 });
            // Both flags are set. CalculatedMin is left at 0, so the calculated range is 0 to 255,
            // beside the defined range of -50 to 255 from the encodings.
            DataTypeDeclaration dtDecl = new DataTypeDeclaration { SignalEncodingAccess = access, DefinedMinMax = true, CalculatedMinMax = true, CalculatedMax = 255 };
            Print("data type declaration", MinMaxInfo.GetRangeMin(dtDecl), MinMaxInfo.GetRangeMax(dtDecl), MinMaxInfo.GetRangeMinType(dtDecl), MinMaxInfo.GetRangeMaxType(dtDecl), MinMaxInfo.GetDisplayedMin(dtDecl), MinMaxInfo.GetDisplayedMax(dtDecl));
            // GetDataTypeMin and GetDataTypeMax read only the calculated range, here 0 to 255,
            // whatever the defined range gives.
            Console.WriteLine("  bit-width limits alone: {0} .. {1}", MinMaxInfo.GetDataTypeMin(dtDecl), MinMaxInfo.GetDataTypeMax(dtDecl));

            // Limits from the bit width: 12 signed bits, offset 100.
            Member member = new Member { BitCount = 12, IsSigned = true, LinearEncodings = new[] { new LinearEncoding { Factor = 1, Offset = 100 } }, MaxBasedMinDeduction = true };
            // Twelve signed bits span raw -2048 to 2047, and offset 100 moves them to -1948 to
            // 2147. Both limits are reported as Calculated.
            Print("struct member", MinMaxInfo.GetRangeMin(member), MinMaxInfo.GetRangeMax(member), MinMaxInfo.GetRangeMinType(member), MinMaxInfo.GetRangeMaxType(member), MinMaxInfo.GetDisplayedMin(member), MinMaxInfo.GetDisplayedMax(member));

            // Defined limits.
            SystemVariable sysVar = new SystemVariable { Min = 0, Max = 100 };
            // Both limits are set, so both are reported as Defined: 0 and 100.
            Print("system variable", MinMaxInfo.GetRangeMin(sysVar), MinMaxInfo.GetRangeMax(sysVar), MinMaxInfo.GetRangeMinType(sysVar), MinMaxInfo.GetRangeMaxType(sysVar), MinMaxInfo.GetDisplayedMin(sysVar), MinMaxInfo.GetDisplayedMax(sysVar));

            // Neither defined nor derivable: the fixed fallback.
            EnvVar envVar = new EnvVar();
            // Nothing is set and there is no bit width to derive from, so the limits are
            // ARBITRARY_MIN and ARBITRARY_MAX, reported as Arbitrary.
            Print("environment variable", MinMaxInfo.GetRangeMin(envVar), MinMaxInfo.GetRangeMax(envVar), MinMaxInfo.GetRangeMinType(envVar), MinMaxInfo.GetRangeMaxType(envVar), MinMaxInfo.GetDisplayedMin(envVar), MinMaxInfo.GetDisplayedMax(envVar));

            // Defined limits.
            Signal signal = new Signal { MinMaxDefined = true, Min = -40, Max = 215, Bitcount = 8, Offset = -40 };
            // MinMaxDefined makes both limits Defined. The bit width agrees with them: raw 0 to
            // 255 with offset -40 also spans -40 to 215.
            Print("signal", MinMaxInfo.GetRangeMin(signal), MinMaxInfo.GetRangeMax(signal), MinMaxInfo.GetRangeMinType(signal), MinMaxInfo.GetRangeMaxType(signal), MinMaxInfo.GetDisplayedMin(signal), MinMaxInfo.GetDisplayedMax(signal));
        }

        /// <summary>
        /// Writes each limit followed by its RangeMinMaxType in brackets, then the two display
        /// strings.
        /// </summary>
        private static void Print(string name, double min, double max, RangeMinMaxType minType, RangeMinMaxType maxType, string displayedMin, string displayedMax)
        {
            Console.WriteLine("{0}: {1} ({2}) .. {3} ({4}), shown as {5} .. {6}", name, min, minType, max, maxType, displayedMin, displayedMax);
        }
	}
}
