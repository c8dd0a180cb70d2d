// Stand-in for the framework's signed-in user (Welririx.Core.Security): the user comes from the host's settings,
// and GetProvider() is that user's database session; and the framework's rights check (Welririx.Core.AccessControl) on the user's rights.
using System;
using Welririx.Core.Data;
using Welririx.Hosting;

namespace Welririx.Core.Security
{
	/// <summary>The user; as a read-only component it is always loaded and gives its database session.</summary>
	public class User : Business.IReadOnlyComponent
	{
		DataProvider provider;

		/// <summary>The user the host signed in last.</summary>
		public static User Current { get; set; }
		/// <summary>The user as the framework's calls that take user information expect it.</summary>
		public User UserInfo { get { return this; } }

		public string Name { get; set; }
		public Employee Employee { get; set; }
		public string Rights { get; set; }

		public User(string name, string employee, string rights)
		{
			Name = name;
			Employee = new Employee { EmployeeID = employee };
			Rights = rights;
		}

		/// <summary>The user of the host's settings.</summary>
		public static User FromSettings()
		{
			return new User(HostSettings.UserName, HostSettings.Employee, HostSettings.Rights);
		}

		/// <summary>A ticket that signs the user in to the application's web services.</summary>
		public Core.Result GetTicket(out string ticket)
		{
			ticket = Convert.ToBase64String(System.Text.Encoding.UTF8.GetBytes(Name + "|" + DateTime.UtcNow.Ticks));
			return Core.Result.Success;
		}

		public DataProvider GetProvider()
		{
			if (provider == null) provider = new DataProvider(HostSettings.ConnectionString);
			return provider;
		}

		public Result Load() { return Result.Success; }
		public Result LoadByKey() { return Result.Success; }
		public object GetProperty(string path) { return AppletHost.ReadPath(this, path); }
	}

	/// <summary>An employee, as the user's and the asset register's records name one.</summary>
	public class Employee : Business.BusinessComponent
	{
		[Business.Column("EMPLOYEEID", Key = true)]
		public string EmployeeID { get; set; }
	}

	/// <summary>The framework's user service: the signed-in user.</summary>
	public static class UserSecurityService
	{
		public static User CurrentUser { get { return User.Current; } }
	}
}

namespace Welririx.Core.AccessControl
{
	/// <summary>The names of the rights the module checks.</summary>
	public static class RightsConstants
	{
		public const string AssetValuationCreateRevalDepreProcess = "AssetValuationCreateRevalDepreProcess";
		public const string AssetValuationDisposalsProcess = "AssetValuationDisposalsProcess";
	}

	/// <summary>The framework's rights check: the current user's rights setting lists right names, comma separated ("*": all).</summary>
	public static class AccessUtils
	{
		public static bool HasRight(Welririx.UI.Web.VisualApplet applet, string right)
		{
			string rights = applet.CurrentUser.Rights ?? "";
			return rights.Trim() == "*" || Array.Exists(rights.Split(','), r => r.Trim() == right);
		}
	}
}
