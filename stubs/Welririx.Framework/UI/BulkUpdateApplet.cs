// Stand-in for the framework's bulk update (Welririx.Core.BulkUpdateApplet, BulkUpdateService): a popup on a
// selection of components; the values entered in it go to every selected component. Not the real framework.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Welririx.Core.Business;
using Welririx.UI.Web;
using Welririx.UI.Web.Controls;

namespace Welririx.Core
{
	public abstract class BulkUpdateApplet : ChildVisualApplet
	{
		IList<IComponent> items;

		protected abstract string ViewPage { get; }
		/// <summary>The interface of the selected components.</summary>
		protected abstract Type ComponentType { get; }
		/// <summary>The CompList id of the component the popup's controls bind to.</summary>
		protected abstract string CompListID { get; }
		protected virtual int Height { get { return 400; } }
		protected virtual int Width { get { return 600; } }
		protected virtual string Title { get { return null; } }
		protected virtual bool UseResultWindow { get { return false; } }
		protected virtual string ResultWindowAppletMoniker { get { return null; } }

		/// <summary>Opens the popup on the selection: its keys become the state "_selectedItems".</summary>
		public Result InitView(IEnumerator selection)
		{
			ArrayList keys = new ArrayList();
			while (selection.MoveNext()) keys.Add(selection.Current);
			SaveStateValue("_selectedItems", keys);
			CompList.Add(NewOfComponentType(), CompListID);
			return OpenModalWindow(PagePath + ViewPage, Width, Height, Title);
		}

		IComponent NewOfComponentType()
		{
			return (IComponent)ServerApplication.NewComponent(ComponentType.Namespace + "." + ComponentType.Name.Substring(1), CurrentUser);
		}

		protected virtual Result InitializeForm() { return Result.Success; }

		protected override Result InitialLoad() { return InitializeForm(); }

		/// <summary>The selected components, each loaded by its key.</summary>
		protected IList<IComponent> GetItemsToUpdate()
		{
			if (items == null)
			{
				items = new List<IComponent>();
				foreach (object key in (ArrayList)GetStateValue("_selectedItems"))
				{
					IComponent item = NewOfComponentType();
					ComponentMap map = ComponentMap.For(item.GetType());
					map.KeyProperty.SetValue(item, NullDefault.ConvertTo(key, map.KeyProperty.PropertyType), null);
					item.LoadByKey();
					items.Add(item);
				}
			}
			return items;
		}

		/// <summary>Saves: the filled-in values go to every selected component; then the popup closes with their count,
		/// or the errors are shown.</summary>
		public Result SaveClose()
		{
			IComponent original = (IComponent)CompList.GetByID(CompListID);
			IList<string> binds = Host.MainView(this).All.Where(c => c.Bind != null && c.Bind.StartsWith(CompListID + ".") && !c.IsEmpty && !(c is Grid))
				.Select(c => c.Bind.Substring(CompListID.Length + 1)).ToList();
			IList<IComponent> list = GetItemsToUpdate();
			IList<BulkUpdateError> errors = new List<BulkUpdateError>();
			int updated = 0;
			Result result = BeforeUpdate(original, list, binds);
			if (result.IsSuccess) result += Update(original, list, binds, errors, ref updated);
			result += AfterUpdate(updated, errors);
			if (errors.Count > 0) return result + ShowErrors(errors);
			return result + CloseModalView(updated);
		}

		protected virtual Result BeforeUpdate(IComponent original, IList<IComponent> list, IList<string> applicableBinds) { return Result.Success; }

		public virtual Result Update(IComponent original, IList<IComponent> list, IList<string> applicableBinds, IList<BulkUpdateError> errors, ref int itemsUpdated)
		{
			BulkUpdateService.CopyChanges(original, list, applicableBinds);
			foreach (IComponent item in list)
			{
				Result result = item.Update();
				if (result.HasFailed) errors.Add(new BulkUpdateError(result, item));
				else itemsUpdated++;
			}
			return Result.Success;
		}

		protected virtual Result AfterUpdate(int numCompsUpdated, IList<BulkUpdateError> errors) { return Result.Success; }

		protected virtual Result ShowErrors(IList<BulkUpdateError> errors) { return Result.Success; }
	}

	public static class BulkUpdateService
	{
		/// <summary>Copies the values at the binds (property paths) of the original to each component.</summary>
		public static void CopyChanges(IComponent original, IList<IComponent> list, IList<string> applicableBinds)
		{
			foreach (IComponent item in list)
				foreach (string bind in applicableBinds)
					item.SetProperty(bind, original.GetProperty(bind));
		}
	}
}
