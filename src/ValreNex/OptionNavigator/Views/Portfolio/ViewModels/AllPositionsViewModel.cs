/*
 * Holds one SpreadPositionViewModel per spread position in an observable collection bound by the
 * portfolio view. CreateNewSpreadPositions rebuilds the set in place, merging positions that share
 * a Symbol and dropping entries whose Quantity is zero. The constructor wraps the given list one
 * to one, without merging or filtering. Flatten and modify requests arrive wrapped in
 * SingleEventArg and are raised again carrying the bare SpreadPosition. UpdateView and
 * UpdatePrices pass a refresh on to every entry.
 */
using System.Collections.Generic;
using ValreNex.OptionNavigator.CoreResources.EventHelpers;
using ValreNex.OptionNavigator.Models.MarketClasses.Options;
using ValreNex.OptionNavigator.Views.MarketControls.ViewModels;
using System.Collections.ObjectModel;

namespace ValreNex.OptionNavigator.Views.Portfolio.ViewModels
{
    public class AllPositionsViewModel
    {        
        public ObservableCollection<SpreadPositionViewModel> SpreadPositions
        {
            get
            {
                return _spreadPositions;
            }
        }
        
        private ObservableCollection<SpreadPositionViewModel> _spreadPositions;
        
        public AllPositionsViewModel(List<SpreadPosition> positions)
        {
            _spreadPositions = new ObservableCollection<SpreadPositionViewModel>();


            foreach (var p in positions)
            {
                _spreadPositions.Add(new SpreadPositionViewModel(p));
            }
        }

        /// <summary>
        /// The parameter shadows the field, so inside this method the field is reached only through
        /// SpreadPositions.
        /// </summary>
        internal void CreateNewSpreadPositions(List<SpreadPosition> _spreadPositions)
        {
            SpreadPositions.Clear();
            foreach (var sp in _spreadPositions)
            {
                if (SpreadPositions.Count == 0)
                {
                    SpreadPositions.Add(new SpreadPositionViewModel(sp));
                    continue;
                }

                // Linear search by Symbol: a match absorbs the incoming fills, and reaching the
                // last index without a match appends a new entry. The break after appending stops
                // the loop from visiting the item it just added. For example, symbols A, B, A give
                // two entries, with the second A's fills added to the first.
                for (int i = 0; i < SpreadPositions.Count; i++)
                {
                    if (SpreadPositions[i].Symbol == sp.Symbol)
                    {
                        for (int j = 0; j < sp.Fills.Count; j++)
                        {
                            SpreadPositions[i].AddFill(sp.Fills[j]);
                        }
                        break;
                    }
                    else if (i == SpreadPositions.Count - 1)
                    {
                        SpreadPositions.Add(new SpreadPositionViewModel(sp));
                        break;
                    }
                }
            }
            // Runs backwards so that removing a zero-quantity entry does not shift the indices
            // still to be visited.
            for (int k = this.SpreadPositions.Count - 1; k >= 0; k--)
            {
                if (SpreadPositions[k].Quantity == 0)
                {
                    SpreadPositions.Remove(SpreadPositions[k]);
                }
            }
        }

        #region EventHandlers

        public event SingleEventArgHandler<SpreadPosition> FlattenPosition;
        public event SingleEventArgHandler<SpreadPosition> ModifyPosition;

        #endregion EventHandlers

        internal void FlattenThisPosition(SingleEventArg<SpreadPositionViewModel> e)
        {
            FireEvent.FireSingleEventArg(FlattenPosition, this, e.ArgumentT.SpreadPosition);
        }

        internal void ModifyThisPosition(SingleEventArg<SpreadPositionViewModel> e)
        {
            FireEvent.FireSingleEventArg(ModifyPosition, this, e.ArgumentT.SpreadPosition);
        }

        internal void UpdateView()
        {
            foreach(var position in SpreadPositions)
            {
                position.UpdateView();
            }
        }

        internal void UpdatePrices()
        {
            foreach (var position in SpreadPositions)
            {
                position.UpdatePrices();
            }
        }
    }
}
