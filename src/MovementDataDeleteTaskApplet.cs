using Welririx.Core;
using Welririx.Core.BatchProcessing;
using Welririx.AssetManagement.AssetValuation;


namespace Welririx.AssetManagement.AssetValuation
{
    /// <summary>
    /// Delete Movement Data Applet
    /// </summary>
    public class MovementDataDeleteTaskApplet : MovementDataTaskBaseApplet
    {
        /// <summary> 
        /// The Config Task Page name
        /// </summary>
        private string _taskConfigPageName = "MovementDataDeleteTask.ascx";

        public MovementDataDeleteTaskApplet() { }

        // Base applet does not have a URL
        protected override string PageUrl { get { return PagePath + "/BatchProcesses/" + _taskConfigPageName; } }

        public override string TaskConfigPageName { get { return _taskConfigPageName; } }

        #region Selection Handlers

        /// <summary> 
        /// The virtual method used to map database data to the business component
        /// </summary>
        protected override Result SetFieldValues()
        {
            // Copies the stored delete settings onto the run component so the form shows them,
            // including the cut-off date.
            Result result = Result.Success;

            _taskConfig = ( MovementDataConfig ) this.GetStateValue( "ConfigData" );
            if ( _taskConfig != null )
            {
                IMovementDataRun movementDataRun = ( IMovementDataRun ) CompList.GetByID( _movementDataRunComp );
                movementDataRun.DeleteFromDate = _taskConfig.DeleteFromDate;

                // this field is used in the valutation field
                movementDataRun.AssetValuation.ValuationKey = _taskConfig.ValuationNumber;
                movementDataRun.AssetValuationGroup.AssetValuationGroupKey = _taskConfig.ValuationGroup;
                movementDataRun.BookID.Code = _taskConfig.BookID; 
            }

            return result;
        }

        /// <summary>
        /// Map data in fields to database
        /// </summary>
        protected override Result GetFieldValues()
        {
            Result result = Result.Success;

            _taskConfig = ( MovementDataConfig ) this.GetStateValue( "ConfigData" );
            if ( _taskConfig != null )
            {
                IMovementDataRun movementDataRun = ( IMovementDataRun ) CompList.GetByID( _movementDataRunComp );
                _taskConfig.DeleteFromDate = movementDataRun.DeleteFromDate;
                // A blank valuation (key 0) is stored as 1, which matches the default in
                // MovementDataConfig.
                _taskConfig.ValuationNumber = ( movementDataRun.AssetValuation.ValuationKey == 0 ? 1 : movementDataRun.AssetValuation.ValuationKey );
                _taskConfig.ValuationGroup = movementDataRun.AssetValuationGroup.AssetValuationGroupKey;
                _taskConfig.BookID = movementDataRun.BookID.Code;

                this.SaveStateValue( "ConfigData", _taskConfig );
            }

            return result;
        }
    }
	#endregion 
}
