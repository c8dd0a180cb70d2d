// Stand-in for the host application's settings: read from the program's config file (appSettings),
// each one overridable by an environment variable.
using System;
using System.Collections.Generic;
using System.Configuration;
using System.IO;
using System.Linq;
using System.Reflection;

namespace Welririx.Hosting
{
	public static class HostSettings
	{
		static string Get(string key, string env, string fallback)
		{
			string value = Environment.GetEnvironmentVariable(env);
			if (string.IsNullOrEmpty(value)) value = ConfigurationManager.AppSettings[key];
			return string.IsNullOrEmpty(value) ? fallback : value;
		}

		public static string BaseDirectory { get { return AppDomain.CurrentDomain.BaseDirectory; } }

		/// <summary>The database of the current user's sessions.</summary>
		public static string ConnectionString
		{
			get { return Get("Welririx.ConnectionString", "WELRIRIX_CONNECTION", "Host=127.0.0.1;Port=55432;Username=postgres;Database=assetvaluation"); }
		}

		/// <summary>Folders that hold the views; a view URL is looked up in each in turn.</summary>
		public static IList<string> ViewsFolders
		{
			get
			{
				return Get("Welririx.ViewsFolders", "WELRIRIX_VIEWS", "Web;StubViews").Split(';')
					.Select(f => Path.Combine(BaseDirectory, f)).ToList();
			}
		}

		/// <summary>The folder of the *.strings.xml files that LoadLocalString reads.</summary>
		public static string ResourcesFolder { get { return Path.Combine(BaseDirectory, Get("Welririx.ResourcesFolder", "WELRIRIX_RESOURCES", "Resources")); } }

		public static string UserName { get { return Get("Welririx.UserName", "WELRIRIX_USER", "ADMIN"); } }
		public static string Employee { get { return Get("Welririx.Employee", "WELRIRIX_EMPLOYEE", "1"); } }
		public static string Rights { get { return Get("Welririx.Rights", "WELRIRIX_RIGHTS", "*"); } }
		public static string BatchServer { get { return Get("Welririx.BatchServer", "WELRIRIX_BATCHSERVER", "LOCAL"); } }

		/// <summary>Finds a class by full name in the loaded assemblies, loading the program's Welririx assemblies first.</summary>
		public static Type FindType(string fullName)
		{
			Type type = Find(fullName);
			if (type == null)
			{
				foreach (string file in Directory.GetFiles(BaseDirectory, "Welririx*.dll"))
				{
					try { Assembly.LoadFrom(file); } catch (BadImageFormatException) { }
				}
				type = Find(fullName);
			}
			return type;
		}

		static Type Find(string fullName)
		{
			foreach (Assembly assembly in AppDomain.CurrentDomain.GetAssemblies())
			{
				if (assembly.IsDynamic) continue;
				Type type = assembly.GetType(fullName, false);
				if (type != null) return type;
			}
			return null;
		}
	}
}
