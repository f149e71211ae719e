using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

using ValreNex.OptionNavigator.CoreResources;
using ValreNex.OptionNavigator.CoreResources.EventHelpers;

namespace ValreNex.Journal.Views
{
    /// <summary>
    /// Interaction logic for ImagePreview.xaml
    /// </summary>
    public partial class ImagePreview : UserControl
    {

        #region Public class interface
        /// <summary>
        /// An event that fires when the thumbnail image is clicked
        /// </summary>
        public event SingleEventArgHandler<Image> iImageClicked;

        #endregion

        /// <summary>
        /// Constructor
        /// </summary>
        public ImagePreview()
        {
            InitializeComponent();
        }

         #region Event Handlers
        /// <summary>
        /// event handler for when the image is clicked on
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void imgPreviewImage_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            // The argument is the Image element itself, so handlers read what they need from it
            // rather than receiving a path. Any exception from raising the event is logged here
            // instead of leaving the mouse handler.
            try
            {
                // raises our event so the client can respond to this event based on image path
                FireEvent.FireSingleEventArgAsync<Image>(iImageClicked, this, imgPreviewImage);
            }
            catch (Exception ex)
            {
                ValreNex.OptionNavigator.CoreResources.Log.Error(ex);
            }
        }
        #endregion
    }
}
