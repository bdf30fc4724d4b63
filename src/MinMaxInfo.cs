/*
 * Works out the lower and upper bounds of a value range, their display text and where each bound
 * came from, for six kinds of database objects: semantic data types, data type declarations,
 * struct members, system variables, environment variables and signals. Every operation has one
 * static overload per object kind, and the methods share no state beyond the ARBITRARY_MIN and
 * ARBITRARY_MAX fallbacks. A bound the object declares is used first. Otherwise, for the kinds
 * that allow it, a raw bound is derived from bit count and signedness and passed through the
 * object's ConvertToRange. Failing that, the arbitrary fallback is returned. The GetRange*Type
 * methods test the same conditions in the same order to report Defined, Calculated or Arbitrary,
 * though an Arbitrary minimum can still go with a derived 0 value.
 */
using System;
using System.Globalization;
using Vector.CANoe.FunctionBus;
using Vector.CANoe.SystemVariables;
using Vector.COMdbLib;

namespace Vector.CANalyzer.ValueObjects
{
	public sealed class MinMaxInfo
	{
        /// <summary>
        /// Fallback lower bound for when no minimum is declared or derivable. Because it is a
        /// public mutable static, assigning it changes the fallback of every overload here,
        /// including the seed used by the IDataTypeDeclaration overloads.
        /// </summary>
        public static double ARBITRARY_MIN = -1000.0;

        /// <summary>
        /// Fallback upper bound, mirroring ARBITRARY_MIN; a null or unbounded object yields this
        /// value from every GetRangeMax overload that checks for it.
        /// </summary>
        public static double ARBITRARY_MAX = 1000.0;

        /// <summary>
        /// Declared minimum first, then a bit-width-derived minimum when max-based deduction is
        /// enabled, else a zero-or-arbitrary guess for unsigned integers.
        /// </summary>
        public static double GetRangeMin(ISemanticDataType dataType)
        {
            double rawMin;
            if (dataType == null)
            {
                return MinMaxInfo.ARBITRARY_MIN;
            }
            if (dataType.HasMin())
            {
                return dataType.GetMin();
            }
            // Without max-based deduction no raw bound is computed; the only non-arbitrary result
            // possible here is 0.
            if (!dataType.HasMaxBasedMinDeduction())
            {
                // Non-integer types fall to ARBITRARY_MIN just like signed integers, because the
                // signedness test is only reached for dttInteger.
                if (dataType.DataType.TypeTag != DataTypeType.dttInteger || ((IIntegerDataType)dataType.DataType).IsSigned)
                {
                    return MinMaxInfo.ARBITRARY_MIN;
                }
                else
                {
                    // Each level of the encoding chain may be null; missing encodings count as
                    // non-negative and leave the 0 result.
                    if (dataType.NumericProperties != null && dataType.NumericProperties.ImplToPhysEncodings != null && dataType.NumericProperties.ImplToPhysEncodings.LinearEncodings != null)
                    {
                        foreach (ILinearEncoding linearEncoding in dataType.NumericProperties.ImplToPhysEncodings.LinearEncodings.Encodings)
                        {
                            // A single negative factor or offset could map raw 0 below 0, so 0 is
                            // no longer a safe minimum; e.g. factor -1, offset 0 gives -1000.0.
                            if (linearEncoding.Factor < 0 || linearEncoding.Offset < 0)
                            {
                                return MinMaxInfo.ARBITRARY_MIN;
                            }
                        }
                    }
                    // Unsigned integer whose encodings all have factor >= 0 and offset >= 0: raw 0
                    // maps to a non-negative value, so 0 is returned unconverted.
                    return 0;
                }
            }
            else
            {
                // The result of the as-cast is dereferenced directly, so this branch requires
                // DataType to be an IIntegerDataType.
                IIntegerDataType integerType = dataType.DataType as IIntegerDataType;

                UInt32 bitCount = integerType.BitCount;
                // A zero bit count must be caught here: bitCount - 1 would wrap as an unsigned
                // value before the shift.
                if (bitCount == 0)
                {
                    rawMin = 0;
                }
                else
                {
                    if (!integerType.IsSigned)
                    {
                        rawMin = 0;
                    }
                    else
                    {
                        // Two's-complement lowest raw value for the width, e.g. 8 bits gives -1L
                        // << 7 = -128, and 64 bits gives long.MinValue.
                        rawMin = -1L << (int)(bitCount - 1);
                    }
                }
                // The raw minimum is still in raw units; ConvertToRange turns it into the value
                // returned to the caller.
                return dataType.ConvertToRange(rawMin);
            }
        }

        /// <summary>
        /// When min/max is defined and linear encodings exist, the result is the smallest physical
        /// value among the encodings' lower bounds. If none converts, ARBITRARY_MIN is kept.
        /// </summary>
        public static double GetRangeMin(IDataTypeDeclaration dtDecl)
        {
            double rangeMin = MinMaxInfo.ARBITRARY_MIN;
            if (dtDecl == null)
            {
                return rangeMin;
            }
            if (dtDecl.HasDefinedMinMax())
            {
                if (dtDecl.SignalEncodingAccess.HasLinearEncodings)
                {
                    ISignalEncodingAccess signalEncodingAccess = dtDecl.SignalEncodingAccess;
                    ILinearEncodingSet linearEncodings = signalEncodingAccess.LinearEncodingAccess.LinearEncodings;
                    // Counts successful conversions so the first converted value replaces the
                    // ARBITRARY_MIN seed instead of being compared with it.
                    uint converted = 0;
                    for (uint i = 0; i < linearEncodings.Count; i++)
                    {
                        long lowerBound = linearEncodings.get_LinearEncoding(i).LowerBound;
                        double physMin = 0;
                        if (signalEncodingAccess.ValueConversion.Raw2PhysInt64(lowerBound, ref physMin) == SigvalueResult.SIGVALUE_RESULT_OK)
                        {
                            // Without the seed replacement, Math.Min against -1000.0 would clamp
                            // real bounds; e.g. converted lower bounds 0 and 5 yield 0, not -1000.
                            rangeMin = (converted == 0 ? physMin : Math.Min(rangeMin, physMin));
                            converted++;
                        }
                    }
                }
            }
            else if (dtDecl.HasCalculatedMinMax())
            {
                // A calculated minimum is used only when no defined one exists, because
                // HasDefinedMinMax is tested first.
                rangeMin = dtDecl.GetDataTypeCalculatedMin();
            }
            return rangeMin;
        }

        /// <summary>
        /// Same decision order as the ISemanticDataType overload, but signedness, bit count and
        /// encodings are read straight from the member with no integer-type check.
        /// </summary>
        public static double GetRangeMin(IMember structMember)
        {
            double rawMin;
            if (structMember == null)
            {
                return MinMaxInfo.ARBITRARY_MIN;
            }
            // HasMinValue goes through Convert.ToBoolean, so a null value there counts as no
            // declared minimum.
            if (Convert.ToBoolean(structMember.HasMinValue))
            {
                return structMember.GetMin();
            }
            if (!structMember.HasMaxBasedMinDeduction())
            {
                if (structMember.IsSigned)
                {
                    return MinMaxInfo.ARBITRARY_MIN;
                }
                else
                {
                    if (structMember.LinearEncodings != null)
                    {
                        LinearEncoding[] linearEncodings = structMember.LinearEncodings;
                        for (int i = 0; i < linearEncodings.Length; i++)
                        {
                            LinearEncoding linearEncoding = linearEncodings[i];
                            if (linearEncoding.Factor < 0 || linearEncoding.Offset < 0)
                            {
                                return MinMaxInfo.ARBITRARY_MIN;
                            }
                        }
                    }
                    return 0;
                }
            }
            else
            {
                // Bit-width path identical to the data type case: 0 bits or unsigned gives raw 0,
                // signed n bits gives -2^(n-1) before ConvertToRange.
                UInt32 bitCount = structMember.BitCount;
                if (bitCount == 0)
                {
                    rawMin = 0;
                }
                else
                {
                    if (!structMember.IsSigned)
                    {
                        rawMin = 0;
                    }
                    else
                    {
                        rawMin = -1L << (int)(bitCount - 1);
                    }
                }
                return structMember.ConvertToRange(rawMin);
            }
        }

        /// <summary>
        /// System variables never derive a bound; a null variable or one without a minimum yields
        /// ARBITRARY_MIN.
        /// </summary>
        public static double GetRangeMin(ISystemVariable sysVar)
        {
            if (sysVar != null && sysVar.HasMinValue)
            {
                return sysVar.GetMin();
            }
            return MinMaxInfo.ARBITRARY_MIN;
        }

        /// <summary>
        /// envVar must not be null: it is dereferenced with no check, and an undefined range gives
        /// ARBITRARY_MIN.
        /// </summary>
        public static double GetRangeMin(IEnvVar envVar)
        {
            if (envVar.HasMinMaxDefined())
            {
                return envVar.Min;
            }
            return MinMaxInfo.ARBITRARY_MIN;
        }

        /// <summary>
        /// Signals use a combined min/max flag, so a defined range returns Min regardless of which
        /// end was set.
        /// </summary>
        public static double GetRangeMin(ISignal signal)
        {
            double rawMin;
            if (signal == null)
            {
                return MinMaxInfo.ARBITRARY_MIN;
            }
            if (signal.HasMinMaxDefined())
            {
                return signal.Min;
            }
            if (!signal.HasMaxBasedMinDeduction())
            {
                // Unlike the encoding loops above, the zero guess here uses the signal's
                // heuristical factor and offset; e.g. unsigned with factor 0.5 and offset 0 gives
                // 0, while offset -40 gives ARBITRARY_MIN.
                if (signal.GetHeuristicalFactor() >= 0 && signal.GetHeuristicalOffset() >= 0 && !signal.IsSigned)
                {
                    return 0;
                }
                else
                {
                    return MinMaxInfo.ARBITRARY_MIN;
                }
            }
            else
            {
                UInt32 bitcount = signal.Bitcount;
                if (bitcount == 0)
                {
                    rawMin = 0;
                }
                else
                {
                    if (!signal.IsSigned)
                    {
                        rawMin = 0;
                    }
                    else
                    {
                        rawMin = -1L << (int)(bitcount - 1);
                    }
                }
                return signal.ConvertToRange(rawMin);
            }
        }

        /// <summary>
        /// Upper-bound counterpart of the semantic minimum. Without max-based deduction there is no
        /// zero-style guess, so ARBITRARY_MAX is returned.
        /// </summary>
        public static double GetRangeMax(ISemanticDataType dataType)
        {
            if (dataType == null)
            {
                return MinMaxInfo.ARBITRARY_MAX;
            }
            if (dataType.HasMax())
            {
                return dataType.GetMax();
            }
            if (!dataType.HasMaxBasedMinDeduction())
            {
                return MinMaxInfo.ARBITRARY_MAX;
            }
            // As in GetRangeMin, the cast result is dereferenced, so deduction requires an integer
            // data type.
            IIntegerDataType integerType = dataType.DataType as IIntegerDataType;
            
            // The raw maximum for the bit count and signedness comes from
            // DefMinMaxInfo.CalcDefaultRangeMax and is then converted like the minimum.
            return dataType.ConvertToRange(DefMinMaxInfo.CalcDefaultRangeMax(integerType.BitCount, integerType.IsSigned));
        }

        /// <summary>
        /// Largest physical value among the encodings' upper bounds, with the same seed-replacement
        /// rule and ARBITRARY_MAX fallback as GetRangeMin.
        /// </summary>
        public static double GetRangeMax(IDataTypeDeclaration dtDecl)
        {
            double rangeMax = MinMaxInfo.ARBITRARY_MAX;
            if (dtDecl == null)
            {
                return rangeMax;
            }
            if (dtDecl.HasDefinedMinMax())
            {
                if (dtDecl.SignalEncodingAccess.HasLinearEncodings)
                {
                    ISignalEncodingAccess signalEncodingAccess = dtDecl.SignalEncodingAccess;
                    ILinearEncodingSet linearEncodings = signalEncodingAccess.LinearEncodingAccess.LinearEncodings;
                    uint converted = 0;
                    for (uint i = 0; i < linearEncodings.Count; i++)
                    {
                        long upperBound = linearEncodings.get_LinearEncoding(i).UpperBound;
                        double physMax = 0;
                        if (signalEncodingAccess.ValueConversion.Raw2PhysInt64(upperBound, ref physMax) == SigvalueResult.SIGVALUE_RESULT_OK)
                        {
                            // The first successful conversion overwrites the 1000.0 seed; later
                            // ones keep the maximum, e.g. converted upper bounds 10 and 250 give
                            // 250.
                            rangeMax = (converted == 0 ? physMax : Math.Max(rangeMax, physMax));
                            converted++;
                        }
                    }
                }
            }
            else if (dtDecl.HasCalculatedMinMax())
            {
                rangeMax = dtDecl.GetDataTypeCalculatedMax();
            }
            return rangeMax;
        }

        public static double GetRangeMax(IMember structMember)
        {
            if (structMember == null)
            {
                return MinMaxInfo.ARBITRARY_MAX;
            }
            // HasMaxValue is cast to bool here, whereas the minimum path uses Convert.ToBoolean.
            if ((bool)structMember.HasMaxValue)
            {
                return structMember.GetMax();
            }
            if (!structMember.HasMaxBasedMinDeduction())
            {
                return MinMaxInfo.ARBITRARY_MAX;
            }
            return structMember.ConvertToRange(DefMinMaxInfo.CalcDefaultRangeMax(structMember.BitCount, structMember.IsSigned));
        }

        public static double GetRangeMax(ISystemVariable sysVar)
        {
            if (sysVar != null && sysVar.HasMaxValue)
            {
                return sysVar.GetMax();
            }
            return MinMaxInfo.ARBITRARY_MAX;
        }

        public static double GetRangeMax(IEnvVar envVar)
        {
            if (envVar.HasMinMaxDefined())
            {
                return envVar.Max;
            }
            return MinMaxInfo.ARBITRARY_MAX;
        }

        public static double GetRangeMax(ISignal signal)
        {
            if (signal == null)
            {
                return MinMaxInfo.ARBITRARY_MAX;
            }
            if (signal.HasMinMaxDefined())
            {
                return signal.Max;
            }
            if (!signal.HasMaxBasedMinDeduction())
            {
                return MinMaxInfo.ARBITRARY_MAX;
            }
            return signal.ConvertToRange(DefMinMaxInfo.CalcDefaultRangeMax(signal.Bitcount, signal.IsSigned));
        }

        /// <summary>
        /// Unlike GetRangeMin, dataType must not be null. The Arbitrary result does not imply
        /// GetRangeMin returned ARBITRARY_MIN, since unsigned integers can yield 0.
        /// </summary>
        public static RangeMinMaxType GetRangeMinType(ISemanticDataType dataType)
        {
            if (dataType.HasMin())
            {
                return RangeMinMaxType.Defined;
            }
            if (!dataType.HasMaxBasedMinDeduction())
            {
                return RangeMinMaxType.Arbitrary;
            }
            return RangeMinMaxType.Calculated;
        }

        public static RangeMinMaxType GetRangeMinType(IDataTypeDeclaration dtDecl)
        {
            // Defined can go with ARBITRARY_MIN from GetRangeMin when no linear encoding exists or
            // none converts.
            if (dtDecl.HasDefinedMinMax())
            {
                return RangeMinMaxType.Defined;
            }
            if (!dtDecl.HasCalculatedMinMax())
            {
                return RangeMinMaxType.Arbitrary;
            }
            return RangeMinMaxType.Calculated;
        }

        public static RangeMinMaxType GetRangeMinType(IMember structMember)
        {
            object hasMinValue = null;
            if (structMember != null)
            {
                hasMinValue = structMember.HasMinValue;
            }

            // A null member gives hasMinValue null, which converts to false, and then counts as
            // Arbitrary.
            if (Convert.ToBoolean(hasMinValue))
            {
                return RangeMinMaxType.Defined;
            }
            if (structMember == null || !structMember.HasMaxBasedMinDeduction())
            {
                return RangeMinMaxType.Arbitrary;
            }
            return RangeMinMaxType.Calculated;
        }

        /// <summary>
        /// System variables are never Calculated, matching GetRangeMin, which never derives a bound
        /// for them.
        /// </summary>
        public static RangeMinMaxType GetRangeMinType(ISystemVariable sysVar)
        {
            if (sysVar == null)
            {
                return RangeMinMaxType.Arbitrary;
            }
            if (sysVar.HasMinValue)
            {
                return RangeMinMaxType.Defined;
            }
            return RangeMinMaxType.Arbitrary;
        }

        public static RangeMinMaxType GetRangeMinType(IEnvVar envVar)
        {
            if (envVar.HasMinMaxDefined())
            {
                return RangeMinMaxType.Defined;
            }
            return RangeMinMaxType.Arbitrary;
        }

        public static RangeMinMaxType GetRangeMinType(ISignal signal)
        {
            if (signal.HasMinMaxDefined())
            {
                return RangeMinMaxType.Defined;
            }
            if (!signal.HasMaxBasedMinDeduction())
            {
                return RangeMinMaxType.Arbitrary;
            }
            return RangeMinMaxType.Calculated;
        }

        public static RangeMinMaxType GetRangeMaxType(ISemanticDataType dataType)
        {
            if (dataType.HasMax())
            {
                return RangeMinMaxType.Defined;
            }
            if (!dataType.HasMaxBasedMinDeduction())
            {
                return RangeMinMaxType.Arbitrary;
            }
            return RangeMinMaxType.Calculated;
        }

        public static RangeMinMaxType GetRangeMaxType(IDataTypeDeclaration dtDecl)
        {
            if (dtDecl.HasDefinedMinMax())
            {
                return RangeMinMaxType.Defined;
            }
            if (!dtDecl.HasCalculatedMinMax())
            {
                return RangeMinMaxType.Arbitrary;
            }
            return RangeMinMaxType.Calculated;
        }

        public static RangeMinMaxType GetRangeMaxType(IMember structMember)
        {
            object hasMaxValue = null;
            if (structMember != null)
            {
                hasMaxValue = structMember.HasMaxValue;
            }

            // Same null handling as GetRangeMinType: a null member is reported as Arbitrary.
            if (Convert.ToBoolean(hasMaxValue))
            {
                return RangeMinMaxType.Defined;
            }
            if (structMember == null || !structMember.HasMaxBasedMinDeduction())
            {
                return RangeMinMaxType.Arbitrary;
            }
            return RangeMinMaxType.Calculated;
        }

        public static RangeMinMaxType GetRangeMaxType(ISystemVariable sysVar)
        {
            if (sysVar == null)
            {
                return RangeMinMaxType.Arbitrary;
            }
            if (sysVar.HasMaxValue)
            {
                return RangeMinMaxType.Defined;
            }
            return RangeMinMaxType.Arbitrary;
        }

        public static RangeMinMaxType GetRangeMaxType(IEnvVar envVar)
        {
            if (envVar.HasMinMaxDefined())
            {
                return RangeMinMaxType.Defined;
            }
            return RangeMinMaxType.Arbitrary;
        }

        public static RangeMinMaxType GetRangeMaxType(ISignal signal)
        {
            if (signal.HasMinMaxDefined())
            {
                return RangeMinMaxType.Defined;
            }
            if (!signal.HasMaxBasedMinDeduction())
            {
                return RangeMinMaxType.Arbitrary;
            }
            return RangeMinMaxType.Calculated;
        }

        /// <summary>
        /// Ignores any defined min/max and reports only the calculated minimum, else ARBITRARY_MIN.
        /// </summary>
        public static double GetDataTypeMin(IDataTypeDeclaration dtDecl)
        {
            if (dtDecl == null)
            {
                return MinMaxInfo.ARBITRARY_MIN;
            }
            if (dtDecl.HasCalculatedMinMax())
            {
                return dtDecl.GetDataTypeCalculatedMin();
            }
            return MinMaxInfo.ARBITRARY_MIN;
        }

        public static double GetDataTypeMax(IDataTypeDeclaration dtDecl)
        {
            if (dtDecl == null)
            {
                return MinMaxInfo.ARBITRARY_MAX;
            }
            if (dtDecl.HasCalculatedMinMax())
            {
                return dtDecl.GetDataTypeCalculatedMax();
            }
            return MinMaxInfo.ARBITRARY_MAX;
        }

        /// <summary>
        /// The text comes from the data type itself; only the IDataTypeDeclaration overloads format
        /// numbers here.
        /// </summary>
        public static string GetDisplayedMin(ISemanticDataType dataType)
        {
            return dataType.GetDisplayedMin();
        }

        /// <summary>
        /// dtDecl must not be null: GetRangeMin accepts null, but the flag check after it
        /// dereferences dtDecl.
        /// </summary>
        public static string GetDisplayedMin(IDataTypeDeclaration dtDecl)
        {
            double rangeMin = MinMaxInfo.GetRangeMin(dtDecl);
            // Neither defined nor calculated bounds: the arbitrary value is not shown, and "--" is
            // returned instead.
            if (!dtDecl.HasDefinedMinMax() && !dtDecl.HasCalculatedMinMax())
            {
                return "--";
            }
            // Values up to 4294967295 in magnitude use fixed-point in the current culture, e.g.
            // -128 as "-128.00" with two default decimals; larger ones use exponential form, e.g.
            // 5e9 as "5.000000E+009".
            if (!(Math.Abs(rangeMin) > UInt32.MaxValue))
            {
                return string.Format(CultureInfo.CurrentCulture, "{0:F}", rangeMin);
            }
            else
            {
                return string.Format(CultureInfo.CurrentCulture, "{0:E}", rangeMin);
            }
        }

        public static string GetDisplayedMin(IMember structMember)
        {
            return structMember.GetDisplayedMin();
        }

        public static string GetDisplayedMin(ISystemVariable sysVar)
        {
            return sysVar.GetDisplayedMin();
        }

        public static string GetDisplayedMin(IEnvVar envVar)
        {
            return envVar.GetDisplayedMin();
        }

        public static string GetDisplayedMin(ISignal signal)
        {
            return signal.GetDisplayedMin();
        }

        public static string GetDisplayedMax(ISemanticDataType dataType)
        {
            return dataType.GetDisplayedMax();
        }

        /// <summary>
        /// Same "--" and fixed-versus-exponential rules as GetDisplayedMin, applied to GetRangeMax.
        /// </summary>
        public static string GetDisplayedMax(IDataTypeDeclaration dtDecl)
        {
            double rangeMax = MinMaxInfo.GetRangeMax(dtDecl);
            if (!dtDecl.HasDefinedMinMax() && !dtDecl.HasCalculatedMinMax())
            {
                return "--";
            }
            if (!(Math.Abs(rangeMax) > UInt32.MaxValue))
            {
                return string.Format(CultureInfo.CurrentCulture, "{0:F}", rangeMax);
            }
            else
            {
                return string.Format(CultureInfo.CurrentCulture, "{0:E}", rangeMax);
            }
        }

        public static string GetDisplayedMax(IMember structMember)
        {
            return structMember.GetDisplayedMax();
        }

        public static string GetDisplayedMax(ISystemVariable sysVar)
        {
            return sysVar.GetDisplayedMax();
        }

        public static string GetDisplayedMax(IEnvVar envVar)
        {
            return envVar.GetDisplayedMax();
        }

        public static string GetDisplayedMax(ISignal signal)
        {
            return signal.GetDisplayedMax();
        }
	}
}
