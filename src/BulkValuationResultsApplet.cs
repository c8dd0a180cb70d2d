/*
 * Shows the per-record failures of a bulk valuation update in a modal grid.
 * BulkDisposeValuationApplet's ShowErrors opens it as a child applet and passes its error list.
 * InitView expects that list as its key and opens the popup page. InitialLoad turns each error
 * into a row. The list is kept in state under "errors" between round trips, so InitialLoad can
 * still read it after the window opens.
 */
using System.Data;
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
using Welririx.AssetManagement;

namespace Welririx.AssetManagement.AssetValuation
{
    public class BulkValuationResultsApplet : ChildVisualApplet
    {
        /// <summary>
        /// Errors to display. This is set in InitView and carried across round trips through the
        /// state value "errors".
        /// </summary>
        protected IList<BulkUpdateError> errorList;

        #region Minimal state support
        protected override void SaveStateSettings()
        {
            base.SaveStateSettings();
            this.SaveStateValue( "errors", errorList );
        }

        protected override Result RetrieveStateSettings()
        {
            // If the stored value is missing or is not an IList<BulkUpdateError>, the as-cast
            // leaves errorList null.
            errorList = this.GetStateValue( "errors" ) as IList<BulkUpdateError>;
            return base.RetrieveStateSettings();
        }

        protected override void CleanUpStateSettings()
        {
            base.CleanUpStateSettings();
            this.ClearStateValue( "errors" );
        }
        #endregion

        /// <summary>
        /// Required to override and re-route "CallChildApplet" into a dialog window which
        /// displays the errors from the update operation.
        /// </summary>
        public override Result InitView( object key )
        {
            Result result = Result.Success;

            // Any key that is not an error list, including null, yields an empty list, so the
            // window opens with a grid that has no rows.
            if ( key is IList<BulkUpdateError> )
            {
                errorList = ( IList<BulkUpdateError> ) key;
            }
            else
            {
                errorList = new List<BulkUpdateError>();
            }

            // The window title comes from the localized string "Title", and the popup size is
            // fixed at 500 by 500.
            string title = LoadLocalString( "Title" );
            result += OpenModalWindow( PagePath + "/BulkValuationResultsPopup.aspx", 500, 500, title );

            return result;
        }

        // Load in our error message data.
        protected override Result InitialLoad()
        {
            Result result = Result.Success;
            result += base.InitialLoad();
            DataTable dt = new DataTable();
            dt.Columns.Add( new DataColumn( "gcValuation", typeof( string ) ) );
            dt.Columns.Add( new DataColumn( "gcError", typeof( string ) ) );

            // Each error becomes one row. Its record, cast to IAssetValuation, supplies
            // ValuationKey, and its error supplies Description. For example, failures on
            // valuations 12 and 40 give two rows. A record of another type makes the cast throw.
            foreach ( BulkUpdateError error in errorList )
            {
                dt.Rows.Add( new object[] {    // Load the row
			            (( IAssetValuation )error.Record).ValuationKey,
			            error.Error.Description
			        }   // end column add values      
                    );  // end add row);
            }

            // If the page has no grid with ID gdErrors, the table is built but not shown, and the
            // method still returns the base result.
            Grid gridErrors = FindControl<Grid>( "gdErrors" );
            // Add the band of data to the screen
            if ( gridErrors != null )
            {
                result += gridErrors.AddData( dt );
            }
            return result;
        }

        public override Result DefaultCloseRule()
        {
            return this.CloseModalView( true );
        }
    }
}
