using System.ComponentModel;

namespace ValreNex.OptionNavigator.Views.Portfolio.ViewModels
{
    /// <summary>
    /// Base for view models that need WPF property change notification.
    /// </summary>
    public abstract class ViewModelControllerBase : INotifyPropertyChanged
    {
        #region Public Events

        public event PropertyChangedEventHandler PropertyChanged;

        #endregion

        #region Public Methods

        /// <summary>
        /// Callers pass the exact property name; a wrong name updates no binding.
        /// </summary>
        public void OnPropertyChanged(string propertyName)
        {
            // Raise the PropertyChanged event, passing the name of the property whose value has changed.
            if (PropertyChanged != null)
                PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
        }

        #endregion
    }
}
