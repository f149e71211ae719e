using System;
using ValreNex.Models.DataManager.Realtime;
using ValreNex.OptionNavigator.CoreResources.EventHelpers;

namespace ValreNex.OptionNavigator.Models.DataProvider
{
    /// <summary>
    /// The first quote of a subscribed symbol, with the state given at subscription.
    /// </summary>
    public delegate void OnInitialQuoteAvailable(object state, SingleEventArg<InitialQuoteArgs> e);

    /// <summary>
    /// Asks the program for a symbol; returns the symbol chosen, or an empty string.
    /// </summary>
    public delegate string OnSymbolSelectionNeeded();

    public delegate void OptionDataProviderReadyEventHandler(object sender, EventArgs e);

    public delegate void OnOptionSeriesDescriptorEventHandler(object state, GetOptionSeriesDescriptorArgs e);

    public delegate void OnOptionSeriesEventHandler(object state, GetOptionSeriesArgs e);
}
