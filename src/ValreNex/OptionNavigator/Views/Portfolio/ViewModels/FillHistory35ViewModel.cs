/*
 * Exposes a list of FillNew models as an observable collection for binding. The constructor copies
 * the given list, AddFills appends to it, and CreateNewFillHistory replaces its contents in place.
 */
using System.Collections.Generic;
using ValreNex.OptionNavigator.Models.MarketClasses.Options;
using ValreNex.OptionNavigator.Views.MarketControls.ViewModels;
using System.Collections.ObjectModel;

namespace ValreNex.OptionNavigator.Views.Portfolio.ViewModels
{
    public class FillHistory35ViewModel : ViewModelBase
    {
        public ObservableCollection<FillNew> Fills
        {
            get
            {
                return _Fills;
            }
        }

        private ObservableCollection<FillNew> _Fills;
        
        public FillHistory35ViewModel(List<FillNew> fills)
        {
            _Fills = new ObservableCollection<FillNew>(fills);
        }

        public void AddFills(List<FillNew> fills)
        {
            foreach (FillNew f in fills)
            {
                Fills.Add(f);
            }
        }

        internal void CreateNewFillHistory(List<FillNew> list)
        {
            // Clearing and re-adding keeps the same collection instance, so views already bound to
            // Fills stay attached.
            Fills.Clear();
            foreach (FillNew f in list)
            {
                Fills.Add(f);
            }
        }
    }
}
