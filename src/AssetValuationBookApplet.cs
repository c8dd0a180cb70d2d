/*
 * Drives the create-a-valuation-book view. A book component is kept in CompList under one fixed
 * id, shown on the create page, and saved by OnSave only if no record with its key exists yet. The
 * book comes from one of three places: SetDefaultValues, CreateNewBookRule (which clears CompList
 * first), or the seeded InitView, which stores a book the caller made. OnSave commits and switches
 * to the saved page on success. It rolls back on a duplicate key, a failed load, a failed add or
 * an exception. OpenInfoViewer passes the current book's Code to the viewer applet.
 */
using System;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using Welririx.UI.Web.Controls;
using Welririx.UI.Web;
using Welririx.UI.Web.Events;
using Welririx.Core.Business;
using Welririx.Core;

namespace Welririx.AssetManagement.AssetValuation
{
	#region AssetValuationBookApplet
	/// <summary>
	/// VisualApplet AssetValuationBookApplet
	/// </summary>
	public class AssetValuationBookApplet : Welririx.UI.Web.VisualApplet
	{
		#region State Keys
		/// <summary>
		/// This is the CompList id for the book, and every method here that reads or stores the
		/// book uses it, so they must all keep the same key.
		/// </summary>
		private const string m_AssetValuationBook = "AssetValuationBook";
		#endregion

		private AssetValuationBookAppletInfo Info = new AssetValuationBookAppletInfo();

		/// <summary>
		/// For example, this resolves to PagePath followed by "/Book/AssetValuationBook.aspx".
		/// </summary>
		protected override string PageUrl
		{
			get{return PagePath + Info.Page_CreateAssetValuationBook;}
		}

		#region InitView
		public override Result InitView()
		{
			SetViewPage(PageUrl);

			return Result.Success;
		}

		/// <summary>
		/// Opens the create page for a book the caller made, kept under the book's CompList id.
		/// </summary>
		public Result InitView(bool seeded, object book)
		{
			// If SetDefaultValues runs after this, its null check finds the caller's book and
			// keeps it rather than making a new one.
			CompList.Add(book, m_AssetValuationBook);
			return CreateNewBookRuleSeeded();
		}
		#endregion

		#region InitialLoad
		protected override Result InitialLoad()
		{
			string sTitle = "AddAssetValuationBook";

			LoadLocalString(ref sTitle, sTitle);
			SetViewTabTitle(sTitle);

			return base.InitialLoad();
		}
		#endregion

		#region SetDefaultValues
		protected override Result SetDefaultValues()
		{
			Result result = base.SetDefaultValues();

			if (result.IsSuccess)
			{
				// A book is created only when none is stored yet, so a seeded book or one from an
				// earlier step survives.
				if (CompList.GetByID(m_AssetValuationBook) == null) 
				{
					IAssetValuationBook AssetBook = (IAssetValuationBook)this.NewComponent("Welririx.AssetManagement.AssetValuation.AssetValuationBook");
					if (AssetBook != null)
					{
						CompList.Add(AssetBook, m_AssetValuationBook);
					}
				}
			}			
			return result;
		}
		#endregion

		#region Rules

		#region Close
		public void Close()
		{
			CloseView();
		}
		#endregion

		#region OnSave
		public Result OnSave()
		{
			Result result = Result.Success;
			//AssetValuation is used only for strings
			IAssetValuation Valuation = (IAssetValuation)this.NewComponent("Welririx.AssetManagement.AssetValuation.AssetValuation");
			// The string stays empty unless the duplicate branch below loads the localized text
			// into it.
			string AssetValuationBookRecordAlreadyExists = "";
			
			if (ValidatePageControls() == true)
			{
				IAssetValuationBook AssetBook = (IAssetValuationBook)CompList.GetByID(m_AssetValuationBook);
				if (AssetBook != null)
				{			
					result = AssetBook.GetProvider().BeginTransaction();

					try
					{
						#region Transaction
						//check to see if AssetValuationBook already exists
						result = AssetBook.LoadByKey();
					
						if (result.IsSuccess)
						{
							// A successful load that finds no data means the key is free, and only
							// in that case is the book added.
							if (result.IsNoDataFound)
							{
								//add the AssetValuationBook record to the database
								result = AssetBook.Add();

								if (result.IsSuccess)
								{
									AssetBook.GetProvider().Commit();
									// The page-switch result is added to the Add result, so a
									// failed switch still shows in the returned result even though
									// the data is already committed.
									result += SetViewPage(PagePath + Info.Page_AssetValuationBookSaved);
								}
								else
								{
									AssetBook.GetProvider().Rollback();
								}
							}
							//AssetValuationBook record already exists
							else
							{
								// For a duplicate key nothing was written. The transaction is
								// rolled back and an error result carrying the localized message
								// is returned instead.
								AssetBook.GetProvider().Rollback();
							
								Welririx.Core.ServerApplication.Strings.LoadLocalString(ref AssetValuationBookRecordAlreadyExists, Valuation, "AssetValuationBookApplet_BookRecordAlreadyExists");
								result = new Result(1L, ResultSeverity.Error, AssetValuationBookRecordAlreadyExists);
							}
						}
						// A load that fails rolls back too, and its failure is returned.
						else
						{
							AssetBook.GetProvider().Rollback();
						}
						#endregion
					}
					catch (Exception ex)
					{
						// Any exception inside the transaction becomes a system-error result, and
						// then the transaction is rolled back.
						result = new Result(1L, ResultSeverity.SystemError, ex);
						AssetBook.GetProvider().Rollback();
					}
				}
			}
			// If page validation fails or no book is stored, Result.Success is returned without
			// the database being touched.
			return result;
		}
		#endregion

		#region CreateNewBookRule
		public Result CreateNewBookRule()
		{
			Result result = Result.Success;

			if(CompList != null)
			{
				// Clearing first drops anything left from an earlier view before the fresh book is
				// added under the book id.
				result += CompList.Clear();
			}
			
			IAssetValuationBook AssetBook = (IAssetValuationBook)this.NewComponent("Welririx.AssetManagement.AssetValuation.AssetValuationBook");
			if (AssetBook != null)
			{
				CompList.Add(AssetBook , m_AssetValuationBook);
				// The view opens only if a book was created. Otherwise the result of the clear is
				// what gets returned.
				result = SetViewPage(PageUrl);
			}	
			return result;
		}
		#endregion

		#region CreateNewBookRuleSeeded
		public Result CreateNewBookRuleSeeded()
		{
			Result result = Result.Success;
			
			// No book is created here. This relies on one already being stored under the book id,
			// as the seeded InitView arranges.
			result = SetViewPage(PageUrl);				
				
			return result;
		}
		#endregion

		#region OpenInfoViewer
		public Result OpenInfoViewer()
		{
			Result result = Result.Success;

			try
			{
				//Get the currently selected item
				IAssetValuationBook AssetBook = (IAssetValuationBook)CompList.GetByID(m_AssetValuationBook);
				if (AssetBook != null)
				{
					// The book's Code is the key handed to the viewer applet. If no book is
					// stored, nothing opens and Success is returned.
					result = CallChildApplet("Welririx.AssetManagement.AssetValuation.AssetValuationBookViewerApplet", null, AssetBook.Code);
				}
			}
			catch (Exception ex)
			{
				result = new Result(this, 21, ResultSeverity.FatalError, "Fatal Error Opening InfoViewer", ex);
			}

			return result;
		}
		#endregion
	
		#endregion
	}
	#endregion
}
