/*
 * A serializable carrier for a scan's outcome: a result code and the list of spreads found.
 * RunScanAsync reads its Spreads.
 */
using System;
using System.Collections.Generic;
using System.ServiceModel;
using System.Runtime.Serialization;

namespace ValreNex.OptionNavigator.Server.Common
{
    [Serializable]
    [DataContract]
    public class ScanResult
    {
        /// <summary>
        /// The parameterless constructor leaves ResultCode at 0 and Spreads as an empty list.
        /// </summary>
        private int resultCode = 0;
        [DataMember]
        public int ResultCode
        {
            get { return this.resultCode; }
            set { this.resultCode = value; }
        }

        private List<ScanSpread> spreads = new List<ScanSpread>();
        [DataMember]
        public List<ScanSpread> Spreads
        {
            get { return this.spreads; }
            set { this.spreads = value; }
        }

        public ScanResult()
        {

        }

        /// <summary>
        /// Keeps the given list reference itself, so later changes the caller makes to that list
        /// show up here.
        /// </summary>
        public ScanResult(int resultCode, List<ScanSpread> spreads)
        {
            this.resultCode = resultCode;
            this.spreads = spreads;
        }
    }
}
