using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using Welririx.Core;
using Welririx.UI.Web;
using Welririx.Core.Business;
using Welririx.UI.Web.Controls;
using System.Xml.Serialization;
using System.Text;
using System.IO;
using Welririx.AssetManagement.AssetValuation;
using Welririx.UI.Web.Events;
using Welririx.Core.BatchProcessing;

namespace Welririx.AssetManagement.AssetValuation
{
    /// <summary>
    /// This is a modification of the Task applet.
    /// </summary>
    public class MovementDataTaskBaseApplet : Welririx.UI.Web.ContainedVisualApplet, ITaskApplet
    {
        /// <summary>
        /// The unique ID of the container that opened this applet, kept so that child controls open
        /// inside the same container.
        /// </summary>
        private string m_strCallersUCCID;

        // result code of invalid task data
        private long INVALID_DATA = 101;

        /// <summary>
        /// The working copy of the task settings. The copy kept under the "ConfigData" state key is
        /// the one that counts; this field is reloaded from state before each use.
        /// </summary>
        protected MovementDataConfig _taskConfig = new MovementDataConfig();
        protected string _movementDataRunComp = "MovementDataRun";

        public MovementDataTaskBaseApplet() { }

        #region Properties

        /// <summary>
        /// Return the configuration page which is different for each Schedule XXXTask class
        /// </summary>
        public virtual string TaskConfigPageName { get { return ""; } }

        /// <summary>
        /// Get the string that represents the Config data
        /// </summary>
        public string TaskConfig
        {
            // Serializes the config held in state to XML. When no config is stored, the result is
            // an empty string.
            get
            {
                XmlSerializer oXmlSerializer = new XmlSerializer( typeof( MovementDataConfig ) );
                StringBuilder outBuilder = new StringBuilder();
                StringWriter writer = new StringWriter( outBuilder );

                _taskConfig = ( MovementDataConfig ) this.GetStateValue( "ConfigData" );
                if ( _taskConfig != null )
                {	// Serialize whole MovementDataConfig object
                    oXmlSerializer.Serialize( writer, _taskConfig );
                }

                return outBuilder.ToString();
            }
            // An empty string leaves the current _taskConfig in place and saves it again. A null
            // value throws on Length.
            set
            {
                XmlSerializer oXmlSerializer = new XmlSerializer( typeof( MovementDataConfig ) );
                StringReader reader = null;

                if ( value.Length > 0 )
                {
                    reader = new StringReader( value );
                    // Deserialize whole MovementDataConfig object
                    _taskConfig = ( MovementDataConfig ) oXmlSerializer.Deserialize( reader );
                }

                //Save if needed
                this.SaveStateValue( "ConfigData", _taskConfig );
            }
        }

        #endregion


        #region IApplet
        /// <summary> Removes the task configuration from the state </summary>
        protected override void CleanUpStateSettings()
        {
            base.CleanUpStateSettings();
            this.ClearStateValue( "ConfigData" );
        }

        /// <summary> Applet initiation </summary>
        protected override Welririx.Core.Result SetDefaultValues()
        {
            Result result = base.SetDefaultValues();

            // Only add the _taskConfig to the state if it is not null
            // because the _taskConfig may create one during the 
            // deserialize process
            if ( _taskConfig != null )
            {
                this.SaveStateValue( "ConfigData", _taskConfig );
            }

            // The movement data run that the task's controls bind to
            CompList.Add( NewComponent<IMovementDataRun>(), _movementDataRunComp );
            
            return result;
        }


        /// <summary>
        /// Called by CommonApplets to View the properties of the control
        /// </summary>
        /// <param name="key">Task configuration data</param>
        /// <param name="ucc"></param>
        /// <returns></returns>
        public override Result InitViewEx( object key, Welririx.UI.Web.Controls.UserControlContainer ucc )
        {
            Result result = Result.Success;

            result = base.InitViewEx( key, ucc );

            /*
             *  As long as ucc has been created, keep a reference to it's unique ID.
             *  We'll need to open up the child ASCX pages in the appropriate container.
             */
            m_strCallersUCCID = ucc.UniqueID;

            // Only a non-empty string key is treated as serialized config XML; any other key
            // leaves the default config.
            if ( result.IsSuccess && key != null && key is string && key.ToString().Length > 0 )
            {
                //Set the task config string
                TaskConfig = key as string;
            }

            return result;
        }

        /// <summary> 
        /// Called when our ASCX page is opening another ASCX page, and we need to let the caller
        /// know details about the newly opened page. 
        /// </summary>
        public Result InitViewEx( object key, string id, string sConfig )
        {
            Result result = Result.Success;

            if ( sConfig != null )
            {
                m_strCallersUCCID = id;

                if ( result.IsSuccess && sConfig != null )
                {
                    //Set the task config string
                    TaskConfig = sConfig;
                }
            }

            if ( result.IsSuccess )
            {
                result += base.InitViewEx( key, id );
            }

            return result;
        }

        /// <summary>
        /// Overloaded InitView for Task Applet - 2 level of initialization
        /// </summary>
        /// <param name="p_Key"></param>
        /// <param name="p_Id"></param>
        /// <param name="p_sConfig"></param>
        /// <param name="taskKey"></param>
        /// <returns></returns>
        public Result InitViewEx( object p_Key, string p_Id, string p_sConfig, int taskKey )
        {
            // taskKey is ignored, and this overload behaves exactly like the three-argument
            // version.
            return InitViewEx( p_Key, p_Id, p_sConfig );
        }


        /// <summary>
        /// Populate the Form with Data    
        /// </summary>
        /// <returns></returns>
        protected override Result InitialLoad()
        {
            Result result = Result.Success;

            if ( _taskConfig != null )
            {
                result = SetFieldValues();
            }

            return result;
        }

        #endregion

        #region Component Handlers

        /// <summary>
        /// This method will be called when user clicks on OK button
        /// </summary>
        /// <returns></returns>
        public override Result OnValidate()
        {
            // When validation passes, the field values are copied into the config. On failure
            // nothing is copied and a validation error is returned.
            Result result = Result.Success;

            if ( ValidatePageControls() )
            {
                result = GetFieldValues();
            }
            else
            {
                // Error with Condition value.
                result += new Result( INVALID_DATA, ResultSeverity.ValidationError, "Error with Condition value." );
            }
            return result;
        }

        /// <summary> 
        /// The virtual method used to map database data to the business component
        /// </summary>
        protected virtual Result SetFieldValues()
        {
            Result result = Result.Success;
            return result;
        }

        /// <summary>
        /// Map data in fields to database
        /// </summary>
        protected virtual Result GetFieldValues()
        {
            Result result = Result.Success;
            return result;
        }
        #endregion


        #region Selection Handlers

        /// <summary>
        /// Show popup lookup screen
        /// </summary>
        public Result OnValuationBookPopup()
        {
            // The current value of the control that raised the event is passed to the lookup so it
            // can start from that book.
            string valuationBook = GetControlValueContaining<string>( VContext.SourceID );

            return CallChildApplet( "Welririx.AssetManagement.AssetValuation.AssetValuationBookLookupApplet"
                , new EventDelegate( AssetValuationBookSelected )
                , new object[] { valuationBook } );
        }

        /// <summary>
        /// Callback function after the Asset Book is selected
        /// </summary>
        public Result AssetValuationBookSelected( params object[] items )
        {
            Result result = Result.Success;

            // A lookup closed without a selection returns no items, and the control keeps its
            // value.
            if ( items.Length > 0 )
            {
                result += SetControlValue( VContext.SourceID, items[ 0 ] );
            }

            return result;
        }

        /// <summary> 
        /// Show popup lookup screen
        /// </summary>
        public Result OnValuationPopup()
        {
            // The lookup gets true as its only argument; its meaning depends on the lookup applet.
            return CallChildApplet( "Welririx.AssetManagement.AssetValuation.AssetValuationLookupApplet"
                , new EventDelegate( AssetValuationSelected )
                , new object[] { true } );
        }

        /// <summary>
        /// Callback function after the Asset Valuation is selected
        /// </summary>
        public Result AssetValuationSelected( params object[] items )
        {
            Result result = Result.Success;
            // A lookup closed without a selection returns no items, and the control keeps its
            // value.
            if ( items.Length > 0 )
            {
                result += SetControlValue( VContext.SourceID, items[ 0 ] );
            }
            return result;
        }

        #endregion 

    }
}
