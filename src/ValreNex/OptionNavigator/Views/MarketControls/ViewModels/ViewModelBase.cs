using System.ComponentModel;

namespace ValreNex.OptionNavigator.Views.MarketControls.ViewModels
{
    /// <summary>
    /// Summary description for ViewModelBase.
    /// </summary>
    public abstract class ViewModelBase :
        INotifyPropertyChanged
    {
        /// <summary>
        /// Raised when a public property of this object is set.
        /// Implements INotifyPropertyChanged
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged;
        
        protected void OnPropertyChanged(string propertyName)
        {
            // Copies the delegate so that a handler unsubscribing between the null check and the
            // call cannot cause a null invocation.
            var handler = PropertyChanged;
            if (handler != null)
            {
                handler(this, new PropertyChangedEventArgs(propertyName));
            }
        }
    }

}
