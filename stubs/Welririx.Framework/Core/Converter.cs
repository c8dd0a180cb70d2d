// Stand-in for the framework's value conversions (Welririx.Core.Converter) and bulk-update errors.
using System;
using System.Globalization;

namespace Welririx.Core
{
	public static class Converter
	{
		/// <summary>The value as an int; null, empty or unreadable gives 0.</summary>
		public static int CastToInt(object value)
		{
			if (value == null || value is DBNull) return 0;
			if (value is int) return (int)value;
			int result;
			if (value is string) return int.TryParse((string)value, NumberStyles.Integer, CultureInfo.InvariantCulture, out result) ? result : 0;
			try { return Convert.ToInt32(value, CultureInfo.InvariantCulture); }
			catch (InvalidCastException) { return 0; }
			catch (FormatException) { return 0; }
		}

		/// <summary>The value as a decimal; null, empty or unreadable gives 0.</summary>
		public static decimal ConvertToDecimal(object value)
		{
			decimal result;
			return value is decimal ? (decimal)value : decimal.TryParse(CastToString(value), NumberStyles.Number, CultureInfo.InvariantCulture, out result) ? result : 0m;
		}

		/// <summary>True for "true", "yes", "y" or "1", in any case.</summary>
		public static bool StringToBoolean(string value)
		{
			string text = (value ?? "").Trim().ToLowerInvariant();
			return text == "true" || text == "yes" || text == "y" || text == "1";
		}

		/// <summary>The value as text; null gives "".</summary>
		public static string CastToString(object value)
		{
			return value == null || value is DBNull ? "" : Convert.ToString(value, CultureInfo.InvariantCulture);
		}
	}
}

namespace Welririx.Core.Business
{
	/// <summary>One failed item of a bulk update: its result and the component.</summary>
	public class BulkUpdateError
	{
		public BulkUpdateError(Result result, object component) { Error = result; Record = component; }
		public Result Error { get; private set; }
		/// <summary>The component the error is about.</summary>
		public object Record { get; private set; }
	}
}
