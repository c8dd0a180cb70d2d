// Stand-in for the framework's generic search window (Welririx.Search): a search over any component class,
// its columns made from the class's stored properties. It returns the chosen row's field value, or the grid's state.
using System;
using System.Linq;
using Welririx.Core;
using Welririx.Core.Business;
using Welririx.Hosting;
using Welririx.UI.Web.Controls;

namespace Welririx.Search
{
	/// <summary>The code-behind of the generic search view.</summary>
	public class GenericSearchControl : System.Web.UI.UserControl { }

	public class GenericSearchApplet : SearchApplet
	{
		string moniker;
		string field;
		bool returnState;

		protected override string Family
		{
			get { string ns = HostSettings.FindType(moniker).Namespace; return ns.Substring("Welririx.".Length); }
		}

		/// <summary>Searches the class of the moniker; OnSelect returns the field of the chosen row, or the grid's state.</summary>
		public Result InitView(string moniker, string field, bool returnState)
		{
			this.moniker = moniker;
			this.field = field;
			this.returnState = returnState;
			return InitView(true, true, "/GenericSearch.ascx");
		}

		protected override Result InitialLoad()
		{
			Type type = HostSettings.FindType(moniker);
			ComponentMap map = ComponentMap.For(type);
			Grid grid = FindControl<Grid>("gdResults");
			if (grid.Columns.Count == 0)
			{
				grid.KeyField = type.Name + "." + map.KeyProperty.Name;
				foreach (var column in map.Columns)
					grid.Columns.Add(new GridColumn { ID = "gc" + column.Key.Name, Caption = column.Key.Name, Bind = type.Name + "." + column.Key.Name });
				FindControl<EditBox>("ebSearch").Bind = field;
				FindControl<EditBox>("ebSearch").Caption = field;
			}
			return base.InitialLoad();
		}

		public Result OnSelect()
		{
			GridState state = FindControl<Grid>("gdResults").State;
			if (state.SelectedRows.Count == 0) return Result.Success;
			return returnState ? CloseModalView(state) : CloseModalView(state.SelectedRows[0].Cells[field].Value);
		}
	}
}
