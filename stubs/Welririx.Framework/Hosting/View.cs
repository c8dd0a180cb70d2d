// Stand-in for the host application's view loading: reads a view's markup (.aspx/.ascx), creates its code-behind
// class and controls as ASP.NET does, fills the page fields of the same names and runs OnInit and OnLoad.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Reflection.Emit;
using System.Text.RegularExpressions;
using System.Xml;
using Welririx.Core;
using Welririx.UI.Web.Controls;

namespace Welririx.Hosting
{
	public class View
	{
		public string Url { get; private set; }
		public System.Web.UI.Control Root { get; private set; }
		/// <summary>The controls by ID, in the order of the markup.</summary>
		public List<System.Web.UI.Control> Controls { get; private set; }

		public string PageClass { get { return Root.GetType().IsDefined(typeof(GeneratedViewAttribute), false) ? Root.GetType().BaseType.FullName : Root.GetType().FullName; } }
		public string HeaderTitle { get { Page page = Root as Page; return page == null ? null : page.HeaderTitle; } }

		public System.Web.UI.Control Find(string id)
		{
			return Controls.FirstOrDefault(c => c.ID == id);
		}

		public IEnumerable<ControlBase> All { get { return Controls.OfType<ControlBase>(); } }

		readonly Dictionary<string, View> contents = new Dictionary<string, View>();

		/// <summary>Shows a user control's view in a container of this view, in place of the one it held.</summary>
		internal void Swap(string containerId, View content)
		{
			View old;
			if (contents.TryGetValue(containerId, out old)) Controls.RemoveAll(old.Controls.Contains);
			contents[containerId] = content;
			Controls.InsertRange(Controls.IndexOf(Find(containerId)) + 1, content.Controls);
		}

		/// <summary>The controls in the pages of tab panes other than the page shown.</summary>
		internal IEnumerable<System.Web.UI.Control> HiddenTabs()
		{
			return contents.Where(c => Find(c.Key) is TabPage && Find(c.Key).Parent is TabPane && ((TabPane)Find(c.Key).Parent).SelectedTab != c.Key)
				.SelectMany(c => c.Value.Controls);
		}

		static readonly Dictionary<Type, Type> concrete = new Dictionary<Type, Type>();
		static ModuleBuilder module;

		/// <summary>Loads the view at the URL from the first views folder that holds it.</summary>
		public static View Load(string url)
		{
			string relative = url.TrimStart('~').TrimStart('/', '\\');
			string file = HostSettings.ViewsFolders.Select(f => Path.Combine(f, relative)).FirstOrDefault(File.Exists);
			if (file == null) throw new FileNotFoundException("No view at " + url);
			string markup = File.ReadAllText(file);

			Match directive = Regex.Match(markup, @"<%@\s*(Page|Control)\b(.*?)%>", RegexOptions.Singleline | RegexOptions.IgnoreCase);
			Match inherits = Regex.Match(directive.Groups[2].Value, "Inherits\\s*=\\s*\"([^\"]+)\"", RegexOptions.IgnoreCase);
			Dictionary<string, string> prefixes = new Dictionary<string, string> { { "wx", "Welririx.UI.Web.Controls" } };
			foreach (Match register in Regex.Matches(markup, "<%@\\s*Register\\s+TagPrefix=\"(\\w+)\"\\s+Namespace=\"([\\w.]+)\"", RegexOptions.IgnoreCase))
				prefixes[register.Groups[1].Value] = register.Groups[2].Value;

			Type pageType = HostSettings.FindType(inherits.Groups[1].Value);
			if (pageType == null) throw new TypeLoadException("No code-behind class " + inherits.Groups[1].Value + " for " + url);

			View view = new View { Url = url, Controls = new List<System.Web.UI.Control>() };
			view.Root = (System.Web.UI.Control)Activator.CreateInstance(Concrete(pageType));
			Page page = view.Root as Page;
			if (page != null) page.ViewPage = Path.GetFileName(file);

			string body = Regex.Replace(markup, "<%.*?%>", "", RegexOptions.Singleline);
			XmlDocument doc = new XmlDocument();
			// Markup is read as XML once every <% %> block is stripped, so code blocks and
			// expressions give nothing and markup that is not well-formed XML throws, unlike
			// ASP.NET, which compiles both.
			doc.LoadXml("<view " + string.Join(" ", prefixes.Keys.Select(p => "xmlns:" + p + "=\"urn:" + p + "\"")) + ">" + body + "</view>");
			view.AddChildren(view.Root, doc.DocumentElement, prefixes);

			for (Type t = view.Root.GetType(); t != null && t != typeof(System.Web.UI.Control); t = t.BaseType)
			{
				foreach (FieldInfo field in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				{
					System.Web.UI.Control control = view.Find(field.Name);
					if (control != null && field.FieldType.IsInstanceOfType(control)) field.SetValue(view.Root, control);
				}
			}
			// Only the root's OnInit and OnLoad run here; ASP.NET also runs Init and Load on each
			// child control.
			Invoke(view.Root, "OnInit");
			Invoke(view.Root, "OnLoad");
			return view;
		}

		static void Invoke(System.Web.UI.Control root, string method)
		{
			try
			{
				typeof(System.Web.UI.Control).GetMethod(method, BindingFlags.Instance | BindingFlags.NonPublic).Invoke(root, new object[] { EventArgs.Empty });
			}
			catch (TargetInvocationException ex) { throw ex.InnerException; }
		}

		void AddChildren(System.Web.UI.Control parent, XmlElement element, Dictionary<string, string> prefixes)
		{
			foreach (XmlNode node in element.ChildNodes)
			{
				XmlElement child = node as XmlElement;
				if (child == null) continue;
				// Plain HTML elements and elements of an unregistered prefix make no control here,
				// and their framework children go to the nearest framework parent, while ASP.NET
				// keeps such markup as literal controls.
				if (child.Prefix.Length == 0 || !prefixes.ContainsKey(child.Prefix))
				{
					AddChildren(parent, child, prefixes);
					continue;
				}
				if (child.LocalName == "MenuCommand" && parent is Button)
				{
					((Button)parent).ContextMenu.Add(new MenuCommand(child.GetAttribute("Text"), child.GetAttribute("Rule"))
						{ ID = child.GetAttribute("id"), IsInitiallyVisible = child.GetAttribute("IsInitiallyVisible") == "true" });
					continue;
				}
				string typeName = prefixes[child.Prefix] + "." + child.LocalName;
				Type type = HostSettings.FindType(typeName);
				if (type == null) throw new TypeLoadException("No control class " + typeName);
				System.Web.UI.Control control = (System.Web.UI.Control)Activator.CreateInstance(Concrete(type));
				if (child.HasAttribute("id")) control.ID = child.GetAttribute("id");
				if (control.ID != null) Controls.Add(control);
				AddChildren(control, child, prefixes);
				foreach (XmlAttribute attribute in child.Attributes)
				{
					string name = attribute.LocalName;
					if (name.Equals("runat", StringComparison.OrdinalIgnoreCase) || name.Equals("id", StringComparison.OrdinalIgnoreCase)) continue;
					PropertyInfo property = type.GetProperties(BindingFlags.Public | BindingFlags.Instance)
						.Where(p => p.Name.Equals(name, StringComparison.OrdinalIgnoreCase) && p.CanWrite)
						.OrderBy(p => p.DeclaringType == type ? 0 : 1).FirstOrDefault();
					if (property != null)
						property.SetValue(control, NullDefault.ConvertTo(attribute.Value, property.PropertyType), null);
					else if (control is ControlBase)
						((ControlBase)control).ControlAttributes[name] = attribute.Value;
				}
				if (parent is DropDownBox && control is DropDownItem) ((DropDownBox)parent).Items.Add((DropDownItem)control);
				else if (parent is Grid && control is GridColumn) ((Grid)parent).Columns.Add((GridColumn)control);
				else parent.Controls.Add(control);
			}
		}

		/// <summary>An abstract code-behind class gets a derived class, as ASP.NET compiles one from the markup.</summary>
		static Type Concrete(Type type)
		{
			if (!type.IsAbstract) return type;
			lock (concrete)
			{
				Type derived;
				if (!concrete.TryGetValue(type, out derived))
				{
					if (module == null)
						module = AppDomain.CurrentDomain.DefineDynamicAssembly(new AssemblyName("Welririx.Views"), AssemblyBuilderAccess.Run).DefineDynamicModule("Welririx.Views");
					TypeBuilder builder = module.DefineType(type.FullName + "_view", TypeAttributes.Public | TypeAttributes.Class, type);
					builder.SetCustomAttribute(new CustomAttributeBuilder(typeof(GeneratedViewAttribute).GetConstructor(Type.EmptyTypes), new object[0]));
					builder.DefineDefaultConstructor(MethodAttributes.Public);
					derived = builder.CreateType();
					concrete[type] = derived;
				}
				return derived;
			}
		}
	}

	/// <summary>Marks a class made from a view's abstract code-behind class.</summary>
	[AttributeUsage(AttributeTargets.Class)]
	public class GeneratedViewAttribute : Attribute { }
}
