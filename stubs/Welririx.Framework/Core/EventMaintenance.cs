// Stand-in for the framework's event maintenance (Welririx.Core: WelririxEvent, EventHandler): code that users attach
// to an event of a component. The real engine compiles that code; here a handler's code is an expression over the
// properties of the argument it runs on, computed by System.Data's expression evaluator (DataColumn.Expression),
// for example "WrittenDownValue * 1.05" or "'6100-' + BookID". Handlers are kept in CORE.EVENTHANDLER (stubs/Schema).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Reflection;
using Welririx.Core.Business;
using Welririx.Hosting;

namespace Welririx.Core
{
	/// <summary>The parts of a class name "Welririx.Family.Name": its family and its component name.</summary>
	public static class Moniker
	{
		public static string GetFamilyName(string moniker) { return moniker.Substring("Welririx.".Length, moniker.LastIndexOf('.') - "Welririx.".Length); }
		public static string GetCompName(string moniker) { return moniker.Substring(moniker.LastIndexOf('.') + 1); }
	}

	public interface IEventHandlerBase
	{
		int HandlerKey { get; set; }
		string HandlerDisplayName { get; set; }
	}

	public interface IEventHandler : IEventHandlerBase, IComponent { }

	public interface IEventHandlerCollection : IReadOnlyComponent, IEnumerable { }

	public interface IWelririxEventBase
	{
		string ProductFamilyName { get; set; }
		string BusinessObjectName { get; set; }
		string Name { get; set; }
		IEventHandlerCollection AssociatedEvents { get; }
	}

	public interface IWelririxEvent : IWelririxEventBase, IComponent { }

	/// <summary>An event of a component class; Load finds the class and readies the list of its handlers.</summary>
	public class WelririxEvent : BusinessComponent, IWelririxEvent
	{
		public string ProductFamilyName { get; set; }
		public string BusinessObjectName { get; set; }
		public string Name { get; set; }
		public IEventHandlerCollection AssociatedEvents { get; private set; }

		public override Result Load()
		{
			string owner = "Welririx." + ProductFamilyName + "." + BusinessObjectName;
			if (HostSettings.FindType(owner) == null) return new Result(this, 1, ResultSeverity.Error, "No component " + owner, null);
			AssociatedEvents = new EventHandlerCollection(owner, Name) { CurrentUser = CurrentUser };
			IsLoaded = true;
			return Result.Success;
		}
	}

	/// <summary>The handlers of one event, in the order they were added.</summary>
	public class EventHandlerCollection : ComponentCollection, IEventHandlerCollection
	{
		readonly string owner, eventName;
		internal EventHandlerCollection(string owner, string eventName) { this.owner = owner; this.eventName = eventName; }

		protected override string ItemMoniker { get { return "Welririx.Core.EventHandler"; } }

		public override Result Load()
		{
			Result result = Result.Success;
			Clear();
			DataTable keys = GetProvider().Query("SELECT HANDLERKEY FROM CORE.EVENTHANDLER WHERE OWNER = @owner AND EVENTNAME = @event ORDER BY HANDLERKEY",
				new Dictionary<string, object> { { "owner", owner }, { "event", eventName } });
			foreach (DataRow row in keys.Rows)
			{
				IEventHandler handler = (IEventHandler)NewChild();
				handler.HandlerKey = (int)row[0];
				result += handler.LoadByKey();
			}
			IsLoaded = true;
			return result;
		}
	}

	/// <summary>A handler: a named piece of code attached to an owner class's event. Internal, as the name would
	/// otherwise clash with System.EventHandler in files that import both namespaces; it is made by name.</summary>
	[Table("CORE.EVENTHANDLER")]
	internal class EventHandler : BusinessComponent, IEventHandler
	{
		[Column("HANDLERKEY", Key = true, Generated = true)]
		public int HandlerKey { get; set; }

		/// <summary>The class name of the event's component.</summary>
		[Column("OWNER")]
		public string Owner { get; set; }

		[Column("EVENTNAME")]
		public string EventName { get; set; }

		[Column("DISPNAME")]
		public string HandlerDisplayName { get; set; }

		[Column("CODE")]
		public string Code { get; set; }

		/// <summary>The code's value over the argument's properties: simple values as they are, components by their key.</summary>
		internal object Run(object arg)
		{
			DataTable table = new DataTable();
			List<object> values = new List<object>();
			foreach (PropertyInfo p in arg.GetType().GetProperties(BindingFlags.Public | BindingFlags.Instance))
			{
				if (p.GetIndexParameters().Length > 0 || table.Columns.Contains(p.Name)) continue;
				Type type = Nullable.GetUnderlyingType(p.PropertyType) ?? p.PropertyType;
				object value = null;
				if (typeof(IComponent).IsAssignableFrom(type))
				{
					BusinessComponent component = p.GetValue(arg, null) as BusinessComponent;
					PropertyInfo key = component == null ? null : ComponentMap.For(component.GetType()).KeyProperty;
					if (key == null) continue;
					type = key.PropertyType;
					value = key.GetValue(component, null);
				}
				else if (type.IsEnum || type.IsPrimitive || type == typeof(decimal) || type == typeof(string) || type == typeof(DateTime)) value = p.GetValue(arg, null);
				else continue;
				table.Columns.Add(p.Name, type.IsEnum ? typeof(int) : type);
				values.Add(NullDefault.ToDb(value));
			}
			table.Rows.Add(values.ToArray());
			table.Columns.Add("Value", typeof(object), Code);
			object result = table.Rows[0]["Value"];
			return result is DBNull ? null : result;
		}
	}
}
