// Stand-in for the framework's Result type (Welririx.Core): the outcome of a call, with severity, code and text.
using System;
using System.Linq;

namespace Welririx.Core
{
	/// <summary>How a result went; a failure may be flagged Exception | Abort.</summary>
	public enum ResultSeverity { Success = 0, Information = 1, Warning = 2, Error = 3, Critical = 4, SystemError = 5, FatalError = 6, ValidationError = 7, Exception = 8, Abort = 16 }

	/// <summary>Framework error codes used with Result.</summary>
	public enum SystemError : long { ErrorAddingToDatabase = 1001, UndefinedErrorMsg = 1002 }

	public class Result
	{
		public long Code { get; private set; }
		public ResultSeverity Severity { get; private set; }
		public string Description { get; private set; }
		public Exception Exception { get; private set; }
		public bool IsNoDataFound { get; private set; }
		public object Source { get; private set; }

		public Result() { }
		public Result(long code, ResultSeverity severity, string description) : this(null, code, severity, description, null) { }
		public Result(long code, ResultSeverity severity, Exception ex) : this(null, code, severity, null, ex) { }
		public Result(long code, ResultSeverity severity, string description, Exception ex) : this(null, code, severity, description, ex) { }
		public Result(SystemError code, ResultSeverity severity, string description) : this(null, (long)code, severity, description, null) { }
		public Result(SystemError code, ResultSeverity severity, Exception ex) : this(null, (long)code, severity, null, ex) { }
		public Result(object source, long code, ResultSeverity severity, Exception ex) : this(source, code, severity, null, ex) { }
		public Result(object source, long code, ResultSeverity severity, string description) : this(source, code, severity, description, null) { }
		public Result(object source, long code, ResultSeverity severity, string description, Exception ex)
		{
			Source = source;
			Code = code;
			Severity = severity;
			Exception = ex;
			Description = description ?? (ex != null ? ex.Message : null);
		}

		public static Result Success { get { return new Result(); } }
		public static Result NoDataFound { get { return new Result { IsNoDataFound = true }; } }

		public bool IsSuccess { get { return Severity <= ResultSeverity.Warning; } }
		public bool HasFailed { get { return !IsSuccess; } }

		/// <summary>Throws when the result is a failure.</summary>
		public void Assert()
		{
			if (HasFailed) throw new InvalidOperationException(ToString(), Exception);
		}

		/// <summary>Keeps the first failure; of two successes, the one that says more.</summary>
		public static Result operator +(Result a, Result b)
		{
			if (a == null) return b ?? Success;
			if (b == null) return a;
			if (a.HasFailed) return a;
			if (b.HasFailed || b.Severity > a.Severity) return b;
			if (a.Severity > b.Severity || a.IsNoDataFound || a.Code != 0) return a;
			return b;
		}

		public override string ToString()
		{
			string severity = Severity == ResultSeverity.Success ? "Success" : Enum.IsDefined(typeof(ResultSeverity), Severity) ? Severity.ToString()
				: string.Join(", ", new[] { ResultSeverity.Exception, ResultSeverity.Abort }.Where(s => (Severity & s) != 0));
			return severity + (Code != 0 ? " " + Code : "") + (IsNoDataFound ? " (no data found)" : "") + (string.IsNullOrEmpty(Description) ? "" : ": " + Description);
		}
	}

	/// <summary>A failure thrown as an exception; Result says what failed.</summary>
	public class ResultException : Exception
	{
		public ResultException(Result result) : base(result.Description) { Result = result; }
		public Result Result { get; private set; }
	}
}
