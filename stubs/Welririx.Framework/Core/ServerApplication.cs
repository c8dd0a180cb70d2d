// Stand-in for the framework's server application services (Welririx.Core.ServerApplication):
// local strings, component creation, the application's folder. Strings come from the *.strings.xml files in the resources folder.
using System;
using System.Collections.Generic;
using System.IO;
using System.Xml;
using Welririx.Hosting;

namespace Welririx.Core
{
	public static class ServerApplication
	{
		public static class Strings
		{
			static Dictionary<string, string> table;

			static Dictionary<string, string> Table
			{
				get
				{
					if (table == null)
					{
						Dictionary<string, string> loaded = new Dictionary<string, string>();
						if (Directory.Exists(HostSettings.ResourcesFolder))
						{
							foreach (string file in Directory.GetFiles(HostSettings.ResourcesFolder, "*.strings.xml"))
							{
								XmlDocument doc = new XmlDocument();
								doc.Load(file);
								foreach (XmlElement e in doc.SelectNodes("//string"))
									loaded[e.GetAttribute("key")] = e.InnerText;
							}
						}
						table = loaded;
					}
					return table;
				}
			}

			/// <summary>The text of a key, with {0}-style arguments; an unknown key gives the not-found text.</summary>
			public static string LoadLocalString(string key, object owner, params string[] args)
			{
				string text;
				if (key == null || !Table.TryGetValue(key, out text))
					return "String not found: " + key;
				return args != null && args.Length > 0 ? string.Format(text, args) : text;
			}

			public static Result LoadLocalString(ref string text, object owner, string key)
			{
				return LoadLocalString(ref text, owner, key, null);
			}

			public static Result LoadLocalString(ref string text, object owner, string key, string[] args)
			{
				string found;
				text = LoadLocalString(key, owner, args);
				return Table.TryGetValue(key ?? "", out found) ? Result.Success : new Result(1, ResultSeverity.Warning, text);
			}
		}

		/// <summary>The application's folder, where its config files lie: the program's output folder.</summary>
		public static string Path { get { return HostSettings.BaseDirectory.TrimEnd('/', '\\'); } }

		/// <summary>Today's date, as the application server sees it.</summary>
		public static DateTime GetDateToday() { return DateTime.Today; }

		public static Data.SchemaLoader GetSchemaLoader(Data.DataProvider provider) { return new Data.SchemaLoader(); }

		/// <summary>Creates a component by its class name for the given user.</summary>
		public static object NewComponent(string moniker, Security.User user)
		{
			Type type = HostSettings.FindType(moniker);
			if (type == null) return null;
			object component = Activator.CreateInstance(type);
			Business.BusinessComponent business = component as Business.BusinessComponent;
			if (business != null) business.CurrentUser = user;
			Business.ComponentCollection collection = component as Business.ComponentCollection;
			if (collection != null) collection.CurrentUser = user;
			return component;
		}

		public static object NewComponent(string moniker)
		{
			return NewComponent(moniker, Security.User.Current);
		}

		/// <summary>Creates a component by its class name; the callers give no parent component.</summary>
		public static object NewComponent(string moniker, Business.IComponent parent, Security.User user)
		{
			return NewComponent(moniker, user);
		}

		/// <summary>Runs the event handler of the key on the argument; the value of its code goes into value.</summary>
		public static Result InvokeSpecificEvent(int handlerKey, Security.User user, ref object value, object arg)
		{
			EventHandler handler = (EventHandler)NewComponent("Welririx.Core.EventHandler", user);
			handler.HandlerKey = handlerKey;
			Result result = handler.Load();
			if (result.IsNoDataFound) return new Result(handler, 1, ResultSeverity.Error, "No event handler " + handlerKey, null);
			if (result.HasFailed) return result;
			try
			{
				value = handler.Run(arg);
			}
			catch (Exception ex)
			{
				return new Result(handler, 1, ResultSeverity.Error, handler.HandlerDisplayName + ": " + ex.Message, ex);
			}
			return result;
		}
	}
}
