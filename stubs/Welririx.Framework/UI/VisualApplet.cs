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
		/// <summary>The control whose rule runs now.</summary>
		public string SourceID { get { return applet.Host.PressedControlId; } }
		/// <summary>The user's session: values kept across the applets of the session.</summary>
		public Hashtable Session { get { return applet.Host.Session; } }
	}

	/// <summary>A view the applet asked for, shown by the host when the applet's call returns.</summary>
	internal class ViewRequest
	{
		public string Url;
		public bool Modal;
		public string Title;
		/// <summary>The container of the caller's view that shows this view.</summary>
		public UserControlContainer Container;
	}

	public abstract class VisualApplet
	{
		readonly Dictionary<string, object> state = new Dictionary<string, object>();
		static int instances;

		internal AppletHost Host;
		internal ViewRequest PendingView;
		internal EventDelegate Delegate;
		internal VisualApplet Parent;
		internal string TabTitle;
		/// <summary>The control whose rule opened this applet.</summary>
		internal string OpenedFrom;
		internal readonly string InstanceId = "applet" + (++instances);
		Page plainPage;

		protected VisualApplet()
		{
			VContext = new Context(this);
		}

		public ComponentList CompList { get; internal set; }
		public User CurrentUser { get { return Host.User; } }
		public Context VContext { get; private set; }
		public Context Context { get { return VContext; } }
		/// <summary>The page of the applet's top view; it takes commands. A user-control view gets a plain page.</summary>
		public Page Page
		{
			get
			{
				Page page = Host.TopRoot(this) as Page ?? plainPage ?? (plainPage = new Page());
				page.Owner = this;
				return page;
			}
		}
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
		/// <summary>Keeps the applet's fields in state at the end of each request.</summary>
		protected virtual void SaveStateSettings() { }
		protected virtual void SaveStateSettings(bool final) { SaveStateSettings(); }
		/// <summary>Takes the applet's fields back from state at the start of each later request.</summary>
		protected virtual Result RetrieveStateSettings() { return Result.Success; }

		internal Result RunSetDefaultValues() { return SetDefaultValues(); }
		internal Result RunInitialLoad() { return InitialLoad(); }
		internal void RunCleanUp() { CleanUpStateSettings(); }
		internal void RunSaveState() { SaveStateSettings(false); }
		internal Result RunRetrieveState() { return RetrieveStateSettings(); }

		/// <summary>Closes the applet's children and clears its state.</summary>
		public void CleanUpApplet()
		{
			CancelChildApplets();
			CleanUpStateSettings();
		}
		#endregion

		#region Child applets
		/// <summary>The child applets this one opened that are still open.</summary>
		internal IEnumerable<VisualApplet> Children { get { return Host.ChildrenOf(this); } }

		/// <summary>Checks the open child applets' views; the first failure is returned.</summary>
		public Result ValidateChildApplets()
		{
			Result result = Result.Success;
			foreach (VisualApplet child in Children.ToList())
				if (!child.ValidatePageControls()) result += new Result(this, 1, ResultSeverity.Error, child.GetType().Name + " has invalid values", null);
			return result;
		}

		/// <summary>Closes the open child applets.</summary>
		public Result CancelChildApplets()
		{
			foreach (VisualApplet child in Children.ToList()) Host.CloseApplet(child);
			return Result.Success;
		}
		#endregion

		#region Views
		public Result SetViewPage(string url)
		{
			PendingView = new ViewRequest { Url = url };
			return Result.Success;
		}

		public Result SetViewTabTitle(string title) { TabTitle = title; return Result.Success; }

		public Result OpenWindow(string url, int width, int height) { return SetViewPage(url); }
		public Result OpenWindow(string url) { return SetViewPage(url); }

		public Result OpenModalWindow(string url, int width, int height, string title)
		{
			PendingView = new ViewRequest { Url = url, Modal = true, Title = title };
			return Result.Success;
		}

		/// <summary>Closes the applet's top view: its modal view, else the applet.</summary>
		public Result CloseView() { return Host.CloseTop(this); }
		/// <summary>Closes the applet's top view; values, when given, go to the caller's delegate.</summary>
		public Result CloseView(bool refresh, params object[] values) { return values.Length == 0 ? Host.CloseTop(this) : Host.CloseModal(this, null, values); }

		/// <summary>Shows a user control's view in a container of the applet's view, in place of the one it held.</summary>
		public Result SwapView(string containerId, string url) { return Host.SwapView(this, containerId, url); }

		/// <summary>The applet's save; applets with a save override it.</summary>
		public virtual Result DefaultSaveRule() { return Result.Success; }

		/// <summary>The applet's close; applets with their own close override it.</summary>
		public virtual Result DefaultCloseRule() { return CloseView(); }

		/// <summary>Closes the applet's top view and gives the values to the caller's delegate.</summary>
		public Result CloseModalView(params object[] values) { return Host.CloseModal(this, null, values); }

		/// <summary>Closes the applet's top view and runs the rule on the view below it.</summary>
		public Result CloseModalView(string rule, params object[] args) { return Host.CloseModal(this, rule, args); }
		#endregion

		#region Children
		public Result CallChildApplet(string moniker) { return CallChildApplet(moniker, null); }

		public Result CallChildApplet(string moniker, EventDelegate callback, params object[] args)
		{
			return Host.OpenApplet(moniker, callback, args ?? new object[] { null }, this);
		}
		#endregion

		#region Components
		public IComponent NewComponent(string moniker) { return ServerApplication.NewComponent(moniker, CurrentUser) as IComponent; }
		public IComponent NewComponent(string moniker, User user) { return ServerApplication.NewComponent(moniker, user) as IComponent; }

		/// <summary>A component of the class that an interface IX names: X in the interface's namespace.</summary>
		public T NewComponent<T>() where T : class
		{
			return ServerApplication.NewComponent(typeof(T).Namespace + "." + typeof(T).Name.Substring(1), CurrentUser) as T;
		}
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

		/// <summary>The value of the first control whose ID contains the name ("grid!column" names a grid cell), "" when it has
		/// none; null when no control has such an ID.</summary>
		public object GetControlValueContaining(string name)
		{
			string id = Host.ControlIdContaining(this, name);
			return id == null ? null : Host.GetControlValue(this, id) ?? "";
		}

		public T GetControlValueContaining<T>(string name)
		{
			object value = Host.GetControlValue(this, Host.ControlIdContaining(this, name));
			return value is T ? (T)value : default(T);
		}

		public Result SetControlValue(string id, object value)
		{
			Host.SetControlValue(this, id, ControlBase.Format(value));
			return Result.Success;
		}

		public Result SetControlValueContaining(string name, object value)
		{
			return SetControlValue(Host.ControlIdContaining(this, name), value);
		}

		/// <summary>Sets a control property (Required, Visible, Enabled, Text, SelectedValue, ...) or attribute.</summary>
		/// <summary>As below; the attribute's client-side (lower-case) name is not needed here.</summary>
		public Result SetControlAttribute(string id, string attribute, string clientAttribute, object value) { return SetControlAttribute(id, attribute, value); }

		public Result SetControlAttribute(string id, string attribute, object value)
		{
			Host.SetControlAttribute(this, id, attribute, value == null ? null : ControlBase.Format(value));
			return Result.Success;
		}

		public Result EnableControl(string id) { return EnableControl(id, true); }

		public Result EnableControl(string id, bool enable)
		{
			return SetControlAttribute(id, "Enabled", enable);
		}

		public Result SetValidationMessage(string id, string message)
		{
			Host.SetValidationMessage(this, id, message);
			return Result.Success;
		}

		/// <summary>Checks the required controls of the top view; each empty one gets a validation message.</summary>
		public bool ValidatePageControls() { return Host.ValidateControls(this); }
		#endregion

		#region Popups
		/// <summary>Opens the generic search over a component class; the chosen row's field goes into the control that asked.</summary>
		public Result SystemPopupSearch(string moniker, string field)
		{
			string target = Host.PressedControlId;
			return CallChildApplet("Welririx.Search.GenericSearchApplet",
				delegate(object[] items) { return items.Length > 0 ? SetControlValue(target, items[0]) : Result.Success; },
				moniker, field, false);
		}

		/// <summary>Opens the generic search over a component class; the callback gets the grid's state with the chosen rows.</summary>
		public Result SystemPopupSearch(string moniker, string field, EventDelegate callback)
		{
			return CallChildApplet("Welririx.Search.GenericSearchApplet", callback, moniker, field, true);
		}

		/// <summary>Opens the generic search over a component class; the callback gets the grid's state.</summary>
		public Result OpenGenericSearchWindow(EventDelegate callback, bool modal, bool initialSearch, string moniker, string keyField, string title)
		{
			return CallChildApplet("Welririx.Search.GenericSearchApplet", callback, moniker, keyField, true);
		}

		/// <summary>Opens another applet as the application's menu does.</summary>
		public Result OpenApplet(string moniker, object[] args)
		{
			return CallChildApplet(moniker, null, args);
		}
		#endregion

		#region Strings
		public Result LoadLocalString(ref string text, string key, params string[] args)
		{
			return ServerApplication.Strings.LoadLocalString(ref text, this, key, args);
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

		public Result OpenMessageBox(string message)
		{
			Host.AddMessage("message box: " + message);
			return Result.Success;
		}

		public Result OpenMessageBox(string message, CmdShowMessageBox.MessageBoxType type) { return OpenMessageBox(message); }

		public Result OpenMessageBox(string message, CmdShowMessageBox.MessageBoxButton buttons) { return OpenMessageBox(message, CmdShowMessageBox.MessageBoxType.OK, null, buttons); }

		/// <summary>A message box with buttons: the host's answer passes the pressed button's text ("Yes") to the delegate.</summary>
		public Result OpenMessageBox(string message, CmdShowMessageBox.MessageBoxType type, EventDelegate callback, CmdShowMessageBox.MessageBoxButton buttons)
		{
			Host.OpenMessageBox(this, message, callback, buttons);
			return Result.Success;
		}
		#endregion

		/// <summary>The user's saved preferences.</summary>
		public Hashtable Preferences { get { return Host.Preferences; } }
	}

	public abstract class ChildVisualApplet : VisualApplet
	{
		public virtual Result InitView(object key) { return InitView(); }
	}

	public abstract class ContainedVisualApplet : VisualApplet
	{
		/// <summary>Shows the applet's view in the caller's container.</summary>
		public virtual Result InitViewEx(object key, UserControlContainer ucc)
		{
			PendingView = new ViewRequest { Url = PageUrl, Container = ucc };
			return Result.Success;
		}

		/// <summary>Shows the applet's view in the caller's container of that ID.</summary>
		public Result InitViewEx(object key, string id)
		{
			PendingView = new ViewRequest { Url = PageUrl, Container = Host.FindControl(Parent, id) as UserControlContainer };
			return Result.Success;
		}

		/// <summary>Checks the view when the caller's OK is pressed.</summary>
		public virtual Result OnValidate() { return Result.Success; }
	}

	public abstract class InfoViewerApplet : VisualApplet
	{
		public virtual Result InitView(object key) { return Result.Success; }

		/// <summary>Readies the viewer for the record of the key, bound under the given CompList id.</summary>
		public Result InitInfoViewer(object key, string bindId)
		{
			SaveStateValue("InfoViewerKey", key);
			SaveStateValue("InfoViewerComponentName", bindId);
			return Result.Success;
		}

		/// <summary>Next: the record after the shown one, by key, is loaded into the bound component.</summary>
		public virtual Result InfoNextButtonClicked(object val, bool windowClosed) { return Move(true); }

		public virtual Result InfoPreviousButtonClicked(object val, bool windowClosed) { return Move(false); }

		/// <summary>The viewer's Next button: InfoNextButtonClicked with the key after the shown one, "" past the last.</summary>
		public Result InfoNext() { return InfoNextButtonClicked(NeighbourKey(true), false); }

		/// <summary>The viewer's Previous button, as Next.</summary>
		public Result InfoPrevious() { return InfoPreviousButtonClicked(NeighbourKey(false), false); }

		object NeighbourKey(bool forward)
		{
			BusinessComponent component = CompList.GetByID((string)GetStateValue("InfoViewerComponentName")) as BusinessComponent;
			return (component == null ? null : component.NeighbourKey(forward)) ?? "";
		}

		Result Move(bool forward)
		{
			BusinessComponent component = CompList.GetByID((string)GetStateValue("InfoViewerComponentName")) as BusinessComponent;
			return component == null ? Result.NoDataFound : component.LoadNeighbour(forward);
		}

		/// <summary>Called when the rearrange popup closes; the grid's bound items hold the new order.</summary>
		public virtual Result GridRearrangeClosed(params object[] args) { return Result.Success; }

		/// <summary>The key a caller passed, out of the argument array it may come in.</summary>
		public object UnwrapArray(object key)
		{
			object[] keys = key as object[];
			return keys != null && keys.Length == 1 ? keys[0] : key;
		}

		/// <summary>Fills a page of a tab pane with a user control's view and shows that page.</summary>
		public Result FillTab(string tabPaneId, string tabPageId, string url)
		{
			TabPane pane = FindControl(tabPaneId) as TabPane;
			if (pane != null) pane.SelectedTab = tabPageId;
			return SwapView(tabPageId, url);
		}

		/// <summary>The bound grids are filled again from their components after the rule.</summary>
		public void UpdateGridStates()
		{
			foreach (Grid grid in Host.ControlsOf(this).OfType<Grid>()) grid.State.AcceptEdits();
		}

		/// <summary>The viewer's save; the viewer overrides it.</summary>
		public virtual Result DefaultUpdateRule() { return Result.Success; }

		/// <summary>The open child applets that take part in the viewer's save.</summary>
		public List<VisualDelegate> ChildDelegates { get { return Children.Select(c => new VisualDelegate(c)).ToList(); } }

		/// <summary>Runs a rule of a child applet.</summary>
		public Result CallChildApplet(VisualDelegate child, string rule) { return Host.RunRule(child.Applet, rule, new object[0]); }

		#region Grid rows
		/// <summary>The pressed grid's added rows become items of its bound collection, stored at once.</summary>
		public Result AddGridRowsRule() { return AddGridRows(GetControlValue(VContext.SourceID) as GridState); }

		/// <summary>The pressed grid's changed rows go into their items, stored at once.</summary>
		public Result UpdateGridRowsRule() { return UpdateGridRows(GetControlValue(VContext.SourceID) as GridState); }

		protected virtual Result AddGridRows(GridState grid)
		{
			return grid == null ? Result.Success : Host.StoreGridRows(this, grid.Grid, true);
		}

		protected virtual Result UpdateGridRows(GridState grid)
		{
			return grid == null ? Result.Success : Host.StoreGridRows(this, grid.Grid, false);
		}
		#endregion
	}

	/// <summary>A child applet as its caller holds it.</summary>
	public class VisualDelegate
	{
		internal VisualApplet Applet { get; private set; }
		internal VisualDelegate(VisualApplet applet) { Applet = applet; }
	}
}
