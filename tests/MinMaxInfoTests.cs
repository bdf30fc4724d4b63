/*
 * Checks MinMaxInfo against sources built from the host library classes, with values chosen so
 * that each result can be traced by hand. Semantic and Declaration build the nested encoding
 * objects that MinMaxInfo reads. InCulture and the try/finally in the fallback test change
 * process-wide state, the current culture and the static ARBITRARY_MIN and ARBITRARY_MAX, and
 * restore it even when an assertion fails.
 */
using System;
using System.Globalization;
using Vector.CANoe.FunctionBus;
using Vector.CANoe.SystemVariables;
using Vector.COMdbLib;
using Xunit;

namespace Vector.CANalyzer.ValueObjects.Tests
{
	/// <summary>
	/// What MinMaxInfo gives for each kind of source and the rules behind it, in one class so that
	/// the tests that change the fallback or the culture do not run beside the others.
	/// </summary>
	public class MinMaxInfoTests
	{
        [Fact]
        public void SemanticDataTypeGivesItsDefinedLimits()
        {
            // The data type is given but MaxBasedMinDeduction is not set, so the defined Min and
            // Max are returned as they stand.
            SemanticDataType dataType = new SemanticDataType { DataType = new IntegerDataType(), Min = -5, Max = 5 };

            Assert.Equal(-5.0, MinMaxInfo.GetRangeMin(dataType));
            Assert.Equal(5.0, MinMaxInfo.GetRangeMax(dataType));
        }

        [Fact]
        public void DeclarationGivesItsDefinedOrCalculatedLimits()
        {
            // Declaration sets DefinedMinMax. Bound 0 converts to 0 x 0.1 - 5 = -5 and bound 100
            // converts to 100 x 0.1 - 5 = 5.
            DataTypeDeclaration defined = Declaration(new LinearEncodingRange { LowerBound = 0, UpperBound = 100, Factor = 0.1, Offset = -5 });
            // Only CalculatedMinMax is set and there are no encodings, so the calculated values
            // come back unchanged.
            DataTypeDeclaration calculated = new DataTypeDeclaration { CalculatedMinMax = true, CalculatedMin = -8, CalculatedMax = 7 };

            Assert.Equal(-5.0, MinMaxInfo.GetRangeMin(defined));
            Assert.Equal(5.0, MinMaxInfo.GetRangeMax(defined));
            Assert.Equal(-8.0, MinMaxInfo.GetRangeMin(calculated));
            Assert.Equal(7.0, MinMaxInfo.GetRangeMax(calculated));
        }

        [Fact]
        public void MemberGivesItsDefinedLimits()
        {
            Member member = new Member { Min = -3, Max = 7 };

            Assert.Equal(-3.0, MinMaxInfo.GetRangeMin(member));
            Assert.Equal(7.0, MinMaxInfo.GetRangeMax(member));
        }

        [Fact]
        public void SystemVariableGivesItsDefinedLimits()
        {
            SystemVariable sysVar = new SystemVariable { Min = 1, Max = 2 };

            Assert.Equal(1.0, MinMaxInfo.GetRangeMin(sysVar));
            Assert.Equal(2.0, MinMaxInfo.GetRangeMax(sysVar));
        }

        [Fact]
        public void EnvironmentVariableGivesItsDefinedLimits()
        {
            EnvVar envVar = new EnvVar { MinMaxDefined = true, Min = -1, Max = 1 };

            Assert.Equal(-1.0, MinMaxInfo.GetRangeMin(envVar));
            Assert.Equal(1.0, MinMaxInfo.GetRangeMax(envVar));
        }

        [Fact]
        public void SignalRangeComesFromItsBitWidth()
        {
            // Eight signed bits span raw -128 to 127, one below the negated maximum. Factor 0.5
            // turns them into -64 and 63.5.
            Signal signal = new Signal { MaxBasedMinDeduction = true, IsSigned = true, Bitcount = 8, Factor = 0.5 };

            Assert.Equal(-64.0, MinMaxInfo.GetRangeMin(signal));
            Assert.Equal(63.5, MinMaxInfo.GetRangeMax(signal));
        }

        [Fact]
        public void RangeTypesTellWhereEachLimitCameFrom()
        {
            // Each kind is built in its defined, calculated and arbitrary forms. SystemVariable
            // and EnvVar have no deduction flag, so they have no calculated form. This one is
            // Defined from Min and Max alone, with no DataType at all.
            SemanticDataType definedType = new SemanticDataType { Min = 0, Max = 1 };
            // The deduction flag alone makes both limits Calculated, even with no DataType.
            SemanticDataType calculatedType = new SemanticDataType { MaxBasedMinDeduction = true };
            SemanticDataType arbitraryType = new SemanticDataType();
            // A declaration with DefinedMinMax but no encodings still reports Defined, although
            // its values fall back, as the test of unconvertible bounds shows.
            DataTypeDeclaration definedDecl = Declaration();
            DataTypeDeclaration calculatedDecl = new DataTypeDeclaration { CalculatedMinMax = true };
            DataTypeDeclaration arbitraryDecl = new DataTypeDeclaration();
            Member definedMember = new Member { Min = 0, Max = 1 };
            Member calculatedMember = new Member { MaxBasedMinDeduction = true };
            Member arbitraryMember = new Member();
            SystemVariable definedSysVar = new SystemVariable { Min = 0, Max = 1 };
            SystemVariable arbitrarySysVar = new SystemVariable();
            EnvVar definedEnvVar = new EnvVar { MinMaxDefined = true };
            EnvVar arbitraryEnvVar = new EnvVar();
            // For a signal, MinMaxDefined alone decides Defined, whatever Min and Max hold.
            Signal definedSignal = new Signal { MinMaxDefined = true };
            Signal calculatedSignal = new Signal { MaxBasedMinDeduction = true };
            Signal arbitrarySignal = new Signal();

            AssertTypes(RangeMinMaxType.Defined, MinMaxInfo.GetRangeMinType(definedType), MinMaxInfo.GetRangeMaxType(definedType));
            AssertTypes(RangeMinMaxType.Calculated, MinMaxInfo.GetRangeMinType(calculatedType), MinMaxInfo.GetRangeMaxType(calculatedType));
            AssertTypes(RangeMinMaxType.Arbitrary, MinMaxInfo.GetRangeMinType(arbitraryType), MinMaxInfo.GetRangeMaxType(arbitraryType));
            AssertTypes(RangeMinMaxType.Defined, MinMaxInfo.GetRangeMinType(definedDecl), MinMaxInfo.GetRangeMaxType(definedDecl));
            AssertTypes(RangeMinMaxType.Calculated, MinMaxInfo.GetRangeMinType(calculatedDecl), MinMaxInfo.GetRangeMaxType(calculatedDecl));
            AssertTypes(RangeMinMaxType.Arbitrary, MinMaxInfo.GetRangeMinType(arbitraryDecl), MinMaxInfo.GetRangeMaxType(arbitraryDecl));
            AssertTypes(RangeMinMaxType.Defined, MinMaxInfo.GetRangeMinType(definedMember), MinMaxInfo.GetRangeMaxType(definedMember));
            AssertTypes(RangeMinMaxType.Calculated, MinMaxInfo.GetRangeMinType(calculatedMember), MinMaxInfo.GetRangeMaxType(calculatedMember));
            AssertTypes(RangeMinMaxType.Arbitrary, MinMaxInfo.GetRangeMinType(arbitraryMember), MinMaxInfo.GetRangeMaxType(arbitraryMember));
            // A null member reports Arbitrary instead of failing.
            AssertTypes(RangeMinMaxType.Arbitrary, MinMaxInfo.GetRangeMinType((IMember)null), MinMaxInfo.GetRangeMaxType((IMember)null));
            AssertTypes(RangeMinMaxType.Defined, MinMaxInfo.GetRangeMinType(definedSysVar), MinMaxInfo.GetRangeMaxType(definedSysVar));
            AssertTypes(RangeMinMaxType.Arbitrary, MinMaxInfo.GetRangeMinType(arbitrarySysVar), MinMaxInfo.GetRangeMaxType(arbitrarySysVar));
            AssertTypes(RangeMinMaxType.Defined, MinMaxInfo.GetRangeMinType(definedEnvVar), MinMaxInfo.GetRangeMaxType(definedEnvVar));
            AssertTypes(RangeMinMaxType.Arbitrary, MinMaxInfo.GetRangeMinType(arbitraryEnvVar), MinMaxInfo.GetRangeMaxType(arbitraryEnvVar));
            AssertTypes(RangeMinMaxType.Defined, MinMaxInfo.GetRangeMinType(definedSignal), MinMaxInfo.GetRangeMaxType(definedSignal));
            AssertTypes(RangeMinMaxType.Calculated, MinMaxInfo.GetRangeMinType(calculatedSignal), MinMaxInfo.GetRangeMaxType(calculatedSignal));
            AssertTypes(RangeMinMaxType.Arbitrary, MinMaxInfo.GetRangeMinType(arbitrarySignal), MinMaxInfo.GetRangeMaxType(arbitrarySignal));
        }

        [Fact]
        public void DataTypeLimitsIgnoreTheDefinedRange()
        {
            // This declaration has both a defined range, converting to 0 .. 1, and a calculated
            // range. The data type limits must take the calculated -128 .. 127.
            DataTypeDeclaration calculated = Declaration(new LinearEncodingRange { LowerBound = 0, UpperBound = 1, Factor = 1 });
            calculated.CalculatedMinMax = true;
            calculated.CalculatedMin = -128;
            calculated.CalculatedMax = 127;
            // This declaration has only the defined range, so the data type limits fall back
            // despite that range.
            DataTypeDeclaration definedOnly = Declaration(new LinearEncodingRange { LowerBound = 0, UpperBound = 1, Factor = 1 });

            Assert.Equal(-128.0, MinMaxInfo.GetDataTypeMin(calculated));
            Assert.Equal(127.0, MinMaxInfo.GetDataTypeMax(calculated));
            Assert.Equal(MinMaxInfo.ARBITRARY_MIN, MinMaxInfo.GetDataTypeMin(definedOnly));
            Assert.Equal(MinMaxInfo.ARBITRARY_MAX, MinMaxInfo.GetDataTypeMax(definedOnly));
        }

        [Fact]
        public void DisplayTextOfEachKind()
        {
            // The invariant culture fixes the text of these numbers, so the expected strings hold
            // on any machine.
            InCulture(CultureInfo.InvariantCulture, () =>
            {
                // Only Min is set, so the maximum shows as "--".
                SemanticDataType dataType = new SemanticDataType { Min = -2 };
                // The calculated limits of a declaration show two decimals, "0.00" and "255.00",
                // while every other kind here shows plain "4" or "-8".
                DataTypeDeclaration dtDecl = new DataTypeDeclaration { CalculatedMinMax = true, CalculatedMin = 0, CalculatedMax = 255 };
                Member member = new Member { Max = 3 };
                SystemVariable sysVar = new SystemVariable { Min = 4, Max = 5 };
                EnvVar envVar = new EnvVar { MinMaxDefined = true, Min = 6, Max = 7 };
                Signal signal = new Signal { MinMaxDefined = true, Min = -8, Max = 9 };

                Assert.Equal("-2", MinMaxInfo.GetDisplayedMin(dataType));
                Assert.Equal("--", MinMaxInfo.GetDisplayedMax(dataType));
                Assert.Equal("0.00", MinMaxInfo.GetDisplayedMin(dtDecl));
                Assert.Equal("255.00", MinMaxInfo.GetDisplayedMax(dtDecl));
                Assert.Equal("--", MinMaxInfo.GetDisplayedMin(member));
                Assert.Equal("3", MinMaxInfo.GetDisplayedMax(member));
                Assert.Equal("4", MinMaxInfo.GetDisplayedMin(sysVar));
                Assert.Equal("5", MinMaxInfo.GetDisplayedMax(sysVar));
                Assert.Equal("6", MinMaxInfo.GetDisplayedMin(envVar));
                Assert.Equal("7", MinMaxInfo.GetDisplayedMax(envVar));
                Assert.Equal("-8", MinMaxInfo.GetDisplayedMin(signal));
                Assert.Equal("9", MinMaxInfo.GetDisplayedMax(signal));
            });
        }

        /// <summary>
        /// Each row gives the expected limits after raw x 2 + 1. For 8 signed bits, raw -128 .. 127
        /// gives -255 .. 255. For 8 unsigned bits, raw 0 .. 255 gives 1 .. 511. At 64 bits the
        /// product is formed in double. A zero width gives raw 0 for both limits, hence 1 .. 1.
        /// </summary>
        [Theory]
        [InlineData(8u, true, -255.0, 255.0)]
        [InlineData(8u, false, 1.0, 511.0)]
        [InlineData(64u, true, long.MinValue * 2.0 + 1, long.MaxValue * 2.0 + 1)]
        [InlineData(64u, false, 1.0, ulong.MaxValue * 2.0 + 1)]
        [InlineData(0u, true, 1.0, 1.0)]
        public void BitWidthGivesConvertedRawLimits(UInt32 bitCount, bool isSigned, double min, double max)
        {
            LinearEncoding encoding = new LinearEncoding { Factor = 2, Offset = 1 };
            // The same encoding drives the data type and the member, and the signal carries the
            // same factor and offset itself, so all three sources must agree.
            SemanticDataType dataType = Semantic(new IntegerDataType { BitCount = bitCount, IsSigned = isSigned }, encoding);
            dataType.MaxBasedMinDeduction = true;
            Member member = new Member { MaxBasedMinDeduction = true, BitCount = bitCount, IsSigned = isSigned, LinearEncodings = new[] { encoding } };
            Signal signal = new Signal { MaxBasedMinDeduction = true, Bitcount = bitCount, IsSigned = isSigned, Factor = 2, Offset = 1 };

            Assert.Equal(min, MinMaxInfo.GetRangeMin(dataType));
            Assert.Equal(max, MinMaxInfo.GetRangeMax(dataType));
            Assert.Equal(min, MinMaxInfo.GetRangeMin(member));
            Assert.Equal(max, MinMaxInfo.GetRangeMax(member));
            Assert.Equal(min, MinMaxInfo.GetRangeMin(signal));
            Assert.Equal(max, MinMaxInfo.GetRangeMax(signal));
        }

        /// <summary>
        /// Without deduction, the maximum always falls back and the minimum is 0 only for an
        /// unsigned source whose encoding keeps it non-negative. In the rows, a negative factor, a
        /// negative offset or a signed type each gives ARBITRARY_MIN.
        /// </summary>
        [Theory]
        [InlineData(false, 1.0, 0.0, true)]
        [InlineData(false, -1.0, 0.0, false)]
        [InlineData(false, 1.0, -1.0, false)]
        [InlineData(true, 1.0, 0.0, false)]
        public void WithoutDeductionOnlyUnsignedNonNegativeSourcesStartAtZero(bool isSigned, double factor, double offset, bool startsAtZero)
        {
            // The first encoding is always factor 1 and offset 0, and the row's values sit in the
            // second one. ConvertToRange uses only the first, so rows two and three show that the
            // second encoding also decides the zero start.
            LinearEncoding[] encodings = new[] { new LinearEncoding { Factor = 1 }, new LinearEncoding { Factor = factor, Offset = offset } };
            SemanticDataType dataType = Semantic(new IntegerDataType { IsSigned = isSigned }, encodings);
            Member member = new Member { IsSigned = isSigned, LinearEncodings = encodings };
            Signal signal = new Signal { IsSigned = isSigned, Factor = factor, Offset = offset };
            double min = startsAtZero ? 0 : MinMaxInfo.ARBITRARY_MIN;

            Assert.Equal(min, MinMaxInfo.GetRangeMin(dataType));
            Assert.Equal(MinMaxInfo.ARBITRARY_MAX, MinMaxInfo.GetRangeMax(dataType));
            Assert.Equal(min, MinMaxInfo.GetRangeMin(member));
            Assert.Equal(MinMaxInfo.ARBITRARY_MAX, MinMaxInfo.GetRangeMax(member));
            Assert.Equal(min, MinMaxInfo.GetRangeMin(signal));
            Assert.Equal(MinMaxInfo.ARBITRARY_MAX, MinMaxInfo.GetRangeMax(signal));
        }

        [Fact]
        public void WithoutDeductionNonIntegerTypesFallBackAndUnencodedOnesStartAtZero()
        {
            // A non-integer type falls back. An integer type with NumericProperties but no
            // encodings starts at 0, and so does a bare unsigned Member with none.
            SemanticDataType floatType = new SemanticDataType { DataType = new DataType { TypeTag = DataTypeType.dttFloat } };
            SemanticDataType unencodedType = new SemanticDataType { DataType = new IntegerDataType(), NumericProperties = new NumericProperties() };

            Assert.Equal(MinMaxInfo.ARBITRARY_MIN, MinMaxInfo.GetRangeMin(floatType));
            Assert.Equal(0.0, MinMaxInfo.GetRangeMin(unencodedType));
            Assert.Equal(0.0, MinMaxInfo.GetRangeMin(new Member()));
        }

        [Fact]
        public void DefinedDeclarationTakesTheExtremesOfItsConvertibleBounds()
        {
            // The first encoding's bounds lie outside every encoding, so neither converts.
            DataTypeDeclaration dtDecl = Declaration(
                new LinearEncodingRange { LowerBound = 500, UpperBound = 400, Factor = 1 },
                new LinearEncodingRange { LowerBound = 20, UpperBound = 30, Factor = 2 },
                new LinearEncodingRange { LowerBound = 0, UpperBound = 10, Factor = 1 });

            // Bounds 500 and 400 fall inside no encoding, so Raw2PhysInt64 reports out of range
            // and they are skipped. Bounds 20 and 30 convert through the second encoding to 40 and
            // 60. Bounds 0 and 10 convert through the third to 0 and 10. The extremes are
            // therefore 0 and 60.
            Assert.Equal(0.0, MinMaxInfo.GetRangeMin(dtDecl));
            Assert.Equal(60.0, MinMaxInfo.GetRangeMax(dtDecl));
        }

        [Fact]
        public void DefinedDeclarationWithoutConvertibleBoundsFallsBack()
        {
            // Lower bound 500 exceeds upper bound 400, so neither bound lies inside the encoding's
            // own span and nothing converts.
            DataTypeDeclaration unconvertible = Declaration(new LinearEncodingRange { LowerBound = 500, UpperBound = 400, Factor = 1 });
            // With no encodings, HasLinearEncodings is false.
            DataTypeDeclaration unencoded = Declaration();

            Assert.Equal(MinMaxInfo.ARBITRARY_MIN, MinMaxInfo.GetRangeMin(unconvertible));
            Assert.Equal(MinMaxInfo.ARBITRARY_MAX, MinMaxInfo.GetRangeMax(unconvertible));
            Assert.Equal(MinMaxInfo.ARBITRARY_MIN, MinMaxInfo.GetRangeMin(unencoded));
            Assert.Equal(MinMaxInfo.ARBITRARY_MAX, MinMaxInfo.GetRangeMax(unencoded));
        }

        [Fact]
        public void NullSourceGivesTheFallback()
        {
            // The casts choose each kind's overload, since a bare null would be ambiguous.
            Assert.Equal(MinMaxInfo.ARBITRARY_MIN, MinMaxInfo.GetRangeMin((ISemanticDataType)null));
            Assert.Equal(MinMaxInfo.ARBITRARY_MAX, MinMaxInfo.GetRangeMax((ISemanticDataType)null));
            Assert.Equal(MinMaxInfo.ARBITRARY_MIN, MinMaxInfo.GetRangeMin((IDataTypeDeclaration)null));
            Assert.Equal(MinMaxInfo.ARBITRARY_MAX, MinMaxInfo.GetRangeMax((IDataTypeDeclaration)null));
            Assert.Equal(MinMaxInfo.ARBITRARY_MIN, MinMaxInfo.GetDataTypeMin(null));
            Assert.Equal(MinMaxInfo.ARBITRARY_MAX, MinMaxInfo.GetDataTypeMax(null));
            Assert.Equal(MinMaxInfo.ARBITRARY_MIN, MinMaxInfo.GetRangeMin((IMember)null));
            Assert.Equal(MinMaxInfo.ARBITRARY_MAX, MinMaxInfo.GetRangeMax((IMember)null));
            Assert.Equal(MinMaxInfo.ARBITRARY_MIN, MinMaxInfo.GetRangeMin((ISystemVariable)null));
            Assert.Equal(MinMaxInfo.ARBITRARY_MAX, MinMaxInfo.GetRangeMax((ISystemVariable)null));
            Assert.Equal(MinMaxInfo.ARBITRARY_MIN, MinMaxInfo.GetRangeMin((ISignal)null));
            Assert.Equal(MinMaxInfo.ARBITRARY_MAX, MinMaxInfo.GetRangeMax((ISignal)null));
        }

        [Fact]
        public void FallbackFollowsAChangedArbitraryMinAndMax()
        {
            // The fallbacks are static and shared by every test, so the old values are saved here
            // and put back in finally.
            double arbitraryMin = MinMaxInfo.ARBITRARY_MIN;
            double arbitraryMax = MinMaxInfo.ARBITRARY_MAX;
            MinMaxInfo.ARBITRARY_MIN = -7;
            MinMaxInfo.ARBITRARY_MAX = 7;
            try
            {
                // Each source is signed or has no range at all, so no unsigned zero start hides
                // the changed fallback. Every limit must therefore be -7 or 7.
                SemanticDataType dataType = new SemanticDataType { DataType = new IntegerDataType { IsSigned = true } };
                DataTypeDeclaration dtDecl = new DataTypeDeclaration();
                Member member = new Member { IsSigned = true };
                SystemVariable sysVar = new SystemVariable();
                EnvVar envVar = new EnvVar();
                Signal signal = new Signal { IsSigned = true };

                Assert.Equal(-7.0, MinMaxInfo.GetRangeMin(dataType));
                Assert.Equal(7.0, MinMaxInfo.GetRangeMax(dataType));
                Assert.Equal(-7.0, MinMaxInfo.GetRangeMin(dtDecl));
                Assert.Equal(7.0, MinMaxInfo.GetRangeMax(dtDecl));
                Assert.Equal(-7.0, MinMaxInfo.GetRangeMin(member));
                Assert.Equal(7.0, MinMaxInfo.GetRangeMax(member));
                Assert.Equal(-7.0, MinMaxInfo.GetRangeMin(sysVar));
                Assert.Equal(7.0, MinMaxInfo.GetRangeMax(sysVar));
                Assert.Equal(-7.0, MinMaxInfo.GetRangeMin(envVar));
                Assert.Equal(7.0, MinMaxInfo.GetRangeMax(envVar));
                Assert.Equal(-7.0, MinMaxInfo.GetRangeMin(signal));
                Assert.Equal(7.0, MinMaxInfo.GetRangeMax(signal));
            }
            finally
            {
                MinMaxInfo.ARBITRARY_MIN = arbitraryMin;
                MinMaxInfo.ARBITRARY_MAX = arbitraryMax;
            }
        }

        [Fact]
        public void DeclarationDisplayTextFollowsRangeMagnitudeAndCulture()
        {
            // The invariant culture is read-only, so a clone is changed to use a comma as the
            // decimal separator.
            CultureInfo culture = (CultureInfo)CultureInfo.InvariantCulture.Clone();
            culture.NumberFormat.NumberDecimalSeparator = ",";
            InCulture(culture, () =>
            {
                // Magnitude 4294967295 still shows fixed with two decimals, while 4294967296
                // switches to exponent form. Both strings use the comma.
                DataTypeDeclaration dtDecl = new DataTypeDeclaration { CalculatedMinMax = true, CalculatedMin = -4294967295, CalculatedMax = 4294967296 };

                Assert.Equal("-4294967295,00", MinMaxInfo.GetDisplayedMin(dtDecl));
                Assert.Equal("4,294967E+009", MinMaxInfo.GetDisplayedMax(dtDecl));
                // A declaration with neither a defined nor a calculated range shows "--" for both
                // limits.
                Assert.Equal("--", MinMaxInfo.GetDisplayedMin(new DataTypeDeclaration()));
                Assert.Equal("--", MinMaxInfo.GetDisplayedMax(new DataTypeDeclaration()));
            });
        }

        /// <summary>
        /// Both limits of one source must come from the same kind of range.
        /// </summary>
        private static void AssertTypes(RangeMinMaxType expected, RangeMinMaxType minType, RangeMinMaxType maxType)
        {
            Assert.Equal(expected, minType);
            Assert.Equal(expected, maxType);
        }

        /// <summary>
        /// Wraps the encodings in the property chain that ConvertToRange reads. Passing none gives
        /// an empty array, and ConvertToRange then keeps the raw value.
        /// </summary>
        private static SemanticDataType Semantic(IDataType type, params ILinearEncoding[] encodings)
        {
            LinearEncodings linearEncodings = new LinearEncodings { Encodings = encodings };
            NumericProperties properties = new NumericProperties { ImplToPhysEncodings = new ImplToPhysEncodings { LinearEncodings = linearEncodings } };
            return new SemanticDataType { DataType = type, NumericProperties = properties };
        }

        /// <summary>
        /// Encodings are appended in the order given, and that order decides which one converts a
        /// raw bound. DefinedMinMax is always set, and CalculatedMinMax is left for the caller.
        /// </summary>
        private static DataTypeDeclaration Declaration(params LinearEncodingRange[] encodings)
        {
            SignalEncodingAccess access = new SignalEncodingAccess();
            access.Encodings.AddRange(encodings);
            return new DataTypeDeclaration { DefinedMinMax = true, SignalEncodingAccess = access };
        }

        /// <summary>
        /// CurrentCulture is swapped only for the test's duration and restored even when an
        /// assertion throws.
        /// </summary>
        private static void InCulture(CultureInfo culture, Action test)
        {
            CultureInfo current = CultureInfo.CurrentCulture;
            CultureInfo.CurrentCulture = culture;
            try
            {
                test();
            }
            finally
            {
                CultureInfo.CurrentCulture = current;
            }
        }
	}
}
