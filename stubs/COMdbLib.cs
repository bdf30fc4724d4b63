// Stand-in for the host program's database library, which cannot be had here: called members
// only, each item holding what its caller sets.
using System;
using System.Collections.Generic;
using HostStubs;

namespace Vector.COMdbLib
{
	/// <summary>
	/// Result of a value conversion.
	/// </summary>
	public enum SigvalueResult
	{
        SIGVALUE_RESULT_OK = 0,
        SIGVALUE_RESULT_OUT_OF_RANGE = 1
	}

	/// <summary>
	/// A data type declaration with a defined or a calculated range.
	/// </summary>
	public interface IDataTypeDeclaration
	{
        ISignalEncodingAccess SignalEncodingAccess { get; }
        bool HasDefinedMinMax();
        bool HasCalculatedMinMax();
        double GetDataTypeCalculatedMin();
        double GetDataTypeCalculatedMax();
	}

	/// <summary>
	/// The encodings of a declaration and the conversion through them.
	/// </summary>
	public interface ISignalEncodingAccess
	{
        bool HasLinearEncodings { get; }
        ILinearEncodingAccess LinearEncodingAccess { get; }
        IValueConversion ValueConversion { get; }
	}

	/// <summary>
	/// Access to the linear encodings.
	/// </summary>
	public interface ILinearEncodingAccess
	{
        ILinearEncodingSet LinearEncodings { get; }
	}

	/// <summary>
	/// The linear encodings, by index.
	/// </summary>
	public interface ILinearEncodingSet
	{
        uint Count { get; }
        LinearEncodingRange get_LinearEncoding(uint index);
	}

	/// <summary>
	/// Raw-to-physical conversion.
	/// </summary>
	public interface IValueConversion
	{
        SigvalueResult Raw2PhysInt64(long raw, ref double phys);
	}

	/// <summary>
	/// An environment variable with an optional defined range.
	/// </summary>
	public interface IEnvVar
	{
        double Min { get; }
        double Max { get; }
        bool HasMinMaxDefined();
        string GetDisplayedMin();
        string GetDisplayedMax();
	}

	/// <summary>
	/// A signal with an optional defined range, its sign, bit width and encoding.
	/// </summary>
	public interface ISignal
	{
        double Min { get; }
        double Max { get; }
        bool IsSigned { get; }
        UInt32 Bitcount { get; }
        bool HasMinMaxDefined();
        bool HasMaxBasedMinDeduction();
        double GetHeuristicalFactor();
        double GetHeuristicalOffset();
        double ConvertToRange(double raw);
        string GetDisplayedMin();
        string GetDisplayedMax();
	}

	/// <summary>
	/// A linear encoding, raw x Factor + Offset, that holds for raw values from LowerBound to
	/// UpperBound.
	/// </summary>
	public class LinearEncodingRange
	{
        public long LowerBound { get; set; }
        public long UpperBound { get; set; }
        public double Factor { get; set; }
        public double Offset { get; set; }
	}

	/// <summary>
	/// The encodings of a declaration; its encoding set and its conversion are views of itself.
	/// </summary>
	public class SignalEncodingAccess : ISignalEncodingAccess, ILinearEncodingAccess, ILinearEncodingSet, IValueConversion
	{
        public List<LinearEncodingRange> Encodings { get; } = new List<LinearEncodingRange>();

        public bool HasLinearEncodings
        {
            get { return Encodings.Count > 0; }
        }

        public ILinearEncodingAccess LinearEncodingAccess
        {
            get { return this; }
        }

        public IValueConversion ValueConversion
        {
            get { return this; }
        }

        public ILinearEncodingSet LinearEncodings
        {
            get { return this; }
        }

        public uint Count
        {
            get { return (uint)Encodings.Count; }
        }

        public LinearEncodingRange get_LinearEncoding(uint index)
        {
            return Encodings[(int)index];
        }

        /// <summary>
        /// Converts a raw value with the first encoding whose bounds hold it.
        /// </summary>
        public SigvalueResult Raw2PhysInt64(long raw, ref double phys)
        {
            foreach (LinearEncodingRange encoding in Encodings)
            {
                if (raw >= encoding.LowerBound && raw <= encoding.UpperBound)
                {
                    phys = raw * encoding.Factor + encoding.Offset;
                    return SigvalueResult.SIGVALUE_RESULT_OK;
                }
            }
            return SigvalueResult.SIGVALUE_RESULT_OUT_OF_RANGE;
        }
	}

	/// <summary>
	/// A data type declaration.
	/// </summary>
	public class DataTypeDeclaration : IDataTypeDeclaration
	{
        public ISignalEncodingAccess SignalEncodingAccess { get; set; }
        public bool DefinedMinMax { get; set; }
        public bool CalculatedMinMax { get; set; }
        public double CalculatedMin { get; set; }
        public double CalculatedMax { get; set; }

        public bool HasDefinedMinMax()
        {
            return DefinedMinMax;
        }

        public bool HasCalculatedMinMax()
        {
            return CalculatedMinMax;
        }

        public double GetDataTypeCalculatedMin()
        {
            return CalculatedMin;
        }

        public double GetDataTypeCalculatedMax()
        {
            return CalculatedMax;
        }
	}

	/// <summary>
	/// An environment variable.
	/// </summary>
	public class EnvVar : DefinedRange, IEnvVar
	{
	}

	/// <summary>
	/// A signal whose raw values convert as raw x Factor + Offset.
	/// </summary>
	public class Signal : DefinedRange, ISignal
	{
        public bool MaxBasedMinDeduction { get; set; }
        public bool IsSigned { get; set; }
        public UInt32 Bitcount { get; set; }
        public double Factor { get; set; } = 1;
        public double Offset { get; set; }

        public bool HasMaxBasedMinDeduction()
        {
            return MaxBasedMinDeduction;
        }

        public double GetHeuristicalFactor()
        {
            return Factor;
        }

        public double GetHeuristicalOffset()
        {
            return Offset;
        }

        public double ConvertToRange(double raw)
        {
            return raw * Factor + Offset;
        }
	}
}
