// Stand-in for the framework's tree control (Welririx.UI.Web.Controls.Tree) and its command CmdAddTreeNode: nodes
// under parents, with texts and context menus. Its value is the node the user acts on (expands, selects, right-clicks),
// typed with the host's set command as the node's ID.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using Welririx.UI.Web.Controls;

namespace Welririx.UI.Web.Controls
{
	/// <summary>What the user did on a tree: the node acted on.</summary>
	public class TreeSelectionState
	{
		public object ActionNodeId { get; internal set; }
	}

	/// <summary>A context-menu command: its text and the rule it runs.</summary>
	public class MenuCommand
	{
		public MenuCommand(string text, string rule) { Text = text; Rule = rule; }
		public string Text { get; private set; }
		public string Rule { get; private set; }
		public string ID { get; set; }
		/// <summary>Whether the command shows when the view first loads.</summary>
		public bool IsInitiallyVisible { get; set; }
	}

	public class TreeNodeWeb
	{
		public TreeNodeWeb(string id, string text)
		{
			ID = id;
			Text = text;
			MightHaveChildren = true;
			ContextMenu = new List<MenuCommand>();
		}

		public string ID { get; private set; }
		public string Text { get; private set; }
		public string IconUrl { get; set; }
		public bool MightHaveChildren { get; set; }
		public List<MenuCommand> ContextMenu { get; private set; }
		internal string ParentId;
	}

	public class Tree : ControlBase
	{
		/// <summary>The ID of the top nodes' parent.</summary>
		public const string Root = "Root";
		readonly List<TreeNodeWeb> nodes = new List<TreeNodeWeb>();
		readonly TreeSelectionState state = new TreeSelectionState();

		public override object Value { get { return state; } }
		public override string Text { get { return state.ActionNodeId as string; } set { } }

		/// <summary>Acting on a node, typed as its ID; the tree shows no other nodes.</summary>
		public override void SetText(string text)
		{
			if (Node(text) == null) throw new ArgumentException("The tree shows no node " + text);
			state.ActionNodeId = text;
		}

		TreeNodeWeb Node(string id) { return nodes.FirstOrDefault(n => n.ID == id); }

		/// <summary>Adds a node under its parent; a node already there under the same ID stays as it is.</summary>
		public void AddNode(string parentId, TreeNodeWeb node)
		{
			if (Node(node.ID) != null) return;
			node.ParentId = parentId;
			nodes.Add(node);
		}

		/// <summary>The tree's rules, and the context-menu commands of the node acted on.</summary>
		public override bool Offers(string rule)
		{
			TreeNodeWeb acted = Node(Text);
			return base.Offers(rule) || (acted != null && acted.ContextMenu.Any(c => c.Rule == rule));
		}

		/// <summary>The nodes, each under its parent, with their context menus.</summary>
		public string Describe()
		{
			StringBuilder text = new StringBuilder(ID + " (acting on " + (Text ?? "none") + ")" + Environment.NewLine);
			Describe(text, Root, "  ");
			return text.ToString();
		}

		void Describe(StringBuilder text, string parentId, string indent)
		{
			foreach (TreeNodeWeb node in nodes.Where(n => n.ParentId == parentId))
			{
				text.AppendLine(indent + node.Text + " [" + node.ID + "]" + string.Concat(node.ContextMenu.Select(c => " [" + c.Text + ": rule " + c.Rule + "]")));
				Describe(text, node.ID, indent + "  ");
			}
		}
	}
}

namespace Welririx.UI.Web.Events
{
	/// <summary>Adds a node to a tree of the applet's view.</summary>
	public class CmdAddTreeNode : ClientCommand
	{
		public string TreeId { get; private set; }
		public string ParentId { get; private set; }
		public TreeNodeWeb Node { get; private set; }
		public CmdAddTreeNode(string treeId, string parentId, TreeNodeWeb node) { TreeId = treeId; ParentId = parentId; Node = node; }
		internal override void Apply(Hosting.AppletHost host, VisualApplet applet) { ((Tree)host.FindControl(applet, TreeId)).AddNode(ParentId, Node); }
	}
}
