/*
 * Holds the state of one quote and option series request: flags for subscription and initial quote
 * arrival, the initial quote callbacks and their state objects, and one option series descriptor
 * callback. The constructor starts both flags false and both lists empty.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using ValreNex.Models.DataManager;
using ValreNex.OptionNavigator.Models.MarketClasses;
using ValreNex.OptionNavigator.Models.DataProvider;
using ValreNex.OptionNavigator.CoreResources.EventHelpers;

namespace ValreNex.OptionNavigator.Controllers.DataProvider
{
    class RequestInformation
    {
        private Boolean _isSubscribed;
        public Boolean IsSubscribed
        {
            get { return _isSubscribed; }
            set { _isSubscribed = value; }
        }

        private Boolean _initialQuoteAvailable;
        public Boolean InitialQuoteAvailable
        {
            get { return _initialQuoteAvailable; }
            set { _initialQuoteAvailable = value; }
        }

        /// <summary>
        /// The getter creates an empty list whenever the field is null, so callers never receive
        /// null, even after null was assigned.
        /// </summary>
        private List<OnInitialQuoteAvailable> _initialQuoteAvailableList;
        public List<OnInitialQuoteAvailable> OnInitialQuoteAvailable
        {
            get 
            {
                if (_initialQuoteAvailableList == null)
                    _initialQuoteAvailableList = new List<OnInitialQuoteAvailable>();
                return _initialQuoteAvailableList;
            }
            set { _initialQuoteAvailableList = value; }
        }

        /// <summary>
        /// Unlike the callback list, this getter returns null if null was assigned.
        /// </summary>
        private List<object> _initialQuoteState;
        public List<object> InitialQuoteState
        {
            get { return _initialQuoteState; }
            set { _initialQuoteState = value; }
        }

        private OnOptionSeriesDescriptorEventHandler _optionSeriesAvailable;
        public OnOptionSeriesDescriptorEventHandler OptionSeriesAvailable
        {
            get { return _optionSeriesAvailable; }
            set { _optionSeriesAvailable = value; }
        }

        public RequestInformation()
        {
            _initialQuoteAvailableList = new List<OnInitialQuoteAvailable>();
            // No series callback is set until a caller assigns one.
            _optionSeriesAvailable = null;
            _isSubscribed = false;
            _initialQuoteAvailable = false;
            _initialQuoteState = new List<object>();
        }
    }
}
