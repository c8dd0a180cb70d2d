using System;
using System.Collections;
using System.Collections.Generic;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using Welririx.UI.Web;
using Welririx.Core;
using Welririx.UI.Web.Events;
using Welririx.UI.Web.Controls;
using Welririx.Core.Business;
using Label = Welririx.UI.Web.Controls.Label;

namespace Welririx.AssetManagement.AssetValuation
{
    /// <summary>
    /// Bulk dispose applet for asset valuations.
    /// </summary>
    public class BulkDisposeValuationApplet : Welririx.Core.BulkUpdateApplet
    {
        /// <summary>
        /// The one transaction name used for begin, commit and rollback. All three calls must use
        /// the same string.
        /// </summary>
        private const string m_TransactionName = "ValuationDispose";

        public BulkDisposeValuationApplet()
        {
        }

        #region Override properties

        protected override string ViewPage
        {
            get { return PagePath + "/BulkDisposeValuationsPopup.aspx"; }
        }

        /// <summary>
        /// Must be overridden to return the type of component this applet is bulk updating.
        /// </summary>
        protected override Type ComponentType
        {
            get { return typeof( IAssetValuation ); }
        }

        protected override string CompListID
        {
            get { return "AssetValuation"; }
        }

        protected override int Height
        {
            get { return 400; }
        }

        protected override int Width
        {
            get { return 640; }
        }

        protected override string Title
        {
            get
            {
                return "Bulk Dispose Valuation";
            }
        }

        protected override bool UseResultWindow 
        {
            get { return true; }
        }

        protected override string ResultWindowAppletMoniker 
        {
            get { return "Welririx.AssetManagement.AssetValuation.BulkValuationResultsApplet"; }
        }

        #endregion

        /// <summary>
        /// Fills the summary labels for the selected valuations. It expects an ArrayList under
        /// "_selectedItems"; if that is missing, selectedItems is null and the calls below throw.
        /// </summary>
        protected override Result InitializeForm()
        {
            Result result = Result.Success;

            // Get the selected items from the results
            ArrayList selectedItems = this.GetStateValue( "_selectedItems" ) as ArrayList;

            // Initialize the valuation component to trigger it's additional Init_Logic
            NewComponent<IAssetValuation>();

            // Use the asset valuation functions to get summary information regarding the valuations to be updated
            int booksWithValuations, workOrdersWithValuations, inspectionsWithValuations, serviceRequestsWithValuations;
            AssetValuationFunctions functions = new AssetValuationFunctions( CurrentUser );

            result += functions.GetValuationBooks( selectedItems, ( ( IReadOnlyComponent ) CurrentUser ).GetProvider(), out booksWithValuations );
            result += functions.GetOpenWorkOrders( selectedItems, ( ( IReadOnlyComponent ) CurrentUser ).GetProvider(), out workOrdersWithValuations );
            result += functions.GetOpenInspections( selectedItems, ( ( IReadOnlyComponent ) CurrentUser ).GetProvider(), out inspectionsWithValuations );
            result += functions.GetOpenServiceRequests( selectedItems, ( ( IReadOnlyComponent ) CurrentUser ).GetProvider(), out serviceRequestsWithValuations );

            int valCount = selectedItems.Count;

            // Render the Valuation item counts
            Label lb = FindControl<Label>( "lblValuations" );
            if ( lb != null )
            {
                lb.Text = valCount.ToString();
            }

            // Render Valuation Books Count
            lb = FindControl<Label>( "lblBooks" );
            if ( lb != null )
            {
                lb.Text = booksWithValuations.ToString();
            }

            // Render Workorder Count
            lb = FindControl<Label>( "lblWorkOrders" );
            if ( lb != null )
            {
                lb.Text = workOrdersWithValuations.ToString();
            }

            // Render Inspection Count
            lb = FindControl<Label>( "lblInspections" );
            if ( lb != null )
            {
                lb.Text = inspectionsWithValuations.ToString();
            }

            // Render Service Requests Count
            lb = FindControl<Label>( "lblServiceRequests" );
            if ( lb != null )
            {
                lb.Text = serviceRequestsWithValuations.ToString();
            }

            return result;
        }

        /// <summary>
        /// Called by the API to initialize the form (typically to perform defaulting logic.
        /// It is important that any data accessing code that might fail is not performed here.
        /// </summary>
        /// <returns></returns>
        protected override Result InitialLoad()
        {
            Result result = Result.Success;

            // Do the parent load first
            result += base.InitialLoad();

            // Enable the disposal fields for the user to update
            EnableControl( "ebDisposalDate" );
            EnableControl( "ebDisposalDescription" );

            EnableControl( "ebDisposalValue" );

            return result;
        }

        /// <summary>
        /// Called from ProcessCommand when the OK button is clicked.
        /// </summary>
        /// <returns></returns>
        public override Result DefaultSaveRule()
        {
            Result result = Result.Success;

            result = ValidateChildApplets();

            // An Information severity also stops the close, so the user sees that message first.
            if ( result.IsSuccess
                && result.Severity != ResultSeverity.Information )
            {
                // Close the form
                result += SaveClose();
            }
            
            return result;
        }

        /// <summary>
        /// Opens the transaction on the original component. AfterUpdate then commits it or rolls it
        /// back.
        /// </summary>
        protected override Result BeforeUpdate( IComponent original, IList<IComponent> list, IList<string> applicableBinds )
        {
            Result result = Result.Success;

            // Start a transaction that can be rolled back if we get any failures
            result += original.BeginTransaction( m_TransactionName );
            if ( !result.IsSuccess )
            {
                // On a failure, rollback
                result += original.RollBackTransaction( m_TransactionName );
            }

            return result;
        }

        /// <summary>
        /// Applies the shared changes to every selected valuation and recalculates its
        /// depreciation. A failed calculation records an error and stops the loop, while an
        /// exception records an error and moves on to the next item.
        /// </summary>
        public override Result Update( IComponent original, IList<IComponent> list, IList<string> applicableBinds, IList<BulkUpdateError> errors, ref int itemsUpdated )
        {
            Result result = Result.Success;
            int updatedRecords = 0;

            BulkUpdateService.CopyChanges( original, list, applicableBinds );
            foreach ( IComponent baseItem in list )
            {
                try
                {
                    IAssetValuation updateVal = ( IAssetValuation ) baseItem;

                    // Disposal budget key is not directly mapped to Valuation for this applet
                    updateVal.DisposalBudgetKey.BudgetNumberKey = Converter.CastToInt( original.GetProperty( "DisposalBudgetKey.BudgetNumberKey" ) );

                    // Do the depreciation calculation
                    Result itemResult = updateVal.CalculateDepreciationsAndUpdate();
                    if ( itemResult.HasFailed )
                    {
                        errors.Add( new BulkUpdateError( itemResult, baseItem ) );
                        break;
                    }

                    updatedRecords++;
                    itemsUpdated++;
                }
                catch ( Exception savedException )
                {
                    errors.Add( new BulkUpdateError( new Result( -1L, ResultSeverity.Error, savedException ), baseItem ) );
                }
            }

            return result;
        }

        /// <summary>
        /// Any error rolls back the whole batch. Only after a commit are the optional expire and
        /// remove steps run, and they run outside the transaction.
        /// </summary>
        protected override Result AfterUpdate( int numCompsUpdated, IList<BulkUpdateError> errors )
        {
            Result result = Result.Success;

            // Get a reference to the original component
            IComponent originalComponent = CompList.GetByID( CompListID );

            // Determine whether we need to finalize the transaction, or roll it back
            if ( errors.Count > 0 )
            {
                result += originalComponent.RollBackTransaction( m_TransactionName );
            }
            else
            {
                result += originalComponent.CommitTransaction( m_TransactionName );

                // Valuations have been updated, do any post-processing flow (delete from valuation group, expire asset, etc)
                IList<IComponent> updatedValuations = GetItemsToUpdate();

                bool expireAsset = GetControlValueContaining<bool>( "cbExpireAsset" );
                bool removeValuation = GetControlValueContaining<bool>( "cbRemoveValuation" );

                // Expiry runs before group removal. Failures in either step are added to errors
                // after the commit and are not rolled back.
                if ( expireAsset )
                {
                    result += ExpireValuationAssets( updatedValuations, errors );
                }
                if ( removeValuation )
                {
                    result += RemoveValuationsFromGroups( updatedValuations, errors );
                }
            }

            return result;
        }

        /// <summary>
        /// Removes each valuation from its groups. Each failure is recorded, and the loop goes on
        /// with the rest.
        /// </summary>
        private Result RemoveValuationsFromGroups( IList<IComponent> valuations, IList<BulkUpdateError> errors )
        {
            Result result = Result.Success;

            foreach ( IComponent baseVal in valuations )
            {
                Result itemResult;
                IAssetValuation val = ( IAssetValuation ) baseVal;
                itemResult = val.RemoveFromValuationGroups();
                if ( !itemResult.IsSuccess )
                {
                    errors.Add( new BulkUpdateError( itemResult, val ) );
                    result += itemResult;
                }
            }

            return result;
        }

        /// <summary>
        /// Expires each valuation's asset as of today's date for the current user. Each failure is
        /// recorded, and the loop goes on.
        /// </summary>
        private Result ExpireValuationAssets( IList<IComponent> valuations, IList<BulkUpdateError> errors )
        {
            Result result = Result.Success;

            foreach ( IComponent baseVal in valuations )
            {
                Result itemResult;
                IAssetValuation val = ( IAssetValuation ) baseVal;

                // Expire the asset
                val.Asset.ExpireDate = ServerApplication.GetDateToday();
                val.Asset.ExpiredBy.EmployeeID = CurrentUser.Employee.EmployeeID;
                itemResult = val.Asset.UpdateAsset();
                if ( !itemResult.IsSuccess )
                {
                    errors.Add( new BulkUpdateError( itemResult, val ) );
                    result += itemResult;
                }
            }

            return result;
        }

        protected override Result ShowErrors( IList<BulkUpdateError> errors )
        {
            Result result = Result.Success;

            // The results window opens only when there are errors. Otherwise nothing is shown.
            if ( errors != null && errors.Count > 0 )
            {
                result += CallChildApplet( ResultWindowAppletMoniker, new EventDelegate(OnReturnFromResults), new object[] { errors } );
            }

            return result;
        }

        public Result OnReturnFromResults( params object[] parameters )
        {
            Result result = Result.Success;

            result += CloseModalView();
            return result;
        }

    }
}
