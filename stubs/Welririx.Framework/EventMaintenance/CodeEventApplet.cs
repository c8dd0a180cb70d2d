// Stand-in for the event-maintenance module's code editor (Welririx.EventMaintenance.CodeEventApplet), a sibling
// module: edits the name and the code of one handler of a component's event and stores it. The code is an
// expression over the properties of the argument the handler runs on (see Welririx.Core.EventHandler).
using System;
using Welririx.Core;
using Welririx.Core.Business;
using Welririx.UI.Web;
using Welririx.UI.Web.Controls;

namespace Welririx.EventMaintenance
{
	public class CodeEventApplet : ChildVisualApplet
	{
		const string Handler = "EventHandler";

		protected override Result SetDefaultValues()
		{
			return CompList.Add("Welririx.Core.EventHandler", Handler);
		}

		/// <summary>A new handler of the owner class's event.</summary>
		public Result InitView(string owner, string eventName, string handlerKind)
		{
			IComponent handler = (IComponent)CompList.GetByID(Handler);
			Result result = handler.SetProperty("Owner", owner);
			result += handler.SetProperty("EventName", eventName);
			return result + SetViewPage(PagePath + "/EventMaintenance/CodeEvent.aspx");
		}

		/// <summary>The handler whose method is named: the method name is the handler's key, as the grids pass it.</summary>
		public Result InitView(string owner, string eventName, string handlerKind, string className, string methodName)
		{
			IEventHandler handler = (IEventHandler)CompList.GetByID(Handler);
			handler.HandlerKey = int.Parse(methodName);
			Result result = handler.Load();
			if (result.IsNoDataFound) return new Result(this, 1, ResultSeverity.Error, "No handler " + methodName + " of " + eventName, null);
			return result + SetViewPage(PagePath + "/EventMaintenance/CodeEvent.aspx");
		}

		/// <summary>Stores the handler, then closes; the caller's delegate refreshes its list.</summary>
		public Result Save()
		{
			if (!ValidatePageControls()) return new Result(this, 1, ResultSeverity.Error, "The name and the code are required", null);
			IComponent handler = (IComponent)CompList.GetByID(Handler);
			Result result = handler.IsLoaded ? handler.Update() : handler.Add();
			if (result.IsSuccess) result += CloseModalView();
			return result;
		}
	}

	/// <summary>The editor's page.</summary>
	public class CodeEventPage : Page { }
}
