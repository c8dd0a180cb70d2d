// Stand-in for the framework's search applet (Welririx.Search): a view of search fields and a result grid. The
// search runs over the component class that the grid's columns name (in the applet's own family), with the
// fixed criteria, the filled-in bound fields and what AddWhereCriteria adds.
using System;
using System.Collections;
using System.Data;
using System.Linq;
using Welririx.Core;
using Welririx.Core.Data;
using Welririx.Hosting;
using Welririx.UI.Web;
using Welririx.UI.Web.Controls;

namespace Welririx.Search
{
	public abstract class SearchApplet : VisualApplet
	{
		DBOperativeCollection fixedCriteria;
		bool initialSearch;
		bool searched;

		public virtual Result InitView(object key) { return InitView(); }

		protected Result InitView(bool modal, string url) { return InitView(modal, false, url); }

		/// <summary>Shows the search view; with initialSearch the search runs when it first loads.</summary>
		protected Result InitView(bool modal, bool initialSearch, string url)
		{
			this.initialSearch = initialSearch;
			return modal ? OpenModalWindow(url, 800, 600, null) : SetViewPage(url);
		}

		/// <summary>As above, the search always restricted by the criteria.</summary>
		protected Result InitView(bool modal, bool initialSearch, string url, DBOperativeCollection criteria)
		{
			fixedCriteria = criteria;
			return InitView(modal, initialSearch, url);
		}

		/// <summary>As above; the table names the caller's result set.</summary>
		protected Result InitView(bool modal, bool initialSearch, string url, DataTable table)
		{
			return InitView(modal, initialSearch, url);
		}

		protected override Result InitialLoad()
		{
			return initialSearch && !searched ? PerformSearch() : Result.Success;
		}

		/// <summary>The Search button.</summary>
		public Result Search() { return PerformSearch(); }

		/// <summary>The Clear button: empties the search fields and the results.</summary>
		public virtual Result ClearForm()
		{
			View view = Host.MainView(this);
			foreach (ControlBase control in view.All.Where(c => c.Bind != null && !(c is Grid) && !(c is GridColumn)))
				Host.SetControlValue(this, control.ID, "");
			Grid grid = ResultGrid(view);
			if (grid != null) grid.SetRows(new object[0], AppletHost.ReadPath);
			return Result.Success;
		}

		static Grid ResultGrid(View view)
		{
			return view.All.OfType<Grid>().FirstOrDefault(g => g.Columns.Any(c => c.Bind != null));
		}

		/// <summary>A result's link: opens the info viewer of the searched class (its moniker + "InfoViewerApplet") on the row's key.</summary>
		public Result OpenInfoViewer(object key)
		{
			Grid grid = ResultGrid(Host.MainView(this));
			Type root = QueryContext.ResolveClass(Family, grid.Columns.First(c => c.Bind != null).Bind.Split('.')[0]);
			return CallChildApplet(root.FullName + "InfoViewerApplet", null, key);
		}

		/// <summary>The family of the searched classes: the applet's own namespace.</summary>
		protected virtual string Family { get { return GetType().Namespace.Substring("Welririx.".Length); } }

		/// <summary>Runs the search into the result grid.</summary>
		public Result PerformSearch()
		{
			try
			{
				View view = Host.MainView(this);
				Grid grid = ResultGrid(view);
				string[] columns = grid.Columns.Where(c => c.Bind != null).Select(c => c.Bind)
					.Concat(grid.KeyField == null ? new string[0] : new[] { grid.KeyField }).Distinct().ToArray();
				Type root = QueryContext.ResolveClass(Family, columns[0].Split('.')[0]);
				SqlBuilder builder = new SqlBuilder();
				if (fixedCriteria != null) builder.AddWhere(fixedCriteria);
				ArrayList components = new ArrayList();
				Result result = AddWhereCriteria(builder, ref components);
				if (result.HasFailed) return result;
				DataTable table = QueryContext.Select(CurrentUser.GetProvider(), root, Family, columns, builder.Wheres);
				grid.SetRows(table.Rows, AppletHost.ReadPath);
				searched = true;
				return result;
			}
			catch (Exception ex)
			{
				return new Result(this, 1, ResultSeverity.SystemError, null, ex);
			}
		}

		protected virtual Result AddWhereCriteria(SqlBuilder builder, ref ArrayList componentCollection)
		{
			return AddWhereCriteria(builder, ref componentCollection, null);
		}

		/// <summary>Adds a criterion for each filled-in bound search field that the filter lets through:
		/// text with a "%" matches by LIKE, other values exactly.</summary>
		protected Result AddWhereCriteria(SqlBuilder builder, ref ArrayList componentCollection, Predicate<string> filter)
		{
			foreach (ControlBase control in Host.MainView(this).All)
			{
				if (control.Bind == null || control is Grid || control is GridColumn || control is Label || control is TextTemplate) continue;
				if (control.IsEmpty || !control.Enabled || (filter != null && !filter(control.ID))) continue;
				Type type = QueryContext.PropertyType(Family, control.Bind);
				SearchRange range = control as SearchRange;
				if (range != null)
				{
					if (!NullDefault.IsNull(range.From)) builder.AddWhere(new IDOperativeByCommonID(Family, control.Bind, ComparisonOperator.GreaterThanOrEqual, range.From));
					if (!NullDefault.IsNull(range.To)) builder.AddWhere(new IDOperativeByCommonID(Family, control.Bind, ComparisonOperator.LessThanOrEqual, range.To));
					continue;
				}
				object value = NullDefault.ConvertTo(control.Text, type);
				bool like = value is string && ((string)value).Contains("%");
				builder.AddWhere(new IDOperativeByCommonID(Family, control.Bind, like ? ComparisonOperator.Like : ComparisonOperator.Equal, value));
			}
			return Result.Success;
		}
	}
}
