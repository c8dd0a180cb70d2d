// Stand-in for the framework's web controls (Welririx.UI.Web.Controls): the controls the views use, holding their
// values for the stand-in host. They render nothing.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using Welririx.Core;

namespace Welririx.UI.Web.Controls
{
	/// <summary>Base of the framework's controls: a bind path, a rule, a value as text, and free attributes.</summary>
	public abstract class ControlBase : System.Web.UI.Control
	{
		readonly Dictionary<string, string> attributes = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
		bool enabled = true;

		/// <summary>"CompList id.property path" of the value.</summary>
		public string Bind { get; set; }
		/// <summary>The rule the control runs when pressed or changed.</summary>
		public string Rule { get; set; }
		public virtual string Text { get; set; }
		public bool Required { get; set; }
		public string Caption { get; set; }
		public bool Enabled { get { return enabled; } set { enabled = value; } }
		public string ValidationMessage { get; set; }
		public IDictionary<string, string> ControlAttributes { get { return attributes; } }

		/// <summary>The typed value the applet reads.</summary>
		public virtual object Value { get { return Text; } }

		/// <summary>Sets the value from text, as a user types it.</summary>
		public virtual void SetText(string text) { Text = text; }

		public virtual bool IsEmpty { get { return string.IsNullOrEmpty(Text); } }

		/// <summary>True when pressing the control runs the rule: its Rule or one of its *Rule attributes.</summary>
		public virtual bool Offers(string rule)
		{
			return Rule == rule || attributes.Any(a => a.Key.EndsWith("Rule", StringComparison.OrdinalIgnoreCase) && a.Value == rule);
		}

		/// <summary>Formats a value for display: no-value markers are empty, dates ISO, numbers invariant.</summary>
		public static string Format(object value)
		{
			if (NullDefault.IsNull(value)) return "";
			if (value is DateTime) return ((DateTime)value).ToString(((DateTime)value).TimeOfDay == TimeSpan.Zero ? "yyyy-MM-dd" : "yyyy-MM-dd HH:mm:ss", CultureInfo.InvariantCulture);
			if (value is Enum) return Convert.ToInt32(value, CultureInfo.InvariantCulture).ToString(CultureInfo.InvariantCulture);
			if (value is bool) return (bool)value ? "true" : "false";
			IFormattable formattable = value as IFormattable;
			return formattable != null ? formattable.ToString(null, CultureInfo.InvariantCulture) : value.ToString();
		}
	}

	public class EditBox : ControlBase
	{
		/// <summary>Date, Decimal, Double or Int; anything else is text.</summary>
		public string DataType { get; set; }

		public override object Value
		{
			get
			{
				switch ((DataType ?? "").ToLowerInvariant())
				{
					case "date": return IsEmpty ? DateTime.MinValue : DateTime.Parse(Text, CultureInfo.InvariantCulture);
					case "decimal": return IsEmpty ? NullDefault.DecimalDefault : decimal.Parse(Text, CultureInfo.InvariantCulture);
					case "double": return IsEmpty ? NullDefault.DoubleDefault : double.Parse(Text, CultureInfo.InvariantCulture);
					case "int": return IsEmpty ? NullDefault.IntDefault : int.Parse(Text, CultureInfo.InvariantCulture);
					default: return Text ?? "";
				}
			}
		}
	}

	public class Label : ControlBase { }
	public class TextTemplate : ControlBase { }
	public class HTMLComments : ControlBase { }
	public class Button : ControlBase
	{
		readonly List<MenuCommand> contextMenu = new List<MenuCommand>();
		/// <summary>The commands of the button's drop-down menu.</summary>
		public List<MenuCommand> ContextMenu { get { return contextMenu; } }

		/// <summary>The button's rule, or a rule of a command its menu shows.</summary>
		public override bool Offers(string rule)
		{
			return base.Offers(rule) || contextMenu.Any(c => c.IsInitiallyVisible && c.Rule == rule);
		}
	}
	public class NavigationBar : ControlBase { }
	public class GroupBox : ControlBase
	{
		public string GroupBoxTitle { get { return Text; } set { Text = value; } }
	}
	public class GroupArea : ControlBase { }
	public class SearchGridLayout : ControlBase { }

	public class CheckBox : ControlBase
	{
		public bool Checked { get; set; }
		public override string Text { get { return Checked ? "true" : "false"; } set { Checked = (bool)NullDefault.ConvertTo(value, typeof(bool)); } }
		public override object Value { get { return Checked; } }
	}

	public class DropDownItem : ControlBase
	{
		public DropDownItem() { }
		public DropDownItem(string text, string value, object tag) { Text = text; Value = value; }
		public new string Value { get; set; }
	}

	public class DropDownItemCollection : List<DropDownItem> { }

	/// <summary>A list of items of which one is selected; its value is the selected item's value.</summary>
	public class DropDownBox : ControlBase
	{
		readonly DropDownItemCollection items = new DropDownItemCollection();
		public DropDownItemCollection Items { get { return items; } }
		public int SelectedIndex { get; set; }

		public DropDownBox() { SelectedIndex = -1; }

		public void AddItem(DropDownItem item) { items.Add(item); }

		public string SelectedValue
		{
			get { return SelectedIndex >= 0 && SelectedIndex < items.Count ? items[SelectedIndex].Value : null; }
			set { Text = value; }
		}

		public override string Text
		{
			get { return SelectedValue ?? ""; }
			set
			{
				SelectedIndex = items.FindIndex(i => i.Value == value);
				if (SelectedIndex < 0) SelectedIndex = items.FindIndex(i => i.Text == value);
			}
		}

		public override object Value { get { return SelectedValue; } }

		/// <summary>No selection, or a blank item, is empty.</summary>
		public override bool IsEmpty { get { return SelectedIndex < 0 || SelectedIndex >= items.Count || string.IsNullOrEmpty(items[SelectedIndex].Text); } }
	}

	public class RadioButtonArray : DropDownBox { }

	/// <summary>Holds a user control of another part of the application (a budget number, say); the applet swaps its view in.</summary>
	public class UserControlContainer : ControlBase { }

	/// <summary>Tab pages, one shown at a time; a page's rule fills it, as the user picks it.</summary>
	public class TabPane : ControlBase
	{
		/// <summary>The ID of the page shown.</summary>
		public string SelectedTab { get; set; }
	}

	/// <summary>A page of a tab pane: the container its user control is swapped into.</summary>
	public class TabPage : UserControlContainer { }
	public class Splitter : ControlBase { }

	/// <summary>A from-to search range, typed as "from..to"; either end may be empty.</summary>
	public class SearchRange : ControlBase
	{
		/// <summary>Date, Decimal, Double or Int, as for an EditBox.</summary>
		public string DataType { get; set; }
		public object From { get { return End(0); } }
		public object To { get { return End(1); } }
		public override bool IsEmpty { get { return NullDefault.IsNull(From) && NullDefault.IsNull(To); } }

		object End(int index)
		{
			string[] ends = (Text ?? "").Split(new[] { ".." }, StringSplitOptions.None);
			return new EditBox { DataType = DataType, Text = index < ends.Length ? ends[index].Trim() : "" }.Value;
		}
	}

	/// <summary>A column of a grid: its value is the row's property at Bind.</summary>
	public class GridColumn : ControlBase
	{
		public string DisplayName { get { return Caption; } set { Caption = value; } }
		/// <summary>Date, Decimal, Double or Int, as for an EditBox.</summary>
		public string DataType { get; set; }
	}

	/// <summary>A grid: columns, rows of values, and the user's selection and edits (its GridState).</summary>
	public class Grid : ControlBase
	{
		readonly List<GridColumn> columns = new List<GridColumn>();
		public List<GridColumn> Columns { get { return columns; } }
		public bool MultiSelect { get; set; }
		/// <summary>The row property or column bind whose value is the row's key.</summary>
		public string KeyField { get; set; }
		public GridState State { get; private set; }
		/// <summary>The rights needed to add, edit and delete rows.</summary>
		public int AddAccessID { get; set; }
		public int EditAccessID { get; set; }
		public int DeleteAccessID { get; set; }

		/// <summary>The column whose value is the row's key; the rows shown take their keys from it.</summary>
		public string KeyColumn
		{
			get { return KeyField; }
			set
			{
				KeyField = value;
				foreach (GridState.GridRow row in State.Rows.Where(r => r.Cells[value] != null)) row.Key = row.Cells[value].Value;
			}
		}

		/// <summary>Shows the rows of a table.</summary>
		public Result AddData(System.Data.DataTable table)
		{
			return AddData(table.Rows);
		}

		public Grid() { State = new GridState(this); }

		public override object Value { get { return State; } }
		public override bool IsEmpty { get { return State.Rows.Count == 0; } }
		public override string Text { get { return State.Rows.Count.ToString(CultureInfo.InvariantCulture); } set { } }

		/// <summary>Replaces the rows with the values of the given items (components or data rows); rows that stay keep their ticks.</summary>
		public void SetRows(IEnumerable items, Func<object, string, object> read)
		{
			List<object> ticked = State.SelectedKeys.Where(k => k != null).ToList();
			State.Rows.Clear();
			State.ClearEdits();
			State.Refreshed = false;
			foreach (object item in items)
			{
				GridState.GridRow row = new GridState.GridRow(State);
				foreach (GridColumn column in columns)
					row.Cells.Add(new GridState.GridCell(column, read(item, column.Bind ?? (item is System.Data.DataRow ? column.ID : null))));
				row.Key = KeyField == null ? null : read(item, KeyField);
				row.Selected = row.Key != null && ticked.Contains(row.Key);
				State.Rows.Add(row);
			}
		}

		/// <summary>Shows the items (components or data rows) as the grid's rows.</summary>
		public Result AddData(IEnumerable items)
		{
			SetRows(items, Hosting.AppletHost.ReadPath);
			return Result.Success;
		}

		public Result AddData(System.Data.DataTable table, bool append)
		{
			return AddData(table.Rows);
		}

		/// <summary>The value of a column's cell as typed: by the column's DataType; empty gives the type's empty value.</summary>
		static object Parse(GridColumn column, string text)
		{
			EditBox box = new EditBox { DataType = column.DataType, Text = text };
			object value = box.Value;
			return value is int && (int)value == NullDefault.IntDefault ? 0 : value is decimal && (decimal)value == NullDefault.DecimalDefault ? 0m : value;
		}

		/// <summary>A column's cell in the given row (1-based), or in the row being added, made when asked.</summary>
		public GridState.GridCell Cell(string columnId, int? row, bool create)
		{
			GridState.GridRow target;
			if (row.HasValue) target = State.Rows[row.Value - 1];
			else
			{
				target = State.AddedRows.LastOrDefault();
				if (target == null && create)
				{
					target = new GridState.GridRow(State);
					int temporaryKey = -1 - State.Rows.Count(r => r.Key is int && (int)r.Key < 0);
					foreach (GridColumn column in columns)
						target.Cells.Add(new GridState.GridCell(column, column.Bind != null && column.Bind == KeyField ? temporaryKey : Parse(column, "")));
					target.Key = temporaryKey;
					State.Rows.Add(target);
					State.AddedRows.Add(target);
				}
			}
			return target == null ? null : target.Cells[columnId];
		}

		/// <summary>Types into a cell: of the given row (which then counts as updated), else of the row being added.</summary>
		public void SetCell(string columnId, int? row, string text)
		{
			GridState.GridCell cell = Cell(columnId, row, true);
			cell.Value = Parse(cell.Column, text);
			GridState.GridRow edited = row.HasValue ? State.Rows[row.Value - 1] : null;
			if (edited != null && !State.AddedRows.Contains(edited) && !State.UpdatedRows.Contains(edited)) State.UpdatedRows.Add(edited);
		}

		/// <summary>Deletes the selected rows: their keys go to DeletedKeys as the page posts them, as text.</summary>
		public void DeleteSelected()
		{
			foreach (GridState.GridRow row in State.SelectedRows)
			{
				State.DeletedKeys.Add(ControlBase.Format(row.Key));
				State.Rows.Remove(row);
			}
		}
	}

	/// <summary>The value of a grid: its rows, the selected ones, and the rows added, changed and deleted.</summary>
	public class GridState
	{
		readonly Grid grid;
		public List<GridRow> Rows { get; private set; }
		public List<GridRow> AddedRows { get; private set; }
		public List<GridRow> UpdatedRows { get; private set; }
		public ArrayList DeletedKeys { get; private set; }

		public GridState(Grid grid)
		{
			this.grid = grid;
			Rows = new List<GridRow>();
			AddedRows = new List<GridRow>();
			UpdatedRows = new List<GridRow>();
			DeletedKeys = new ArrayList();
		}

		public Grid Grid { get { return grid; } }
		public string ID { get { return grid.ID; } }
		public List<GridColumn> Columns { get { return grid.Columns; } }
		public List<GridRow> SelectedRows { get { return Rows.Where(r => r.Selected).ToList(); } }
		public object[] SelectedKeys { get { return SelectedRows.Select(r => r.Key).ToArray(); } }
		public object SelectedKey { get { return SelectedKeys.FirstOrDefault(); } }

		/// <summary>Takes new lists of edits; a rule going through the edits taken keeps its own.</summary>
		public void ClearEdits()
		{
			AddedRows = new List<GridRow>();
			UpdatedRows = new List<GridRow>();
			DeletedKeys = new ArrayList();
		}

		public bool HasEdits { get { return AddedRows.Count > 0 || UpdatedRows.Count > 0 || DeletedKeys.Count > 0; } }

		/// <summary>Set when the applet took the edits: the host then fills the grid again from its binding.</summary>
		internal bool Refreshed { get; set; }

		/// <summary>Takes the edits as done; the grid shows its bound rows again after the rule.</summary>
		public Result AcceptEdits()
		{
			Refreshed = true;
			return Result.Success;
		}

		/// <summary>Shows the rows of a table in place of the grid's rows; the ticks stay when asked.</summary>
		public Result AddData(System.Data.DataTable table, bool keepSelection)
		{
			grid.AddData(table);
			if (!keepSelection) foreach (GridRow row in Rows) row.Selected = false;
			return Result.Success;
		}

		/// <summary>Empties the grid.</summary>
		public Result ClearData()
		{
			Rows.Clear();
			ClearEdits();
			return Result.Success;
		}

		public Result Refresh(bool keepSelection)
		{
			Refreshed = true;
			return Result.Success;
		}

		public class GridRow
		{
			readonly GridState state;
			public GridRow(GridState state) { this.state = state; Cells = new GridCellCollection(); }
			public object Key { get; set; }
			public bool Selected { get; set; }
			public GridCellCollection Cells { get; private set; }
		}

		public class GridCell
		{
			public GridCell(GridColumn column, object value) { Column = column; Value = value; }
			public GridColumn Column { get; private set; }
			public object Value { get; set; }
		}

		/// <summary>The cells of a row, by position, column bind or column ID.</summary>
		public class GridCellCollection : List<GridCell>
		{
			public GridCell this[string name]
			{
				get { return this.FirstOrDefault(c => c.Column.Bind == name) ?? this.FirstOrDefault(c => c.Column.ID == name); }
			}

			/// <summary>The cell of the data column of that name, as the indexer finds it.</summary>
			public GridCell GetByInternalColumnID(string name) { return this[name]; }
		}
	}
}
