// Stand-in for the framework's client commands and event delegate (Welririx.UI.Web.Events): commands an applet
// sends to its page; the stand-in host carries them out.
using System;
using Welririx.Core;

namespace Welririx.UI.Web.Events
{
	public delegate Result EventDelegate(params object[] args);

	/// <summary>A command to the page; Apply carries it out on the applet's views.</summary>
	public abstract class ClientCommand
	{
		internal abstract void Apply(Hosting.AppletHost host, VisualApplet applet);
	}

	public class CmdSetPageLevelMsg : ClientCommand
	{
		public string ControlId { get; private set; }
		public string Message { get; private set; }
		public bool IsError { get; private set; }
		public CmdSetPageLevelMsg(string controlId, string message, bool isError) { ControlId = controlId; Message = message; IsError = isError; }
		internal override void Apply(Hosting.AppletHost host, VisualApplet applet) { host.AddMessage((IsError ? "error: " : "message: ") + Message); }
	}

	public class CmdUpdateRecordSuccess : ClientCommand
	{
		internal override void Apply(Hosting.AppletHost host, VisualApplet applet) { host.AddMessage("message: the record was updated"); }
	}

	public class CmdSetControlValue : ClientCommand
	{
		public string ControlId { get; private set; }
		public string Value { get; private set; }
		public CmdSetControlValue(string controlId, string value) { ControlId = controlId; Value = value; }
		internal override void Apply(Hosting.AppletHost host, VisualApplet applet) { host.SetControlValue(applet, ControlId, Value); }
	}
}

namespace Welririx.UI.Web.Events
{
	public class CmdSetControlAttribute : ClientCommand
	{
		public string ControlId { get; private set; }
		public string Attribute { get; private set; }
		public string Value { get; private set; }
		public CmdSetControlAttribute(string controlId, string attribute, string value) { ControlId = controlId; Attribute = attribute; Value = value; }
		internal override void Apply(Hosting.AppletHost host, VisualApplet applet) { host.SetControlAttribute(applet, ControlId, Attribute, Value); }
	}
}

namespace Welririx.UI.Web.Controls
{
	/// <summary>The kinds and buttons of a message box.</summary>
	public class CmdShowMessageBox
	{
		public enum MessageBoxType { OK, Question, Warning }

		[Flags]
		public enum MessageBoxButton { OK = 1, Yes = 2, No = 4 }
	}
}

namespace Welririx.UI.Web.Events
{
	/// <summary>Enables or disables a page of a tab pane.</summary>
	public class CmdShowTab : ClientCommand
	{
		public string TabPaneId { get; private set; }
		public string TabPageId { get; private set; }
		public bool Enabled { get; private set; }
		public CmdShowTab(string tabPaneId, string tabPageId, bool enabled) { TabPaneId = tabPaneId; TabPageId = tabPageId; Enabled = enabled; }
		internal override void Apply(Hosting.AppletHost host, VisualApplet applet) { host.SetControlAttribute(applet, TabPageId, "Enabled", Enabled ? "true" : "false"); }
	}

	/// <summary>Sets the title of a group box.</summary>
	public class CmdSetGroupTitle : ClientCommand
	{
		public string GroupBoxId { get; private set; }
		public string Title { get; private set; }
		public CmdSetGroupTitle(string groupBoxId, string title) { GroupBoxId = groupBoxId; Title = title; }
		internal override void Apply(Hosting.AppletHost host, VisualApplet applet) { host.SetControlAttribute(applet, GroupBoxId, "Text", Title); }
	}
}
