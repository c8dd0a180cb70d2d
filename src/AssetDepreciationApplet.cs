namespace Welririx.AssetManagement.AssetValuation {
using System;
using System.Configuration;
using System.Data;
using System.Web;
using System.Web.Security;
using System.Collections;
using Welririx.Core;
using Welririx.Core.Data;
using Welririx.Core.Data.Paging;
using Welririx.Core.Security;
using Welririx.Core.Business;
using Welririx.Core.ConfigurationNew;
using Welririx.Core.BatchProcessing;
using Welririx.UI.Web;
using Welririx.UI.Web.Events;
using Welririx.UI.Web.Controls;
using Welririx.Resources;
using Welririx.AssetManagement;
using System.Collections.Generic;
using System.Text;

/// <summary>
/// Applet for running the depreciation of asset valuation groups.
/// </summary>
public class AssetDepreciationApplet : ChildVisualApplet
{
 #region Private Constants
	private const string	m_BoundAssetGroup				= "AssetValuationGroup";			// Key of the component found on the comp list
	private const string	m_BoundAssetGroupCollection		= "AssetValuationGroupCollection";	// Key of the component found on the comp list
	// State value strings 
	private const string m_ResultLabel						= "ResultLabel";
	private const string m_ResultAVGroupIDs					= "deprec_ResultAVGroupID";
	private const string m_ResultAVRunKey					= "deprec_ResultAVRunKey";
	private const string m_PartMessage1						= "deprec_PartMessage1";

    private const string INVALID_ASSET_VALUATIONS = "InvalidAssetValuations";
	// Keys on the comp list
	private const string	m_AllGroupKeys					= "AllGroupKeysInCollection";		// returns the key of the groups which has been loaded (from the full text search)

	#endregion

	#region Properties

	protected override string PageUrl
	{
		get
		{
			return PagePath + "/Depreciation/AssetDepreciationApplet.aspx";
		}
	}
	#endregion
	/// <summary>
	/// Calls the setting of the default value for the applet.
	/// </summary>
	public AssetDepreciationApplet(): base()
	{}

	public override Result InitView()
	{
		Result res = new Result();  // Result to return.
		res = this.SetViewPage(PageUrl);
		return res;
	}


	protected override Result InitialLoad()
	{
		Result res = Result.Success;

		// The main page fills both grids; any other view page is the commit page, which only shows
		// the groups and any stored invalid valuations.
		if (this.Page.ViewPage.Equals("AssetDepreciationApplet.aspx"))
		 {
            res += FillGroupIDGrid();
			res += FillBookGrid();
            if (res.IsSuccess)
            {
                // Sets the scheduled date field's enabled state from the default processing
                // method.
                res += OnProcessingMethodChange();
            }
		 }
		else // commit page
		{
			// check whether to show error message for error in one of more calculated through dates in the group
			this.FillGroupIDGrid();

			string s = this.GetStateValue(INVALID_ASSET_VALUATIONS) as string;

			// The message is shown only when a non-empty list of invalid valuations was stored in
			// state.
			if (s != null && s.Length > 0 )
			{
				res = this.OpenMessageBox(string.Format(this.LoadLocalString("InvalidCalculatedThroughDate"),s));
			}
		}

		return res;
	}

	/// <summary>
	/// Initialises applet to look at an asset valuation group or a collection of groups
	/// </summary>
	/// 
	public Result InitView( bool bModal, bool bAddZoom, object objKey, string sBeginMessage, string sZoom, string sZoomMoniker, object objZoomKey )
	{
		Result result = Result.Success;		// Result to return.

		// The key is either a whole group collection or a single group key; the type is matched by
		// full name.
		if( !objKey.GetType().FullName.Equals( "Welririx.AssetManagement.AssetValuation.AssetValuationGroupCollection" ) )
		{
			try
			{
				int nKey = Converter.CastToInt( objKey );
				IAssetValuationGroup assValGroup = (IAssetValuationGroup)CompList.GetByID( m_BoundAssetGroup );
				assValGroup.AssetValuationGroupKey = nKey;
				result = assValGroup.LoadByKey();
				
				// A single group is wrapped in a new collection so the rest of the applet always
				// works on the collection.
				IAssetValuationGroupCollection assValGroups =(IAssetValuationGroupCollection)ServerApplication.NewComponent( "Welririx.AssetManagement.AssetValuation.AssetValuationGroupCollection", CurrentUser.UserInfo );
				assValGroups.Add( assValGroup ); 
				CompList.Add( m_BoundAssetGroupCollection, assValGroups );
				CompList.Add( assValGroup, m_BoundAssetGroup );
				if( result.IsSuccess )
				{
					SetViewPage( PagePath +"/Depreciation/AssetDepreciationApplet.aspx" );
				}
				else
				{
					// A failed load is thrown so it is shown through the same error box as other
					// exceptions.
					throw new Exception( result.Description );
				}
			}
			catch( Exception e )
			{
				OpenErrorBox( e );
			}
		}

		else
		{
			IAssetValuationGroupCollection assValGroups = (IAssetValuationGroupCollection)objKey;
			CompList.Add( m_BoundAssetGroupCollection, assValGroups );
			if( result.IsSuccess )
			{
				SetViewPage( PagePath +"/Depreciation/AssetDepreciationApplet.aspx" );
			}
			else
			{
				throw new Exception( result.Description );
			}
		}
		return result;
	}

    private Result FillGroupIDGrid()
    {
        Result result = Result.Success;
        Grid grdGroupIDs = (Grid)this.FindControl(this.GetDecoratedName("grdSelectedGroupIDs"));
        result += grdGroupIDs.AddData((IAssetValuationGroupCollection)this.CompList.GetByID(AssetDepreciationApplet.m_BoundAssetGroupCollection));
        return result;
    }

	private Result FillBookGrid()
	{
		Result result = Result.Success;

		Grid grdBooks = (Grid)this.FindControl(this.GetDecoratedName("grdBooks"));
		IAssetValuationGroupCollection assValGroups = (IAssetValuationGroupCollection)this.CompList.GetByID(AssetDepreciationApplet.m_BoundAssetGroupCollection);

		// 1. Gather the Asset Valuation Group Collection Keys
		ArrayList assGrpColKeys = new ArrayList();
		DataSetPager dsp = null;
		CDBSchema schm = null;
		DBOperativeCollection OptColJoin = new DBOperativeCollection();
		DBOperativeCollection OptColJoinOn = new DBOperativeCollection();
		DataSource ds = new DataSource();
		SchemaLoader sl = ServerApplication.GetSchemaLoader(this.CurrentUser.GetProvider());

		// Output
		OptColJoin.IsDistinctSelection = true;
		OptColJoin.Add(new IDOperativeByCommonID("AssetManagement.AssetValuation", "AssetValuationGroupItem.AssetValuation.BookID.Code"));
		OptColJoin.Add(new IDOperativeByCommonID("AssetManagement.AssetValuation", "AssetValuationGroupItem.AssetValuation.BookID.Description"));

		// Setting Inner join on 

		//CommonId and Id only allowed
		foreach (IAssetValuationGroup group in assValGroups)
		{
			assGrpColKeys.Add(group.AssetValuationGroupKey);
		}

		// An EqualToList filter is used for several groups and a plain Equal for one; an empty
		// collection would fail at index 0.
		if (assValGroups.List.Count > 1)
			OptColJoinOn.Add(new IDOperativeByCommonID("AssetManagement.AssetValuation", "AssetValuationGroupItem.AssetValuationGroup.AssetValuationGroupKey", ComparisonOperator.EqualToList, assGrpColKeys));
		else
			OptColJoinOn.Add(new IDOperativeByCommonID("AssetManagement.AssetValuation", "AssetValuationGroupItem.AssetValuationGroup.AssetValuationGroupKey", ComparisonOperator.Equal, assGrpColKeys[0]));

		//Need to add each CommonID specifically so that we can get the Table Alias correct
		result += sl.GenerateSchemaByCommonID("AssetManagement.AssetValuation", "AssetValuationGroupItem", ref schm);
		if (result.IsSuccess)
			result += sl.AddToSchemaByCommonID("AssetManagement.AssetValuation", "AssetValuation", ref schm);
		if (result.IsSuccess)
			result += sl.AddToSchemaByCommonID("AssetManagement.AssetValuation", AssetDepreciationApplet.m_BoundAssetGroup, ref schm);
		if (result.IsSuccess)
			result += sl.AddToSchemaByCommonID("AssetManagement.AssetValuation", "AssetValuationBook", ref schm);
		if (result.IsSuccess)
			result += ds.Init(schm, this.CurrentUser.GetProvider());
		if (result.IsSuccess)
			result += ds.Select_AsSingleTable(OptColJoin, OptColJoinOn, ref dsp); // execute the Innerjoin.

		// The grid is filled only when books were found; otherwise it stays empty and the result
		// is still returned.
		if (result.IsSuccess && dsp.Tables.Count > 0 && dsp.Tables[0].Rows.Count > 0)
		{
			//Must rename the headings return from the View into something displayable.
			dsp.Tables[0].Columns[0].ColumnName = "Code";
			dsp.Tables[0].Columns[1].ColumnName = "Description";
			grdBooks.AddData(dsp.Tables[0], false);
		}
		return result;

	}

	/// <summary>
	/// Sets the default values for the new record.
	/// </summary>
	protected override Result SetDefaultValues()
	{
		Result result = Result.Success;

		try
		{
			result = base.SetDefaultValues();
			if( this.CompList != null )
			{
				// The component list is cleared before the bound group and collection are added
				// again, so stale components from an earlier use are dropped.
				this.CompList.Clear();
			}
			this.CompList.Add( NewComponent( "Welririx.AssetManagement.AssetValuation.AssetValuationGroup", Context.CurrentUser ), m_BoundAssetGroup );
			this.CompList.Add( NewComponent( "Welririx.AssetManagement.AssetValuation.AssetValuationGroupCollection", Context.CurrentUser ), m_BoundAssetGroupCollection );
			
		}
		catch( Exception e )
		{
			OpenErrorBox( e );
		}

		return result;
	}

	public Result Save()
	{
		Result result = Result.Success;

		IAssetValuationGroupCollection assValGroupsCol =  CompList.GetByID( m_BoundAssetGroupCollection ) as IAssetValuationGroupCollection;

		try
		{
			string bookCodes = "";

			AssetValuationFunctions assValFunc = new AssetValuationFunctions( CurrentUser );
			IAssetValuation assetVal = (IAssetValuation)NewComponent( "Welririx.AssetManagement.AssetValuation.AssetValuation" );
			string strMsg = "";
			
			StringBuilder sbBookCodes = new StringBuilder();

			// Getting the books selected form the Grid 
			GridState grdBook = (GridState)GetControlValue( GetDecoratedName( "grdBooks" ) );
			// At least one book must be selected; the save returns before any transaction is
			// opened.
			if ( grdBook.SelectedRows.Count == 0 ) 
			{
				// 'You must select at least one Asset Valuation from the link above before carrying out the asset valuation.'
				ServerApplication.Strings.LoadLocalString(ref strMsg, assetVal, "AssetDepreciationApplet_SelectAssetValuation");
				result = new Result( 21, ResultSeverity.Error, strMsg);
				return result;
			}
			
			IAssetValuationBook book;
			string checkError;

			foreach (GridState.GridRow row in grdBook.SelectedRows)
			{
				// Codes are joined with a trailing comma, e.g. "A,B,"; the comma is removed below.
				sbBookCodes.Append(row.Cells["Code"].Value + ",");

				book = (IAssetValuationBook)NewComponent( "Welririx.AssetManagement.AssetValuation.AssetValuationBook" );
				book.Code = row.Cells["Code"].Value.ToString();
				result += book.LoadByKey();

				checkError = "";
				// The first book whose calculated through date fails validation ends the save with
				// that book's error message.
				if (! assValFunc.Validation.IsValidCalculatedThroughDate ((DateTime) this.GetControlValue("EBCalculatedThroughDate"), book,  ref checkError ))
				{
					result = new Result(21, ResultSeverity.Error, checkError );
					return result;
				}
				
			}

			//Remove comma from end of list
			if (grdBook.SelectedRows.Count > 0)
				sbBookCodes.Remove(sbBookCodes.Length - 1, 1);

			bookCodes = sbBookCodes.ToString();

			AssetDepreciationCollectionBatchConfig config = new AssetDepreciationCollectionBatchConfig();
			config.configs = new AssetDepreciationBatchConfig[assValGroupsCol.Count];

			IAssetValuationRunCollection assValRunCol = (IAssetValuationRunCollection)NewComponent( "Welririx.AssetManagement.AssetValuation.AssetValuationRunCollection" );
			// A transaction is opened here and committed in both processing branches below; it is
			// rolled back when the save fails before then.
			assValRunCol.GetProvider().BeginTransaction();

			int i = 0;
			foreach (IAssetValuationGroup assValGroup in assValGroupsCol)
			{
				config.configs[i] = new AssetDepreciationBatchConfig();
				config.configs[i].SelectedAssetValuationGroupKey = assValGroup.AssetValuationGroupKey;
				config.configs[i].SelectedAssetValuationBookCodes = bookCodes;
				config.configs[i].CalculatedThroughDate = (DateTime) this.GetControlValue("EBCalculatedThroughDate");
				config.configs[i].EffectiveDate = (DateTime) this.GetControlValue("EBEffectiveDate");

				// A rate of zero is treated as not entered, so the config keeps its own default
				// rate.
				double depreciationRate = (double) this.GetControlValue("EBDepreciationRate");
				if (depreciationRate != 0)
				{
					config.configs[i].DepreciationRate = depreciationRate;
				}
				
				string valuations_in_error = "";
				int invalid_count = 0;

				// Counts the group's valuations acquired after the calculated through date, which
				// cannot depreciate to it; their keys are joined into valuations_in_error, e.g.
				// "12,15".
				result += this.CheckCalcThruAndAcquisitionDate(assValGroup, config.configs[i], ref valuations_in_error,ref invalid_count);
				
				// The count is compared with all valuations in the group, so a group with at least
				// one valuation outside the count still gets a run.
				if ( result.IsSuccess && assValGroup.AssetValuationGroupAssetValuations.Count == invalid_count)
				{
					// A run key of -1 marks a group in which every valuation was counted by the
					// acquisition date check; no valuation run is started or added for it.
					config.configs[i].AssetValuationRunKey = -1;
				}


				if (config.configs[i].AssetValuationRunKey != -1)
				{
					// The run always takes the calculated through date of the first config; every
					// config reads the same control, so all groups share that date.
					IAssetValuationRun assValRun = assValFunc.Run.StartValuationRun(config.configs[0].CalculatedThroughDate,assValGroup);
					result += assValRun.Add();
				
					if (result.IsSuccess)
					{
						config.configs[i].AssetValuationRunKey = (int)assValRun.PrimaryKey;
						this.SaveStateValue( m_ResultAVRunKey, assValRun.PrimaryKey.ToString() );
						result += assValRunCol.Add( assValRun );
					}
				}

				i++;
			}

			if (result.IsSuccess)
			{
				foreach (IAssetValuationGroup assValGroup in assValGroupsCol)
				{
					string fiscalyears_not_found = "";
					result += this.CheckReducingBalanceFiscalYear(assValGroup, ref fiscalyears_not_found);

					// Any missing fiscal year stops the save with an error and rolls back the runs.
					if (result.IsSuccess && fiscalyears_not_found.Length > 0)
					{
						assValRunCol.GetProvider().Rollback();
						// The list is built with separators only between items, so the trim leaves
						// a list such as "2019,2020" unchanged.
						fiscalyears_not_found = fiscalyears_not_found.TrimStart(',');
						result = new Result( 21, ResultSeverity.Error, string.Format("Start of Fiscal Year not set for Year(s) {0}",fiscalyears_not_found));
						return result;
					}
				}
			}

			if ( result.IsSuccess )
			{
				ITimeSchedule timeSchedule = (ITimeSchedule)this.NewComponent("Welririx.Resources.TimeSchedule");

				ITask task = (ITask)this.NewComponent("Welririx.Core.BatchProcessing.Task");
				task.Moniker = "Welririx.AssetManagement.AssetValuation.ValuationDepreciation";
				task.TaskName = "AssetDepreciation - " + System.DateTime.Now.ToString(); 
				task.Condition = Welririx.Core.BatchProcessing.TaskManagement.GetSerialisedCondition( config );

				IServer server = Welririx.Core.ConfigurationNew.Derived.BatchManager.BatchManagerConfig.GetDefaultServer(CurrentUser);
				if (server == null)
				{
					assValRunCol.GetProvider().Rollback();
					string message = ServerApplication.Strings.LoadLocalString("NoBatchManagerServer", this);
					result += new Result(this, 100, ResultSeverity.Error, message);
					return result;
				}

				ISchedule schedule = (ISchedule)NewComponent("Welririx.Core.BatchProcessing.Schedule");
				schedule.Task = task;
				schedule.Server = server;


				// Processing method 0 means run now; any other value schedules the run for the
				// date in ebScheduledDate.
				if(int.Parse(this.GetControlValue("rbProcessingMethod").ToString())==0)
				{
					// Runs are committed before the batch process is added, so they stay saved
					// even if adding or enqueuing the schedule fails afterwards.
					assValRunCol.GetProvider().Commit();
						
					IValuationDepreciation depObj = (IValuationDepreciation)NewComponent("Welririx.AssetManagement.AssetValuation.ValuationDepreciation");
					timeSchedule.StartingDate = System.DateTime.Now;
					timeSchedule.SkipDays = 0;
					timeSchedule.ScheduleType = TimeScheduleType.OneOffDependent;
					schedule.ScheduleStatus = BatchScheduleStatus.Unscheduled;
					
					schedule.TimeSchedule = timeSchedule;

					result = TaskManagement.AddBatchProcess(server, timeSchedule, task, schedule);
		
					if( result.IsSuccess )
					{
						try
						{
							BatchManagerProxy.EnqueueWelririxBatchTask( schedule );
								
							result += this.CallChildApplet(	
								"Welririx.Core.BatchProcessing.BatchManagerStatusApplet",
								null,
								schedule.Task.TaskKey,
								schedule.Server.ServerKey,
								true );

						}
						catch ( ResultException err )
						{
							result = new Result(this, 21, ResultSeverity.Error, err);
							return result;
						}
					
					}
					else
					{
						string message = this.LoadLocalString( "ErrorAddingSchedule" );
						result = new Result(this, 21, ResultSeverity.Error, message);
						return result;

					}
				}
				else // schedule the run for future date
				{
					// An unset scheduled date parses to DateTime.MinValue, which is rejected
					// before any run is updated; the runs added above are rolled back.
					if (DateTime.Parse(GetControlValue("ebScheduledDate").ToString()) == DateTime.MinValue )
					{
						assValRunCol.GetProvider().Rollback();
						result = ServerApplication.Strings.LoadLocalString(ref strMsg, assetVal, "AssetDepreciationApplet_BatchProcessingMode");
						result = new Result( 21, ResultSeverity.Error, strMsg);
						return result;
					}
					
					DateTime scheduledDate = DateTime.Parse(GetControlValue("ebScheduledDate").ToString());
					// storing scheduled date in table
					foreach (IAssetValuationRun run in assValRunCol)
					{
						run.ScheduledDate = scheduledDate;
						result += run.Update();
					}
					// A second pass is made over the runs so that each group's next scheduled run
					// is set only after every run carries its scheduled date.
					foreach (IAssetValuationRun run in assValRunCol)
					{
						// updating scheduled date in the Asset Valuation Next scheduled date
						run.AssValGrpKey.NextScheduledRun = run.AssetValuationRunNumberKey;
						result += run.AssValGrpKey.Update();
					}
					if (!result.IsSuccess)
					{
						assValRunCol.GetProvider().Rollback();
						return result;
					}
					assValRunCol.GetProvider().Commit();
					timeSchedule.StartingDate = DateTime.Parse(GetControlValue("ebScheduledDate").ToString());
					timeSchedule.ScheduleType = TimeScheduleType.OneOffDependent;
					schedule.TimeSchedule = timeSchedule;
					result = TaskManagement.AddBatchProcess(server, timeSchedule, task, schedule);
					if (!result.IsSuccess)
					{
						return result;
					}
				}

				// The message fragment is built from the same controls as the branch above, e.g.
				// "scheduled for " followed by the scheduled date.
				this.SaveStateValue( m_PartMessage1, int.Parse(GetControlValue("rbProcessingMethod").ToString())==0 ? 
					"scheduled" : "scheduled for " + DateTime.Parse(GetControlValue("ebScheduledDate").ToString()).ToString() );

				this.SetViewPage( PagePath +"/Depreciation/AssetDepreciationCommitApplet.aspx" ); 
			}
			else
			{
				assValRunCol.GetProvider().Rollback();
			}
		}
		catch( Exception e )
		{
			// Any exception thrown while saving becomes a fatal error result instead of
			// propagating to the page; the runs' transaction is rolled back.
			this.CurrentUser.GetProvider().Rollback();
			result = new Result( 21, ResultSeverity.FatalError, e.Message );
		}
		return result;
	}

    private Result CheckCalcThruAndAcquisitionDate(IAssetValuationGroup assetValGroup,AssetDepreciationBatchConfig batchConfig,ref string valuations_in_error, ref int invalidAssetValuationsCount)
	{
		Result result = Result.Success;

		DataSetPager dsp = null;
		CDBSchema schm = null;
		DBOperativeCollection OptColJoin = new DBOperativeCollection();
		DBOperativeCollection OptColJoinOn = new DBOperativeCollection();
		DataSource ds = new DataSource();
		SchemaLoader sl = ServerApplication.GetSchemaLoader(this.CurrentUser.GetProvider());

		// Output
		OptColJoin.Add(new IDOperativeByCommonID("AssetManagement.AssetValuation", "AssetValuationGroupItem.AssetValuation.ValuationKey"));

		OptColJoinOn.Add(new IDOperativeByCommonID("AssetManagement.AssetValuation", "AssetValuationGroupItem.AssetValuationGroup.AssetValuationGroupKey", ComparisonOperator.Equal , assetValGroup.AssetValuationGroupKey));
		OptColJoinOn.Add(new IDOperativeByCommonID("AssetManagement.AssetValuation", "AssetValuationGroupItem.AssetValuation.AcquisitionDate", ComparisonOperator.GreaterThan, batchConfig.CalculatedThroughDate));
		


		//Need to add each CommonID specifically so that we can get the Table Alias correct
		result += sl.GenerateSchemaByCommonID("AssetManagement.AssetValuation", "AssetValuationGroupItem", ref schm);
		if (result.IsSuccess)
			result += sl.AddToSchemaByCommonID("AssetManagement.AssetValuation", "AssetValuation", ref schm);
		if (result.IsSuccess)
			result += sl.AddToSchemaByCommonID("AssetManagement.AssetValuation", AssetDepreciationApplet.m_BoundAssetGroup, ref schm);
		if (result.IsSuccess)
			result += ds.Init(schm, this.CurrentUser.GetProvider());
		if (result.IsSuccess)
			result += ds.Select_AsSingleTable(OptColJoin, OptColJoinOn, ref dsp); // execute the Innerjoin.

		if (result.IsSuccess && dsp.Tables.Count > 0 && dsp.Tables[0].Rows.Count > 0)
		{
			foreach (DataRow dr in dsp.Tables[0].Rows)
			{
				int assVal_num = Converter.CastToInt(dr[0]);

				if (valuations_in_error.Length > 0)
					valuations_in_error += ",";
				valuations_in_error += assVal_num.ToString();
				invalidAssetValuationsCount++;
			}
			//there was a valuation that have cal through values that we cannot use
			//valuations_in_error will contain the primary key values
		}

		return result;		// return the retult of the operation
	}


	private Result CheckReducingBalanceFiscalYear(IAssetValuationGroup assetValGroup, ref string fiscalyears_not_found)
	{
		Result result = Result.Success;

		IFiscalYearCollection fiscalYears = this.NewComponent<IFiscalYearCollection>();

		// If the fiscal year collection cannot be created, no check is made and the group passes.
		if (fiscalYears != null)
		{
			DBParameterCollection parameters = new DBParameterCollection();
			DataSet ds = new DataSet();

			//first get all the fiscalyears for the scheduled date
			string strSQL = string.Concat("SELECT MAX(D.DEPRECDATE)+1 PERIODSTART FROM ASSETMANAGEMENT_ASSETVALUATION.ASSDEPRE D ");
			strSQL = strSQL + "INNER JOIN ASSETMANAGEMENT_ASSETVALUATION.ASSVALGRPASSVALUE G ON G.ASSVALKEY = D.ASSVALKEY AND G.GROUPKEY = @GROUPKEY1 ";
			strSQL = strSQL + "INNER JOIN ASSETMANAGEMENT_ASSETVALUATION.ASSVALUE V ON V.ASSVALKEY = D.ASSVALKEY AND V.DEPRECTYPE = 3 GROUP BY D.ASSVALKEY";

			//Also get all the acquired date valuations where there are no depreciations yet, they will have depreciated from the acquired date
			strSQL = strSQL + " UNION SELECT V.ACQDATE PERIODSTART FROM ASSETMANAGEMENT_ASSETVALUATION.ASSVALUE V INNER JOIN ASSETMANAGEMENT_ASSETVALUATION.ASSVALGRPASSVALUE G ON G.ASSVALKEY = V.ASSVALKEY AND G.GROUPKEY = @GROUPKEY2 WHERE V.DEPRECTYPE = 3 AND NOT EXISTS (SELECT 1 FROM ASSETMANAGEMENT_ASSETVALUATION.ASSDEPRE WHERE ASSVALKEY = V.ASSVALKEY)";

			// The group key is passed twice because each half of the UNION uses its own named
			// parameter.
			parameters.Add(new DBParameter("@GROUPKEY1", assetValGroup.AssetValuationGroupKey));
			parameters.Add(new DBParameter("@GROUPKEY2", assetValGroup.AssetValuationGroupKey));
			result += DataServices.ExecSQL(this.CurrentUser.GetProvider(), strSQL, parameters, out ds);
			if (result.IsSuccess && ds.Tables.Count > 0 && ds.Tables[0].Rows.Count > 0 )
			{
				IList<int> distinctYears = new List<int>();

				//get all the distinct years required
				foreach (DataRow dr in ds.Tables[0].Rows )
				{
					int year = ((DateTime)dr["PERIODSTART"]).Year;
					if (! distinctYears.Contains(year))
						distinctYears.Add(year);
				}

				//check if they exist, if not add it to the list schedule date
				foreach (int year in distinctYears )
				{
					Result r = Result.Success;

					//we need to get the start of year, so that we can depreciate at this date instead of the calculatedthrough date
					r = fiscalYears.GetFiscalYearOfYear(year);
					// A year is reported only when no fiscal year is found for it; other failures
					// from the lookup are ignored.
					if (r.IsNoDataFound)
					{
						if (fiscalyears_not_found.Length > 0)
							fiscalyears_not_found += ",";
						fiscalyears_not_found += year.ToString();
					}
				}
			}
		}
		return result;		// return the retult of the operation
	}


	/// <summary>
	/// Defaults the effective date to the calculated through date when no effective date is set.
	/// </summary>
	public Result OnChangeCalculatedThroughDate()
	{
		Result result = Result.Success;
		object calThroughDate = GetControlValue( "EBCalculatedThroughDate" );
		string EffDt = GetControlValue( "EBEffectiveDate" ).ToString();
		DateTime defaultValue = DateTime.MinValue;
		// The effective date counts as unset when its text equals the text of DateTime.MinValue;
		// only then is it copied from the calculated through date.
		if (EffDt == defaultValue.ToString())
		{
			SetControlValue("EBEffectiveDate", calThroughDate);
		}
		return result;
	}

	/// <summary>
	/// open asset valuation applet for viewing the asset valuation of a selected Asset Type and Key.
	/// </summary>
	public Result OpenAssetValuationForAsset(int AssetKey)
	{
		IAsset asset = (IAsset)this.NewComponent( "Welririx.AssetManagement.Asset" );
		asset.AssetKey = AssetKey;
		asset.LoadByKey();

		return CallChildApplet(	"Welririx.AssetManagement.AssetValuation.AssetValuationApplet",
			new EventDelegate( this.AssetValuationClosed ),
			asset.AssetType.AssetType, AssetKey);
	}

	/// <summary>
	/// check function if the AssetValuationApplet.
	/// </summary>
	public Result AssetValuationClosed(params object[] key)
	{
		return Result.Success;
	}


	/// <summary>
	/// A piece of code using the new modal dialog framework
	/// </summary>
	public Result OpenInfoviewer()
	{
		Result result = Result.Success;

		IAssetValuationGroup assValGroup =  (IAssetValuationGroup)this.CompList.GetByID( m_BoundAssetGroup );
		result = this.CallChildApplet("Welririx.AssetManagement.AssetValuation.AssetValuationGroupViewerApplet",null,assValGroup.AssetValuationGroupKey);

		return result;
	}

	/// <summary>
	/// A piece of code using the new modal dialog framework
	/// </summary>
	public Result OpenRunInfoViewer()
	{
		Result result = Result.Success;

		// The run key is read from state as a string; the call fails if it is absent or not a
		// whole number.
		result = this.CallChildApplet("Welririx.AssetManagement.AssetValuation.AssetValuationRunViewerApplet",null,int.Parse((string)this.GetStateValue( m_ResultAVRunKey)));

		return result;
	}

	public Result ConfirmOKRule()
	{
		Result result = Result.Success;
		// Closing the modal view passes the name of the method to call next, here ShowCommitted.
		this.CloseModalView("ShowCommitted");

		return result;
	
	}

	public Result ShowCommitted()
	{
		Result result = this.SetViewPage( PagePath +"/Depreciation/AssetDepreciationCommitApplet.aspx" );

		return result;
	
	}

	public Result ShowSavedAndCommited()
	{
		Result result = this.SetViewPage( "AssetManagement/AssetRevaluationApplet/Depreciation/AssetDepreciationCommitApplet.aspx" );

		return result;
	
	}
 
	public Result ShowSaved()
	{

		Result result = this.SetViewPage( "AssetManagement/AssetRevaluationApplet/Depreciation/AssetDepreciationCommitApplet.aspx" );

		return result;
	}

	public Result ConfirmCancelRule()
	{
		Result result = Result.Success;
		
		this.CloseModalView("ShowSaved");

		return result;

	}

	public Result OnProcessingMethodChange()
	{
		if( int.Parse( GetControlValue( "rbProcessingMethod" ).ToString() ) == 0 )
		{
			// The scheduled date only applies when scheduling for later, so it is disabled for
			// run-now.
			SetControlAttribute( "ebScheduledDate", "Enabled", "enabled", "False" );
		}
		else
		{
			SetControlAttribute( "ebScheduledDate", "Enabled", "enabled", "True" );
			
		}
		return Result.Success;
	}

	public void Close()
	{
		CleanUpStateSettings();
		CloseView();
	}

	/// <summary>
	/// Clears every state value this applet saves before the base cleanup runs.
	/// </summary>
	protected override void CleanUpStateSettings()
	{
		this.ClearStateValue( m_ResultLabel );
		this.ClearStateValue( m_ResultAVGroupIDs );
		this.ClearStateValue(m_ResultAVRunKey);
		this.ClearStateValue(m_PartMessage1);
		this.ClearStateValue(INVALID_ASSET_VALUATIONS);

		base.CleanUpStateSettings();
	}

 }
}
