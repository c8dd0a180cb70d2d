// Stand-in for the framework's "no value" markers (Welririx.Core.NullDefault) and value conversions.
using System;
using System.Globalization;

namespace Welririx.Core
{
	public static class NullDefault
	{
		public static readonly double DoubleDefault = double.MinValue;
		public static readonly decimal DecimalDefault = decimal.MinValue;
		public static readonly DateTime DateTimeDefault = DateTime.MinValue;
		public static readonly int IntDefault = int.MinValue;

		/// <summary>True for null, an empty string and each type's "no value" marker.</summary>
		public static bool IsNull(object value)
		{
			if (value == null || value is DBNull) return true;
			if (value is string) return ((string)value).Length == 0;
			if (value is DateTime) return (DateTime)value == DateTimeDefault;
			if (value is double) return (double)value == DoubleDefault;
			if (value is decimal) return (decimal)value == DecimalDefault;
			if (value is int) return (int)value == IntDefault;
			return false;
		}

		/// <summary>The "no value" marker of a type.</summary>
		public static object For(Type type)
		{
			if (type == typeof(DateTime)) return DateTimeDefault;
			if (type == typeof(double)) return DoubleDefault;
			if (type == typeof(decimal)) return DecimalDefault;
			if (type == typeof(int)) return IntDefault;
			return type.IsValueType ? Activator.CreateInstance(type) : null;
		}

		/// <summary>Converts a value (a database value or text) to a property type; null gives the type's marker.</summary>
		public static object ConvertTo(object value, Type type)
		{
			Type underlying = Nullable.GetUnderlyingType(type);
			if (IsNull(value)) return underlying != null ? null : For(type);
			if (underlying != null) type = underlying;
			if (type.IsInstanceOfType(value)) return value;
			if (type.IsEnum)
			{
				string text = value as string;
				if (text != null && !char.IsDigit(text[0]) && text[0] != '-') return Enum.Parse(type, text, true);
				return Enum.ToObject(type, Convert.ToInt32(value, CultureInfo.InvariantCulture));
			}
			if (type == typeof(bool) && value is string)
			{
				string s = ((string)value).Trim().ToUpperInvariant();
				return s == "TRUE" || s == "Y" || s == "YES" || s == "1" || s == "ON";
			}
			if (type == typeof(DateTime) && value is string) return DateTime.Parse((string)value, CultureInfo.InvariantCulture);
			return Convert.ChangeType(value, type, CultureInfo.InvariantCulture);
		}

		/// <summary>The value as the database takes it: markers become NULL, enums their number.</summary>
		public static object ToDb(object value)
		{
			if (IsNull(value)) return DBNull.Value;
			if (value is Enum) return Convert.ToInt32(value, CultureInfo.InvariantCulture);
			return value;
		}
	}
}
