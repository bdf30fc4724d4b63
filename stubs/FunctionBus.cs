// Stand-in for the host program's function bus library, which cannot be had here: called members
// only, each item holding what its caller sets.
using System;
using HostStubs;

namespace Vector.CANoe.FunctionBus
{
	/// <summary>
	/// Kind of a data type.
	/// </summary>
	public enum DataTypeType
	{
        dttInteger = 0,
        dttFloat = 1
	}

	/// <summary>
	/// A data type of the given kind.
	/// </summary>
	public interface IDataType
	{
        DataTypeType TypeTag { get; }
	}

	/// <summary>
	/// An integer data type with its sign and bit width.
	/// </summary>
	public interface IIntegerDataType : IDataType
	{
        bool IsSigned { get; }
        UInt32 BitCount { get; }
	}

	/// <summary>
	/// A linear raw-to-physical encoding: raw x Factor + Offset.
	/// </summary>
	public interface ILinearEncoding
	{
        double Factor { get; }
        double Offset { get; }
	}

	/// <summary>
	/// A semantic data type with optional defined limits and its data type and encodings.
	/// </summary>
	public interface ISemanticDataType
	{
        IDataType DataType { get; }
        NumericProperties NumericProperties { get; }
        bool HasMin();
        double GetMin();
        bool HasMax();
        double GetMax();
        bool HasMaxBasedMinDeduction();
        double ConvertToRange(double raw);
        string GetDisplayedMin();
        string GetDisplayedMax();
	}

	/// <summary>
	/// A struct member with optional defined limits, its sign, bit width and encodings.
	/// </summary>
	public interface IMember
	{
        object HasMinValue { get; }
        object HasMaxValue { get; }
        bool IsSigned { get; }
        UInt32 BitCount { get; }
        LinearEncoding[] LinearEncodings { get; }
        double GetMin();
        double GetMax();
        bool HasMaxBasedMinDeduction();
        double ConvertToRange(double raw);
        string GetDisplayedMin();
        string GetDisplayedMax();
	}

	/// <summary>
	/// A data type of the given kind; an integer one is an IntegerDataType.
	/// </summary>
	public class DataType : IDataType
	{
        public DataTypeType TypeTag { get; set; }
	}

	/// <summary>
	/// An integer data type.
	/// </summary>
	public class IntegerDataType : DataType, IIntegerDataType
	{
        public IntegerDataType()
        {
            TypeTag = DataTypeType.dttInteger;
        }

        public bool IsSigned { get; set; }
        public UInt32 BitCount { get; set; }
	}

	/// <summary>
	/// A linear encoding; the first one of an item converts its raw values.
	/// </summary>
	public class LinearEncoding : ILinearEncoding
	{
        public double Factor { get; set; }
        public double Offset { get; set; }

        /// <summary>
        /// Converts a raw value with the first of the encodings, or keeps it where there is none.
        /// </summary>
        internal static double Convert(ILinearEncoding[] encodings, double raw)
        {
            if (encodings == null || encodings.Length == 0)
            {
                return raw;
            }
            return raw * encodings[0].Factor + encodings[0].Offset;
        }
	}

	/// <summary>
	/// Numeric properties of a semantic data type.
	/// </summary>
	public class NumericProperties
	{
        public ImplToPhysEncodings ImplToPhysEncodings { get; set; }
	}

	/// <summary>
	/// Encodings from the implementation to the physical value.
	/// </summary>
	public class ImplToPhysEncodings
	{
        public LinearEncodings LinearEncodings { get; set; }
	}

	/// <summary>
	/// The linear encodings of a semantic data type.
	/// </summary>
	public class LinearEncodings
	{
        public ILinearEncoding[] Encodings { get; set; }
	}

	/// <summary>
	/// A semantic data type.
	/// </summary>
	public class SemanticDataType : OptionalLimits, ISemanticDataType
	{
        public IDataType DataType { get; set; }
        public NumericProperties NumericProperties { get; set; }
        public bool MaxBasedMinDeduction { get; set; }

        public bool HasMin()
        {
            return Min.HasValue;
        }

        public bool HasMax()
        {
            return Max.HasValue;
        }

        public bool HasMaxBasedMinDeduction()
        {
            return MaxBasedMinDeduction;
        }

        public double ConvertToRange(double raw)
        {
            return LinearEncoding.Convert(NumericProperties?.ImplToPhysEncodings?.LinearEncodings?.Encodings, raw);
        }
	}

	/// <summary>
	/// A struct member.
	/// </summary>
	public class Member : OptionalLimits, IMember
	{
        public bool MaxBasedMinDeduction { get; set; }
        public bool IsSigned { get; set; }
        public UInt32 BitCount { get; set; }
        public LinearEncoding[] LinearEncodings { get; set; }

        public object HasMinValue
        {
            get { return Min.HasValue; }
        }

        public object HasMaxValue
        {
            get { return Max.HasValue; }
        }

        public bool HasMaxBasedMinDeduction()
        {
            return MaxBasedMinDeduction;
        }

        public double ConvertToRange(double raw)
        {
            return LinearEncoding.Convert(LinearEncodings, raw);
        }
	}
}
