using System.ComponentModel;

namespace ValreNex.OptionNavigator.Views.MarketControls.ViewModels
{
    /// <summary>
    /// ViewModel Base class
    /// </summary>
    public abstract class ViewModelBase : INotifyPropertyChanged
    {
        #region INotifyPropertyChanged Members

        /// <summary>
        /// The XAML bindings will subscribe to this event.  
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged;

        #endregion

        #region protected methods

        /// <summary>
        /// Raise changed
        /// </summary>
        protected void OnPropertyChanged(string propertyName)
        {
            // Copies the delegate first, so a handler detached between the null check and the call
            // cannot cause a null reference.
            var handler = PropertyChanged;
            if (handler != null)
            {
                // The name must match the public property exactly, or WPF bindings will not
                // refresh.
                handler(this, new PropertyChangedEventArgs(propertyName));
            }
        }

        #endregion
    }
}
