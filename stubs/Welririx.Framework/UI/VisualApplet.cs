// Stand-in for the framework's applet base classes (Welririx.UI.Web): the controller side of a view. Everything
// an applet asks of the application (views, children, messages, control values) goes to the stand-in host.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Welririx.Core;
using Welririx.Core.Business;
using Welririx.Core.Security;
using Welririx.Hosting;
using Welririx.UI.Web.Controls;
using Welririx.UI.Web.Events;

namespace Welririx.UI.Web
{
	/// <summary>The applet's context: the decorated control values of its views and its instance.</summary>
	public class Context
	{
		readonly VisualApplet applet;
		internal Context(VisualApplet applet) { this.applet = applet; }
		public IDictionary ControlValues { get { return applet.Host.ControlValues(applet); } }
		public string InstanceId { get { return applet.InstanceId; } }
		public User CurrentUser { get { return applet.CurrentUser; } }
	}

	/// <summary>The page as the applet sees it: it takes commands.</summary>
	public class AppletPage
	{
		readonly VisualApplet applet;
		internal AppletPage(VisualApplet applet) { this.applet = applet; }
		public Result AddCommand(ClientCommand command)
		{
			command.Apply(applet.Host, applet);
			return Result.Success;
		}
	}

	/// <summary>A view the applet asked for, shown by the host when the applet's call returns.</summary>
	internal class ViewRequest
	{
		public string Url;
		public bool Modal;
		public string Title;
	}

	public abstract class VisualApplet
	{
		readonly Dictionary<string, object> state = new Dictionary<string, object>();
		static int instances;

		internal AppletHost Host;
		internal ViewRequest PendingView;
		internal EventDelegate Delegate;
		internal string TabTitle;
		internal readonly string InstanceId = "applet" + (++instances);

		protected VisualApplet()
		{
			VContext = new Context(this);
			Page = new AppletPage(this);
		}

		public ComponentList CompList { get; internal set; }
		public User CurrentUser { get { return Host.User; } }
		public Context VContext { get; private set; }
		public AppletPage Page { get; private set; }
		/// <summary>The delegate of the applet that called this one; null when the application opened it.</summary>
		public EventDelegate ParentDelegate { get { return Delegate; } }

		/// <summary>The base URL of the module's views; a view URL is PagePath + its path under the views folder.</summary>
		protected string PagePath { get { return ""; } }
		protected virtual string PageUrl { get { return null; } }

		#region Life cycle
		public virtual Result InitView() { return Result.Success; }
		protected virtual Result InitialLoad() { return Result.Success; }
		protected virtual Result SetDefaultValues() { return Result.Success; }
		protected virtual void CleanUpStateSettings() { }

		internal Result RunSetDefaultValues() { return SetDefaultValues(); }
		internal Result RunInitialLoad() { return InitialLoad(); }
		internal void RunCleanUp() { CleanUpStateSettings(); }
		#endregion

		#region Views
		public Result SetViewPage(string url)
		{
			PendingView = new ViewRequest { Url = url };
			return Result.Success;
		}

		public void SetViewTabTitle(string title) { TabTitle = title; }

		public Result OpenWindow(string url, int width, int height) { return SetViewPage(url); }
		public Result OpenWindow(string url) { return SetViewPage(url); }

		public Result OpenModalWindow(string url, int width, int height, string title)
		{
			PendingView = new ViewRequest { Url = url, Modal = true, Title = title };
			return Result.Success;
		}

		/// <summary>Closes the applet's top view: its modal view, else the applet.</summary>
		public Result CloseView() { return Host.CloseTop(this); }
		public Result CloseView(bool refresh, params object[] values) { return Host.CloseTop(this); }

		/// <summary>Closes the applet's top view and gives the values to the caller's delegate.</summary>
		public Result CloseModalView(params object[] values) { return Host.CloseModal(this, null, values); }

		/// <summary>Closes the applet's top view and runs the rule on the view below it.</summary>
		public Result CloseModalView(string rule, params object[] args) { return Host.CloseModal(this, rule, args); }
		#endregion

		#region Children
		public Result CallChildApplet(string moniker) { return CallChildApplet(moniker, null); }

		public Result CallChildApplet(string moniker, EventDelegate callback, params object[] args)
		{
			return Host.OpenChild(this, moniker, callback, args ?? new object[] { null });
		}
		#endregion

		#region Components
		public object NewComponent(string moniker) { return ServerApplication.NewComponent(moniker, CurrentUser); }
		public object NewComponent(string moniker, User user) { return ServerApplication.NewComponent(moniker, user); }
		#endregion

		#region Controls
		public System.Web.UI.Control FindControl(string id) { return Host.FindControl(this, id); }
		public T FindControl<T>(string id) where T : System.Web.UI.Control { return FindControl(id) as T; }

		/// <summary>The control's ID when one of the applet's views holds it, else null.</summary>
		public string GetDecoratedName(string id) { return FindControl(id) == null ? null : id; }

		public object GetControlValue(string id)
		{
			ControlBase control = FindControl(id) as ControlBase;
			return control == null ? null : control.Value;
		}

		/// <summary>Checks the required controls of the top view; each empty one gets a validation message.</summary>
		public bool ValidatePageControls() { return Host.ValidateControls(this); }
		#endregion

		#region Strings
		public Result LoadLocalString(ref string text, string key)
		{
			return ServerApplication.Strings.LoadLocalString(ref text, this, key);
		}

		public string LoadLocalString(string key, params string[] args)
		{
			return ServerApplication.Strings.LoadLocalString(key, this, args);
		}
		#endregion

		#region State
		public void SaveStateValue(string key, object value) { state[key] = value; }
		public object GetStateValue(string key) { object value; return state.TryGetValue(key, out value) ? value : null; }
		public void ClearStateValue(string key) { state.Remove(key); }
		#endregion

		#region Messages
		public Result OpenErrorBox(Exception ex)
		{
			Host.AddMessage("error box: " + ex.Message);
			return Result.Success;
		}
		#endregion
	}

	public abstract class ChildVisualApplet : VisualApplet { }

	public abstract class ContainedVisualApplet : VisualApplet { }

	public abstract class InfoViewerApplet : VisualApplet
	{
		public virtual Result InitView(object key) { return Result.Success; }

		/// <summary>Readies the viewer for the record of the key, bound under the given CompList id.</summary>
		public Result InitInfoViewer(object key, string bindId)
		{
			SaveStateValue("InfoViewerKey", key);
			SaveStateValue("InfoViewerBind", bindId);
			return Result.Success;
		}
	}
}
