using System.ComponentModel;
using System.Linq;

namespace ValreNex.OptionNavigator.ViewModels.MarketViewModels
{
    // This class contains the NotifyPropertyChanged event mechanism.
    // Inherit from this class to use the mechanism.    
    public abstract class ViewModelBase : Models.MarketClasses.MarketBase, INotifyPropertyChanged
    {
        public event PropertyChangedEventHandler PropertyChanged;


                
        protected void OnPropertyChanged(string propertyName)
        {
            // Copying the event into a local keeps a handler removed on another thread from being
            // called after the null check.
            PropertyChangedEventHandler handler = PropertyChanged;
            if (null != handler)
            {
                handler(this, new PropertyChangedEventArgs(propertyName));
            }
        }
    }
}
