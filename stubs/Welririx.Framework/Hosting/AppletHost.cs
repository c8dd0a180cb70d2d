// Stand-in for the host application that loads applets and shows their views (not rebuilt): a small applet
// container that opens applets by moniker, loads their views, binds controls to CompList, runs rules by name,
// stacks child applets and modal views, and collects what the user would see. The host example and the tests
// share it.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Text;
using Welririx.Core;
using Welririx.Core.BatchProcessing;
using Welririx.Core.Business;
using Welririx.Core.Security;
using Welririx.UI.Web;
using Welririx.UI.Web.Controls;
using Welririx.UI.Web.Events;

namespace Welririx.Hosting
{
	/// <summary>A view on the host's stack: an applet's main view (its first) or one of its modal views.</summary>
	public class ViewEntry
	{
		public VisualApplet Applet { get; internal set; }
		public View View { get; internal set; }
		public bool Main { get; internal set; }
		public bool Modal { get; internal set; }
		public string Title { get; internal set; }
		/// <summary>The container of the view below that shows this one; null for a view of its own.</summary>
		public UserControlContainer Container { get; internal set; }
	}

	public class AppletHost : IDisposable
	{
		readonly List<ViewEntry> stack = new List<ViewEntry>();
		readonly List<string> messages = new List<string>();

		public AppletHost() : this(User.FromSettings()) { }

		public AppletHost(User user)
		{
			User = user;
			User.Current = user;
			Preferences = new Hashtable();
			Session = new Hashtable();
		}

		public User User { get; private set; }
		/// <summary>The user's saved preferences.</summary>
		public Hashtable Preferences { get; private set; }
		/// <summary>The user's session values.</summary>
		internal Hashtable Session { get; private set; }
		/// <summary>The control whose rule runs now.</summary>
		internal string PressedControlId { get; private set; }
		/// <summary>The result of the last command.</summary>
		public Result LastResult { get; private set; }
		/// <summary>What the last command showed: page messages, validation messages, error and message boxes.</summary>
		public IList<string> Messages { get { return messages; } }
		public ViewEntry Top { get { return stack.LastOrDefault(); } }

		internal void AddMessage(string message) { messages.Add(message); }

		#region Commands
		/// <summary>Opens an applet as the application's menu does.</summary>
		public Result Open(string moniker, params object[] args)
		{
			return Command(() => OpenApplet(moniker, null, args ?? new object[] { null }), true);
		}

		/// <summary>Types a value into a control of the current view.</summary>
		public Result Set(string id, string value)
		{
			return Command(() =>
			{
				if (Top == null || !SetText(Top.View, id, value)) return new Result(this, 1, ResultSeverity.Error, "No control " + id + " on this view", null);
				((ControlBase)Top.View.Find(id.Split('!')[0])).ValidationMessage = null;
				return Result.Success;
			}, false);
		}

		/// <summary>Ticks grid rows, 1-based.</summary>
		public Result Select(string gridId, params int[] rows)
		{
			return Command(() =>
			{
				Grid grid = Top == null ? null : Top.View.Find(gridId) as Grid;
				if (grid == null) return new Result(this, 1, ResultSeverity.Error, "No grid " + gridId + " on this view", null);
				for (int i = 0; i < grid.State.Rows.Count; i++) grid.State.Rows[i].Selected = rows.Contains(i + 1);
				return Result.Success;
			}, false);
		}

		/// <summary>Presses the button or menu item of the current view that runs the rule; "control!rule" presses that control's.</summary>
		public Result Rule(string name, params object[] args)
		{
			return Command(() =>
			{
				if (Top == null) return new Result(this, 1, ResultSeverity.Error, "No view is open", null);
				string controlId = name.Contains("!") ? name.Substring(0, name.IndexOf('!')) : null;
				name = name.Substring(name.IndexOf('!') + 1);
				Func<ViewEntry, ControlBase> offering = e => e.View.All.FirstOrDefault(c => c.Visible && c.Enabled && (controlId == null || c.ID == controlId) && c.Offers(name));
				ViewEntry owner = Shown().FirstOrDefault(e => offering(e) != null);
				if (owner == null) return new Result(this, 1, ResultSeverity.Error, "This view offers no rule " + name, null);
				ControlBase offered = offering(owner);
				Grid grid = offered as Grid;
				string deleteRule;
				if (grid != null && grid.ControlAttributes.TryGetValue("DeleteRule", out deleteRule) && deleteRule == name) grid.DeleteSelected();
				if (grid != null && grid.ControlAttributes.TryGetValue("AfterDeleteRule", out deleteRule) && deleteRule == name) DeleteBoundRows(owner.Applet, grid);
				if (grid != null && grid.ControlAttributes.TryGetValue("RearrangeRule", out deleteRule) && deleteRule == name) WriteBoundRows(owner.Applet, grid);
				PressedControlId = offered.ID;
				if (offered is TabPage && offered.Parent is TabPane)
				{
					// A tab's rule gets the tab's ID as its keys, pressed on its pane.
					PressedControlId = offered.Parent.ID;
					if (args == null || args.Length == 0) args = new object[] { new object[] { offered.ID } };
				}
				foreach (ViewEntry entry in stack) entry.Applet.RunRetrieveState();
				foreach (ViewEntry entry in Shown()) BindIn(entry);
				return RunRule(owner.Applet, name, args ?? new object[] { null });
			}, true);
		}

		/// <summary>Answers the open message box: its delegate gets the pressed button's text.</summary>
		public Result Answer(string button)
		{
			return Command(() =>
			{
				CmdShowMessageBox.MessageBoxButton pressed;
				if (box == null) return new Result(this, 1, ResultSeverity.Error, "No message box is open", null);
				if (!Enum.TryParse(button, true, out pressed) || (box.Buttons & pressed) == 0) return new Result(this, 1, ResultSeverity.Error, "The message box has no button " + button, null);
				MessageBox answered = box;
				box = null;
				if (answered.Callback == null) return Result.Success;
				Result result = answered.Callback(pressed.ToString()) ?? Result.Success;
				Settle(answered.Applet);
				return result;
			}, true);
		}

		/// <summary>The batch manager runs the tasks that are due; each outcome is shown.</summary>
		public Result Batch()
		{
			return Command(() =>
			{
				IList<ISchedule> run = BatchManagerProxy.RunDueSchedules(User);
				if (run.Count == 0) AddMessage("batch: no task is due");
				foreach (ISchedule schedule in run) AddMessage("batch: task " + schedule.Task.TaskKey + " " + schedule.Task.TaskName + ": " + schedule.Outcome);
				return Result.Success;
			}, true);
		}

		/// <summary>The top view and the views whose containers show it, the innermost first.</summary>
		IEnumerable<ViewEntry> Shown()
		{
			for (ViewEntry entry = Top; entry != null; entry = entry.Container == null ? null : stack.LastOrDefault(e => e.View.Controls.Contains(entry.Container)))
				yield return entry;
		}

		/// <summary>Runs a user's command; after a rule, component values go into the bound controls.</summary>
		Result Command(Func<Result> action, bool bindOut)
		{
			messages.Clear();
			Result result;
			try { result = action(); }
			catch (Exception ex) { result = new Result(this, 1, ResultSeverity.SystemError, ex.GetType().Name + ": " + ex.Message, ex); }
			foreach (ViewEntry entry in stack.ToList()) Settle(entry.Applet);
			if (bindOut) foreach (ViewEntry entry in stack) BindOut(entry);
			foreach (VisualApplet applet in stack.Select(e => e.Applet).Distinct()) applet.RunSaveState();
			LastResult = result ?? Result.Success;
			return LastResult;
		}
		#endregion

		#region Applets
		internal IEnumerable<VisualApplet> ChildrenOf(VisualApplet applet)
		{
			return stack.Select(e => e.Applet).Where(a => a.Parent == applet).Distinct();
		}

		/// <summary>Opens an applet above the others; a child applet gets its caller and the caller's delegate.</summary>
		internal Result OpenApplet(string moniker, EventDelegate callback, object[] args, VisualApplet parent = null)
		{
			VisualApplet applet;
			Result result = CreateApplet(moniker, callback, parent, out applet);
			if (applet == null) return result;
			Type type = applet.GetType();
			MethodInfo initView = FindMethod(type, "InitView", args);
			if (initView == null) return new Result(this, 1, ResultSeverity.Error, type.Name + " has no InitView for these arguments", null);
			result += Call(applet, initView, args);
			Settle(applet);
			return result;
		}

		/// <summary>Creates an applet by moniker for the caller and gives it its defaults; its view comes with its InitView.</summary>
		internal Result CreateApplet(string moniker, EventDelegate callback, VisualApplet parent, out VisualApplet applet)
		{
			Type type = HostSettings.FindType(moniker);
			applet = null;
			if (type == null || !typeof(VisualApplet).IsAssignableFrom(type))
				return new Result(this, 1, ResultSeverity.Error, "No applet " + moniker, null);
			applet = (VisualApplet)Activator.CreateInstance(type);
			applet.Host = this;
			applet.CompList = new ComponentList(User);
			applet.Delegate = callback;
			applet.Parent = parent;
			applet.OpenedFrom = PressedControlId;
			return applet.RunSetDefaultValues();
		}

		/// <summary>The public method of that name whose parameters fit the arguments best.</summary>
		static MethodInfo FindMethod(Type type, string name, object[] args)
		{
			MethodInfo best = null;
			int bestScore = -1;
			foreach (MethodInfo method in type.GetMethods(BindingFlags.Public | BindingFlags.Instance).Where(m => m.Name == name))
			{
				ParameterInfo[] parameters = method.GetParameters();
				if (parameters.Length != args.Length) continue;
				int score = 0;
				for (int i = 0; i < args.Length && score >= 0; i++)
				{
					Type p = parameters[i].ParameterType;
					if (args[i] == null) score += p.IsValueType && Nullable.GetUnderlyingType(p) == null ? -1000 : 1;
					else if (p == args[i].GetType()) score += 3;
					else if (p.IsInstanceOfType(args[i])) score += p == typeof(object) ? 1 : 2;
					else score = -1000;
				}
				if (score > bestScore) { best = method; bestScore = score; }
			}
			return best;
		}

		Result Call(object target, MethodInfo method, object[] args)
		{
			try
			{
				object returned = method.Invoke(target, args);
				return returned as Result ?? Result.Success;
			}
			catch (TargetInvocationException ex)
			{
				return new Result(this, 1, ResultSeverity.SystemError, ex.InnerException.GetType().Name + ": " + ex.InnerException.Message, ex.InnerException);
			}
		}

		/// <summary>Runs a rule: the applet's public method of that name, the arguments converted to its parameters.</summary>
		internal Result RunRule(VisualApplet applet, string name, object[] args)
		{
			MethodInfo method = FindMethod(applet.GetType(), name, args);
			if (method == null)
			{
				method = applet.GetType().GetMethods(BindingFlags.Public | BindingFlags.Instance)
					.FirstOrDefault(m => m.Name == name && m.GetParameters().Length == args.Length);
				MethodInfo withParams = applet.GetType().GetMethods(BindingFlags.Public | BindingFlags.Instance)
					.FirstOrDefault(m => m.Name == name && m.GetParameters().Length == 1 && m.GetParameters()[0].ParameterType == typeof(object[]));
				if (method == null && withParams != null) return Settled(applet, Call(applet, withParams, new object[] { args }));
				if (method == null) return new Result(this, 1, ResultSeverity.Error, applet.GetType().Name + " has no rule " + name, null);
				ParameterInfo[] parameters = method.GetParameters();
				args = args.Select((a, i) => NullDefault.ConvertTo(a, parameters[i].ParameterType)).ToArray();
			}
			return Settled(applet, Call(applet, method, args));
		}

		Result Settled(VisualApplet applet, Result result)
		{
			Settle(applet);
			return result;
		}

		/// <summary>Shows the view the applet asked for, then runs its InitialLoad.</summary>
		internal void Settle(VisualApplet applet)
		{
			while (applet.PendingView != null)
			{
				ViewRequest request = applet.PendingView;
				applet.PendingView = null;
				ViewEntry entry = stack.FirstOrDefault(e => e.Applet == applet);
				if (entry == null || request.Modal)
				{
					entry = new ViewEntry { Applet = applet, Main = entry == null, Modal = request.Modal, Title = request.Title, Container = request.Container };
					stack.Add(entry);
				}
				else stack.RemoveAll(e => e.Applet == applet && !e.Main);
				entry.View = View.Load(request.Url);
				BindOut(entry);
				Result result = applet.RunInitialLoad();
				if (result != null && result.HasFailed) AddMessage("error: " + result.Description);
			}
		}

		IEnumerable<ViewEntry> EntriesOf(VisualApplet applet)
		{
			return stack.Where(e => e.Applet == applet).Reverse();
		}

		/// <summary>The root (page or user control) of the applet's top view; null before it has one.</summary>
		internal System.Web.UI.Control TopRoot(VisualApplet applet)
		{
			ViewEntry entry = EntriesOf(applet).FirstOrDefault();
			return entry == null ? null : entry.View.Root;
		}

		/// <summary>Loads a user control's view into a container of the applet's view and binds it.</summary>
		internal Result SwapView(VisualApplet applet, string containerId, string url)
		{
			ViewEntry entry = EntriesOf(applet).FirstOrDefault(e => e.View.Find(containerId) is UserControlContainer);
			if (entry == null) return new Result(this, 1, ResultSeverity.Error, "No user control container " + containerId, null);
			entry.View.Swap(containerId, View.Load(url));
			BindOut(entry);
			return Result.Success;
		}

		/// <summary>The applet's main view.</summary>
		internal View MainView(VisualApplet applet)
		{
			ViewEntry entry = stack.FirstOrDefault(e => e.Applet == applet && e.Main);
			return entry == null ? null : entry.View;
		}

		internal Result CloseTop(VisualApplet applet)
		{
			PopTop(applet);
			return Result.Success;
		}

		/// <summary>Closes the applet's top view: a modal view alone, the main view with the applet.</summary>
		ViewEntry PopTop(VisualApplet applet)
		{
			ViewEntry entry = EntriesOf(applet).FirstOrDefault();
			if (entry == null) return null;
			if (entry.Main) CloseApplet(applet);
			else stack.Remove(entry);
			return entry;
		}

		internal void CloseApplet(VisualApplet applet)
		{
			foreach (VisualApplet child in ChildrenOf(applet).ToList()) CloseApplet(child);
			stack.RemoveAll(e => e.Applet == applet);
			applet.RunCleanUp();
		}

		internal Result CloseModal(VisualApplet applet, string rule, object[] values)
		{
			ViewEntry entry = PopTop(applet);
			if (entry == null) return Result.Success;
			if (rule != null)
			{
				if (Top == null) return Result.Success;
				return RunRule(Top.Applet, rule, values);
			}
			if (entry.Main && applet.Delegate != null)
			{
				PressedControlId = applet.OpenedFrom;
				Result result = applet.Delegate(values) ?? Result.Success;
				if (applet.Parent != null) Settle(applet.Parent);
				return result;
			}
			return Result.Success;
		}
		#endregion

		#region Message boxes
		class MessageBox
		{
			public VisualApplet Applet;
			public EventDelegate Callback;
			public CmdShowMessageBox.MessageBoxButton Buttons;
		}

		MessageBox box;

		/// <summary>Shows a message box with buttons; it stays open until the user answers it.</summary>
		internal void OpenMessageBox(VisualApplet applet, string message, EventDelegate callback, CmdShowMessageBox.MessageBoxButton buttons)
		{
			box = new MessageBox { Applet = applet, Callback = callback, Buttons = buttons };
			AddMessage("message box: " + message + " [" + buttons.ToString().Replace(", ", "/") + "]");
		}
		#endregion

		#region Controls
		internal System.Web.UI.Control FindControl(VisualApplet applet, string id)
		{
			if (id == null) return null;
			return EntriesOf(applet).Select(e => e.View == null ? null : e.View.Find(id)).FirstOrDefault(c => c != null);
		}

		/// <summary>The ID of the applet's first control whose ID contains the name; a "grid!column" name stays as it is.</summary>
		internal string ControlIdContaining(VisualApplet applet, string name)
		{
			if (name == null || name.Contains("!")) return name;
			return EntriesOf(applet).SelectMany(e => e.View.All).Select(c => c.ID).FirstOrDefault(id => id.Contains(name));
		}

		/// <summary>A control's value; "grid!column" is that column's cell in the grid's row being added.</summary>
		internal object GetControlValue(VisualApplet applet, string id)
		{
			if (id == null) return null;
			string[] parts = id.Split('!');
			ControlBase control = FindControl(applet, parts[0]) as ControlBase;
			if (control == null) return null;
			if (parts.Length == 1) return control.Value;
			GridState.GridCell cell = ((Grid)control).Cell(parts[1], null, false);
			return cell == null ? null : cell.Value;
		}

		/// <summary>Types text into a control of a view; "grid!column" or "grid!column#row" types into a grid cell.</summary>
		static bool SetText(View view, string id, string text)
		{
			string[] parts = id.Split('!');
			ControlBase control = view.Find(parts[0]) as ControlBase;
			if (control == null) return false;
			if (parts.Length == 1) control.SetText(text);
			else
			{
				string[] cell = parts[1].Split('#');
				((Grid)control).SetCell(cell[0], cell.Length > 1 ? (int?)int.Parse(cell[1]) : null, text);
			}
			return true;
		}

		/// <summary>The controls of the applet's views.</summary>
		internal IEnumerable<ControlBase> ControlsOf(VisualApplet applet)
		{
			return EntriesOf(applet).SelectMany(e => e.View.All);
		}

		internal void SetControlAttribute(VisualApplet applet, string id, string attribute, string value)
		{
			ControlBase control = FindControl(applet, id) as ControlBase;
			if (control == null) return;
			PropertyInfo property = control.GetType().GetProperty(attribute, BindingFlags.Public | BindingFlags.Instance | BindingFlags.IgnoreCase);
			if (property != null && property.CanWrite) property.SetValue(control, NullDefault.ConvertTo(value, property.PropertyType), null);
			else control.ControlAttributes[attribute] = value;
		}

		internal void SetValidationMessage(VisualApplet applet, string id, string message)
		{
			ControlBase control = FindControl(applet, id == null ? null : id.Split('!')[0]) as ControlBase;
			if (control != null && !id.Contains("!")) control.ValidationMessage = message;
			AddMessage("validation " + id + ": " + message);
		}

		internal IDictionary ControlValues(VisualApplet applet)
		{
			Hashtable values = new Hashtable();
			foreach (ViewEntry entry in EntriesOf(applet).Reverse())
				foreach (ControlBase control in entry.View.All)
					values[control.ID] = control.Value;
			return values;
		}

		/// <summary>Sets a control's value from the applet; a bound control passes it on to its component.</summary>
		internal void SetControlValue(VisualApplet applet, string id, string value)
		{
			ViewEntry entry = EntriesOf(applet).FirstOrDefault(e => e.View.Find(id == null ? null : id.Split('!')[0]) != null);
			if (entry == null || !SetText(entry.View, id, value)) return;
			ControlBase control = entry.View.Find(id) as ControlBase;
			if (control != null && control.Bind != null) WriteBound(applet, control);
		}

		internal bool ValidateControls(VisualApplet applet)
		{
			ViewEntry entry = EntriesOf(applet).FirstOrDefault();
			if (entry == null) return true;
			bool valid = true;
			foreach (ControlBase control in entry.View.All.Where(c => c.Required && c.Visible && c.Enabled && c.IsEmpty))
			{
				control.ValidationMessage = (control.Caption ?? control.ID) + " is a required field";
				AddMessage("validation " + control.ID + ": " + control.ValidationMessage);
				valid = false;
			}
			return valid;
		}
		#endregion

		#region Binding
		/// <summary>Reads a path from a component or data row: "id.path" in CompList, or a path on a row.</summary>
		public static object ReadPath(object target, string path)
		{
			if (target == null || path == null) return null;
			System.Data.DataRow row = target as System.Data.DataRow;
			if (row != null) return row.Table.Columns.Contains(path) ? row[path] : null;
			foreach (string name in path.Split('.'))
			{
				if (target == null) return null;
				PropertyInfo property = BusinessComponent.FindProperty(target.GetType(), name);
				if (property == null) return null;
				target = property.GetValue(target, null);
			}
			return target;
		}

		static void SplitBind(string bind, out string id, out string path)
		{
			int dot = bind.IndexOf('.');
			id = dot < 0 ? bind : bind.Substring(0, dot);
			path = dot < 0 ? null : bind.Substring(dot + 1);
		}

		/// <summary>Component values go into the view's bound controls.</summary>
		void BindOut(ViewEntry entry)
		{
			if (entry.View == null) return;
			foreach (ControlBase control in entry.View.All.Where(c => c.Bind != null && !(c is GridColumn)))
			{
				string id, path;
				SplitBind(control.Bind, out id, out path);
				object component = entry.Applet.CompList.GetByID(id);
				if (component == null) continue;
				object value = path == null ? component : ReadPath(component, path);
				Grid grid = control as Grid;
				if (grid != null)
				{
					if (value is IEnumerable && (grid.State.Refreshed || !grid.State.HasEdits)) grid.SetRows((IEnumerable)value, ReadPath);
				}
				else control.SetText(ControlBase.Format(value));
			}
		}

		/// <summary>A grid's delete: the ticked rows leave the grid and their items the bound collection.</summary>
		void DeleteBoundRows(VisualApplet applet, Grid grid)
		{
			grid.DeleteSelected();
			string id, path;
			SplitBind(grid.Bind ?? "", out id, out path);
			ComponentCollection items = ReadPath(applet.CompList.GetByID(id), path) as ComponentCollection;
			if (items == null) return;
			foreach (object item in items.Cast<object>().Where(i => grid.State.DeletedKeys.Contains(ControlBase.Format(ReadPath(i, grid.KeyField)))).ToList()) items.Remove(item);
		}

		/// <summary>A grid's rearrange popup: the changed cells (the new order) go into the bound collection's items.</summary>
		void WriteBoundRows(VisualApplet applet, Grid grid)
		{
			string id, path;
			SplitBind(grid.Bind ?? "", out id, out path);
			IEnumerable items = ReadPath(applet.CompList.GetByID(id), path) as IEnumerable;
			if (items == null) return;
			foreach (GridState.GridRow row in grid.State.UpdatedRows)
			{
				object item = items.Cast<object>().FirstOrDefault(i => Equals(ReadPath(i, grid.KeyField), row.Key));
				foreach (GridState.GridCell cell in row.Cells.Where(c => item != null && c.Column.Bind != null))
				{
					PropertyInfo property = BusinessComponent.FindProperty(item.GetType(), cell.Column.Bind);
					if (property != null && property.CanWrite) property.SetValue(item, NullDefault.ConvertTo(cell.Value, property.PropertyType), null);
				}
			}
			grid.State.AcceptEdits();
		}

		/// <summary>A grid's added or changed rows go into the items of its bound collection, which are stored.</summary>
		internal Result StoreGridRows(VisualApplet applet, Grid grid, bool added)
		{
			string id, path;
			SplitBind(grid.Bind ?? "", out id, out path);
			object bound = applet.CompList.GetByID(id);
			ComponentCollection items = (path == null ? bound : ReadPath(bound, path)) as ComponentCollection;
			if (items == null) return new Result(this, 1, ResultSeverity.Error, "The grid " + grid.ID + " is bound to no collection", null);
			Result result = Result.Success;
			foreach (GridState.GridRow row in added ? grid.State.AddedRows : grid.State.UpdatedRows)
			{
				object item = added ? items.NewChild() : items.Cast<object>().FirstOrDefault(i => Equals(ReadPath(i, grid.KeyField), row.Key));
				if (item == null) continue;
				foreach (GridState.GridCell cell in row.Cells.Where(c => c.Column.Bind != null && c.Column.Bind != grid.KeyField))
				{
					PropertyInfo property = BusinessComponent.FindProperty(item.GetType(), cell.Column.Bind);
					if (property != null && property.CanWrite) property.SetValue(item, NullDefault.ConvertTo(cell.Value, property.PropertyType), null);
				}
				Result stored = added ? ((IComponent)item).Add() : ((IComponent)item).Update();
				if (added && stored.HasFailed) items.Remove(item);
				result += stored;
			}
			if (result.IsSuccess) grid.State.AcceptEdits();
			return result;
		}

		/// <summary>Control values go into the bound components before a rule.</summary>
		void BindIn(ViewEntry entry)
		{
			foreach (ControlBase control in entry.View.All.Where(c => c.Bind != null && !(c is Grid) && !(c is GridColumn)))
				WriteBound(entry.Applet, control);
		}

		void WriteBound(VisualApplet applet, ControlBase control)
		{
			string id, path;
			SplitBind(control.Bind, out id, out path);
			if (path == null) return;
			int last = path.LastIndexOf('.');
			object target = last < 0 ? applet.CompList.GetByID(id) : ReadPath(applet.CompList.GetByID(id), path.Substring(0, last));
			PropertyInfo property = target == null ? null : BusinessComponent.FindProperty(target.GetType(), path.Substring(last + 1));
			if (property == null || !property.CanWrite || property.GetSetMethod() == null) return;
			try
			{
				property.SetValue(target, NullDefault.ConvertTo(control.IsEmpty ? "" : control.Text, property.PropertyType), null);
			}
			catch (FormatException)
			{
				control.ValidationMessage = (control.Caption ?? control.ID) + " is not a valid value";
				AddMessage("validation " + control.ID + ": " + control.ValidationMessage);
			}
		}
		#endregion

		#region What the user sees
		/// <summary>The result, messages, top applet and its view, as the example prints them.</summary>
		public string Describe()
		{
			StringBuilder text = new StringBuilder();
			text.AppendLine("result: " + (LastResult ?? Result.Success));
			Exception ex = LastResult == null ? null : LastResult.Exception;
			if (ex != null && ex.TargetSite != null) text.AppendLine("  raised in " + ex.TargetSite.DeclaringType + "." + ex.TargetSite.Name);
			foreach (string message in messages) text.AppendLine(message);
			if (Top == null) text.AppendLine("applet: (none)");
			else
			{
				text.AppendLine("applet: " + Top.Applet.GetType().FullName);
				text.AppendLine("view: " + Top.View.Url + (Top.Modal ? " (modal)" : "") + " page: " + Top.View.PageClass
					+ " title: " + (Top.View.HeaderTitle ?? Top.Title ?? Top.Applet.TabTitle ?? ""));
			}
			return text.ToString();
		}

		static string Rules(ControlBase control)
		{
			return string.Concat(control.ControlAttributes.Where(a => a.Key.EndsWith("Rule", StringComparison.OrdinalIgnoreCase))
				.Select(a => " [" + a.Key + " " + a.Value + "]")) + (control.Rule != null && !(control is Button) ? " [rule " + control.Rule + "]" : "");
		}

		/// <summary>The current view: its controls with their values, grids with their rows.</summary>
		public string Show()
		{
			StringBuilder text = new StringBuilder();
			if (Top == null) return "(no view)" + Environment.NewLine;
			foreach (ControlBase control in Shown().Reverse().SelectMany(e => e.View.All.Except(e.View.HiddenTabs())).Where(c => c.Visible))
			{
				Grid grid = control as Grid;
				if (grid != null)
				{
					text.AppendLine(grid.ID + ": " + grid.State.Rows.Count + " rows (" + string.Join(" | ", grid.Columns.Select(c => (c.Caption ?? c.ID) + Rules(c))) + ")" + Rules(grid));
					for (int i = 0; i < grid.State.Rows.Count; i++)
					{
						GridState.GridRow row = grid.State.Rows[i];
						text.AppendLine("  " + (row.Selected ? "[x] " : "[ ] ") + (i + 1) + ": " + string.Join(" | ", row.Cells.Select(c => ControlBase.Format(c.Value))));
					}
				}
				else if (control is TabPage && control.Rule != null)
					text.AppendLine("tab " + control.ID + " (" + control.Text + ")" + (control.Enabled ? "" : " (disabled)") + " rule " + control.Rule
						+ (((TabPane)control.Parent).SelectedTab == control.ID ? "  <- shown" : ""));
				else if (control is EditBox || control is DropDownBox || control is CheckBox || control is Label || control is TextTemplate || (control is GroupBox && control.Text != null))
				{
					string shown = control is DropDownBox && ((DropDownBox)control).SelectedIndex >= 0
						? ((DropDownBox)control).Items[((DropDownBox)control).SelectedIndex].Text + " (" + control.Text + ")" : control.Text;
					text.AppendLine(control.ID + (control.Enabled ? "" : " (disabled)") + (control.Required ? " *" : "") + " = " + shown + Rules(control)
						+ (control.ValidationMessage == null ? "" : "   <- " + control.ValidationMessage));
				}
				else if (control is Tree) text.Append(((Tree)control).Describe());
				else if (control is Button && control.Rule != null) text.AppendLine("[" + (control.Text ?? control.ID) + "] rule " + control.Rule);
				if (control is Button)
					foreach (MenuCommand command in ((Button)control).ContextMenu.Where(c => c.IsInitiallyVisible))
						text.AppendLine("[" + (control.Text ?? control.ID) + " > " + command.Text + "] rule " + command.Rule);
			}
			return text.ToString();
		}
		#endregion

		public void Dispose()
		{
			User.GetProvider().Dispose();
		}
	}
}
