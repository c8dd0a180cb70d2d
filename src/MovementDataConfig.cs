using System;
using System.Configuration;
using Welririx.Core.BatchProcessing;

namespace Welririx.AssetManagement.AssetValuation
{
    /// <summary>
    /// Movement Data Configuration
    /// </summary>
    [Serializable]
    public class MovementDataConfig
    {
        //Use initial default for imports 
        public int ValuationNumber = 1;
        public int ValuationGroup = 1;
        public string BookID = string.Empty;
        /// <summary>
        ///  delete the movement on or from this date
        /// </summary>
        public DateTime DeleteFromDate = DateTime.MinValue;

        /// <summary>
        /// Class default constructor
        /// </summary>
        public MovementDataConfig() { }
    }
}
